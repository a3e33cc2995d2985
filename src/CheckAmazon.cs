/*
 * On Amazon builds, or when the static test flag is set, strips home-screen and quit-popup buttons
 * and re-lays out the rest; on every other build the object destroys itself. All UI is reached by
 * name paths under the "Canvas" object, so hierarchy names must match exactly. Removal runs first
 * and then calls the layout step, which repeats the same lookups.
 */
using UnityEngine;

public class CheckAmazon : MonoBehaviour 
{

	/// <summary>
	/// Filled only when the matching object is found, either to destroy it or to move it.
	/// </summary>
	GameObject btn_appofday;
	GameObject btn_gameservices;
	GameObject popup_gameservices;
	GameObject btn_moregames;
	GameObject btn_othergames;
	RectTransform btn_facebook;
	RectTransform btn_share;
	RectTransform btn_settings;
	RectTransform btn_newsletter;
	RectTransform btn_play;
	RectTransform btn_quitYes;
	RectTransform btn_quitNo;
	public float maxHomeButtonsPos = 0;

	public static bool TestAmazon_InEditor = false;

	void Awake () 
	{
		if(TestAmazon_InEditor)
		{
			Debug.LogError("AMAZON EN MODE TEST !!!!!!!!!!!!!!!!");
		}

		// Test mode is logged at error level on each Awake while the flag is set.
		if(AndroidPlugin.Core.IsAmazon() || TestAmazon_InEditor)
		{
			checkObjects_NeedToDelete();
		}
		else
		{
			Destroy(gameObject);
		}
	}


	void checkObjects_NeedToDelete()
	{
		Transform panel_bottom = GameObject.Find("Canvas").transform.FindChild("Home").FindChild("Panel (Bottom Center)");
		// In link games with the Valentine or Easter skin, the bottom buttons sit one level
		// deeper, under "BottomBar".
		if(GameTypeManager.Instance.isLinkGame() && (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine || GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
			)
		{
			panel_bottom = GameObject.Find("Canvas").transform.FindChild("Home").FindChild("Panel (Bottom Center)").FindChild("BottomBar");
		}
		Transform panel_midlle = GameObject.Find("Canvas").transform.FindChild("Home").FindChild("Panel (Middle Center)");
		Transform popup_quit = GameObject.Find("Canvas").transform.FindChild("QuitPopup");

		// The quit popup may be a direct child of the canvas or sit under "Popups"; the direct
		// child is tried first.
		if(popup_quit == null)
		{
			popup_quit = GameObject.Find("Canvas").transform.FindChild("Popups").transform.FindChild("QuitPopup");
		}

		// Each removable object is optional and is destroyed only if present.
		if(panel_bottom.FindChild("AOD") != null)
		{
			btn_appofday = panel_bottom.FindChild("AOD").gameObject;
			Destroy(btn_appofday);
		}

		if(panel_bottom.FindChild("ButtonGameServices") != null)
		{
			btn_gameservices = panel_bottom.FindChild("ButtonGameServices").gameObject;
			Destroy(btn_gameservices);
		}

		if(GameObject.Find("Canvas").transform.FindChild("GameServicesPopup") != null)
		{
			popup_gameservices = GameObject.Find("Canvas").transform.FindChild("GameServicesPopup").gameObject;
			Destroy(popup_gameservices);
		}

		if(panel_midlle.FindChild("ButtonMoreGame") != null)
		{
			btn_moregames = panel_midlle.FindChild("ButtonMoreGame").gameObject;
			Destroy(btn_moregames);
		}

		if(popup_quit.FindChild("ButtonOtherGames") != null)
		{
			btn_othergames = popup_quit.FindChild("ButtonOtherGames").gameObject;
			Destroy(btn_othergames);
		}

		// Destroy takes effect at the end of the frame, and the layout step only touches buttons
		// that are not removed here.
		moveButtons();
	}


	void moveButtons()
	{
		Transform panel_bottom = GameObject.Find("Canvas").transform.FindChild("Home").FindChild("Panel (Bottom Center)");
		if(GameTypeManager.Instance.isLinkGame() && (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine || GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
		)
		{
			panel_bottom = GameObject.Find("Canvas").transform.FindChild("Home").FindChild("Panel (Bottom Center)").FindChild("BottomBar");
		}
		
		Transform panel_midlle = GameObject.Find("Canvas").transform.FindChild("Home").FindChild("Panel (Middle Center)");
		Transform popup_quit = GameObject.Find("Canvas").transform.FindChild("QuitPopup");

		if(popup_quit == null)
		{
			popup_quit = GameObject.Find("Canvas").transform.FindChild("Popups").transform.FindChild("QuitPopup");
		}

		// The four remaining bottom buttons are spread symmetrically around the center and keep
		// their y. With maxHomeButtonsPos 400 they land at x = -300, -100, 100, 300. Unlike the
		// removals, these lookups assume each button exists.
		btn_newsletter = panel_bottom.FindChild("ButtonnewsLetter").GetComponent<RectTransform>();
		btn_newsletter.anchoredPosition = new Vector2(-maxHomeButtonsPos*0.75f, btn_newsletter.anchoredPosition.y);

		btn_facebook = panel_bottom.FindChild("ButtonFacebook").GetComponent<RectTransform>();
		btn_facebook.anchoredPosition = new Vector2(-maxHomeButtonsPos*0.25f, btn_facebook.anchoredPosition.y);

		btn_share = panel_bottom.FindChild("ButtonShare").GetComponent<RectTransform>();
		btn_share.anchoredPosition = new Vector2(maxHomeButtonsPos*0.25f, btn_share.anchoredPosition.y);

		btn_settings = panel_bottom.FindChild("ButtonSettings").GetComponent<RectTransform>();
		btn_settings.anchoredPosition = new Vector2(maxHomeButtonsPos*0.75f, btn_settings.anchoredPosition.y);

		// The Valentine link skin moves a different play button to y -30. The Easter link skin
		// raises the normal one to y 100, and every other case lowers it to y -100.
		if(GameTypeManager.Instance.isLinkGame() && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine )
		{
			btn_play = panel_midlle.FindChild("BACKButtonHomePlay").GetComponent<RectTransform>();
			btn_play.anchoredPosition = new Vector2(btn_play.anchoredPosition.x, -30);
		}
		else
		{
			btn_play = panel_midlle.FindChild("ButtonHomePlay").GetComponent<RectTransform>();
			if(GameTypeManager.Instance.isLinkGame() && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter )
			{
				btn_play.anchoredPosition = new Vector2(btn_play.anchoredPosition.x, +100);
			}
			else
			{
				btn_play.anchoredPosition = new Vector2(btn_play.anchoredPosition.x, -100);
			}
		}
		// Both quit-popup answers are moved to y -20 and keep their x.
		btn_quitYes = popup_quit.FindChild("ButtonYes").GetComponent<RectTransform>();
		btn_quitYes.anchoredPosition = new Vector2(btn_quitYes.anchoredPosition.x,-20);

		btn_quitNo = popup_quit.FindChild("ButtonNo").GetComponent<RectTransform>();
		btn_quitNo.anchoredPosition = new Vector2(btn_quitNo.anchoredPosition.x,-20);
	}

	
	
}
