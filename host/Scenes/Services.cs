using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The outside services' part of the scenes: the plug-in's settings, quest events and the A/B group on the managers,
/// the home's promotion and game-services buttons, the game's ad placeholder, promotion bar and rate popup, and the
/// shop's Facebook button.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// PluginScript's inspector values, and what the store and the game-services console hold for them.
	/// </summary>
	static void PluginSettings(PluginScript p)
	{
		p.eventHandler = "AndroidPlugin.DefaultEventHandler";
		p.cloud = p.inAppAndroid = p.pub = p.tracker = p.gameCenter = p.mmusiaEnabled = p.interstitiel = true;
		p.packageName = AndroidPlugin.Core.PackageName;
		p.idApp = "1";
		p.interstitielAndroid = "interstitial";
		p.listAds.Add(new PluginProps.AdConfig { identifierAndroid = "banner", position = PluginProps.AdUserPos.TOP });
		p.listVideoAds.Add(new PluginProps.AdVideoConfig { mediationID = "video" });
		p.listInApp.Add(new PluginProps.InApp { identifier = "removeads" });
		p.listAchievements.Add(new PluginProps.Achievement { idIOS = "firstwin", idAndroid = "ach_firstwin" });
		p.listLeaderboards.Add(new PluginProps.Leaderboard { idIOS = "score", idAndroid = "lb_score" });
		AndroidPlugin.Inapp.Prices["removeads"] = "1.99";
		foreach (string e in new[] { "progress", "levels", "fruits" }) {
			p.listEvents.Add(new PluginProps.ServicesEvent { name = e, idAndroid = "ev_" + e });
			if (!AndroidPlugin.GameServices.Events.Counts.ContainsKey("ev_" + e)) AndroidPlugin.GameServices.Events.Counts["ev_" + e] = 0;
		}
	}

	/// <summary>
	/// QuestEvents watching Prefs' counters (saved progress, levels known, fruits) and the A/B test of two even groups.
	/// </summary>
	static void QuestsAndGroups(Transform root)
	{
		QuestEvents q = Ui.Obj("QuestEvents", root).AddComponent<QuestEvents>();
		q.propertiesSimple = new List<QuestEvents.Props>();
		foreach (string f in new[] { "CounterCloudVersion:progress", "lastMaxLevels:levels", "fruitCollected:fruits" })
			q.propertiesSimple.Add(new QuestEvents.Props { vnt = f.Split(':')[1], debug = true,
				pref = new ScriptFieldPlayerPreference { isSingleton = true, singletonTy = "Prefs", singletonInstance = "Instance", field = f.Split(':')[0] } });
		q.propertiesTransaction = new List<QuestEvents.PropsMoney>();
		q.propertiesArray = new List<QuestEvents.PropsArray>();
		ABTesting ab = Ui.Obj("ABTesting", root).AddComponent<ABTesting>();
		ab.ngroups = 2;
		ab.repartitions = new[] { 1, 1 };
		ab.version = "1";
	}

	/// <summary>
	/// The home's app of the day, other game and share title, the game-services sign-in, and CheckAmazon.
	/// </summary>
	static void MenuServices(GameObject c)
	{
		Transform home = c.transform.Find("Home");
		Button aod = Ui.Button("AOD", home.Find("Panel (Bottom Center)"));
		GameObject tex = Ui.Rect("Texture", aod.transform);
		tex.AddComponent<RawImage>().enabled = false;
		tex.AddComponent<AppOfTheDayTexture>();
		Button other = Ui.Button("ButtonOtherGame", home.Find("Panel (Middle Center)"));
		OtherGameButton o = other.gameObject.AddComponent<OtherGameButton>();
		o.OtherGameName = OtherGameButton.enumOtherGameName.FruityConnect;
		o.icon = Ui.Image("Icon", other.transform);
		o.gameName = Ui.Text("Name", other.transform, "Fruity Connect");
		Ui.Text("Text", home.Find("Panel (Bottom Center)/ButtonShare")).gameObject.AddComponent<share_title>().res_share = new TranslatedString { key = "res_share" };
		Transform gs = c.transform.Find("GameServicesPopup");
		Ui.Button("ButtonSignIn", gs, () => PluginScript.Instance.GPGSLogin(), "SIGN IN");
		Ui.Button("ButtonSignOut", gs, () => PluginScript.Instance.GPGSLogout(), "SIGN OUT");
		Ui.Button("ButtonQuests", gs, () => PluginScript.Instance.showQuests(), "QUESTS");
		Ui.Obj("CheckAmazon", c.transform).AddComponent<CheckAmazon>().maxHomeButtonsPos = 400;
	}

	/// <summary>
	/// For the game scene: the banner's placeholder (AdsSprite_Match) with the top bar under it (UIAdsOrNot lifts it
	/// when ads are removed), the promotion bar of the Pause, YouWin and YouLose pages, and the "AskForRate" page.
	/// </summary>
	public static void AdsAndBars(Transform canvas)
	{
		AdsSprite_Match ads = Ui.Rect("AdsSprite", canvas).AddComponent<AdsSprite_Match>();
		ads.canvas = canvas.GetComponent<Canvas>();
		ads.indexPubPluginScript = 0;
		ads.resizeHeight = ads.resizeWidth = true;
		RectTransform top = (RectTransform)canvas.Find("GameUI/TopBar");
		top.anchoredPosition = new Vector2(0, -60);
		canvas.gameObject.AddComponent<UIAdsOrNot>().UIGameTopBar = top.gameObject;

		GameObject bar = Hidden("BottomAutoPromo", canvas);
		BottomAutoPromo b = bar.AddComponent<BottomAutoPromo>();
		bar.AddComponent<Button>();
		b.BottomBarBack = bar.GetComponent<Image>();
		b.gameIcon = Ui.Image("Icon", bar.transform);
		b.gameNameText = Ui.Text("Name", bar.transform);
		b.childrenGameObjects = new[] { b.gameIcon.gameObject, b.gameNameText.gameObject };
		b.items = new List<BottomAutoPromo.BottomItem> {
			new BottomAutoPromo.BottomItem { gameName = "Fruity Connect", packageName = "com.example.fruityconnect", icon = Art("FruityConnect") },
			new BottomAutoPromo.BottomItem { gameName = "Slide 3", packageName = "com.example.slide3", icon = Art("Slide3"), isMatchEngineGame = true, project = BadAssBot.enumProjects.Slide3 },
		};
		UIServerNix ui = canvas.GetComponent<UIServerNix>();
		for (int i = 0; i < ui.pages.Length; i++)
			if (ui.pages[i].name == "Pause" || ui.pages[i].name == "YouWin" || ui.pages[i].name == "YouLose")
				ui.pages[i].panels = new List<string>(ui.pages[i].panels) { "BottomAutoPromo" }.ToArray();

		GameObject rate = Hidden("AskForRatePopup", canvas);
		AskForRatePopup r = rate.AddComponent<AskForRatePopup>();
		r.toTranslate = Ui.Text("Text", rate.transform);
		Ui.Button("ButtonRate", rate.transform, () => r.GoRate(), "RATE");
		Button never = Ui.Button("ButtonNever", rate.transform, () => r.NeverClicked(), "NEVER ASK AGAIN");
		r.ok = Ui.Text("Ok", never.transform, "V").gameObject;
		r.ok.SetActive(false);
		Ui.Button("ButtonClose", rate.transform, null, "X").gameObject.AddComponent<EscapeButton>();
		Ui.AddPages(ui, "AskForRate:AskForRatePopup,?GameUI,?YouWin");
	}

	/// <summary>
	/// The shop's Facebook button: logs in or out.
	/// </summary>
	public static void FacebookShop(Transform canvas)
	{
		Ui.Button("ButtonFacebook", canvas.Find("Shop"), () => FacebookManager.Instance.LoginClicked(), "FACEBOOK");
	}
}
