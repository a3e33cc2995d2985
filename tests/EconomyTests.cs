/*
 * Drives the game end to end through the host: Prefs writes a prefs file with the first levels
 * unlocked and some saved lines, Map starts the host on the level map with that file, runs
 * scripted clicks, taps, waits and value sets, and returns the printed screens for assertions on
 * pages, counters and saved text. Tests that check what is kept pass the same prefs file to a
 * second Map call. The last tests work in process: Data resets the engine with fresh prefs, writes
 * an inventory and the next-life time, then adds the managers so that LivesManager, BonusManager
 * and Prefs can be checked directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Boosters, inventory and shop, lives, rewarded videos and continues.
/// </summary>
public class EconomyTests
{
	/// <summary>
	/// A prefs file with the first levels unlocked and these saved lines ("s|i key value").
	/// </summary>
	static string Prefs(int unlocked, params string[] lines)
	{
		// Enumerable.Repeat gives one "-1;-1;1" entry per unlocked level, joined by "|", so
		// Prefs(2) passes "-1;-1;1|-1;-1;1".
		return Host.SavedPrefs(string.Join("|", Enumerable.Repeat("-1;-1;1", unlocked)), lines);
	}

	/// <summary>
	/// Runs the host from the map (of the prefs file) and returns its screens.
	/// </summary>
	static string[] Map(string prefs, params string[] commands)
	{
		// Every run first waits, clicks ButtonHomePlay and waits again, so the given commands
		// start on the map; the tests index the result as one entry per "screen" command, in
		// order.
		return Host.Screens(Host.Run("--prefs " + prefs, new[] { "wait 4", "click ButtonHomePlay", "wait 3" }.Concat(commands).ToArray()));
	}

	/// <summary>
	/// Commands that start level n (the last unlocked, so on screen) and close its goal.
	/// </summary>
	static string[] Play(int n)
	{
		// Level n's button sits on map page (n-1)/2 with index n-1, so Play(3) clicks
		// "Map01LevelIdx0002"; the 5 s wait lets the level scene load before ButtonPlay closes the
		// goal.
		return new[] { string.Format("click Map{0:00}LevelIdx{1:0000}", (n - 1) / 2, n - 1), "wait 5", "click ButtonPlay", "wait 2" };
	}

	/// <summary>
	/// Setting timeLeft to 1 lets the clock run out within the 3 s wait, so the level ends as lost.
	/// </summary>
	static readonly string[] Lose = { "set Assistants MatchSessionAssistant timeLeft 1", "wait 3" };

	/// <summary>
	/// Flattens single commands and command arrays in order, e.g. With(Play(2), "screen") gives
	/// Play's four commands and then "screen"; any other object type fails the string cast.
	/// </summary>
	static string[] With(params object[] parts)
	{
		return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
	}

	static string Board(string screen)
	{
		// Everything from the "  board" line on, so board comparisons ignore the counters printed
		// above it; a screen without a board makes IndexOf return -1 and Substring throw.
		return screen.Substring(screen.IndexOf("  board"));
	}

	static int Bombs(string screen)
	{
		return Regex.Matches(Board(screen), @" B\d").Count;
	}

	[Fact]
	public void BoostersChangeTheBoardAndSpendTheirItem()
	{
		// One screen before any booster (s[0]), then one after each: Finger taps (0, 0), Cut taps
		// (1, 3), Switch drags from (0, 5) to (1, 5), and Shake and Freebombs need no target.
		string[] s = Map(Prefs(2), With(Play(2), "screen", "click ButtonFinger", "wait 1", "tap 0 0", "wait 3", "screen",
			"click ButtonCut", "wait 1", "tap 1 3", "wait 3", "screen",
			"click ButtonSwitch", "wait 1", "press 0 5", "wait 0.1", "move 1 5", "wait 0.1", "release", "wait 3", "screen",
			"click ButtonShake", "wait 4", "screen", "click ButtonFreebombs", "wait 3", "screen"));
		// The stock starts at 3 (see InventoryStartsWithItsStockAndIsKept), so one use leaves a
		// count of 2.
		Assert.Contains("Boosters/ButtonFinger/Count: 2", s[1]);
		// A board row now opens with a bomb, which is where the finger's tap on 0 0 should put it.
		Assert.Matches(@"\n    B\d", Board(s[1]));
		Assert.Contains("Boosters/ButtonCut/Count: 2", s[2]);
		Assert.Contains("TopBar/Target: 7", s[2]);
		Assert.Contains("Boosters/ButtonSwitch/Count: 2", s[3]);
		Assert.Contains("TopBar/Limit: 20", s[3]);
		Assert.NotEqual(Board(s[2]), Board(s[3]));
		Assert.Contains("Boosters/ButtonShake/Count: 2", s[4]);
		Assert.NotEqual(Board(s[3]), Board(s[4]));
		Assert.Contains("Boosters/ButtonFreebombs/Count: 2", s[5]);
		// Freebombs adds exactly three bombs to the board.
		Assert.Equal(Bombs(s[4]) + 3, Bombs(s[5]));
	}

	[Fact]
	public void BoosterBarFollowsTheLevelsLimitAndRefusesWithoutItems()
	{
		// The saved "cut;0" leaves Cut empty: clicking it keeps the GameUI page, while Finger,
		// still stocked, opens its own page with its hint.
		string[] s = Map(Prefs(3, "s bonusPref cut;0"), With(Play(3), "screen", "click ButtonCut", "wait 1", "screen", "click ButtonFinger", "wait 1", "screen"));
		Assert.Contains("Boosters/ButtonFinger", s[0]);
		Assert.DoesNotContain("ButtonSwitch", s[0]);
		Assert.Contains("page GameUI", s[1]);
		Assert.Contains("Boosters/ButtonCut/Count: 0", s[1]);
		Assert.Contains("page BoosterFinger", s[2]);
		Assert.Contains("BoosterFinger/Title: Tap a fruit to turn it into a bomb", s[2]);
	}

	[Fact]
	public void InventoryStartsWithItsStockAndIsKept()
	{
		string prefs = Prefs(1);
		// The first Cut bought for coins moves stock from 3 to 4 and coins from 100 to 95, and the
		// new count is already in the prefs file when the run ends.
		string[] s = Map(prefs, "click ButtonShop", "wait 1", "screen", "click CutCoins/ButtonBuy", "wait 1");
		foreach (string item in new[] { "Cut", "Finger", "Switch", "Shake", "Freebombs" }) Assert.Contains("Shop/" + item + "Coins/Count: 3", s[0]);
		Assert.Contains("Shop/Coins: 100", s[0]);
		Assert.Contains("Shop/Lives: 5", s[0]);
		Assert.Contains("cut;4", File.ReadAllText(prefs));
		// A second run on the same file shows that the bought item and the spent coins were kept.
		s = Map(prefs, "click ButtonShop", "wait 1", "screen");
		Assert.Contains("Shop/CutCoins/Count: 4", s[0]);
		Assert.Contains("Shop/Coins: 95", s[0]);
	}

	[Fact]
	public void ShopSellsForCoinsAndARewardAndRefusesWhenShortOrFull()
	{
		// Lives reach their maximum while the shop shows them for sale (as a cloud copy loads them): that buy is refused.
		string[] s = Map(Prefs(1, "s bonusPref lives;4"), "set GlobalManager GlobalManager numFreeCoinsPerDayUnityAds 8", "set GlobalManager GlobalManager numFreeCoinsPerDayFacebook 8",
			"click ButtonShop", "wait 1", "call Data BonusManager setItemValueByForce lives 5", "click LivesCoins/ButtonBuy", "wait 0.5",
			"click ShakeCoins/ButtonBuy", "wait 0.5", "click ShakeCoins/ButtonBuy", "wait 0.5",
			"click FreebombsCoins/ButtonBuy", "wait 0.5", "click LivesCoins/ButtonBuy", "wait 0.5", "screen",
			"click CoinsVideo/ButtonBuy", "wait 1", "screen", "click ButtonOk", "wait 1", "screen", "click CoinsInviteFacebook/ButtonBuy", "wait 2",
			"click ButtonOk", "wait 1", "click CoinsInviteFacebook/ButtonBuy", "wait 2", "click ButtonOk", "wait 1", "screen");
		// Two Shake buys raise its count from 3 to 5 and spend every coin, so Freebombs is refused
		// for lack of coins and Lives because they are full.
		Assert.Contains("Shop/Coins: 0", s[0]);
		Assert.Contains("Shop/ShakeCoins/Count: 5", s[0]);
		Assert.Contains("Shop/FreebombsCoins/Count: 3", s[0]);
		Assert.Contains("Shop/FreebombsCoins/ButtonBuy [ButtonOff]", s[0]);
		Assert.Contains("Shop/LivesCoins/ButtonBuy [ButtonOff]", s[0]);
		Assert.Contains("Shop/Lives: 5", s[0]);
		// The coins video pays the 8 set for numFreeCoinsPerDayUnityAds, so coins go from 0 to 8.
		Assert.Contains("You earned 8 coins!", s[1]);
		Assert.Contains("Shop/Coins: 8", s[2]);
		Assert.Contains("Shop/CoinsVideo/Limit: 4", s[2]);
		Assert.Contains("Shop/CoinsInviteFacebook/Limit: 4", s[3]);
		// The two Facebook invites raise coins from 8 to 116.
		Assert.Contains("Shop/Coins: 116", s[3]);
	}

	[Fact]
	public void ALostLifeComesBackAfterItsInterval()
	{
		string prefs = Prefs(3);
		// Losing level 3 costs a life: the lose page shows four hearts, and the fifth counts down
		// from just under 30 minutes, as does the map's next-life timer.
		string[] s = Map(prefs, With(Play(3), Lose, "click ButtonClose", "wait 2", "screen", "click ButtonMap", "wait 5", "screen"));
		Assert.Contains("page YouLose", s[0]);
		Assert.Matches(@"YouLose/Lives/Life4/Counter: 29:\d\d", s[0]);
		Assert.Equal(4, Regex.Matches(s[0], "Heart \\[").Count);
		Assert.Contains("ButtonLives/Count: 4", s[1]);
		Assert.Matches(@"ButtonLives/NextLife/Time: 29:\d\d", s[1]);
		// Moves the saved nextLifeTime (DateTime ticks after a tab) to one second ago, so the next
		// run finds the life due, shows 5 lives and no countdown.
		File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), @"nextLifeTime\t\d+", "nextLifeTime\t" + DateTime.Now.AddSeconds(-1).Ticks));
		s = Map(prefs, "screen");
		Assert.Contains("ButtonLives/Count: 5", s[0]);
		Assert.DoesNotContain("NextLife/Time", s[0]);
	}

	[Fact]
	public void ALifeBoughtFromTheLosePopupIsKept()
	{
		// Opens BuyLives from the lose page, buys a life and reopens it: lives are back at 5, so
		// the buy button is off.
		string[] s = Map(Prefs(3), With(Play(3), Lose, "click ButtonClose", "wait 2", "click ButtonMoreLife", "wait 1", "click ButtonBuyLife", "wait 1",
			"click ButtonOk", "wait 1", "screen", "click ButtonMoreLife", "wait 1", "screen"));
		Assert.Contains("page YouLose", s[0]);
		Assert.Contains("BuyLives/Lives: 5", s[1]);
		Assert.Contains("BuyLives/ButtonBuyLife [ButtonOff]", s[1]);
	}

	[Fact]
	public void NoLifeNoLevelUntilOneIsBought()
	{
		// Starts with 7 coins and 0 lives; numExtraLivesCoins is 2, so one buy at 5 coins gives 2
		// lives and leaves 2 coins, and the second buy is refused; with lives the level opens in
		// Main2.
		string[] s = Map(Prefs(1, "s bonusPref coins;7\\nlives;0"), "set GlobalManager GlobalManager numExtraLivesCoins 2", "click Map00LevelIdx0000", "wait 1", "screen",
			"click ButtonBuyLife", "wait 1", "click ButtonBuyLife", "wait 1", "screen", "click ButtonOk", "wait 1", "click Map00LevelIdx0000", "wait 4", "screen");
		Assert.StartsWith("scene LevelSelector | page BuyLives", s[0]);
		Assert.Contains("BuyLives/Lives: 0", s[0]);
		Assert.Contains("Buy for 5", s[0]);
		Assert.Contains("You bought 2 life!", s[1]);
		Assert.Contains("ButtonLives/Count: 2", s[1]);
		Assert.StartsWith("scene Main2", s[2]);
	}

	[Fact]
	public void VideoGivesItsRewardOnlyWhenFinished()
	{
		// The skipped coins video pays nothing, so only the finished one adds its 8: 100 becomes
		// 108.
		string[] s = Map(Prefs(1, "s bonusPref lives;3"), "set GlobalManager GlobalManager numFreeCoinsPerDayUnityAds 8", "set GlobalManager GlobalManager numExtraLivesPerDayUnityAds 2",
			"ads Skipped", "click ButtonCoins", "wait 1", "click ButtonVideoCoins", "wait 6",
			"ads Finished", "click ButtonCoins", "wait 1", "click ButtonVideoCoins", "wait 1", "screen", "wait 6",
			"click ButtonLives", "wait 1", "click ButtonVideoLife", "wait 6", "click ButtonLives", "wait 1", "screen");
		Assert.Contains("You earned 8 coins!", s[0]);
		Assert.Contains("ButtonCoins/Count: 108", s[0]);
		Assert.Contains("BuyLives/Lives: 5", s[1]);
		Assert.Contains("ButtonVideoLife/Limit: 2", s[1]);
	}

	[Fact]
	public void VideoResultsPathsAndAvailability()
	{
		// A used-up life allowance (0 left, lastDay today) turns the video off with a countdown to
		// the next day; then a failed mediation video shows a message and leaves coins at 100 and
		// the daily count at 5; "ads off" leaves no video at all.
		string[] s = Map(Prefs(1, "s bonusPref lives;3", "i current_extraLivesPerDayUnityAds 0", "s lastDay " + DateTime.Now.Ticks),
			"click ButtonLives", "wait 1", "screen", "click ButtonClose", "wait 1", "ads mediation", "ads Failed", "click ButtonCoins", "wait 1",
			"click ButtonVideoCoins", "wait 1", "screen", "wait 6", "ads off", "click ButtonCoins", "wait 1", "screen");
		Assert.Contains("BuyLives/ButtonVideoLife [ButtonOff]", s[0]);
		Assert.Contains("ButtonVideoLife/Text: Daily video limit reached", s[0]);
		Assert.Matches(@"ButtonVideoLife/NextDay/Time: \d\d:\d\d:\d\d", s[0]);
		Assert.Contains("No video available right now.", s[1]);
		Assert.Contains("BuyCoins/ButtonVideoCoins [ButtonOff]", s[2]);
		Assert.Contains("ButtonVideoCoins/Text: No video available", s[2]);
		Assert.Contains("BuyCoins/Coins: 100", s[2]);
		Assert.Contains("ButtonVideoCoins/Limit: 5", s[2]);
	}

	[Fact]
	public void ALostLevelContinuesOnceWithAVideoThenWithCoins()
	{
		// With RetryCount 1 the first loss offers a video; once it is used the offer shows NoLuck
		// and only the coin continue is left, +15 s for 5 coins, so 100 becomes 95.
		string[] s = Map(Prefs(3), With(Play(3), "set GameManager GameManager RetryCount 1", Lose, "screen", "click ButtonWatchVideo", "wait 2", "screen",
			Lose, "screen", "click ButtonBuyWithCoins", "wait 2", "screen", Lose, "screen"));
		Assert.Contains("page GameOver", s[0]);
		Assert.Contains("VideoOffer/UsesLeft/Count: 3", s[0]);
		Assert.Contains("page GameUI", s[1]);
		Assert.Contains("TopBar/Limit: 0:1", s[1]);
		Assert.Contains("VideoOffer/NoLuck", s[2]);
		Assert.DoesNotContain("ButtonWatchVideo", s[2]);
		Assert.Contains("ButtonBuyWithCoins/Text: +15 s for 5 coins", s[2]);
		Assert.Contains("GameOver/Coins: 100", s[2]);
		Assert.Contains("page GameUI", s[3]);
		Assert.Contains("TopBar/Limit: 0:1", s[3]);
		Assert.Contains("GameOver/Coins: 95", s[4]);
	}

	[Fact]
	public void ContinueRefusedWithoutCoinsSkippedVideoLosesAndAWaitingBoosterIsFreed()
	{
		// With 3 coins the 5-coin continue is refused and the GameOver page stays; a skipped video
		// ends in YouLose and costs a life (4 left); the Shake clicked before time ran out was not
		// spent, so after the replay one use brings it from 3 to 2.
		string[] s = Map(Prefs(3, "s bonusPref coins;3"), With(Play(3), "set GameManager GameManager RetryCount 1", "click ButtonShake",
			"set Assistants MatchSessionAssistant timeLeft 0.01", "wait 3", "click ButtonBuyWithCoins", "wait 2", "screen", "ads Skipped",
			"click ButtonWatchVideo", "wait 3", "screen", "click ButtonReplay", "wait 6", "click ButtonPlay", "wait 2", "click ButtonShake", "wait 4", "screen"));
		Assert.Contains("page GameOver", s[0]);
		Assert.Contains("GameOver/Coins: 3", s[0]);
		Assert.Contains("page YouLose", s[1]);
		Assert.Contains("BonusManager.livesLeft = 4", string.Join("", s));
		Assert.Contains("ButtonShake/Count: 2", s[2]);
	}

	/// <summary>
	/// In process: saved data holding this item text under that key, the next life due at that many intervals from now.
	/// </summary>
	static void Data(string key, string items, double intervals = 1)
	{
		// Fresh prefs clear what earlier tests left; the key and nextLifeTime must be written
		// before the managers are added, since the assertions follow right after the adds.
		EngineHost.Reset(Host.NewPrefs());
		PlayerPrefs.SetString(key, items);
		// The next life is due intervals × secondsPerLife from now: -2.5 puts it two and a half
		// intervals in the past, 0.5 half an interval ahead.
		PlayerPrefs.SetString("nextLifeTime", DateTime.Now.AddSeconds(intervals * LivesManager.secondsPerLife).Ticks.ToString());
		GameObject go = new GameObject("Data");
		go.AddComponent<GameTypeManager>();
		go.AddComponent<BlobPrefs>();
		go.AddComponent<BonusManager>();
	}

	static void Lives(int lives, double intervals)
	{
		Data("bonusPref", "lives;" + lives, intervals);
	}

	[Fact]
	public void InventoryReadsTheSecureCopyWhenTheCloudTextIsEmpty()
	{
		// Only the "bonus" key is written, and BonusManager still reads it: the negative Cut count
		// shows as 0, Finger, missing, shows its stock of 3, lives are 5, and the result is copied
		// to "bonusPref".
		Data("bonus", "coins;42\ncut;-3");
		Assert.Equal(42, BonusManager.coinsLeft);
		Assert.Equal(0, BonusManager.GetItemBalance("cut"));
		Assert.Equal(3, BonusManager.GetItemBalance("finger"));
		Assert.Equal(5, BonusManager.livesLeft);
		Assert.Contains("coins;42", PlayerPrefs.GetString("bonusPref"));
	}

	[Fact]
	public void LivesRegenerateAcrossTimeUpToTheMaximum()
	{
		// 2.5 intervals overdue, lives fall due at -2.5, -1.5 and -0.5, so 1 becomes 4 and the
		// next one is about half an interval away.
		Lives(1, -2.5);
		LivesManager.checkLife();
		Assert.Equal(4, BonusManager.livesLeft);
		Assert.InRange(LivesManager.timeLeftBeforeNewLife(), 0.4f * LivesManager.secondsPerLife, 0.6f * LivesManager.secondsPerLife);
		// Ten overdue intervals stop at the maximum of 5; with no life pending, nextLifeTime is
		// cleared and the wait is 0.
		Lives(4, -10);
		LivesManager.checkLife();
		Assert.Equal(5, BonusManager.livesLeft);
		Assert.Equal("", PlayerPrefs.GetString("nextLifeTime"));
		Assert.Equal(0f, LivesManager.timeLeftBeforeNewLife());
		// A life half an interval ahead is not yet due, so 3 stays 3.
		Lives(3, 0.5);
		LivesManager.checkLife();
		Assert.Equal(3, BonusManager.livesLeft);
	}

	[Fact]
	public void DailyLimitsComeBackOnANewDayOnly()
	{
		Lives(5, 0);
		global::Prefs p = global::Prefs.Instance;
		p.lastDay.val = DateTime.Now;
		p.current_freeCoinsPerDayUnityAds.val = 0;
		p.current_extraContinuesPerDayUnityAds.val = 0;
		// On the same day the used counters stay at 0; with lastDay a day back they return to 5
		// and 3, and lastDay becomes today.
		p.check_LimitPerDay();
		Assert.Equal(0, p.current_freeCoinsPerDayUnityAds.val);
		p.lastDay.val = DateTime.Now.AddDays(-1);
		p.check_LimitPerDay();
		Assert.Equal(5, p.current_freeCoinsPerDayUnityAds.val);
		Assert.Equal(3, p.current_extraContinuesPerDayUnityAds.val);
		Assert.Equal(DateTime.Now.Date, p.lastDay.val.Date);
	}
}
