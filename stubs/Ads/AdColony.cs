// Stands in for the AdColony video ad SDK: a video is always ready, and showing it plays it through and reports it finished.
using System;
using UnityEngine;

public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool adShown);

	public static VideoFinishedDelegate OnVideoFinished;

	static AdColony()
	{
		Host.OnReset += () => OnVideoFinished = null;
	}

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Console.WriteLine("[AdColony] configured app " + appId + " (" + appVersion + ")");
	}

	public static bool IsVideoAvailable()
	{
		return true;
	}

	public static void ShowVideoAd()
	{
		Console.WriteLine("[AdColony] video shown");
		Host.Post(() => {
			Console.WriteLine("[AdColony] video finished");
			if (OnVideoFinished != null)
				OnVideoFinished(true);
		});
	}
}
