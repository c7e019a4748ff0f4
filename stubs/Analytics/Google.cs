// Stands in for the Google Analytics component: records and prints each session, page view and event it is given.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Google : MonoBehaviour
{
	public static readonly List<string> Recorded = new List<string>();

	public bool rememberPlayerBetweenSessions;
	public string domain;
	public string version;
	public string trackingCode;
	public bool debug;

	static Google()
	{
		Host.OnReset += Recorded.Clear;
	}

	static void Record(string line)
	{
		Recorded.Add(line);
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
