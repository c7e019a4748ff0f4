// Stands in for the ad side of the Prime31 Flurry Android plug-in: an ad is always ready, and showing it reports it closed.
using System;
using UnityEngine;

public enum FlurryAdPlacement
{
	INTERSTITIAL
}

public static partial class FlurryAndroid
{
	public static void displayAd(string adSpace, FlurryAdPlacement placement, long timeout)
	{
		Console.WriteLine("[Flurry] " + placement + " ad shown in '" + adSpace + "'");
		Host.Post(() => FlurryAndroidManager.Closed(adSpace));
	}
}

public static class FlurryAndroidManager
{
	public static event Action<string> onAdClosedEvent;
	public static event Action<string> onRenderFailedEvent;
	public static event Action<string> adNotAvailableForSpaceEvent;
	public static event Action<string> spaceDidFailToReceiveAdEvent;
	public static event Action<string> onApplicationExitEvent;

	static FlurryAndroidManager()
	{
		Host.OnReset += () => {
			onAdClosedEvent = null;
			onRenderFailedEvent = null;
			adNotAvailableForSpaceEvent = null;
			spaceDidFailToReceiveAdEvent = null;
			onApplicationExitEvent = null;
		};
	}

	internal static void Closed(string adSpace)
	{
		Console.WriteLine("[Flurry] ad closed");
		if (onAdClosedEvent != null)
			onAdClosedEvent(adSpace);
	}
}
