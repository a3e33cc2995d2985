using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Progress of every level (best score, stars, lock, goal), one entry per level file. GamePrefs
/// fills and saves it. One instance per scene, made on first use.
/// </summary>
public class LevelsManagerPrefab : MonoBehaviour {

	[System.Serializable]
	public class LevelInfo {
		public int BestScore = -1;
		public int Stars = -1;
		public bool Unlocked = false;
		public FieldTarget target = FieldTarget.Score;
	}

	static LevelsManagerPrefab instance;
	static bool prefsMade;
	public static LevelsManagerPrefab Instance {
		get {
			if (instance == null) instance = new GameObject("LevelsManagerPrefab").AddComponent<LevelsManagerPrefab>();
			instance.LoadLevels();
			return instance;
		}
	}

	public List<LevelInfo> levels = new List<LevelInfo>();
	bool loaded = false;

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	/// <summary>
	/// Reads each level's goal from its file, then the saved progress (a GamePrefs made now loads it
	/// itself, one made before reloads it).
	/// </summary>
	void LoadLevels() {
		if (loaded) return;
		loaded = true;
		levels.Clear();
		for (int i = 0; i < LevelProfile.Count; i++) {
			LevelProfile p = LevelProfile.Load(i + 1);
			LevelInfo info = new LevelInfo();
			if (p != null) info.target = p.target;
			levels.Add(info);
		}
		if (levels.Count == 0) return;
		GamePrefs.Instance.Init(prefsMade);
		prefsMade = true;
	}

	/// <summary>
	/// Past the last level a locked, empty entry.
	/// </summary>
	public LevelInfo getLevelInfo(int idx) {
		if (idx < 0 || idx >= levels.Count) return new LevelInfo();
		return levels[idx];
	}

	/// <summary>
	/// Levels shown on one map: all of them.
	/// </summary>
	public int levelByPack {
		get { return levels.Count; }
	}

	public int starsTotal {
		get {
			int s = 0;
			foreach (LevelInfo l in levels) s += Mathf.Max(0, l.Stars);
			return s;
		}
	}

	public int starsMaxAvailable {
		get { return levels.Count * 3; }
	}

	/// <summary>
	/// Drops the current instance so the next use reloads from the files and saved progress.
	/// </summary>
	public void KillMeIfIamFamous(bool immediate) {
		if (instance != this) return;
		instance = null;
		if (immediate) DestroyImmediate(gameObject);
		else Destroy(gameObject);
	}
}
