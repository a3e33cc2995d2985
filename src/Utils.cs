using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Small helpers shared by the engines: waiting, side offsets, type lookup and device size.
/// </summary>
public static class Utils {

	public static readonly Side[] straightSides = new Side[] {Side.Top, Side.Bottom, Side.Right, Side.Left};

	/// <summary>
	/// Ends once the condition has held without a break for delay seconds (unscaled).
	/// </summary>
	public static IEnumerator WaitFor(Func<bool> condition, float delay) {
		float t = 0;
		while (t <= delay) {
			if (condition()) t += Time.unscaledDeltaTime;
			else t = 0;
			yield return 0;
		}
	}

	public static int SideOffsetX(Side s) {
		switch (s) {
		case Side.Right: case Side.TopRight: case Side.BottomRight: return 1;
		case Side.Left: case Side.TopLeft: case Side.BottomLeft: return -1;
		}
		return 0;
	}

	public static int SideOffsetY(Side s) {
		switch (s) {
		case Side.Top: case Side.TopLeft: case Side.TopRight: return 1;
		case Side.Bottom: case Side.BottomLeft: case Side.BottomRight: return -1;
		}
		return 0;
	}

	/// <summary>
	/// Finds a type by full or short name in every loaded assembly; null when none has it.
	/// </summary>
	public static Type GetTypeByName(string name) {
		foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
			Type t = a.GetType(name);
			if (t != null) return t;
			foreach (Type x in a.GetTypes())
				if (x.Name == name) return x;
		}
		return null;
	}

	/// <summary>
	/// Screen diagonal in inches; 0 when the dpi is unknown.
	/// </summary>
	static float diagonal {
		get { return Screen.dpi > 0 ? (float)System.Math.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi : 0f; }
	}

	public static bool isTablet { get { return diagonal >= 6.5f; } }

	public static bool isBigTablet { get { return diagonal >= 9f; } }
}
