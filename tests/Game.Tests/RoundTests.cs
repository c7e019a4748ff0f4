/*
 * Whole rounds are played through the program's own scenes with RoundTest's Play, whose Until
 * answers any dialog's ok. Setup lambdas shrink a goal or the time, or remove traffic, so a round
 * ends within the waits. Results are checked through per-round stats (Stat reads
 * currentGameValue), result labels, saved totals and a relaunch. Cars are also driven directly
 * with Inject, Speed, Finger, DoubleTap and explosion damage. Target finds the Assassin round's
 * live target car.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;
using E = POINTER_INFO.INPUT_EVENT;

// A round ("Play") through the program's own scenes: each mode to its end, the rules that the end
// rests on, the results screen and its buttons, and the cars on the roads (moving, crashing, taps).
public class RoundTests : RoundTest
{
	[Fact]
	public void SaveWonByCarsLeavingTheMapIsSavedLoggedUnlocksItemsAndOpensTheNextChallenge()
	{
		// A Save goal of three cars lets the seeded round be won within the 60-second wait.
		Challenge c = Play("a1", d => d.goals[0] = 3);
		Item doubleTap = ItemMaster.GetItemById("double-tap");
		Assert.False(doubleTap.unlocked);
		Assert.True(Until(() => Game.state == SceneGameManager.STATE_GAMEOVER_UI, 60));
		// Read at game over; two seconds after the results appear, the money label has counted up
		// to it.
		int cash = Stat(StatType.CASH_EARNED);
		Assert.True(Until(Over, 5));
		Assert.Equal(3, Stat(StatType.CAR_SAVED));
		Assert.Equal("3", Label("left/labels/score/value"));
		Assert.Equal("CLEARED", Label("Sprite (cleared)"));
		Assert.Null(GameObject.Find("Sprite (failed)"));
		Assert.Equal("NEW BEST", Label("score/newbest/stamp"));
		// The win unlocks the next challenge's items; the next round shows their tutorial.
		Assert.True(doubleTap.unlocked);
		Assert.Equal(3, doubleTap.pd.quantity);
		Assert.False(ItemMaster.GetItemById("insurance-certificate").unlocked);
		Host.Run(2);
		Assert.Equal(cash.ToString(), Label("money/value"));
		Assert.Contains(FlurryAndroid.Recorded, e => e.Contains("Challenge - Result - 0.01.Downtown.Save"));
		Click("button next challenge");
		Host.Run(0.5f);
		Assert.True(Shown("dialog double-tap tutorial", 2));
		Assert.Equal("a2", GameSetup.chal.data.id);
		Assert.Equal("Here are 3 free double taps!", Label("dialog double-tap tutorial/gift"));
		Assert.Equal("+1 Save", Label("dialog double-tap tutorial/explanation"));
		// Once the objective is dismissed, the double taps left show for a moment.
		Assert.True(Until(() => GameObject.Find("consumable display") != null, 5));
		Assert.Equal("3 left", Label("consumable display/label"));
		Assert.True(Until(() => GameObject.Find("consumable display") == null, 2.5f));

		// What the round saved, read back by a new start of the program.
		StaticState.Restore();
		Start();
		c = ChallengeMaster.GetChallengeById("a1");
		Assert.Equal(3, c.mpd.bestScore);
		Assert.Equal(1, c.mpd.starsEarned);
		Assert.True(ChallengeMaster.GetChallengeById("a2").IsUnlocked());
		Assert.Equal(1, (int)PlayerData.i.GetStat(StatType.CHALLENGES_CLEARED).totalValue);
	}

	[Fact]
	public void SaveCrashWithoutInsuranceFailsKeepsTheBestScoreAndLeadsBack()
	{
		Challenge c = Play("a1");
		// Raised above anything reached, so the failed round must leave it at 50.
		c.mpd.bestScore = 50;
		// With the seeded traffic left in, a crash ends normal play within 60 s.
		Assert.True(Until(() => Game.state != SceneGameManager.STATE_NORMAL_PLAY, 60));
		Assert.Equal(SceneGameManager.STATE_AFTER_CRASH, Game.state);
		Assert.False(InsuranceDialog.IsAvailable(0, 10));
		Assert.Null(GameObject.Find("dialog insurance"));
		Assert.True(Until(Over, 5));
		Assert.Equal("FAILED", Label("Sprite (failed)"));
		Assert.Null(GameObject.Find("score/newbest"));
		Assert.Equal(50, c.mpd.bestScore);
		Assert.False(ChallengeMaster.GetChallengeById("a2").IsUnlocked());
		Assert.Null(GameObject.Find("button next challenge"));
		Assert.Equal(1, (int)PlayerData.i.GetStat(StatType.CHALLENGES_FAILED).totalValue);
		Click("button menu");
		Host.Run(0.5f);
		Assert.Equal(new[] { "Menu2" }, Host.LoadedScenes);
	}

	[Fact]
	public void SaveCrashWithACertificateClearsTheCrashAndPlayGoesOn()
	{
		Item insurance = null;
		// Unlocking in setup gives one certificate before the round starts.
		Play("a1", d => { insurance = ItemMaster.GetItemById("insurance-certificate"); insurance.Unlock(); });
		Assert.Equal(1, insurance.pd.quantity);
		Assert.True(Until(() => GameObject.Find("button yes") != null, 60));
		Assert.Equal(SceneGameManager.STATE_INSURANCE, Game.state);
		Click("button yes");
		Assert.True(Until(() => Game.state == SceneGameManager.STATE_NORMAL_PLAY, 10));
		Assert.Equal(0, insurance.pd.quantity);
		Assert.Equal(1, Stat(StatType.INSURANCE_USED));
		// Once the certificate is used, no object tagged Car is left crashed.
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Car"), car => car.GetComponent<Car>().crashed);
	}

	[Fact]
	public void SurvivalScoresTheSecondsPlayed()
	{
		// Survival's score is the seconds played, so a goal of 4 shows "0:04".
		Play("a3", d => d.goals[0] = 4);
		Assert.True(Until(Over, 10));
		Assert.Equal("0:04", Label("left/labels/score/value"));
		Assert.Equal("CLEARED", Label("Sprite (cleared)"));
	}

	[Fact]
	public void CrashScoresExplosionsUntilItsTimerRunsOut()
	{
		Play("a4", d => d.time = 8);
		float start = Time.time;
		Assert.Equal("0:08", Label("label timer"));
		Assert.True(Until(() => Game.state == SceneGameManager.STATE_GAMEOVER_UI, 10));
		// The game-time duration must land within 0.1 s of the eight-second limit.
		Assert.InRange(Time.time - start, 7.9f, 8.1f);
		Assert.True(Until(Over, 5));
		int exploded = Stat(StatType.CARS_EXPLODED);
		Assert.True(exploded > 0);
		Assert.Equal(exploded.ToString(), Label("left/labels/score/value"));
		Assert.Equal("FAILED", Label("Sprite (failed)"));
	}

	[Fact]
	public void AssassinCountsTargetsAndEndsWhenOneEscapes()
	{
		Play("a8", d => ItemMaster.GetItemById("double-tap").Unlock());
		Car target = null;
		// The target must exist and be past 10% of the viewport's width, so the finger lands on
		// screen.
		Assert.True(Until(() => (target = Target()) != null && Camera.main.WorldToViewportPoint(target.transform.position).x > 0.1f, 10));
		Assert.True(target.selectGizmo.gameObject.active);
		// Press, tap, press are sent one per frame at the car's screen point; they explode it
		// once.
		Finger(target, 0, E.PRESS, E.TAP, E.PRESS);
		Host.Run(0.2f);
		Assert.Equal(1, Stat(StatType.CARS_EXPLODED));
		Assert.Equal("1", Label("label score"));
		// Play then runs until the round fails.
		Assert.True(Until(Over, 60));
		Assert.Equal("FAILED", Label("Sprite (failed)"));
	}

	// An Assassin target whose car has no item (the Tank) leaves the objective out; the round starts.
	[Fact]
	public void AnAssassinRoundWhoseTargetHasNoItemStarts()
	{
		Play("a8", d => d.carType = CarType.Tank);
		Assert.Equal(SceneGameManager.STATE_NORMAL_PLAY, Game.state);
	}

	// The goal reached in the frame of a crash wins the round, and its end is counted once.
	[Fact]
	public void AGoalReachedInTheFrameOfACrashWinsTheRoundOnce()
	{
		// No traffic, a goal of one, and one double tap on hand, so the first saved car wins.
		Play("a1", d => { NoTraffic(d); d.goals[0] = 1; ItemMaster.GetItemById("double-tap").pd.Add(1); });
		Car saved = Inject(CarType.Blue, 1), hit = Inject(CarType.Blue, 3);
		Host.Run(0.3f);
		saved.DoubleTap();
		Assert.True(Until(() => Stat(StatType.CAR_SAVED) == 1, 2));
		// Damage is applied right after the save is counted. One frame later the state is game
		// over, not after-crash, and CHALLENGES_PLAYED totals 1.
		hit.ApplyExplosionDamage(hit.transform.position, 100, 0, 1);
		Host.Frame();
		Assert.Equal(SceneGameManager.STATE_GAMEOVER_UI, Game.state);
		Assert.True(Until(Over, 5));
		Assert.Equal("CLEARED", Label("Sprite (cleared)"));
		Assert.Equal(1, (int)PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue);
	}

	/// <summary>
	/// Returns the first uncrashed car of the challenge's car type, or null if there is none.
	/// </summary>
	static Car Target()
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Car"))
			if (go.GetComponent<Car>().type == GameSetup.chal.data.carType && !go.GetComponent<Car>().crashed) return go.GetComponent<Car>();
		return null;
	}

	[Fact]
	public void AnInjectedCarMovesAlongItsRoadInFixedStepsAndIsSavedAtItsEnd()
	{
		// A null id plays GameSetup.chal, the current challenge.
		Play(null, NoTraffic);
		Car car = Inject(CarType.Blue, 1);
		Vector3 start = car.transform.position;
		Host.Run(1);
		// One fixed step's distance. After one second the car has covered 50 of them, checked to
		// three decimals, and it moved along x only.
		float step = car.scalarVelocity * Time.fixedDeltaTime;
		Assert.Equal(50, car.totalDistanceCovered / step, 3);
		Assert.Equal(start + new Vector3(car.totalDistanceCovered, 0, 0), car.transform.position);
		// At its road's end, the car is deactivated and counted as saved.
		Assert.True(Until(() => !car.gameObject.active, 10));
		Assert.Equal(1, Stat(StatType.CAR_SAVED));
		Assert.Equal("1", Label("label score"));
	}

	[Fact]
	public void TwoCarsThatMeetCrashAndTheCrashEndsTheSaveRound()
	{
		Play("a1", NoTraffic);
		// Across the crossing at (0.31, 0.72): 6.14 units for one, 3.34 for the other.
		Car right = Speed(Inject(CarType.Blue, 1), 2f), up = Speed(Inject(CarType.Blue, 3), 2f * 3.34f / 6.14f);
		// Both should arrive 3.07 s after injection, inside the five-second wait; the slower car
		// is the one marked crashed.
		Assert.True(Until(() => up.crashed || right.crashed, 5));
		Assert.True(up.crashed);
		// One frame after the crash, the round enters its after-crash state.
		Host.Frame();
		Assert.Equal(SceneGameManager.STATE_AFTER_CRASH, Game.state);
	}
}
