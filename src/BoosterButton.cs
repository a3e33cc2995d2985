using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A booster in the game's bottom bar, shown for the limitations in limitationMask. A tap with
/// items left opens the booster's page, or fires the booster on this object (BoosterActivate)
/// when no page is named; with none left it is refused.
/// </summary>
public class BoosterButton : MonoBehaviour {

	public Limitation[] limitationMask = new Limitation[] {Limitation.Moves, Limitation.Time};
	/// <summary>
	/// BonusManager item spent by the booster, e.g. "cut".
	/// </summary>
	public string itemName;
	public string pageName;

	void Start() {
		GetComponent<Button>().onClick.AddListener(() => { OnClickMe(); });
	}

	public void OnClickMe() {
		if (!GameManager.Instance.canMoveChip || BonusManager.GetItemBalance(itemName) <= 0) {
			AudioAssistant.Shot("blocked");
			return;
		}
		AudioAssistant.Shot("click");
		if (string.IsNullOrEmpty(pageName)) SendMessage("BoosterActivate", SendMessageOptions.DontRequireReceiver);
		else UIServerNix.main.ShowPage(pageName);
	}
}
