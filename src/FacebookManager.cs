/*
 * Wraps a Facebook plugin to handle login, friend invites, friend score lists and score
 * submission, and grants coins or lives through BonusManager. Only one instance is kept: a later
 * copy destroys itself in Awake, and a root-level instance persists across scene loads. Button
 * handlers check a shared last-click time, set a busy flag, and start a coroutine. After a quarter
 * second, that coroutine calls the plugin with success and failure callbacks. The callbacks set
 * GlobalManager's dialog text and open the DialogMessage page; the friend list callback builds
 * FacebookkFriend objects, and each of those requests its own picture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake, so Instance returns null before any FacebookManager has woken.
	/// </summary>
	static FacebookManager _instance = null;

	public static FacebookManager Instance{get{return _instance;}}

	//Login //-------------------------------
	public GameObject friendPrefab;
	[HideInInspector]
	public int LoginRewardAmount = 100;
	/// <summary>
	/// Once true, later logins only show the success text. LoginSuccess sets it right after
	/// granting the one-time coin reward.
	/// </summary>
	public PlayerPreferenceBool loginRewarded;
	//Invite //-------------------------------
	[HideInInspector]
	public int InviteRewardAmount = 100;
	public PlayerPreferenceBool inviteRewarded;
	//FB list //------------------------------
	[HideInInspector]
	public List<FacebookkFriend> allFriends = null;
	public FacebookkFriend myFacebook = null;

	//Invitefor //----------------------------
	public BonusManager.enumBonusType tryingToBuy;

	/// <summary>
	/// Static page name that the invite-for-item dialog returns to. Callers can set it without
	/// holding the instance.
	/// </summary>
	public static string BackPanel_InviteForItem;

	void Awake(){
		//Singleton Make sure this game object came from pre-scene
		if (_instance != null && _instance != this) {
			Destroy (gameObject);
			Destroy (this);
			return;
		} else {
			_instance = this;
		}
		//Don't destroy when scene changed. This must be in child game object of pre-scene
		if (!transform.parent)
			DontDestroyOnLoad (this);


	}

	/// <summary>
	/// Toggles the connection. When not connected it starts a delayed login; otherwise it logs out
	/// at once and refreshes Settings if that page is showing. forced skips the 0.35 s tap check
	/// but not the waitForLogin guard.
	/// </summary>
	public void LoginClicked(bool forced = false)
	{
		if(waitForLogin) return;

		// Example: the last click was at 10.0 s and this tap comes at 10.2 s. The difference of
		// 0.2 is below 0.35, so the tap is ignored unless forced.
		if(Time.time-Prefs.Instance.lastClick >= 0.35f || forced){
			Prefs.Instance.lastClick = Time.time;
			if (!FacebookPlugin.Instance.isConnected) {
				PluginScript.Instance.track("Facebook/Login/Try");

				AudioAssistant.Shot("nextPage");
				// Blocks repeat taps until goLogin runs. It is cleared before Login is called, so
				// during the plugin's own login flow only the click-time check holds taps off.
				waitForLogin = true;
				StartCoroutine("goLogin");
			}
			else{
				PluginScript.Instance.track("Facebook/Logout");

				AudioAssistant.Shot("click");
				FacebookPlugin.Instance.Logout();
				Debug.Log("Disconnect facebook, UIServerNix.main._currentPage="+UIServerNix.main._currentPage);
				if(UIServerNix.main._currentPage == "Settings"){
					HomeManager.Instance.RefreshSettings();
				}
			}

		}
	}

	private bool waitForLogin = false;

	/// <summary>
	/// Waits 0.25 s, then hands LoginSuccess and LoginFail to the plugin.
	/// </summary>
	IEnumerator goLogin()
	{
		yield return new WaitForSeconds(0.25f);
		waitForLogin = false;
		FacebookPlugin.Instance.Login(new Login.LoginSuccess(LoginSuccess), new FacebookAction.ErrorCallack(LoginFail));
	}

	//Implement Login //------------------------
	private void LoginSuccess(string s)
	{
		PluginScript.Instance.track("Facebook/Login/Success");

		// The coin reward is given only once. "%1s" in the translated text is replaced by the
		// amount, so 100 yields a message containing 100.
		if (!loginRewarded.val) {
			GlobalManager.Instance.DialogMessagePopupText = TextManager.translate ["res_facebook_login_success"].ToUpper () 
				+ "\n" + TextManager.translate ["res_earnedCoins"].Replace ("%1s", "" + LoginRewardAmount).ToUpper ();
			BonusManager.GiveItem ("coins", LoginRewardAmount);
			loginRewarded.val = true;
		}else{
			GlobalManager.Instance.DialogMessagePopupText = TextManager.translate ["res_facebook_login_success"].ToUpper ();
		}

		// The dialog goes back to Settings or Shop if the login started there; from any other page
		// it returns to the default page.
		if(UIServerNix.main._currentPage == "Settings"){
			HomeManager.Instance.RefreshSettings();
			UIServerNix.main.ShowPage("DialogMessage", "Settings");
		}
		else if(UIServerNix.main._currentPage == "Shop"){
			UIServerNix.main.ShowPage("DialogMessage", "Shop");
		}
		else{
			UIServerNix.main.ShowPage("DialogMessage", UIServerNix.main.defaultPage);
		}

		// Friend scores are fetched only while a level selector exists in the scene, since that
		// selector is where FriendListAndScoreSuccess shows them.
		if (FindObjectOfType<NixLevelSelectorManagerV2>()){
			GetAllFriendsWithScore();
		}
	}

	/// <summary>
	/// A failed login always returns to the default page, whatever page was current.
	/// </summary>
	private void LoginFail(string e)
	{
		GlobalManager.Instance.DialogMessagePopupText = TextManager.translate ["res_facebook_login_fail"].ToUpper();
		Debug.Log (e);
		PluginScript.Instance.track("Facebook/Login/Fail");

		UIServerNix.main.ShowPage("DialogMessage", UIServerNix.main.defaultPage);
	}

	/// <summary>
	/// Shared by inviteClicked and InviteForItem, so only one invite flow can be starting at a
	/// time. It is cleared when the coroutine hands off to the plugin.
	/// </summary>
	public bool waitingInvite = false;

	public void inviteClicked()
	{
		if(waitingInvite) return;
		if(Time.time-Prefs.Instance.lastClick >= 0.35f){
			Prefs.Instance.lastClick = Time.time;

			waitingInvite = true;
			PluginScript.Instance.track("Facebook/Invite/Try");

			AudioAssistant.Shot("nextPage");
			StartCoroutine("goinvite");
		}
	}

	IEnumerator goinvite()
	{
		yield return new WaitForSeconds(0.25f);
		waitingInvite = false;
		FacebookPlugin.Instance.inviteFriends(TextManager.translate["app_name"], 
			TextManager.translate["res_facebook_invite_msg"].Replace("%1s", TextManager.translate["app_name"]), 
			new InviteFriends.InviteFriendsSuccess(GetInviteCallBack), new FacebookAction.ErrorCallack(GetInviteCallBackFail));
	}

	/// <summary>
	/// Called immediately and again one second later after every plain invite result, whether
	/// success or failure.
	/// </summary>
	void askFullscreen()
	{
		AndroidPlugin.Core.SetFullScreenAsync();
	}
	
	//Implement Invite //-----------------------
	private void GetInviteCallBack(string s)
	{
		askFullscreen();
		// Invoke finds the method by its name string, so renaming askFullscreen would quietly
		// break this delayed call.
		Invoke("askFullscreen", 1);

		PluginScript.Instance.track("Facebook/Invite/Success");

		Debug.Log (s);
	}

	private void GetInviteCallBackFail(string s){
		askFullscreen();
		Invoke("askFullscreen", 1);

		PluginScript.Instance.track("Facebook/Invite/Fail");
		
		Debug.Log (s);
	}

	//Implement Friends //----------------------
	public void GetAllFriendsWithScore()
	{ 
		Debug.Log("Trying to get all score from friends");
		FacebookPlugin.Instance.getAllAppScore(new GetAllAppScore.GetAllAppScoreSuccess(FriendListAndScoreSuccess), new FacebookAction.ErrorCallack(FriendListAndScoreFail)); 
	}
	
	/// <summary>
	/// The three arrays are read by the same index, so they must have equal length. An entry whose
	/// id matches the plugin's UserID becomes myFacebook instead of a friend. allFriends is
	/// replaced on every call, so earlier entries are dropped.
	/// </summary>
	private void FriendListAndScoreSuccess(string[] ids, string[] names, int[] scores)
	{
		PluginScript.Instance.track("Facebook/GetScore/Success");

		allFriends = new List<FacebookkFriend>();
		
		for (int i = 0; i < ids.Length ; i++){
			if (ids[i] != FacebookPlugin.Instance.UserID){
				Debug.Log("Friend Id = "+ids[i]+"  name = "+names[i]+"  score = "+scores[i]);
				allFriends.Add(new FacebookkFriend(ids[i], names[i], scores[i]));
			}
			else{
				myFacebook = new FacebookkFriend(ids[i], names[i], scores[i]);
			}
		}

		// Friends are shown on the selector only outside this event mode, and only if a selector
		// exists.
		if (!GameTypeManager.Instance.IsBlobPartyEaster2016){
			NixLevelSelectorManagerV2 script = FindObjectOfType<NixLevelSelectorManagerV2>();
			if (script)
				script.ShowFriendOnSelector();
		}
    }
	
	private void FriendListAndScoreFail(string e)
	{
		PluginScript.Instance.track("Facebook/GetScore/Fail");

		Debug.Log("Failed to get all score from friends : "+e);
	}

	//Implement Submit Score //------------------
	public void SetFacebookScore(int score)
	{ 
		Debug.Log ("Trying to submit score : "+score);
		FacebookPlugin.Instance.submitScore(score, new SubmitScore.SubmitScoreSuccess(SubmitScoreSuccess), new FacebookAction.ErrorCallack(SubmitScoreFail));
	}
	
	private void SubmitScoreSuccess(string s)
	{ 
		Debug.Log("Submit Score success : "+s);
	}
	
	private void SubmitScoreFail(string e)
	{
		Debug.Log("Submit Score fail : "+e);
    }

	void Update ()
	{

	}
	
	public void StartFacebookTexturing()
	{

	}

	//InviteForItem //--------------------------------------------
	public void InviteForItem()
	{
		if(waitingInvite) return;

		waitingInvite = true;
		PluginScript.Instance.track("Facebook/InviteForItem/Try");

		AudioAssistant.Shot("nextPage");
		StartCoroutine("goinviteItem");
	}

	IEnumerator goinviteItem()
	{
		yield return new WaitForSeconds(0.25f);
		waitingInvite = false;
		FacebookPlugin.Instance.inviteFriends(TextManager.translate["app_name"], 
			TextManager.translate["res_facebook_invite_msg"].Replace("%1s", TextManager.translate["app_name"]), 
			new InviteFriends.InviteFriendsSuccess(GetInviteItemCallBack), new FacebookAction.ErrorCallack(GetInviteItemCallBackFail));
	}

	//Iplement Invite For Item //---------------------------------
	private void GetInviteItemCallBack(string s)
	{
		// A result that contains both "cancelled" and "true" counts as a cancel and goes through
		// the failure path, so no reward is granted.
		if(s.Contains("cancelled") && s.Contains("true")){
			GetInviteItemCallBackFail(s);
			return;
		}

		// Decrements the remaining daily count and grants the configured amount; link games show
		// the message upper-cased. If tryingToBuy is neither Coins nor Lives, nothing is granted
		// and no dialog opens, but success is still tracked.
		if(tryingToBuy == BonusManager.enumBonusType.Coins){
			Prefs.Instance.current_freeCoinsPerDayFacebook.val--;
			BonusManager.GiveItem("coins", GlobalManager.Instance.numFreeCoinsPerDayFacebook);
			if(GameTypeManager.Instance.isLinkGame()){
				GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedCoins"].Replace("%1s", GlobalManager.Instance.numFreeCoinsPerDayFacebook.ToString()).ToUpper();
			}else{
				GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedCoins"].Replace("%1s", GlobalManager.Instance.numFreeCoinsPerDayFacebook.ToString());
			}
			UIServerNix.main.ShowPage("DialogMessage", BackPanel_InviteForItem);
		}else if(tryingToBuy == BonusManager.enumBonusType.Lives){
			Prefs.Instance.current_extraLivesPerDayFacebook.val--;
			BonusManager.GiveItem("lives", GlobalManager.Instance.numExtraLivesPerDayFacebook);
			// extralives
			if(GameTypeManager.Instance.isLinkGame()){
				GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesPerDayFacebook.ToString()).ToUpper();
			}else{
				GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesPerDayFacebook.ToString());
			}
			UIServerNix.main.ShowPage("DialogMessage", BackPanel_InviteForItem);
		}

		PluginScript.Instance.track("Facebook/InviteForItem/"+tryingToBuy+"/Success");

		Debug.Log (s);
	}
	
	/// <summary>
	/// Reuses the login-failure text for a cancelled or failed invite, and returns to
	/// BackPanel_InviteForItem.
	/// </summary>
	private void GetInviteItemCallBackFail(string s){
		if(GameTypeManager.Instance.isLinkGame()){
			GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_facebook_login_fail"].ToUpper();
		}else{
			GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_facebook_login_fail"];
		}
		UIServerNix.main.ShowPage("DialogMessage", BackPanel_InviteForItem);
		
		PluginScript.Instance.track("Facebook/InviteForItem/"+tryingToBuy+"/Fail");
		
		Debug.Log (s);
	}

}


/// <summary>
/// Holds one player's id, name and score from the score list. Constructing one immediately asks the
/// plugin for that player's picture.
/// </summary>
public class FacebookkFriend{
	public string id;
	public string name;
	public int score;
	public Sprite picture;
	/// <summary>
	/// Assigned by whoever builds the friend's UI. If it is still null when the picture arrives,
	/// the sprite is kept in picture but not displayed.
	/// </summary>
	public GameObject go;
	
	public FacebookkFriend(string _id, string _name, int _score){
		id = _id;
		name = _name;
		score = _score;
        FacebookPlugin.Instance.getPicture(id, new GetPicture.GetPictureSuccess(getPictureSuccess), new FacebookAction.ErrorCallack(GetPictureFail));
	}
	
	private void getPictureSuccess(string id, string url, Texture2D texture)	
	{
		Debug.Log("PictureSucess = "+id+"  "+url);
		// The sprite spans the whole texture, with its pivot at the center.
		picture = Sprite.Create(texture,new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f,0.5f));
		if (go){
			// Expects a child named "Image" carrying a UI Image. overrideSprite changes what is
			// shown without replacing the base sprite.
			go.transform.FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = picture;
		}
        else
        {
            Debug.Log("friend gameobject is null, wtf??");
        }
    }
	
	private void GetPictureFail(string s)	
	{
		Debug.Log("PictureFailed = "+s);
	}
}
