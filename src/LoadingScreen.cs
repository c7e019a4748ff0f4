/*
 * Singleton loading overlay: Awake registers and hides it, and Show reactivates it and replays its
 * fade tween from the start.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
	
	static LoadingScreen ins;
	
	public UITweener fader;
	
	void Awake () {
		ins = this;
		Hide();
	}
	
	public static void Show() {
		ins.gameObject.SetActiveRecursively(true);
		ins.fader.Reset();
		ins.fader.Play(true);
	}
	
	public static void Hide() {
		ins.gameObject.SetActiveRecursively(false);
	}
}
