using System;
using UnityEngine;

/// <summary>
/// A flag kept in PlayerPrefs under its key as 1 or 0.
/// </summary>
[Serializable]
public class PlayerPreferenceBool {
	public string key;
	public bool defaultValue;
	public Action<bool> onchange = delegate(bool b) {};

	public bool val {
		get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
		set {
			if (PlayerPrefs.HasKey(key) && val == value) return;
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			onchange(value);
		}
	}
}
