using System;
using UnityEngine;

/// <summary>
/// A balance kept in PlayerPrefs under its key; every decrease adds to spent (kept under key + "_spent").
/// onchange gets each new balance.
/// </summary>
[Serializable]
public class PlayerPreferenceTransaction {
	public string key;
	public int defaultValue;
	public Action<int> onchange = delegate(int v) {};

	public int spent {
		get { return PlayerPrefs.GetInt(key + "_spent", 0); }
	}

	public int val {
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		set {
			int old = val;
			if (PlayerPrefs.HasKey(key) && old == value) return;
			if (value < old) PlayerPrefs.SetInt(key + "_spent", spent + old - value);
			PlayerPrefs.SetInt(key, value);
			onchange(value);
		}
	}
}
