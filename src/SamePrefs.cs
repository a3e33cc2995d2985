/*
 * Declares score milestone and end-game preference entries; SameInstance casts the shared
 * Prefs.Instance to this type.
 */
using UnityEngine;
public class SamePrefs : Prefs{
	#region Script Instance

	public static SamePrefs SameInstance
	{
		get
		{
			return (SamePrefs) Prefs.Instance;		
		}
	}
	#endregion
	public SamePrefs() : base () {}
    public PlayerPreference score2000;
    public PlayerPreference score5000;
    public PlayerPreference score10000;
    public PlayerPreference countEndGame;
	
}
