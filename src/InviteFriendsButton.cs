/*
 * A Facebook invite button that rewards coins or lives, with a daily limit. OnEnable reads the
 * daily allowance from Prefs and the life balance. It then either shows the normal sprite with a
 * reward label, or the replacement sprite with a limit or max-lives message. OnClickMe treats the
 * replacement sprite as the refused state. While the countdown's parent is active, Update
 * refreshes a countdown to the midnight that follows Prefs.lastDay.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendsButton : MonoBehaviour {
	
	public BonusManager.enumBonusType buttonInviteType;
	
	public Text text;

	public Sprite backButtonNormal;
	public Sprite backButtonReplacement;
	
	private Button	button;

    public Text limitCounter;
    public Text counterNextDay;
    /// <summary>
    /// MinValue makes the first qualifying Update refresh straight away.
    /// </summary>
    private System.DateTime lastUpdate = System.DateTime.MinValue;

	// Use this for initialization
	void Start () {
		button = GetComponent<Button>();
		button.onClick.AddListener(() => {
			OnClickMe();
		});
	}

    void Update()
    {
        // Refreshes at most once per wall-clock second, and only while the countdown's parent
        // object is active.
        if(counterNextDay != null && counterNextDay.transform.parent.gameObject.activeSelf && lastUpdate.AddSeconds(1) < System.DateTime.Now)
        {
            lastUpdate = System.DateTime.Now;
            // Adds one day, then strips the hours, minutes, seconds and milliseconds. For example,
            // 14:30:12.500 becomes 00:00:00.000 of the next day.
            System.DateTime nextDay = Prefs.Instance.lastDay.val.AddDays(1).AddHours(-Prefs.Instance.lastDay.val.Hour).AddMinutes(-Prefs.Instance.lastDay.val.Minute).AddSeconds(-Prefs.Instance.lastDay.val.Second).AddMilliseconds(-Prefs.Instance.lastDay.val.Millisecond);
			System.TimeSpan countDown =  nextDay - System.DateTime.Now;
            // Shows only the Hours, Minutes and Seconds components, each padded to two digits. For
            // example, 5 h 3 min 9 s shows 05:03:09.
            counterNextDay.text = countDown.Hours.ToString("D2") + ":" + countDown.Minutes.ToString("D2") + ":" + countDown.Seconds.ToString("D2");
  		}
    }
	void OnEnable()
	{
		// Cette fct pourrait être optimisé car ce gameobject est desactivé et réaffiché plusieurs fois.
		Debug.Log("OnEnable : " + this.name);
        bool limitReached = false;
		// For any other bonus type, limitReached stays false and limitCounter is left unchanged.
		switch (buttonInviteType)
		{
		case BonusManager.enumBonusType.Coins:
                if (limitCounter != null)
                {
                    limitCounter.text = Prefs.Instance.current_freeCoinsPerDayFacebook.val.ToString();
                }
                // An allowance of zero or below counts as reached.
                if (Prefs.Instance.current_freeCoinsPerDayFacebook.val <= 0)
                {
                    limitReached = true;
                }
			break;
		case BonusManager.enumBonusType.Lives:
                if (limitCounter != null)
                {
                    limitCounter.text = Prefs.Instance.current_extraLivesPerDayFacebook.val.ToString();
                }
                if (Prefs.Instance.current_extraLivesPerDayFacebook.val <= 0)
                {
                    limitReached = true;
                }
			break;
		default:
			break;
		}

        // Shows the refused look when the daily limit is reached, or on a Lives button when lives
        // are already at maxLives.
        if (limitReached || ( BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives && buttonInviteType == BonusManager.enumBonusType.Lives))
        {

            if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives && buttonInviteType == BonusManager.enumBonusType.Lives)
            {
                if (GameTypeManager.Instance.isLinkGame())
                    text.text = TextManager.translate["res_maxLifes"].ToUpper();
                else
                    text.text = TextManager.translate["res_maxLifes"];

                if (GameTypeManager.Instance.isLinkGame())
                    text.color = new Color(0f, 0f, 0f, 1f);
                else
                    text.color = new Color(0.7f, 0.7f, 0.7f, 1f);
            }

            // Checked after the max-lives text, so when both conditions hold the limit message
            // replaces it.
            if (limitReached)
            {
                if (GameTypeManager.Instance.isLinkGame())
                {
                    text.text = TextManager.translate["res_FB_limitInvitReached"].ToUpper();
                    text.color = new Color(0f, 0f, 0f, 1f);
                }
                else
                {
                    text.text = TextManager.translate["res_FB_limitInvitReached"];
                    text.color = new Color(0.7f, 0.7f, 0.7f, 1f);
                }
                // The countdown appears only for the daily limit, not for full lives.
                if (counterNextDay != null)
                {
                    counterNextDay.transform.parent.gameObject.SetActive(true);
                }
            }
            else if (counterNextDay != null)
            {
                counterNextDay.transform.parent.gameObject.SetActive(false);
            }

            GetComponent<Image>().sprite = backButtonReplacement;
        } else
        {
            // The coin label is upper-cased in both game types, and only its colour differs. The
            // lives label is upper-cased only in link games.
            switch (buttonInviteType)
            {
                case BonusManager.enumBonusType.Coins:
                    if (GameTypeManager.Instance.isLinkGame())
                    {
                        text.text = (TextManager.translate["res_FB_inviteFriends"] + "\n(+" + GlobalManager.Instance.numFreeCoinsPerDayFacebook + " " + TextManager.translate["res_coins"] + ")").ToUpper();
                        text.color = new Color(0f, 0f, 0f, 1f);
                    }
                    else
                    {
                        text.text = (TextManager.translate["res_FB_inviteFriends"] + "\n(+" + GlobalManager.Instance.numFreeCoinsPerDayFacebook + " " + TextManager.translate["res_coins"] + ")").ToUpper();
                        text.color = new Color(1f, 1f, 1f, 1f);
                    }
                    break;
                case BonusManager.enumBonusType.Lives:
                    string livesSpelled = string.Empty;
                    // The singular word is used only when exactly one life is granted.
                    if (GlobalManager.Instance.numExtraLivesPerDayFacebook == 1)
                    {
                        livesSpelled = TextManager.translate["res_live"];
                    }
                    else
                    {
                        livesSpelled = TextManager.translate["res_lives"];
                    }
                    if (GameTypeManager.Instance.isLinkGame())
                    {
                        text.text = (TextManager.translate["res_FB_inviteFriends"] + "\n(+" + GlobalManager.Instance.numExtraLivesPerDayFacebook + " " + livesSpelled + ")").ToUpper();
                        text.color = new Color(0f, 0f, 0f, 1f);
                    }
                    else
                    {
                        text.text = TextManager.translate["res_FB_inviteFriends"] + "\n(+" + GlobalManager.Instance.numExtraLivesPerDayFacebook + " " + livesSpelled + ")";
                        text.color = new Color(1f, 1f, 1f, 1f);
                    }
                    break;

                default:
                    break;
            }
            GetComponent<Image>().sprite = backButtonNormal;
            if (counterNextDay != null)
            {
                counterNextDay.transform.parent.gameObject.SetActive(false);
            }
        }
	}

    public void OnClickMe()
    {
        
        // The sprite set by OnEnable is the state flag: with the replacement sprite, the click
        // plays the blocked sound and returns. This button debounces at 0.15 s while sharing the
        // lastClick timestamp used with 0.35 s elsewhere. Inside the window, neither branch runs.
        if ((Time.time - Prefs.Instance.lastClick) >= 0.15f && GetComponent<Image>().sprite == backButtonReplacement)
        {
            Prefs.Instance.lastClick = Time.time;
            AudioAssistant.Shot("blocked");

            return;
        }

        if ((Time.time - Prefs.Instance.lastClick) >= 0.15f && GetComponent<Image>().sprite != backButtonReplacement)
        {
            Prefs.Instance.lastClick = Time.time;

            Debug.Log("Clicked");


            // Without a Facebook connection, the click only starts the login and returns; no
            // invite is sent on this call.
            if (!FacebookPlugin.Instance.isConnected)
            {
                FacebookManager.Instance.LoginClicked(true);
				return;
            }

            
            // While an invite is pending, further clicks are ignored.
            if (FacebookManager.Instance.waitingInvite)
            {
                return;
            }

			if (buttonInviteType == BonusManager.enumBonusType.Coins)
			{
                // The reward type is stored on FacebookManager before the invite starts.
                FacebookManager.Instance.tryingToBuy = buttonInviteType;

                PluginScript.Instance.track("LevelSelector/BuyCoinsWith_FBInvit");

			}
			else if (buttonInviteType == BonusManager.enumBonusType.Lives)
			{
                FacebookManager.Instance.tryingToBuy = buttonInviteType;
				// tryingToBuy is set before the max-lives check, so an early return here still
				// leaves it set to Lives.
				if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives)
				{
					return;
				}
                
                PluginScript.Instance.track("LevelSelector/BuyLifeWith_FBInvit");

                
			}
			
			AudioAssistant.Shot("click");
            // defaultPage is stored as the panel to return to after the invite.
            FacebookManager.BackPanel_InviteForItem = UIServerNix.main.defaultPage;
			FacebookManager.Instance.InviteForItem();

        }
    }
}
