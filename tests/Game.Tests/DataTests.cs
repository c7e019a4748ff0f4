/*
 * These tests start the game through Launcher on a new free port and this test's own data folder.
 * Relaunch quits, which saves, then restores static state and may rewrite InitialData before
 * starting again, so a second run sees only what was saved to disk. AssertHoldsBundledData checks
 * each master against the ids parsed from the bundled JSON. The last two tests skip start-up and
 * drive ChallengeMaster directly.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Start-up's DataInit step: the bundled data on a first run, the saved progress on the next, and the
// rules the masters load by.
public class DataTests : GameTest
{
	void Launch()
	{
		Launcher.Launch(dataPath, Launcher.FreePort());
	}

	/// <summary>
	/// 'bundle' runs after static state is restored and before the launch, so its changes to
	/// InitialData reach only the new run.
	/// </summary>
	void Relaunch(Action bundle = null)
	{
		Launcher.Relaunch(dataPath, Launcher.FreePort(), bundle);
	}

	static void AssertHoldsBundledData()
	{
		// Both sides are sorted with the same comparer, so load order does not matter, but a
		// missing or duplicated id fails the element-by-element match.
		Assert.Equal(Ids(InitialData.challengeData, "challengeId"), ChallengeMaster.allChallenges.Select(c => c.data.id).OrderBy(s => s));
		Assert.Equal(Ids(InitialData.itemData, "itemId"), ItemMaster.dicUnlockables.Keys.OrderBy(s => s));
		Assert.Equal(Ids(InitialData.storeItemData, "storeItemId"), StoreItemMaster.allStoreItems.Keys.OrderBy(s => s));
		Assert.Equal(Ids(InitialData.iapData, "iapItemId"), IAPItemMaster.iapItems.Select(p => p.id).OrderBy(s => s));
		// Each bundled car row's prefab must equal the prefab of the car data that its type string
		// resolves to.
		foreach (Hashtable h in InitialData.ItemListFromJSON(InitialData.carData))
			Assert.Equal((string)h["prefab"], CarDataMaster.GetCarData(CarDataMaster.CarTypeFromString((string)h["type"])).prefabName);
	}

	static string[] Ids(string json, string key)
	{
		return InitialData.ItemListFromJSON(json).Cast<Hashtable>().Select(h => (string)h[key]).OrderBy(s => s).ToArray();
	}

	[Fact]
	public void AFirstRunLoadsTheBundledDataAndTheNextFindsTheSavedProgress()
	{
		Launch();
		AssertHoldsBundledData();
		// Starting values are taken first, so the checks after the relaunch test the changes and
		// not fixed amounts.
		int cash = PlayerData.i.currentCash;
		int insurance = ItemMaster.GetItemById("insurance-certificate").pd.quantity;
		PlayerData.i.AddCash(700);
		PlayerData.i.incStat(StatType.CARS_EXPLODED, 5);
		ItemMaster.GetItemById("insurance-certificate").pd.Add(2);
		Challenge a1 = ChallengeMaster.GetChallengeById("a1");
		a1.mpd.bestScore = 42;
		a1.mpd.starsEarned = 2;

		Relaunch();
		AssertHoldsBundledData();
		Assert.Equal(cash + 700, PlayerData.i.currentCash);
		// A fresh folder starts this stat at zero, so the saved total is exactly the 5 added.
		Assert.Equal(5, PlayerData.i.GetStat(StatType.CARS_EXPLODED).totalValue);
		Assert.Equal(insurance + 2, ItemMaster.GetItemById("insurance-certificate").pd.quantity);
		// The relaunch rebuilt the masters, so the earlier reference belongs to the previous run
		// and is fetched again.
		a1 = ChallengeMaster.GetChallengeById("a1");
		Assert.Equal(42, a1.mpd.bestScore);
		Assert.Equal(2, a1.mpd.starsEarned);
	}

	// The bundled challenges with one more, "a19", after a1.
	static void BundleANewChallenge()
	{
		string json = InitialData.challengeData;
		// Copies the a1 row up to its first '}', renames it a19 with order 18, and inserts it with
		// a comma before a1.
		int a1 = json.IndexOf("{\"challengeId\":\"a1\"");
		string row = json.Substring(a1, json.IndexOf('}', a1) + 1 - a1);
		InitialData.challengeData = json.Insert(a1, row.Replace("\"a1\"", "\"a19\"").Replace("\"order\":0,", "\"order\":18,") + ",");
	}

	[Fact]
	public void OnlyANewerBundledDataVersionReloadsTheMasters()
	{
		Launch();
		ChallengeMaster.GetChallengeById("a1").mpd.starsEarned = 1;

		// New bundled data under the same version: the saved lists stay.
		Relaunch(BundleANewChallenge);
		// The version is unchanged, so the saved list, which has no a19, is loaded.
		Assert.Null(ChallengeMaster.GetChallengeById("a19"));

		// A newer version: the masters reload the bundled data, and the progress stays.
		Relaunch(() => { BundleANewChallenge(); InitialData.dataVersion++; });
		Assert.NotNull(ChallengeMaster.GetChallengeById("a19"));
		Assert.Equal(1, ChallengeMaster.GetChallengeById("a1").mpd.starsEarned);

		// The saved version is raised, so the next launch loads the saved lists again.
		Relaunch(() => InitialData.dataVersion++);
		Assert.NotNull(ChallengeMaster.GetChallengeById("a19"));
	}

	[Fact]
	public void EachWorldOpensItsFirstChallengeAndAStarOpensTheNext()
	{
		ChallengeMaster.Init(false);
		Assert.True(ChallengeMaster.GetChallengeById("a1").IsUnlocked());
		Assert.True(ChallengeMaster.GetChallengeById("b1").IsUnlocked());
		Assert.False(ChallengeMaster.GetChallengeById("a2").IsUnlocked());

		// The pass runs again on every update of the list.
		ChallengeMaster.GetChallengeById("a1").mpd.starsEarned = 1;
		// Feeding the bundled rows again reruns the unlock pass, now with a1 at one star.
		ChallengeMaster.UpdateFromJSON(InitialData.ItemListFromJSON(InitialData.challengeData));
		Assert.True(ChallengeMaster.GetChallengeById("a2").IsUnlocked());
		Assert.False(ChallengeMaster.GetChallengeById("a3").IsUnlocked());
		Assert.False(ChallengeMaster.GetChallengeById("b2").IsUnlocked());
	}

	static Hashtable Row(string id, string map, string mode)
	{
		return new Hashtable { { "challengeId", id }, { "world", 0 }, { "order", 0 }, { "map", map }, { "mode", mode } };
	}

	[Fact]
	public void ChallengeRowsNameTheirMapAndModeByPrefix()
	{
		ChallengeMaster.Init(false);
		string[] maps = { "Downtown", "Freeway", "Interchange", "Mainstreet", "NewYork", "Rio", "River", "Roundabout", "SanFrancisco", "" };
		string[] modes = { "save", "survival", "crash", "bomb", "" };
		ChallengeType[] types = { ChallengeType.Save, ChallengeType.Survival, ChallengeType.Crash, ChallengeType.Assassin, ChallengeType.Save };
		var rows = new ArrayList();
		// Modes cycle by i % 5: c4 and c9 get the empty mode, which expects Save.
		for (int i = 0; i < maps.Length; i++) rows.Add(Row("c" + i, maps[i], modes[i % modes.Length]));
		ChallengeMaster.UpdateFromJSON(rows);
		for (int i = 0; i < maps.Length; i++)
		{
			ChallengeData c = ChallengeMaster.GetChallengeById("c" + i).data;
			// The first nine map names match Level values 0 to 8 in order, and an empty map falls
			// back to Downtown.
			Assert.Equal(i < 9 ? (LevelData.Level)i : LevelData.Level.Downtown, c.map);
			Assert.Equal(types[i % modes.Length], c.type);
		}

		// An unknown map name or mode makes UpdateFromJSON throw UnityException.
		Assert.Throws<UnityException>(() => ChallengeMaster.UpdateFromJSON(new ArrayList { Row("x", "Paris", "save") }));
		Assert.Throws<UnityException>(() => ChallengeMaster.UpdateFromJSON(new ArrayList { Row("x", "Rio", "swim") }));
	}
}
