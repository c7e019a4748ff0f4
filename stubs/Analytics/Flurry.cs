// Stands in for the analytics side of the Prime31 Flurry Android plug-in: records and prints each session and event it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class FlurryAndroid
{
	public static readonly List<string> Recorded = new List<string>();

	static FlurryAndroid()
	{
		Host.OnReset += Recorded.Clear;
	}

	static void Record(string line)
	{
		Recorded.Add(line);
		Console.WriteLine("[Flurry] " + line);
	}

	/// <summary>
	/// This and setUserID do nothing here; the real plug-in hands both values to the Flurry SDK.
	/// </summary>
	public static void setContinueSessionMillis(long milliseconds)
	{
	}

	public static void setUserID(string userId)
	{
	}

	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
	{
		Record("session start");
	}

	public static void onEndSession()
	{
		Record("session end");
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Record("event " + eventName + (isTimed ? " (timed)" : ""));
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Record("event " + eventName + (isTimed ? " (timed)" : "") + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
	}

	public static void endTimedEvent(string eventName)
	{
		Record("event end " + eventName);
	}
}
