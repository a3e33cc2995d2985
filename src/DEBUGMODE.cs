using UnityEngine;

/// <summary>
/// Added by PluginScript when test ads or test purchases are on; says so on screen.
/// </summary>
public class DEBUGMODE : MonoBehaviour {
	void Awake() {
		Debug.LogWarning("DEBUG MODE : test ads or test in-app purchases are on");
	}

	void OnGUI() {
		GUILayout.Label("DEBUG MODE");
	}
}
