using UnityEngine;

/// <summary>
/// A background piece of the level map; levelPoints mark where its level buttons go. Pack buttons
/// inside it (the packs map) are numbered by their order and open when their pack's first level
/// (pack number times the selector's levelsByPack) is unlocked; a click opens their pack.
/// </summary>
public class NixLevelMapItem : MonoBehaviour {
	public GameObject[] levelPoints = new GameObject[0];

	public float height {
		get { return GetComponent<RectTransform>().sizeDelta.y; }
	}

	void Awake() {
		foreach (NixLevelPackButton p in GetComponentsInChildren<NixLevelPackButton>(true)) {
			int idx = p.GetNumber() - 1;
			p.setPack(idx, LevelsManagerPrefab.Instance.getLevelInfo(idx * NixLevelSelectorManager.Instance.levelsByPack).Unlocked);
			p.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(p.OnClick);
		}
	}
}
