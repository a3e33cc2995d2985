using System;
using UnityEngine;

/// <summary>
/// Ints kept in PlayerPrefs under key + "_" + index; onchange gets the index and its new value.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayInt {
	public string key;
	public int defaultValue;
	public Action<int, int> onchange = delegate(int i, int v) {};

	public int this[int i] {
		get { return PlayerPrefs.GetInt(key + "_" + i, defaultValue); }
		set {
			if (PlayerPrefs.HasKey(key + "_" + i) && this[i] == value) return;
			PlayerPrefs.SetInt(key + "_" + i, value);
			onchange(i, value);
		}
	}
}
