/*
 * ServicesTests runs the host out of process on the Menu scene and checks the plug-in, Facebook
 * and tracking lines it logs, counting matches or comparing their order in the output.
 * ServicesRulesTests starts the host in process, routes EngineHost.Log into a list and steps
 * frames by hand to check purchases, quest counters, a left banner placeholder and the A/B draw;
 * each of its tests puts the log back on the console in a finally block, so one that fails does
 * not leave the next logging into its list. Wallet gives QuestEvents a money preference to follow.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Facebook, the plug-in's services, banners, promotion and rating, A/B group and the Amazon layout, through the host.
/// </summary>
public class ServicesTests
{
	/// <summary>
	/// From Home to level 1's game page, with waits for the selector and the level to load.
	/// </summary>
	static readonly string[] ToLevel = { "click ButtonHomePlay", "wait 5", "click Map00LevelIdx0000", "wait 8" };

	static string Run(string prefs, string args, params string[] commands)
	{
		// --scene Menu starts the host on the menu scene, and one second passes before the
		// commands.
		return Host.Run("--prefs " + prefs + " --scene Menu " + args, new[] { "wait 1" }.Concat(commands).ToArray());
	}

	static string Menu(params string[] commands) { return Run(Host.NewPrefs(), "", commands); }

	/// <summary>
	/// Counts literal occurrences: Regex.Escape keeps "[Friend]" from being read as a character
	/// class.
	/// </summary>
	static int Count(string o, string s) { return Regex.Matches(o, Regex.Escape(s)).Count; }

	[Fact]
	public void FacebookLogsInFromTheShopAndShowsFriendsOnTheMap()
	{
		// Logging in from the shop shows the coin message, the set score is submitted, the second
		// Facebook click logs out and the invite from the popup is tracked as a success.
		string o = Menu("click ButtonHomePlay", "wait 5", "set FacebookPlugin FacebookPlugin friends f1:Ann:2", "click ButtonShop", "wait 1",
			"click ButtonFacebook", "wait 1", "screen", "call Facebook FacebookManager SetFacebookScore 4", "click ButtonOk", "wait 1", "screen",
			"click ButtonFacebook", "wait 1", "call Canvas UIServerNix ShowPage FacebookPopup", "wait 1", "click ButtonInvite", "wait 1");
		string[] s = Host.Screens(o);
		Assert.Contains("page DialogMessage", s[0]);
		Assert.Contains("CONNECTED TO FACEBOOK / YOU EARNED 100 COINS!", s[0]);
		Assert.Equal(2, Count(s[0], "/Image [Friend]"));
		Assert.Contains("[FacebookPlugin] submitScore 4", o);
		Assert.StartsWith("scene LevelSelector | page Shop", s[1]);
		Assert.Contains("[FacebookPlugin] Logout", o);
		Assert.Contains("trackAndDispatch Facebook/Invite/Success", o);
	}

	[Fact]
	public void PluginServicesAnswerWhatTheGameAsks()
	{
		string o = Menu("click ButtonGameServices", "wait 1", "click ButtonSignIn", "click ButtonQuests",
			"call Plugin PluginScript submitAchievement firstwin", "call Plugin PluginScript submitScore score 120",
			"click ButtonBack", "wait 1", "click ButtonShare", "click ButtonnewsLetter",
			"call Plugin PluginScript getPrice removeads", "call Plugin PluginScript InterstitielShow", "call Plugin PluginScript ShowVideo 0 null");
		// Each fragment is the plug-in's log for one of the commands above; achievement and
		// leaderboard names get their ids, so firstwin unlocks ach_firstwin.
		foreach (string s in new[] { "Quests.show SELECT_ALL_QUESTS", "Achievements.unlock ach_firstwin", "Leaderboards.submitScore lb_score 120",
			"Core.share Share Match Three", "Core.showBrowser http://", "-> 1.99", "Adskit.showInterstitialAd 0", "Adskit.showVideo 0" })
			Assert.Contains(s, o);
	}

	[Fact]
	public void QuestEventsSendCountersAfterSignIn()
	{
		string o = Menu(new[] { "click ButtonGameServices", "wait 1", "click ButtonSignIn", "click ButtonBack", "wait 1" }.Concat(ToLevel).ToArray());
		// The events are loaded after sign-in before any counter is incremented.
		Assert.True(o.IndexOf("GameServices.Events.load") < o.IndexOf("GameServices.Events.increment ev_progress"));
		Assert.Matches("GameServices.Events.increment ev_levels [1-9]", o);
	}

	[Fact]
	public void BannerShowsPerPageAndItsPlaceMovesTheTopBar()
	{
		string[] level = ToLevel.Concat(new[] { "call AdsSprite RectTransform get_sizeDelta", "call AdsSprite RectTransform get_anchorMin",
			"call TopBar RectTransform get_anchoredPosition" }).ToArray();
		string o = Menu(new[] { "click ButtonQuit", "wait 1", "click ButtonNo", "wait 1" }.Concat(level).ToArray());
		// The banner is shown before each page switch, for Quit as for the game page.
		Assert.Contains("Adskit.showAds 0\nshow pub\nWarning: ShowPage : Quit", o);
		Assert.Contains("Adskit.showAds 0\nshow pub\nWarning: ShowPage : GameUI", o);
		// On the game page the banner is 340 by 60, anchored at the top centre, and the top bar
		// moves 60 down below it.
		Assert.Contains("-> (340.0, 60.0)\n-> (0.5, 1.0)\n-> (0.0, -60.0)", o);
		// With ads removed, no banner is asked for and the top bar stays at the origin.
		o = Menu(new[] { "set GlobalManager GlobalManager RemoveAds True" }.Concat(level).ToArray());
		Assert.DoesNotContain("showAds", o);
		Assert.Contains("UI SANS PUB", o);
		Assert.Contains("-> (0.0, 0.0)", o);
	}

	[Fact]
	public void PromotionOpensStorePagesAndRatePopupRatesOrNeverAsks()
	{
		string o = Menu(new[] { "screen", "click AOD", "click ButtonOtherGame" }.Concat(ToLevel).Concat(new[] { "click ButtonPause", "wait 1", "screen",
			"click BottomAutoPromo", "call Canvas UIServerNix ShowPage AskForRate Pause", "wait 1", "click ButtonNever", "screen", "click ButtonClose", "wait 1",
			"call Canvas UIServerNix ShowPage AskForRate Pause", "wait 1", "click ButtonRate", "wait 1", "screen" }).ToArray());
		string[] s = Host.Screens(o);
		Assert.Contains("ButtonShare/Text: Share Match Three", s[0]);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.appoftheday", o);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.renrivan.game.FruityConnect", o);
		Assert.Contains("text Canvas/BottomAutoPromo/Name:", s[1]);
		// The pause screen's promotion link carries a referrer naming that screen.
		Assert.Matches("OpenURL https://play.google.com/store/apps/details\\?id=com.example.\\w+&referrer=utm_source%3DPauseScreen", o);
		Assert.Contains("AskForRatePopup/ButtonNever/Ok", s[2]);
		// Never asks no more and is tracked; Rate opens the store and returns to the pause page.
		Assert.Contains("InGame/AskForRate/NeverAskAgain", o);
		Assert.Contains("OpenURL market://details?id=com.example.game", o);
		Assert.Contains("InGame/AskForRate/Yes", o);
		Assert.StartsWith("scene Main2 | page Pause", s[3]);
	}

	[Fact]
	public void AmazonHomeDropsGoogleButtonsAndRespacesTheRest()
	{
		string o = Run(Host.NewPrefs(), "--amazon true", "screen", "call ButtonnewsLetter RectTransform get_anchoredPosition",
			"call ButtonShare RectTransform get_anchoredPosition", "call ButtonHomePlay RectTransform get_anchoredPosition", "click ButtonQuit", "wait 1", "screen");
		string[] s = Host.Screens(o);
		foreach (string b in new[] { "AOD", "ButtonMoreGame", "ButtonGameServices", "ButtonOtherGame" })
			Assert.DoesNotContain(b, s[0]);
		Assert.Contains("ButtonShare", s[0]);
		// On that layout the newsletter, share and play buttons are placed at these three
		// positions.
		Assert.Contains("-> (-300.0, 0.0)\n-> (100.0, 0.0)\n-> (0.0, -100.0)", o);
		Assert.Contains("ButtonYes", s[1]);
		Assert.DoesNotContain("ButtonOtherGames", s[1]);
	}

	[Fact]
	public void LoginRewardIsGivenOnce()
	{
		string prefs = Host.NewPrefs();
		string[] login = { "click ButtonSettings", "wait 1", "click ButtonFacebookLogin", "wait 1", "screen" };
		// Logging in, out and in again shows the message each time, but only the first carries the
		// reward.
		string o = Run(prefs, "", login.Concat(new[] { "click ButtonOk", "wait 1", "click ButtonFacebookLogout", "wait 1", "click ButtonFacebookLogin", "wait 1", "screen" }).ToArray());
		o += Run(prefs, "", login.Concat(new[] { "call Data BonusManager GetItemBalance coins" }).ToArray());
		// Across both runs: three connection messages, one reward and a balance of 200.
		Assert.Equal(3, Count(o, "text Canvas/DialogMessagePopup/Text: CONNECTED TO FACEBOOK"));
		Assert.Equal(1, Count(o, "YOU EARNED 100 COINS"));
		Assert.Contains("-> 200", o);
	}

	[Fact]
	public void InviteRewardsStopAtTheDailyCount()
	{
		// Seven invites are tried, the first outside the loop; only five are sent and rewarded,
		// and the last coins page shows the daily limit with a countdown.
		List<string> c = new List<string> { "click ButtonHomePlay", "wait 5", "click ButtonCoins", "wait 1", "click ButtonInviteCoins", "wait 1", "click ButtonOk", "wait 1" };
		for (int i = 0; i < 6; i++) c.AddRange(new[] { "click ButtonCoins", "wait 1", "click ButtonInviteCoins", "wait 1", "click ButtonOk", "wait 1" });
		c.AddRange(new[] { "click ButtonCoins", "wait 2", "screen", "call Data BonusManager GetItemBalance coins" });
		string o = Menu(c.ToArray());
		Assert.Equal(5, Count(o, "trackAndDispatch Facebook/InviteForItem/Coins/Success"));
		Assert.Equal(5, Count(o, "[FacebookPlugin] inviteFriends"));
		Assert.Contains("-> 225", o);
		string last = Host.Screens(o).Last();
		Assert.Contains("ButtonInviteCoins/Text: Daily invite limit reached", last);
		Assert.Contains("ButtonInviteCoins/Limit: 0", last);
		Assert.Matches("ButtonInviteCoins/NextDay/Time: \\d\\d:\\d\\d:\\d\\d", last);
	}
}

/// <summary>
/// The purchase, quest event and A/B rules, in process on the host's own scenes.
/// </summary>
[Collection("Engine")]
public class ServicesRulesTests
{
	static List<string> Start()
	{
		// Collects every engine log line in a list returned to the test; the caller restores
		// console logging.
		List<string> log = new List<string>();
		EngineHost.Log = log.Add;
		GameHost.Start(new GameHost.Options { prefs = Host.NewPrefs(), scene = "Menu" });
		return log;
	}

	/// <summary>
	/// Runs n engine frames in a row without waiting real time.
	/// </summary>
	static void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.Step(); }

	[Fact]
	public void UnpaidPurchaseLeavesNothingBoughtAndPaidOneIsRestoredWithoutAds()
	{
		try {
			List<string> log = Start();
			Frames(1);
			PluginProps.InApp item = PluginScript.Instance.listInApp[0];
			// Without a paid answer, neither buying nor restoring marks the item paid or removes
			// ads.
			PluginScript.Instance.BuyFeature("RemoveAds", "p");
			PluginScript.Instance.restorePurchases();
			Assert.False(item.paid || GlobalManager.Instance.RemoveAds);
			// Once the purchase reports paid, ads are removed and the Quit page asks for no
			// banner.
			AndroidPlugin.Inapp.TestPaid = true;
			PluginScript.Instance.BuyFeature("RemoveAds", "p");
			Assert.True(item.paid && GlobalManager.Instance.RemoveAds);
			log.Clear();
			UIServerNix.main.ShowPage("Quit");
			Assert.DoesNotContain(log, l => l.Contains("showAds"));
			// A restarted host starts unpaid, and restoring brings the purchase back.
			Start();
			Frames(1);
			item = PluginScript.Instance.listInApp[0];
			Assert.False(item.paid || GlobalManager.Instance.RemoveAds);
			PluginScript.Instance.restorePurchases();
			Assert.True(item.paid && GlobalManager.Instance.RemoveAds);
		} finally {
			// Resets the paid flag and owned purchases so later tests start unpaid.
			AndroidPlugin.Inapp.TestPaid = false;
			AndroidPlugin.Inapp.Owned.Clear();
			EngineHost.Log = System.Console.WriteLine;
		}
	}

	[Fact]
	public void QuestIncrementsAreSentOnceAndOnlyUpward()
	{
		List<string> log = Start();
		try {
			// Counts holds the total sent per event id, reset to 0 here.
			Dictionary<string, long> total = AndroidPlugin.GameServices.Events.Counts;
			total["ev_fruits"] = 0;
			PlayerPreference fruits = Prefs.Instance.fruitCollected;
			fruits.val = 3;
			Frames(3);
			// Before sign-in nothing is sent; afterwards the value 3 goes out.
			Assert.Equal(0, total["ev_fruits"]);
			PluginScript.Instance.GPGSLogin();
			Frames(4);
			Assert.Equal(3, total["ev_fruits"]);
			fruits.val = 5;
			// Only increases are sent: 3 to 7 sends 4, the drop to 2 sends nothing, and 9 sends
			// the 2 above the last sent 7, so totals read 7, then 9.
			fruits.val = 7;
			Frames(4);
			fruits.val = 2;
			Frames(4);
			Assert.Equal(7, total["ev_fruits"]);
			fruits.val = 9;
			Frames(4);
			Assert.Equal(9, total["ev_fruits"]);
			Assert.Equal(new[] { "3", "4", "2" }, log.Where(l => l.Contains("Events.increment ev_fruits")).Select(l => l.Split(' ').Last()));
			// A money counter's first value is spending plus balance too: 20 spent of 50 leaves 30, and 50 is sent.
			PluginScript.Instance.listEvents.Add(new PluginProps.ServicesEvent { name = "money", idAndroid = "ev_money" });
			// Maps the money name to ev_money so the counter below has an id to send to.
			total["ev_money"] = 0;
			GameObject w = new GameObject("Wallet");
			PlayerPreferenceTransaction coins = w.AddComponent<Wallet>().coins;
			coins.val = 50;
			coins.val = 30;
			// QuestEvents is given empty simple and array lists, leaving the money entry as the
			// only one it follows.
			QuestEvents q = w.AddComponent<QuestEvents>();
			q.propertiesSimple = new List<QuestEvents.Props>();
			q.propertiesArray = new List<QuestEvents.PropsArray>();
			q.propertiesTransaction = new List<QuestEvents.PropsMoney> { new QuestEvents.PropsMoney { vnt = "money",
				pref = new ScriptFieldPlayerPreferenceTransaction { mb = w, ty = "Wallet", field = "coins" } } };
			Frames(4);
			Assert.Equal(50, total["ev_money"]);
		} finally {
			EngineHost.Log = System.Console.WriteLine;
		}
	}

	[Fact]
	public void LeftBannerPlaceholderSticksToTheLeftEdge()
	{
		Start();
		try {
			PluginScript.Instance.listAds[0].position = PluginProps.AdUserPos.LEFT;
			// The object is made inactive so AddComponent defers Awake until SetActive(true),
			// after the fields and the LEFT position are set.
			GameObject go = Ui.Rect("Ad", GameObject.Find("Canvas").transform);
			go.SetActive(false);
			AdsSprite_Match ad = go.AddComponent<AdsSprite_Match>();
			ad.canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
			ad.indexPubPluginScript = 0;
			ad.resizeWidth = true;
			go.SetActive(true);
			// A left banner puts the placeholder's pivot and both anchors at the left edge.
			Assert.Equal(0f, ad.rectTr.pivot.x);
			Assert.Equal(0f, ad.rectTr.anchorMin.x);
			Assert.Equal(0f, ad.rectTr.anchorMax.x);
		} finally {
			EngineHost.Log = System.Console.WriteLine;
		}
	}

	static ABTesting Group()
	{
		GameObject go = new GameObject("AB");
		// Kept inactive so Awake sees the two groups and their 1:1 split only once they are set.
		go.SetActive(false);
		ABTesting ab = go.AddComponent<ABTesting>();
		ab.ngroups = 2;
		ab.repartitions = new[] { 1, 1 };
		go.SetActive(true);
		return ab;
	}

	[Fact]
	public void AbDrawIsKeptOnceDrawn()
	{
		Start();
		try {
			HashSet<int> seen = new HashSet<int>();
			// For each seed the saved group is deleted, so the draw starts over; reading group
			// again gives the same value.
			for (int seed = 1; seed <= 8; seed++) {
				PlayerPrefs.DeleteKey("abtesting_group");
				UnityEngine.Random.InitState(seed);
				ABTesting ab = Group();
				int g = ab.group;
				seen.Add(g);
				for (int i = 0; i < 5; i++) Assert.Equal(g, ab.group);
				UnityEngine.Random.InitState(seed + 50);
				// A new component under another seed still returns the saved group rather than
				// drawing again.
				Assert.Equal(g, Group().group);
			}
			// Over the eight seeds both groups come up.
			Assert.Equal(2, seen.Count);
		} finally {
			EngineHost.Log = System.Console.WriteLine;
		}
	}
}

/// <summary>
/// A money balance for QuestEvents to follow.
/// </summary>
public class Wallet : MonoBehaviour
{
	/// <summary>
	/// The money balance, saved under the key "wallet".
	/// </summary>
	public PlayerPreferenceTransaction coins = new PlayerPreferenceTransaction { key = "wallet" };
}
