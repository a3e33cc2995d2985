/*
 * Spends coins on an extra-moves or extra-time continue when clicked, then returns to the default
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyWithCoinsButton : MonoBehaviour {

	public BonusManager.enumBonusType bonusToBuy;

	private Button button;

	// Use this for initialization
	void Start () {
		button = GetComponent<Button>();
		button.onClick.AddListener(() => {
			OnClickMe();
		});
	}
	
	public void OnEnable()
	{
	}

	public void OnClickMe()
	{
		if ((Time.time - Prefs.Instance.lastClick) >= 0.35f)
		{
			Prefs.Instance.lastClick = Time.time;
			// Uses the shared 0.35 s debounce. A balance below the bonus price plays the blocked
			// sound and leaves the page open. The same price is then passed on to
			// SessionAssistant.
			if (BonusManager.coinsLeft < BonusManager.GetBonusPrice(bonusToBuy)) { AudioAssistant.Shot("blocked"); return; }
			switch (bonusToBuy)
			{
			case BonusManager.enumBonusType.MoreMoves:
				
				SessionAssistant.main.AddExtraMovesWithCoins(BonusManager.GetBonusPrice(BonusManager.enumBonusType.MoreMoves));
				
				break;
				
			case BonusManager.enumBonusType.MoreTime:
				
				SessionAssistant.main.AddExtraTimeWithCoins(BonusManager.GetBonusPrice(BonusManager.enumBonusType.MoreTime));
				
				break;
			}

			// Runs for any bonus type that passed the price check. Types without a switch case
			// just close to the default page.
			UIServerNix.main.ShowPage(UIServerNix.main.defaultPage);
		}
	}
}
