// Stand-in for the video ad mediation component (VideoReward): absent unless the host adds it; when present
// it answers Show with Advertisement.NextResult, through the ad service when that one is set up.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoReward : MonoBehaviour
{
	public static VideoReward Instance;
	/// <summary>True when the last video came from the ad service, false when from the mediation.</summary>
	public bool lastUnity;

	void Awake() { Instance = this; }

	void OnDestroy() { if (Instance == this) Instance = null; }

	public bool IsReady() { return Advertisement.Ready; }

	public void Show(Action<ShowResult> onEnd)
	{
		lastUnity = Advertisement.IsReady();
		if (lastUnity) {
			ShowOptions o = new ShowOptions();
			o.resultCallback = onEnd;
			Advertisement.Show(null, o);
			return;
		}
		ShowResult r = IsReady() ? Advertisement.NextResult : ShowResult.Failed;
		Debug.Log("[VideoReward] Show mediation -> " + r);
		onEnd(r);
	}
}
