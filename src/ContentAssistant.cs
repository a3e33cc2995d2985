using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out the scene's prefabs by name; GetItem makes a copy in the scene.
/// </summary>
public class ContentAssistant : MonoBehaviour {

	public static ContentAssistant main;

	/// <summary>
	/// Set by the scene; each prefab is found by its object name.
	/// </summary>
	public List<GameObject> prefabs = new List<GameObject>();

	protected virtual void Awake() {
		main = this;
	}

	public GameObject GetPrefab(string name) {
		foreach (GameObject p in prefabs)
			if (p != null && p.name == name) return p;
		Debug.LogError("ContentAssistant: no prefab " + name);
		return null;
	}

	public GameObject GetItem(string name) {
		GameObject item = Instantiate(GetPrefab(name)) as GameObject;
		item.name = name;
		return item;
	}

	public GameObject GetItem(string name, Vector3 position) {
		GameObject item = GetItem(name);
		item.transform.position = position;
		return item;
	}
}
