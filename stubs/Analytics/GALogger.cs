// Stands in for the analytics request loggers (IGALogger, GAConsoleLogger, GAEmptyLogger) that the REST analytics connectors use.
using UnityEngine;

public interface IGALogger
{
	void log(string message);
	void logStartRequest(string url);
	void logSuccessfulRequest(string url);
	void logFailedRequest(string url, string error);
}

public class GAConsoleLogger : IGALogger
{
	public void log(string message) { Debug.Log(message); }
	public void logStartRequest(string url) { Debug.Log("Request: " + url); }
	public void logSuccessfulRequest(string url) { Debug.Log("Request done: " + url); }
	public void logFailedRequest(string url, string error) { Debug.Log("Request failed: " + url + ": " + error); }
}

public class GAEmptyLogger : IGALogger
{
	public void log(string message) {}
	public void logStartRequest(string url) {}
	public void logSuccessfulRequest(string url) {}
	public void logFailedRequest(string url, string error) {}
}
