/*
 * Tests for pause-driven chip movement, screenshot capture, HSL conversion, array and vector
 * prefs, the crash list and the store description tool. Each test resets EngineHost with fresh
 * prefs, builds GameObjects and components directly, advances frames with EngineHost.Step where
 * behaviour waits for a frame, and ends with Reset(null). Tests that swap EngineHost.Log keep the
 * old logger and restore it in finally, because Capture replaces the shared logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Pause counting, screenshots, ColorHsl, SecurePrefsX, the crash list and the store description tool,
/// called in process on a reset engine.
/// </summary>
[Collection("Engine")]
public class ToolsTests
{
	/// <summary>
	/// Builds a screenshot component with one camera per background colour, in order, so later
	/// colours are the later cameras.
	/// </summary>
	static HiResScreenShots Shots(params Color[] backgrounds)
	{
		GameObject go = new GameObject("Shots");
		// Unity defers Awake and OnEnable of components added to an inactive object, so the
		// cameras array is filled before the component first runs.
		go.SetActive(false);
		HiResScreenShots h = go.AddComponent<HiResScreenShots>();
		h.cameras = new Camera[backgrounds.Length];
		for (int i = 0; i < backgrounds.Length; i++) {
			h.cameras[i] = new GameObject("Cam" + i).AddComponent<Camera>();
			h.cameras[i].backgroundColor = backgrounds[i];
		}
		go.SetActive(true);
		return h;
	}

	/// <summary>
	/// Compares all four channels with a 0.01 tolerance and reports both colours on failure.
	/// </summary>
	static void Near(Color want, Color got)
	{
		Assert.True(Mathf.Abs(want.r - got.r) < 0.01f && Mathf.Abs(want.g - got.g) < 0.01f && Mathf.Abs(want.b - got.b) < 0.01f && Mathf.Abs(want.a - got.a) < 0.01f, want + " != " + got);
	}

	/// <summary>
	/// Routes every EngineHost log line into the returned list.
	/// </summary>
	static List<string> Capture()
	{
		List<string> log = new List<string>();
		EngineHost.Log = log.Add;
		return log;
	}

	[Fact]
	public void PlayPausesWhileNoPauseObjectIsShown()
	{
		EngineHost.Reset(Host.NewPrefs());
		GameManager gm = new GameObject("GM").AddComponent<GameManager>();
		new GameObject("UI").AddComponent<MatchUIServer>();
		GameObject a = new GameObject("A"), b = new GameObject("B");
		a.AddComponent<GamePauseObject>();
		b.AddComponent<GamePauseObject>();
		// Chips can move while at least one GamePauseObject is active; hiding only A keeps it
		// true, hiding B as well makes it false, and showing A again restores it.
		Assert.True(gm.canMoveChip);
		a.SetActive(false);
		Assert.True(gm.canMoveChip);
		b.SetActive(false);
		Assert.False(gm.canMoveChip);
		a.SetActive(true);
		Assert.True(gm.canMoveChip);
		EngineHost.Reset(null);
	}

	[Fact]
	public void ScreenshotWritesAJpgAndTheLevelShotAfterTheFrame()
	{
		EngineHost.Reset(Host.NewPrefs());
		string dir = Path.Combine(Path.GetTempPath(), "shots-" + Guid.NewGuid().ToString("N"));
		HiResScreenShots h = Shots(Color.red);
		Texture2D t = h.CaptureNow(true, dir + "/", "shot.jpg");
		byte[] jpg = File.ReadAllBytes(Path.Combine(dir, "shot.jpg"));
		// A JPEG starts with the bytes FF D8.
		Assert.True(jpg[0] == 0xFF && jpg[1] == 0xD8);
		Assert.True(h.ScreenshotExists(dir + "/", "shot.jpg"));
		Assert.Equal(new[] { 480, 800 }, new[] { t.width, t.height });
		Assert.Equal(480, h.getCameraTextures()[0].width);
		Assert.Contains("/screenshots/screen_480x800_", HiResScreenShots.ScreenShotName(480, 800));
		GameManager gm = new GameObject("GM").AddComponent<GameManager>();
		// Disabled so the manager's own frame updates do not run during the test.
		gm.enabled = false;
		// Index 2 is expected to be written as level0003, so the file number is one-based and
		// padded to four digits.
		gm.currentLevelIdx = 2;
		string cwd = Environment.CurrentDirectory;
		// The level shot is written relative to the working directory, so pointing it at the temp
		// folder lets the finally block delete it.
		Environment.CurrentDirectory = dir;
		try {
			h.TakeHiResShot();
			// The level shot only exists after a frame has run.
			EngineHost.Step();
			Assert.True(File.Exists(Path.Combine(dir, "c:\\tmp\\BlobParty\\level0003.jpg")));
		} finally {
			Environment.CurrentDirectory = cwd;
			Directory.Delete(dir, true);
			EngineHost.Reset(null);
		}
	}

	[Fact]
	public void ScreenshotLayersLaterCamerasOverEarlierOnesAndIsOpaque()
	{
		EngineHost.Reset(Host.NewPrefs());
		// A quarter-opaque blue camera over red is expected to give red 0.75, blue 1 and alpha 1.
		Near(new Color(0.75f, 0f, 1f, 1f), Shots(Color.red, new Color(0f, 0f, 1f, 0.25f)).getCaptureNow().GetPixel(5, 5));
		EngineHost.Reset(Host.NewPrefs());
		Texture2D t = Shots(new Color(1f, 0f, 0f, 0.5f), Color.clear, Color.green).getCaptureNow();
		// Pixel (0, 799) is the top-left corner of the 480x800 capture; the last, green camera
		// covers the earlier ones.
		Near(Color.green, t.GetPixel(0, 799));
		EngineHost.Reset(Host.NewPrefs());
		// A clear top camera leaves the half-transparent red underneath, and the result is still
		// fully opaque.
		Near(new Color(1f, 0f, 0f, 1f), Shots(new Color(1f, 0f, 0f, 0.5f), Color.clear).getCaptureNow().GetPixel(479, 0));
		EngineHost.Reset(null);
	}

	[Fact]
	public void ColorHslConvertsFromAndToColor()
	{
		ColorHsl red = new ColorHsl(Color.red);
		Assert.Equal(0, red.h);
		Assert.Equal(1f, red.s);
		Assert.Equal(0.5f, red.l);
		// Hue 180 at full saturation and half lightness is cyan; the alpha of 0.5 passes through
		// unchanged.
		Near(new Color(0f, 1f, 1f, 0.5f), new ColorHsl(180, 1f, 0.5f, 0.5f).getRGBColor());
		Near(Color.red, new ColorHsl(red).getRGBColor());
		Near(Color.black, new ColorHsl().getRGBColor());
	}

	[Fact]
	public void ColorHslRoundTripsEachHueBranch()
	{
		foreach (Color c in new[] { new Color(0.2f, 0.4f, 0.6f, 1f), new Color(0.6f, 0.2f, 0.4f, 0.3f), new Color(0.3f, 0.9f, 0.3f, 1f), new Color(0.5f, 0.5f, 0.5f, 1f), Color.white })
			Near(c, new ColorHsl(c).getRGBColor());
		// For (0.6, 0.2, 0.4), red is the maximum, so hue is 60 × ((0.2 − 0.4) / 0.4) = −30,
		// wrapped to 330.
		Assert.Equal(330, new ColorHsl(new Color(0.6f, 0.2f, 0.4f)).h);
		// Hue 360 wraps round to red.
		Near(Color.red, new ColorHsl(360, 1f, 0.5f).getRGBColor());
	}

	[Fact]
	public void SecurePrefsXKeepsVectorsAndArraysInSavedPrefs()
	{
		string prefs = Host.NewPrefs();
		EngineHost.Reset(prefs);
		Assert.True(SecurePrefsX.SetVector3("v", new Vector3(1.5f, -2f, 3f)));
		SecurePrefsX.SetBoolArray("b", true, false, true);
		SecurePrefsX.SetIntArray("i", 3, -7);
		SecurePrefsX.SetFloatArray("f", 0.25f);
		SecurePrefsX.SetStringArray("s", "a b", "c|d");
		SecurePrefsX.SetStringArray("t", ';', "x", "y");
		// Saving and resetting on the same prefs path proves the values persist rather than living
		// in memory.
		PlayerPrefs.Save();
		EngineHost.Reset(prefs);
		Assert.Equal(new Vector3(1.5f, -2f, 3f), SecurePrefsX.GetVector3("v"));
		Assert.Equal(new[] { true, false, true }, SecurePrefsX.GetBoolArray("b"));
		Assert.Equal(new[] { 3, -7 }, SecurePrefsX.GetIntArray("i"));
		Assert.Equal(new[] { 0.25f }, SecurePrefsX.GetFloatArray("f"));
		// A space and a pipe inside an element survive the round trip.
		Assert.Equal(new[] { "a b", "c|d" }, SecurePrefsX.GetStringArray("s"));
		Assert.Equal(new[] { "x", "y" }, SecurePrefsX.GetStringArray("t", ';'));
		EngineHost.Reset(null);
	}

	[Fact]
	public void SecurePrefsXDefaultsOnlyForMissingKeysAndStoresNoEmptyArray()
	{
		EngineHost.Reset(Host.NewPrefs());
		Assert.Equal(Vector3.zero, SecurePrefsX.GetVector3("v"));
		// For a missing key, the default value is repeated the requested number of times.
		Assert.Equal(new[] { true, true }, SecurePrefsX.GetBoolArray("b", true, 2));
		Assert.Equal(new[] { 4, 4, 4 }, SecurePrefsX.GetIntArray("i", 4, 3));
		Assert.Equal(new[] { "-" }, SecurePrefsX.GetStringArray("s", "-", 1));
		Assert.Empty(SecurePrefsX.GetFloatArray("f"));
		// Setting an empty array returns false and writes no key.
		Assert.False(SecurePrefsX.SetIntArray("i"));
		Assert.False(SecurePrefsX.SetStringArray("s"));
		Assert.False(PlayerPrefs.HasKey("i") || PlayerPrefs.HasKey("s"));
		SecurePrefsX.SetIntArray("i", 9);
		SecurePrefsX.SetFloatArray("v", 1f, 2f);
		// The stored single value wins over the defaults, which apply only to missing keys.
		Assert.Equal(new[] { 9 }, SecurePrefsX.GetIntArray("i", 4, 3));
		// "v" holds a two-float array, so reading it as a Vector3 gives zero.
		Assert.Equal(Vector3.zero, SecurePrefsX.GetVector3("v"));
		PlayerPrefs.SetString("e", "");
		// An empty stored string reads back as one empty element.
		Assert.Equal(new[] { "" }, SecurePrefsX.GetStringArray("e"));
		EngineHost.Reset(null);
	}

	class Thrower : MonoBehaviour
	{
		/// <summary>
		/// Throws only on the first Update, so one frame gives exactly one report.
		/// </summary>
		bool thrown;
		void Update() { if (!thrown) { thrown = true; throw new InvalidOperationException("boom"); } }
	}

	[Fact]
	public void CrashListLogsAndRemovesTheCaughtExceptions()
	{
		Action<string> keep = EngineHost.Log;
		try {
			EngineHost.Reset(Host.NewPrefs());
			new GameObject("Crashes").AddComponent<Crashes>();
			new GameObject("Bad").AddComponent<Thrower>();
			EngineHost.Step();
			Assert.Single(CrashReport.reports);
			List<string> log = Capture();
			// Each click is followed by a Step so a frame runs with it.
			GUILayout.Click("Log");
			EngineHost.Step();
			Assert.Contains(log, l => l.Contains("InvalidOperationException: boom"));
			GUILayout.Click("Remove");
			EngineHost.Step();
			Assert.Empty(CrashReport.reports);
		} finally {
			EngineHost.Log = keep;
			EngineHost.Reset(null);
		}
	}

	[Fact]
	public void StoreDescriptionToolEchoesAndAlertsTheEncodedTextAndNamesLanguages()
	{
		Action<string> keep = EngineHost.Log;
		try {
			EngineHost.Reset(Host.NewPrefs());
			NixTmpDescScript d = new GameObject("Desc").AddComponent<NixTmpDescScript>();
			d.descriptionText = new GameObject("Text").AddComponent<Text>();
			d.descriptionText.text = "Sweet fruits\nMatch 3";
			List<string> log = Capture();
			d.copyDescToClipBoard();
			// The text is percent-encoded: space becomes %20 and newline %0A; the echo is logged
			// twice and the alert three times.
			Assert.Contains("[DeviceManager] echo Sweet%20fruits%0AMatch%203", log);
			Assert.Equal(2, log.FindAll(l => l.StartsWith("[DeviceManager] echo Sweet%20fruits%0AMatch%203")).Count);
			Assert.Equal(3, log.FindAll(l => l.StartsWith("[INFO] Alert toto (10 s)")).Count);
			// French, Hebrew and Simplified Chinese map to their codes; Unknown and the
			// out-of-range value 99 both fall back to "en".
			Assert.Equal(new[] { "fr", "iw", "zhcn", "en", "en" }, new[] { SystemLanguage.French, SystemLanguage.Hebrew, SystemLanguage.ChineseSimplified, SystemLanguage.Unknown, (SystemLanguage)99 }.Select(NixTmpDescScript.SystemLanguageToString));
		} finally {
			EngineHost.Log = keep;
			EngineHost.Reset(null);
		}
	}
}
