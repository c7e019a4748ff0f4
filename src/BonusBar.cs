/*
 * Tracks a bonus meter for the running challenge and pays out each time it fills. Car events raise
 * a target count, and Update eases the shown amount toward it. When the amount reaches the
 * maximum, Update notifies the game and cash managers, shows a Demonmobile or Angelmobile, raises
 * the maximum and drains the bar. Every static method goes through the instance set in Awake.
 * Initialize must run before any car event, because those events read the challenge it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusBar : MonoBehaviour {
	
	private const float ELECTRIC_BALL_TRAVEL_TIME = .5f;
	
	public Transform bonusBall;
	public Transform flash;
	
	private static BonusBar ins;

    private UISlider energyBar;
    private float targetAmount;
    /// <summary>
    /// Shown value, eased toward targetAmount; the -1 set by Initialize makes the next Update snap
    /// straight to the target instead of easing.
    /// </summary>
    private float amount;
    private float maxAmount;
	private Challenge challenge;
	
	private Transform timeExtension;
	private Transform trafficBreak;
	
	private int maxIncrement;
	
	public delegate void OnBonusReachedCallback();
	private OnBonusReachedCallback callback;
	
	private Vector3 bonusBallStartingPoint;
	
	void Awake() {
		ins = this;

        energyBar = transform.Find("bar itself").GetComponent<UISlider>();
		bonusBall.gameObject.SetActiveRecursively(false);
		flash.gameObject.active = false;
		bonusBallStartingPoint = bonusBall.transform.localPosition;
	}
	
	void Start() {
		timeExtension = transform.Find("time extension");
		trafficBreak = transform.Find("traffic break");
		
		// A bonus target above 999 turns the bar off for the challenge; Show keeps it off the same
		// way.
		if (GameSetup.chal.data.bonusTarget > 999) {
			Hide();
			this.gameObject.SetActiveRecursively(false);
		} else {
			HideBonuses();
		}
	}
	
	public static Vector3 GetBarTopPosition() {
		return ins.bonusBallStartingPoint;
	}
	
	public static void Hide() {
		ins.HideBonuses();
		ins.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Recursive activation would also show the time extension and traffic break markers, so
	/// HideBonuses turns them back off.
	/// </summary>
	public static void Show() {
		if (GameSetup.chal.data.bonusTarget > 999)
			return;
		
		ins.gameObject.SetActiveRecursively(true);
		ins.HideBonuses();
	}
	
	private void HideBonuses() {
		timeExtension.gameObject.active = false;
		trafficBreak.gameObject.active = false;
	}
	
	void Update() {
		// Lerp by 0.2 closes a fifth of the gap each frame: from 0 toward 1 the amount reads 0.2,
		// 0.36, 0.488. The Approximately snap lets amount equal maxAmount exactly, which easing
		// alone would never reach.
		if (targetAmount != amount) {
			if (amount < 0) {
				amount = targetAmount;
			} else {
				amount = Mathf.Lerp(amount, targetAmount, .2f);
			}
			if (Mathf.Approximately(targetAmount, amount)) {
				amount = targetAmount;
			}
			
			// With bonusTarget 5 and increment 3, the fifth event sets the target to 5. The bar
			// reaches 5 and fires here, the maximum becomes 8 and the target 0, so later frames
			// drain the bar.
			if (amount >= maxAmount) {
				targetAmount = 0;
				maxAmount += maxIncrement;

				SceneGameManager.i.OnBonusReached();
				
				Vector3 pos = GetBarTopPosition();
				pos.z = -20f;
				InGameCashManager.OnBonusBarFull(pos);
				
				if (GameSetup.chal.type == ChallengeType.Crash || GameSetup.chal.type == ChallengeType.Assassin) {
					Demonmobile.Show();
				} else {
					Angelmobile.Show();
				}
			}
			
            // Uses the raised maximum, so right after a fill the slider reads 5/8 before it
            // drains.
            energyBar.sliderValue = amount / maxAmount;
		}
	}
	
	/// <summary>
	/// Capped at maxAmount, so extra events that arrive while the bar eases toward full are
	/// dropped.
	/// </summary>
	private void AddOne() {
		targetAmount += 1f;
		if (targetAmount > ins.maxAmount)
			targetAmount = ins.maxAmount;
	}
	
	private IEnumerator PlayBarFullAnim() {
		bonusBall.gameObject.SetActiveRecursively(true);
		RoadSegment segment = LevelData.roads[GameSetup.currentLevelInt].findRandomStartingForType(CarFlags.Small |CarFlags.Large);
		Vector3 destination = bonusBall.transform.parent.InverseTransformPoint(segment.bubblePoint);
		destination.z = bonusBall.localPosition.z;
		AnimatePosition.Do(bonusBall.gameObject, EZAnimation.ANIM_MODE.FromTo, bonusBallStartingPoint, destination, EZAnimation.cubicInOut, BonusBar.ELECTRIC_BALL_TRAVEL_TIME, 0f, null, null);
		bonusBall.transform.localPosition = bonusBallStartingPoint;
		yield return new WaitForSeconds(BonusBar.ELECTRIC_BALL_TRAVEL_TIME);
		bonusBall.gameObject.SetActiveRecursively(false);
		flash.localPosition = bonusBall.localPosition;
		flash.gameObject.active = true;
		yield return new WaitForSeconds(.3f);
		flash.gameObject.active = false;
		
		// Crash gives a time extension; Assassin, Save and Survival give a traffic break; any
		// other type keeps the Bomb default.
		BonusType bonusType = BonusType.Bomb;
		switch (GameSetup.chal.data.type) {
		case ChallengeType.Assassin:
			bonusType = BonusType.TrafficBreak;
			break;
		case ChallengeType.Crash:
			bonusType = BonusType.TimeExtension;
			break;
		case ChallengeType.Save:
			bonusType = BonusType.TrafficBreak;
			break;
		case ChallengeType.Survival:
			bonusType = BonusType.TrafficBreak;
			break;
		}
		GameObject pickup = ObjectPool.instance.GetObjectForType("prefabBonusPickup", false);
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.bonus);
		pickup.GetComponent<BonusPickup>().Init(bonusType, new BonusPickupCallback(this.BonusPickedUp));
		pickup.GetComponent<RoadSegmentMover>().Init(segment.bubblePointSegment, segment.bubblePointInSegmentDistance, 1f, false);
	}
	
	public void BonusPickedUp(BonusPickup bonus) {
	}
	
	private IEnumerator PlayBonusAnim() {
		Transform anim;
		if (challenge.type == ChallengeType.Crash) {
			anim = timeExtension;
		} else {
			anim = trafficBreak;
		}
		
		anim.gameObject.active = true;
		yield return new WaitForSeconds(1f);
		anim.gameObject.active = false;
	}
	
	/// <summary>
	/// Resets the meter for a new challenge; targetIncrement is added to the maximum after each
	/// fill.
	/// </summary>
	public static void Initialize(Challenge chal, int bonusTarget, int targetIncrement, OnBonusReachedCallback callback) {
        ins.amount = -1f;
		ins.targetAmount = 0;
        ins.maxAmount = bonusTarget;
		ins.maxIncrement = targetIncrement;
		ins.callback = callback;
		ins.challenge = chal;
	}
	
	/// <summary>
	/// Crash counts every exploded car, Assassin only cars matching the challenge's carType, and
	/// other types count none.
	/// </summary>
	public static void OnCarExplode(Car c) {
		switch (ins.challenge.type) {
		case ChallengeType.Crash:
			ins.AddOne();
			break;
		case ChallengeType.Assassin:
			if (GameSetup.chal.data.carType == c.type) {
				ins.AddOne();
			}
			break;
		}
	}
	
	public static void OnCarSaved(Car c) {
		switch (ins.challenge.type) {
		case ChallengeType.Save:
		case ChallengeType.Survival:
			ins.AddOne();
			break;
		}
	}

}
