using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// handles the buttons the player can use during the game
// the buttons are found in this object's children
public class GameOverUIManager : MonoBehaviour {

	private const float DIMER_BRINGIN_TIME=1;
	private const string PLAY="play";
	private const float SCALED=1.5f;
	private const float TRANS_TIME=0.2f;
	private const float WAIT_TIME=0.2f;
	
	private static GameOverUIManager ins;
	
	private UILabel labelScoreText;
	private UILabel labelScoreValue;
	private UILabel labelMoneyValue;
	
	private GameObject goScore;
	private GameObject goMoney;
	
	public Camera uiCamera;
	private GameObject panelScreenshot;					// this will hold the screenshot image
	private Transform goDimmer;
	
	private UISprite[] stars;							// the stars UI
	
	private GameObject gameOverPanel;					// the game over panel
	
	private Transform scoreLabels;						// the labels that appear on the left panel
	
	private GameObject btnMenu;							// the right panel buttons
	private GameObject btnReplay;						// ""
private GameObject btnNextLevel;
	private GameObject btnStore;
	
	
	private UISprite comboNewBest;						// new best stamps
	private UISprite scoreNewBest;
	
	private List<GameObject> anchors;					// the UI anchors, this is used to hide-preload and bring-in the UI
	
	private GameObject spriteChallenge;					// stamp that says "Challenge" (will prolly be scrapped)
	
	private GameObject spriteFailed;					// stamps for successful/failed missions
	private GameObject spriteCleared;
	
	private UILabel labelLevelName;						// this is the label that shows the level name on top of the UI
	
	public StoreShowcase storeShowcase;

	public UISprite spriteFlag;

	private int starsEarned;							// how many stars did the player win
	private ChallengeType gameMode;						// the game mode we're in
	private bool isBestScore;							// is the player's score a new best
	private bool isBestCombo;							// is the player's combo a new best
	private bool won;									// did the player reach the min score
	
	
	private Challenge currentChallenge;
	
	private void Awake() {
		ins=this;
	}
	
	// Use this for initialization
	private void Start () {
		
		
		stars=new UISprite[3];									// locate the stars UI
		stars[0]=transform.Find("bottom").Find("star-1").GetComponent<UISprite>();
		stars[1]=transform.Find("bottom").Find("star-2").GetComponent<UISprite>();
		stars[2]=transform.Find("bottom").Find("star-3").GetComponent<UISprite>();
		
		scoreLabels=transform.Find("left").Find("labels");		// locate del game over left side score/stats display
		goMoney=scoreLabels.Find("money").gameObject;
		goScore=scoreLabels.Find("score").gameObject;
		labelScoreText=scoreLabels.Find("score").Find("Label").GetComponent<UILabel>();
		labelScoreValue=scoreLabels.Find("score").Find("value").GetComponent<UILabel>();
		labelMoneyValue=scoreLabels.Find("money").Find("value").GetComponent<UILabel>();
		
		comboNewBest=scoreLabels.Find("combo").Find("newbest").GetComponent<UISprite>();		// locate the new best icons
		scoreNewBest=scoreLabels.Find("score").Find("newbest").GetComponent<UISprite>();
		
		gameOverPanel=transform.Find("bottom").Find("drawer").gameObject;		// locate some objects
		
		btnMenu=transform.Find("left").Find("button menu").gameObject;
		btnReplay=transform.Find("left").Find("button restart").gameObject;
		btnNextLevel=transform.Find("right").Find("offset").Find("button next challenge").gameObject;
		btnStore=transform.Find("right").Find("offset").Find("button store").gameObject;
		
		goDimmer=transform.Find("dimmer");
		
		labelLevelName=transform.Find("level name").GetComponent<UILabel>();
		
		// UI HIDE/BRINGIN INITIAL ASSIGNMENT
		// go through all the objects in this UI object, these will be all the objects relating to in game UI
		// only add the objects that have a UIAnchor componen tin this case
		// the reason we need to do this weirdness with anchors is because we can get the NGUI UI to "not appear" the next frame
		// therefore we wait 1 frame before we start animating to bring it up
		anchors=new List<GameObject>();
		// Only direct children with a UIAnchor are collected; nested anchors are not listed and
		// are not reactivated by BringInPrivate.
		foreach (Transform child in transform) {
			if (child.GetComponent<UIAnchor>()!=null) {
				anchors.Add(child.gameObject);
			}
		}
		
		spriteChallenge=transform.Find("bottom").Find("Sprite (challenge)").gameObject;
		
		spriteFailed=transform.Find("bottom").Find("Sprite (failed)").gameObject;
		spriteCleared=transform.Find("bottom").Find("Sprite (cleared)").gameObject;
		
		// Hide must come after all the Find calls, because Find on a deactivated hierarchy would
		// no longer reach these children.
		SetupAnimations();
		
		Hide();
	}
	
	private void SetupAnimations() {

	}
	
	/// <summary>
	/// Static and uses ins, so it is only valid after Awake; it turns off the UI camera as well as
	/// the whole hierarchy.
	/// </summary>
	public static void Hide() {
		ins.uiCamera.gameObject.active=false;
		ins.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Entry point at round end. It stores the round state the coroutine reads, fills the labels
	/// and then starts the bring-in. onCompleted may be null.
	/// </summary>
	public static void OnGameOver( Challenge chal, string scoreStr, int starsEarned, int cashCollected, int completionBonus, bool newBestScore, bool won, VoidDelegate onCompleted) {
		ins.currentChallenge=chal;
		ins.starsEarned=starsEarned;
		ins.gameMode=chal.type;
		ins.isBestScore=newBestScore;
		ins.won=won;
		
		// assign the labels with the correct values depending on the game mode
		switch (chal.type) {
		case ChallengeType.Save:
			ins.labelScoreText.text=Local.s(Local.UI_ScoreDesc_SavedCars);
			break;
		case ChallengeType.Crash:
			ins.labelScoreText.text=Local.s(Local.UI_ScoreDesc_CarExploded);
			break;
		case ChallengeType.Assassin:
			ins.labelScoreText.text=Local.s(Local.UI_ScoreDesc_SavedBuses);
			break;
		case ChallengeType.Survival:
			ins.labelScoreText.text=Local.s(Local.UI_ScoreDesc_TimeSurvived);
			break;
		}
		ins.labelScoreValue.text=scoreStr;
		ins.labelMoneyValue.GetComponent<GameOverCashAnimator>().AssignValues(cashCollected, completionBonus);
		
		// bring up camera and ins
		ins.uiCamera.gameObject.active=true;
		// Only the root is turned on; children were disabled recursively by Hide and are brought
		// up one by one in BringInPrivate.
		ins.gameObject.active=true;
		
		// The coroutine is started on ins, so it needs the object active, which is why the root is
		// activated first.
		ins.StartCoroutine(ins.BringInPrivate(onCompleted));
	}
	
	private IEnumerator BringInPrivate( VoidDelegate onCompleted) {
		// activate all the NGUI objects
		foreach (GameObject go in anchors) {
			go.active=true;
		}

		// On a loss the matching failure animation runs to the end before the panel comes in. Save
		// and Survival share the crashed animation.
		if (!won) {
			switch (gameMode) {
			case ChallengeType.Assassin:
				yield return StartCoroutine(MissedOneAnimation.ins.Animate());
				break;
			case ChallengeType.Crash:
				yield return StartCoroutine(TimeUpAnimation.ins.Animate());
				break;
			case ChallengeType.Save:
			case ChallengeType.Survival:
				yield return StartCoroutine(CrashedAnimatin.ins.Animate());
				break;
			}
		}
		
		// bring up the dimmer/level name
		goDimmer.gameObject.active=true;
		labelLevelName.gameObject.active=true;
		// Uses the stored challenge, so OnGameOver must run first or this dereferences null.
		labelLevelName.text="Level #"+ins.currentChallenge.GetMissionNumber();
		
		yield return new WaitForSeconds(0.7f);
		
		// panel in game over
		gameOverPanel.SetActiveRecursively(true);		// bring up game over panel
		
		goScore.SetActiveRecursively(true);
		goMoney.SetActiveRecursively(true);
		// Both new-best stamps are reset because goScore was just reactivated recursively, which
		// would otherwise show them.
		comboNewBest.gameObject.active=false;
		scoreNewBest.gameObject.active=false;
		
		// slide in y score labels/stars
		scoreLabels.gameObject.active=true;
		// Slides in from 200 units to the left, taking half a second.
		AnimatePosition.Do(scoreLabels.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(-200,0,0), Vector3.zero, new EZAnimation.Interpolator( EZAnimation.linear ), 0.5f, 0, null, null );

		// bring in right side buttons
		btnNextLevel.transform.parent.gameObject.active=true;
		btnMenu.gameObject.SetActiveRecursively(true);
		btnReplay.gameObject.SetActiveRecursively(true);
		btnStore.gameObject.SetActiveRecursively(true);
		// The next-level button is shown only when the following challenge is unlocked, even after
		// a win.
		if (ChallengeMaster.IsNextChallengeUnlocked(currentChallenge)) {
			btnNextLevel.gameObject.SetActiveRecursively(true);
		} else {
			btnNextLevel.gameObject.SetActiveRecursively(false);
		}
		
		// set up the combo and best scores (if it applies) and animate them
		if (isBestScore) {
			scoreNewBest.gameObject.active=true;
		}
		// Runs even when the stamp is inactive, so it leaves the scale in the same state either
		// way.
		AnimateScale.Do(scoreNewBest.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, scoreNewBest.transform.localScale, new EZAnimation.Interpolator( EZAnimation.linear ), 0.4f, 0, null, null );
		yield return new WaitForSeconds(0.3f);
		

		yield return new WaitForSeconds(0.3f);
		
		// challenge stamp visible
		spriteChallenge.active=true;
		spriteFlag.gameObject.active=true;
		yield return new WaitForSeconds(0.5f);
		// Exactly one of the failed and cleared stamps is shown, chosen by won.
		if (!won) {
			spriteFailed.active=true;
			PunchScale.Do(spriteFailed, new Vector3(200,200,200),0.5f,0, null, null);
		} else {
			spriteCleared.active=true;
			PunchScale.Do(spriteCleared, new Vector3(200,200,200),0.5f,0, null, null);
		}
		yield return new WaitForSeconds(0.5f);
		
		// we have to pass the next level as callback, since from the level completed, we can't get the all challenge list						
		if (onCompleted != null) {
			onCompleted();
		}
	}
	
	private void LoadScreenshot() {
	}
	
	public void OnQuitButton() {
		SolvaRaAudioManager.PlayButton();
		SceneGameManager.i.Quit();
	}
	
	public void OnRestartButton() {
		SolvaRaAudioManager.PlayButton();
		SceneGameManager.i.Restart();		
	}
	
	public void OnNextLevelButton() {
		SolvaRaAudioManager.PlayButton();
		SceneGameManager.i.NextChallenge();
	}
	
	/// <summary>
	/// A yes answer leaves for the store; any other response restarts the round.
	/// </summary>
	private void OnBoostOnRestartNagDialog(DialogResponse response) {
		if (response==DialogResponse.YES) {
			SceneTransitions.ToStore();
		} else {
			SceneGameManager.i.Restart();
		}
	}
	
	private void OnButtonStore() {
		SceneTransitions.ToStore();
	}
}
