/*
 * Plays a crash sequence. Two cars slide in from opposite screen edges over 0.4 s, an explosion
 * punches in, then the text, and a second later everything is hidden. Animate must be run as a
 * coroutine. Hide can be called at any time and bumps a counter that every step checks, so a
 * sequence that was hidden does not reappear.
 */
using UnityEngine;
using System.Collections;

public class CrashedAnimatin : MonoBehaviour
{
	public static CrashedAnimatin ins;
	
	public GameObject leftCar;
	public GameObject rightCar;
	public GameObject explosion;
	public GameObject text;
	
	// Where each car's slide ends, taken before any slide can leave a car part way.
	Vector3 leftCarPosition;
	Vector3 rightCarPosition;
	// Counts the Hide calls, so an animation that Hide cut short stops there.
	int hides;
	
	void Awake()
	{
		ins = this;
		leftCarPosition = leftCar.transform.localPosition;
		rightCarPosition = rightCar.transform.localPosition;
	}
	
	public IEnumerator Animate()
	{
		int hidesAtStart = hides;
		leftCar.SetActiveRecursively(true);
		rightCar.SetActiveRecursively(true);
		
		// FromTo resets each car to an x of minus or plus the screen width every run, so a repeat
		// run slides in from the edges again rather than from where the last run stopped.
		AnimatePosition.Do(leftCar, EZAnimation.ANIM_MODE.FromTo,
			new Vector3(-MenuGameManager.SCREEN_WIDTH, 0f, 0f), leftCarPosition,
			new EZAnimation.Interpolator(EZAnimation.linear), 0.4f, 0f);
		AnimatePosition.Do(rightCar, EZAnimation.ANIM_MODE.FromTo,
			new Vector3(MenuGameManager.SCREEN_WIDTH, 0f, 0f), rightCarPosition,
			new EZAnimation.Interpolator(EZAnimation.linear), 0.4f, 0f);
		yield return new WaitForSeconds(0.4f);
		if (hides != hidesAtStart)
			yield break;
		
		explosion.gameObject.SetActiveRecursively(true);
		PunchScale.Do(explosion, new Vector3(200.7f, 200.7f, 200.7f), 1f, 0f);
		yield return new WaitForSeconds(0.3f);
		if (hides != hidesAtStart)
			yield break;
		
		text.active = true;
		PunchScale.Do(text, new Vector3(200.7f, 200.7f, 200.7f), 1.5f, 0f);
		yield return new WaitForSeconds(1f);
		if (hides != hidesAtStart)
			yield break;
		
		Hide();
	}
	
	public static void Hide()
	{
		ins.hides++;
		ins.leftCar.SetActiveRecursively(false);
		ins.rightCar.SetActiveRecursively(false);
		ins.explosion.SetActiveRecursively(false);
		ins.text.active = false;
	}
}
