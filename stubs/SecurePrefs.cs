// Stand-in for the saved-prefs utility (SecurePrefs): passes straight through to UnityEngine.PlayerPrefs.
using UnityEngine;

public static class SecurePrefs
{
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

	public static string GetString(string key) { return PlayerPrefs.GetString(key); }

	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
}
