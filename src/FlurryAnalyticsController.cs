/*
 * Forwards analytics events from AnalyticsComponent to Flurry. Init starts the plugin and
 * subscribes the handlers, and each handler turns an event into one or more named Flurry events
 * with string parameters. Pausing ends the Flurry session and resuming initialises it again;
 * quitting ends the session through the Android binding. Some event names include the item or
 * challenge id, so each item or challenge gets its own event name.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryAnalyticsController : MonoBehaviour, IAnalyticsProviderController
{
	public FlurryAnalyticsController()
	{
	}

	/// <summary>
	/// The plugin is started before the handlers are attached, so events raised right after Init
	/// can already be logged.
	/// </summary>
	public void Init(AnalyticsComponent boss, string version)
	{
		FlurryPluginWrapper.Initalize();
		RegisterForEvents(boss);
	}

	public void OnApplicationQuit()
	{
		// Quit goes straight to the Android binding, while pause and resume go through the plugin
		// wrapper.
		FlurryAndroid.onEndSession();
	}
	
	public void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			FlurryPluginWrapper.EndSession();
		}
		else
		{
			FlurryPluginWrapper.Initalize();
		}
	}

	/// <summary>
	/// Subscribes to eleven of the component's events. onMonetization and the two milestone Action
	/// fields are not subscribed, so they are not sent to Flurry.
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
	}

	void OnCoinsEarnedMilestone(object sender, CoinsEarnedMilestoneEvent e)
	{
		var id = "Coins Eearned Milestone";
		var ev = new Dictionary<string, string>();
		ev.Add("coins earned", "" + e.totalCoinsEarned); // Everything must be converted into string
		
		LogFlurryEvent(id, ev);
	}

	void OnCoinsSpentMilestone(object sender, CoinsSpentMilestoneEvent e)
	{
		var id = "Coins Spent Milestone";
		var ev = new Dictionary<string, string>();
		ev.Add("coins spent - total", "" + e.totalCoinsSpent); // Everything must be converted into string
		
		LogFlurryEvent(id, ev);
	}

	void OnChallengeFailMilestone(object sender, ChallengesMilestoneEvent e)
	{
		var id = "Challenge - Lost Milestones";
		var ev = new Dictionary<string, string>();
		ev.Add("failed", "" + e.challengesFailed); // Everything must be converted into string
		
		LogFlurryEvent(id, ev);
	}


	void OnDailyActivePlayer(object sender, AnalyticsEvent e)
	{
		LogFlurryEvent("Daily Player Active");
	}
	
	/// <summary>
	/// A null dictionary selects the overload without parameters. An empty dictionary, as
	/// OnNewPlayer passes, still goes through the parameter overload.
	/// </summary>
	static void LogFlurryEvent(string name, Dictionary<string, string> variables = null, bool timed = false)
	{
		if (variables != null)
		{
			FlurryAndroid.logEvent(name, variables, timed);
		}
		else
		{
			FlurryAndroid.logEvent(name, timed);
		}
	}
	
	/// <summary>
	/// No handler in this class logs a timed event, since every call leaves timed at false.
	/// </summary>
	public static void EndTimedEvent(string name)
	{
		FlurryAndroid.endTimedEvent(name);
	}

	/// <summary>
	/// Logs two or three events per purchase: a "First" event only when firstPurchase is true, a
	/// general event, and one whose name ends with the item id, so item "x" gives "Virtual Item
	/// Purchased - x".
	/// </summary>
	void OnVirtualPurchase(object sender, VirtualPurchaseEvent e)
	{
		if (e.firstPurchase)
		{
			var id = "Virtual Item Purchased - First";
			var ev = new Dictionary<string, string>();
			ev.Add("name", "" + e.itemId); // Everything must be converted into string
			ev.Add("item price", "" + e.itemPrice); // Everything must be converted into string
			ev.Add("bought in challenge", e.inChallenge);
			
			LogFlurryEvent(id, ev);
		}
		
		var id2 = "Virtual Item Purchased";
		var ev2 = new Dictionary<string, string>();
		ev2.Add("name", "" + e.itemId); // Everything must be converted into string
		ev2.Add("item price", "" + e.itemPrice); // Everything must be converted into string
		
		LogFlurryEvent(id2, ev2);
		
		var id3 = "Virtual Item Purchased - " + e.itemId;
		var ev3 = new Dictionary<string, string>();
		ev3.Add("item price", "" + e.itemPrice); // Everything must be converted into string
		ev3.Add("bought in challenge", e.inChallenge);
		
		LogFlurryEvent(id3, ev3);
	}
	
	void OnNewSession(object sender, AnalyticsEvent e)
	{
		var id = "Play Sessions - Users count";
		var ev = new Dictionary<string, string>();
		// Reads the live stat rather than the event. CheckActivity increments it before raising,
		// so the number includes this session.
		ev.Add("session number", "" + PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue); // Everything must be converted into string
		
		LogFlurryEvent(id, ev);
	}

	void OnIAP(object sender, InAppPurchaseEvent e)
	{
		var id = "IAP";
		var ev = new Dictionary<string, string>();
		ev.Add("iapId", "" + e.iapId);
		ev.Add("value", "" + e.value);
		ev.Add("in-challenge", "" + e.inChallenge);
		ev.Add("store", e.store);
		
		LogFlurryEvent(id, ev);
	}

	void OnChallengeCompleted(object sender, ChallengeCompletedEvent e)
	{
		var id = "Challenge_Completed";
		var ev = new Dictionary<string, string>();
		ev.Add("challenge", e.challengeId);

		LogFlurryEvent(id, ev);
		
		// The count is read from PlayerData when the handler runs, not taken from the event.
		var id2 = "Challenges Completed - User Count";
		ev = new Dictionary<string, string>();
		ev.Add("challenges completed", "" + PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue); // Everything must be converted into string
		LogFlurryEvent(id2, ev);

		if (e.firstSession)
		{
			var id3 = "Challenges Completed - Users Count - First Sessions";
			ev = new Dictionary<string, string>();
			ev.Add("challenges completed", "" + PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue); // Everything must be converted into string
			
			LogFlurryEvent(id3, ev);
		}
	}

	void OnChallengePlayed(object sender, ChallengePlayedEvent e)
	{
		var id = "Challenges Plays - Users Count";
		var ev = new Dictionary<string, string>();
		
		ev.Add("challenges plays", "" + PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue); // Everything must be converted into string
		
		LogFlurryEvent(id, ev);
		
		// The two first-session events are sent only while exactly one session has been counted,
		// as LogLevel set firstSession.
		if (e.firstSession)
		{
			var id2 = "Challenges Plays - Users Count - First Sessions";
			ev = new Dictionary<string, string>();
			ev.Add("challenges plays", "" + PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue); // Everything must be converted into string
			
			LogFlurryEvent(id2, ev);
			
			var id3 = "Challenges Failed - Users Count - First Sessions";
			ev = new Dictionary<string, string>();
			ev.Add("challenges failed", "" + PlayerData.i.GetStat(StatType.CHALLENGES_FAILED).totalValue); // Everything must be converted into string
			
			LogFlurryEvent(id3, ev);
		}
		
		// The challenge id is part of the name, so each challenge logs under its own event. With
		// no current challenge the id is empty and the name ends in "- ".
		var id4 = "Challenge - Result - " + e.challengeId;
		ev = new Dictionary<string, string>();
		ev.Add("levelId", e.challengeId);
		LogFlurryEvent(id4, ev);
	}
	
	void OnStoreVisit(object o, StoreVisitEvent e)
	{
		var id = "Store Visit";
		var ev = new Dictionary<string, string>();
		ev.Add("challenges completed", "" + e.challengesCompleted); // Everything must be converted into string
		
		LogFlurryEvent(id, ev);
		
		if (e.firstVisit)
		{
			var id2 = "Store Visit - First";
			ev = new Dictionary<string, string>();
			ev.Add("challenges completed", "" + e.challengesCompleted); // Everything must be converted into string
			
			LogFlurryEvent(id2, ev);
		}
	}

	void OnNewPlayer(object o, AnalyticsEvent e)
	{
		// Passes an empty dictionary, so the event is sent through the parameter overload with no
		// parameters.
		LogFlurryEvent("New Player", new Dictionary<string, string>());
	}
}
