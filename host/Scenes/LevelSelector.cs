using UnityEngine;

public static partial class Scenes
{
	static void LevelSelector() { Managers(); Ui.Camera(); }
	static void LevelSelectorEaster2016() { Managers(); Ui.Camera(); }
}
