// Stand-in for the native Android plug-in's settings types (PluginProps): the inspector lists of
// PluginScript (in-app products, banners, videos, achievements, leaderboards, events).
using System;

public static class PluginProps
{
	public enum AdUserPos { TOPLEFT, TOPRIGHT, BOTTOMLEFT, BOTTOMRIGHT, TOP, BOTTOM, LEFT, RIGHT, CENTER }
	public enum AdUserType { BANNER, SQUARE }
	/// <summary>The number is the type part of the plug-in's "type/identifier" transaction answers.</summary>
	public enum InAppType { InAppBuyed, InAppRestored }
	public enum CalendarUnit { Minute, Hour, Day, Week, Month }

	[Serializable]
	public class InApp
	{
		public string identifier = "";
		public bool paid;
		public string price = "";
		/// <summary>Called with the new paid state when a transaction changes it.</summary>
		public Action<bool> changed = delegate (bool b) { };
	}

	[Serializable]
	public class AdConfig
	{
		public string identifierAndroid = "";
		public string identifierOnTabletAndroid = "";
		public string identifierOnSmallTabletAndroid = "";
		public AdUserPos position = AdUserPos.BOTTOM;
		public AdUserType type = AdUserType.BANNER;
		public string keywords = "";
		public bool shown;
		/// <summary>The banner type handed to the plug-in (its native side picks the tablet size).</summary>
		public AdUserType type_istablet { get { return type; } }
	}

	[Serializable]
	public class AdVideoConfig
	{
		public bool ready;
		public string adcolonyAppID = "";
		public string adcolonyZoneID = "";
		public string facebookID = "";
		public string mediationID = "";
	}

	[Serializable]
	public class Achievement
	{
		public string idIOS = "";
		public string idAndroid = "";
	}

	[Serializable]
	public class Leaderboard
	{
		public string idIOS = "";
		public string idAndroid = "";
	}

	[Serializable]
	public class ServicesEvent
	{
		public string name = "";
		public string idAndroid = "";
	}
}
