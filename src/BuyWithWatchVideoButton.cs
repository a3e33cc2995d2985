/*
 * Plays a rewarded video when clicked, and on the callback grants extra moves or extra time for
 * the current level. Playback goes through VideoReward when that instance exists; otherwise it
 * calls Unity Ads directly with BonusManager's videozone. Both routes report the outcome to
 * UnityAdsResult. Every outcome is tracked with an analytics path built from the prefix, the ad
 * source, the video type and the 1-based level number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BuyWithWatchVideoButton : MonoBehaviour {

	public BonusManager.enumLastVideoRequestType buttonVideoType;

	private Button button;

    /// <summary>
    /// Counts the finished videos for this component instance.
    /// </summary>
    int cntVideoViewed = 0;
	// Use this for initialization
	void Start () {
		button = GetComponent<Button>();
		button.onClick.AddListener(() => {
			OnClickMe();
		});
	}

	public string PrefixAnalytics
	{
		get
		{
			// Adds the "Easter2016/" folder in front of every analytics path sent by this button.
			if (GameTypeManager.Instance.IsBlobPartyEaster2016)
				return "Easter2016/";

			return string.Empty;
		}
	}

	public void OnClickMe()
	{
		if ((Time.time - Prefs.Instance.lastClick) >= 0.35f)
		{
			Prefs.Instance.lastClick = Time.time;


            if (BonusManager.Instance.isUnityAdsReady())
            {
				
			// currentLevelIdx is 0-based and D5 pads to five digits, so index 4 is tracked as
			// "00005".
			PluginScript.Instance.track(this.PrefixAnalytics + "GameOver/Use" + buttonVideoType + "_Video/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
                showVideoAdsBuyCoins();
            }
            else
            {
                // With no ad ready, the click only logs a warning, but the debounce timestamp has
                // already been updated.
                Debug.LogWarning("TODO Gérer la non dispo de vidéo avec un son par exemple");

            }
		}
	}

    public void showVideoAdsBuyCoins()
    {
        if (VideoReward.Instance != null)
        {
            VideoReward.Instance.Show(UnityAdsResult);
        }
        else
        {
            ShowOptions options = new ShowOptions();

            options.resultCallback = UnityAdsResult;

            Advertisement.Show(BonusManager.Instance.videozone, options);
        }
    }
	
	public void UnityAdsResult(ShowResult result)
	{
        // adSource only labels analytics. VideoReward.lastUnity chooses between "UnityAds" and
        // "MediationAds". The direct Advertisement path is labelled "UnityAds".
        string adSource = string.Empty;
        if (VideoReward.Instance != null)
        {
            if (VideoReward.Instance.lastUnity)
            {
                adSource = "UnityAds";
            }
            else
            {
                adSource = "MediationAds";
            }
        }
        else
        {
            adSource = "UnityAds";
        }

        Debug.Log("UnityAdsResult : "+result);
		switch(result)
		{
		case ShowResult.Finished:
			cntVideoViewed++;
				
			// Video types other than MoreMoves and MoreTime grant nothing, but they still use up a
			// daily continue and close the page.
			switch (buttonVideoType)
			{
			case BonusManager.enumLastVideoRequestType.MoreMoves:
					
				SessionAssistant.main.AddExtraMovesFromVideoAds();
					
				break;
					
			case BonusManager.enumLastVideoRequestType.MoreTime:
					
				SessionAssistant.main.AddExtraTimeFromVideoAds();
					
				break;
			}
                // Uses up one of the daily ad continues that BuyOrWatchVideo reads when deciding
                // whether to offer the video.
                Prefs.Instance.current_extraContinuesPerDayUnityAds.val--;
			UIServerNix.main.ShowPage(UIServerNix.main.defaultPage);

			
				PluginScript.Instance.track(this.PrefixAnalytics + "GameOver/" +adSource+ "/" + buttonVideoType + "/Finished/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
			break;
		case ShowResult.Skipped:
                // Skipped and failed videos grant nothing and bring the lose popup back.
                GameManager.Instance.showLosePopup(true);

			
				PluginScript.Instance.track(this.PrefixAnalytics + "GameOver/" + adSource + "/" + buttonVideoType + "/Skipped/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
			break;
		case ShowResult.Failed:
                GameManager.Instance.showLosePopup(true);
				
			
				PluginScript.Instance.track(this.PrefixAnalytics + "GameOver/" + adSource + "/" + buttonVideoType + "/Failed/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
			break;
		}
	}
}
