using UnityEngine;

/// <summary>
/// The home screen: menu music, the play button and the settings page.
/// </summary>
public class HomeManager : MonoBehaviour {

	public static HomeManager Instance;

	/// <summary>
	/// Settings page buttons shown when Facebook is disconnected and connected.
	/// </summary>
	public GameObject facebookLogin;
	public GameObject facebookLogout;

	void Awake() {
		Instance = this;
	}

	void Start() {
		AudioAssistant.main.PlayMusic("Menu");
		RefreshSettings();
	}

	public void PlayButtonClick() {
		if (Time.time - Prefs.Instance.lastClick < 0.35f) return;
		Prefs.Instance.lastClick = Time.time;
		AudioAssistant.Shot("nextPage");
		LoadingManager.LoadLevel(GameTypeManager.Instance.IsBlobPartyEaster2016
			? LoadingManager.enumSceneToLoad.BlobPartyEaster2016LevelSelector : LoadingManager.enumSceneToLoad.LevelSelector);
	}

	public void RefreshSettings() {
		bool connected = FacebookPlugin.Instance.isConnected;
		if (facebookLogin != null) facebookLogin.SetActive(!connected);
		if (facebookLogout != null) facebookLogout.SetActive(connected);
	}
}
