using System;

/// <summary>
/// Points at a PlayerPreferenceTransaction field by type and name; f is the preference found.
/// </summary>
[Serializable]
public class ScriptFieldPlayerPreferenceTransaction : ScriptFieldRoot {
	public PlayerPreferenceTransaction f {
		get { return (PlayerPreferenceTransaction)ScriptFieldPlayerPreference.Resolve(this); }
	}
}
