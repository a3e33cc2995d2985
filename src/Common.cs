using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared helpers: shuffling, rounding, number formatting, pooled effects and page return.
/// </summary>
public static class Common {

	/// <summary>
	/// Fisher-Yates shuffle in place.
	/// </summary>
	public static void shuffleMe<T>(IList<T> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
	}

	public static int RoundTenDown(int n) {
		return n / 10 * 10;
	}

	public static int RoundHundredDown(int n) {
		return n / 100 * 100;
	}

	/// <summary>
	/// Pooled effects live under one "PoolRoot" object, made on first use.
	/// </summary>
	public static void ParentToPoolRoot(GameObject go) {
		GameObject root = GameObject.Find("PoolRoot");
		if (root == null) root = new GameObject("PoolRoot");
		go.transform.SetParent(root.transform);
	}

	public static string int2String0000(int i) {
		return i.ToString("0000");
	}

	public static string int2String00(int i) {
		return i.ToString("00");
	}

	/// <summary>
	/// 75 gives "1:15"; with hours, "0:01:15".
	/// </summary>
	public static string FormatSeconds(float seconds, bool hours) {
		int s = Mathf.Max(0, Mathf.CeilToInt(seconds));
		if (hours) return string.Format("{0}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60);
		return string.Format("{0}:{1:00}", s / 60, s % 60);
	}

	/// <summary>
	/// Shows the page UIServerNix was told to return to ("A,B" returns to A, then from A to B);
	/// without one, the default page.
	/// </summary>
	public static void goBackToPreviousPageIfAvailable() {
		UIServerNix ui = UIServerNix.main;
		if (ui == null) return;
		string back = ui.goBackToPage;
		if (string.IsNullOrEmpty(back)) {
			ui.ShowPage(ui.defaultPage);
			return;
		}
		int comma = back.IndexOf(',');
		if (comma < 0) ui.ShowPage(back, string.Empty);
		else ui.ShowPage(back.Substring(0, comma), back.Substring(comma + 1));
	}
}
