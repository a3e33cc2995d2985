using UnityEngine;

/// <summary>
/// A piece of the cloud layer over the level map.
/// </summary>
public class NixLevelCloudItem : MonoBehaviour {
	public float height {
		get { return GetComponent<RectTransform>().sizeDelta.y; }
	}
}
