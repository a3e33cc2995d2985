/*
 * Bridges the game to the AndroidPlugin native layer as one scene-persistent component, with
 * feature groups switched on or off by inspector flags such as pub, inApp, gameCenter, tracker,
 * cloud and mmusiaEnabled. Awake keeps the first instance and initializes the native core with the
 * configured event handler type. It then registers products, banners, videos and the interstitial
 * in list order, so list positions become the indexes later passed to show, hide and readiness
 * calls. transactionOk, transactionNok and retrievePrice parse slash-separated strings and raise
 * InAppTransaction or InAppPrice; Awake subscribes selfInAppTransaction so purchase results update
 * the paid flags in listInApp. Achievements and leaderboards are named by their idIOS string but
 * sent to game services with the matching entry's idAndroid.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq.Expressions;
using System;

public class PluginScript : MonoBehaviour {

	public bool mmusiaEnabled;

	public bool inAppIOS;
	public bool inAppAndroid;
	public bool inAppWP8;

	public bool screendimming;
	public bool tracker;
	public bool gameCenter;
	/// <summary>
	/// Master switch for ads: when false, both initPub overloads, ShowVideo, showPub, hidePub and
	/// the interstitial calls return early, and IsVideoReady reports false.
	/// </summary>
	public bool pub;
	/// <summary>
	/// Either test flag adds a DEBUGMODE component in Awake; testPub also switches banners to the
	/// test provider and logs an error for each banner.
	/// </summary>
	public bool testPub;
	public bool testInapp;

	public  bool interstitiel;

	public bool cloud;



	[Space(10)]
	public string packageName;

	public string googlshare;
	public string minipage;

	[trim]
	[Space(10)]
	public string interstitielAndroid;

	[trim]
	public string interstitielIphone;

	[trim]
	public string interstitielIpad;

	[trim]
	public string interstitielWp8;

	[Space(10)]
	public string idenTrackerIOS;
	public string idenTrackerWP8;

	public string idApp;

	/// <summary>
	/// These three hold a single pending saveImageInAlbum request; a second call before
	/// OnFinishSaveImageInAlbum replaces the first.
	/// </summary>
	private GameObject targetSIA;
	private string callbackSIA;
	private String pathSIA;
	public string eventHandler;
	public string eventHandlerWP8;
    /// <summary>
    /// Interstitial cycle: preload, then NotifyInterstitielLoaded sets ready, InterstitielShow sets
    /// open, and NotifyInterstitielClosed clears both and preloads again.
    /// </summary>
    private bool isInterstitielReady;
    private bool isInterstitielOpen;


   
    public bool mmusiaIsOpen;




	[Space(10)]
	public List<PluginProps.InApp> listInApp = new List<PluginProps.InApp>();
	/// <summary>
	/// A banner's position here is the index passed to initPub, showPub and hidePub; its shown flag
	/// records the last showPub or hidePub.
	/// </summary>
	public List<PluginProps.AdConfig> listAds = new List<PluginProps.AdConfig>();
	/// <summary>
	/// A video's position here is the index used by ShowVideo, IsVideoReady and the Adskit_
	/// callbacks; ready stays false until Adskit_onVideoLoaded reports that index loaded.
	/// </summary>
	public List<PluginProps.AdVideoConfig> listVideoAds = new List<PluginProps.AdVideoConfig>();

	public List<PluginProps.Achievement> listAchievements = new List<PluginProps.Achievement>();
	public List<PluginProps.Leaderboard> listLeaderboards= new List<PluginProps.Leaderboard>();
	/// <summary>
	/// Searched by name in idandroid_of_event to turn event names into Android ids.
	/// </summary>
	public List<PluginProps.ServicesEvent> listEvents = new List<PluginProps.ServicesEvent>();
	public bool Adskit_UseHeader = true;


	/// <summary>
	/// Both events start with an empty delegate, so raising them before anyone subscribes does not
	/// throw.
	/// </summary>
	public event Action<bool,PluginProps.InAppType,string > InAppTransaction = delegate(bool b, PluginProps.InAppType i, string t){};
	public event Action<string , string > InAppPrice = delegate(string idApp, string price){};
	
	/// <summary>
	/// Purchases are gated on inAppAndroid alone; inAppIOS and inAppWP8 do not change this value.
	/// </summary>
	public bool inApp {
		get {
			return inAppAndroid;
		}
	}

	public float dpi() {
		return AndroidPlugin.Core.dpi (160);
	}
	public string versionCode {
		get {
			return Application.version;
		}
	}
	/// <summary>
	/// Falls back to FindObjectOfType until Awake stores an instance; Unity's null check also makes
	/// it search again once the stored object is destroyed, and it returns null when no instance is
	/// in the scene.
	/// </summary>
	public static PluginScript Instance{
		get{
			if( instance == null ){
				instance = FindObjectOfType<PluginScript>();
			}
			return instance;
		}
	}
	

	static PluginScript instance=null;
	void Awake(){

        // With dimming off the screen is kept awake for the whole session.
        if (!screendimming)
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Purchase results raised through InAppTransaction now update listInApp; this runs before
        // the duplicate check, so a duplicate subscribes too before it is destroyed.
        InAppTransaction += selfInAppTransaction;


		gameObject.name = "Plugin" ;


		// Turning gameCenter off here makes initGameCenter and every call gated on gameCenter
		// return early.
		if(AndroidPlugin.Core.IsAmazon())
			gameCenter = false;



        // A second instance removes itself and its GameObject and returns, so only the first
        // instance initializes the native layer.
        if (instance != null && instance!=this) {

			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;


		DontDestroyOnLoad(this);

		if (testPub || testInapp) {
			gameObject.AddComponent<DEBUGMODE>();
		}

		// eventHandler must name a type with a parameterless constructor whose instance is an
		// AndroidPlugin.EventHandler; otherwise creation or the cast throws and Awake stops here.
		AndroidPlugin.Core.Initialize((AndroidPlugin.EventHandler)Activator.CreateInstance(Utils.GetTypeByName(eventHandler)));


		if (mmusiaEnabled)
			initMMusia ();

		if (inApp) {
			foreach(PluginProps.InApp i in listInApp) {
				// Products are registered lowercased; showBuyFeature, BuyFeature, getPrice and
				// selfInAppTransaction lowercase their ids too, so mixed-case inspector entries
				// still match.
				AndroidPlugin.Inapp.addProduct(i.identifier.ToLower());
			}
		}


		if (gameCenter)
			initGameCenter ();



		if (pub) {

			// Banners and videos are numbered separately, each from 0 in list order, so banner 0
			// and video 0 are different ads.
			int i = 0;
			AndroidPlugin.Adskit.UseHeader = Adskit_UseHeader;
			foreach (PluginProps.AdConfig p in listAds) {
				initPub (i++,p);
			}

			i = 0;
			foreach (PluginProps.AdVideoConfig p in listVideoAds) {
				initPub (i++,p);
			}

            if (interstitiel)
            {
                // Only the Android interstitial id is registered, and the preload and show calls
                // address it as interstitial index 0.
                AndroidPlugin.Adskit.addInterstitialAd(interstitielAndroid);
                InterstitielPreload();
            }
		}

        // A missing idApp only logs a warning; initialization has already finished by this point.
        if (string.IsNullOrEmpty(idApp))
            Debug.LogWarning("idApp vide, le ask4rate ne fonctionnera pas");


    }

    void InterstitielPreload()
    {

        if (!pub)
            return;

        // Skips the request while an interstitial is loaded, so after the first load a new preload
        // happens only once NotifyInterstitielClosed clears the flag.
        if (!isInterstitielReady)
            AndroidPlugin.Adskit.preloadInterstitialAd(0);
    }


    public void openItunes(string s)
    {
        Application.OpenURL(s);

    }

    public void InterstitielShow()
    {
        if (!pub)
            return;

        // The open flag blocks a second show until NotifyInterstitielClosed, and nothing is shown
        // while no ad has loaded.
        if (isInterstitielReady && !isInterstitielOpen)
        {
            isInterstitielOpen = true;
            AndroidPlugin.Adskit.showInterstitialAd(0);
        }
    }

    public void NotifyInterstitielClosed() {
        isInterstitielReady = false;
        isInterstitielOpen = false;
        // Requests the next interstitial right away so one can be ready for the following
        // InterstitielShow.
        InterstitielPreload();

    }
    public void NotifyInterstitielLoaded()
    {
        isInterstitielReady = true;
    }

	#region MMUSIA

	public void initMMusia () {


		if (!mmusiaEnabled)
			return;

	}

	public void showMoreGames() {



		if (!mmusiaEnabled)
			return;


		AndroidPlugin.Mmusia.showMoreGames ();
	}

	public void showOtherGames(){


		if (!mmusiaEnabled)
			return;

		AndroidPlugin.Mmusia.showOtherGames();
	}

	public void showNews() {


		if (!mmusiaEnabled)
			return;

		AndroidPlugin.Mmusia.showNews();
	}

	public void showPromo() {


		if (!mmusiaEnabled)
			return;

	}

	/// <summary>
	/// Unlike the other calls in this region, neither ask4rate method checks mmusiaEnabled.
	/// </summary>
	[Obsolete("Use native code instead")]
	public void startAsk4Rate() {
		AndroidPlugin.Mmusia.startAsk4Rate();
	}

	public void rate() {
		AndroidPlugin.Core.showGooglePlayGamePage();
	}

	[Obsolete("Use native code instead")]
	public void showAsk4Rate() {
		AndroidPlugin.Mmusia.showAsk4Rate();
	}

	#endregion

	#region Adskit

	public void initPub(int index, PluginProps.AdVideoConfig p) {

		// A re-initialized video counts as not ready until Adskit_onVideoLoaded reports it, even
		// if it was ready before.
		p.ready = false;

		if (!pub)
			return;

		// Each video config calls setupVideo with its own adcolony ids before its provider is
		// added.
		AndroidPlugin.Adskit.setupVideo(p.adcolonyAppID,p.adcolonyZoneID);
		// A non-empty facebookID selects the Facebook provider; only an exactly empty string falls
		// back to mediationID, so a null facebookID also takes the Facebook branch.
		if (p.facebookID != String.Empty)
			AndroidPlugin.Adskit.addVideo (AndroidPlugin.Adskit.AdVideoProvider.Facebook,p.facebookID);
		else
		    AndroidPlugin.Adskit.addVideo (AndroidPlugin.Adskit.AdVideoProvider.Mediaiton,p.mediationID);

		// Loads under the same index that ShowVideo and Adskit_onVideoLoaded use.
		AndroidPlugin.Adskit.preloadVideo (index);
	}


	void rewardBasedVideoAdDidStartPlaying() {

	}

	public void ShowVideo(int index,Action<UnityEngine.Advertisements.ShowResult> onfinish) {


		if (!pub)
			return;

		// Cleared before showing so IsVideoReady reports false until the next load; an
		// out-of-range index throws from the List indexer.
		listVideoAds [index].ready = false;

		// onfinish is added to CollectionEventManager.onvideoend on each call.
		CollectionEventManager.onvideoend+=onfinish;
		AndroidPlugin.Adskit.showVideo (index);
	}

	/// <summary>
	/// Not gated by pub; index must lie within listVideoAds.
	/// </summary>
	public void Adskit_onVideoLoaded(int index) {
		listVideoAds [index].ready = true;
	}
	
	public void Adskit_reload(int index) {
		AndroidPlugin.Adskit.preloadVideo (index);
	}
	
	public bool IsVideoReady(int index) {

		if (!pub)
			return false;
		
		return listVideoAds [index].ready;
	}













    public void initPub( int index,PluginProps.AdConfig p) {

        if (!pub)
                return;



        if (testPub)
            Debug.LogError("ATTENTION ! ON A MIS UNE PUB DE TEST !");


        // Picks the id by device size: big tablets use identifierOnTabletAndroid, other tablets
        // identifierOnSmallTabletAndroid, phones identifierAndroid.
        AndroidPlugin.Adskit.addAdView(Utils.isBigTablet?p.identifierOnTabletAndroid:Utils.isTablet ? p.identifierOnSmallTabletAndroid :p.identifierAndroid,
                                       testPub ? AndroidPlugin.Adskit.AdProvider.Test : AndroidPlugin.Adskit.AdProvider.Admob, p.type_istablet, p.position);
        // Keywords are sent only when non-empty, under this banner's index.
        if (p.keywords.Length != 0)
            AndroidPlugin.Adskit.setKeywords(index, p.keywords);


	}

	public void showPub(int index) {

		// shown is set before the pub check, so it becomes true even with ads off, while hidePub
		// clears it only when pub is on.
		listAds [index].shown = true;

		if (!pub)
			return;

			AndroidPlugin.Adskit.showAds(index);
	}

	public void hidePub(int index) {

		if (!pub)
			return;

		listAds [index].shown = false;

			AndroidPlugin.Adskit.hideAds(index);
		}
	
	#endregion



	#region tracker

	public void initTracker(string idTracker) {


		if (!tracker)
			return;
	}

	public void initCloud() {
		if (cloud) {

		}
	}


    public void track(string track)
    {
        // The log line is written even when tracker is off.
        Debug.Log("[Unity Editor Analytics] track : " + track);


        if (!tracker)
            return;

            			AndroidPlugin.Analytics.trackAndDispatch(track);


    }

    public void trackDimension(int dimentionID,int val) {



        if (!tracker)
			return;


        // The integer is sent as its decimal text, so 5 becomes "5".
        AndroidPlugin.Analytics.trackDim(dimentionID, "" + val);
	}

    public void trackMetric(int metricID,int val) {


        if (!tracker)
			return;

					AndroidPlugin.Analytics.trackStat(metricID, "" + val);
	}

	#endregion




    #region GameCenter,GPGS Achievment
	/// <summary>
	/// Returns the idAndroid of the first listEvents entry whose name matches exactly, or null when
	/// none does.
	/// </summary>
	public string idandroid_of_event(string name){
		var ev = listEvents.Find (x=>x.name==name);
		if(ev==null)
			return null ;
		return ev.idAndroid;
	}
	/// <summary>
	/// No gameCenter or sign-in check here; an unknown name passes null as the event id.
	/// </summary>
	public void SendServicesEvent(string name,int increment){
			AndroidPlugin.GameServices.Events.increment(idandroid_of_event(name), increment);
	}
    public void initGameCenter() {

        if (!gameCenter)
            return;
    }





    public void resetAchievement( ) {

        if (!gameCenter)
            return;
    }
	/// <summary>
	/// Only the upper bound is checked, so any number below listAchievements.Count comes back
	/// unchanged as the index.
	/// </summary>
	int achivementExist(int idAchievement) {


        return listAchievements.Count > idAchievement ? idAchievement : -1 ;
	}
	/// <summary>
	/// String lookups match idIOS exactly and return the first matching position; the entry's
	/// idAndroid is what gets sent.
	/// </summary>
	int achivementExist(string idAchievement) {
		for(int i=0;i<listAchievements.Count;i++)
			if(listAchievements[i].idIOS.Equals(idAchievement))
				return i;
		
		return -1;
	}


	public void submitAchievement(string idAchievement) {
		if (!gameCenter)
			return;

		int i = achivementExist (idAchievement);
		if ( i== -1) {
			Debug.LogError("Achievement -"+idAchievement+"- not found");
			return;
		}
		
		
		// While signed out the unlock is dropped; nothing is kept to retry later.
		if (!AndroidPlugin.GameServices.isSignedIn())
			return;

		
		AndroidPlugin.GameServices.Achievements.unlock(listAchievements[i].idAndroid);
		
	}

	[Obsolete("use string identifier")]
	public void submitAchievement(int idAchievement) {

		if (!gameCenter)
				return;

			int i = achivementExist (idAchievement);
			if ( i==-1) {
				Debug.LogError("Achievement -"+idAchievement+"- not found");
					return;
			}
			
			
			if (!AndroidPlugin.GameServices.isSignedIn())
				return;
            		

				AndroidPlugin.GameServices.Achievements.unlock(listAchievements[i].idAndroid);
	
	}
	/// <summary>
	/// Unlike the submit calls, works with gameCenter off; logs and returns null when no entry's
	/// idIOS matches.
	/// </summary>
	public PluginProps.Achievement GetAchievment(string idAchievement) {
		int i = achivementExist (idAchievement);
		if ( i== -1) {
			Debug.LogError("Achievmennt -"+idAchievement+"- not found");
			return null;
		}



		return listAchievements [i];
	}

    /// <summary>
    /// Same order of checks as submitAchievement: gameCenter flag, lookup, then sign-in, before the
    /// increment is sent for the entry's idAndroid.
    /// </summary>
    public void submitAchievementIncrement(string idAchievement, int increment) {


        if (!gameCenter)
            return;

		int i = achivementExist (idAchievement);
		if ( i== -1) {
			Debug.LogError("Achievmennt -"+idAchievement+"- not found");
			return;
		}
		
		
		if (!AndroidPlugin.GameServices.isSignedIn())
			return;

			

				AndroidPlugin.GameServices.Achievements.increment(listAchievements[i].idAndroid, increment);
    }
    
	[Obsolete("use string identifier")]
    public void submitAchievementIncrement(int idAchievement, int increment) {


        if (!gameCenter)
            return;

			int i = achivementExist (idAchievement);
			if ( i== -1) {
				Debug.LogError("Achievmennt -"+idAchievement+"- not found");
					return;
			}
			
			
			if (!AndroidPlugin.GameServices.isSignedIn())
				return;

			

				AndroidPlugin.GameServices.Achievements.increment(listAchievements[i].idAndroid, increment);
    }
    #endregion

    #region Leaderboards

	int leaderboardExist(int idLeaderboard) {



        return listLeaderboards.Count > idLeaderboard ? idLeaderboard : -1;
	}
	/// <summary>
	/// As with achievements, string ids match idIOS and the found entry's idAndroid is submitted.
	/// </summary>
	int leaderboardExist(string idLeaderboard) {
		for(int i=0;i<listLeaderboards.Count;i++)
			if(listLeaderboards[i].idIOS.Equals(idLeaderboard))
				return i;

		return -1;
	}
	public void submitScore(string idLeaderboard, int score) {
		if (!gameCenter)
			return;
		
		int i = leaderboardExist (idLeaderboard);
		if (i == -1) {
			Debug.LogError("leaderboard -"+idLeaderboard+"- not found");
			return;
		}
		
		
		// Scores submitted while signed out are dropped.
		if (!AndroidPlugin.GameServices.isSignedIn())
			return;
		
		AndroidPlugin.GameServices.Leaderboards.submitScore(listLeaderboards[i].idAndroid, score);
		
	}
	[Obsolete("use string identifier")]
	public void submitScore(int idLeaderboard,int score) {




        if (!gameCenter)
			return;
		
			int i = leaderboardExist (idLeaderboard);
			if ( i==-1) {
				Debug.LogError("leaderboard -"+idLeaderboard+"- not found");
					return;
			}
		
		
		if (!AndroidPlugin.GameServices.isSignedIn())
				return;
		
				AndroidPlugin.GameServices.Leaderboards.submitScore(listLeaderboards[i].idAndroid, score);
	
    }

    #endregion

    #region GUI


    public void showQuests() {



        if (!gameCenter)
			return;


            AndroidPlugin.GameServices.Quests.show(AndroidPlugin.GameServices.Quests.Select.SELECT_ALL_QUESTS);
        
    }
    public void showLeaderboardAchievements() {



        if (!gameCenter)
			return;

    }

    public void showAchievements() {
        AndroidPlugin.GameServices.Achievements.show();

    }

    /// <summary>
    /// With exactly one configured leaderboard its own page opens; with zero or several, all
    /// leaderboards are shown. Neither this nor showAchievements checks gameCenter.
    /// </summary>
    public void showLeaderboards() {


        if (listLeaderboards.Count == 1)
            AndroidPlugin.GameServices.Leaderboards.show(listLeaderboards[0].idAndroid);
        else
            AndroidPlugin.GameServices.Leaderboards.showAll();

    }

	/// <summary>
	/// Looks up by idIOS like submitScore but skips the gameCenter and sign-in checks.
	/// </summary>
	public void showLeaderboard(string id) {
		int i = leaderboardExist (id);
		if (i == -1) {
			Debug.LogError("leaderboard -"+id+"- not found");
			return;
		}
		AndroidPlugin.GameServices.Leaderboards.show(listLeaderboards[i].idAndroid);

	}


	public void GPGSLogin() {
		AndroidPlugin.GameServices.signIn ();
	}

	public void GPGSLogout() {
		AndroidPlugin.GameServices.signOut();
	}

	public bool isSignedIn() {
		

		return AndroidPlugin.GameServices.isSignedIn();
	}



    #endregion

    #region in app

    public void showBuyFeature(string featureID,string title,string desc,string developerPayload) {

        if (!inApp)
			return;
		
		// Lowercased like the ids registered in Awake, so the id sent matches the registered
		// product.
		Debug.Log("showBuyFeature("+featureID.ToLower()+");");
		
		AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(),developerPayload);
		
    }
    public void BuyFeature(string featureID,string devpl)
    {
        if (!inApp)
			return;
		
		Debug.Log("BuyFeature("+featureID.ToLower()+");");
		
		AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(),devpl);
    }

    public void restorePurchases() {

		if (!inApp)
            return;

        AndroidPlugin.Inapp.loadPurchaseDetails();
    }
    #endregion

	public string newsletterURl {
		get {
			// Keeps the text after the last dot of packageName: com.studio.game gives game, and a
			// name with no dot is used whole because LastIndexOf returns -1.
			string s = getPName();
			return "http://m.publisher.example/redir.aspx?quid=nl&os=Android&source="
				+s.Substring(s.LastIndexOf(".")+1);
		}
	}
    #region Magma
    public void showMagmaFacebook() {
        showFacebook("YOUR_FACEBOOK_PAGE_ID");
    }
    #endregion

    #region Social

    public void showFacebook(string idPage) {



        // Opens the page in the installed app when AndroidPlugin.Core.HasFacebookApp() is true,
        // otherwise through its web address.
        if (AndroidPlugin.Core.HasFacebookApp())
            Application.OpenURL("fb://page/" + idPage);
        else
            Application.OpenURL("http://www.facebook.com/"+idPage);
    }

    // msg : message, subject : email/title, title : generic, 
    public void share(string msg, string subject, string title,string shareURL) {
        Debug.Log("Share(" + msg + ", " + subject + ", " + title + " "+shareURL);

			AndroidPlugin.Core.share(msg, subject, title, shareURL);
						
    }
    #endregion

    #region SIA
    /// <summary>
    /// Only records the request; OnFinishSaveImageInAlbum later delivers the stored path to target.
    /// </summary>
    public void saveImageInAlbum(string path, GameObject target, string callback)
    {
		targetSIA = target;
		callbackSIA = callback;
		pathSIA = path;
    }

    void OnFinishSaveImageInAlbum(string n)
    {


        // The argument n is not forwarded; target's callback receives the stored path, and
        // SendMessage raises no error if target lacks that method.
        if (targetSIA != null)
        {
			targetSIA.SendMessage(callbackSIA, pathSIA, SendMessageOptions.DontRequireReceiver);			
			
        }
		// Clearing target makes a repeated finish call send nothing.
		targetSIA = null;
    }
    #endregion

    #region notifications
    public void cancelAllNotifications()
    {


    }
    public void notify(int seconds, string msg)
    {


    }
    public void notifyRepeat(int seconds, string msg, PluginProps.CalendarUnit unit)
    {

    }
    #endregion

    #region nav web

    [Obsolete("use Application.OpenURL")]
    public void showWeb(string title, string url)
    {

			AndroidPlugin.Core.showBrowser(url);
				
    }
    #endregion

    #region Cloud

    public delegate void PluginCloudDelegate(string keyvalue);
    public event PluginCloudDelegate CloudChange;
	public void saveDataForCloud(byte[] data) {

        if (!cloud)
            return;

        AndroidPlugin.GameServices.AppState.updateImmediate(0, data);
    }


	[System.Obsolete("use android compatible API")]
    public void saveBoolForCloudIOS(string key, bool val) {

        if (!cloud)
            return;
    }
	[System.Obsolete("use android compatible API")]
    public void saveIntForCloudIOS(string key, int val) {

        if (!cloud)
            return;
    }
	[System.Obsolete("use android compatible API")]
    public void saveFloatForCloudIOS(string key, float val) {
        if (!cloud)
            return;
    }
	[System.Obsolete("use android compatible API")]
    public void saveStringForCloudIOS(string key, string val) {

        if (!cloud)
            return;
    }
    public void changeCloudValue(string keyvalue) {
        if (CloudChange != null)
            CloudChange(keyvalue);
    }

    public delegate void PluginFinishCloudDelegate();
    public event PluginFinishCloudDelegate CloudFinish;
    /// <summary>
    /// keyvalue is not forwarded; subscribers are only told that the change finished.
    /// </summary>
    public void finishChangeCloud(string keyvalue) {

			if (CloudFinish != null)
				CloudFinish();

	}

    public delegate void PluginDataCloudDelegate(byte[] data);
    public event PluginDataCloudDelegate CloudData;
    /// <summary>
    /// Decodes base64 text and forwards the bytes to the byte[] overload; invalid base64 throws
    /// FormatException before CloudData is raised.
    /// </summary>
    public void DataCloud(string data) {

			DataCloud(Convert.FromBase64String(data));


    }
    public void DataCloud(byte[] data) {
			if (CloudData != null)
				CloudData(data);
        }
		#endregion


	#region MISC

	public string getCountryCode()
	{
		return AndroidPlugin.Core.getCountry();
	} 
	#endregion

	public string getPName() {
		return packageName;
	}

    /// <summary>
    /// Every listInApp entry whose identifier matches case-insensitively is updated; the loop does
    /// not stop at the first match.
    /// </summary>
    void selfInAppTransaction(bool buy , PluginProps.InAppType ty , string identifier) {
		Debug.Log("selfInAppTransaction("+buy+", "+ty+", "+identifier+")");
        foreach (PluginProps.InApp i in listInApp)
        {
            if (i.identifier.ToLower().Equals(identifier.ToLower()))
            {
                Debug.Log("inapp : found !");
                // The condition groups as (buy and InAppBuyed) or InAppRestored, so a restore
                // marks the item paid whatever buy is; any other type with buy true marks it
                // unpaid, and buy false with another type changes nothing.
                if (buy && ty == PluginProps.InAppType.InAppBuyed || ty== PluginProps.InAppType.InAppRestored)
                {	
                    i.paid = true;
                    i.changed(true);
                }
                else if (buy)
                {
                    i.paid = false;
                    i.changed(false);
                }
            }
        }


    }

    /// <summary>
    /// Expects the type's integer value and the identifier separated by '/': 2/coins gives
    /// (InAppType)2 and coins. Text after a second slash is dropped; a non-numeric type throws
    /// FormatException and a missing slash throws IndexOutOfRangeException.
    /// </summary>
    public void getTypeInApp(string str,out PluginProps.InAppType type,out string identifier) {

		string[] s = str.Split('/');
		type = (PluginProps.InAppType)int.Parse (s [0]);
		identifier = s [1];

	}
	/// <summary>
	/// Parses the type/identifier text and raises InAppTransaction with buy true; transactionNok
	/// does the same with false.
	/// </summary>
	public void transactionOk(string idInApp) {
		
		Debug.Log("transactionOk");

		if (InAppTransaction != null) {
			PluginProps.InAppType ty;
			string id ;
			getTypeInApp (idInApp,out ty,out id );
			InAppTransaction(true,ty,id);
		}
	}

	public void transactionNok(string idInApp) {

		Debug.Log("transactionNok "+idInApp);
		
		if (InAppTransaction != null) {
			PluginProps.InAppType ty;
			string id ;
			getTypeInApp (idInApp,out ty,out id );
			InAppTransaction(false,ty,id);
		}

    }

    public void transaction(bool buy , PluginProps.InAppType type, string idInApp) {
        Debug.Log("transaction"+type +" "+idInApp+" "+buy);
        if (InAppTransaction != null)
            InAppTransaction(buy,type,idInApp);
    }
		
	/// <summary>
	/// Expects identifier/price, e.g. coins/0.99: stores 0.99 on the first entry whose identifier
	/// matches exactly, case included, then raises InAppPrice; an unmatched identifier changes
	/// nothing.
	/// </summary>
	public void retrievePrice(string idInApp) {
		string[] str = idInApp.Split('/');
		
		foreach (PluginProps.InApp i in listInApp) {
			if ( i.identifier == str[0]) {
				i.price = str[1];
				InAppPrice(str[0],str[1]);
				break;
			}
		}
			
		
	}

	/// <summary>
	/// Raises InAppPrice without storing the price, so getPrice does not see it.
	/// </summary>
	public void retrievePrice(string idInApp,string price) {
		if (InAppPrice != null)
                InAppPrice(idInApp,price);
    }

    /// <summary>
    /// Case-insensitive, unlike retrievePrice; returns the stored price, or null when no entry
    /// matches.
    /// </summary>
    public string getPrice(string idInApp)
    {
		
		foreach (PluginProps.InApp i in listInApp)
			if ( i.identifier.ToLower() == idInApp.ToLower()) {
				return i.price;
			}
					
        return null;
    }

	[Obsolete("it's not the job of the plugin")]
	void MMUSIAListOpen() {
		mmusiaIsOpen = true;
	}
	
	[Obsolete("it's not the job of the plugin")]
	void MMUSIAListClose() {
		mmusiaIsOpen = false;
	}
			
	
}
