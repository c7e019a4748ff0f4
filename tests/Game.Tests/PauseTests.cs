/*
 * Pausing is driven only through the round's own controls and keys, using RoundTest's helpers.
 * Each test starts a round and then acts with clicks, the Escape key or direct calls. It then
 * checks static game state (SceneGameManager.simulationPaused, Game.state, PlayerData.i), labels
 * and the loaded scenes. Play's Until answers every "button ok", so tests that need to see the
 * start dialogs use StartRound instead. StartRound only runs frames. The music test relaunches on
 * the same dataPath to read back what was saved.
 */
using System.Threading;
using UnityEngine;
using Xunit;

// Pausing a round (pause panel, help, restart, quit, the Back key, the saved music and sound
// settings), the tutorials and objective dialogs a round shows, and the items that unlock at a
// round's start, through the program's own "Play" scene.
public class PauseTests : RoundTest
{
	[Fact]
	public void PauseFreezesTheRoundUntilResumedAndTheBackKeyPausesThenQuits()
	{
		// NoTraffic sets the initial and maximum car counts to zero and drops the events, so the
		// injected car is the only thing moving. Its position therefore shows whether game time
		// advances.
		Play("a1", NoTraffic);
		Car car = Inject(CarType.Blue, 1);
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("resume"));
		Click("pause");
		Host.Frame();
		Assert.True(SceneGameManager.simulationPaused);
		Assert.Equal("PAUSED", Label("paused/title"));
		// Recorded while paused: a whole second of frames must leave it unchanged, and after
		// resume it must have moved.
		Vector3 at = car.transform.position;
		Host.Run(1);
		Assert.Equal(at, car.transform.position);
		Click("resume");
		Host.Run(0.5f);
		Assert.False(SceneGameManager.simulationPaused);
		Assert.Null(GameObject.Find("paused"));
		Assert.NotEqual(at, car.transform.position);

		// From play, Escape pauses and shows the panel. A second Escape from the paused panel
		// leaves for Menu2.
		Key();
		Assert.True(SceneGameManager.simulationPaused);
		Assert.NotNull(GameObject.Find("resume"));
		Key();
		Host.Run(0.5f);
		Assert.Equal(new[] { "Menu2" }, Host.LoadedScenes);
	}

	[Fact]
	public void HelpShowsTheControlsTutorialAndPlayGoesOnWithTheBonusBarAndCitySound()
	{
		Play("a1", NoTraffic);
		Click("pause");
		Host.Frame();
		// The bonus bar is absent while the pause panel is up. It is checked again once the
		// tutorial is dismissed.
		Assert.Null(GameObject.Find("bonus bar"));
		Click("help");
		Host.Run(1);
		// Help replaces the panel with the controls tutorial, but the simulation stays paused
		// until its ok.
		Assert.Null(GameObject.Find("paused"));
		Assert.True(SceneGameManager.simulationPaused);
		Assert.Equal("Tap cars to stop.\nOnly for emergencies", Label("dialog controls tutorial/stop"));
		Click("dialog controls tutorial/button ok");
		Host.Run(1);
		Assert.False(SceneGameManager.simulationPaused);
		Assert.Null(GameObject.Find("dialog controls tutorial"));
		Assert.NotNull(GameObject.Find("bonus bar"));
		Assert.True(SolvaRaAudioManager.ins.cityAmbiance.isPlaying);
		Assert.Equal(SceneGameManager.STATE_NORMAL_PLAY, Game.state);
	}

	[Fact]
	public void RestartFromThePausePanelPlaysTheRoundAgainWithItsObjectiveAndTheBackKeyLeavesTheResults()
	{
		// Shortening the Crash round to three seconds lets Until(Over, 10) reach the results. The
		// timer reads the full "0:03" at the restarted round's start.
		Play("a4", d => d.time = 3);
		// Kept so the wait below can tell the restarted round's SceneGameManager.i from the one
		// being left.
		SceneGameManager first = Game;
		Click("pause");
		Host.Frame();
		Click("restart");
		Assert.True(Until(() => Game != first && Game.state == SceneGameManager.STATE_PREGAME, 1));
		// The next round of the same run: the objective again, the controls tutorial no more.
		Assert.True(Shown("dialog objective", 2));
		Assert.Null(GameObject.Find("dialog controls tutorial"));
		Assert.True(Until(() => Game.state == SceneGameManager.STATE_NORMAL_PLAY, 5));
		Assert.False(SceneGameManager.simulationPaused);
		Assert.Equal("0:03", Label("label timer"));
		Assert.True(Until(Over, 10));
		Key();
		Host.Run(0.5f);
		Assert.Equal(new[] { "Menu2" }, Host.LoadedScenes);
	}

	[Fact]
	public void MusicAndSoundTogglesAreSavedAndSeenOnTheNextRun()
	{
		Play("a1", NoTraffic);
		Assert.True(SolvaRaAudioManager.ins.backgroundMusic.isPlaying);
		Click("pause");
		Host.Frame();
		// With music on, only the "music on" toggle exists; clicking it swaps in the "music off"
		// object.
		Assert.Null(GameObject.Find("music off"));
		Click("music on");
		Click("sound on");
		Host.Frame();
		Assert.False(PlayerData.i.musicActive);
		Assert.False(PlayerData.i.sfxActive);
		Assert.False(SolvaRaAudioManager.ins.backgroundMusic.isPlaying);
		Assert.Equal("music off", Label("music off/Label"));
		Assert.Equal("sound off", Label("sound off/Label"));
		Assert.Null(GameObject.Find("music on"));
		Click("quit");
		Host.Run(0.5f);
		Assert.Equal(new[] { "Menu2" }, Host.LoadedScenes);

		// Resetting the host and restoring static state on the same dataPath means the flags read
		// below can only come from what was saved.
		Host.Reset(dataPath);
		StaticState.Restore();
		Play("a1", NoTraffic);
		Assert.False(PlayerData.i.musicActive);
		Assert.False(PlayerData.i.sfxActive);
		Assert.False(SolvaRaAudioManager.ins.backgroundMusic.isPlaying);
		Click("pause");
		Host.Frame();
		// This turns music back on while sound stays off, so "sound off" is still present.
		Click("music off");
		Host.Frame();
		Assert.True(SolvaRaAudioManager.ins.backgroundMusic.isPlaying);
		Assert.NotNull(GameObject.Find("music on"));
		Assert.NotNull(GameObject.Find("sound off"));
	}

	[Fact]
	public void StartTutorialsShowByPriorityWhileTheRoundWaits()
	{
		// StartRound is used rather than Play, whose Until clicks "button ok" every fifteen frames
		// and would dismiss these dialogs unseen.
		StartRound("a1");
		Assert.True(Shown("dialog controls tutorial", 1));
		Assert.Equal(SceneGameManager.STATE_PREGAME, Game.state);
		Assert.True(SceneGameManager.simulationPaused);
		// The objective waits behind the controls tutorial and appears only after its ok.
		Assert.Null(GameObject.Find("dialog objective"));
		Click("dialog controls tutorial/button ok");
		Assert.True(Shown("dialog objective", 1));
		Assert.Equal("Get at least 10 vehicles safely across the intersection.", Label("dialog objective/text"));
		Click("dialog objective/button ok");
		Host.Run(1);
		Assert.Equal(SceneGameManager.STATE_NORMAL_PLAY, Game.state);
		Assert.False(SceneGameManager.simulationPaused);
		// The flag is set on dismissal.
		Assert.True(ItemMaster.GetItemById("controls").pd.tutorialShown);
	}

	[Fact]
	public void AVehicleTutorialShowsOnItsFirstSightOnly()
	{
		Play("a1", NoTraffic);
		Item police = ItemMaster.GetItemById("vehicle-police");
		Inject(CarType.Police, 1);
		Assert.True(Shown("dialog new something", 3));
		Assert.Equal("Swipe the Police car to make all other vehicles stop.", Label("dialog new something/text"));
		Assert.True(SceneGameManager.simulationPaused);
		// While the dialog is still up, the flag stays false; it is set only on ok.
		Assert.False(police.pd.tutorialShown);
		Click("dialog new something/button ok");
		Host.Run(1);
		Assert.False(SceneGameManager.simulationPaused);
		Assert.True(police.pd.tutorialShown);

		// A second police car, plus a blue one, must bring no dialog within three seconds.
		Inject(CarType.Police, 1);
		Inject(CarType.Blue, 3);
		Assert.False(Shown("dialog new something", 3));
	}

	[Fact]
	public void AWorldOneRoundUnlocksItsItemsAtTheStartAndShowsTheirTutorials()
	{
		// Started first so the items exist to be read. StartRound then skips its own Start because
		// Menu2 is already loaded.
		Start();
		Item bombs = ItemMaster.GetItemById("boost-explosives"), slow = ItemMaster.GetItemById("boost-slow-target");
		Assert.False(bombs.unlocked);
		// The bombs are unlocked with quantity 1 as the round starts, before any dialog is
		// answered; the slow target stays locked.
		StartRound("b2");
		Assert.True(Shown("dialog controls tutorial", 1));
		Assert.True(bombs.unlocked);
		Assert.Equal(1, bombs.pd.quantity);
		Assert.False(slow.unlocked);
		Click("dialog controls tutorial/button ok");
		Assert.True(Shown("dialog new something", 1));
		Assert.StartsWith("SUPER BOMBS", Label("dialog new something/text"));
		// Once slid in, the dialog shows the power's image with its arrow.
		Host.Run(0.5f);
		Assert.True(Shown("dialog new something/arrow"));
		Assert.True(Shown("dialog new something/image container/image"));

		// The rule: the challenge's world, an order reached, and the round's mode.
		Assert.Contains(ItemMaster.CheckUnlockAtLevelStart(ChallengeMaster.GetChallengeById("b4")), i => i.data.id == "upgrade-devil-2");
		Assert.False(ItemMaster.GetItemById("vehicle-tnt").unlocked);
	}

	// The crashed animation of a lost Save round cut short by Hide mid-slide: played again, its cars
	// slide to their own places, and once cut again nothing of it comes back.
	[Fact]
	public void TheCrashedAnimationCutShortByHideStaysHiddenAndPlaysAgainToItsPlaces()
	{
		Play("a1", NoTraffic);
		CrashedAnimatin crashed = CrashedAnimatin.ins;
		Vector3 place = crashed.leftCar.transform.localPosition;
		// The speeds are chosen so both cars reach the crossing together. The first covers 6.14
		// units at 2 units/s in 3.07 s. The second covers 3.34 units at 2 × 3.34 / 6.14 ≈ 1.088
		// units/s, also in 3.07 s.
		Speed(Inject(CarType.Blue, 1), 2f);
		Speed(Inject(CarType.Blue, 3), 2f * 3.34f / 6.14f);
		Assert.True(Shown("crashed/left car", 10));
		// The call to Hide lands 0.2 s into the slide, cutting it short.
		Host.Run(0.2f);
		CrashedAnimatin.Hide();
		// The same instance's Animate is restarted as a coroutine, outside the round's own crash
		// handling.
		crashed.StartCoroutine(crashed.Animate());
		Host.Run(0.5f);
		// Half a second later, the left car is back at the local position recorded before any
		// slide.
		Assert.Equal(place, crashed.leftCar.transform.localPosition);
		CrashedAnimatin.Hide();
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("crashed/text"));
		Assert.Null(GameObject.Find("crashed/left car"));
	}

	// The program to the menu, then a round started with no dialog answered.
	void StartRound(string id)
	{
		// The program is launched only when the menu isn't loaded yet, so a test that already
		// called Start is not relaunched.
		if (!Host.LoadedScenes.Contains("Menu2")) Start();
		Challenge c = ChallengeMaster.GetChallengeById(id);
		// This is the same fixed seed Play uses, so the round's random sequence repeats.
		c.data.seed = 5;
		SceneTransitions.StartGame(c);
		// The loop waits up to 30 plain frames for a manager in pregame. Unlike Until, it clicks
		// no ok.
		for (int f = 0; f < 30 && (Game == null || Game.state != SceneGameManager.STATE_PREGAME); f++) Host.Frame();
	}

	static void Key()
	{
		// Escape is followed by one frame so the key is handled before anything is asserted.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
	}
}
