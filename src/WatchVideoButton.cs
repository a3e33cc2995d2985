/*
 * Drives a button that offers a rewarded video for coins or for lives, chosen by buttonVideoType.
 * OnEnable picks the label, colour and sprite from the daily counters in Prefs, ad readiness and
 * the lives cap, and the sprite it picks then serves as the usable or blocked state for OnClickMe.
 * A click plays a sound, waits for it through delayEndSound, then showVideoAdsBuyCoins shows the
 * ad and UnityAdsResult pays the reward, lowers the daily counter and opens the dialog page.
 * Update counts down to the midnight after Prefs' lastDay while the limit panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;
using System;
using System.Collections.Generic;

public class WatchVideoButton : MonoBehaviour
{
    /// <summary>
    /// Picks the reward, the Prefs counter, the texts and the tracking label. Only Coins and Live
    /// are handled; any other value gets no offer text.
    /// </summary>
    public BonusManager.enumLastVideoRequestType buttonVideoType;

    /// <summary>
    /// Filled by OnEnable with the offer or the reason the button is blocked.
    /// </summary>
    public Text text;

	/// <summary>
	/// Sprite of the usable button. OnClickMe compares the Image's current sprite with it, so if
	/// both sprite fields hold the same asset, every click counts as blocked.
	/// </summary>
	public Sprite backButtonNormal;
	/// <summary>
	/// Sprite shown while the offer is blocked; OnClickMe treats it as the blocked state and only
	/// plays the "blocked" sound.
	/// </summary>
	public Sprite backButtonReplacement;
	
	Button button;

	void Start()
	{
		button = GetComponent<Button>();
		button.onClick.AddListener(() => {OnClickMe();});
	}

    /// <summary>
    /// Time of the last countdown refresh; starting at MinValue makes the first Update with the
    /// panel visible refresh at once.
    /// </summary>
    private DateTime lastUpdate = DateTime.MinValue;

    /// <summary>
    /// Shows the remaining daily views of the chosen type; may be left null.
    /// </summary>
    public Text limitCounter;
    /// <summary>
    /// Countdown until the daily limit resets. Its parent object is shown only while the limit is
    /// reached; may be null.
    /// </summary>
    public Text counterNextDay;

    void Update()
    {
        // Refreshes at most once per second of clock time, and only while the countdown's parent
        // panel is active.
        if (counterNextDay != null && counterNextDay.transform.parent.gameObject.activeSelf && lastUpdate.AddSeconds(1.0d) < DateTime.Now)
        {
            lastUpdate = DateTime.Now;
            // The deadline is the midnight that follows lastDay: one day is added, then the hour,
            // minute, second and millisecond are taken off. A lastDay at 14:30:15.250 gives
            // 00:00:00.000 of the next day.
            var deadline = Prefs.Instance.lastDay.val.AddDays(1.0f).AddHours(-Prefs.Instance.lastDay.val.Hour).AddMinutes(-Prefs.Instance.lastDay.val.Minute).AddSeconds(-Prefs.Instance.lastDay.val.Second).AddMilliseconds(-Prefs.Instance.lastDay.val.Millisecond);
            var diff = deadline - DateTime.Now;
            // Only the hours, minutes and seconds parts of the difference are printed, each padded
            // to two digits, so 5 h 7 min 3 s shows as 05:07:03.
            counterNextDay.text = diff.Hours.ToString("D2") + ":" + diff.Minutes.ToString("D2") + ":" + diff.Seconds.ToString("D2");
        }
    }

    /// <summary>
    /// Counts videos finished through this component; raised by UnityAdsResult.
    /// </summary>
    private int cntVideoViewed = 0;

    /// <summary>
    /// Set for the button in the in-game lose popup; GoToDialogMessage then passes "YouLose" when
    /// opening the dialog page.
    /// </summary>
    public bool ingameYouLose = false;

    /// <summary>
    /// Rebuilds the button state on each enabling from the values at that moment. While the button
    /// stays enabled, only the countdown is updated.
    /// </summary>
    void OnEnable()
	{
        Debug.Log("OnEnable : " + this.name);
        
        bool limitReached = false;

        // A daily counter at zero or below marks the limit as reached. The count is also written
        // to limitCounter when one is set.
        switch (buttonVideoType)
        {
            case BonusManager.enumLastVideoRequestType.Coins:
                if (limitCounter != null)
                {
                    limitCounter.text = Prefs.Instance.current_freeCoinsPerDayUnityAds.val.ToString();
                }

                if (Prefs.Instance.current_freeCoinsPerDayUnityAds.val <= 0)
                {
                    limitReached = true;
                }

                break;

            case BonusManager.enumLastVideoRequestType.Live:
                if (limitCounter != null)
                {
                    limitCounter.text = Prefs.Instance.current_extraLivesPerDayUnityAds.val.ToString();
                }

                if (Prefs.Instance.current_extraLivesPerDayUnityAds.val <= 0)
                {
                    limitReached = true;
                }
                break;

            default:
                break;
        }


        // The button is blocked when no ad is ready, the daily limit is reached, or a Live button
        // finds lives at the cap.
        if (!BonusManager.Instance.isUnityAdsReady()
            || limitReached
            || (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives && buttonVideoType == BonusManager.enumLastVideoRequestType.Live))
        {
            
            // The messages below are written in turn, so a later one replaces an earlier one:
            // limit reached beats no video, which beats full lives. With lives full and no ad
            // ready, the label reads the no-video text.
            if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives && buttonVideoType == BonusManager.enumLastVideoRequestType.Live)
            {
                // The link game shows upper-cased black text, the others unchanged light grey
                // text; the same pair recurs in the checks below.
                if (GameTypeManager.Instance.isLinkGame())
                {
                    text.text = TextManager.translate["res_maxLifes"].ToUpper();
                }
                else
                {
                    text.text = TextManager.translate["res_maxLifes"];
                }

                
                if (GameTypeManager.Instance.isLinkGame())
                {
                    text.color = new Color(0, 0, 0, 1f);
                }
                else
                {
                    text.color = new Color(0.7f, 0.7f, 0.7f, 1f);
                }
            }

            if (!BonusManager.Instance.isUnityAdsReady())
            {
                if (GameTypeManager.Instance.isLinkGame())
                {
                    text.text = TextManager.translate["res_noVideo"].ToUpper();
                    text.color = new Color(0, 0, 0, 1f);
                }
                else
                {
                    text.text = TextManager.translate["res_noVideo"];
                    text.color = new Color(0.7f, 0.7f, 0.7f, 1f);
                }
            }

            if (limitReached)
            {
                if (GameTypeManager.Instance.isLinkGame())
                {
                    text.text = TextManager.translate["res_limitVideoReached"].ToUpper();
                    text.color = new Color(0, 0, 0, 1f);
                }
                else
                {
                    text.text = TextManager.translate["res_limitVideoReached"];
                    text.color = new Color(0.7f, 0.7f, 0.7f, 1f);
                }
            }

            // This sprite doubles as the blocked flag read by OnClickMe.
            GetComponent<Image>().sprite = backButtonReplacement;
        }
		else
		{
			// The normal sprite marks the button as usable for OnClickMe.
			GetComponent<Image>().sprite = backButtonNormal;

			switch (buttonVideoType)
			{
			    case BonusManager.enumLastVideoRequestType.Coins:
		           // The label states the configured number of coins given per video.
		           if (GameTypeManager.Instance.isLinkGame())
                    {
					        // The amount shown is the configured numFreeCoinsPerDayUnityAds, which
					        // UnityAdsResult gives.
					        text.text = (TextManager.translate["res_watchVideo"] + "\n(+" + GlobalManager.Instance.numFreeCoinsPerDayUnityAds + " " + TextManager.translate["res_coins"] + ")").ToUpper();
                        text.color = new Color(0, 0, 0, 1f);
                    }
                    else
                    {
                        text.text = (TextManager.translate["res_watchVideo"] + "\n(+" + GlobalManager.Instance.numFreeCoinsPerDayUnityAds + " " + TextManager.translate["res_coins"] + ")");

                        // Outside the link game, IsSame picks a gold label, otherwise white.
                        if (GameTypeManager.Instance.IsSame)
                        {
                            text.color = new Color(1f, 0.8352941f, 0f);
                        }
                        else
                        {
                            text.color = new Color(1f, 1f, 1f, 1f);
                        }
                    }
                    break;
                
			    case BonusManager.enumLastVideoRequestType.Live:
                    
					// The singular word is used when exactly one life is given per video, and the
					// plural otherwise, zero included.
					string livesSpelled = string.Empty;

					if (GlobalManager.Instance.numExtraLivesPerDayUnityAds == 1)
					{
						livesSpelled = TextManager.translate["res_live"];
					}
					else
					{
						livesSpelled = TextManager.translate["res_lives"];
					}

					if (GameTypeManager.Instance.isLinkGame())
                    {
                        text.text = (TextManager.translate["res_watchVideo"] + "\n(+" + GlobalManager.Instance.numExtraLivesPerDayUnityAds + " " + livesSpelled + ")").ToUpper();
                        text.color = new Color(0, 0, 0, 1f);

                    }
                    else if (GameTypeManager.Instance.IsSame)
                    {
                        text.text = (TextManager.translate["res_watchVideo"] + "\n(+" + GlobalManager.Instance.numExtraLivesPerDayUnityAds + " " + livesSpelled + ")");
                        text.color = new Color(1f, 0.8352941f, 0f);
                    }
                    else
                    {
                        text.text = (TextManager.translate["res_watchVideo"] + "\n(+" + GlobalManager.Instance.numExtraLivesPerDayUnityAds + " " + livesSpelled + ")");
                        text.color = new Color(1f, 1f, 1f, 1f);
                    }

                    break;

                default:
			        break;
			}
		}

        // The countdown panel follows the limit alone, whatever other reason blocks the button.
        if (limitReached)
        {
            if (counterNextDay != null)
            {
                counterNextDay.transform.parent.gameObject.SetActive(true);
            }
        }
        else
        {
            if (counterNextDay != null)
            {
                counterNextDay.transform.parent.gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// A click within 0.35 s of the last accepted click stored in Prefs.lastClick is ignored. An
	/// accepted click restarts that timer even when the button turns out to be blocked.
	/// </summary>
	public void OnClickMe()
	{
		if (Time.time - Prefs.Instance.lastClick >= 0.35f)
		{
			// réinitialise le temps du dernier clic où il n'y a pas eu de blocage
			Prefs.Instance.lastClick = Time.time;
            
            // The sprite set by OnEnable decides the path: the blocked sprite plays a sound and
            // stops, the normal sprite goes on to the video, and any other sprite does nothing.
            if ((GetComponent<Image>().sprite) == backButtonReplacement)
			{
                // réinitialise le temps du dernier clic où il n'y a pas eu de blocage
                Prefs.Instance.lastClick = Time.time;
                AudioAssistant.Shot("blocked");
                return;
			}
                        
            if ((GetComponent<Image>().sprite) == backButtonNormal)
			{
			    // Both types run the same flow: ad ready, one click at a time, the click sound,
			    // then the video. Only the tracking label differs, and Live also stops when lives
			    // are already at the cap.
			    switch (buttonVideoType)
			    {
                    case BonusManager.enumLastVideoRequestType.Coins:

                        if (BonusManager.Instance.isUnityAdsReady())
                        {
                            // canClick is false while delayEndSound waits, so a second click in
                            // that time starts no second video, though the click is still tracked.
                            if (canClick)
                            {
                                AudioAssistant.Shot("click");

                                // With a click clip set, the video starts after that clip's length
                                // has passed; with no clip it starts at once.
                                if (AudioAssistant.main.click.Length > 0)
                                {
                                    StartCoroutine(delayEndSound(AudioAssistant.main.click[0], showVideoAdsBuyCoins));
                                }
                                else
                                {
                                    showVideoAdsBuyCoins();
                                }
                            }

                            PluginScript.Instance.track("LevelSelector/BuyCoinsWith_Video");
                        }
                        else
                        {
                            Debug.LogWarning("TODO Gérer la non dispo de vidéo avec un son par exemple");
                        }
                        break;

                    case BonusManager.enumLastVideoRequestType.Live:

                        // Lives may have reached the cap since OnEnable ran; the click then does
                        // nothing at all, not even tracking.
                        if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives)
                        {
                            return;
                        }

                        if (BonusManager.Instance.isUnityAdsReady())
                        {
                            if (canClick)
                            {
                                AudioAssistant.Shot("click");

                                if (AudioAssistant.main.click.Length > 0)
                                {
                                    StartCoroutine(delayEndSound(AudioAssistant.main.click[0], showVideoAdsBuyCoins));
                                }
                                else
                                {
                                    showVideoAdsBuyCoins();
                                }
                            }

                            PluginScript.Instance.track("LevelSelector/BuyLifeWith_Video");
                        }
                        else
                        {
                            Debug.LogWarning("TODO Gérer la non dispo de vidéo avec un son par exemple");
                        }
					    break;
				    }
			    }
		}
	} // fin methode

    /// <summary>
    /// Serves both coins and lives; the reward is chosen by buttonVideoType when the result comes
    /// back. VideoReward is used when an instance exists; otherwise Unity Ads shows the placement
    /// named by BonusManager's videozone. In both cases UnityAdsResult is the callback.
    /// </summary>
    public void showVideoAdsBuyCoins()
    {
        // Appel de la video avec recuperation du resultat
        if (VideoReward.Instance != null)
        {
            VideoReward.Instance.Show(UnityAdsResult);
        }
        else
        {
            var options = new ShowOptions();
            options.resultCallback = UnityAdsResult;
            Advertisement.Show(BonusManager.Instance.videozone, options);
        }

    }
    public void UnityAdsResult(ShowResult result)
    {
        // Source label for tracking: "MediationAds" when VideoReward reports its last ad did not
        // come from Unity Ads, otherwise "UnityAds".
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

        Debug.Log("UnityAdsResult : " + result);

        switch (result)
        {
            case ShowResult.Finished:
                
                // Only a finished video raises this count and gives a reward.
                cntVideoViewed++;

                switch (buttonVideoType)
                {
                    case BonusManager.enumLastVideoRequestType.Coins:
                        // Each finished video takes one from the coins daily counter and gives
                        // numFreeCoinsPerDayUnityAds coins. With that amount at 50, the "%1s" in
                        // the dialog text becomes "50".
                        Prefs.Instance.current_freeCoinsPerDayUnityAds.val -= 1;

                        BonusManager.GiveItem ("coins", GlobalManager.Instance.numFreeCoinsPerDayUnityAds);

						if (GameTypeManager.Instance.isLinkGame())
						{
							GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedCoins"].Replace("%1s", GlobalManager.Instance.numFreeCoinsPerDayUnityAds.ToString()).ToUpper();
						}
						else
						{
							GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedCoins"].Replace("%1s", GlobalManager.Instance.numFreeCoinsPerDayUnityAds.ToString());
						}
						
                        GoToDialogMessage();
                    break;

                    case BonusManager.enumLastVideoRequestType.Live:
                        // The configured lives are given and the counter drops by one. The counter
                        // is not checked again here.
                        Prefs.Instance.current_extraLivesPerDayUnityAds.val -= 1;

                        // With numExtraLivesPerDayUnityAds at 2, two lives are given and "%1s" in
                        // the message becomes "2".
                        BonusManager.GiveItem ("lives", GlobalManager.Instance.numExtraLivesPerDayUnityAds);

						if (GameTypeManager.Instance.isLinkGame())
						{
							GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesPerDayUnityAds.ToString()).ToUpper();
						}
						else
						{
							GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesPerDayUnityAds.ToString());
						}
						
					    // The dialog page shows the message set just above, so the text must be
					    // stored before the page opens.
					    GoToDialogMessage();
					    break;

                    default:
                    break;
                }

                // The tracking path joins source, enum name and result, for example
                // "UnityAds/Live/Finished".
                PluginScript.Instance.track(adSource + "/" + this.buttonVideoType + "/Finished");
                break;

            // Skipped and Failed leave the daily counter and balances unchanged and show the same
            // try-later message; only the tracking suffix differs.
            case ShowResult.Skipped:
                // La video est terminée mais le joueur n'a pas vu tout
                // il ne reçoit pas la récompense
                if (GameTypeManager.Instance.isLinkGame())
                {
                GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
                }
                else
                {
                    GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
                }

                
                GoToDialogMessage();

                switch (buttonVideoType)
                {
                    case BonusManager.enumLastVideoRequestType.Coins:
                        break;

                    case BonusManager.enumLastVideoRequestType.Live:
                        break;

                    default:
                        break;
                }

                PluginScript.Instance.track(adSource + "/" + this.buttonVideoType + "/Skipped");
                break;

            case ShowResult.Failed:
                // La video échoue pour une raison quelconque
                if (GameTypeManager.Instance.isLinkGame())
                {
                GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
                }
                else
                {
                GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
                }

                
                GoToDialogMessage();

                switch (buttonVideoType)
                {
                    case BonusManager.enumLastVideoRequestType.Coins:
                        break;

                    case BonusManager.enumLastVideoRequestType.Live:
                        break;

                    default:
                        break;
                }

                // Tracked as, for example, "MediationAds/Coins/Failed".
                PluginScript.Instance.track(adSource + "/" + this.buttonVideoType + "/Failed");
                break;

            default:
            break;
        }
    }


    /// <summary>
    /// Opens the dialog page that shows GlobalManager's DialogMessagePopupText.
    /// </summary>
    public void GoToDialogMessage()
    {
        // From the in-game lose popup the dialog opens with "YouLose" as the second argument;
        // elsewhere it opens with the page name alone.
        if (ingameYouLose)
        {
            UIServerNix.main.ShowPage("DialogMessage", "YouLose");
        }
        else
        {
            UIServerNix.main.ShowPage("DialogMessage");
        }
    }

	/// <summary>
	/// Cleared by delayEndSound for the wait before the video, and set again only after onFinish
	/// has returned.
	/// </summary>
	private bool canClick = true;

    
    /// <summary>
    /// Waits the click clip's length before calling onFinish, so the click is heard before the ad
    /// starts. Muted sound or a null clip gives a zero wait.
    /// </summary>
    public IEnumerator delayEndSound(AudioClip clip, Action onFinish)
    {
        canClick = false;

		float delay = 0f;

        if (AudioAssistant.main.muteSound || (clip == null))
        {
			delay = 0f;
        }
        else
        {
			delay = clip.length;
        }

        yield return new WaitForSeconds(delay);

        // onFinish runs before canClick is restored, so clicks stay blocked until it has returned.
        onFinish();

        canClick = true;

    }
}
