// Stand-in for the native Android plug-in (AndroidPlugin) and its event hub (CollectionEventManager): no
// device behind it; each call prints "[AndroidPlugin] <what> <args>". Answers go, as the device side sends
// them, to the "Plugin" object through the EventHandler, or through CollectionEventManager. Billing answers
// unpaid unless a test sets Inapp.TestPaid; prices come from Inapp.Prices; game services keep sign-in, events
// (those the console defines, in Events.Counts), achievements, scores and cloud bytes in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>The plug-in's events.</summary>
public static class CollectionEventManager
{
	public static Action eventGameServices_onSignInSucceeded;
	public static Action<int, List<AndroidPlugin.GameServices.Events.Event>> eventGameServices_onQuestEventResult;
	public static Action<ShowResult> onvideoend;
}

namespace AndroidPlugin
{
	/// <summary>Receives the plug-in's answers; by default sends them as messages to the "Plugin" object.</summary>
	public abstract class EventHandler
	{
		public virtual void OnMessage(string method, object arg)
		{
			GameObject go = GameObject.Find("Plugin");
			if (go != null)
				go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The handler a game names when it adds nothing of its own.</summary>
	public class DefaultEventHandler : EventHandler { }

	/// <summary>Runs answers on the next frame, as the device side delivers them.</summary>
	internal class Later : MonoBehaviour
	{
		static Later runner;
		static readonly List<Action> queue = new List<Action>();

		internal static void Post(Action a)
		{
			if (runner == null) {
				GameObject go = new GameObject("AndroidPlugin");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<Later>();
			}
			queue.Add(a);
		}

		internal static void Clear() { queue.Clear(); }

		void Update()
		{
			Action[] now = queue.ToArray();
			queue.Clear();
			foreach (Action a in now)
				a();
		}
	}

	public static class Core
	{
		/// <summary>Setting: the device is an Amazon one.</summary>
		public static bool Amazon;
		/// <summary>Setting: the country the device reports.</summary>
		public static string Country = "US";
		public static string PackageName = "com.example.game";
		static EventHandler handler;

		internal static void Log(string s) { Debug.Log("[AndroidPlugin] " + s); }

		internal static void Answer(string method, object arg)
		{
			if (handler != null)
				handler.OnMessage(method, arg);
		}

		/// <summary>Starts a run of the app: forgets the last run's listeners, session and ads.</summary>
		public static void Initialize(EventHandler h)
		{
			Log("Core.Initialize " + h.GetType().Name);
			handler = h;
			CollectionEventManager.eventGameServices_onSignInSucceeded = null;
			CollectionEventManager.eventGameServices_onQuestEventResult = null;
			CollectionEventManager.onvideoend = null;
			Later.Clear();
			GameServices.signedIn = false;
			Adskit.interstitials.Clear();
			Adskit.videos.Clear();
		}

		public static bool IsAmazon() { return Amazon; }

		public static void SetFullScreenAsync() { Log("Core.SetFullScreenAsync"); }

		/// <summary>The screen density; this device reports none, so the given default.</summary>
		public static float dpi(float defaultDpi) { return defaultDpi; }

		public static void showGooglePlayGamePage()
		{
			Log("Core.showGooglePlayGamePage " + PackageName);
			Application.OpenURL("market://details?id=" + PackageName);
		}

		public static bool HasFacebookApp() { return false; }

		public static void share(string msg, string subject, string title, string url)
		{
			Log("Core.share " + msg + " | " + subject + " | " + title + " | " + url);
		}

		public static void showBrowser(string url)
		{
			Log("Core.showBrowser " + url);
			Application.OpenURL(url);
		}

		public static string getCountry() { return Country; }
	}

	public static class Inapp
	{
		/// <summary>Set only by tests: the next purchase is paid.</summary>
		public static bool TestPaid;
		/// <summary>The store's record of paid products, answered on restore.</summary>
		public static readonly List<string> Owned = new List<string>();
		/// <summary>Setting: the store's price per product; an added product with a price gets it sent back.</summary>
		public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

		public static void addProduct(string id)
		{
			Core.Log("Inapp.addProduct " + id);
			string price;
			if (Prices.TryGetValue(id, out price))
				Later.Post(delegate { Core.Answer("retrievePrice", id + "/" + price); });
		}

		public static void purchaseItem(string id, string payload)
		{
			Core.Log("Inapp.purchaseItem " + id + " " + payload + (TestPaid ? " paid" : " unpaid"));
			string answer = (int)PluginProps.InAppType.InAppBuyed + "/" + id;
			if (!TestPaid) {
				Core.Answer("transactionNok", answer);
				return;
			}
			TestPaid = false;
			if (!Owned.Contains(id))
				Owned.Add(id);
			Core.Answer("transactionOk", answer);
		}

		public static void loadPurchaseDetails()
		{
			Core.Log("Inapp.loadPurchaseDetails " + Owned.Count);
			foreach (string id in Owned.ToArray())
				Core.Answer("transactionOk", (int)PluginProps.InAppType.InAppRestored + "/" + id);
		}
	}

	public static class Adskit
	{
		public enum AdProvider { Admob, Test }
		public enum AdVideoProvider { Mediaiton, Facebook }

		public static bool UseHeader;
		internal static readonly List<string> interstitials = new List<string>();
		internal static readonly List<string> videos = new List<string>();

		public static void addInterstitialAd(string id) { Core.Log("Adskit.addInterstitialAd " + id); interstitials.Add(id); }

		public static void preloadInterstitialAd(int index)
		{
			Core.Log("Adskit.preloadInterstitialAd " + index);
			Core.Answer("NotifyInterstitielLoaded", null);
		}

		/// <summary>The interstitial is shown and closed by the player at once.</summary>
		public static void showInterstitialAd(int index)
		{
			Core.Log("Adskit.showInterstitialAd " + index + " " + interstitials[index]);
			Core.Answer("NotifyInterstitielClosed", null);
		}

		public static void setupVideo(string appId, string zoneId) { Core.Log("Adskit.setupVideo " + appId + " " + zoneId); }

		public static void addVideo(AdVideoProvider provider, string id) { Core.Log("Adskit.addVideo " + provider + " " + id); videos.Add(provider + " " + id); }

		public static void preloadVideo(int index)
		{
			Core.Log("Adskit.preloadVideo " + index);
			if (Advertisement.Ready)
				Core.Answer("Adskit_onVideoLoaded", index);
		}

		/// <summary>The video ends with Advertisement.NextResult; the next one is then loaded.</summary>
		public static void showVideo(int index)
		{
			Core.Log("Adskit.showVideo " + index + " " + videos[index] + " -> " + Advertisement.NextResult);
			if (CollectionEventManager.onvideoend != null)
				CollectionEventManager.onvideoend(Advertisement.NextResult);
			preloadVideo(index);
		}

		public static void addAdView(string id, AdProvider provider, PluginProps.AdUserType type, PluginProps.AdUserPos position)
		{
			Core.Log("Adskit.addAdView " + id + " " + provider + " " + type + " " + position);
		}

		public static void setKeywords(int index, string keywords) { Core.Log("Adskit.setKeywords " + index + " " + keywords); }

		public static void showAds(int index) { Core.Log("Adskit.showAds " + index); }

		public static void hideAds(int index) { Core.Log("Adskit.hideAds " + index); }
	}

	public static class Mmusia
	{
		public static void showMoreGames() { Core.Log("Mmusia.showMoreGames"); }
		public static void showOtherGames() { Core.Log("Mmusia.showOtherGames"); }
		public static void showNews() { Core.Log("Mmusia.showNews"); }
		public static void startAsk4Rate() { Core.Log("Mmusia.startAsk4Rate"); }
		public static void showAsk4Rate() { Core.Log("Mmusia.showAsk4Rate"); }
	}

	public static class Analytics
	{
		public static void trackAndDispatch(string path) { Core.Log("Analytics.trackAndDispatch " + path); }
		public static void trackDim(int id, string value) { Core.Log("Analytics.trackDim " + id + " " + value); }
		public static void trackStat(int id, string value) { Core.Log("Analytics.trackStat " + id + " " + value); }
	}

	public static class GameServices
	{
		internal static bool signedIn;

		public static bool isSignedIn() { return signedIn; }

		public static void signIn()
		{
			Core.Log("GameServices.signIn");
			signedIn = true;
			if (CollectionEventManager.eventGameServices_onSignInSucceeded != null)
				CollectionEventManager.eventGameServices_onSignInSucceeded();
		}

		public static void signOut()
		{
			Core.Log("GameServices.signOut");
			signedIn = false;
		}

		public static class Events
		{
			public class Event
			{
				public string id;
				public long value;
			}

			/// <summary>The service's total per event id.</summary>
			public static readonly Dictionary<string, long> Counts = new Dictionary<string, long>();

			public static void increment(string id, int steps)
			{
				Core.Log("GameServices.Events.increment " + id + " " + steps);
				if (id == null)
					return;
				long v;
				Counts.TryGetValue(id, out v);
				Counts[id] = v + steps;
			}

			/// <summary>Answers every event's total on the next frame through eventGameServices_onQuestEventResult.</summary>
			public static void load(bool forceReload)
			{
				Core.Log("GameServices.Events.load " + forceReload);
				List<Event> li = new List<Event>();
				foreach (KeyValuePair<string, long> kv in Counts)
					li.Add(new Event { id = kv.Key, value = kv.Value });
				Later.Post(delegate {
					if (CollectionEventManager.eventGameServices_onQuestEventResult != null)
						CollectionEventManager.eventGameServices_onQuestEventResult(0, li);
				});
			}
		}

		public static class Achievements
		{
			public static readonly List<string> Unlocked = new List<string>();
			public static readonly Dictionary<string, int> Steps = new Dictionary<string, int>();

			public static void unlock(string id)
			{
				Core.Log("GameServices.Achievements.unlock " + id);
				if (!Unlocked.Contains(id))
					Unlocked.Add(id);
			}

			public static void increment(string id, int steps)
			{
				Core.Log("GameServices.Achievements.increment " + id + " " + steps);
				int v;
				Steps.TryGetValue(id, out v);
				Steps[id] = v + steps;
			}

			public static void show() { Core.Log("GameServices.Achievements.show"); }
		}

		public static class Leaderboards
		{
			/// <summary>The best score submitted per leaderboard id.</summary>
			public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

			public static void submitScore(string id, long score)
			{
				Core.Log("GameServices.Leaderboards.submitScore " + id + " " + score);
				long v;
				if (!Scores.TryGetValue(id, out v) || score > v)
					Scores[id] = score;
			}

			public static void show(string id) { Core.Log("GameServices.Leaderboards.show " + id); }

			public static void showAll() { Core.Log("GameServices.Leaderboards.showAll"); }
		}

		public static class Quests
		{
			public enum Select { SELECT_ALL_QUESTS }

			public static void show(Select select) { Core.Log("GameServices.Quests.show " + select); }
		}

		public static class AppState
		{
			/// <summary>The cloud: saved bytes per slot, kept across runs of the game in this process.</summary>
			public static readonly Dictionary<int, byte[]> Data = new Dictionary<int, byte[]>();

			public static void updateImmediate(int key, byte[] data)
			{
				Core.Log("GameServices.AppState.updateImmediate " + key + " " + data.Length + " bytes");
				Data[key] = (byte[])data.Clone();
			}
		}
	}
}
