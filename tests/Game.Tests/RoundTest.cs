using System;
using System.Threading;
using UnityEngine;
using Xunit;
using E = POINTER_INFO.INPUT_EVENT;

// A round through the program's own scenes: started from the menu as its play button does once past
// the expiry check, and driven frame by frame.
public abstract class RoundTest : GameTest
{
	protected static SceneGameManager Game { get { return SceneGameManager.i; } }

	// The program from its start to the menu, then the challenge started as the menu's play button
	// does once past its expiry check, with a fixed random sequence; the start dialogs are answered.
	protected Challenge Play(string id, Action<ChallengeData> setup = null)
	{
		Start();
		Challenge c = id != null ? ChallengeMaster.GetChallengeById(id) : GameSetup.chal;
		c.data.seed = 5;
		if (setup != null) setup(c.data);
		MenuGameManager.SaveVars.loadSave = ChallengeTilesLoader.NB_TILES_PER_PAGE > 0;
		SceneTransitions.StartGame(c);
		Assert.True(Until(() => Game != null && Game.state == SceneGameManager.STATE_PREGAME, 1));
		Assert.True(Until(() => Game.state == SceneGameManager.STATE_NORMAL_PLAY, 5));
		return c;
	}

	protected void Start()
	{
		Launcher.Launch(dataPath, Launcher.FreePort());
	}

	// Frames until done or the game time runs out, answering any dialog's ok as the player would.
	protected static bool Until(Func<bool> done, float seconds)
	{
		for (int f = 0; f < seconds / Host.FrameTime && !done(); f++)
		{
			Host.Frame();
			if (f % 15 == 0 && Shown("button ok")) Click("button ok");
		}
		return done();
	}

	// The results screen has come in, down to its cleared or failed stamp.
	protected static bool Over() { return GameObject.Find("Sprite (failed)") != null || GameObject.Find("Sprite (cleared)") != null; }

	protected static int Stat(StatType s) { return (int)PlayerData.i.GetStat(s).currentGameValue; }

	protected static Car Inject(CarType type, int segment)
	{
		Assert.True(Game.InjectCar(type, LevelData.roads[GameSetup.currentLevelInt].segments[segment]));
		return (Car)CarFactory.lastInjection;
	}

	protected static Car Speed(Car car, float speed)
	{
		car.intrinsicScalarSpeed = car.scalarVelocity = car.targetVelocity = speed;
		return car;
	}

	protected static IUIObject Control() { return (IUIObject)GameInputManager.i.GetComponent(typeof(IUIObject)); }

	// A finger on the car, a frame an event: down and up where it is, or dragged dx pixels to the right.
	protected static void Finger(Car car, float dx, params E[] events)
	{
		Vector3 at = Camera.allCameras[0].WorldToScreenPoint(car.transform.position);
		foreach (E e in events)
		{
			bool moved = e == E.DRAG || e == E.RELEASE;
			Control().OnInput(new POINTER_INFO { evt = e, devicePos = moved ? at + new Vector3(dx, 0, 0) : at, origPos = at, isTap = !moved });
			Host.Frame();
		}
	}

	protected static void NoTraffic(ChallengeData d)
	{
		d.carOnRoadInitial = d.carOnRoadMax = 0;
		d.events = null;
	}
}
