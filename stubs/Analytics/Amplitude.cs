// Stands in for the Amplitude Android SDK wrapper: prints each session and event it is given.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AmplitudeAndroid
{
	static void Record(string line)
	{
		Console.WriteLine("[Amplitude] " + line);
	}

	public static void Initialize(string apiKey, string userId)
	{
		Console.WriteLine("[Amplitude] initialized for user " + userId);
	}

	public static void StartSession()
	{
		Record("session start");
	}

	public static void EndSession()
	{
		Record("session end");
	}

	public static void UploadEvents()
	{
		Console.WriteLine("[Amplitude] events uploaded");
	}

	public static void LogEvent(string eventName, Dictionary<string, object> properties)
	{
		Record("event " + eventName + (properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}"));
	}
}
