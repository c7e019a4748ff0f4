/*
 * Forwards each gameplay and store event from an AnalyticsComponent to a MongoRestConnector, as
 * one named document whose fields are copied from the event. Init adds the connector to this same
 * GameObject and picks its collection. It then sets the China flag, version and platform, calls
 * the connector's Init, and only then subscribes the handlers. Each handler builds a new
 * dictionary keyed by short names such as completed, played and sessions. The connector adds its
 * stamp fields to that dictionary and queues it as JSON for upload.
 */
using UnityEngine;
using System.Collections.Generic;

public class MongoAnalytics : MonoBehaviour, IAnalyticsProviderController
{
	private MongoRestConnector connector;
	
	public MongoAnalytics()
	{
	}
	
	/// <summary>
	/// Because the connector lives on this GameObject, a connector Init that finds an earlier
	/// instance destroys this GameObject, and this controller goes with it.
	/// </summary>
	public void Init(AnalyticsComponent boss, string version, string platform)
	{
		connector = gameObject.AddComponent<MongoRestConnector>();
		connector.rememberPlayerBetweenSessions = true;

		// Debug builds and testing runs write to ev_test instead of ev, which keeps test events
		// out of the release collection.
		if (UnityEngine.Debug.isDebugBuild || AppSettings.TESTING)
		{
			connector.mongoDbCollection = "ev_test";
		}
		else
		{
			connector.mongoDbCollection = "ev";
		}

		// Only a device whose system language reports Chinese sets the flag. The flag makes the
		// connector stamp payloads with CN instead of a dash.
		if (Application.systemLanguage == SystemLanguage.Chinese)
			connector.china = true;

		connector.version = version;
		connector.platform = platform;
		// Version and platform have to be assigned before this call, because the connector's Init
		// stops early when either one is empty.
		connector.Init();
		
		
		RegisterForEvents(boss);
	}
	
	public void OnApplicationQuit()
	{
	}
	
	public void OnApplicationPause(bool didPause)
	{
	}
	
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
		// The connector modifies this dictionary. Because no version key is given here, it adds
		// version, type, pf and c.
		connector.logEvent("monetization", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
			{"name", e.name},
			{"value", e.value},
		});
	}

	void OnCoinsEarnedMilestone(object sender, CoinsEarnedMilestoneEvent e)
	{
		// The earned, spent and fail milestone documents all use the same eight keys, so the three
		// kinds can be read the same way.
		connector.logEvent("milestone_earned", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
			{"completed", e.challengesCompleted},
			{"played", e.challengesPlayed},
			{"sessions", e.sessions},
			{"coinsEarned", e.totalCoinsEarned},
			{"currentCoins", e.currentCash},
			{"coinsSpent", e.totalCoinsSpent},
		});
	}

	void OnCoinsSpentMilestone(object sender, CoinsSpentMilestoneEvent e)
	{
		connector.logEvent("milestone_spent", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
			{"completed", e.challengesCompleted},
			{"played", e.challengesPlayed},
			{"sessions", e.sessions},
			{"coinsEarned", e.totalCoinsEarnedGroup},
			{"currentCoins", e.currentCash},
			{"coinsSpent", e.totalCoinsSpent},
		});
	}

	void OnChallengeFailMilestone(object sender, ChallengesMilestoneEvent e)
	{
		connector.logEvent("milestone_fails", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
			{"completed", e.challengesCompleted},
			{"played", e.challengesPlayed},
			{"sessions", e.sessions},
			{"coinsEarned", e.totalCoinsEarned},
			{"currentCoins", e.currentCash},
			{"coinsSpent", e.totalCoinsSpent},
		});
	}

	void OnDailyActivePlayer(object sender, AnalyticsEvent e)
	{
	}

	void OnVirtualPurchase(object sender, VirtualPurchaseEvent e)
	{
		// A purchase carries the player's running totals followed by the item fields. Whether the
		// purchase happened inside a challenge is stored under the key in.
		connector.logEvent("purchase", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
			{"completed", e.challengesCompleted},
			{"played", e.challengesPlayed},
			{"sessions", e.sessions},
			{"coinsEarned", e.totalCoinsEarned},
			{"currentCoins", e.currentCash},

			{"itemPrice", e.itemPrice},
			{"in", e.inChallenge},
			{"itemId", e.itemId},
		});
	}

	void OnNewSession(object sender, AnalyticsEvent e)
	{
		connector.logEvent("session", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
		});
	}

	void OnIAP(object sender, InAppPurchaseEvent e)
	{
		// Besides the shared totals, an IAP document records the product id, its value, the store,
		// and whether a challenge was in progress.
		connector.logEvent("iap", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
			{"completed", e.challengesCompleted},
			{"played", e.challengesPlayed},
			{"sessions", e.sessions},
			{"coinsEarned", e.totalCoinsEarned},
			{"currentCoins", e.currentCash},

			{"inChallenge", e.inChallenge},
			{"iapId", e.iapId},
			{"value", e.value},
			{"store", e.store},
		});
	}

	
	void OnChallengeCompleted(object sender, ChallengeCompletedEvent e)
	{
		connector.logEvent("challenge_completed", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
			{"challengeId", e.challengeId},
			{"sessions", e.sessions},
			{"failed", e.failedAttemps},
			{"gameLength", e.gameLength},
		});
	}
	
	void OnChallengePlayed(object sender, ChallengePlayedEvent e)
	{
		connector.logEvent("challenge_played", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
			{"challengeId", e.challengeId},
			{"won", e.won},
			{"coinsEarned", e.coinsEarned},
			{"insurance", e.insuranceUsed},
			{"doubleTap", e.doubleTapUsed},
		});
	}
	
	
	private void OnStoreVisit(object o, StoreVisitEvent e)
	{	
		connector.logEvent("store_visit", new Dictionary<string, object>() {
			{"userId", e.userId},
			{"eventDate", e.eventDate},
			{"challengesCompleted", e.challengesCompleted},
			{"sessions", e.sessions},
			{"totalCoinsEarned", e.totalCoinsEarned},
			{"currentCash", e.currentCash},
		});
	}
	
	private void OnNewPlayer(object o, AnalyticsEvent e)
	{
		// A new-player document holds only the user id and date, plus the fields the connector
		// appends.
		connector.logEvent("new_player", new Dictionary<string, object>() {{"userId", e.userId}, {"eventDate", e.eventDate},
		});
	}
}
