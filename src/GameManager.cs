using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Runs the level of the game scene: loads its profile, starts the session behind the Goal page,
/// and handles the win, the lose, restarts and the request for more lives.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	/// <summary>
	/// True once extra moves or time were bought in the current level.
	/// </summary>
	public static bool haveUseExtaMove = false;
	static int retries = 0;
	static int retriedLevelIdx = -1;

	public bool canMoveChip = false;
	public int currentLevelIdx = 0;
	/// <summary>
	/// Times this level was played again in a row.
	/// </summary>
	public int RetryCount = 0;
	public bool DoNotDisplayHeartHideAtNextDisplay = false;
	public bool ScreenCaptureAllLevels = false;
	public GameObject BombDropPrefab;
	public Image UIGameBottomBarBack;
	/// <summary>
	/// Holds the booster buttons greyed during a tutorial.
	/// </summary>
	public GameObject bottomBar;
	public GameObject plopPrefab;
	public GameObject killedBlobPrefab;

	public string PrefixAnalytics {
		get { return GameTypeManager.Instance.IsBlobPartyEaster2016 ? "Easter2016/" : string.Empty; }
	}

	/// <summary>
	/// The level is the one whose profile the map loaded (LevelProfile.level counts from 1).
	/// </summary>
	void Awake() {
		Instance = this;
		if (LevelProfile.main != null) currentLevelIdx = LevelProfile.main.level - 1;
		if (retriedLevelIdx != currentLevelIdx) retries = 0;
		retriedLevelIdx = currentLevelIdx;
		RetryCount = retries;
	}

	void Start() {
		StartCoroutine(StartLevel());
	}

	/// <summary>
	/// Waits a frame so the UI server has shown its default page, then starts the session and puts
	/// the Goal page over it; closing the Goal page lets the chips move.
	/// </summary>
	IEnumerator StartLevel() {
		yield return 0;
		haveUseExtaMove = false;
		canMoveChip = false;
		LevelProfile.main = LevelProfile.Load(currentLevelIdx + 1);
		SessionAssistant.main.StartSession(LevelProfile.main.target, LevelProfile.main.limitation);
		UIServerNix.main.ShowPage("Goal");
	}

	/// <summary>
	/// Plays the level again. takeLife charges a life (leaving a level); retry counts it as a retry.
	/// </summary>
	public void reloadLevel(bool retry, bool takeLife) {
		if (takeLife && BonusManager.livesLeft > 0) BonusManager.TakeItem("lives", 1);
		if (retry) retries++;
		PlayLevel(currentLevelIdx + 1);
	}

	/// <summary>
	/// Loads the profile of the level (counting from 1) and opens the game scene of the current skin.
	/// </summary>
	public static void PlayLevel(int level) {
		LevelProfile.main = LevelProfile.Load(level);
		LoadingManager.LoadLevel(GameTypeManager.Instance.IsBlobPartyEaster2016
			? LoadingManager.enumSceneToLoad.BlobPartyEaster2016Game : LoadingManager.enumSceneToLoad.Game);
	}

	/// <summary>
	/// Asks for a life on the BuyLives page, coming back to the lose popup.
	/// </summary>
	public void MoreLife() {
		UIServerNix.main.ShowPage("BuyLives", "YouLose");
	}

	/// <summary>
	/// A lost level first shows the GameOver page that offers to continue; final skips it, takes a
	/// life and shows the lose popup.
	/// </summary>
	public void showLosePopup(bool final) {
		canMoveChip = false;
		if (!final) {
			UIServerNix.main.ShowPage("GameOver");
			return;
		}
		if (BonusManager.livesLeft > 0) BonusManager.TakeItem("lives", 1);
		LivesManager.checkLife();
		UIServerNix.main.ShowPage("YouLose");
	}

	/// <summary>
	/// Gives one star, a second and third from their scores, keeps the best score and stars, unlocks
	/// the next level, saves, submits the level reached to Facebook and shows the win popup, with the
	/// rate popup over it until the player asks never to be asked again.
	/// </summary>
	public void showWinPopup() {
		canMoveChip = false;
		int score = SessionAssistant.main.score;
		int stars = 1;
		if (score >= LevelProfile.main.secondStarScore) stars++;
		if (score >= LevelProfile.main.thirdStarScore) stars++;
		GlobalManager.Instance.tmpLastYouWinStars = stars;
		LevelsManagerPrefab.LevelInfo info = LevelsManagerPrefab.Instance.getLevelInfo(currentLevelIdx);
		info.BestScore = Mathf.Max(info.BestScore, score);
		info.Stars = Mathf.Max(info.Stars, stars);
		LevelsManagerPrefab.Instance.getLevelInfo(currentLevelIdx + 1).Unlocked = true;
		GamePrefs.Instance.saveLevelsPrefs(true);
		if (FacebookPlugin.Instance.isConnected) FacebookManager.Instance.SetFacebookScore(currentLevelIdx + 1);
		UIServerNix.main.ShowPage("YouWin");
		if (!Prefs.Instance.neverRateClicked.val) UIServerNix.main.ShowPage("AskForRate", "YouWin");
	}

	/// <summary>
	/// Next button of the win popup: the next level, or the map after the last one. Without a life
	/// the BuyLives page opens instead.
	/// </summary>
	public void NextLevel() {
		if (BonusManager.livesLeft <= 0) {
			UIServerNix.main.ShowPage("BuyLives", "YouWin");
			return;
		}
		if (currentLevelIdx + 1 >= LevelsManagerPrefab.Instance.levels.Count) {
			GoToMap();
			return;
		}
		PlayLevel(currentLevelIdx + 2);
	}

	/// <summary>
	/// Leaving a level still being played costs a life, as a restart does.
	/// </summary>
	public void GoToMap() {
		if (SessionAssistant.main && SessionAssistant.main.isPlaying && BonusManager.livesLeft > 0) BonusManager.TakeItem("lives", 1);
		LoadingManager.LoadLevel(GameTypeManager.Instance.IsBlobPartyEaster2016
			? LoadingManager.enumSceneToLoad.BlobPartyEaster2016LevelSelector : LoadingManager.enumSceneToLoad.LevelSelector);
	}

	public void BottomBarButtonGrayNow() {
		GrayBottomBar(true);
	}

	public void BottomBarButtonUNGrayNow() {
		GrayBottomBar(false);
	}

	void GrayBottomBar(bool gray) {
		foreach (Button b in bottomBar.GetComponentsInChildren<Button>(true)) {
			b.interactable = !gray;
			Image img = b.GetComponent<Image>();
			if (img != null) img.color = gray ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white;
		}
	}

	/// <summary>
	/// The "Shuffle" page stays over the game while the board is being shuffled.
	/// </summary>
	public void ShuffleShow() {
		UIServerNix.main.ShowPageOver("Shuffle");
	}

	public void ShuffleHide() {
		UIServerNix.main.HidePageOver("Shuffle");
	}

	/// <summary>
	/// Pop effect where a link chip goes (position local to the field).
	/// </summary>
	public void Plop(Vector3 position) {
		GameObject p = Instantiate(plopPrefab) as GameObject;
		p.transform.localPosition = position;
		StartCoroutine(DestroyLater(p, 0.5f));
	}

	/// <summary>
	/// Copy of a destroyed link chip that rises and fades out.
	/// </summary>
	public void KilledBlob(Sprite sprite, Vector3 position, int id, string chipType) {
		GameObject b = Instantiate(killedBlobPrefab) as GameObject;
		b.name = "KilledBlob_" + chipType + "_" + id;
		b.transform.position = position;
		SpriteRenderer r = b.GetComponent<SpriteRenderer>();
		r.sprite = sprite;
		StartCoroutine(RiseAndFade(b, r));
	}

	IEnumerator RiseAndFade(GameObject b, SpriteRenderer r) {
		for (float t = 0; t < 0.5f && b != null; t += Time.deltaTime) {
			b.transform.position += Vector3.up * Time.deltaTime * 2f;
			r.color = new Color(1f, 1f, 1f, 1f - t * 2f);
			yield return 0;
		}
		if (b != null) Destroy(b);
	}

	IEnumerator DestroyLater(GameObject go, float delay) {
		yield return new WaitForSeconds(delay);
		if (go != null) Destroy(go);
	}
}
