using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Points at a PlayerPreference field by type and name; f is the preference found.
/// </summary>
[Serializable]
public class ScriptFieldPlayerPreference : ScriptFieldRoot {
	public PlayerPreference f {
		get { return (PlayerPreference)Resolve(this); }
	}

	/// <summary>
	/// The owner is the static singletonInstance member of singletonTy when isSingleton, else the
	/// component named ty on mb; the value is the owner's member named field.
	/// </summary>
	public static object Resolve(ScriptFieldRoot s) {
		object owner = null;
		if (s.isSingleton) {
			owner = Member(Utils.GetTypeByName(s.singletonTy), null, s.singletonInstance);
		} else {
			foreach (MonoBehaviour m in s.mb.GetComponents<MonoBehaviour>())
				if (m.GetType().Name == s.ty) owner = m;
		}
		return Member(owner.GetType(), owner, s.field);
	}

	static object Member(Type t, object o, string name) {
		const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		FieldInfo fi = t.GetField(name, flags);
		if (fi != null) return fi.GetValue(o);
		return t.GetProperty(name, flags).GetValue(o, null);
	}
}
