/*
 * Turns gameplay and store events raised by an AnalyticsComponent into page views and events on a
 * Google tracker component. Init adds the tracker to this GameObject and configures it. It then
 * initializes the tracker, and only after that subscribes the handlers, so every handler finds ga
 * ready. Each handler builds a slash-separated path from one of three sources: the event's fields,
 * PlayerData stat totals padded to three digits, or the grouped values returned by
 * AnalyticsComponent's static helpers. The tracker is the only state the handlers share.
 */
using UnityEngine;

public class GoogleAnalyticsController : MonoBehaviour, IAnalyticsProviderController
{
	private Google ga;
	
	public GoogleAnalyticsController()
	{
	}
	
	/// <summary>
	/// The platform string becomes the tracker's domain. Domain, version and tracking code are all
	/// assigned before ga.Init, which is the last configuration step before the handlers are
	/// subscribed.
	/// </summary>
	public void Init(AnalyticsComponent boss, string version, string platform)
	{
		ga = gameObject.AddComponent(typeof(Google)) as Google;
		ga.rememberPlayerBetweenSessions = true;
		ga.domain = platform;
		ga.version = version;
		
		// Debug builds and testing runs report to the test tracking code, which keeps their
		// traffic apart from release data.
		if (UnityEngine.Debug.isDebugBuild || AppSettings.TESTING)
		{
			ga.trackingCode = "YOUR_TEST_TRACKING_CODE";
		}
		else
		{
			ga.trackingCode = "YOUR_TRACKING_CODE";
		}

		ga.debug = false;
		ga.Init();
		// Subscribing last means no event can reach a handler before the tracker is initialized.
		RegisterForEvents(boss);
	}
	
	public void OnApplicationQuit()
	{
	}
	
	public void OnApplicationPause(bool didPause)
	{
	}
	
	/// <summary>
	/// Each += adds one more handler, so calling this again with the same AnalyticsComponent would
	/// report every event twice.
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
		boss.onMonetization += OnMonetization;
	}

	void OnMonetization(object sender, MonetizationEvent e)
	{
		ga.logPageView("monetization/" + e.name);
		// The numeric value is passed as a string in both of the last two arguments.
		ga.logEvent("Monetization", e.name, e.value.ToString(), e.value.ToString());
	}

	void OnCoinsEarnedMilestone(object sender, CoinsEarnedMilestoneEvent e)
	{
		ga.logPageView("milestone/coins/earned/" + e.totalCoinsEarned);
	}

	void OnCoinsSpentMilestone(object sender, CoinsSpentMilestoneEvent e)
	{
		ga.logPageView("milestone/coins/spent/" + e.totalCoinsSpent);
	}

	void OnChallengeFailMilestone(object sender, ChallengesMilestoneEvent e)
	{
	}

	void OnDailyActivePlayer(object sender, AnalyticsEvent e)
	{
		ga.logPageView("dailyActivePlayer/");
	}

	void OnVirtualPurchase(object sender, VirtualPurchaseEvent e)
	{
		// A first purchase also logs its own page view and six events under the firstPurchase
		// category, one per attribute. The ordinary purchase page view below is logged in every
		// case.
		if (e.firstPurchase)
		{
			ga.logPageView("firstPurchase/item/" + e.itemId);
			ga.logEvent("firstPurchase", "First_Purchase", "In_Challenge", e.inChallenge, 1);
			ga.logEvent("firstPurchase", "First_Purchase", "Item", e.itemId, 1);
			ga.logEvent("firstPurchase", "First_Purchase", "Challenges_Completed", AnalyticsComponent.GetChallengesCompletedGroup(), 1);
			ga.logEvent("firstPurchase", "First_Purchase", "Item_Price", e.itemPrice.ToString(), 1);
			ga.logEvent("firstPurchase", "First_Purchase", "Coins_Earned_Total", AnalyticsComponent.GetCoinsEarnedGroup(), 1);
			ga.logEvent("firstPurchase", "First_Purchase", "Challenges_Played", AnalyticsComponent.GetChallengePlayedGroup(), 1);
		}

		ga.logPageView("purchase/item/" + e.itemId);
	}

	void OnNewSession(object sender, AnalyticsEvent e)
	{
		ga.logPageView("session/");
		// The count is zero-padded to three digits: 7 gives players/playedXSessions/007 and 1234
		// stays 1234, so up to 999 the paths sort in the same order as the numbers.
		ga.logPageView("players/playedXSessions/" + PlayerData.i.GetStat(StatType.SESSIONS_PLAYED).totalValue.ToString("000"));
		ga.logPageView("players/grouped/playedXSessions/" + AnalyticsComponent.GetSessionGroup());
	}

	void OnIAP(object sender, InAppPurchaseEvent e)
	{
		ga.logPageView("iap/item/" + e.iapId);
	}

	
	void OnChallengeCompleted(object sender, ChallengeCompletedEvent e)
	{
		string eventStr = "challenge/completed/";
		ga.logPageView(eventStr + e.challengeId);
		
		ga.logPageView("players/completedXChallenges/" + PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue.ToString("000"));
		ga.logPageView("players/grouped/completedXChallenges/" + AnalyticsComponent.GetChallengesCompletedGroup());
		
		if (e.firstSession)
		{
			eventStr = "firstSession/challenge/completed/";
			ga.logPageView(eventStr + e.challengeId);
			ga.logPageView("firstSession/players/completedXChallenges/" + PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue.ToString("000"));
		}
	}
	
	void OnChallengePlayed(object sender, ChallengePlayedEvent e)
	{
		ga.logPageView("players/playedXChallenges/" + PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue.ToString("000"));
		ga.logPageView("players/grouped/playedXChallenges/" + AnalyticsComponent.GetChallengePlayedGroup());
		
		if (e.firstSession)
		{
			ga.logPageView("firstSession/players/playedXChallenges/" + PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue.ToString("000"));
		}
		
		// Won and lost plays share one path shape; for example, challenge 12 won yields
		// challenge/result/12/cleared.
		ga.logPageView("challenge/result/" + e.challengeId + "/" + (e.won ? "cleared" : "failed"));
		
		if (!e.won && e.firstSession)
		{
			ga.logPageView("firstSession/failedXChallenges/" + PlayerData.i.GetStat(StatType.CHALLENGES_FAILED).totalValue.ToString("000"));
		}
	}
	
	
	private void OnStoreVisit(object o, StoreVisitEvent e)
	{
		// Only a player's first store visit is reported; later visits produce nothing here.
		if (e.firstVisit)
		{
			ga.logPageView("/store/firstVisit/cash/" + AnalyticsComponent.GetCoinsEarnedGroup());
			ga.logPageView("/store/firstVisit/completed/" + AnalyticsComponent.GetChallengesCompletedGroup());
		}
	}
	
	private void OnNewPlayer(object o, AnalyticsEvent e)
	{
		ga.logPageView("newPlayer/");
	}
}
