/*
 * Plays a failure sequence of about two seconds that GameOverUIManager waits on. The car slides in
 * from past the left edge, then leaves to the right while the cloud and text pop in. Hide then
 * turns all three off so the sequence can play again.
 */
using UnityEngine;
using System.Collections;

public class MissedOneAnimation : MonoBehaviour {

	public static MissedOneAnimation ins;
	
	public GameObject car;
	public GameObject cloud;
	public GameObject text;
	
	private void Awake() {
		ins=this;
	}
	
	public IEnumerator Animate() {
		car.SetActiveRecursively(true);
		AnimatePosition.Do(car,EZAnimation.ANIM_MODE.FromTo,new Vector3(-MenuGameManager.SCREEN_WIDTH,0,0),new Vector3(0,0,0), new EZAnimation.Interpolator( EZAnimation.linear ), 0.8f, 0, null, null );
		// Waits 0.2 s past the 0.8 s slide-in.
		yield return new WaitForSeconds(1f);
		
		AnimatePosition.Do(car,EZAnimation.ANIM_MODE.To,new Vector3(MenuGameManager.SCREEN_WIDTH,0,0), new EZAnimation.Interpolator( EZAnimation.linear ), 0.4f, 0, null, null );
		cloud.gameObject.SetActiveRecursively(true);
		text.active=true;
		PunchScale.Do(text, new Vector3( 200.7f, 200.7f, 200.7f ), 1.5f, 0, null, null );
		yield return new WaitForSeconds(1f);
		
		Hide();
	}
	
	public static void Hide() {
		ins.car.SetActiveRecursively(false);
		ins.cloud.SetActiveRecursively(false);
		ins.text.active=false;
	}
}
