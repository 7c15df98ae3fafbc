// Stand-ins for Heyzap's rewarded video, Unity Ads and Google Analytics: offline, nothing is paid or sent.
using System;
using UnityEngine;

namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static AdDisplayListener listener;
		static bool loaded = true;
		public static bool closedEarly;
		public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
		public static bool IsAvailable() => loaded;
		public static void Show()
		{
			loaded = false;
			listener?.Invoke(closedEarly ? "incentivized_result_incomplete" : "incentivized_result_complete", "default");
		}
		public static void Fetch() => loaded = true;
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions { public Action<ShowResult> resultCallback; }
	public static class Advertisement
	{
		public static ShowResult result = ShowResult.Finished;
		public static void Show() => Debug.Log("Ad shown: between games");
		/// <summary>
		/// Calls the callback at once with the result set in the field, where Unity Ads calls it
		/// only after the ad closes.
		/// </summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Ad shown: " + placementId);
			showOptions.resultCallback(result);
		}
	}
}

public class GoogleAnalyticsV4
{
	public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) => Debug.Log($"Analytics: {eventCategory}, {eventAction}, {eventLabel}, {value}");
}
