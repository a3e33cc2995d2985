using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs under its key; onchange gets each new value.
/// </summary>
[Serializable]
public class PlayerPreference {
	public string key;
	public int defaultValue;
	public Action<int> onchange = delegate(int v) {};

	public int val {
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		set {
			if (PlayerPrefs.HasKey(key) && val == value) return;
			PlayerPrefs.SetInt(key, value);
			onchange(value);
		}
	}

	static readonly Type[] kinds = { typeof(PlayerPreference), typeof(PlayerPreferenceString), typeof(PlayerPreferenceBool),
		typeof(PlayerPreferenceTransaction), typeof(PlayerPreferenceArrayInt), typeof(PlayerPreferenceDate) };

	/// <summary>
	/// Gives the owner's preference fields an object (as the inspector would) and, when it has none,
	/// the field's name as key.
	/// </summary>
	public static void InitFields(object owner) {
		foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (Array.IndexOf(kinds, f.FieldType) < 0) continue;
			object p = f.GetValue(owner);
			if (p == null) {
				p = Activator.CreateInstance(f.FieldType);
				f.SetValue(owner, p);
			}
			FieldInfo k = f.FieldType.GetField("key");
			if (string.IsNullOrEmpty((string)k.GetValue(p))) k.SetValue(p, f.Name);
		}
	}
}
