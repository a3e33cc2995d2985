/*
 * Keeps each level's progress (best score, stars, unlock flag) for LevelsManagerPrefab's levels as
 * newline-separated "score;stars;unlocked" lines in a prefs string. It uses the Easter 2016 store
 * when GameTypeManager reports that mode, and Prefs otherwise. The lazily created Instance loads
 * that string on first access. loadLevelsPref() reads the string and passes it to the two-argument
 * overload, which parses it into the level objects, unlocks a newly added level and writes the
 * result back through saveLevelsPrefs. Saving can bump Prefs' cloud version counter so the change
 * is flagged for sync.
 */
using System;
using UnityEngine;

public class GamePrefs
{
	public GamePrefs()
	{
	}
	
	#region Instance variable
	private static GamePrefs instance = null;
	
	public static GamePrefs Instance{
		get{
			// Loading runs only when the level list is non-empty, because parsing and saving index
			// into it.
			if(instance == null){
				instance = new GamePrefs();
				if(LevelsManagerPrefab.Instance.levels.Count > 0)
					instance.loadLevelsPref();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Init the Singleton && GamePrefs if reload is true.
	/// </summary>
	public void Init(bool reload){
		if(reload)
			if( LevelsManagerPrefab.Instance.levels.Count > 0 ) instance.loadLevelsPref();
	}
	#endregion
	
	/// <summary>
	/// Loads the levels pref on App Start.
	/// </summary>
	/// <param name="fromCloud"> Sync with the cloud </param>
	/// <param name="dataFromCloud"> Data to Synchronize </param>
	public void loadLevelsPref( bool fromCloud, string dataFromCloud )
	{
		string lvlsPref = dataFromCloud;
		// An empty store resets every level to score -1 and stars -1, with only the first level
		// unlocked, then saves that as the new baseline.
		if( lvlsPref == string.Empty )
		{
			Debug.LogError("LEVEL PREFS VIDE !!!!!!");
			for (int j = 0; j < LevelsManagerPrefab.Instance.levels.Count; j++) {
				LevelsManagerPrefab.Instance.levels[j].BestScore = -1;
				LevelsManagerPrefab.Instance.levels[j].Stars = -1;
				if( j > 0 )
					LevelsManagerPrefab.Instance.levels[j].Unlocked = false;
				else
					LevelsManagerPrefab.Instance.levels[j].Unlocked = true;
			}
			
			// Loads that did not come from the cloud flag a new version for sync; cloud loads pass
			// false, so no new version is flagged.
			saveLevelsPrefs( fromCloud ? false : true );
		}
		else
		{
			string[] levels = lvlsPref.Split("\n".ToCharArray());
			bool levelsChanged = false;
			// lastMaxLevel is the line count recorded last time; comparing it with the current
			// line count detects added levels.
			int lastMaxLevel = 0;

			if( Prefs.Instance != null )
			{
				if (GameTypeManager.Instance.IsBlobPartyEaster2016) 
				{
					lastMaxLevel = BlobPrefs.BlobInstance.lastMaxLevelseaster2016.val;

				} else 
				{
					lastMaxLevel = Prefs.Instance.lastMaxLevels.val;
				}
				Debug.Log ("lastmaxlevel : " + lastMaxLevel + " | lines.lenght : " + levels.Length);

				if (GameTypeManager.Instance.IsBlobPartyEaster2016) {
					// A counter still at its default means nothing was recorded yet, so it is
					// simply set to the line count; otherwise the mismatch marks the levels as
					// changed.
					if (lastMaxLevel != levels.Length) {
						if (lastMaxLevel == BlobPrefs.BlobInstance.lastMaxLevelseaster2016.defaultValue) {
							BlobPrefs.BlobInstance.lastMaxLevelseaster2016.val = levels.Length;
							lastMaxLevel = BlobPrefs.BlobInstance.lastMaxLevelseaster2016.val;
						} else {
							Debug.Log ("need to check new levels state");
							levelsChanged = true;
						}
					}
				} else {
					if (lastMaxLevel != levels.Length) {
						if (lastMaxLevel == Prefs.Instance.lastMaxLevels.defaultValue) {
							Prefs.Instance.lastMaxLevels.val = levels.Length;
							lastMaxLevel = Prefs.Instance.lastMaxLevels.val;
						} else {
							Debug.Log ("need to check new levels state");
							levelsChanged = true;
						}


					}
				}
			}
			// Each line is "score;stars;unlocked", e.g. "120;3;1" gives BestScore 120, Stars 3,
			// Unlocked true; lines beyond the level list are skipped.
			for( int i=0; i < levels.Length; i++ )
			{
				if( i < LevelsManagerPrefab.Instance.levels.Count )
				{
					string[] result = levels[i].Split(";".ToCharArray());
					LevelsManagerPrefab.Instance.levels[i].BestScore = int.Parse(result[0]);
					LevelsManagerPrefab.Instance.levels[i].Stars = int.Parse(result[1]);
					LevelsManagerPrefab.Instance.levels[i].Unlocked = int.Parse(result[2])==1?true:false;

					// After a change, the level at index lastMaxLevel unlocks if the one before it
					// is unlocked. E.g. with a stored count of 10 and 12 lines, at i 10 level 11
					// unlocks if level 10 is, then the counter becomes 12 and the check switches
					// off.
					if( i == lastMaxLevel && levelsChanged ){

						if( LevelsManagerPrefab.Instance.levels[i-1].Unlocked ){
							Debug.Log ("go unlock level " + (i+1) );
							LevelsManagerPrefab.Instance.levels[i].Unlocked = true;
							saveLevelsPrefs( fromCloud ? false : true );
						}
						if (GameTypeManager.Instance.IsBlobPartyEaster2016) 
						{
							lastMaxLevel = BlobPrefs.BlobInstance.lastMaxLevelseaster2016.val;
							BlobPrefs.BlobInstance.lastMaxLevelseaster2016.val = levels.Length;

						} else 
						{
							lastMaxLevel = Prefs.Instance.lastMaxLevels.val;
							Prefs.Instance.lastMaxLevels.val = levels.Length;
						}
						levelsChanged = false;
						Debug.Log ("Level " + (i+1) + " state : BestScore(" + int.Parse(result[0]) + "), Stars(" + int.Parse(result[1]) + "), Unlocked(" + (int.Parse(result[2])==1?true:false) + ")" );
					}
				}
			}

			saveLevelsPrefs( fromCloud ? false : true );
		}
		
		// Whatever was loaded, the first level always ends up unlocked.
		LevelsManagerPrefab.Instance.levels[0].Unlocked = true;
		
		Debug.Log("FromCloud? : " + fromCloud + " | Loaded Prefs Levels : " + lvlsPref);
	}
	/// <summary>
	/// Loads the levels pref.
	/// </summary>
	public void loadLevelsPref()
	{
		string lvlsPref = string.Empty;
		if( Application.isPlaying )
		{
			if (GameTypeManager.Instance.IsBlobPartyEaster2016) 
			{
				lvlsPref = BlobPrefs.BlobInstance.levelseaster2016.val;
			} else {
				lvlsPref = Prefs.Instance.levels.val;
			}
			
		}
		
		loadLevelsPref (false, lvlsPref);
	}
	
	/// <summary>
	/// Saves prefs and if increment is true, it will increment the counter for cloud.
	/// </summary>
	/// <param name="increment"> If true, in prefs, flags a new version to Sync </param>
	public void saveLevelsPrefs( bool increment )
	{
		if( increment ) Prefs.Instance.addCounterCloudVersion();
		// Builds one line per level joined by newlines, e.g. two levels give "120;3;1\n-1;-1;0",
		// the format the loader splits.
		var strSettings = new System.Text.StringBuilder();
		for (int i = 0; i < LevelsManagerPrefab.Instance.levels.Count; i++) {
			if (i > 0) strSettings.Append("\n");
			strSettings.Append(LevelsManagerPrefab.Instance.levels[i].BestScore.ToString());
			strSettings.Append(";");
			strSettings.Append(LevelsManagerPrefab.Instance.levels[i].Stars.ToString());
			strSettings.Append(";");
			strSettings.Append(LevelsManagerPrefab.Instance.levels[i].Unlocked?1:0);
		}
		
		if (GameTypeManager.Instance.IsBlobPartyEaster2016) 
		{
			BlobPrefs.BlobInstance.levelseaster2016.val = strSettings.ToString();
		} else {
			Prefs.Instance.levels.val = strSettings.ToString();
		}

		Debug.Log("Write Pref levels : " + strSettings.ToString());
	}
	public void cheatSaveLevelsPrefs()
	{
		var strSettings = new System.Text.StringBuilder();
		string[] lines;
		if (GameTypeManager.Instance.IsBlobPartyEaster2016) 
		{
			lines = BlobPrefs.BlobInstance.levelseaster2016.val.Split("\n".ToCharArray());
		}else {
			lines = Prefs.Instance.levels.val.Split("\n".ToCharArray());
		}
		// Appends entries only for levels beyond the stored line count, e.g. 10 lines and 12
		// levels add indexes 10 and 11, each prefixed by a newline so the list continues; with no
		// extra levels nothing is added.
		int difflevels = LevelsManagerPrefab.Instance.levels.Count - lines.Length;
		for (int i = lines.Length; i < lines.Length + difflevels; i++) {
			if (i > 0) strSettings.Append("\n");
			strSettings.Append(LevelsManagerPrefab.Instance.levels[i].BestScore.ToString());
			strSettings.Append(";");
			strSettings.Append(LevelsManagerPrefab.Instance.levels[i].Stars.ToString());
			strSettings.Append(";");
			strSettings.Append(LevelsManagerPrefab.Instance.levels[i].Unlocked?1:0);
		}

		if (GameTypeManager.Instance.IsBlobPartyEaster2016) 
		{
			BlobPrefs.BlobInstance.levelseaster2016.val += strSettings.ToString();
		}else {
			Prefs.Instance.levels.val += strSettings.ToString();
		}
	}
}
