/*
 * Plays the time-up sequence in about 1.5 seconds. The timer slides in from past the left edge in
 * 0.3 s, the text punches for 1.2 s, and then Hide turns both off. Awake must set ins before
 * Animate or Hide runs.
 */
using UnityEngine;
using System.Collections;

public class TimeUpAnimation : MonoBehaviour {

	public static TimeUpAnimation ins;

	public GameObject timeUpTimer;
	public GameObject timeUpText;

	private void Awake(){
		ins=this;
	}

	private void Start () {
	
	}

	private void Update () {
	
	}

	public IEnumerator Animate(){
		timeUpTimer.active=true;
		AnimatePosition.Do(timeUpTimer, EZAnimation.ANIM_MODE.FromTo, new Vector3(-MenuGameManager.SCREEN_WIDTH,0,0),new Vector3(0,0,0), new EZAnimation.Interpolator( EZAnimation.linear ), 0.3f, 0, null, null );
		yield return new WaitForSeconds(0.3f);

		timeUpText.active=true;
		PunchScale.Do( timeUpText, new Vector3( 200.7f, 200.7f, 200.7f ), 1.2f, 0, null, null );
		yield return new WaitForSeconds(1.2f);

		Hide();
	}

	public static void Hide(){
		ins.timeUpText.active=false;
		ins.timeUpTimer.active=false;
	}
}
