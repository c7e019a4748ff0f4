// Stands in for the Google Analytics component: prints each session, page view and event it is given.
using System;
using UnityEngine;

public class Google : MonoBehaviour
{
	public bool rememberPlayerBetweenSessions;
	public string domain;
	public string version;
	public string trackingCode;
	public bool debug;

	static void Record(string line)
	{
		Console.WriteLine("[Google Analytics] " + line);
	}

	public void Init()
	{
		Record("session start " + domain + " " + version);
	}

	public void logPageView(string page)
	{
		Record("page " + page);
	}

	public void logEvent(string category, string action, string label, string value)
	{
		Record("event " + category + "/" + action + "/" + label + "/" + value);
	}

	public void logEvent(string category, string action, string label, string value, int count)
	{
		Record("event " + category + "/" + action + "/" + label + "/" + value + " x" + count);
	}
}
