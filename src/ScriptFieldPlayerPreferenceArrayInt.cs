using System;

/// <summary>
/// Points at a PlayerPreferenceArrayInt field by type and name; f is the preference found.
/// </summary>
[Serializable]
public class ScriptFieldPlayerPreferenceArrayInt : ScriptFieldRoot {
	public PlayerPreferenceArrayInt f {
		get { return (PlayerPreferenceArrayInt)ScriptFieldPlayerPreference.Resolve(this); }
	}
}
