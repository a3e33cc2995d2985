/*
 * Checks the menu pages by running the host as its own process per test and reading back the
 * screens it prints, in the order of the screen commands. Run puts a 4-second wait ahead of the
 * commands, so the launch screen has passed and Home is showing; Menu does the same on a new prefs
 * file, and the mute test reuses one prefs path over two runs to see choices kept.
 */
using System.Linq;
using Xunit;

/// <summary>
/// Pages, back button, mute buttons, tutorial pages, backgrounds and the small scene components.
/// </summary>
public class PagesTests
{
	static string Menu(params string[] commands)
	{
		return Run(Host.NewPrefs(), commands);
	}

	static string Run(string prefs, params string[] commands)
	{
		return Host.Run("--prefs " + prefs, new[] { "wait 4" }.Concat(commands).ToArray());
	}

	[Fact]
	public void PagesBackButtonAndDialogMessage()
	{
		string[] s = Host.Screens(Menu("click ButtonSettings", "wait 1", "key Escape", "wait 1", "screen",
			"set GlobalManager GlobalManager DialogMessagePopupText Hello", "call Canvas UIServerNix ShowPage DialogMessage Settings", "wait 1", "screen",
			"wait 5", "screen", "call Canvas UIServerNix ShowPage DialogMessage", "wait 1", "screen"));
		// Escape from Settings leads back to Home.
		Assert.StartsWith("scene Menu | page Home", s[0]);
		// A message page named with Settings first shows over Home, and five seconds later
		// Settings is open with the popup gone.
		Assert.Contains("text Canvas/DialogMessagePopup/Text: Hello", s[1]);
		Assert.Contains("ButtonHomePlay", s[1]);
		Assert.StartsWith("scene Menu | page Settings", s[2]);
		Assert.DoesNotContain("DialogMessagePopup", s[2]);
		// Shown again without a new text, the popup no longer holds the earlier Hello.
		Assert.Contains("button Canvas/DialogMessagePopup/ButtonOk", s[3]);
		Assert.DoesNotContain("Hello", s[3]);
	}

	[Fact]
	public void EscapeOnHomeOpensQuitEachTimeAndEscapeOnQuitGoesBackOnceAfterHalfASecond()
	{
		// Escape toggles between Home and Quit; the Escape pressed 0.2 seconds after Quit opened
		// is ignored, so Quit is still up for the fourth screen.
		string o = Menu("key Escape", "wait 1", "screen", "key Escape", "wait 1", "screen", "key Escape", "wait 1", "key Escape", "wait 1", "screen",
			"key Escape", "wait 0.2", "key Escape", "wait 1", "screen", "key Escape", "wait 1", "screen");
		string[] s = Host.Screens(o);
		Assert.StartsWith("scene Menu | page Quit", s[0]);
		Assert.StartsWith("scene Menu | page Home", s[1]);
		Assert.StartsWith("scene Menu | page Home", s[2]);
		Assert.StartsWith("scene Menu | page Quit", s[3]);
		Assert.StartsWith("scene Menu | page Home", s[4]);
		// Home is shown four times in all: at launch and on each of the three returns from Quit.
		Assert.Equal(4, o.Split("ShowPage : Home |").Length - 1);
	}

	[Fact]
	public void PageSwitchWaitsForRunningAnimationPanelsShownOverStayAndPreviousPageSwaps()
	{
		// ShowPage Home right after clicking Settings waits for Settings to finish, so the first
		// screen still shows Settings and Home follows a second later.
		string[] s = Host.Screens(Menu("click ButtonSettings", "call Canvas UIServerNix ShowPage Home", "screen", "wait 1", "screen",
			"call Canvas UIServerNix ShowPageOver Quit", "wait 1", "call Canvas UIServerNix HidePageOver Quit", "call Canvas UIServerNix ShowPageOver Quit", "wait 1", "screen", "call Canvas UIServerNix HidePageOver Quit", "wait 1",
			"call Canvas UIServerNix ShowPage GameServices", "wait 1", "call Canvas UIServerNix ShowPreviousPage", "wait 1", "screen",
			"call Canvas UIServerNix ShowPreviousPage", "wait 1", "screen"));
		Assert.StartsWith("scene Menu | page Settings", s[0]);
		Assert.StartsWith("scene Menu | page Home", s[1]);
		Assert.Contains("ButtonHomePlay", s[2]);
		// A page shown over Home leaves Home's buttons on screen, even after being hidden and
		// shown again at once.
		Assert.Contains("QuitPopup/ButtonNo", s[2]);
		Assert.StartsWith("scene Menu | page Home", s[3]);
		Assert.DoesNotContain("QuitPopup", s[3]);
		// ShowPreviousPage swaps between the last two pages: first back to Home, then again to
		// GameServices.
		Assert.StartsWith("scene Menu | page GameServices", s[4]);
	}

	[Fact]
	public void MuteChoicesToggleShowAndLastAcrossRuns()
	{
		string prefs = Host.NewPrefs();
		string[] s = Host.Screens(Run(prefs, "click ButtonSettings", "wait 1", "screen", "click ButtonMusic", "wait 0.5", "click ButtonSound", "wait 0.5", "screen"));
		Assert.Contains("ButtonMusic [MusicOn]", s[0]);
		Assert.Contains("ButtonSound [SoundOn]", s[0]);
		Assert.Contains("ButtonMusic [MusicOff]", s[1]);
		Assert.Contains("ButtonSound [SoundOff]", s[1]);
		// Reusing the prefs file, music starts off, so two clicks leave it on; sound stays off
		// from the first run.
		s = Host.Screens(Run(prefs, "click ButtonSettings", "wait 1", "click ButtonMusic", "click ButtonMusic", "wait 1", "screen"));
		Assert.Contains("ButtonMusic [MusicOn]", s[0]);
		Assert.Contains("ButtonSound [SoundOff]", s[0]);
	}

	[Fact]
	public void TutorialPagesGoForwardBackAndEnd()
	{
		string[] s = Host.Screens(Menu("click ButtonSettings", "wait 1", "click ButtonHowToPlay", "wait 1", "screen", "click ButtonNext", "click ButtonNext", "wait 1", "screen",
			"click ButtonPrevious", "wait 1", "screen", "click ButtonNext", "click ButtonEnd", "wait 1", "screen"));
		// The first tutorial page has no Previous button; two Next clicks reach the last, which
		// has End instead of Next; End returns to Settings.
		Assert.Contains("Message: MATCH THREE OF A KIND", s[0]);
		Assert.Contains("Tuto0 [Tuto1]", s[0]);
		Assert.DoesNotContain("ButtonPrevious", s[0]);
		Assert.Contains("Tuto2 [Tuto3]", s[1]);
		Assert.Contains("ButtonEnd", s[1]);
		Assert.DoesNotContain("ButtonNext", s[1]);
		Assert.Contains("Tuto1 [Tuto2]", s[2]);
		Assert.Contains("ButtonNext", s[2]);
		Assert.StartsWith("scene Menu | page Settings", s[3]);
	}

	[Fact]
	public void BackgroundsByKindAndByIndexFallingBackToTheFirst()
	{
		string[] s = Host.Screens(Menu("screen", "call Background BackgroundManager setBackground Snow", "call Scenery BackgroundManagerBis setBackground 2", "screen",
			"call Scenery BackgroundManagerBis setBackground -1", "screen"));
		// Index 2 picks the third scenery; -1 has no scenery of its own and falls back to the
		// first.
		Assert.Contains("image Canvas/Background [BGDay]", s[0]);
		Assert.Contains("image Canvas/Background [BGSnow]", s[1]);
		Assert.Contains("Scenery [Scenery3]", s[1]);
		Assert.Contains("Scenery [Scenery1]", s[2]);
	}

	[Fact]
	public void SmallComponentsDoTheirPartInTheirScenes()
	{
		string o = Menu("screen", "get Sparkles ParticleSystemRenderer sortingLayerName", "get Sparkles ParticleSystemRenderer sortingOrder");
		Assert.DoesNotContain("EditorGuide", o);
		Assert.Contains("sortingLayerName = Effects", o);
		Assert.Contains("sortingOrder = 5", o);
		// A second run starts on the level selector, where scrolling the main view to the top also
		// moves the clouds view to the top.
		o = Host.Run("--type Link --scene LevelSelector --prefs " + Host.NewPrefs(), "wait 2", "call ScrollView ScrollRect set_verticalNormalizedPosition 1", "wait 1",
			"get CloudsView ScrollRect verticalNormalizedPosition", "click ButtonShop", "wait 1", "get Shop GridLayoutGroup cellSize");
		Assert.Contains("verticalNormalizedPosition = 1", o);
		Assert.Contains("cellSize = (100.0, 72.0)", o);
	}
}
