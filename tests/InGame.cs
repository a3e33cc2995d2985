using System.Linq;

/// <summary>
/// In process: the host's own scenes started on "Main2" and driven by typed commands.
/// </summary>
public static class InGame
{
	public static SessionAssistant S { get { return SessionAssistant.main; } }
	public static string Page { get { return UIServerNix.main._currentPage; } }

	public static string Do(params string[] commands)
	{
		return string.Concat(commands.Select(c => GameHost.Do(c)));
	}

	/// <summary>
	/// Starts the host with that engine on "Main2" and opens the level (1-based) on its Goal page.
	/// </summary>
	public static void Level(int level, string type = "Match")
	{
		LevelProfile.main = null;
		GameHost.Start(GameHost.Options.Parse(new[] { "--prefs", Host.NewPrefs(), "--type", type, "--scene", "Main2" }));
		Do("wait 0.5");
		if (level > 1) Do("set GameManager GameManager currentLevelIdx " + (level - 1), "call GameManager GameManager reloadLevel False False");
		Do("wait 3");
	}

	public static Chip At(int x, int y)
	{
		return FieldAssistant.main.GetSlot(x, y).GetChip();
	}

	/// <summary>
	/// Gives every chip a colour that makes no line, even after one line slides by one.
	/// </summary>
	public static void NoLines()
	{
		for (int x = 0; x < LevelProfile.main.width; x++)
			for (int y = 0; y < LevelProfile.main.height; y++) At(x, y).id = (x + 2 * y) % 4;
	}
}
