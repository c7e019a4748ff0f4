/*
 * Each test starts a round with Play, given a challenge id and optionally an action that edits the
 * round's data before it starts. It then places cars on numbered roads with Inject, sends them
 * finger events and steps simulated time with Host.Run or Host.Frame. Results are read from car
 * fields, Stat counters, Label texts and live components. Until is asserted true wherever a
 * condition has to come about within the given number of seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using E = POINTER_INFO.INPUT_EVENT;

// Playing a round with one's fingers: taps, swipes and double taps on the cars through
// GameInputManager, the special vehicles and what each does (with the upgrades they read), and the
// pre-crashed cars a challenge's props place.
public class ControlTests : RoundTest
{
	[Fact]
	public void TapsStopAndRestartACarASwipeSpeedsItUpAndATapOnNothingSoundsBad()
	{
		Play("a1", NoTraffic);
		Car car = Inject(CarType.Blue, 1);
		Host.Run(1);
		Finger(car, 0, E.PRESS, E.TAP);
		Assert.True(car.IsStopped());
		Host.Run(0.5f);
		// The position is sampled half a second after the stop and compared half a second later,
		// so any creeping while stopped fails the test.
		Vector3 at = car.transform.position;
		Host.Run(0.5f);
		Assert.Equal(at, car.transform.position);
		Finger(car, 0, E.PRESS, E.TAP);
		Assert.False(car.IsStopped());
		Host.Run(0.5f);
		Assert.True(car.transform.position.x > at.x);

		// The 80 offset makes the press, drag and release a swipe rather than a tap; the swiped
		// car's target becomes six times its own intrinsic speed.
		Finger(car, 80, E.PRESS, E.DRAG, E.RELEASE);
		Assert.Equal(car.intrinsicScalarSpeed * 6, car.targetVelocity, 3);
		Host.Run(0.3f);
		// After 0.3 s the actual speed has to have caught up with the target, to three decimals.
		Assert.Equal(car.targetVelocity, car.scalarVelocity, 3);
		Assert.Equal(1, Stat(StatType.CAR_SWIPED));

		// A tap at a screen point with no car under it; the swipe count staying at 1 shows the
		// input reached no car.
		Control().OnInput(new POINTER_INFO { evt = E.PRESS, devicePos = new Vector3(100, 700, 0), isTap = true });
		Assert.Same(GameInputManager.i.badTap, AudioSource.lastOneShot);
		Assert.Equal(1, Stat(StatType.CAR_SWIPED));
	}

	[Fact]
	public void ADoubleTapSpendsAnItemAndBeamsTheCarUpInSave()
	{
		Item item = null;
		Play("a1", d => { NoTraffic(d); item = ItemMaster.GetItemById("double-tap"); item.Unlock(); });
		// Quantity is read after setup has unlocked the item, so the double tap must spend exactly
		// one of it.
		int had = item.pd.quantity;
		Car car = Inject(CarType.Blue, 1);
		Host.Run(1);
		// Press, tap, press is the double tap.
		Finger(car, 0, E.PRESS, E.TAP, E.PRESS);
		Assert.True(car.beingBeamed);
		Assert.Equal(had - 1, item.pd.quantity);
		Assert.Equal(1, Stat(StatType.DOUBLE_TAP_CAR));
		Assert.True(Until(() => !car.gameObject.active, 1));
		Assert.Equal(1, Stat(StatType.CAR_SAVED));
		Host.Run(1);
		// The beamed car counts as saved, which makes the score label read 1.
		Assert.Equal("1", Label("label score"));
	}

	[Fact]
	public void ADoubleTapWithoutTheItemDoesNothing()
	{
		Play("a1", NoTraffic);
		Assert.False(ItemMaster.DOUBLE_TAP.owned);
		Car car = Inject(CarType.Blue, 1);
		Host.Run(1);
		Finger(car, 0, E.PRESS, E.TAP, E.PRESS);
		Assert.False(car.beingBeamed);
		Assert.Equal(0, Stat(StatType.DOUBLE_TAP_CAR));
		// Single fails unless exactly one DoubleTapVisual is active, and that one must show its no
		// sign.
		Assert.True(Host.Live<DoubleTapVisual>().Single(v => v.gameObject.active).noSign.active);
		Host.Run(1);
		Assert.True(car.gameObject.active);
		Assert.Equal(0, Stat(StatType.CAR_SAVED));
	}

	[Fact]
	public void ASwipedPoliceCarStopsTheTrafficForItsUpgradedTime()
	{
		Play("a1", d => { NoTraffic(d); Own("upgrade-police-1", CarType.Police); });
		Car blue = Inject(CarType.Blue, 1);
		Host.Run(0.5f);
		Car police = Inject(CarType.Police, 3);
		// The police car runs half a second on road 3 before the swipe, with the blue car already
		// a second into road 1.
		Host.Run(0.5f);
		Finger(police, 80, E.PRESS, E.DRAG, E.RELEASE);
		Assert.True(blue.IsStopped());
		Assert.False(police.IsStopped());
		Host.Run(1.3f);
		Assert.True(blue.IsStopped());
		// The blue car is still stopped 1.3 s after the swipe and moving again by 1.6 s, which
		// bounds the upgraded stop between the two.
		Host.Run(0.3f);
		Assert.False(blue.IsStopped());
	}

	[Fact]
	public void TntBlowsUpAtItsFirstCrashWithItsUpgradedBlastAndTheBulldozerTakesNoOrders()
	{
		// Props are cleared, so the dozer is the only thing the TNT car can crash into.
		Play("a4", d => { NoTraffic(d); d.props = null; Own("upgrade-tnt-1", CarType.TNT); Own(null, CarType.Bulldozer); });
		Car tnt = Inject(CarType.TNT, 1), dozer = Inject(CarType.Bulldozer, 3);
		// With upgrade-tnt-1 owned the blast factor is expected to be 2 * 1.2 = 2.4.
		Assert.Equal(2 * 1.2f, tnt.explosionRadiusFactor, 3);
		Host.Run(0.5f);
		// A tap that stops an ordinary car leaves the bulldozer moving.
		Finger(dozer, 0, E.PRESS, E.TAP);
		Assert.False(dozer.IsStopped());
		Assert.True(Until(() => tnt.crashed, 5));
		Assert.False(tnt.gameObject.active);
		Assert.Equal(1, Stat(StatType.CARS_EXPLODED));
	}

	[Fact]
	public void TheWienerBouncesOffWhatItHitsAtTwiceTheSpeed()
	{
		Play("a4", d => { NoTraffic(d); d.props = null; Own(null, CarType.Wiener); });
		// Across the crossing at (0.31, 0.72): 6.14 units for one, 3.34 for the other.
		Car wiener = Speed(Inject(CarType.Wiener, 1), 2f), blue = Speed(Inject(CarType.Blue, 3), 2f * 3.34f / 6.14f);
		Assert.True(Until(() => wiener.crashed, 5));
		Host.Frame();
		// One frame after the crash the wiener's x velocity has to lie between 3.2 and 4.2, about
		// twice the 2 it drove at.
		Assert.InRange(wiener.rigidbody.velocity.x, 3.2f, 4.2f);
	}

	[Fact]
	public void TheBankTruckDropsCoinsAsItGoesByItsUpgrade()
	{
		Play("a1", d => { NoTraffic(d); Own("upgrade-bank-3", CarType.Bank); });
		Car bank = Inject(CarType.Bank, 1);
		Host.Run(0.2f);
		// Two coins are already out 0.2 s after the truck enters.
		Assert.Equal(2, Host.Live<CoinPickup>().Count(c => c.gameObject.active));
		Assert.True(Until(() => PlayerData.i.currentCash > 4, 3));
	}

	[Fact]
	public void ASwipedTimeMachineAddsItsUpgradedTimeInCrash()
	{
		Play("a11", d => { NoTraffic(d); Own("delorean-1", CarType.TimeExtension); });
		// Slow enough for its road to last the half second at ten times its speed.
		Car car = Speed(Inject(CarType.TimeExtension, 1), 1.8f);
		Host.Frame();
		Finger(car, 80, E.PRESS, E.DRAG, E.RELEASE);
		Host.Run(1);
		// One second after the swipe the timer label has to begin with 1:5.
		Assert.StartsWith("1:5", Label("label timer"));
	}

	[Theory]
	[InlineData("a1", CarType.Angel)]
	[InlineData("a4", CarType.Demon)]
	public void TheAngelBeamsUpAndTheDemonBlowsUpTheCarsItMeets(string id, CarType type)
	{
		// Traffic is held at three cars, injected one at a time every 0.2 s, and props are cleared
		// so that every car met comes from that traffic.
		Play(id, d => { NoTraffic(d); d.carOnRoadInitial = d.carOnRoadMax = 3; d.injectionTimer = 0.2f; d.multiCarInjectionChance = 0; d.goals[0] = 50; d.props = null; });
		if (type == CarType.Angel) Angelmobile.Show(); else Demonmobile.Show();
		Assert.True(Until(() => Cars().Any(c => c.type == type), 2));
		Car character = Cars().First(c => c.type == type);
		Assert.True(character.selectGizmo.gameObject.active);
		// A met car shows up either as beamed, for the angel, or with a prefabFireball child, for
		// the demon.
		Assert.True(Until(() => Cars().Any(c => c.beingBeamed || c.transform.Find("prefabFireball") != null), 10));
		Car met = Cars().First(c => c.beingBeamed || c.transform.Find("prefabFireball") != null);
		StatType counted = type == CarType.Angel ? StatType.CAR_SAVED : StatType.CARS_EXPLODED;
		int before = Stat(counted);
		Assert.True(Until(() => !met.gameObject.active, 1));
		Assert.Equal(before + 1, Stat(counted));
		// Counted in as it is counted out: once it has left, the traffic stays at its number.
		Assert.True(Until(() => !character.gameObject.active, 20));
		int most = 0;
		// The lambda always returns false, so Until runs the full 10 s and serves only to sample
		// the most uncrashed non-bank cars seen at once; its result is not asserted.
		Until(() => { most = Mathf.Max(most, Cars().Count(c => !c.crashed && c.type != CarType.Bank)); return false; }, 10);
		Assert.Equal(3, most);
	}

	[Fact]
	public void TheChallengesPropsArePreCrashedCarsThatExplodeWhenHit()
	{
		Play("a4");
		// Props are the cars placed on no road segment.
		Car[] props = Cars().Where(c => c.segment == null).ToArray();
		Assert.Equal(new[] { CarType.Blue, CarType.Bus }, props.Select(c => c.type));
		Assert.Equal(new Vector3(-0.54f, 2.1f, -10), props[0].transform.position);
		Assert.Equal(new Vector3(0.31f, -2.2f, -10), props[1].transform.position);
		// Props start out already crashed, each with damage 3.
		Assert.All(props, p => Assert.True(p.crashed && p.damage == 3));
		Assert.True(Until(() => !props[0].gameObject.active, 15));
		Assert.True(Stat(StatType.CARS_EXPLODED) > 0);
	}

	[Fact]
	public void TheAssassinTargetSkipsARoadNotMeantForSpecialCars()
	{
		Play("a8", NoTraffic);
		// Freeway: 3 leads to 16, then 17; 16 is closed to special cars.
		var roads = LevelData.roads[GameSetup.currentLevelInt].segments;
		roads[16].specialCarAllowed = false;
		// The challenge's own car type is the assassin target, started on road 3.
		Car target = Inject(GameSetup.chal.data.carType, 3);
		Assert.True(Until(() => target.segment != roads[3], 10));
		// Leaving road 3, the target has to land on 17, past the closed 16.
		Assert.Same(roads[17], target.segment);
	}

	static Car[] Cars() { return GameObject.FindGameObjectsWithTag("Car").Select(g => g.GetComponent<Car>()).ToArray(); }

	// The upgrade owned (if any), and the vehicle's first-sight tutorial already seen.
	static void Own(string upgrade, CarType seen)
	{
		// A null upgrade, as passed for the bulldozer and the wiener, adds nothing and only marks
		// the tutorial.
		if (upgrade != null) ItemMaster.GetItemById(upgrade).pd.Add(1);
		ItemMaster.GetItemByCarType(seen).pd.tutorialShown = true;
	}
}
