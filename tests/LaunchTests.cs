using Xunit;

public class LaunchTests
{
	[Fact]
	public void LaunchSceneReachesTheHomeMenu()
	{
		string o = Host.Run("--prefs " + Host.NewPrefs(), "wait 4", "screen");
		Assert.Contains("scene Menu | page Home", o);
		Assert.Contains("button Canvas/Home/Panel (Middle Center)/ButtonHomePlay", o);
	}
}
