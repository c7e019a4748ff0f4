// Stands in for the Prime31 Chartboost Android plug-in: an interstitial is always cached, and showing it reports it shown and then finished.
using System;
using UnityEngine;

public static class ChartBoostAndroid
{
	public static void init(string appId, string appSignature)
	{
		Console.WriteLine("[Chartboost] started app " + appId);
	}

	public static void showInterstitial(string location)
	{
		Console.WriteLine("[Chartboost] interstitial shown at '" + location + "'");
		Host.Post(() => ChartBoostAndroidManager.Shown(location));
	}
}

public static class ChartBoostAndroidManager
{
	public static event Action didFailToLoadInterstitialEvent;
	public static event Action didFailToLoadMoreAppsEvent;
	public static event Action<string> didShowInterstitialEvent;
	public static event Action<string> didFinishInterstitialEvent;
	public static event Action<string> didFinishMoreAppsEvent;

	static ChartBoostAndroidManager()
	{
		Host.OnReset += () => {
			didFailToLoadInterstitialEvent = null;
			didFailToLoadMoreAppsEvent = null;
			didShowInterstitialEvent = null;
			didFinishInterstitialEvent = null;
			didFinishMoreAppsEvent = null;
		};
	}

	/// <summary>
	/// Show and finish fire back to back; the real plug-in reports the finish only once the user
	/// closes the ad.
	/// </summary>
	internal static void Shown(string location)
	{
		if (didShowInterstitialEvent != null)
			didShowInterstitialEvent(location);
		Console.WriteLine("[Chartboost] interstitial closed");
		if (didFinishInterstitialEvent != null)
			didFinishInterstitialEvent(location);
	}
}
