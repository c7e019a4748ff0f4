using UnityEngine;
using System.Collections;

public class CrashedAnimatin : MonoBehaviour
{
	public static CrashedAnimatin ins;
	
	public GameObject leftCar;
	public GameObject rightCar;
	public GameObject explosion;
	public GameObject text;
	
	void Awake()
	{
		ins = this;
	}
	
	public IEnumerator Animate()
	{
		leftCar.SetActiveRecursively(true);
		rightCar.SetActiveRecursively(true);
		
		// Each car slides in from one screen width off-screen to its position in the editor,
		// taking 0.4 s.
		AnimatePosition.Do(leftCar, EZAnimation.ANIM_MODE.FromTo,
			new Vector3(-MenuGameManager.SCREEN_WIDTH, 0f, 0f), leftCar.transform.localPosition,
			new EZAnimation.Interpolator(EZAnimation.linear), 0.4f, 0f);
		AnimatePosition.Do(rightCar, EZAnimation.ANIM_MODE.FromTo,
			new Vector3(MenuGameManager.SCREEN_WIDTH, 0f, 0f), rightCar.transform.localPosition,
			new EZAnimation.Interpolator(EZAnimation.linear), 0.4f, 0f);
		yield return new WaitForSeconds(0.4f);
		
		explosion.gameObject.SetActiveRecursively(true);
		PunchScale.Do(explosion, new Vector3(200.7f, 200.7f, 200.7f), 1f, 0f);
		yield return new WaitForSeconds(0.3f);
		
		text.active = true;
		PunchScale.Do(text, new Vector3(200.7f, 200.7f, 200.7f), 1.5f, 0f);
		yield return new WaitForSeconds(1f);
		
		Hide();
	}
	
	/// <summary>
	/// Static, and it uses the shared instance. It can also be called directly to cut the animation
	/// short.
	/// </summary>
	public static void Hide()
	{
		ins.leftCar.SetActiveRecursively(false);
		ins.rightCar.SetActiveRecursively(false);
		ins.explosion.SetActiveRecursively(false);
		ins.text.active = false;
	}
}
