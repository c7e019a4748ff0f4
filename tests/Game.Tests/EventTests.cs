using System.Collections.Generic;
using UnityEngine;
using Xunit;

// What a round meets besides the cars it injects: the scene events of the challenge's data with
// their messages, boosts, the bonus bar and what a full bar brings, coins, the two combos and
// insurance, through the program's own scenes.
public class EventTests : RoundTest
{
	// Each event as a challenge's data has it, due at once: its message for 3 s (none for the time
	// extension), then its vehicles.
	[Theory]
	[InlineData("a9", "tram", "Tram Incoming!", CarType.Tram, 1)]
	[InlineData("a5", "bulldozer", "Bulldozer Alert", CarType.Bulldozer, 1)]
	[InlineData("a12", "convoy 2", "Military Convoy", CarType.Tank, 2)]
	[InlineData("a2", "wave 3", "Incoming Wave", CarType.Blue | CarType.Moto | CarType.Bus, 3)]
	[InlineData("a11", "time", null, CarType.TimeExtension, 1)]
	public void AnEventShowsItsMessageAndBringsItsVehicles(string id, string ev, string message, CarType type, int n)
	{
		Play(id, d => { Assert.Contains(ev.Split(' ')[0], d.events); NoTraffic(d); d.events = "0|" + ev; });
		Host.Run(0.5f);
		Assert.Equal(message, GameObject.Find("event text") != null ? Label("event text") : null);
		int most = 0;
		Assert.True(Until(() => (most = Mathf.Max(most, type == CarType.Tram ? Tram.onTheRoad : Count(type))) == n, 5));
		Assert.Null(GameObject.Find("event text"));
	}

	// A wave in an Assassin round adds its cars and ends (4d #41), not one car a frame until the end.
	[Fact]
	public void AnAssassinWaveAddsItsCarsAndEnds()
	{
		Play("a8", d => { NoTraffic(d); d.events = "0|wave 3"; });
		Host.Run(6);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Car").Length);
	}

	// A tram that leaves the map is counted out as it was counted in (4d #42): traffic stays at its
	// number.
	[Fact]
	public void ATramLeavesTheTrafficAtItsNumber()
	{
		Play("b3", d => { NoTraffic(d); d.carOnRoadInitial = d.carOnRoadMax = 1; d.multiCarInjectionChance = 0; d.events = "0|tram"; });
		Assert.True(Until(() => Tram.onTheRoad == 1, 5));
		int most = 0;
		Until(() => { most = Mathf.Max(most, Count((CarType)~0 & ~CarType.Bank)); return false; }, 25);
		Assert.Equal(0, Tram.onTheRoad);
		Assert.Equal(1, most);
	}

	static int Count(CarType types)
	{
		int n = 0;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Car"))
			if ((go.GetComponent<Car>().type & types) != 0 && !go.GetComponent<Car>().crashed) n++;
		return n;
	}

	// The boost button shows for an owned boost; its tap spends one and shrinks the Save cars, those
	// on the road and those to come, then the button leaves.
	[Fact]
	public void ASaveBoostShrinksTheCars()
	{
		Item boost = null;
		Play("a1", d => { NoTraffic(d); boost = ItemMaster.GetItemById("boost-save"); boost.Unlock(); });
		Car car = Inject(CarType.Blue, 1);
		Vector3 size = car.transform.localScale;
		Assert.NotNull(GameObject.Find("boost"));
		Click("boost");
		Assert.Equal(0, boost.pd.quantity);
		Assert.Equal(size * PowerData.boostSave, car.transform.localScale);
		Assert.Equal(size * PowerData.boostSave, Inject(CarType.Blue, 3).transform.localScale);
		Host.Run(2);
		Assert.Null(GameObject.Find("boost"));
	}

	[Theory]
	[InlineData("a3", "boost-timer")]
	[InlineData("a4", "boost-explosives")]
	[InlineData("a8", "boost-slow-target")]
	public void ABoostSpendsOneItemAndAppliesItsModesEffect(string id, string boostId)
	{
		Item boost = null;
		Play(id, d => { NoTraffic(d); boost = ItemMaster.GetItemById(boostId); boost.Unlock(); boost.pd.Add(1); });
		Assert.True(Game.InjectCar(GameSetup.chal.data.carType == CarType.None ? CarType.Blue : GameSetup.chal.data.carType, null));
		Car target = (Car)CarFactory.lastInjection;
		Click("boost");
		Assert.Equal(1, boost.pd.quantity);
		Assert.True(Globals.boostActivated);
		if (id == "a3") Assert.Equal(PowerData.boostTimer, Game.timerMultiplier);
		if (id == "a4") Assert.True(Globals.IsBoostActive(BoostType.Crash));
		if (id == "a8") Assert.Equal(PowerData.boostSlowTarget, target.speedMultiplier);
	}

	// Double taps on n fresh cars in one frame: exploded (Crash, Assassin) or beamed up (Save).
	static void DoubleTap(int n)
	{
		ItemMaster.GetItemById("double-tap").pd.Add(n);
		var cars = new List<Car>();
		for (int i = 0; i < n; i++) cars.Add(Inject(CarType.Blue, i * 2 + 1));
		Host.Run(0.3f);
		foreach (Car c in cars) c.DoubleTap();
	}

	// A full bar in Crash brings the Demon and its time; the bonus coins stream in.
	[Fact]
	public void AFullBonusBarInCrashAddsTimeAndBringsTheDemon()
	{
		Play("a4", d => { NoTraffic(d); d.props = null; d.time = 60; d.bonusTarget = 1; d.bonusValue = 5; });
		Assert.NotNull(GameObject.Find("bar itself"));
		DoubleTap(1);
		Assert.True(Until(() => Count(CarType.Demon) == 1, 3));
		Assert.StartsWith("1:0", Label("label timer"));
		Assert.True(Until(() => Stat(StatType.CASH_EARNED) == Globals.Data.moneyPerExplosion_Normal + Globals.Data.moneyPerBonus, 8));
	}

	[Fact]
	public void TheBonusTargetIsRaisedAfterEachFill()
	{
		Play("a1", d => { NoTraffic(d); d.bonusTarget = 2; d.bonusIncrement = 1; });
		UISlider bar = GameObject.Find("bar itself").GetComponent<UISlider>();
		DoubleTap(1);
		Host.Run(2);
		Assert.Equal(0.5f, bar.sliderValue, 2);
		DoubleTap(1);
		Assert.True(Until(() => Count(CarType.Angel) == 1, 3));
		DoubleTap(1);
		Host.Run(2);
		Assert.Equal(1 / 3f, bar.sliderValue, 2);
	}

	// A saved car streams its coins to the cash display; each lands and pays; with the double-coins
	// item each pays twice.
	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 2)]
	public void ASavedCarsCoinsFlyToTheCashAndPay(bool doubleCoins, int each)
	{
		Play("a1", d => { NoTraffic(d); if (doubleCoins) ItemMaster.COIN_DUPLICATOR.pd.Add(1); });
		int cash = PlayerData.i.currentCash;
		Car car = Inject(CarType.Blue, 1);
		Assert.True(Until(() => Stat(StatType.CAR_SAVED) == 1, 10));
		Host.Run(0.3f);
		CoinPickup coin = Object.FindObjectOfType(typeof(CoinPickup)) as CoinPickup;
		Assert.NotNull(coin);
		Host.Run(3);
		int paid = Globals.Data.moneyPerSave * each;
		Assert.Equal(cash + paid, PlayerData.i.currentCash);
		Assert.Equal(paid.ToString(), Label("label cash"));
	}

	// Three saves (or explosions) close together make a combo that pops its count and pays per level
	// once it lapses; two pay only their coins.
	[Theory]
	[InlineData("a1", "saving streak", 3)]
	[InlineData("a1", "saving streak", 2)]
	[InlineData("a4", "chain reaction", 3)]
	public void ACombosPaysOnlyOnceItReachesItsMinimumCount(string id, string combo, int n)
	{
		Play(id, d => { NoTraffic(d); d.props = null; d.bonusTarget = 1000; });
		DoubleTap(n);
		Assert.Equal(n >= 3, Until(() => GameObject.Find(combo + "/sprite") != null, 1.5f));
		Host.Run(8);
		bool save = combo == "saving streak";
		int each = save ? Globals.Data.moneyPerSave : Globals.Data.moneyPerExplosion_Normal;
		int level = save ? Globals.Data.moneyPerSavingStreakLevel : Globals.Data.moneyPerChainReactionLevel;
		Assert.Equal(n * each + (n >= 3 ? n * level : 0), Stat(StatType.CASH_EARNED));
	}

	// Crash time out with a certificate: yes spends it and gives the extra seconds.
	[Fact]
	public void CrashInsuranceGivesExtraTime()
	{
		Item insurance = null;
		Play("a4", d => { NoTraffic(d); d.time = 3; insurance = ItemMaster.GetItemById("insurance-certificate"); insurance.Unlock(); });
		Assert.True(Until(() => GameObject.Find("dialog insurance/button yes") != null, 6));
		Assert.Equal(SceneGameManager.STATE_INSURANCE, Game.state);
		Click("dialog insurance/button yes");
		Assert.True(Until(() => Game.state == SceneGameManager.STATE_NORMAL_PLAY, 3));
		Host.Run(0.6f);
		Assert.Equal(0, insurance.pd.quantity);
		Assert.Equal("0:" + Globals.Data.extraTimeInsurance, Label("label timer"));
		Assert.True(Until(() => Game.state != SceneGameManager.STATE_NORMAL_PLAY, 12));
		Assert.Equal(SceneGameManager.STATE_GAMEOVER_UI, Game.state);
	}

	// The certificate's reward tutorial comes first; no ends the round with the certificate kept
	// (without one a crash is not insured: RoundTests).
	[Fact]
	public void InsuranceIsOfferedWhenAvailableAndNoEndsTheRound()
	{
		Item insurance = null;
		Play("a1", d => { insurance = ItemMaster.GetItemById("insurance-certificate"); insurance.Unlock(); });
		Assert.True(InsuranceDialog.IsAvailable(0, 10));
		Assert.True(Until(() => Game.state != SceneGameManager.STATE_NORMAL_PLAY, 60));
		Assert.Equal(SceneGameManager.STATE_INSURANCE, Game.state);
		Assert.True(Shown("dialog new something", 1));
		Assert.StartsWith("Here is a reward for you: 1x Insurance!", Label("dialog new something/text"));
		Assert.True(Until(() => GameObject.Find("dialog insurance/button no") != null, 3));
		Click("dialog insurance/button no");
		Assert.True(Until(() => Game.state == SceneGameManager.STATE_AFTER_CRASH, 1));
		Assert.True(Until(Over, 10));
		Assert.Equal("FAILED", Label("Sprite (failed)"));
		Assert.Equal(1, insurance.pd.quantity);
	}
}
