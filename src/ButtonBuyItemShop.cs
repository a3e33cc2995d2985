/*
 * Drives one purchase button in a shop list row. setMe chooses how the item is paid for: coins, a
 * rewarded video or a Facebook invite. It then sets the icon and label, and swaps the button
 * background to backButtonReplacement when the purchase is not possible right now. OnClickMe reads
 * that sprite back as the enabled or disabled state, so setMe must run before clicks behave
 * correctly. Video purchases go out through showVideoAdsBuyCoins and come back in UnityAdsResult,
 * which pays out and lowers the daily counters kept in Prefs, while canClick, delayEndSound and
 * hackCanClick hold off repeat clicks as the click sound plays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ButtonBuyItemShop : MonoBehaviour {

	public enum enumBuyType { None, Coins, Video, InviteFacebook };
	
	public Image CoinImage;
	public Text text;

	public Sprite coinsImage;
	public Sprite videoImage;
	public Sprite facebookInviteImage;

	public Sprite backButtonNormal;
	public Sprite backButtonReplacement;
	
	public BonusManager.enumBonusType bonusType;

	private Button button;
	private ShopItemForList parent_script;
	
	public enumBuyType buyType;
	/// <summary>
	/// Limits delay_CheckVideoReady to one re-run for each setMe call that starts it.
	/// </summary>
	private bool alreadyChecked;
	
	private int cntVideoViewed;
	/// <summary>
	/// Stays this large until setMe replaces it with the bonus's cap from BonusManager; once the
	/// balance reaches it, purchases are refused.
	/// </summary>
	private int maximum = 10000000;
	
	private void Start()
	{
		button = GetComponent<Button>();
		// The row component is expected on the direct parent; its limitCounter text shows how many
		// daily freebies remain.
		parent_script = transform.parent.GetComponent<ShopItemForList>();

		button.onClick.AddListener(() =>
		{ 
			OnClickMe();
		});
	}
	
	private void Update()
	{

	}

	public void setMe(enumBuyType mBuyType, BonusManager.enumBonusType mBonusType, string text2set, bool facebookInvite)
	{
		// setMe can be called before Start has run, so the parent lookup is repeated here while it
		// is still null.
		if (parent_script == null) {
			parent_script = transform.parent.GetComponent<ShopItemForList>();
		}

		maximum = BonusManager.GetBonusMaximum(mBonusType);
		
		// The Facebook-invite flag overrides whatever buy type was passed in.
		if(facebookInvite) {
			buyType = enumBuyType.InviteFacebook;
		} else {
			buyType = mBuyType;
		}
		bonusType = mBonusType;
		
		switch (buyType) {
			case enumBuyType.Coins:
				CoinImage.sprite = coinsImage;
				text.text = text2set;

				// Greyed when the price exceeds the coin balance, e.g. price 300 with 250 coins
				// shows backButtonReplacement.
				if(BonusManager.GetBonusPrice (bonusType) > BonusManager.GetItemBalance("coins")){
					GetComponent<Image>().sprite = backButtonReplacement;
				} else {
					GetComponent<Image> ().sprite = backButtonNormal;
				}
				
			break;
			case enumBuyType.Video:
				CoinImage.sprite = videoImage;
				text.text = text2set;
				bool canNoMore = false;
			
				// Only Coins and Lives have daily video quotas; other bonus types leave canNoMore
				// false and show no counter.
				if (bonusType == BonusManager.enumBonusType.Coins) {
					
					if (parent_script.limitCounter != null) {
						parent_script.limitCounter.text = Prefs.Instance.current_freeCoinsPerDayUnityAds.val.ToString();
					}
					
					if (Prefs.Instance.current_freeCoinsPerDayUnityAds.val <= 0) {
						canNoMore = true;
					}
				} else if (bonusType == BonusManager.enumBonusType.Lives) {
					
					if (parent_script.limitCounter != null) {
						parent_script.limitCounter.text = Prefs.Instance.current_extraLivesPerDayUnityAds.val.ToString();
					}
					
					if (Prefs.Instance.current_extraLivesPerDayUnityAds.val <= 0) {
						canNoMore = true;
					}
				}
			
				// Greyed when the ad is not loaded yet or the day's quota is used up.
				if (!BonusManager.Instance.isUnityAdsReady() || canNoMore)
				{
					GetComponent<Image> ().sprite = backButtonReplacement;

					// A delayed readiness recheck is only started when the ad not being loaded is
					// the sole reason, quota remains and the balance is still under maximum.
					if (!BonusManager.Instance.isUnityAdsReady() && canNoMore == false && maximum > BonusManager.GetItemBalance(BonusManager.GetBonusStringName(bonusType))) {
						alreadyChecked = false;
						StartCoroutine(delay_CheckVideoReady());
					}
				}
				else
				{
					GetComponent<Image> ().sprite = backButtonNormal;
				}
			break;
			case enumBuyType.InviteFacebook:
				bool cantGetFreebies = false;
				if (bonusType == BonusManager.enumBonusType.Coins) {
					if (parent_script.limitCounter != null) {
						parent_script.limitCounter.text = Prefs.Instance.current_freeCoinsPerDayFacebook.val.ToString();
					}
					if (Prefs.Instance.current_freeCoinsPerDayFacebook.val <= 0) {
						cantGetFreebies = true;
					}
				} else if (bonusType == BonusManager.enumBonusType.Lives) {
					if (parent_script.limitCounter != null) {
						parent_script.limitCounter.text = Prefs.Instance.current_extraLivesPerDayFacebook.val.ToString();
					}
					if (Prefs.Instance.current_extraLivesPerDayFacebook.val <= 0) {
						cantGetFreebies = true;
					}
				}
			
				if (cantGetFreebies) {
					GetComponent<Image> ().sprite = backButtonReplacement;
				} else {
					GetComponent<Image> ().sprite = backButtonNormal;
				}
			
				CoinImage.sprite = facebookInviteImage;
				text.text = text2set;
			break;
		}

		// Runs after the switch, so reaching the cap greys the button for every buy type and
		// overrides the sprites chosen above, e.g. maximum 5 with a balance of 5.
		if(maximum <= BonusManager.GetItemBalance(BonusManager.GetBonusStringName(bonusType)))
		{
			GetComponent<Image>().sprite = backButtonReplacement;
		}
	}

	/// <summary>
	/// Checks readiness one second later and restores the normal sprite if the ad is ready;
	/// otherwise it starts itself once more, so there are at most two checks, at about 1 s and 2 s.
	/// </summary>
	private IEnumerator delay_CheckVideoReady()
	{
		yield return new WaitForSeconds (1f);
		if (BonusManager.Instance.isUnityAdsReady()) {
			GetComponent<Image> ().sprite = backButtonNormal;
		} else {
			if (!alreadyChecked) {
				StartCoroutine (delay_CheckVideoReady ());
				alreadyChecked = true;
			}
		}
	}
	
	public void OnClickMe()
	{
		// Both branches need 0.15 s since the last click stored in Prefs, a timestamp other
		// screens also write; faster taps do nothing, and a greyed button only plays the blocked
		// sound.
		if (Time.time - Prefs.Instance.lastClick >= 0.15f && GetComponent<Image>().sprite == backButtonReplacement)
		{
			Prefs.Instance.lastClick = Time.time;
			AudioAssistant.Shot("blocked");
		}
		else if (Time.time - Prefs.Instance.lastClick >= 0.15f && GetComponent<Image>().sprite != backButtonReplacement)
		{
			Prefs.Instance.lastClick = Time.time;
			// At or past the maximum, as setMe disables it.
			if(maximum <= BonusManager.GetItemBalance(BonusManager.GetBonusStringName(bonusType))) {
				Debug.LogError("MAXIMUM REACH !");
				return;
			}

			Debug.Log("Clicked");
			switch (buyType) {
				case enumBuyType.Coins:
					Debug.Log("Clicked OK");
					// The price is checked again at click time because the balance may have
					// changed since setMe; coins are taken before the item is given.
					if(BonusManager.GetBonusPrice (bonusType) > BonusManager.GetItemBalance("coins")){
						Debug.LogWarning("Not enough coins");
					} else {
						Debug.LogWarning("Buy ok ! : " + BonusManager.GetBonusStringName(bonusType));
						BonusManager.TakeItem("coins", BonusManager.GetBonusPrice (bonusType));
						BonusManager.GiveItem(BonusManager.GetBonusStringName(bonusType), 1);
						AudioAssistant.Shot("Buy");
						PluginScript.Instance.track("Shop/BuyWithCoins/" + bonusType);
					}
				break;
				case enumBuyType.Video:
					switch (bonusType) {
						case BonusManager.enumBonusType.Coins:
							if (BonusManager.Instance.isUnityAdsReady()){
								Debug.Log("can click : " + canClick);
								// Started on every click while the ad is ready; three seconds
								// later it restores canClick if delayEndSound has not already done
								// so.
								StartCoroutine("hackCanClick");
								if (canClick) {
									if (AudioAssistant.main.click.Length > 0)
									{
										AudioAssistant.Shot("click");
										// With a click clip, the ad opens only after the clip's
										// length has passed, via delayEndSound calling onFinish.
										onFinish = showVideoAdsBuyCoins;
										StartCoroutine("delayEndSound", AudioAssistant.main.click[0]);
									}
									else
									{
										showVideoAdsBuyCoins();
									}
								}
							}
							else
							{
								AudioAssistant.Shot("click");
								if (GameTypeManager.Instance.isLinkGame())
								{
									GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
								}
								else
								{
									GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
								}
								UIServerNix.main.ShowPage("DialogMessage", "Shop");
							}
						break;
						case BonusManager.enumBonusType.Lives:
							// Lives through video are refused silently, with no sound, when lives
							// are already at maxLives.
							if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives)
							{
								return;
							}
							if (BonusManager.Instance.isUnityAdsReady()){
								Debug.Log("can click : " + canClick);
								StartCoroutine("hackCanClick");
								if (canClick) {
									if (AudioAssistant.main.click.Length > 0)
									{
										AudioAssistant.Shot("click");
										// Lives share showVideoAdsBuyCoins; UnityAdsResult pays
										// out by bonusType, so this still grants lives.
										onFinish = showVideoAdsBuyCoins;
										StartCoroutine("delayEndSound", AudioAssistant.main.click[0]);
									}
									else
									{
										showVideoAdsBuyCoins();
									}
								}
							}
							else
							{
								AudioAssistant.Shot("click");
								if (GameTypeManager.Instance.isLinkGame())
								{
									GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
								}
								else
								{
									GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
								}
								UIServerNix.main.ShowPage("DialogMessage", "Shop");
							}
							break;
					}
				break;
				case enumBuyType.InviteFacebook:

					// When not logged in, the click starts Facebook login instead, and the user
					// must click again to send the invite.
					if(!FacebookPlugin.Instance.isConnected)
					{
						FacebookManager.Instance.LoginClicked(true);
						return;
					}

					// Ignored while an invite is already pending.
					if(FacebookManager.Instance.waitingInvite) {
						return;
					}

					if (bonusType == BonusManager.enumBonusType.Coins) {
						FacebookManager.Instance.tryingToBuy = bonusType;
					} else if (bonusType == BonusManager.enumBonusType.Lives) {
						// tryingToBuy is recorded before the lives cap check, so at max lives it
						// is set but no invite starts.
						FacebookManager.Instance.tryingToBuy = bonusType;
						if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives)
						{
							return;
						}
					}

					AudioAssistant.Shot("click");
					// Names the page to return to once the invite flow ends.
					FacebookManager.BackPanel_InviteForItem = "Shop";
					FacebookManager.Instance.InviteForItem();
				break;
			}
		}
	}
	

	/// <summary>
	/// Uses VideoReward when that singleton exists, otherwise shows a Unity Ads video in
	/// BonusManager's videozone; both paths report back to UnityAdsResult.
	/// </summary>
	public void showVideoAdsBuyCoins()
	{
		if (VideoReward.Instance != null)
		{
			Debug.Log("is video reward");
			VideoReward.Instance.Show(UnityAdsResult);
		}
		else
		{
			Debug.Log("is unity ads only");
			ShowOptions options = new ShowOptions();
			options.resultCallback = UnityAdsResult;
			Advertisement.Show(BonusManager.Instance.videozone, options);
		}
		
	}
	
	public void UnityAdsResult(ShowResult result)
	{
		// Tracking label; it is "MediationAds" only when VideoReward exists and its last ad did
		// not come from Unity.
		string videoReward_UnityOrMediation = string.Empty;
		if (VideoReward.Instance != null) 
		{
			if (VideoReward.Instance.lastUnity) {
				videoReward_UnityOrMediation = "UnityAds";
			} else {
				videoReward_UnityOrMediation = "MediationAds";
			}
		} else {
			videoReward_UnityOrMediation = "UnityAds";
		}
		
		Debug.Log("UnityAdsResult : " + result);
		switch (result) {
			// The bonus's daily counter drops by one and the configured amount is given. "%1s" in
			// the translated text is replaced by that amount, e.g. 50 for coins, uppercased in
			// link games, and tracked as e.g. "Shop/UnityAds/Coins/Finished".
			case ShowResult.Finished:
				cntVideoViewed++;

				switch (bonusType)
				{
					case BonusManager.enumBonusType.Coins:
						Prefs.Instance.current_freeCoinsPerDayUnityAds.val--;
						BonusManager.GiveItem("coins", GlobalManager.Instance.numFreeCoinsPerDayUnityAds);
						if (GameTypeManager.Instance.isLinkGame())
						{
							GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedCoins"].Replace("%1s", GlobalManager.Instance.numFreeCoinsPerDayUnityAds.ToString ()).ToUpper();
						}
						else
						{
							GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedCoins"].Replace("%1s", GlobalManager.Instance.numFreeCoinsPerDayUnityAds.ToString ());
						}
						UIServerNix.main.ShowPage("DialogMessage", "Shop");
					break;
					case BonusManager.enumBonusType.Lives:
						Prefs.Instance.current_extraLivesPerDayUnityAds.val--;
						BonusManager.GiveItem("lives", GlobalManager.Instance.numExtraLivesPerDayUnityAds);
						
						if (GameTypeManager.Instance.isLinkGame())
						{
							GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesPerDayUnityAds.ToString()).ToUpper();
						}
						else
						{
							GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesPerDayUnityAds.ToString());
						}
						UIServerNix.main.ShowPage("DialogMessage", "Shop");
					break;
				}

				PluginScript.Instance.track("Shop/" + videoReward_UnityOrMediation + "/" + bonusType + "/Finished");
				break;
			// Skipped and Failed show the same "no video" message and pay nothing; only the
			// tracked path differs.
			case ShowResult.Skipped:
				if (GameTypeManager.Instance.isLinkGame())
				{
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
				}
				else
				{
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
				}
				UIServerNix.main.ShowPage("DialogMessage", "Shop");
				PluginScript.Instance.track("Shop/" + videoReward_UnityOrMediation + "/" + bonusType + "/Skipped");
				break;
			case ShowResult.Failed:
				if (GameTypeManager.Instance.isLinkGame())
				{
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
				}
				else
				{
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
				}
				UIServerNix.main.ShowPage("DialogMessage", "Shop");
				PluginScript.Instance.track("Shop/" + videoReward_UnityOrMediation + "/" + bonusType + "/Failed");
				break;
		}
	}

	/// <summary>
	/// False from the start of delayEndSound until onFinish has run; while false, further clicks
	/// start no ad.
	/// </summary>
	bool canClick = true;
	public IEnumerator delayEndSound(AudioClip clip)
	{
		canClick = false;
		float delay = 0f;
		
		// Muted sound or a missing clip means no clip-length wait before onFinish.
		if (AudioAssistant.main.muteSound || clip == null)
		{
			delay = 0f; 	
		}
		else
		{
			delay = clip.length;
		}
		
		Debug.Log("delay end sound : " + delay);

		yield return new WaitForSeconds(delay);
		Debug.Log("coroutine delayEndSound finished");

		// OnClickMe assigns onFinish before starting this coroutine.
		onFinish();

		canClick = true;
	}

	/// <summary>
	/// After three seconds, a still-false canClick stops delayEndSound and re-enables clicks, so
	/// the button cannot stay blocked longer than that.
	/// </summary>
	IEnumerator hackCanClick () {
		yield return new WaitForSeconds(3);
		//hack don't enter in the ondynamicsystem methode : reset the var
		if (!canClick) {
			reset();
		}
	}

	void reset()
	{
		Debug.Log("RESET VAR VIDEO REWARD");
		// A string-named StopCoroutine only stops coroutines started with that same name, which is
		// how delayEndSound is started.
		StopCoroutine("delayEndSound");
		canClick = true;
	}
	
	private System.Action onFinish;
}
