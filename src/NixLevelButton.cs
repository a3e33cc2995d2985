using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level on the map: number, lock, stars, current-level mark and goal icon. A click on an
/// unlocked one starts that level through Loading.
/// </summary>
[RequireComponent(typeof(Button))]
public class NixLevelButton : MonoBehaviour {
	public Text textLevel;
	public GameObject lockIcon;
	public GameObject[] stars = new GameObject[0];
	public GameObject currentMark;
	public Image targetIcon;
	/// <summary>One sprite per FieldTarget value.</summary>
	public Sprite[] targetSprites = new Sprite[0];

	public int levelIdx;
	public bool isLocked = true;

	void Awake() {
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	public void setLevel(int idx, bool unlocked, int starsCount, bool current) {
		levelIdx = idx;
		isLocked = !unlocked;
		textLevel.text = (idx + 1).ToString();
		lockIcon.SetActive(isLocked);
		for (int i = 0; i < stars.Length; i++)
			stars[i].SetActive(unlocked && i < starsCount);
		currentMark.SetActive(current);
	}

	public void setType(FieldTarget target) {
		if (targetIcon != null && (int)target < targetSprites.Length)
			targetIcon.sprite = targetSprites[(int)target];
	}

	/// <summary>
	/// Locked levels do nothing; otherwise the level's profile is loaded and the game scene follows.
	/// </summary>
	public void OnClick() {
		if (isLocked) return;
		if (BonusManager.livesLeft <= 0) { UIServerNix.main.ShowPage("BuyLives"); return; }
		if (Time.time - Prefs.Instance.lastClick < 0.35f) return;
		Prefs.Instance.lastClick = Time.time;
		AudioAssistant.Shot("nextPage");
		Debug.Log("Play level " + (levelIdx + 1));
		GameManager.PlayLevel(levelIdx + 1);
	}
}
