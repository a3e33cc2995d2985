using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Saved progress and daily counters shared by every game mode; its cloud part is the version
/// counter and the level progress ("counter\nlevels").
/// </summary>
public class Prefs : Cloud.DataBehaviour {
	#region Script Instance
	private static Prefs instance;
	public static Prefs Instance {
		get {
			if (instance == null) instance = FindObjectOfType<Prefs>();
			return instance;
		}
	}
	#endregion
	public Prefs() : base () {}

	public PlayerPreferenceString levels;
	public PlayerPreference lastMaxLevels;
	public PlayerPreference CounterCloudVersion;
	public PlayerPreference LevelSelectorShowCount;
	public PlayerPreference fruitCollected;

	/// <summary>Time of the last accepted button click, shared by the buttons' debounce.</summary>
	public float lastClick = -100f;

	/// <summary>Day the daily counters below were last refilled.</summary>
	public PlayerPreferenceDate lastDay;
	public PlayerPreferenceBool neverRateClicked;

	/// <summary>Uses left today; each is refilled to its defaultValue on a new day.</summary>
	public PlayerPreference current_freeCoinsPerDayUnityAds = new PlayerPreference { defaultValue = 5 };
	public PlayerPreference current_extraLivesPerDayUnityAds = new PlayerPreference { defaultValue = 3 };
	public PlayerPreference current_extraContinuesPerDayUnityAds = new PlayerPreference { defaultValue = 3 };
	public PlayerPreference current_freeCoinsPerDayFacebook = new PlayerPreference { defaultValue = 5 };
	public PlayerPreference current_extraLivesPerDayFacebook = new PlayerPreference { defaultValue = 3 };

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(this);
			return;
		}
		instance = this;
		// The cloud copy runs wherever saved data lives.
		Cloud cloud = Cloud.I;
	}

	/// <summary>
	/// On the first call of a new day, refills the daily counters and remembers the day.
	/// </summary>
	public void check_LimitPerDay() {
		if (DateTime.Now.Date <= lastDay.val.Date) return;
		foreach (PlayerPreference p in new PlayerPreference[] { current_freeCoinsPerDayUnityAds, current_extraLivesPerDayUnityAds,
			current_extraContinuesPerDayUnityAds, current_freeCoinsPerDayFacebook, current_extraLivesPerDayFacebook })
			p.val = p.defaultValue;
		lastDay.val = DateTime.Now;
	}

	public void addCounterCloudVersion() {
		CounterCloudVersion.val++;
	}

	public int getCounterCloudVersion() {
		return CounterCloudVersion.val;
	}

	public byte[] GetBytes(string str) {
		return Encoding.UTF8.GetBytes(str);
	}

	public string GetString(byte[] bytes, int index, int count) {
		return Encoding.UTF8.GetString(bytes, index, count);
	}

	public override int length() {
		return GetBytes(CounterCloudVersion.val + "\n" + levels.val).Length;
	}

	public override void fill(byte[] b, int index) {
		byte[] data = GetBytes(CounterCloudVersion.val + "\n" + levels.val);
		Buffer.BlockCopy(data, 0, b, index, data.Length);
	}

	/// <summary>
	/// Cloud levels replace the local ones only when their counter is newer.
	/// </summary>
	public override void sync(byte[] data, int index, int dataLength, Cloud.DataVersion exVersion) {
		string str = GetString(data, index, dataLength);
		int cut = str.IndexOf('\n');
		int cnt;
		if (cut < 0 || !int.TryParse(str.Substring(0, cut), out cnt)) return;
		if (cnt > getCounterCloudVersion()) {
			levels.val = str.Substring(cut + 1);
			CounterCloudVersion.val = cnt;
			GamePrefs.Instance.loadLevelsPref();
		}
	}

	public override void register_onchange(Action onchange) {
		levels.addOnChange(onchange);
	}
}
