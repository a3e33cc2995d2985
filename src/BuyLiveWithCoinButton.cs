/*
 * Shows a localized price label and, when clicked, trades coins for lives through BonusManager,
 * then opens a confirmation dialog. OnEnable picks the label colour from the coin and life
 * balances. OnClickMe checks both balances again at click time, because the button may stay
 * enabled while they change. Clicks are debounced through the Prefs.Instance.lastClick timestamp,
 * which other buttons also use.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that spends coins on numExtraLivesCoins lives. OnEnable shows the replacement sprite
/// whenever a click would be refused, so set the sprites in the inspector.
/// </summary>
public class BuyLiveWithCoinButton : MonoBehaviour {

	public Text text;
	public Sprite backButtonNormal;
	public Sprite backButtonReplacement;
	private Button button;

	/// <summary>
	/// When true, the confirmation dialog is opened with "YouLose" as a second ShowPage argument
	/// instead of the single-argument call.
	/// </summary>
	public bool ingameYouLose = false;

	// Use this for initialization
	void Start () {
		// Needs a Button on the same GameObject, since the listener is attached to whatever
		// GetComponent returns.
		button = GetComponent<Button>();
		button.onClick.AddListener(() => {
			OnClickMe();
		});
	}

	public void OnEnable()
	{
		Debug.Log("OnEnable : BuyLiveWithCoinButton");

		// "%1s" in the translated template is replaced by the life price. For example, a price of
		// 90 puts "90" into the label. Link games upper-case the whole result.
		if (GameTypeManager.Instance.isLinkGame())
			text.text = TextManager.translate["res_buyFor"].Replace("%1s", GlobalManager.Instance.coinsPriceExtraLife.ToString()).ToUpper();
		else
			text.text = TextManager.translate["res_buyFor"].Replace("%1s", GlobalManager.Instance.coinsPriceExtraLife.ToString());



		// The coin check comes first, so with too few coins and full lives this branch runs. Both
		// refusal branches set the same sprite and colours.
		if (BonusManager.GetItemBalance("coins") < GlobalManager.Instance.coinsPriceExtraLife)
		{
            GetComponent<Image>().sprite = backButtonReplacement;

			if (GameTypeManager.Instance.isLinkGame())
				text.color = new Color(0f, 0f, 0f, 1f);
			else
				text.color = new Color(0.7f, 0.7f, 0.7f, 1f);
		}
		else if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives)
		{
			GetComponent<Image>().sprite = backButtonReplacement;
			
			if (GameTypeManager.Instance.isLinkGame())
				text.color = new Color(0f, 0f, 0f, 1f);
			else
				text.color = new Color(0.7f, 0.7f, 0.7f, 1f);
		}
		else
		{
			// Reached only when coins cover the price and lives are below maxLives. IsSame games
			// get a yellow label (RGB 255, 213, 0).
			GetComponent<Image>().sprite = backButtonNormal;

			if (GameTypeManager.Instance.isLinkGame())
				text.color = new Color(0f, 0f, 0f, 1f);
			else if (GameTypeManager.Instance.IsSame)
				text.color = new Color(255f/255f, 213f/255f, 0, 1f);
			else
				text.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickMe()
	{
		// A click is dropped unless at least 0.35 s have passed since the last click stored in the
		// shared timestamp. The timestamp is written before the balance checks, so refused clicks
		// also restart the window.
		if ((Time.time - Prefs.Instance.lastClick) >= 0.35f)
		{
			Prefs.Instance.lastClick = Time.time;
			
			// Full lives are checked before coins, so no coins are taken when the life could not
			// be added.
			if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives)
			{
				AudioAssistant.Shot("blocked");
				return;
			}

			if (BonusManager.GetItemBalance("coins") >= GlobalManager.Instance.coinsPriceExtraLife)
			{
				AudioAssistant.Shot("Buy");

				
				PluginScript.Instance.track("LevelSelector/BuyLifeWith_Coins");
				
				// Coins are taken before lives are given. The price (coinsPriceExtraLife) and the
				// number of lives granted (numExtraLivesCoins) are separate settings.
				BonusManager.TakeItem("coins", GlobalManager.Instance.coinsPriceExtraLife);
				BonusManager.GiveItem("lives", GlobalManager.Instance.numExtraLivesCoins);

				// The message goes into GlobalManager.DialogMessagePopupText before the page
				// opens. DialogMessagePopup reads that text in its OnEnable and then clears it.
				if (GameTypeManager.Instance.isLinkGame())
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_boughtLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesCoins.ToString()).ToUpper();
				else
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_boughtLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesCoins.ToString());

				if (ingameYouLose)
					UIServerNix.main.ShowPage("DialogMessage", "YouLose");
				else
					UIServerNix.main.ShowPage("DialogMessage");
			}
			else
			{
				// No purchase path runs here; only the blocked sound plays.
				AudioAssistant.Shot("blocked");
				Debug.LogError("TODO : NOT ENOUGH COINS, BUY COINS");
			}
		}
	}
}
