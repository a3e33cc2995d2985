/*
 * Declares three score milestone preferences; SlideInstance casts the shared Prefs.Instance to
 * this type.
 */
using UnityEngine;


public class SlidePrefs : Prefs{
	#region Script Instance

	public static SlidePrefs SlideInstance
	{
		get
		{
			return (SlidePrefs) Prefs.Instance;		
		}
	}
	#endregion
	public SlidePrefs() : base () {}
    public PlayerPreference score2000;
    public PlayerPreference score5000;
    public PlayerPreference score10000;
}
