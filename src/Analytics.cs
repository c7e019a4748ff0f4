/*
 * Acts as one hub for gameplay analytics. Game code calls the static methods, which read player
 * stats from PlayerData, build an event object and raise one of this component's events. Each
 * provider controller created in Awake subscribes to the events it reports during its Init. Unity
 * quit and pause callbacks are forwarded to every provider. Stat totals can also be turned into
 * labelled ranges through GetGroup and the fixed cut-off tables. Every static method goes through
 * the instance stored in Awake, so none may run before Awake.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AnalyticsComponent : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; the static methods dereference it, so a call made before Awake throws a
	/// NullReferenceException.
	/// </summary>
	static AnalyticsComponent ins;
	/// <summary>
	/// Kept only so quit and pause notifications can be forwarded; events reach providers through
	/// their own subscriptions, not through this list.
	/// </summary>
	List<IAnalyticsProviderController> providers;

	/// <summary>
	/// Each event starts with an empty handler, so raising it never hits a null delegate even when
	/// no provider has subscribed.
	/// </summary>
	public event EventHandler<StoreVisitEvent> onStoreVisit = (a, b) => { };
	public event EventHandler<AnalyticsEvent> onNewSession = (a, b) => { };
	public event EventHandler<AnalyticsEvent> onNewPlayer = (a, b) => { };
	public event EventHandler<AnalyticsEvent> onDailyActivePlayer = (a, b) => { };


	public event EventHandler<MonetizationEvent> onMonetization = (a, b) => { };

	public event EventHandler<ChallengeCompletedEvent> onChallengeCompleted = (a, b) => { };
	public event EventHandler<ChallengePlayedEvent> onChallengePlayed = (a, b) => { };
	public event EventHandler<InAppPurchaseEvent> onIap = (a, b) => { };
	public event EventHandler<VirtualPurchaseEvent> onVirtualPurchase = (a, b) => { };

	public event EventHandler<CoinsEarnedMilestoneEvent> onCoinsEarnedMilestone = (a, b) => { };
	public event EventHandler<CoinsSpentMilestoneEvent> onCoinsSpentMilestone = (a, b) => { };
	public event EventHandler<ChallengesMilestoneEvent> onChallengeFailMilestone = (a, b) => { };

	/// <summary>
	/// These two are public delegate fields rather than events, so outside code can replace them as
	/// well as add to them, and they are invoked with the event argument alone.
	/// </summary>
	public Action<ChallengesMilestoneEvent> onChallengesCompletedMilestone = a => { };
	public Action<ChallengesMilestoneEvent> onChallengesPlayedMilestone = a => { };

	// Define the cut-outs for the history data dimensions.
	static int[] coinsGroups = new int[] { 0, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000 };
	/// <summary>
	/// GetGroup treats each pair of neighbouring entries as a half-open range, so every table must
	/// stay in ascending order.
	/// </summary>
	static int[] challengeGroups = new int[] { 0, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
	
	/// <summary>
	/// Also used by GetChallengesFailedGroup, so failed counts share these cut-offs.
	/// </summary>
	static int[] challengeCompletedGroups = new int[] { 0, 1, 2, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 70, 100, 120, 150, 175, 200 };
	static int[] sessionsGroups = new int[] { 0, 1, 2, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 100 };
	static int[] coinsEarnedChallenge = new int[] { 0, 50, 100, 200, 500, 1000, 2000, 5000 };
	
	/// <summary>
	/// Providers are created and subscribed before CheckActivity runs, so the daily-active and
	/// session events it may raise reach them. Moving CheckActivity above the Init calls would drop
	/// those events.
	/// </summary>
	void Awake()
	{
		ins = this;
		DontDestroyOnLoad(gameObject);

		providers = new List<IAnalyticsProviderController>();

		var google = gameObject.AddComponent<GoogleAnalyticsController>();
		google.Init(this, "0.8.2", AppSettings.STORE);
		providers.Add(google);

		var flurry = gameObject.AddComponent<FlurryAnalyticsController>();
		flurry.Init(this, "0.8.2");
		providers.Add(flurry);

		var amplitude = gameObject.AddComponent<AmplitudeController>();
		amplitude.Init(this);
		providers.Add(amplitude);

		var mongo = gameObject.AddComponent<MongoAnalytics>();
		mongo.Init(this, "0.8.2", AppSettings.STORE);
		providers.Add(mongo);

		CheckActivity();
		// Unity's Invoke finds the method by its name string, so renaming CheckForNewPlayer
		// without changing this string stops the call with no compile error.
		Invoke("CheckForNewPlayer", .5f);
	}
	
	/// <summary>
	/// For a new player, raises onNewPlayer, then sends each milestone with a zero value to record
	/// a starting point.
	/// </summary>
	void CheckForNewPlayer()
	{
		if (PlayerData.newPlayer)
		{
			Debug.Log("We have a new player. Thanks for playing and reading the log files!");
			var evt = new AnalyticsEvent();

			evt.userId = PlayerData.GetUserID();
			evt.eventDate = GetDate();
			onNewPlayer(this, evt);

			CoinsEarnedMilestone(0, 0);
			ChallengeFailMilestone(0);
			CoinsSpentMilestone(0);
			ChallengesPlayedMilestone(0);
			ChallengesCompletedMilestone(0);
		}
		
	}
	
	/// <summary>
	/// Local time with a 24-hour clock, laid out as year/month/day hours:minutes:seconds.
	/// </summary>
	static string GetDate()
	{
		return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
	}

	void OnApplicationQuit()
	{
		foreach (var provider in providers)
		{
			provider.OnApplicationQuit();
		}
	}

	void OnApplicationPause(bool pause)
	{
		foreach (var provider in providers)
		{
			provider.OnApplicationPause(pause);
		}
	}

	/// <summary>
	/// Counts a new daily active player when the calendar date differs from the last recorded play.
	/// Counts a new session when more than 30 minutes have passed since then. Example: last play at
	/// 10:00, now 10:45, so the gap is 45 minutes and a session is counted.
	/// </summary>
	static void CheckActivity()
	{
		DateTime nowTime = DateTime.Now;
		// lastTimePlayed holds ticks. If it is still 0, lastTime is DateTime.MinValue, so both the
		// daily-active and the session branch fire.
		var lastTime = new DateTime(PlayerData.i.lastTimePlayed);
		var ts = new TimeSpan(nowTime.Ticks - lastTime.Ticks);

		if(lastTime.Date != nowTime.Date)
		{
			// It's a  new day!
			Debug.Log("New DAU!");
			var evt = new AnalyticsEvent();
			evt.userId = PlayerData.GetUserID();
			evt.eventDate = GetDate();
			ins.onDailyActivePlayer(ins, evt);
		}

		if (ts.TotalMinutes > 30)
		{
			// The counter is raised before the event is sent, so handlers that read
			// SESSIONS_PLAYED (as the Flurry handler does) see the new count.
			PlayerData.i.incStat(StatType.SESSIONS_PLAYED, 1);
			var evt = new AnalyticsEvent();
			evt.userId = PlayerData.GetUserID();
			evt.eventDate = GetDate();
			ins.onNewSession(ins, evt);
		}
		// The timestamp is updated on every call, and LogLevel calls this after each level. The
		// 30-minute gap is therefore measured from the last activity. Example: levels ending at
		// 10:00, 10:20 and 10:40 give gaps of 20 minutes, so no new session is counted.
		PlayerData.i.lastTimePlayed = nowTime.Ticks;
	}
	
	public static void CoinsEarnedMilestone(int cash, int unlockedLevels)
	{
		// Stats besides the two set here come from the event class's field initializers, read when
		// the event is constructed.
		var evt = new CoinsEarnedMilestoneEvent();
		evt.totalCoinsEarned = cash;
		evt.totalCoinsSpentGroup = GetCoinsSpentGroup();
		ins.onCoinsEarnedMilestone(ins, evt);
	}

	public static void CoinsSpentMilestone(int cash)
	{
		var evt = new CoinsSpentMilestoneEvent();
		evt.totalCoinsEarnedGroup = GetCoinsEarnedGroup();
		evt.totalCoinsSpent = cash;
		ins.onCoinsSpentMilestone(ins, evt);
	}
	
	public static void ChallengesPlayedMilestone(int played)
	{
		var evt = new ChallengesMilestoneEvent();
		evt.challengesPlayed = played;
		// Goes through the Action field, so only code attached to that delegate receives it.
		ins.onChallengesPlayedMilestone(evt);
	}

	public static void ChallengesCompletedMilestone(int completed)
	{
		var evt = new ChallengesMilestoneEvent();
		evt.challengesCompleted = completed;
		ins.onChallengesCompletedMilestone(evt);
	}

	/// <summary>
	/// Sends a snapshot of the player's progress with the purchase. inChallenge holds the current
	/// challenge id when the loaded scene is "Play", otherwise the literal "Menu".
	/// </summary>
	public static void IAP(string name, int value, string store)
	{
		var evt = new InAppPurchaseEvent();
		evt.userId = PlayerData.GetUserID();
		evt.eventDate = GetDate();
		// Stat values are cast to int, dropping any fraction.
		evt.challengesCompleted = (int) PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue;
		evt.challengesPlayed = (int) PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue;
		evt.sessions = (int)PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue;
		evt.totalCoinsEarned =(int) PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue;
		evt.currentCash = PlayerData.i.currentCash;
		evt.inChallenge = Application.loadedLevelName == "Play" ? GetCurrentChallengeId() : "Menu";

		evt.iapId = name;
		evt.value = value;
		evt.store = store;

		ins.onIap(ins, evt);
	}

	public static void Monetization(string name, int value = 0)
	{
		var evt = new MonetizationEvent();
		evt.userId = PlayerData.GetUserID();
		evt.eventDate = GetDate();

		evt.name = name;
		evt.value = value;

		ins.onMonetization(ins, evt);
	}

	public static void VirtualItemPurchased(StoreItem purchase)
	{
		var evt = new VirtualPurchaseEvent();
		evt.userId = PlayerData.GetUserID();
		evt.eventDate = GetDate();
		evt.challengesCompleted = (int) PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue;
		evt.challengesPlayed = (int)PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue;
		evt.sessions = (int)PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue;
		evt.totalCoinsEarned = (int)PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue;
		evt.currentCash = PlayerData.i.currentCash;
		evt.itemPrice = purchase.data.price;
		evt.inChallenge = Application.loadedLevelName == "Play" ? GetCurrentChallengeId() : "Menu";
		evt.itemId = purchase.data.id;
		// True only when the stored count equals 1, so the caller must already have counted this
		// purchase.
		evt.firstPurchase = PlayerData.i.virtualItemsPurchased == 1;

		ins.onVirtualPurchase(ins, evt);
	}
	
	public static void ChallengeFailMilestone(int nbFailed)
	{
		var evt = new ChallengesMilestoneEvent();
		evt.insuranceUsed = (int)PlayerData.i.GetStat(StatType.INSURANCE_USED).totalValue;
		evt.totalCoinsSpentGroup = GetCoinsSpentGroup();
		evt.challengesFailed = nbFailed;

		ins.onChallengeFailMilestone(ins,evt);
	}
	
	public static void ChallengeCompleted(float gameLength)
	{
		var id = GetCurrentChallengeId();

		var evt = new ChallengeCompletedEvent();
		evt.userId = PlayerData.GetUserID();
		evt.eventDate = GetDate();
		evt.challengeId = id;
		// Assumes the winning play is already counted. Example: completed on the third play,
		// nbTimesPlayed is 3, so 2 failed attempts.
		evt.failedAttemps = GameSetup.chal.mpd.nbTimesPlayed - 1;
		evt.gameLength = (int)gameLength;
		// True only while exactly one session has been counted.
		evt.firstSession = PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue == 1;

		ins.onChallengeCompleted(ins, evt);
	}
	
	public static void LogLevel(bool won)
	{
		// Runs the activity check first, so a level finished after a long idle first counts a new
		// session or day. The values below use currentGameValue, meaning this game only, not
		// lifetime totals.
		CheckActivity();
		var id = GetCurrentChallengeId();
		 
		var evt = new ChallengePlayedEvent();
		evt.userId = PlayerData.GetUserID();
		evt.eventDate = GetDate();

		evt.challengeId = id;
		evt.won = won;
		evt.coinsEarned = (int)PlayerData.i.GetStat(StatType.CASH_EARNED).currentGameValue;
		evt.insuranceUsed = (int)PlayerData.i.GetStat(StatType.INSURANCE_USED).currentGameValue;
		evt.doubleTapUsed = (int)PlayerData.i.GetStat(StatType.DOUBLE_TAP_CAR).currentGameValue;
		
		evt.firstSession = PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue == 1;

		ins.onChallengePlayed(ins, evt);
	}
	
	public static void StoreVisit(bool iapStore)
	{
		var evt = new StoreVisitEvent();
		evt.userId = PlayerData.GetUserID();
		evt.eventDate = GetDate();

		evt.currentCash = PlayerData.i.currentCash;
		evt.challengesCompleted = (int)PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue;
		evt.sessions = (int)PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue;
		evt.totalCoinsEarned = (int)PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue;
		// True only when the visit counter equals 1, so it must be incremented before this call.
		evt.firstVisit = PlayerData.i.GetStat(StatType.STORE_VISIT).totalValue == 1;
		evt.iapList = iapStore;

		ins.onStoreVisit(ins, evt);
	}
	
	/// <summary>
	/// Returns an empty string when no challenge is set. Otherwise it joins the world, the mission
	/// number padded to two digits, the map and the type with dots; mission 7 becomes "07".
	/// </summary>
	static string GetCurrentChallengeId()
	{
		if (GameSetup.chal == null)
		{
			return string.Empty;
		}

		return GameSetup.chal.data.world + "." + GameSetup.chal.GetMissionNumber().ToString("00") + "." + GameSetup.chal.data.map + "." + GameSetup.chal.type;
	}

	public static string GetChallengesCompletedGroup()
	{
		return GetGroup(PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue, challengeCompletedGroups);
	}

	public static string GetChallengesFailedGroup()
	{
		return GetGroup(PlayerData.i.GetStat(StatType.CHALLENGES_FAILED).totalValue, challengeCompletedGroups);
	}

	public static string GetCoinsEarnedGroup()
	{
		return GetGroup(PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue, coinsGroups);
	}
	
	public static string GetCoinsCurrentGroup()
	{
		return GetGroup(PlayerData.i.currentCash, coinsGroups);
	}
	
	public static string GetCoinsSpentGroup()
	{
		return GetGroup(PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue, coinsGroups);
	}

	public static string GetChallengePlayedGroup()
	{
		return GetGroup(PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue, challengeGroups);
	}
	
	public static string GetSessionGroup()
	{
		return GetGroup(PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue, sessionsGroups);
	}

	/// <summary>
	/// Truncates through the int cast: 999.9 becomes 999, which falls in "0-1000".
	/// </summary>
	static string GetGroup(float val, int[] group)
	{
		return GetGroup((int)val, group);
	}

	/// <summary>
	/// Scans the ranges in order and returns the first one with lower &lt;= val &lt; upper. Example
	/// with coinsGroups: 1500 gives "1000-2000", and 1000 gives "1000-2000" because lower bounds
	/// are inclusive. A value of 1000000 or more matches no range and returns "1000000plus".
	/// </summary>
	static string GetGroup(int val, int[] group)
	{
		for (int i = 1; i < group.Length; ++i)
		{
			if (val >= group[i-1] && val < group[i])
			{
				return group[i-1] + "-" + group[i];
			}
		}
		
		return group[group.Length-1] + "plus";
	}
}

/// <summary>
/// The field initializers stamp the user id and time when the event is constructed. The assignments
/// in the static methods set the same kinds of values again.
/// </summary>
public class AnalyticsEvent : EventArgs
{
	public string userId = PlayerData.GetUserID();
	public string eventDate = GetDate();
	
	static string GetDate()
	{
		return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
	}
}

/// <summary>
/// Initializers read PlayerData when the event is created, so PlayerData.i must exist and the
/// numbers are a snapshot taken at that moment.
/// </summary>
public class CoinsEarnedMilestoneEvent : AnalyticsEvent
{
	public int totalCoinsEarned;
	public string totalCoinsSpentGroup;
	public int challengesCompleted = (int) PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue;
	public int challengesPlayed = (int) PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue;
	public int sessions = (int)PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue;
	public int currentCash = PlayerData.i.currentCash;
	public int totalCoinsSpent = (int)PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue;
}

public class CoinsSpentMilestoneEvent : AnalyticsEvent
{
	public string totalCoinsEarnedGroup;
	public int totalCoinsSpent;
	public int challengesCompleted = (int)PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue;
	public int challengesPlayed = (int)PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue;
	public int sessions = (int)PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue;
	public int currentCash = PlayerData.i.currentCash;
}


/// <summary>
/// Fills every field from current stats. Callers then overwrite only what they pass in;
/// ChallengeFailMilestone, for example, replaces challengesFailed with its argument.
/// </summary>
public class ChallengesMilestoneEvent : AnalyticsEvent
{
	public int challengesCompleted = (int)PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue;
	public int challengesPlayed = (int) PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue;
	public int sessions = (int)PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue;
	public int totalCoinsEarned = (int)PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue;
	public int currentCash = PlayerData.i.currentCash;
	public int totalCoinsSpent = (int)PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue;
	/// <summary>
	/// Calls back into AnalyticsComponent's static grouping while the event is being constructed.
	/// </summary>
	public string totalCoinsSpentGroup = AnalyticsComponent.GetCoinsSpentGroup();
	public int insuranceUsed = (int)PlayerData.i.GetStat(StatType.INSURANCE_USED).totalValue;
	public int challengesFailed = (int)PlayerData.i.GetStat(StatType.CHALLENGES_FAILED).totalValue;
}


public class MonetizationEvent : AnalyticsEvent
{
	public string name;
	public int value;
}

/// <summary>
/// Fields in these payload classes stay at zero, false or null unless the raising method assigns
/// them.
/// </summary>
public class StoreVisitEvent : AnalyticsEvent
{
	public int challengesCompleted;
	public int sessions;
	public int totalCoinsEarned;
	public int currentCash;
	public bool firstVisit;
	public bool iapList;
}

public class InAppPurchaseEvent : AnalyticsEvent
{
	public int challengesCompleted;
	public int challengesPlayed;
	public int sessions;
	public int totalCoinsEarned;
	public int currentCash;

	public string inChallenge;

	public string iapId;
	public int value;
	public string store;
}

public class VirtualPurchaseEvent : AnalyticsEvent
{
	public int challengesCompleted;
	public int challengesPlayed;
	public int sessions;
	public int totalCoinsEarned;
	public int currentCash;
	
	public string inChallenge;
	
	public int itemPrice;
	public string itemId;
	public bool firstPurchase;
}

public class ChallengeCompletedEvent : AnalyticsEvent
{
	public string challengeId;
	public int sessions;
	public int failedAttemps;
	public int gameLength;
	public bool firstSession;
}


public class ChallengePlayedEvent : AnalyticsEvent
{
	public string challengeId;
	public bool won;
	public int insuranceUsed;
	public int doubleTapUsed;
	public int coinsEarned;
	public bool firstSession;
}
