/*
 * A pulsing selection marker. Awake stores scale bounds at ±0.1 on X and Y. Show activates the
 * marker and ping-pongs between those bounds times scaleFactor. Hide and Init deactivate it and
 * stop the animation.
 */
using UnityEngine;

public class CarSelectGizmo : MonoBehaviour {
	Vector3 scaleFrom;
	Vector3 scaleTo;
	EZAnimation anim;
	private Vector3 originalScale;

	void Awake () {
		originalScale = transform.localScale;
		scaleFrom = transform.localScale + new Vector3(-0.1f, -0.1f, 0);
		scaleTo = transform.localScale + new Vector3(0.1f, 0.1f, 0);
	}
	public void Init() {
		Hide();
	}
	public void Show(float scaleFactor) {
		gameObject.active=true;
		anim = AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, scaleFrom*scaleFactor, scaleTo*scaleFactor, EZAnimation.linear, -0.5f);
		anim.pingPong = true;
	}
	
	public void Hide() {
		gameObject.active=false;
		if (anim!=null) {
			anim.Stop();
		}
	}
}
