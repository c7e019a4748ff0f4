// Scene "Play": a round. The game camera comes first (touches and Camera.main); the HUD, results,
// pause panel and dialogs hang under "ui", off to the side, each seen by its own UI camera.
// Buttons have unique names among what is shown at a time, for the player's `click NAME`.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The game camera is tagged MainCamera and sits 50 units back at z = -50; the empty "layers"
	/// object and an initialization manager with no fields set come next, before anything that
	/// reads them.
	/// </summary>
	static void Play()
	{
		GameObject camera = Build.Obj("game camera", null, 0, 0, -50);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		Build.Obj("layers");
		Build.Add<InitializationManager>("initialization manager");

		GameObject game = Build.Obj("game");
		game.AddComponent<SceneGameManager>();
		GameObject sensor = Build.Obj("road sensor");
		sensor.tag = "RoadSensor";
		// The road sensor is a small trigger box (0.3 by 0.3 by 1.9 units), tagged and fully set
		// up before it is handed to RoadSensorCreator as its prefab.
		BoxCollider box = sensor.AddComponent<BoxCollider>();
		box.size = new Vector3(0.3f, 0.3f, 1.9f);
		box.isTrigger = true;
		game.AddComponent<RoadSensorCreator>().sensorPrefab = Host.MakePrefab(sensor);

		// The touch surface: an invisible EZ GUI control over the whole screen.
		UIButtonBase input = Build.Add<UIButtonBase>("input");
		// 10.24 by 7.68 world units is 1024 by 768 editor pixels at 100 pixels a unit, so this one
		// control covers the whole screen and catches any tap no smaller control takes.
		input.width = 10.24f;
		input.height = 7.68f;
		// 4410 mono samples at 44100 Hz make the bad-tap clip a tenth of a second long.
		input.gameObject.AddComponent<GameInputManager>().badTap = AudioClip.Create("bad tap", 4410, 1, 44100, false, false);

		GameObject managers = Build.Obj("managers");
		managers.AddComponent<TutorialManager>();
		managers.AddComponent<VisualEffectManager>();
		managers.AddComponent<PropsManager>();
		// The flash is a child of the managers object, so it moves and is enabled with them.
		managers.AddComponent<PowerManager>().flash = Build.Obj("flash", managers);

		GameObject ui = Build.Obj("ui", null, 100);
		// The game object is passed in so the HUD's pause button can send OnPauseButton to
		// SceneGameManager.
		Hud(ui, Build.Add<Camera>("hud camera", ui), game);
		Results(ui);
		Pause(ui);
		Dialogs(ui);
		Build.Obj("Big UFO Panel", ui).AddComponent<UIEZPanel>();

		// Each round animation keeps its parts as inactive children, which its own component turns
		// on when it plays.
		MissedOneAnimation missed = Build.Add<MissedOneAnimation>("missed one", ui);
		missed.car = Hidden("car", missed.gameObject);
		missed.cloud = Hidden("cloud", missed.gameObject);
		missed.text = Hidden("text", missed.gameObject);
		TimeUpAnimation timeUp = Build.Add<TimeUpAnimation>("time up", ui);
		timeUp.timeUpTimer = Hidden("timer", timeUp.gameObject);
		timeUp.timeUpText = Hidden("text", timeUp.gameObject);
		CrashedAnimatin crashed = Build.Add<CrashedAnimatin>("crashed", ui);
		crashed.leftCar = Hidden("left car", crashed.gameObject);
		crashed.rightCar = Hidden("right car", crashed.gameObject);
		crashed.explosion = Hidden("explosion", crashed.gameObject);
		crashed.text = Hidden("text", crashed.gameObject);
	}

	// The HUD: score, goal, cash and timer labels, the bonus bar, boost, power buttons, event
	// message, countdown, break timer, the double taps left and the two combos.
	static void Hud(GameObject ui, Camera camera, GameObject game)
	{
		GameObject hud = Build.Obj("hud", ui);
		hud.AddComponent<ScoreUIManager>().uiCamera = camera;
		// The score label sits at (3.6, 3.4) and the cash coins at (-4.6, 3.4): the same height on
		// opposite sides of the HUD.
		Build.Label("label score", hud).transform.localPosition = new Vector3(3.6f, 3.4f, 0);
		Build.Label("label score goal", hud);
		Build.Label("label score description", hud);
		Build.Label("label cash", hud).gameObject.AddComponent<InGameCashManager>();
		Build.Obj("cash display coins", hud, -4.6f, 3.4f).AddComponent<BounceCoins>();
		Build.Obj("center ui anchor", hud);
		Build.Add<UISprite>("on screen character", hud);
		Build.Label("label timer", Build.Obj("timer bottom", hud));
		Build.Button("pause", hud, game, "OnPauseButton");

		BonusBar bar = Build.Add<BonusBar>("bonus bar", hud);
		Build.Add<UISlider>("bar itself", bar.gameObject);
		bar.bonusBall = Build.Obj("bonus ball", bar.gameObject).transform;
		bar.flash = Build.Obj("flash", bar.gameObject).transform;
		Build.Obj("time extension", bar.gameObject);
		Build.Obj("traffic break", bar.gameObject);

		// The boost button is given no target, and BoostManager sits on the same object that
		// receives its message.
		GameObject boost = Build.Button("boost", hud, null, "OnButton");
		boost.AddComponent<BoostManager>();
		Build.Add<UISprite>("sprite", boost);
		Build.Label("label", boost);

		// Tween returns the disabled TweenPosition, and its gameObject is the "power buttons"
		// object that the manager is then added to.
		Tween<TweenPosition>(Build.Obj("power buttons", hud)).gameObject.AddComponent<PowerButtonsManager>();

		EventManager events = Build.Add<EventManager>("events", hud);
		events.goMessage = Build.Obj("event message", events.gameObject);
		events.labelMessage = Build.Label("event text", events.goMessage);

		CountdownManager countdown = Build.Add<CountdownManager>("countdown", hud);
		countdown.text = Build.Label("countdown text", countdown.gameObject);
		Tween<TweenColor>(countdown.text.gameObject);

		DisplayTimer timer = Build.Add<DisplayTimer>("break timer", hud);
		timer.timer = Build.Label("break time", timer.gameObject);
		timer.subtitle = Build.Label("break subtitle", timer.gameObject);

		ConsumableDisplay consumable = Build.Add<ConsumableDisplay>("consumable display", hud);
		consumable.gameObject.AddComponent<PredefAnimation>();
		consumable.label = Build.Label("label", consumable.gameObject);
		consumable.itemId = "double-tap";

		// Each combo's lookup name is the same string as its object name, so both combos are built
		// by this one loop.
		foreach (string combo in new[] { "chain reaction", "saving streak" })
		{
			ComboEffect effect = Build.Add<ComboEffect>(combo, hud);
			effect.lookupName = combo;
			effect.uiCamera = camera;
			Build.Label("label", effect.gameObject);
			Build.Add<UISprite>("text", effect.gameObject);
			Build.Add<UISprite>("sprite", effect.gameObject);
		}
	}

	// The results screen as GameOverUIManager finds it: stamps and stars below, the score and cash
	// tally with the menu and restart buttons on the left, next challenge and store on the right.
	static void Results(GameObject ui)
	{
		GameObject results = Build.Obj("results", ui);
		GameOverUIManager manager = results.AddComponent<GameOverUIManager>();
		// The results camera hangs under "ui", not under "results", so it is not a child of the
		// screen it shows.
		manager.uiCamera = Build.Add<Camera>("results camera", ui);

		GameObject bottom = Build.Obj("bottom", results);
		bottom.AddComponent<UIAnchor>();
		foreach (string name in new[] { "star-1", "star-2", "star-3" }) Build.Add<UISprite>(name, bottom);
		Build.Obj("drawer", bottom);
		Build.Obj("Sprite (challenge)", bottom);
		Build.Label("Sprite (failed)", bottom, "FAILED");
		Build.Label("Sprite (cleared)", bottom, "CLEARED");
		manager.spriteFlag = Build.Add<UISprite>("flag", bottom);

		GameObject left = Build.Obj("left", results);
		left.AddComponent<UIAnchor>();
		GameObject labels = Build.Obj("labels", left);
		// Each row gets a "Label" whose text is its own name and an empty "value" label; score and
		// combo also get a NEW BEST stamp, while money instead gets the cash animator and a
		// "bonus" label.
		foreach (string name in new[] { "money", "score", "combo" })
		{
			GameObject row = Build.Obj(name, labels);
			Build.Label("Label", row, name);
			UILabel value = Build.Label("value", row);
			// The continue skips the cash animator for score and combo, so only the money row
			// counts cash.
			if (name != "money")
			{
				Build.Label("stamp", Build.Add<UISprite>("newbest", row).gameObject, "NEW BEST");
				continue;
			}
			GameOverCashAnimator cash = value.gameObject.AddComponent<GameOverCashAnimator>();
			cash.labelCash = value;
			cash.labelCompletionCash = Build.Label("bonus", row);
		}
		// Both buttons send their messages to "results", where GameOverUIManager lives.
		Build.Button("button menu", left, results, "OnQuitButton");
		Build.Button("button restart", left, results, "OnRestartButton");

		GameObject right = Build.Obj("right", results);
		right.AddComponent<UIAnchor>();
		GameObject offset = Build.Obj("offset", right);
		Build.Button("button next challenge", offset, results, "OnNextLevelButton");
		Build.Button("button store", offset, results, "OnButtonStore");

		Build.Obj("dimmer", results);
		Build.Label("level name", results);
	}

	// The pause panel slides in with its tween, under the camera that PausePanel switches on only
	// while it is shown; its music and sound toggles show one state each. Each button has a label.
	static void Pause(GameObject ui)
	{
		Camera camera = Build.Add<Camera>("pause camera", ui);
		// The panel is a child of the pause camera's object, so it sits under that camera.
		GameObject panel = Tween<TweenPosition>(Build.Obj("paused", camera.gameObject)).gameObject;
		panel.AddComponent<PausePanel>().uiCamera = camera;
		Build.Label("title", panel, "PAUSED");
		// Two passes give four buttons: "music on", "sound on", "music off" and "sound off"; the
		// two music buttons share one message and the two sound buttons share the other.
		foreach (string state in new[] { " on", " off" })
		{
			Build.Label("Label", Build.Button("music" + state, panel, panel, "OnMusicToggle"), "music" + state);
			Build.Label("Label", Build.Button("sound" + state, panel, panel, "OnSFXToggle"), "sound" + state);
		}
		// The message name is "On", the name with its first letter upper-cased, then "Button":
		// "resume" gives OnResumeButton and "help" gives OnHelpButton.
		foreach (string name in new[] { "resume", "quit", "restart", "help" })
			Build.Label("Label", Build.Button(name, panel, panel, "On" + char.ToUpper(name[0]) + name.Substring(1) + "Button"), name);
	}

	// The round's dialogs, shown one at a time: insurance, new vehicle or power, the mode objective
	// and the two tutorials.
	static void Dialogs(GameObject ui)
	{
		GameObject dialogs = Build.Obj("dialogs", ui);
		// As with the results, the dialog camera is a child of "ui", not of "dialogs".
		dialogs.AddComponent<DialogManager>().uiCamera = Build.Add<Camera>("dialog camera", ui);
		// The atlas is given only to the new-something dialog's image.
		UIAtlas atlas = Build.Add<UIAtlas>("dialog atlas", dialogs);

		InsuranceDialog insurance = Build.Dialog<InsuranceDialog>("insurance", dialogs);
		insurance.angel = Build.Obj("angel", insurance.gameObject);
		insurance.devil = Build.Obj("devil", insurance.gameObject);

		NewSomethingDialog news = Build.Dialog<NewSomethingDialog>("new something", dialogs);
		news.title = Build.Add<UISprite>("title", news.gameObject);
		news.imageContainer = Build.Obj("image container", news.gameObject);
		news.image = Build.Add<UISprite>("image", news.imageContainer);
		news.image.atlas = atlas;
		news.arrow = Build.Obj("arrow", news.gameObject);
		news.halo = Build.Obj("halo", news.gameObject);

		ObjectiveDialog objective = Build.Dialog<ObjectiveDialog>("objective", dialogs);
		objective.image = Build.Add<UISprite>("image", objective.gameObject);
		objective.headerBackground = Build.Add<UISprite>("header", objective.gameObject);
		objective.angel = Build.Obj("angel", objective.gameObject);
		objective.devil = Build.Obj("devil", objective.gameObject);

		TutorialControls controls = Build.Dialog<TutorialControls>("controls tutorial", dialogs);
		controls.labelStop = Build.Label("stop", controls.gameObject);
		controls.labelAccelerate = Build.Label("accelerate", controls.gameObject);

		TutorialDoubleTap doubleTap = Build.Dialog<TutorialDoubleTap>("double-tap tutorial", dialogs);
		doubleTap.labelGift = Build.Label("gift", doubleTap.gameObject, "Here are __NUMBER__ free double taps!");
		doubleTap.labelExplanation = Build.Label("explanation", doubleTap.gameObject);
		doubleTap.finger = Build.Obj("finger", doubleTap.gameObject);
		doubleTap.car = Build.Obj("car", doubleTap.gameObject);
		doubleTap.tap = Build.Obj("tap", doubleTap.gameObject);
		// Tween returns the TweenColor, so GetComponent is called on it to get back the sprite on
		// the same object.
		doubleTap.tapSprite = Tween<TweenColor>(Build.Add<UISprite>("sprite", doubleTap.tap).gameObject).GetComponent<UISprite>();
		doubleTap.carSprite = Tween<TweenColor>(Build.Add<UISprite>("sprite", doubleTap.car).gameObject).GetComponent<UISprite>();
	}

	// A tween that waits for its script to play it.
	static T Tween<T>(GameObject go) where T : UITweener
	{
		// Every tween made here runs for 0.3 seconds, the same as the loading screen's fader.
		T tween = go.AddComponent<T>();
		tween.duration = 0.3f;
		tween.enabled = false;
		return tween;
	}

	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject go = Build.Obj(name, parent);
		// The old active flag turns the object off as soon as it is made.
		go.active = false;
		return go;
	}
}
