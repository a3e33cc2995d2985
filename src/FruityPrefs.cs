/*
 * Declares preference entries for combo milestones, score milestones and an end-game count.
 * FruityInstance casts the shared Prefs.Instance to this type, and the cast throws if the instance
 * is another class.
 */
using UnityEngine;

public class FruityPrefs : Prefs{
	#region Script Instance

	public static FruityPrefs FruityInstance
	{
		get
		{
			return (FruityPrefs) Prefs.Instance;		
		}
	}
	#endregion
	public FruityPrefs() : base () {}
    public PlayerPreference combo6;
    public PlayerPreference combo10;
    public PlayerPreference combo15;
    public PlayerPreference combo20;

    public PlayerPreference score10000;
    public PlayerPreference score50000;
    public PlayerPreference score100000;

    public PlayerPreference countEndGame;
	
}
