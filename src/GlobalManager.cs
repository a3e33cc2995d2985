using UnityEngine;

/// <summary>
/// Values kept across scenes: the scene the Loading scene opens next, the dialog text, prices and
/// rewards. One instance lives for the whole run; it is made on first use when no scene has one.
/// </summary>
public class GlobalManager : MonoBehaviour {

	static GlobalManager instance;
	public static GlobalManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<GlobalManager>();
				if (instance == null) instance = new GameObject("GlobalManager").AddComponent<GlobalManager>();
			}
			return instance;
		}
	}

	public LoadingManager.enumSceneToLoad sceneToLoad = LoadingManager.enumSceneToLoad.None;
	public string DialogMessagePopupText = string.Empty;
	public bool RemoveAds = false;
	public int tmpLastYouWinStars = 0;

	public int extraMoveCoins = 25;
	public int coinsPriceExtraLife = 5;
	public int numExtraLivesCoins = 1;
	public int chanceToHaveExtraContinue = 20;
	public int numFreeCoinsPerDayUnityAds = 5;
	public int numExtraLivesPerDayUnityAds = 1;
	public int numFreeCoinsPerDayFacebook = 5;
	public int numExtraLivesPerDayFacebook = 1;

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		if (transform.parent == null) DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// A paid or restored "removeads" in-app removes the ads.
	/// </summary>
	void Start() {
		foreach (PluginProps.InApp i in PluginScript.Instance.listInApp)
			if (i.identifier.ToLower() == "removeads") i.changed += paid => RemoveAds = paid;
	}

	/// <summary>
	/// Pausing stops game time and chip moves; unpausing gives both back.
	/// </summary>
	public void SetPause(bool pause) {
		Time.timeScale = pause ? 0f : 1f;
		if (GameManager.Instance != null) GameManager.Instance.canMoveChip = !pause;
	}
}
