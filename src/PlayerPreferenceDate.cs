using System;
using UnityEngine;

/// <summary>
/// A date kept in PlayerPrefs under its key (as ticks); DateTime.MinValue until first set.
/// </summary>
[Serializable]
public class PlayerPreferenceDate {
	public string key;

	public DateTime val {
		get {
			long t;
			return long.TryParse(PlayerPrefs.GetString(key, "0"), out t) ? new DateTime(t) : DateTime.MinValue;
		}
		set { PlayerPrefs.SetString(key, value.Ticks.ToString()); }
	}
}
