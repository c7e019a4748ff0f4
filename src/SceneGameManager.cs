/*
 * Runs one challenge round as a Unity component. Start reads the challenge chosen in GameSetup (or
 * a scene-placed SceneDataSpecification), loads the map layers, resets the static vehicle managers
 * and copies the tuning data into fields. DelayedStart then pauses for tutorials before switching
 * to normal play. Each unpaused Update drives a small state machine that computes the score for
 * the mode, checks end conditions, offers insurance, injects cars and ramps up traffic. Car events
 * raised elsewhere feed the counters only during normal play. At game over the stats are computed
 * once, and the save and analytics run once through SaveAndLogChallenge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneGameManager : MonoBehaviour
{
	/// <summary>
	/// Values held in `state`. UpdateGameState acts only on normal play, after crash and game over
	/// UI, so in any other state Update runs no round logic. ChangeState gives entry actions to
	/// those three states and to insurance.
	/// </summary>
	public const int STATE_NORMAL_PLAY = 0;
	public const int STATE_AFTER_CRASH = 1;
	public const int STATE_SHOW_COMPLETED_MISSIONS = 2;
	public const int STATE_CRASH_SCORING = 3;
	public const int STATE_GAMEOVER_UI = 4;
	public const int STATE_HELP_UI = 5;
	public const int STATE_CRASH_HELP_UI = 6;
	public const int STATE_INSURANCE = 7;
	public const int STATE_PREGAME = 8;
	public const int STATE_LOADING_SCENE = 9;
	
	/// <summary>
	/// Frame-rate thresholds for TrackPerformance. Below 30 fps it moves to the 0.04 s physics
	/// step, and above 40 fps it moves back to 0.02 s. The gap between the two keeps it from
	/// flipping on every evaluation.
	/// </summary>
	private const float SLOW_PHYSICS_TRIGGER = 30f;
	private const float FAST_PHYSICS_TRIGGER = 40f;
	private const float FAST_LESS_ACCURATE_PHYSICS = 0.04f;
	private const float SLOW_MORE_ACCURATE_PHYSICS = 0.02f;
	
	/// <summary>
	/// Used twice: as the delay in seconds between a crash and the game over UI, and as the time
	/// over which powerSpeedThrottle falls from 1 to 0 once the game over UI is shown.
	/// </summary>
	private const float GAMEOVER_TIME_TO_STOP = 1f;
	
	private const float OFFSCREEN_DELETE_THRESHOLD = 0.35f;
	
	/// <summary>
	/// Set in Awake. ExtendTime, NotifyVehicleAdded and DelayedStart all reach the manager through
	/// this field.
	/// </summary>
	public static SceneGameManager i;
	
	// references
	public SpriteManager[] carSpriteManagers;
	protected GameObject RoadSensorContainer;
	public UIEZPanel panelBigUFO;
	
	// game state
	public int state;
	
	protected int currentLevel = 0;
	
	private int score;
	
	/// <summary>
	/// Start sets both to -1, so the first comparison against a score of 0 and a timer of 0 differs
	/// and forces a UI refresh. CrashInsurance resets timerDisplayed the same way.
	/// </summary>
	private int scoreDisplayed = 0;
	private int timerDisplayed = 0;

	/// <summary>
	/// Invoked once, at the end of DelayedStart, when the round enters normal play.
	/// </summary>
	public Action onObjectiveDismiss;
	
	public SpriteText helpInstructions;
	private bool bestScoreBeaten;
	
	private bool insuranceAlreadyUsed;
	
	// Level objectives
	public ChallengeType gameMode { get; set; } // type of the current level
	
	// helpers to test objectives
	private int anyCarCrashCount;
    /// <summary>
    /// This is the Assassin score. OnCarExplosion increments it only for cars of cData.carType.
    /// </summary>
    private int specialCarCrashCount;
	/// <summary>
	/// Incremented when an Assassin target reaches the end of its segment; any nonzero value ends
	/// the Assassin round.
	/// </summary>
	private int specialCarSaveCount;
	
	/// <summary>
	/// gameTimer advances only in normal play, scaled by timerMultiplier, and is the score in
	/// Survival. endGameTime is the Crash time limit. It is extended by bonuses, insurance and
	/// ExtendTime, and stays 0 for the other modes unless ExtendTime is called.
	/// </summary>
	private float gameTimer;
	private float endGameTime;
	
	/// <summary>
	/// bonusTarget and bonusTargetIncrement go to BonusBar.Initialize. In Crash mode, bonusValue is
	/// the number of seconds OnBonusReached adds to endGameTime.
	/// </summary>
	private int bonusTarget;
	private int bonusTargetIncrement;
	private float bonusValue;
	
	private Challenge challenge;
	private ChallengeData cData;
	
	private ComboEffect chainReaction;
	private ComboEffect savingStreak;

	private bool newBestScore;
	
	// data
	private Item insurance;

	/// <summary>
	/// CarType values combined as bit flags, as shown by the bit loop in Start and the `&amp; ~`
	/// mask in InjectRandomCar.
	/// </summary>
	private CarType validCarTypes;
    private CarType validBonusTypes;
    private CarType validRareTypes;
	

    // Level data
    private int levelGoal;
	
	private bool isReplay;
	
	/// <summary>
	/// Unscaled seconds of normal play, unlike gameTimer. It is reported to analytics on first
	/// completion.
	/// </summary>
	private float gameLength = 0;

	/// <summary>
	/// Tags searched by AllVehiclesToKinematics. The cleanup and the UFO removal search only "Car".
	/// </summary>
	private static string[] vehicleTags = new string[] { "Tram", "Car" };
	
	/// <summary>
	/// Sampling window for TrackPerformance; both are reset after each evaluation.
	/// </summary>
	private int frameCount = 0;
	private float totalDeltaTime = 0f;
	
	/// <summary>
	/// Holds one controller per bit set in validBonusTypes, built in Start.
	/// </summary>
	private List<CarInjectionController> bonusCars = null;

	private float injectionTimer = 0f;
	private float numberOfCarsIncreaseTimer;
	private float afterCrashTimer;

	/// <summary>
	/// Incremented on each successful injection, when BankTruck.StaticUpdate reports a car, and in
	/// NotifyVehicleAdded. Decremented in OnCarCrash during normal play and in RemoveCarFromScene
	/// for cars that had not crashed, so each car is subtracted once.
	/// </summary>
	private int carsOnTheRoad;
	// how many cars should be on the road during the game, which changes over time
	private int currentTargetNumberOfCarsOnTheRoad = 0;

	// max values - used when resetting the game
	private int dataMaximumTargetNumberOfCarsOnTheRoad;
	private int afterCrashInjectedCars;
	
	/// <summary>
	/// Assassin pacing balance. InjectRandomCar adds the per-target ratio when it spawns a target
	/// and subtracts 1 for each other car.
	/// </summary>
	private float opposingCarsCounter;
	private float opposingCarsDecreaseTimer;
	
	private float dataInjectionTimer;
	private float dataMultiInjectionChance;
	private float dataCarOnRoadIncreaseTimerMax;
	private float dataCarOnRoadIncreaseTimerNormal;
	
	/// <summary>
	/// Seconds since the game over UI was entered; drives the throttle ramp.
	/// </summary>
	private float gameOverStopTimer;
	
	/// <summary>
	/// Box centred on the origin, 7.68 units high, 7.68 times the screen aspect ratio wide and 450
	/// deep. Crashed cars whose sprite leaves it are removed.
	/// </summary>
	private Bounds boundsCleanupZone;
	
	private bool won;
	private bool gameOver;
	/// <summary>
	/// Guards SaveAndLogChallenge, which the game over callback, Quit, Restart and NextChallenge
	/// can all call.
	/// </summary>
	private bool savedAndLogged;
	private bool completedForFirstTime;
	
	/// <summary>
	/// Filled in by CalculateEndGameStats. SaveAndLogChallenge compares the before and current cash
	/// totals to detect crossing a cash milestone.
	/// </summary>
	private int cashCollected = 0;
	private int cashEarnedBeforeMission = 0;
	private int cashEarnedCurrent = 0;
	
	// the power bar
	public float timerMultiplier = 1;
	
	// analytics
	private static int[] cashMilestones = new int[]{1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000};
	/// <summary>
	/// Milestone tables for analytics. The lost, played and completed tables are matched by exact
	/// equality with running totals. cashMilestones is matched by crossing between the cash before
	/// and after the round.
	/// </summary>
	private static int[] lostMilestones = new int[] { 1,3,5,10,20,50,100,200,500,1000,5000,10000 }; 
	private static int[] challengePlayedGroups = new int[] { 0,5,10,20,50,100,200,500,1000,2000,5000,10000,20000,50000,10000 }; 
	private static int[] challengeCompletedGroups = new int[] { 0,1,2,5,10,15,20,25,30,35,40,45,50,70,100,120,150,175,200 }; 
	
	/// <summary>
	/// Static flag read by Update, set by PauseSimulation and cleared by ResumeSimulation.
	/// </summary>
	public static bool simulationPaused = false;
	
	// AssassinStuff
	private float dataOpposingCarPerTarget = 2f;
	private float dataOpposingCarsDecreaseDelay = 10;
	private float opposingCarsDecreaseValue = 0.5f;
    private float dataOpposingCarsPerTargetMin = 0.5f;
	
	/// <summary>
	/// Set by PauseInjection. While it is above 0 it counts down instead of the injection check
	/// running.
	/// </summary>
	private float pauseInjectionTimer = 0f;
	
	private float coinTimer = 1f;
	
	/// <summary>
	/// Indexed by (int)challenge.data.map in LoadLayers to build resource paths such as
	/// "levels/layers/river_top", so the map value must lie in 0 to 8.
	/// </summary>
	private string[] levelPrefabPrefixNames = new string[]{"downtown", "freeway", "interchange", "mainstreet", "newyork", "rio", "river", "roundabout", "sanfrancisco"};
	
	// called before start
	private void Awake()
	{
		// Runs before any Start, so other scripts' Start methods can already use `i`.
		i = this;
	}
	
	// Use this for initialization
	private void Start()
	{		
		SceneTransitions.UnblockInput();

		SolvaRaAudioManager.StopAll();//Quick Fix

		// Static state survives a scene reload, so these vehicle classes are reset at the start of
		// every round.
		Angelmobile.Reset ();
		Demonmobile.Reset ();
		
		Globals.boostActivated = false;
		Globals.powerSpeedThrottle = 1f;
		
	    // A SceneDataSpecification placed in the scene overrides whatever mission GameSetup holds.
	    if (FindObjectOfType(typeof(SceneDataSpecification)) != null) 
		{
		    SceneDataSpecification sds = FindObjectOfType(typeof(SceneDataSpecification)) as SceneDataSpecification;
            GameSetup.SetMission(sds.GetChallenge());
        }
        
	    challenge = GameSetup.chal;
		cData = challenge.data;
	    gameMode = challenge.type;	

		// A seed of -1 seeds the generator from the clock ticks, truncated to int. Any other value
		// repeats the same random sequence each round.
		UnityEngine.Random.seed = cData.seed == -1 ? (int)DateTime.Now.Ticks : cData.seed;
				
		insurance = ItemMaster.GetItemById("insurance-certificate");
		
		isReplay = ChallengeMaster.IsNextChallengeUnlocked(challenge);
		
		// Must follow the assignment to `challenge`, because LoadLayers reads that field and not
		// the argument passed here.
		ApplyChallenge(GameSetup.chal);
		
		Globals.powerSpeedThrottle = 1f;
		
		score = 0;
		
		newBestScore = false;
		
        scoreDisplayed = -1;
		timerDisplayed = -1;

		gameLength = 0f;
		anyCarCrashCount = 0;
		specialCarCrashCount = 0;
		
		BankTruck.StaticGameInit();
		Police.StaticGameInit();
		TNTCar.StaticGameInit();
		
		Angelmobile.StaticGameInit();
		Demonmobile.StaticGameInit();

        Bulldozer.StaticInit();
		TimeDelorean.StaticGameInit();
		
		Tram.StaticInit();
		
		EventManager.ins.Init(cData.events);
		
		int discount = 0;
		// Assassin and Crash take the Demonmobile discount, the other modes the Angelmobile one.
		// The result is clamped to at least 1, so a target of 10 with a discount of 12 becomes 1.
		if (gameMode == ChallengeType.Assassin || gameMode == ChallengeType.Crash)
			discount = Demonmobile.GetDiscount();
		else
			discount = Angelmobile.GetDiscount();
		bonusTarget = Mathf.Max(1, cData.bonusTarget - discount);
		
		bonusTargetIncrement = cData.bonusIncrement;
		bonusValue = cData.bonusValue;
		
		// Only Crash gets a time limit from the data. Save and Assassin keep their timer and end
		// time unchanged here.
		switch (gameMode) {
		case ChallengeType.Crash:
			gameTimer = 0;
			endGameTime = cData.time;
			break;
		case ChallengeType.Survival:
			gameTimer = 0;
			break;
		}
		
		currentLevel = GameSetup.currentLevelInt;
		
		// Only the first goal entry is used as the win threshold.
		levelGoal = challenge.data.goals[0];
		
	    currentTargetNumberOfCarsOnTheRoad = cData.carOnRoadInitial;
		dataMaximumTargetNumberOfCarsOnTheRoad = cData.carOnRoadMax;
		
		injectionTimer = 0;
		numberOfCarsIncreaseTimer = cData.carOnRoadIncreaseTimerNormal;
		
		dataInjectionTimer = cData.injectionTimer;
		
		dataMultiInjectionChance = cData.multiCarInjectionChance;
		
		dataCarOnRoadIncreaseTimerMax = cData.carOnRoadIncreaseTimerMax;
		dataCarOnRoadIncreaseTimerNormal = cData.carOnRoadIncreaseTimerNormal;
		
		dataOpposingCarPerTarget = cData.assassinRatioStart;
		dataOpposingCarsDecreaseDelay = cData.assassinRatioDecreaseTime;
		opposingCarsDecreaseValue = cData.assasingRatioDecreaseBy;
		dataOpposingCarsPerTargetMin = cData.assassinRatioMin;
		
		// create road sensors
		GetComponent<RoadSensorCreator>().CreateRoadSensors();

		// create the UI objects
		InitializeUI();
		
        // Simulation is resumed but state is PREGAME, so UpdateGameState does nothing until
        // DelayedStart has shown the tutorials.
        ResumeSimulation();
        
        state = STATE_PREGAME;
        
		PlayerData.i.onNewGame ();

		if (gameMode == ChallengeType.Save)
			PlayerData.i.incStat (StatType.SAVE_GAMES_PLAYED, 1);
		else
			PlayerData.i.incStat (StatType.CRASH_GAMES_PLAYED, 1);


		// set cleanup zone
		float size = 7.68f;
		// With a 16:9 ratio, width = 7.68 × 1.777… ≈ 13.65 units.
		boundsCleanupZone = new Bounds( new Vector3(0, 0, 0), new Vector3(size * AspectRatios.GetCalculatedRatio(), size, 450) );

		insuranceAlreadyUsed = false;

		// GameObject.Find returns null if no object has this name, and GetComponent would then
		// throw, so the scene must contain the panel.
		panelBigUFO = GameObject.Find("Big UFO Panel").GetComponent<UIEZPanel>();

		panelBigUFO.Dismiss();

		chainReaction = ComboEffect.GetByName("chain reaction");
        savingStreak = ComboEffect.GetByName("saving streak");

		// Both combos report completion here, which pays cash through InGameCashManager.
		chainReaction.onComboCompleted = OnChainReactionDone;
        savingStreak.onComboCompleted = OnSavingStreakDone;
		

        BonusBar.Initialize(challenge, bonusTarget, bonusTargetIncrement, OnBonusReached);
        
        opposingCarsDecreaseTimer = dataOpposingCarsDecreaseDelay;
		
        // useSpecifiCars, when not None, replaces the unlocked basic cars entirely.
        validCarTypes = CarDataMaster.GetUnlockedCars(CarFlags.Category_Basic, challenge.type);
        if (challenge.data.useSpecifiCars != CarType.None)
        	validCarTypes = challenge.data.useSpecifiCars;
        Debug.Log("normal cars: " + validCarTypes);

        validBonusTypes = CarDataMaster.GetUnlockedCars(CarFlags.Category_Bonus, challenge.type);
        Debug.Log("bonus cars: " + validBonusTypes);
        validRareTypes = CarDataMaster.GetUnlockedCars(CarFlags.Category_Rare, challenge.type);
        Debug.Log("rare cars: " + validRareTypes);

        Debug.Log("rate car change: " + Globals.Data.rareCarChance);

		bonusCars = new List<CarInjectionController>();
        if (validBonusTypes != CarType.None) {
            // Tests each single-bit value from 1 up to 2^29. For example, validBonusTypes = 5
            // yields controllers for CarType 1 and CarType 4.
            for (int i=1073741823,ct=1; ct<i;ct*=2) {
                if (((int)validBonusTypes&ct)>0) {
                    bonusCars.Add(CarInjectionController.Get((CarType)ct));
                }
            }
        }

        // Get may return null entries; they are skipped here and in InjectRandomCar.
        foreach (CarInjectionController c in bonusCars) {
            if (c != null) {
                c.Reset();
            }
        }

		SolvaRaAudioManager.ins.cityAmbiance.Play();//Now this sound will keep playing no matter if paused or not


		if (AppSettings.TESTING) {
			Debug.Log (string.Format ("Starting challenge {0}-{1} --- injection: {2} - initalCarsMax: {3} - carMaxIncrease: {4} - multi: {5} - bonusAt: {6} - bonusInc: {7} - specialCar: {8}"
				, challenge.data.world, challenge.data.order, challenge.data.injectionTimer, challenge.data.carOnRoadInitial, challenge.data.carOnRoadIncreaseTimerNormal, challenge.data.multiCarInjectionChance
				, challenge.data.bonusTarget, challenge.data.bonusIncrement, challenge.data.bonusCarChance));
		}

		// Every round starts on the accurate 0.02 s step, and TrackPerformance adjusts it from
		// there.
		Time.fixedDeltaTime = SLOW_MORE_ACCURATE_PHYSICS;

		StartCoroutine (DelayedStart ());
	}
	
	private IEnumerator DelayedStart() {

		// A short wait, in scaled time, before the challenge is announced and props are set up.
		yield return new WaitForSeconds (.1f);

		MessageCentral.Publish (GameMessages.ChallengeStarted);

		PropsManager.ins.Init (cData.props);



		SolvaRaAudioManager.PlayStartEffect ();

		ItemMaster.CheckUnlockAtLevelStart (challenge);



		IEnumerable<Item> availableTutorials = TutorialManager.GetAvailableTutorialsOnStart (challenge);

		BoostManager.ShowIfPossible ();


		
		// The round stays paused while every tutorial runs. Each is awaited in turn through its
		// coroutine.
		i.PauseSimulation();

		

		foreach (Item tutorial in availableTutorials) {
			Debug.Log ("Tutorial " + tutorial.data.name);
			yield return StartCoroutine (TutorialManager.ShowTutorial (tutorial, Vector3.one));
			// don't mark as seen if displayed at every mode change
			if (!tutorial.data.id.StartsWith ("mode")) {
				tutorial.pd.tutorialShown = true;
			}
		}

		// After the available tutorials, the item for the current mode is passed to ShowTutorial.
		switch (challenge.type) {
		case ChallengeType.Assassin:
			yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("mode-assassin"), Vector3.one));
			break;
		case ChallengeType.Crash:
			yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("mode-crash"), Vector3.one));
			break;
		case ChallengeType.Save:
			yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("mode-save"), Vector3.one));
			break;
		case ChallengeType.Survival:
			yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("mode-survival"), Vector3.one));
			break;
		}

		// Play begins only here: resume, enter normal play, then notify the listener.
		i.ResumeSimulation();

		state = STATE_NORMAL_PLAY;
		if (onObjectiveDismiss != null) {
			onObjectiveDismiss ();
		}
	}
	
	private void OnDestroy () {
		MessageCentral.Publish (GameMessages.ChallengeEnded);
	}

	/// <summary>
	/// Round logic, performance tracking and cleanup all stop while time is frozen or the
	/// simulation is paused.
	/// </summary>
	private void Update() {
		if (Time.timeScale != 0 && !simulationPaused) {
			UpdateGameState ();
			TrackPerformance ();
			cleanupCrashedCars ();
		}
	}

	/// <summary>
	/// Every 101 frames it averages the frame rate. For example, 101 frames in 4 s gives 25.25 fps;
	/// if the step is 0.02, that is below 30, so it switches to 0.04. It switches only when the
	/// current step equals one of the two constants.
	/// </summary>
	private void TrackPerformance() {
		frameCount++;
		totalDeltaTime += Time.deltaTime;

		if (frameCount > 100) {
			float fps = frameCount / totalDeltaTime;
			Debug.Log ("Evaluating performance: " + fps + " fps with fixed time step at " + Time.fixedDeltaTime);

			if (Time.fixedDeltaTime == FAST_LESS_ACCURATE_PHYSICS && fps > FAST_PHYSICS_TRIGGER) {
				Debug.Log ("Performance tracking: switching to slow, more accurate physics");
				Time.fixedDeltaTime = SLOW_MORE_ACCURATE_PHYSICS;
			} else if (Time.fixedDeltaTime == SLOW_MORE_ACCURATE_PHYSICS && fps < SLOW_PHYSICS_TRIGGER) {
				Debug.Log ("Performance tracking: switching to fast, less accurate physics");
				Time.fixedDeltaTime = FAST_LESS_ACCURATE_PHYSICS;
			}

			frameCount = 0;
			totalDeltaTime = 0f;
		}
	}

	/// <summary>
	/// Entry actions run before `state` is assigned, so the checks against STATE_INSURANCE see the
	/// state being left.
	/// </summary>
	private void ChangeState(int newState) {
		switch (newState) {
		case STATE_NORMAL_PLAY:
			// Leaving insurance resumes physics half a second later through Invoke by method name.
			if (state == STATE_INSURANCE) {
				Invoke ("ResumeSimulation", 0.5f);
			}
			PowerButtonsManager.BringIn();
			break;
		case STATE_INSURANCE:
			PowerButtonsManager.Dismiss();
			PauseSimulation();
			TutorialManager.ShowInsurance (OnInsuranceCallback);
			break;
		case STATE_AFTER_CRASH:
			if (state == STATE_INSURANCE) {
				Invoke ("ResumeSimulation", 0.5f);
			}
			PowerButtonsManager.OnGameOver();
			afterCrashTimer = GAMEOVER_TIME_TO_STOP;
			break;
		case STATE_GAMEOVER_UI:
			// Entering the game over UI computes and records the end stats once.
			gameOverStopTimer = 0;
			CalculateEndGameStats();
			PowerButtonsManager.Dismiss();
			ScoreUIManager.HideAll();
			BonusBar.Hide();
			SolvaRaAudioManager.StopAll ();
			SolvaRaAudioManager.PlayBackgroundGameOverMusic();
			break;
		}
		state = newState;	
	}
	
	protected void UpdateGameState() {
		switch (state) {
		case STATE_NORMAL_PLAY:
			// check end game state
			switch (gameMode) {
			case ChallengeType.Crash:
				score = (int) PlayerData.i.GetStat(StatType.CARS_EXPLODED).currentGameValue;
				break;
			case ChallengeType.Assassin:
				score = specialCarCrashCount;
				break;
			case ChallengeType.Save:
				score = (int) PlayerData.i.currentSaveScore;
				break;
			case ChallengeType.Survival:
				score = (int) gameTimer;
				break;
			}

			// Reaching the goal ends the round even if a crash or timeout happens in the same
			// frame, so the checks below are skipped then.
			if (score >= levelGoal) {
				ChangeState(STATE_GAMEOVER_UI);
				return;
			}

			// Reached only while the goal is not met, so the countdown UI gets the current
			// progress.
			CountdownManager.ScoreUpdate(score, levelGoal);
			
			// In Save and Survival, any crash ends the round. Insurance is offered when it is
			// unlocked and InsuranceDialog allows it for this score.
			if (anyCarCrashCount > 0 && (gameMode == ChallengeType.Save || gameMode == ChallengeType.Survival)) {
				if (insurance != null && insurance.unlocked && InsuranceDialog.IsAvailable(score, levelGoal)) {
					ChangeState(STATE_INSURANCE);
				} else {
					ChangeState(STATE_AFTER_CRASH);
				}
			} else if (gameTimer >= endGameTime && gameMode == ChallengeType.Crash) {
				if (insurance != null && insurance.unlocked && InsuranceDialog.IsAvailable(score, levelGoal)) {
					ChangeState(STATE_INSURANCE);
				} else {
					ChangeState(STATE_GAMEOVER_UI);					
				}
			} else if (specialCarSaveCount > 0 && gameMode == ChallengeType.Assassin) {
				ChangeState (STATE_GAMEOVER_UI);	
			}
						
			// A transition above skips the rest of the frame, so no timers or injections run on
			// the frame the round ends.
			if (state != STATE_NORMAL_PLAY) {
				return;
			}
			
			if (BankTruck.StaticUpdate(Time.deltaTime)) { // also returns true for Flashbang car
				carsOnTheRoad++;
			}
			
			EventManager.ins.UpdateManager(score);
			// decrease counters
			injectionTimer -= Time.deltaTime;
			numberOfCarsIncreaseTimer -= Time.deltaTime;
			
			gameTimer += Time.deltaTime * timerMultiplier;
			
			gameLength += Time.deltaTime;
			
			Demonmobile.StaticUpdate();
			Angelmobile.StaticUpdate();
			
			// check if it's time to inject cars on the road
			if (pauseInjectionTimer > 0)
			{
				pauseInjectionTimer -= Time.deltaTime;
			}
			else if (injectionTimer <= 0)
			{
				// reset injection timer
				injectionTimer = dataInjectionTimer;

				// check if there is a need for new cars
				if (carsOnTheRoad < currentTargetNumberOfCarsOnTheRoad)
				{
					bool injected = false;
					// Injects at least one car and repeats while a random roll stays under the
					// multi-injection chance. With a chance of 0.25, one car appears 75% of the
					// time and two about 19%. The target count is not rechecked between
					// injections.
					do {
						InjectRandomCar();
						// check if we can inject another one
						injected = UnityEngine.Random.value < dataMultiInjectionChance;
					} while ( injected );
				}
			}
			
			// if it's time to increase cars on road
			if (numberOfCarsIncreaseTimer <= 0)
			{
				// reset the counter
				numberOfCarsIncreaseTimer = dataCarOnRoadIncreaseTimerNormal;
				
				// increase cars on road, up to the maximum for that challenge
				currentTargetNumberOfCarsOnTheRoad = Mathf.Min(currentTargetNumberOfCarsOnTheRoad + 1, dataMaximumTargetNumberOfCarsOnTheRoad);
			}

			// AssassinStuff
			if (gameMode == ChallengeType.Assassin) {
				// Every delay period the opposing-cars ratio drops by the decrease value, down to
				// the minimum. For example, 2 → 1.5 → 1 → 0.5, which makes targets more frequent.
				opposingCarsDecreaseTimer -= Time.deltaTime;
				if (opposingCarsDecreaseTimer < 0)
				{
					opposingCarsDecreaseTimer = dataOpposingCarsDecreaseDelay;
					dataOpposingCarPerTarget = Mathf.Max(dataOpposingCarsPerTargetMin, dataOpposingCarPerTarget - opposingCarsDecreaseValue);
				}
			}

			// end 'AssassinStuff'
			
			bool updateScoresInBonus = false;
			
			// update UI
			if (updateScoresInBonus || timerDisplayed != (int)gameTimer) 
			{
				ScoreUIManager.UpdateTimerDisplay(gameTimer, endGameTime);
				
				timerDisplayed = (int)gameTimer;
				
				// In the last 5 seconds before endGameTime, the low-timer effect fires on each
				// redraw. With endGameTime 0 the second test is never true.
				if (endGameTime - gameTimer <= 5f && endGameTime - gameTimer > 0) {
					ScoreUIManager.OnLowTimer();
				}
			}
				
			if (scoreDisplayed != score)
			{
				scoreDisplayed = score;
				
				ScoreUIManager.UpdateScoreUI(score, gameTimer);
			}
			break;
		case STATE_AFTER_CRASH:
			
			// After one second of countdown, the round moves to the game over UI.
			afterCrashTimer -= Time.deltaTime;
			
			if (afterCrashTimer < 0) {
				ChangeState(STATE_GAMEOVER_UI);	
			}
			
			break;
		case STATE_GAMEOVER_UI:
			gameOverStopTimer += Time.deltaTime;
			// The throttle falls linearly to 0. For example, 0.25 s after game over it is 0.75,
			// and from 1 s on it is 0.
			Globals.powerSpeedThrottle = Mathf.Max(0f, 1f - gameOverStopTimer / GAMEOVER_TIME_TO_STOP);
			break;
		}
	}
	
	public void OnCarCrash(Car c) {
		
		// The gizmo is shown in Save and Survival even after the round has ended. The counters
		// below change only during normal play.
		if (gameMode == ChallengeType.Save || gameMode == ChallengeType.Survival)
		{
			if (c.selectGizmo != null)
			{
				c.selectGizmo.Show(1.0f); // this also plays the 'unsafe' sound
			}
		}
		
		
		if (state != STATE_NORMAL_PLAY) {
			return;
		}
		
		anyCarCrashCount++;
		// The crashed car stops counting here, which is why RemoveCarFromScene skips crashed cars.
		carsOnTheRoad--;
	}
	
	public void OnCarReachedEndOfSegment(Car veh) {
		if (state != STATE_NORMAL_PLAY) {
			return;
		}
		
		bool countsAsSave = false;
		switch (gameMode) {
		case ChallengeType.Save:
			countsAsSave = true;
			break;
		case ChallengeType.Survival:
			countsAsSave = true;
			break;
		case ChallengeType.Assassin:
			// Assassin does not score saves; it only counts targets that escape.
			if (cData.carType == veh.type) {
				specialCarSaveCount++;
			}
			break;
		}
		if (countsAsSave) {
			// The car's score value becomes both the stat increase and the number of +1 popups. A
			// car worth 3 shows three.
			int points = veh.GetScoreValue();
			PlayerData.i.incStat(StatType.CAR_SAVED, points);
			InGameCashManager.OnCarSaved(veh);
			
			SolvaRaAudioManager.PlayIncreaseCounter();
			
			for (int i = 0; i < points; i++) {
				ScoreUIManager.ShowPlusOne();
			}
		}
		
		// BonusBar is told of every car that reaches the end of its segment in normal play,
		// whatever the mode.
		BonusBar.OnCarSaved(veh);
		
		if (gameMode == ChallengeType.Save || gameMode == ChallengeType.Survival) {
            savingStreak.OnComboEvent();
        }
	}
	
	public void OnCarReachExitSensor(BaseVehicle c, Vector3 exitPosition) {
		
	}
	
	public void OnCarExplosion(Car c) {
		if (state != STATE_NORMAL_PLAY) {
			return;
		}
		
		// Each target explosion counts towards the Assassin score before any points are handed
		// out.
		if (gameMode == ChallengeType.Assassin && c.type == cData.carType) {
			specialCarCrashCount++;
		}
		
		if (gameMode == ChallengeType.Crash || gameMode == ChallengeType.Assassin) {
			int points = c.GetScoreValue();
			PlayerData.i.incStat(StatType.CARS_EXPLODED, points);
			chainReaction.OnComboEvent();

			if (gameMode == ChallengeType.Assassin && c.type == cData.carType) {
				InGameCashManager.OnCarExplosionAssassinTarget(c);
			} else {
				InGameCashManager.OnCarExplosion(c);
			}
			
			// Popups appear for every explosion in Crash, but only for targets in Assassin.
			if (gameMode == ChallengeType.Crash || (gameMode == ChallengeType.Assassin && c.type == cData.carType)) {
				for (int i = 0; i < points; i++) {
					ScoreUIManager.ShowPlusOne();
				}
			}
		}
		
		BonusBar.OnCarExplode(c);
		
	}
	
	public void OnInsuranceCallback(DialogResponse response) {
		// Responses arriving after the state has changed are ignored.
		if (state != STATE_INSURANCE) { return; }
		
		// YES consumes one certificate. Save and Survival clear the road with the UFO; other modes
		// get extra time. NO ends Crash and Assassin at once and sends the others through the
		// after-crash delay.
		if (response == DialogResponse.YES) {
			insurance.pd.Remove(1);
			PlayerData.i.incStat(StatType.INSURANCE_USED, 1);
			if (gameMode == ChallengeType.Survival || gameMode == ChallengeType.Save) {
				StartCoroutine(RemoveCrashedCarsWithUFO());
			} else {
				CrashInsurance();
			}
		} else {
			if (gameMode == ChallengeType.Crash || gameMode == ChallengeType.Assassin) {
				ChangeState(STATE_GAMEOVER_UI);	
			} else {	
				ChangeState(STATE_AFTER_CRASH);	
			}
		}
		
	}
	
	/// <summary>
	/// Pause and resume use this on every object tagged "Tram" or "Car"; each must carry a
	/// BaseVehicle component.
	/// </summary>
	protected static void AllVehiclesToKinematics(bool kinematic) {
		foreach (string tag in SceneGameManager.vehicleTags) {
			GameObject[] cars = GameObject.FindGameObjectsWithTag(tag);
			foreach (GameObject go in cars)  {
				if (kinematic) {
					go.GetComponent<BaseVehicle>().DisableRigidBody();
				} else {
					go.GetComponent<BaseVehicle>().EnableRigidBody();
				}
			}	
		}
	}
	
	protected void CrashInsurance() {
		// so set new game over time and continue the game
		endGameTime = endGameTime + Globals.Data.extraTimeInsurance + 0.1f;
		timerDisplayed = -1;
		
		ChangeState(STATE_NORMAL_PLAY);	
	}
	
	/// <summary>
	/// Runs while the simulation is paused from the insurance state. The timeline is a 1 s wait,
	/// the UFO panel, 1 s, beam effects and sprite fades on every "Car", the crash counters
	/// cleared, 1.5 s, every "Car" removed, 1.5 s, then the panel is dismissed and normal play
	/// resumes.
	/// </summary>
	protected IEnumerator RemoveCrashedCarsWithUFO() {
		yield return new WaitForSeconds(1f);
		
		panelBigUFO.BringIn();

		yield return new WaitForSeconds(1f);
		
		// alien sound
		SolvaRaAudioManager.PlayTeleport();
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Car");
		foreach (GameObject go in gos) {
			Vector3 pos = new Vector3(go.transform.position.x, go.transform.position.y, -14f);
			
			VisualEffectManager.i.Show(VisualEffectManager.BEAM_UP, pos, Quaternion.identity);
			
			FadeSprite.Do(go.GetComponent<Car>().GetSprite(), EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 1f, 0f, null, null);
		}
		
		// remove the counter
		anyCarCrashCount = 0;
		specialCarCrashCount = 0;
		
		yield return new WaitForSeconds(1.5f);
		
		gos = GameObject.FindGameObjectsWithTag("Car");
		foreach (GameObject go in gos) {
			RemoveCarFromScene(go.GetComponent<Car>());
		}

		yield return new WaitForSeconds(1.5f);

		panelBigUFO.Dismiss();
				
		ChangeState(STATE_NORMAL_PLAY);	
	}
	
	/// <summary>
	/// Runs every unpaused frame. A car is removed only once it has crashed, its rigidbody has come
	/// to rest and its sprite no longer overlaps the cleanup zone. Every "Car"-tagged object must
	/// carry a Car component.
	/// </summary>
	protected void cleanupCrashedCars() {
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Car");
		foreach (GameObject go in gameObjects) {
			Car car = go.GetComponent<Car>();
			
			
			if (car.crashed && car.rigidbody.velocity == Vector3.zero ) {
				if (!car.GetSprite().renderer.bounds.Intersects(boundsCleanupZone)) {
					RemoveCarFromScene(go.GetComponent<Car>());	
				}
			}
		}
	}
	
	/// <summary>
	/// Updates the best score and the win flag, marks the challenge cleared with one star and
	/// force-unlocks the next one. It then applies the completion bonus and records cash totals for
	/// milestone logging. After updating the play stats, it hands everything to the game over UI.
	/// </summary>
	protected void CalculateEndGameStats() {
		EventManager.ins.OnGameOver();
		
		PropsManager.ins.OnGameOver ();
		
		if (score > challenge.mpd.bestScore) {
			challenge.mpd.bestScore = score;
			newBestScore = true;
		}
		
		gameOver = true;
		
		won = score >= levelGoal;


		if (!won && gameMode == ChallengeType.Crash) {
			SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.crashTimerBuzz);
		}

		completedForFirstTime = false;
		if (won) {
			if (challenge.mpd.starsEarned <= 0) {
				completedForFirstTime = true;
			}
			challenge.mpd.starsEarned = 1;
			
			// for now the next challenge is automatically unlocked
			Challenge nextChallenge = ChallengeMaster.GetNextChallenge(challenge);
			if (nextChallenge != null) {
				nextChallenge.mpd.forceUnlocked = true;
			}
		}
		
		cashCollected = (int) PlayerData.i.GetStat(StatType.CASH_EARNED).currentGameValue;
		int completionBonus = InGameCashManager.ApplyCashChallengeCompletionBonus(challenge.StarsEarned (score));
		
		// Cash held before this round = current total − completion bonus − cash collected in the
		// round. For example, 5200 − 200 − 100 = 4900.
		cashEarnedBeforeMission = (int) PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue - completionBonus - cashCollected;
		cashEarnedCurrent = (int) PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue;
		
		PlayerData.i.incStat (StatType.CHALLENGES_PLAYED, 1);
		if (won) {
			PlayerData.i.incStat (StatType.CHALLENGES_CLEARED, 1);
		} else {
			PlayerData.i.incStat (StatType.CHALLENGES_FAILED, 1);
		}
		
		if (completedForFirstTime) {
			PlayerData.i.incStat (StatType.CHALLENGES_COMPLETED, 1);
		}
		
		challenge.mpd.nbTimesPlayed += 1;

		PlayerData.i.onGameEnd ();

		// The UI calls SaveAndLogChallenge when it is done, and the savedAndLogged flag keeps that
		// to one save.
		GameOverUIManager.OnGameOver(challenge, ScoreUIManager.GetScoreString(score, gameTimer), challenge.StarsEarned(score), cashCollected, completionBonus, newBestScore, won, () => {
			SaveAndLogChallenge();
		});

		SolvaRaAudioManager.StopAll ();

		ItemMaster.CheckForUnlocks ();
	}
	
	/// <summary>
	/// When a player quits mid-round, gameOver is false, so only the save happens and no analytics
	/// are logged.
	/// </summary>
	private void SaveAndLogChallenge() {
		if (savedAndLogged) {
			return;
		}
		MessageCentral.Publish (GameMessages.ChallengeEnded);

		savedAndLogged = true;
		PlayerData.i.Save();
		
		if (gameOver) {
			if (AppSettings.TESTING) {
				Debug.Log("Log analytics");
			}
			// log Challenge Analytics

			AnalyticsComponent.LogLevel(won);
			
			if (completedForFirstTime) { 
				AnalyticsComponent.ChallengeCompleted(gameLength);
			}

			// Each milestone table logs only on the round where the running total equals a listed
			// value, and stops at the first match.
			if (!won) {
				int totalLost = (int) PlayerData.i.GetStat(StatType.CHALLENGES_FAILED).totalValue;
				for(int i=0;i<SceneGameManager.lostMilestones.Length;i++) {
					if( SceneGameManager.lostMilestones[i] == totalLost) {
						AnalyticsComponent.ChallengeFailMilestone( SceneGameManager.lostMilestones[i] );
						break;
					}
				}
			}
			
			int totalPlayed = (int) PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue;
			for(int i=0;i<SceneGameManager.challengePlayedGroups.Length;i++) {
				if( SceneGameManager.challengePlayedGroups[i] == totalPlayed) {
					AnalyticsComponent.ChallengesPlayedMilestone ( SceneGameManager.challengePlayedGroups[i] );
					break;
				}
			}
			
			int totalCompleted = (int) PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue;
			for(int i=0;i<SceneGameManager.challengeCompletedGroups.Length;i++) {
				if( SceneGameManager.challengeCompletedGroups[i] == totalCompleted) {
					AnalyticsComponent.ChallengesCompletedMilestone( SceneGameManager.challengeCompletedGroups[i] );
					break;
				}
			}
			
			// Logs the first milestone crossed this round. For example, from 4900 to 5200 crosses
			// 5000, but from 5000 to 5300 crosses nothing, since the lower bound must be below the
			// milestone.
			for(int i=0;i<SceneGameManager.cashMilestones.Length;i++) {
				if (cashEarnedBeforeMission < SceneGameManager.cashMilestones[i] && cashEarnedCurrent >= SceneGameManager.cashMilestones[i]) {
					AnalyticsComponent.CoinsEarnedMilestone(SceneGameManager.cashMilestones[i], ChallengeMaster.CountCompleted() );
					break;
				}
			}
		}
	}

	protected void InitializeUI() {
		ScoreUIManager.Initialize(challenge);

		// set up score and timer manually first time
		ScoreUIManager.UpdateScoreUI(score, gameTimer);
		// The first draw is done manually because Update refreshes these only on change.
		ScoreUIManager.UpdateTimerDisplay(gameTimer, endGameTime);
	}
	
	/// <summary>
	/// Only cars that had not crashed are subtracted here, since crashes during normal play are
	/// counted in OnCarCrash. The object goes back to the pool instead of being destroyed.
	/// </summary>
	public void RemoveCarFromScene(BaseVehicle car) {
		if (!car.crashed) {
			carsOnTheRoad--;
		}
		car.BeingDeleted();
		
		ObjectPool.instance.PoolObject(car.gameObject);
	}
	
	// ========================================================================
	// Buttons and actions
	// ========================================================================
	
	public void OnQuitButton() {
		SolvaRaAudioManager.PlayButton ();
		Quit();
	}
	
	public void OnRestartButton() {
		SolvaRaAudioManager.PlayButton ();
		Restart();
	}
	
	/// <summary>
	/// Pausing also hides the power buttons and bonus bar and stops the city ambience, which
	/// StopAll alone does not pause.
	/// </summary>
	public void OnPauseButton() {
		PauseSimulation();
		SolvaRaAudioManager.PlayButton();
		
		PowerButtonsManager.Dismiss();
		PausePanel.BringIn();
		
		BonusBar.Hide();
        SolvaRaAudioManager.StopAll();
		SolvaRaAudioManager.ins.cityAmbiance.Stop();//Due to ambientAudio no longer getting paused with the rest of the soundEffects
	}
	
	/// <summary>
	/// Undoes each step of OnPauseButton, restarting the ambience explicitly.
	/// </summary>
	public void OnResumeButton() {
		SolvaRaAudioManager.PlayButton();
		
		ResumeSimulation();
		
		PausePanel.Dismiss();
		PowerButtonsManager.BringIn();
		
		BonusBar.Show();

		SolvaRaAudioManager.ins.cityAmbiance.Play();//Due to ambientAudio no longer getting unPaused with the rest of the soundEffects
	}
	
	public void OnHelpButton() {
		SolvaRaAudioManager.PlayButton();
		ShowHelp();
		PausePanel.Dismiss();
	}

	public void ShowHelp() {
		StartCoroutine (ShowHelp_ ());
	}

	/// <summary>
	/// The controls tutorial runs with the simulation paused. The buttons, bonus bar and ambience
	/// come back only after it finishes.
	/// </summary>
	private IEnumerator ShowHelp_() {
		PausePanel.Dismiss();
		PowerButtonsManager.Dismiss ();

		PauseSimulation();
		yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("controls"), Vector3.zero));
		ResumeSimulation();

		PowerButtonsManager.BringIn ();
		BonusBar.Show();
		SolvaRaAudioManager.ins.cityAmbiance.Play();
	}


	public void Quit() {
		// The loading state is set first, so Update runs no round logic while the scene changes.
		state = STATE_LOADING_SCENE;
		SaveAndLogChallenge();
		SceneTransitions.GoBack();
		SolvaRaAudioManager.StopAll();
		SolvaRaAudioManager.ins.cityAmbiance.Stop();//Due to ambientAudio no longer getting paused with the rest of the soundEffects
	}
	
	public void Restart() {
		SaveAndLogChallenge();
		state = STATE_LOADING_SCENE;
		SceneTransitions.Restart();
	}

	public void NextChallenge() {
		SaveAndLogChallenge();
		i.state = STATE_LOADING_SCENE;
		SceneTransitions.StartNextChallenge();
	}

	/// <summary>
	/// Pause and resume set the static flags read by Update and BaseVehicle, and switch every
	/// vehicle's rigidbody off or on.
	/// </summary>
	public void ResumeSimulation() {
		simulationPaused = false;
		BaseVehicle.pausePhysics = false;
		AllVehiclesToKinematics(false);
		BoostManager.ResumeAnimation();
	}
	
	public void PauseSimulation() {
		simulationPaused = true;
		BaseVehicle.pausePhysics = true;
		AllVehiclesToKinematics(true);
		BoostManager.PauseAnimation();
	}
	
	/// <summary>
	/// Only Crash mode rewards a full bonus bar, by adding bonusValue seconds to the limit.
	/// </summary>
	public void OnBonusReached() {
		switch (gameMode) {
		case ChallengeType.Crash:
			endGameTime += bonusValue;
			ScoreUIManager.UpdateTimerDisplay(gameTimer, endGameTime);
			break;
		case ChallengeType.Save:
			break;
		case ChallengeType.Survival:
			break;
		}
	}
	
	public void PauseInjection(float time)
	{
		// Replaces any running pause instead of adding to it.
		pauseInjectionTimer = time;
	}
	
	public void OnSavingStreakDone(int level) {
		InGameCashManager.OnSavingStreak(savingStreak.GetPosition(), level);
	}
	
	public void OnChainReactionDone(int level) {
		InGameCashManager.OnChainReaction(chainReaction.GetPosition(), level);
	}
	
	/*
	 * Public functions, to be used by other scripts
	 */
	public static void ExtendTime(float time) {
		// Static helper that goes through the instance stored in `i`.
		i.endGameTime += time;
	}
	
	public static void NotifyVehicleAdded() {
		// For vehicles spawned outside InjectCar and InjectRandomCar, so the road count stays
		// right.
		i.carsOnTheRoad++;
	}
	
	/// <summary>
	/// Counts the car only when CarFactory reports success.
	/// </summary>
	public bool InjectCar(CarType carType, RoadSegment s) {
		bool success = false;
		if (CarFactory.injectCar(carType, s)) {
			success = true;
			carsOnTheRoad++;
		}
		return success;
	}
    
	/// <summary>
	/// The car type is chosen in increasing priority. It starts with the basic pool, then the rare
	/// pool by chance, then the last bonus controller that is due, and finally a just-bought car
	/// accepted in this mode. The just-bought car is cleared once used.
	/// </summary>
	public bool InjectRandomCar() {
		CarType generateCarType = validCarTypes;
        if (validRareTypes != CarType.None && UnityEngine.Random.value < Globals.Data.rareCarChance) {
            generateCarType = validRareTypes;
        }
        foreach (CarInjectionController c in bonusCars) {
            if (c != null && c.TimeToInject()) {
                generateCarType = c.type;
            }
        }
        
        if (PlayerData.justBoughtCar != CarType.None && CarDataMaster.IsCarAccepted(PlayerData.justBoughtCar, gameMode)) {
			generateCarType = PlayerData.justBoughtCar;
			PlayerData.justBoughtCar = CarType.None;
		}
        
		bool success = false;
		
		if (gameMode == ChallengeType.Assassin) {
			// check ratio

			if (opposingCarsCounter < 1) {
				// inject special car and add counter
				if (CarFactory.injectCar(cData.carType, null)) {
					success = true;
					carsOnTheRoad++;
					opposingCarsCounter += dataOpposingCarPerTarget;
				}
			} else {
				// remove counter and inject any car
				if (CarFactory.injectCar(generateCarType & ~cData.carType, null))
				{
					success = true;
					carsOnTheRoad++;
				    opposingCarsCounter -= 1f;
				}
			}
		} else {
		
		    if (CarFactory.injectCar(generateCarType, null))
		    {
				success = true;
		        carsOnTheRoad++;
			}
		}
		
		return success;
	}
	
	private void ApplyChallenge(Challenge challenge) {
		// Only the map layers depend on the challenge here, and LoadLayers reads the `challenge`
		// field.
		LoadLayers();
	}
	
	public void LoadLayers() {
		GameObject layersContainer = GameObject.Find("layers");
		
		int challengeMap = (int)challenge.data.map;
		
		// The new layers are instantiated before the old ones are removed. Each prefab path is
		// built from the map prefix.
		GameObject layerBottom = Instantiate(Resources.Load("levels/layers/" + levelPrefabPrefixNames[challengeMap] + "_bottom")) as GameObject;
		layerBottom.name = "bottom layer";
		
		GameObject layerMiddle = Instantiate(Resources.Load("levels/layers/" + levelPrefabPrefixNames[challengeMap] + "_middle")) as GameObject;
		layerMiddle.name = "middle layer";
		
		GameObject layerTop = Instantiate(Resources.Load("levels/layers/" + levelPrefabPrefixNames[challengeMap] + "_top")) as GameObject;
		layerTop.name = "top layer";
		
		// remove all children on layers
		while (layersContainer.transform.GetChildCount() > 0) {
			GameObject go = layersContainer.transform.GetChild(0).gameObject;
			
			// Destroy takes effect at the end of the frame, so each child is detached first;
			// otherwise the child count would never drop and the loop would not end.
			go.transform.parent = null;
			Destroy(go);
		}
		
		layerBottom.transform.parent = layersContainer.transform;
		layerMiddle.transform.parent = layersContainer.transform;
		layerTop.transform.parent = layersContainer.transform;
	}
}
