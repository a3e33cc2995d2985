using UnityEngine;

public class LevelPref
{
	public int LevelIdx = -1;
	
	//player score
	public int score = -1;
	//collected stars
	public int stars = -1;
	
	/// <summary>
	/// Any score other than -1 counts as unlocked.
	/// </summary>
	public bool unlocked { get { return score != -1; } }

}
