using UnityEngine;

// handles the buttons the player can use during the game
// the buttons are found in this object's children
public class ScoreUIManager : MonoBehaviour {

	private static ScoreUIManager ins;								// static reference to this script

	private UILabel labelSubScore;							// the label that appears below the score (ei: "Directly saved!")
	private UILabel labelTimer;							// label that shows the timer (in timer mode)
	private UILabel labelScore;								// the score label
	private UILabel labelScoreGoal;							// the goal the player needs to reach
	private UILabel labelCash;								// the current cash the player has
	
	private GameObject goTimer;								// shows the timer bars
	private GameObject goCashDisplayCoins;					// this is the cash display object (mostly used for coin animations)
	private GameObject goCenterAnchor;						// central anchor object in the ui
	
	private static ChallengeType gameMode;					// the game mode
	
	private static Challenge currentChallenge;

	private UISprite onScreenCharacter;
	
	public Camera uiCamera;									// a reference to the ui camera of this gameObject

	private Vector3 origLabelScale;							// original timer label size, used to animate the timer when it gets low on time
	
	private static Vector3 tempPos;

	public Vector3 baseLocationForPlusOne;
	private static Vector3 halfOne=new Vector3(0.5f, 0.5f, 0);							// localtion to show the plus one up near the score
	
	private const string SPRITE_DEVIL="devil";
	private const string SPRITE_ANGEL="angel";
	
	void Awake() {
		ins=this;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Must run before any other static method here, because those read gameMode, currentChallenge
	/// and the found labels. GameObject.Find only locates active objects with these exact names.
	/// </summary>
	public static void Initialize(Challenge challengeIn) {
		gameMode=challengeIn.type;
		currentChallenge=challengeIn;
		
		// locate all the labels (it's important that the labels are named properly)
		ins.labelScore=GameObject.Find("label score").GetComponent<UILabel>();
		ins.labelCash=GameObject.Find("label cash").GetComponent<UILabel>();
		ins.labelTimer=GameObject.Find("label timer").GetComponent<UILabel>();
		ins.labelSubScore=GameObject.Find("label score description").GetComponent<UILabel>();
		ins.labelScoreGoal=GameObject.Find("label score goal").GetComponent<UILabel>();
		ins.goCashDisplayCoins=GameObject.Find("cash display coins").gameObject;
		ins.goCenterAnchor=GameObject.Find("center ui anchor").gameObject;
		
		// Captured before any punch, so OnLowTimer can reset the label to its base size each time.
		ins.origLabelScale=ins.labelTimer.transform.localScale;
		
		ins.onScreenCharacter=GameObject.Find("on screen character").GetComponent<UISprite>();
		
		
		// lets see if we can have the UI on screen character without it dying and being ugly (seems to look just fine)
		if (challengeIn.type==ChallengeType.Assassin || challengeIn.type==ChallengeType.Crash) {
			ins.onScreenCharacter.spriteName=SPRITE_DEVIL;
		} else {
			ins.onScreenCharacter.spriteName=SPRITE_ANGEL;
		}
		// MakePixelPerfect resets the scale to the sprite size, so the 0.75 shrink has to come
		// after it.
		ins.onScreenCharacter.MakePixelPerfect();
		ins.onScreenCharacter.transform.localScale*=0.75f;
		
		// adjust some stuff depending on the game mode
		switch(gameMode) {
		case ChallengeType.Save:
			ins.labelSubScore.text=Local.s(Local.UI_ScoreDesc_SavedCars);
			break;
		case ChallengeType.Crash:
			ins.labelSubScore.text=Local.s(Local.UI_ScoreDesc_CarExploded);
			break;
		case ChallengeType.Assassin:
			ins.labelSubScore.text=Local.s(Local.UI_ScoreDesc_SavedBuses);
			break;
		case ChallengeType.Survival:
			ins.labelSubScore.text=Local.s(Local.UI_ScoreDesc_TimeSurvived);
			break;
		}
		
		// deactivate some unnecessary parts of the GUI (like the timer in certain game modes)
		ins.goTimer=GameObject.Find("timer bottom");
		if (gameMode!=ChallengeType.Crash) {
			ins.goTimer.SetActiveRecursively(false);
		}
		
		ins.labelTimer.text=string.Empty;
		
		UpdateGoalUI();
	}
	
	public static void UpdateScoreUI(int score, float gameTimer) {
		ins.labelScore.text=GetScoreString( score, gameTimer);
		// Places the goal label right after the score text: the label's x plus its width times its
		// scale.
		ins.labelScoreGoal.transform.localPosition=new Vector3(ins.labelScore.transform.localPosition.x + ins.labelScore.relativeSize.x * ins.labelScore.cachedTransform.localScale.x, ins.labelScoreGoal.transform.localPosition.y, ins.labelScoreGoal.transform.localPosition.z);
	}
	
	// this sets the correct goal for the current game mode adjusting for "whole numbers" and the to time stuff (2:48 and stuff)
	public static void UpdateGoalUI() {
		// Without goals the goal label keeps its old text. goals[0] is the first goal.
		if (currentChallenge.data.goals==null) {
			return;
		}
		
		switch(gameMode) {
		case ChallengeType.Save:
		case ChallengeType.Assassin:
		case ChallengeType.Crash:
			ins.labelScoreGoal.text="/"+currentChallenge.data.goals[0];
			break;
		case ChallengeType.Survival:
			// Survival goals are times, so the value is formatted as a time rather than shown as a
			// plain number.
			ins.labelScoreGoal.text="/"+TimeStrings.ToTime(currentChallenge.data.goals[0]);
			break;
		}
	}
	
	// gets the score string
	// requires the scoring parameters as well as the specific game type/challenge data
	public static string GetScoreString(int score, float gameTimer) {
		switch (gameMode) {
		case ChallengeType.Save:
		case ChallengeType.Assassin:
		case ChallengeType.Crash:
			return score.ToString();
		case ChallengeType.Survival:
			return TimeStrings.ToTime(gameTimer);
		default:
			return string.Empty;
		}
	}
	
	public static void UpdateTimerDisplay(float gameTimer, float endGameTime) {
		// Only Crash mode shows a countdown; other modes leave the label empty.
		switch(gameMode) {
		case ChallengeType.Crash:
			ins.labelTimer.text=TimeStrings.ToTime(endGameTime-gameTimer);
			break;	
		}
	}
	
	public static void OnLowTimer() {
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.crashTimerBeep);
		
		// add in the flair for timers
		ins.labelTimer.transform.localScale=ins.origLabelScale;
		PunchScale.Do(ins.labelTimer.gameObject, new Vector3(200,200,200),0.5f,0, null, null);
	}
	
	// hides the score and timer ui while the game over
	public static void HideAll() {
		ins.uiCamera.gameObject.active=false;
		ins.goTimer.SetActiveRecursively(false);
		ins.labelScore.gameObject.active=false;
		ins.labelScoreGoal.gameObject.active=false;
		ins.labelSubScore.gameObject.active=false;
		ins.labelTimer.gameObject.active=false;
		ins.labelCash.gameObject.active=false;
		ins.onScreenCharacter.gameObject.active=false;
		ins.goCashDisplayCoins.active=false;
	}

	// shows a +1 animation near the scorecline
	public static void ShowPlusOne() {
		// The effect is reparented to the score label's parent and positioned in its local space,
		// about 100 units above the label with some jitter.
		GameObject scoreOne=VisualEffectManager.i.Show(VisualEffectManager.PLUS_ONE, Vector3.one, Quaternion.identity,VisualEffectManager.LOC_ABOVE);
		
		scoreOne.transform.parent=ins.labelScore.transform.parent;

		scoreOne.transform.localPosition=ins.labelScore.transform.localPosition+new Vector3(Random.Range(-35,35),(100+Random.Range(-30,30)),0);
		
		scoreOne.GetComponent<UISprite>().MakePixelPerfect();
		
		// As with the character, the shrink follows MakePixelPerfect so that it is not
		// overwritten.
		scoreOne.transform.localScale*=0.6f;
	}
	
	public static void ShowCrashPenalty(Vector3 worldPos) {
	}
	
	/// <summary>
	/// Maps the coin display from the UI camera to the main camera through viewport space, so world
	/// coins can fly towards it.
	/// </summary>
	public static Vector3 GetCoinDisplayPosition() {
		// grab position from world to viewport then to this gui world position
		return Camera.main.ViewportToWorldPoint(ins.uiCamera.WorldToViewportPoint(ins.goCashDisplayCoins.transform.position));
	}
	

}
