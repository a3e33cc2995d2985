using UnityEngine;
using System;

/// <summary>
/// Gives back one life every secondsPerLife seconds of real time up to BonusManager.maxLives. The
/// time of the next life is kept in PlayerPrefs, so lives also come back while the game is closed.
/// </summary>
public static class LivesManager {

	public static int secondsPerLife = 1800;
	const string nextLifeKey = "nextLifeTime";

	/// <summary>
	/// Adds the lives due; starts the countdown when one is missing, clears it when full.
	/// </summary>
	public static void checkLife() {
		int lives = BonusManager.livesLeft;
		int max = BonusManager.Instance.maxLives;
		if (lives >= max) {
			PlayerPrefs.SetString(nextLifeKey, string.Empty);
			return;
		}
		DateTime now = DateTime.Now;
		DateTime next = nextLife(now);
		int gained = 0;
		while (now >= next && lives + gained < max) {
			gained++;
			next = next.AddSeconds(secondsPerLife);
		}
		if (gained > 0) BonusManager.GiveItem("lives", gained);
		PlayerPrefs.SetString(nextLifeKey, lives + gained >= max ? string.Empty : next.Ticks.ToString());
	}

	/// <summary>
	/// Seconds until the next life; 0 when lives are full.
	/// </summary>
	public static float timeLeftBeforeNewLife() {
		if (BonusManager.livesLeft >= BonusManager.Instance.maxLives) return 0f;
		DateTime now = DateTime.Now;
		return Mathf.Max(0f, (float)(nextLife(now) - now).TotalSeconds);
	}

	static DateTime nextLife(DateTime now) {
		long ticks;
		if (long.TryParse(PlayerPrefs.GetString(nextLifeKey, string.Empty), out ticks)) return new DateTime(ticks);
		DateTime next = now.AddSeconds(secondsPerLife);
		PlayerPrefs.SetString(nextLifeKey, next.Ticks.ToString());
		return next;
	}
}
