// Stand-in for the device helpers (DeviceManager, INFO): they print the text they are given.
using UnityEngine;

public class DeviceManager
{
	public static readonly DeviceManager Instance = new DeviceManager();

	public void echo(string text) { Debug.Log("[DeviceManager] echo " + text); }
}

public class INFO
{
	public static readonly INFO instance = new INFO();

	/// <summary>Shows an alert with a title, an optional icon and a text for some seconds.</summary>
	public void Alert(string title, Texture2D icon, string text, int seconds)
	{
		Debug.Log("[INFO] Alert " + title + " (" + seconds + " s): " + text);
	}
}
