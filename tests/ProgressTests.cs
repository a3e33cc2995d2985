/*
 * Checks saved level progress two ways: out of process, through Host.Run on prefs files built by
 * Host.SavedPrefs, reading the printed map screens and the prefs file afterwards; and in process,
 * through Load, which resets the engine on a fresh prefs file and seeds the levels string before
 * LevelsManagerPrefab is read. Progress is one "best;stars;unlocked" line per level; cloud data
 * puts a counter line ahead of it, and the tests show only a higher counter replacing the local
 * copy. Parallel runs are turned off for the whole assembly, so tests on the shared singletons and
 * PlayerPrefs never overlap.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launch, loading, home, the level maps, saved progress, its cloud copy and the Easter 2016 edition.
/// </summary>
public class ProgressTests
{
	/// <summary>
	/// The header that opens each printed level selector screen.
	/// </summary>
	const string Selector = "scene LevelSelector | page LevelSelector";
	/// <summary>
	/// Path of a level button on the map; string.Format(Level, 1, 2) gives
	/// "Canvas/ScrollView/Map/Map01LevelIdx0002".
	/// </summary>
	const string Level = "Canvas/ScrollView/Map/Map0{0}LevelIdx000{1}";

	static string ToMap(string args, params string[] commands)
	{
		// Launches, clicks Play and prints the selector first, so screen 0 of the result is always
		// the map.
		return Host.Run(args, new[] { "wait 4", "click ButtonHomePlay", "wait 2", "screen" }.Concat(commands).ToArray());
	}

	[Fact]
	public void LaunchCountsAndLandsOnHome()
	{
		string prefs = Host.NewPrefs();
		// The logo shows on the launch screen and is gone once Home shows after four seconds.
		string[] s = Host.Screens(Host.Run("--prefs " + prefs, "screen", "wait 4", "screen"));
		Assert.Contains("image LaunchCanvas/Logo [Logo]", s[0]);
		Assert.StartsWith("scene Menu | page Home", s[1]);
		Assert.DoesNotContain("LaunchCanvas", s[1]);
		// A second launch with --amazon on the same prefs opens the selector, and the saved launch
		// count reads 2.
		Assert.Contains(Selector, Host.Run("--amazon true --prefs " + prefs, "wait 4", "screen"));
		Assert.Contains("MMUSIA_PreHomeCount\t2", File.ReadAllText(prefs));
	}

	[Fact]
	public void LoadingShowsOneTutorialThenTheTarget()
	{
		string[] s = Host.Screens(Host.Run("--prefs " + Host.NewPrefs(), "wait 4", "click ButtonHomePlay", "screen", "wait 2", "screen"));
		Assert.StartsWith("scene Loading", s[0]);
		// The loading screen shows exactly one line with a tutorial image.
		Assert.Single(s[0].Split('\n'), l => l.Contains("[Tuto"));
		Assert.StartsWith(Selector, s[1]);
	}

	[Fact]
	public void HomePlayLeadsToTheSelectorAndBack()
	{
		string[] s = Host.Screens(ToMap("--prefs " + Host.NewPrefs(), "click ButtonHome", "wait 2", "screen",
			"click ButtonSettings", "wait 1", "screen", "click ButtonFacebookLogin", "wait 1", "key Escape", "wait 1", "screen"));
		Assert.StartsWith(Selector, s[0]);
		Assert.StartsWith("scene Menu | page Home", s[1]);
		Assert.Contains("button Canvas/Settings/ButtonFacebookLogin", s[2]);
		Assert.StartsWith("scene Menu | page Settings", s[3]);
		Assert.Contains("button Canvas/Settings/ButtonFacebookLogout", s[3]);
		Assert.DoesNotContain("ButtonFacebookLogin", s[3]);
	}

	[Fact]
	public void PacksMapOpensUnlockedPacksAndInvitesEveryTenthVisit()
	{
		// Levels 1 and 2 scored 9 with 2 and 1 stars, level 3 unlocked, the rest locked; with 8
		// selector visits saved, the invite popup shows on this run's second visit, not its first.
		string prefs = Host.SavedPrefs("9;2;1|9;1;1|-1;-1;1", "i LevelSelectorShowCount 8");
		string o = ToMap("--type Link --prefs " + prefs, "click ButtonBack", "wait 1", "screen", "click World2", "click World1", "wait 3", "screen");
		string[] s = Host.Screens(o);
		Assert.Contains("Stars: 3/", s[0]);
		// The "Current" marker sits on the first unlocked, unplayed level, not on a played one.
		Assert.Contains("text " + string.Format(Level, 1, 2) + "/Current", s[0]);
		Assert.DoesNotContain(string.Format(Level, 0, 1) + "/Current", s[0]);
		Assert.Contains("button Canvas/ScrollView/Map/Map0000/World2 [PackLocked]", s[1]);
		Assert.Contains("text Canvas/ScrollView/Map/Map0000/World1/Text: WORLD / 1", s[1]);
		// Clicking the locked second pack only logs its index and leaves the packs page open.
		Assert.Contains("LOCKED pack idx : 1", o);
		Assert.StartsWith("scene LevelSelector | page FacebookPopup", s[2]);
		Assert.Contains(string.Format(Level, 1, 3) + "/Lock", s[2]);
	}

	[Fact]
	public void OneScrollMapRefreshesScrollsAndMovesClouds()
	{
		// Stars 3 and 1 saved, so the map counts 4.
		string prefs = Host.SavedPrefs("9;3;1|9;1;1|-1;-1;1");
		string o = ToMap("--prefs " + prefs, "call Clouds RectTransform get_localPosition", "set ScrollView ScrollRect verticalNormalizedPosition 1", "wait 1",
			"screen", "call Clouds RectTransform get_localPosition", "set ScrollView ScrollRect verticalNormalizedPosition 0", "wait 1", "click Map00LevelIdx0000", "wait 2", "screen");
		// The values printed after "-> " are, first, the two cloud positions read before and after
		// scrolling.
		string[] s = Host.Screens(o), clouds = o.Split("-> ").Skip(1).Select(c => c.Split('\n')[0]).ToArray();
		Assert.Contains("Stars: 4/", s[0]);
		Assert.Contains(string.Format(Level, 1, 2) + "/Current: you are here", s[0]);
		Assert.Contains(string.Format(Level, 1, 3) + "/Lock", s[0]);
		Assert.Contains(string.Format(Level, 0, 1) + "/Star1", s[0]);
		// Only map entries near the view are printed: the first screen leaves out level 1's button
		// and the screen after scrolling to the top leaves out level 2's.
		Assert.DoesNotContain(string.Format(Level, 0, 0), s[0]);
		Assert.DoesNotContain(string.Format(Level, 0, 1), s[1]);
		Assert.NotEqual(clouds[0], clouds[1]);
		Assert.StartsWith("scene Main2 ", s[2]);
		Assert.Contains("Play level 1", o);
		GameHost.Start(GameHost.Options.Parse(new[] { "--prefs", prefs, "--scene", "LevelSelector" }));
		NixLevelMapOptimizerV2 m = UnityEngine.Object.FindObjectOfType<NixLevelMapOptimizerV2>();
		// After resizing the map root, toggling the optimizer off and on and running one frame
		// must leave level entry 3 active and entry 5 inactive.
		m.rtRoot.sizeDelta = new Vector2(480, 1600);
		m.enabled = false;
		m.enabled = true;
		EngineHost.Run(1);
		Assert.True(m.levels[3].gameObject.activeSelf);
		Assert.False(m.levels[5].gameObject.activeSelf);
	}

	[Fact]
	public void UnlockedLevelStartsThroughLoadingLockedDoesNothing()
	{
		// Clicking locked level 2 changes nothing, while unlocked level 1 goes through Loading to
		// Main2.
		string o = ToMap("--prefs " + Host.NewPrefs(), "click Map00LevelIdx0001", "wait 1", "screen", "click Map00LevelIdx0000", "screen", "wait 2", "screen");
		string[] s = Host.Screens(o);
		Assert.StartsWith(Selector, s[1]);
		Assert.StartsWith("scene Loading", s[2]);
		Assert.StartsWith("scene Main2 ", s[3]);
		Assert.Contains("Play level 1", o);
		Assert.DoesNotContain("Play level 2", o);
	}

	[Fact]
	public void CloudCopyReplacesOnlyOlderProgress()
	{
		string cloud = Host.NewPrefs() + ".cloud";
		// The first run wins level 2 with a very high score, saving 3 more stars and writing the
		// cloud file.
		ToMap("--cloud " + cloud + " --prefs " + Host.SavedPrefs("9;1;1|-1;-1;1", "i CounterCloudVersion 50"), "click Map00LevelIdx0001", "wait 2",
			"set Assistants MatchSessionAssistant score 100000", "call GameManager GameManager showWinPopup", "wait 1");
		Assert.True(File.Exists(cloud));
		string[] back = { "cloud", "wait 4", "click ButtonHomePlay", "wait 2", "screen" };
		// Each later run starts with the cloud command: a new prefs file takes the cloud copy (1 +
		// 3 = 4 stars), while one whose counter is 500 keeps its own 2 stars.
		string newer = Host.Run("--cloud " + cloud + " --prefs " + Host.NewPrefs(), back);
		string older = Host.Run("--cloud " + cloud + " --prefs " + Host.SavedPrefs("9;2;1|-1;-1;1", "i CounterCloudVersion 500"), back);
		Assert.Contains("Stars: 4/", newer);
		Assert.Contains("Stars: 2/", older);
	}

	[Fact]
	public void EasterEditionKeepsItsOwnProgress()
	{
		string prefs = Host.SavedPrefs("9;3;1|-1;-1;1");
		string o = ToMap("--prefs " + prefs, "click ButtonPlayEaster2016", "wait 2", "screen", "click Map00LevelIdx0000", "wait 2", "screen",
			"click ButtonPlay", "wait 1", "click ButtonPause", "wait 1", "click ButtonMap", "wait 3", "screen");
		string[] s = Host.Screens(o);
		// The Easter selector shows 0 stars although the normal progress has 3.
		Assert.StartsWith("scene LevelSelectorEaster2016", s[1]);
		Assert.Contains("Stars: 0/", s[1]);
		Assert.StartsWith("scene Main2Easter2016", s[2]);
		Assert.StartsWith("scene LevelSelectorEaster2016", s[3]);
		// The --skin option opens the Easter selector directly.
		string e = ToMap("--skin BlobPartyEaster2016 --prefs " + prefs);
		Assert.StartsWith("scene LevelSelectorEaster2016", Host.Screens(e)[0]);
		// Each edition writes its own key: the Easter progress under levelseaster2016 and the
		// normal one untouched under levels.
		Assert.Contains("levelseaster2016\t-1;-1;1", File.ReadAllText(prefs));
		Assert.Contains("levels\t9;3;1", File.ReadAllText(prefs));
	}

	/// <summary>
	/// In process: a Match build's saved data over a fresh prefs file holding these levels.
	/// </summary>
	static LevelsManagerPrefab Load(string levels, int lastMax, bool easter = false)
	{
		// The Data object carries the skin type and BlobPrefs; both keys are set before
		// LevelsManagerPrefab.Instance is read, with the Easter suffix for that edition.
		EngineHost.Reset(Host.NewPrefs());
		GameObject go = new GameObject("Data");
		go.AddComponent<GameTypeManager>()._skintype = easter ? GameTypeManager.GameSkinType.BlobPartyEaster2016 : GameTypeManager.GameSkinType.Normal;
		go.AddComponent<BlobPrefs>();
		PlayerPrefs.SetString(easter ? "levelseaster2016" : "levels", levels);
		PlayerPrefs.SetInt(easter ? "lastMaxLevelseaster2016" : "lastMaxLevels", lastMax);
		return LevelsManagerPrefab.Instance;
	}

	/// <summary>
	/// count saved lines, the first unlocked ones unlocked.
	/// </summary>
	static string Lines(int count, int unlocked)
	{
		// Lines(3, 1) gives "-1;-1;1\n-1;-1;0\n-1;-1;0".
		return string.Join("\n", Enumerable.Range(0, count).Select(i => i < unlocked ? "-1;-1;1" : "-1;-1;0"));
	}

	[Fact]
	public void ProgressFormatAndItsErrors()
	{
		int n = LevelProfile.Count;
		LevelsManagerPrefab m = Load("", 0);
		// An empty saved string unlocks only the first level and is rewritten as one line per
		// level.
		Assert.True(m.levels[0].Unlocked);
		Assert.False(m.levels[1].Unlocked);
		Assert.Equal(Lines(n, 1), PlayerPrefs.GetString("levels"));
		int counter = Prefs.Instance.getCounterCloudVersion();
		GamePrefs.Instance.loadLevelsPref(true, "");
		// Loading with true does not raise the cloud counter; loading given data with false raises
		// it by one.
		Assert.Equal(counter, Prefs.Instance.getCounterCloudVersion());

		GamePrefs.Instance.loadLevelsPref(false, "120;3;0\n80;2;1");
		Assert.Equal(120, m.levels[0].BestScore);
		Assert.Equal(3, m.levels[0].Stars);
		// The first level counts as unlocked although its saved flag is 0, and the flag is written
		// back unchanged; levels past the two given get locked lines.
		Assert.True(m.levels[0].Unlocked);
		Assert.True(m.levels[1].Unlocked);
		Assert.StartsWith("120;3;0\n80;2;1\n-1;-1;0", PlayerPrefs.GetString("levels"));
		Assert.Equal(counter + 1, Prefs.Instance.getCounterCloudVersion());
		// A non-number field throws FormatException and a line with only two fields throws
		// IndexOutOfRangeException.
		Assert.Throws<FormatException>(() => GamePrefs.Instance.loadLevelsPref(false, "x;1;1"));
		Assert.Throws<IndexOutOfRangeException>(() => GamePrefs.Instance.loadLevelsPref(false, "5;1"));
	}

	[Fact]
	public void NewLevelsUnlockAfterAnUnlockedOne()
	{
		int n = LevelProfile.Count;
		// A level added after an unlocked one opens, and lastMaxLevels rises to the level count.
		LevelsManagerPrefab m = Load(Lines(n - 1, n - 1), n - 1);
		GamePrefs.Instance.loadLevelsPref();
		Assert.True(m.levels[n - 1].Unlocked);
		Assert.Equal(n, PlayerPrefs.GetInt("lastMaxLevels"));

		// If the level before it is locked, the added level stays locked.
		m = Load(Lines(n - 1, n - 2), n - 1);
		GamePrefs.Instance.loadLevelsPref();
		Assert.False(m.levels[n - 1].Unlocked);

		// With lastMaxLevels 0 and no load call, the added level stays locked.
		m = Load(Lines(n - 1, n - 1), 0);
		Assert.False(m.levels[n - 1].Unlocked);
		Prefs.Instance.levels.val = Lines(n - 1, 1);
		m.levels[n - 1].Stars = 2;
		// The save keeps the lines already in the value and appends one for the last level with
		// its 2 stars.
		GamePrefs.Instance.cheatSaveLevelsPrefs();
		Assert.Equal(Lines(n - 1, 1) + "\n-1;2;0", Prefs.Instance.levels.val);

		m = Load(Lines(n - 1, n - 1), n - 1, true);
		GamePrefs.Instance.loadLevelsPref();
		Assert.True(m.levels[n - 1].Unlocked);
		Assert.Equal(n, PlayerPrefs.GetInt("lastMaxLevelseaster2016"));
		// The Easter edition unlocks and counts under its own keys and never writes the normal
		// levels key.
		Assert.False(PlayerPrefs.HasKey("levels"));
	}

	static void Sync(Prefs p, string data)
	{
		// Encodes the text with the prefs' own GetBytes and hands all of it to sync as cloud data
		// of the current format.
		byte[] b = p.GetBytes(data);
		p.sync(b, 0, b.Length, new Cloud.DataVersion(Cloud.FORMAT));
	}

	[Fact]
	public void CloudCounterDecidesWhichCopyWins()
	{
		LevelsManagerPrefab m = Load(Lines(LevelProfile.Count, 1), LevelProfile.Count);
		Prefs p = Prefs.Instance;
		// Cloud text is a counter line, the normal levels, then "#####" and the Easter levels; a
		// counter 5 above the local one replaces both.
		Sync(p, (p.getCounterCloudVersion() + 5) + "\n700;3;1\n-1;-1;1#####-1;-1;1\n5;1;1");
		Assert.Equal(3, m.levels[0].Stars);
		Assert.True(m.levels[1].Unlocked);
		Assert.Equal("-1;-1;1\n5;1;1", BlobPrefs.BlobInstance.levelseaster2016.val);
		string kept = p.levels.val;
		// An equal counter, a lower one and a non-number counter leave the local levels as they
		// were.
		Sync(p, p.getCounterCloudVersion() + "\n1;1;1");
		Sync(p, "1\n1;1;1");
		Sync(p, "x\n1;1;1");
		Assert.Equal(kept, p.levels.val);
		// A counter one higher wins again; with no "#####" part the Easter progress keeps its
		// earlier value.
		Sync(p, (p.getCounterCloudVersion() + 1) + "\n1;1;1");
		Assert.Equal(1, m.levels[0].BestScore);
		Assert.Equal("-1;-1;1\n5;1;1", BlobPrefs.BlobInstance.levelseaster2016.val);
	}
}
