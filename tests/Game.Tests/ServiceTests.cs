using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's services on this machine: the data download and the analytics events against the
// server replacement on loopback, and in-app purchases on the billing stand-in.
public class ServiceTests : GameTest
{
	readonly int port = Launcher.FreePort();
	readonly string serverData, events;

	public ServiceTests()
	{
		serverData = Path.Combine(dataPath, "server");
		events = Path.Combine(serverData, "events.txt");
		Directory.CreateDirectory(serverData);
	}

	const string A1 = "\"challengeId\":\"a1\",\"world\":0,\"order\":0,\"map\":\"Downtown\",\"mode\":\"save\",\"g1\":";

	[Fact]
	public void StartUpAppliesNewerServerDataAndFinishesWithoutAServer()
	{
		File.WriteAllText(Path.Combine(serverData, ServerDataManager.FILE_NAME), "{\"version\":5,"
			+ "\"challenges\":" + InitialData.challengeData.Replace(A1 + "10,", A1 + "11,") + ","
			+ "\"globals\":[{\"name\":\"coinsForVideo\",\"value\":1234}]}");
		using (Server.Start(port, serverData, events))
			Launcher.Launch(dataPath, port);
		Assert.Equal(11, ChallengeMaster.GetChallengeById("a1").data.goals[0]);
		Assert.Equal(1234, Globals.Data.coinsForVideo);
		Assert.Equal(5, Globals.Data.serverDataVersion);

		// The server is gone: start-up still reaches the menu, with the data the last download saved.
		Launcher.Relaunch(dataPath, port);
		Assert.Equal(11, ChallengeMaster.GetChallengeById("a1").data.goals[0]);
		Assert.Equal(1234, Globals.Data.coinsForVideo);
	}

	[Fact]
	public void AGameEventReachesTheEventStore()
	{
		using (Server.Start(port, serverData, events))
		{
			Launcher.Launch(dataPath, port);
			AnalyticsComponent.StoreVisit(true);
			for (int i = 0; i < 100 && !(File.Exists(events) && File.ReadAllText(events).Contains("store_visit")); i++)
			{
				Thread.Sleep(20);
				Host.Frame();
			}
		}
		string line = Array.Find(File.Exists(events) ? File.ReadAllLines(events) : new string[0], l => l.Contains("\"type\":\"store_visit\""));
		Assert.NotNull(line);
		Assert.Contains("\"userId\":\"" + PlayerData.GetUserID() + "\"", line);
	}

	// What the analytics and ad stand-ins print while the action runs.
	static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try { action(); }
		finally { Console.SetOut(console); }
		return printed.ToString();
	}

	[Fact]
	public void ALostChallengeIsCountedUnderTheFirstSessionOnlyInIt()
	{
		Launcher.Launch(dataPath, port);
		Assert.Contains("page firstSession/failedXChallenges/", Printed(() => AnalyticsComponent.LogLevel(false)));

		// The player comes back an hour later, which starts a second session, and loses again.
		PlayerData.i.lastTimePlayed = DateTime.Now.AddHours(-1).Ticks;
		string printed = Printed(() => AnalyticsComponent.LogLevel(false));
		Assert.Contains("page players/grouped/playedXSessions/2-5", printed);
		Assert.Contains("page challenge/result/", printed);
		Assert.DoesNotContain("firstSession/", printed);
	}

	// An interstitial network alone: the ad controller is ready but has no video to offer, and a
	// request for one is answered all the same.
	[Fact]
	public void WithoutAVideoNetworkNoVideoIsOfferedAndARequestIsAnswered()
	{
		GameObject ads = new GameObject("ads");
		ads.AddComponent<RevMobController>();
		ads.AddComponent<AdController>();
		Host.Frame();
		Assert.True(AdController.IsReady());
		Assert.False(AdController.IsVideoAdAvailable());
		AdCompletionCode? code = null;
		AdController.ShowVideoAd(c => code = c);
		Assert.Equal(AdCompletionCode.NOTHING_TO_SHOW, code);
	}

	// A purchase through the program's store controller; the billing stand-in answers on a later frame.
	static string Buy(IAPItem iap)
	{
		string outcome = null;
		GameStore_Controller.ins.PurchaseStoreIAP(iap, i => outcome = "paid", (i, reason, message) => outcome = reason.ToString());
		for (int i = 0; i < 10 && outcome == null; i++) Host.Frame();
		return outcome;
	}

	[Fact]
	public void APurchaseNeedsPaymentAndANonConsumableIsBoughtOnce()
	{
		Launcher.Launch(dataPath, port);
		Assert.True(GameStore_Controller.ins.IsReady());
		IAPItem iap = IAPItemMaster.GetStoreItemById("late-insurance");
		// The catalogue sells no non-consumable; this one becomes one.
		iap.data.consumable = false;
		Item certificate = ItemMaster.GetItemById("insurance-certificate");
		int before = certificate.pd.quantity;

		Assert.Equal("SDK_FAILED", Buy(iap));
		Assert.Equal(before, certificate.pd.quantity);

		GoogleIAB.TestPays = true;
		Assert.Equal("paid", Buy(iap));
		Assert.Equal(before + 1, certificate.pd.quantity);
		Assert.Equal("ALREADY_OWNED", Buy(iap));
		Assert.Equal(before + 1, certificate.pd.quantity);
	}
}
