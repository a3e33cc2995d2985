// Stand-in for the ad service's Unity package (UnityEngine.Advertisements): no ads are shown; Show prints
// what was asked and reports the result set in Advertisement.NextResult through ShowOptions.resultCallback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>Setting: what the next shown video reports (also used by VideoReward and the plug-in's videos).</summary>
		public static ShowResult NextResult = ShowResult.Finished;
		/// <summary>Setting: whether a video is available once the service is initialized.</summary>
		public static bool Ready = true;

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			Debug.Log("[Advertisement] Initialize " + gameId + " " + testMode);
			isInitialized = true;
		}

		public static bool IsReady() { return IsReady(null); }

		public static bool IsReady(string placementId) { return isInitialized && Ready; }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult r = IsReady(placementId) ? NextResult : ShowResult.Failed;
			Debug.Log("[Advertisement] Show " + placementId + " -> " + r);
			if (options != null && options.resultCallback != null)
				options.resultCallback(r);
		}
	}
}
