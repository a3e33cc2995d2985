using UnityEngine;

public static partial class Scenes
{
	static void Main2() { Managers(); Ui.Camera(); }
	static void Main2Easter2016() { Managers(); Ui.Camera(); }
}
