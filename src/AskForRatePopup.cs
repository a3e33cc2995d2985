/*
 * Shows a translated request to rate the app, with the app name put into the text and uppercased
 * in link games. Yes starts rating through the plugin, saves the never-ask flag and leaves the
 * page. The never-ask button toggles that saved flag and the ok marker. When the popup is disabled
 * without a Yes, the saved flag decides which analytics event is sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskForRatePopup : MonoBehaviour {

	public Text toTranslate;
	public GameObject ok;
	private bool clickYes;
	// Use this for initialization
	void Start () {

		if (GameTypeManager.Instance.isLinkGame ())
		{
			toTranslate.text = TextManager.translate["res_ask4rate"].Replace("%1s",TextManager.translate["app_name"]).ToUpper();
		} else {
			toTranslate.text = TextManager.translate["res_ask4rate"].Replace("%1s",TextManager.translate["app_name"]);
		}
	}

	public void GoRate () {
		// Clicks within 0.35 s of the last recorded click are ignored; e.g. last click at 10.0, a
		// click at 10.2 does nothing.
		if( Time.time - Prefs.Instance.lastClick >= 0.35f ) {
			Prefs.Instance.lastClick = Time.time;
			PluginScript.Instance.rate();
			Common.goBackToPreviousPageIfAvailable();
			Prefs.Instance.neverRateClicked.val = true;
			// Keeps OnDisable from also reporting No or NeverAskAgain after a Yes.
			clickYes =true;
			PluginScript.Instance.track(GameManager.Instance.PrefixAnalytics +"InGame/AskForRate/Yes");
		}
	}
	void OnDisable () {
		// Without a Yes, a set flag reports NeverAskAgain and a clear flag reports No.
		if(Prefs.Instance.neverRateClicked.val && clickYes == false)
		{
			PluginScript.Instance.track(GameManager.Instance.PrefixAnalytics +"InGame/AskForRate/NeverAskAgain");
		}
		else if(!Prefs.Instance.neverRateClicked.val && clickYes == false)
		{
			PluginScript.Instance.track(GameManager.Instance.PrefixAnalytics +"InGame/AskForRate/No");
		}
	}
	public void NeverClicked () {
		if( Time.time - Prefs.Instance.lastClick >= 0.35f ) {
			Prefs.Instance.lastClick = Time.time;
			
			// Each accepted click flips the saved flag, and the ok object's visibility follows the
			// new value.
			if( Prefs.Instance.neverRateClicked.val) {
				
				Prefs.Instance.neverRateClicked.val = false;
				ok.gameObject.SetActive(false);
				
			}else{
				
				Prefs.Instance.neverRateClicked.val = true;
				ok.gameObject.SetActive(true);
			}
		}	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
