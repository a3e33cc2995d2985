/*
 * Gives the player a lasting weighted test group, picked once and saved in PlayerPrefs. Awake
 * reads the group and sends a tracking event with that group and version.
 */
using UnityEngine;

public class ABTesting : MonoBehaviour {
	
	public int ngroups;
	public int[] repartitions;

	int group_ = -1;
	public int group
	{
		get {
			if (group_ == -1)
			{
				group_ = PlayerPrefs.GetInt("abtesting_group", -1);
				if (group_ == -1)
				{
					int total = 0;
					foreach (int r in repartitions) total += r;
					// Weighted pick: with repartitions {30,70}, x falls in [0,100); x=45 fails
					// 45<30, drops to 15, and 15<70 gives group 1.
					int x = Random.Range(0, total);
					for (int i = 0; i < ngroups; ++ i)
					{
						if (x < repartitions[i])
						{
							group_ = i;
							break;
						}
						else
							x -= repartitions[i];
					}
					
					PlayerPrefs.SetInt("abtesting_group", group_);
					PlayerPrefs.Save();
				}
			}
			
			return group_;
		}
	}
    public string version;
	
	void Awake () {
        PluginScript.Instance.track("ABTesting/group"+group+"/version"+version);
    }
}
