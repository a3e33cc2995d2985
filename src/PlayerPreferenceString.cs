using System;
using UnityEngine;

/// <summary>
/// A string kept in PlayerPrefs under its key; onchange gets each new value.
/// </summary>
[Serializable]
public class PlayerPreferenceString {
	public string key;
	public string defaultValue = string.Empty;
	public Action<string> onchange = delegate(string s) {};

	public string val {
		get { return PlayerPrefs.GetString(key, defaultValue); }
		set {
			if (PlayerPrefs.HasKey(key) && val == value) return;
			PlayerPrefs.SetString(key, value);
			onchange(value);
		}
	}

	public void addOnChange(Action a) {
		onchange += delegate(string s) { a(); };
	}
}
