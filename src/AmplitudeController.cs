/*
 * Forwards game analytics events from an AnalyticsComponent to the Amplitude Android plugin. Init
 * picks the test or live app id from AppSettings.TESTING, initializes the plugin with the player's
 * user id, starts a session and subscribes the private handlers to the component's events. The
 * pause and quit callbacks end and restart sessions around that. Each handler builds string-keyed
 * detail dictionaries and passes them through LogEvent, which drops every event if the system
 * language was Chinese at Init. Many handlers log a generic event plus a second event whose name
 * carries a value, so one occurrence appears under two names.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AmplitudeController : MonoBehaviour, IAnalyticsProviderController
{
	/// <summary>
	/// Set only in Init; once true, LogEvent discards every event for the rest of this component's
	/// life, though sessions still start and end.
	/// </summary>
	private bool china;

	private string appId = "YOUR_AMPLITUDE_APP_ID";
	private string testAppId = "YOUR_AMPLITUDE_TEST_APP_ID";

	/// <summary>
	/// Must run before any analytics events fire, since the handlers are only attached here;
	/// calling it twice attaches every handler twice and doubles each logged event.
	/// </summary>
	public void Init (AnalyticsComponent boss)
	{
		if (AppSettings.TESTING)
			AmplitudeAndroid.Initialize(testAppId, PlayerData.GetUserID());
		else
			AmplitudeAndroid.Initialize(appId, PlayerData.GetUserID());

		// The session starts before the language check below, so a Chinese-language device still
		// opens sessions while its events are suppressed.
		AmplitudeAndroid.StartSession();

		RegisterForEvents(boss);

		if (Application.systemLanguage == SystemLanguage.Chinese)
			china = true;
	}

	/// <summary>
	/// The session is ended first and the queued events are uploaded afterwards.
	/// </summary>
	public void OnApplicationQuit()
	{
		AmplitudeAndroid.EndSession();
		AmplitudeAndroid.UploadEvents();
	}

	/// <summary>
	/// Pausing ends the current session; resuming re-runs Initialize with the same test or live
	/// choice as Init before starting a fresh session, so each return to the foreground counts as a
	/// new session.
	/// </summary>
	public void OnApplicationPause (bool pause)
	{
		if (pause)
		{
			AmplitudeAndroid.EndSession();
		}
		else
		{
			AmplitudeAndroid.Initialize(AppSettings.TESTING ? testAppId : appId, PlayerData.GetUserID());
			AmplitudeAndroid.StartSession();
		}
	}

	/// <summary>
	/// The handlers for the played and completed milestone events take only the event argument,
	/// unlike the sender-and-event signature of the others, so those two events use a different
	/// delegate shape.
	/// </summary>
	public void RegisterForEvents(AnalyticsComponent boss)
	{
		boss.onNewPlayer += OnNewPlayer;
		boss.onStoreVisit += OnStoreVisit;
		boss.onChallengePlayed += OnChallengePlayed;
		boss.onChallengeCompleted += OnChallengeCompleted;
		boss.onIap += OnIAP;
		boss.onNewSession += OnNewSession;
		boss.onVirtualPurchase += OnVirtualPurchase;
		boss.onDailyActivePlayer += OnDailyActivePlayer;
		boss.onChallengeFailMilestone += OnChallengeFailMilestone;
		boss.onCoinsSpentMilestone += OnCoinsSpentMilestone;
		boss.onCoinsEarnedMilestone += OnCoinsEarnedMilestone;
		boss.onChallengesCompletedMilestone += OnChallengeCompletedMilestone;
		boss.onChallengesPlayedMilestone += OnChallengePlayedMilestone;
	}

	/// <summary>
	/// Every outgoing event passes through this single gate; variables may be null, and
	/// OnDailyActivePlayer relies on that by passing none.
	/// </summary>
	private void LogEvent (string name, Dictionary<string,object> variables = null)
	{
		if (china)
			return;

		AmplitudeAndroid.LogEvent(name, variables);
	}

	/// <summary>
	/// Logs the milestone twice: once under a fixed name and once with the raw total appended, so a
	/// total of 500 gives "Coins Eearned Milestone - 500". Both events carry the total as a string
	/// plus the current played and completed group values.
	/// </summary>
	private void OnCoinsEarnedMilestone (object sender, CoinsEarnedMilestoneEvent e)
	{
		string actionName = "Coins Eearned Milestone";
		Dictionary<string,object> details = new Dictionary<string, object>();
		details.Add("coins earned", e.totalCoinsEarned.ToString());
		details.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		details.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		LogEvent(actionName,  details);
		
		string evtName = "Coins Eearned Milestone - " + e.totalCoinsEarned;
		details = new Dictionary<string, object>();
		details.Add("coins earned", e.totalCoinsEarned.ToString());
		details.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		details.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		
		LogEvent(evtName,  details);
	}

	private void OnCoinsSpentMilestone (object sender, CoinsSpentMilestoneEvent e)
	{
		string actionName = "Coins Spent Milestone";
		Dictionary<string,object> details = new Dictionary<string, object>();
		details.Add("coins spent - total", e.totalCoinsSpent.ToString());
		details.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		details.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		LogEvent(actionName,  details);
		
		string evtName = "Coins Spent Milestone - " + e.totalCoinsSpent;
		details = new Dictionary<string, object>();
		details.Add("coins spent - total", e.totalCoinsSpent.ToString());
		details.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		details.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		
		LogEvent(evtName,  details);
	}

	private void OnChallengeFailMilestone (object sender, ChallengesMilestoneEvent e)
	{
		string actionName = "Challenge - Lost Milestones";
		Dictionary<string,object> details = new Dictionary<string, object>();
		details.Add("failed", e.challengesFailed.ToString());
		details.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		details.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		LogEvent(actionName,  details);
		
		// The count is zero-padded to three digits, so 7 fails gives "Challenge - Lost Milestones
		// - 007", while counts of 1000 or more keep all their digits. The second event drops the
		// failed count and adds the coins earned and spent groups.
		string evtName = "Challenge - Lost Milestones - " + e.challengesFailed.ToString("000");
		details = new Dictionary<string, object>();
		details.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		details.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		details.Add("earned", AnalyticsComponent.GetCoinsEarnedGroup());
		details.Add("spent", AnalyticsComponent.GetCoinsSpentGroup());
		
		LogEvent(evtName,  details);
	}

	/// <summary>
	/// As in the played milestone handler, the fixed-name event carries only the padded count. The
	/// per-count event reports the failed, played, earned and spent groups.
	/// </summary>
	private void OnChallengeCompletedMilestone ( ChallengesMilestoneEvent e)
	{
		string actionName = "Challenge - Completed Milestones";
		Dictionary<string,object> details = new Dictionary<string, object>();
		details.Add("completed", e.challengesCompleted.ToString("000"));
		LogEvent(actionName,  details);
		
		string evtName = "Challenge - Completed Milestones - " + e.challengesCompleted.ToString("000");
		details = new Dictionary<string, object>();
		details.Add("failed", AnalyticsComponent.GetChallengesFailedGroup());
		details.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		details.Add("earned", AnalyticsComponent.GetCoinsEarnedGroup());
		details.Add("spent", AnalyticsComponent.GetCoinsSpentGroup());
		
		LogEvent(evtName,  details);
	}

	/// <summary>
	/// Mirrors OnChallengeCompletedMilestone with played and completed swapped: the per-count event
	/// reports the failed, completed, earned and spent groups.
	/// </summary>
	private void OnChallengePlayedMilestone (ChallengesMilestoneEvent e)
	{
		string actionName = "Challenge - Played Milestones";
		Dictionary<string,object> details = new Dictionary<string, object>();
		details.Add("played", e.challengesPlayed.ToString("000"));
		LogEvent(actionName,  details);
		
		string evtName = "Challenge - Played Milestones - " + e.challengesPlayed.ToString("000");
		details = new Dictionary<string, object>();
		details.Add("failed", AnalyticsComponent.GetChallengesFailedGroup());
		details.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		details.Add("earned", AnalyticsComponent.GetCoinsEarnedGroup());
		details.Add("spent", AnalyticsComponent.GetCoinsSpentGroup());
		
		LogEvent(evtName,  details);
	}

	/// <summary>
	/// Logs with no details, so LogEvent forwards a null property dictionary to the plugin.
	/// </summary>
	private void OnDailyActivePlayer (object sender, AnalyticsEvent e)
	{
		LogEvent("Daily Player Active");
	}

	private void OnVirtualPurchase (object sender, VirtualPurchaseEvent e)
	{
		// Segment for "repeat" purchasers then we move onto tracking any purchase.  Becuase we're tracking duplicate events for first purchase
		if (e.firstPurchase)
		{
			string actionName = "Virtual Item Purchased - First";
			Dictionary<string,object> details = new Dictionary<string, object>();
			
			details.Add("name", e.itemId.ToString());
			details.Add("item price", e.itemPrice.ToString());
			// inChallenge is stored as is rather than converted with ToString, unlike the other
			// fields in this dictionary.
			details.Add("bought in challenge", e.inChallenge);
			details.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
			details.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
			LogEvent(actionName, details);
		}
		
		string evtName = "Virtual Item Purchased";
		Dictionary<string,object> detail = new Dictionary<string, object>();
		
		detail.Add("name", e.itemId.ToString());
		detail.Add("item price", e.itemPrice.ToString());
		detail.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		detail.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		
		LogEvent(evtName, detail);
		
		// The item id goes into the event name, giving one event name per item; the details leave
		// out the name field because the event name already identifies the item.
		string actionName2 = "Virtual Item Purchased - " + e.itemId;
		Dictionary<string,object> details2 = new Dictionary<string, object>();
		details2.Add("item price", e.itemPrice.ToString());
		details2.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		details2.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		
		LogEvent(actionName2, details2);
	}

	private void OnNewSession (object sender, AnalyticsEvent e)
	{
		string evtName = "Play Sessions";
		Dictionary<string,object> details = new Dictionary<string, object>();
		// Reports the running total of the SESSIONS_PLAYED stat, read when this event fires, as a
		// string.
		details.Add("session number", PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue.ToString());
	
		LogEvent(evtName, details);
	}

	private void OnIAP (object sender, InAppPurchaseEvent e)
	{
		string evtName = "IAP";
		Dictionary<string,object> details = new Dictionary<string, object>();
		
		details.Add("iapId", e.iapId.ToString());
		details.Add("value", e.value.ToString());
		details.Add("in-challenge", e.inChallenge.ToString());
		details.Add("store", e.store);
		details.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		details.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		LogEvent(evtName, details);
	}

	private void OnChallengeCompleted (object sender, ChallengeCompletedEvent e)
	{
		// Logs a generic event keyed by challenge id, then a per-challenge event whose name
		// includes the id. Its details add the group values and whether the challenge was
		// completed in the first session.
		string eventName = "Challenge_Completed";
		Dictionary<string, object> details = new Dictionary<string, object>();
		details.Add("challenge", e.challengeId);
		
		LogEvent(eventName, details);
		
		string actionName = "Challenge Completed - " + e.challengeId;
		Dictionary<string,object> detail = new Dictionary<string, object>();
		
		detail.Add("played", AnalyticsComponent.GetChallengePlayedGroup());
		detail.Add("completed", AnalyticsComponent.GetChallengesCompletedGroup());
		detail.Add("firstSession", e.firstSession.ToString());
		
		LogEvent(actionName, detail);
	}

	private void OnChallengePlayed (object sender, ChallengePlayedEvent e)
	{
		// Only the challenge id is sent, stored under the levelId key.
		string eventName = "Challenge-Result";
		Dictionary<string, object> details = new Dictionary<string, object>();
		details.Add("levelId", e.challengeId);
		LogEvent(eventName, details);
	}

	private void OnStoreVisit (object o, StoreVisitEvent e)
	{
		string eventName = string.Empty;
		
		// iapList chooses the base name. A first visit also logs that name with " - First"
		// appended, such as "IAP Visit - First", carrying only the completed-challenge count.
		if (e.iapList)
		{
			eventName = "IAP Visit";
		}
		else
		{
			eventName = "Store Visit";
		}
		
		Dictionary<string, object> details = new Dictionary<string, object>();
		details.Add("challenges completed", e.challengesCompleted.ToString());
		
		details.Add("test bool", UnityEngine.Random.value < 0 ? true : false);
		details.Add("test float", UnityEngine.Random.value);
		details.Add("test int", UnityEngine.Random.Range(0,10));
		details.Add("test object", DateTime.Now);
		
		LogEvent(eventName, details);
		
		if (e.firstVisit)
		{
			string firstEventName = eventName + " - First";
			details = new Dictionary<string, object>();
			details.Add("challenges completed", e.challengesCompleted.ToString());
			
			LogEvent(firstEventName, details);
		}
	}

	private void OnNewPlayer (object o, AnalyticsEvent e)
	{
		// Passes an empty dictionary rather than null, unlike OnDailyActivePlayer.
		LogEvent("New Player", new Dictionary<string, object>());
	}
}
