/*
 * Sends analytics documents as JSON POST requests to a REST endpoint, one at a time, and keeps
 * unsent ones across pauses and restarts. logEvent stamps and encodes a payload, pairs it with its
 * event name in two parallel queues, and starts processRequestQueue. processRequestQueue sends the
 * head item and waits in waitForRequest for a reply or a timeout; on failure it moves the item to
 * the back and stops. The queues are saved to PlayerPrefs on pause and quit, and read back on Init
 * and resume. Init keeps only the first initialized instance, which is recorded in a static field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public sealed class MongoRestConnector : MonoBehaviour
{
	/// <summary>
	/// This separator joins queued strings into one PlayerPrefs value; a stored string that
	/// contains it would split into extra entries when read back.
	/// </summary>
	private const string _archivedURLSeperator = "||~||";
	
	private const string _unfinishedRequestsEventPrefsKey = "_ParseAnalyticsUnfinishedRequests_EventName";
	private const string _unfinishedRequestsPayloadPrefsKey = "_ParseAnalyticsUnfinishedRequests_Payload";
	
	private const string _persistancePrefsKey = "_ParseAnalyticsPlayerMemory";
	private const string _visitCountPrefsKey = "_ParseAnalyticsVisitCount";
	
	private string baseURL = AppSettings.analyticsURL;

	public string eventClassPrefix = String.Empty;
	public string version = String.Empty;
	public string platform = String.Empty;

	public string mongoDbName = "bt";
	public string mongoDbCollection = "ev";

    public bool debug;
    private IGALogger _logger;

	public static MongoRestConnector analytics = null;
	
	/// <summary>
	/// The two queues pair up by position: the nth event name belongs to the nth payload, so every
	/// enqueue and dequeue touches both.
	/// </summary>
	private Queue<string> _requestQueueEventName = new Queue<string>();	
	private Queue<string> _requestQueuePayload = new Queue<string>();
	
	private bool _queueIsProcessing;
	public bool china = false;

	private bool requestTimedOut = false;
	private string requestError = null;
	
	public bool rememberPlayerBetweenSessions = true;
	
	public float wwwTimeout = 10;
    
    void Awake()
	{
	}
	
	public void Init()
	{		
		if(analytics != null)
		{
			Debug.Log("Found existing Mongo Analytics. Commiting suicide to avoid multiple instances.");
			Destroy(this.gameObject);
			return;
		}
		
		if (version.Length == 0 || platform.Length == 0)
		{
			Debug.LogError("Please enter your appIds, version and platform in the prefab!");
			return;
		}
		
		if (debug)
		{
            _logger = new GAConsoleLogger();
		}
		else
		{
            _logger = new GAEmptyLogger();
		}
		
		analytics = this;
		
		DontDestroyOnLoad(this.gameObject);

		resurrectAllQueues();
    }


    private void OnApplicationPause(bool didPause)
    {
		// Pausing writes both queues to PlayerPrefs and empties them. Resuming reads them back and
		// restarts sending if anything remains.
		if (didPause)
		{
			persistAllQueues();
		}
		else
		{
			resurrectAllQueues();
		}
    }
	
	public void OnApplicationQuit()
	{
		persistAllQueues();
	}
	
	public void logEvent(string eventName, Dictionary<string, object> parameters)
	{
		// The four stamp fields are added only when the caller gave no version key, so a caller
		// who supplies version must also supply type, pf and c. The caller's dictionary is changed
		// in place.
		if (!parameters.ContainsKey("version"))
		{
			parameters["version"] = version;
			parameters["type"] = eventName;
			parameters["pf"] = platform;
			parameters["c"] = (china) ? "CN" : "-";
		}
		
		string jsonString = JSON.JsonEncode(new Hashtable(parameters));
		
		_requestQueueEventName.Enqueue(eventName);
		_requestQueuePayload.Enqueue(jsonString);
		
		StartCoroutine(processRequestQueue());
	}
	
	public HTTP.Request Request(string eventName, string payLoad)
	{	
		// For example, with mongoDbName bt and mongoDbCollection ev_test, the URI is baseURL
		// followed by bt/ev_test, so baseURL must end with a slash. The event name reaches the
		// server only through the payload's type field.
		string uri = baseURL + mongoDbName + "/" + mongoDbCollection;
		HTTP.Request r = new HTTP.Request("POST", uri);
		
		r.AddHeader("Content-Type", "application/json");
		
		if (payLoad != null)
		{
			r.Text = payLoad;
		}
		
		return r;
	}
	
	private IEnumerator waitForRequest(HTTP.Request r)
	{
		requestTimedOut = false;
		string error = String.Empty;
		
		bool isDone = false;
		
		// The HTTP library calls this when the request finishes. It records failure in the local
		// error: the exception text, the error field of the JSON reply, or the text of any
		// exception thrown while decoding. It then sets isDone.
		r.Send((request) => {
			
			if (request.exception != null)
			{
				error = r.exception.ToString();
			} 
			else 
			{
				try
				{
					Hashtable jsonResponse = (Hashtable)JSON.JsonDecode(request.response.Bytes);
					
					if (jsonResponse.ContainsKey("error"))
						error = (string)jsonResponse["error"];
				}
				catch(Exception exc)
				{
					error = exc.ToString();
				}
			}
			isDone = true;
			
			return;
		});
		
		float timeoutCompletion = 0;
		
		timeoutCompletion = Time.realtimeSinceStartup + wwwTimeout;
		
		// Polls once per frame; for example, with the default 10 seconds and a start at 5.0 s, a
		// request still open at 15.0 s counts as timed out.
		while (Time.realtimeSinceStartup < timeoutCompletion && !isDone)
		{
			yield return null;
		}
		// Read once here, so a late callback of a timed-out request cannot touch the next request.
		requestError = error;
		
		if (Time.realtimeSinceStartup >= timeoutCompletion)
		{
			requestTimedOut = true;
		}
		
		if (requestError != null && requestError.Length > 0)
		{
			Debug.LogWarning(r.uri);
			Debug.LogWarning(requestError);
		}
	}
    
	private IEnumerator processRequestQueue()
	{
		// A run that is already sending makes this one exit at once, so requests never overlap.
		if (_queueIsProcessing)
		{
			yield break;
		}
		
		_queueIsProcessing = true;
		
		while (_requestQueuePayload.Count > 0) {
			string eventName = _requestQueueEventName.Dequeue();
			string json = _requestQueuePayload.Dequeue();
			
			HTTP.Request r = Request(eventName, json);
			
			_logger.logStartRequest(r.uri.ToString());
			
			yield return StartCoroutine(waitForRequest(r));
			
			// On failure the item goes to the back and sending stops. For example, queue A, B, C
			// with A failing becomes B, C, A, and nothing is retried until the next logEvent or
			// resume starts a new run.
			if (requestTimedOut || (requestError != null && requestError.Length != 0))
			{
				if (AppSettings.TESTING)
					Debug.Log("MongoAnal: Requeueing failed event");

				_logger.logFailedRequest(r.uri.ToString(), requestError);
				_requestQueueEventName.Enqueue(eventName);
				_requestQueuePayload.Enqueue(json);
				break;
			}
			
			_logger.logSuccessfulRequest(r.uri.ToString());
		}
		
		_queueIsProcessing = false;
	}
	
	#region Queue Store and Resurrect

	private void persistAllQueues()
	{
		persistQueue(_unfinishedRequestsEventPrefsKey, _requestQueueEventName);
		persistQueue(_unfinishedRequestsPayloadPrefsKey, _requestQueuePayload);
	}
	
	private void persistQueue(string key, Queue<string> queue)
	{
		// An empty queue writes nothing and leaves whatever was stored earlier in place. A queue
		// that is saved is then cleared from memory.
		if(queue.Count > 0)
		{
			_logger.log("[Saving " + queue.Count.ToString() + " unsent requests]");
			
			string[] storeArray = new string[queue.Count];
			queue.CopyTo(storeArray, 0);
			PlayerPrefs.SetString(key, string.Join(_archivedURLSeperator, storeArray));
			queue.Clear();
		}
	}
	
	private void resurrectAllQueues()
	{
		resurectQueue(_unfinishedRequestsEventPrefsKey, _requestQueueEventName);
		resurectQueue(_unfinishedRequestsPayloadPrefsKey, _requestQueuePayload);
		
		// just a check! make sure the two Queues have the same count otherwise they will be attaches to 
		// the wrong payloads
		if (_requestQueueEventName.Count != _requestQueuePayload.Count)
		{
			 _requestQueuePayload.Clear();
			_requestQueueEventName.Clear();
		}
		
		if(_requestQueuePayload.Count > 0)
		{
			StartCoroutine(processRequestQueue());
		}
	}
	
	private void resurectQueue(string key, Queue<string> queue)
	{
		string savedString = PlayerPrefs.GetString(key);
		if(savedString != string.Empty)
		{
			// Empty entries are dropped, and the restored entries are appended after anything
			// already waiting in memory.
			string[] savedArray = savedString.Split(new string[] { _archivedURLSeperator }, StringSplitOptions.RemoveEmptyEntries);
			foreach(string s in savedArray)
			{
				queue.Enqueue(s);
			}
			PlayerPrefs.SetString(key, string.Empty);
			
			_logger.log("[Resurrected " + queue.Count.ToString() + " unsent requests]");
		}
	}
    #endregion
}
