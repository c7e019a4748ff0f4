/*
 * Static front for one timer panel, reached through the instance stored in Awake. Show activates
 * its children, sets the subtitle and starts a ping-pong scale pulse. UpdateTime writes the time
 * text. Hide stops the pulse and deactivates the children again.
 */
using UnityEngine;

public class DisplayTimer:MonoBehaviour
{
	private static DisplayTimer ins;
	
	public UILabel timer;
	public UILabel subtitle;
	
	EZAnimation anim;
	// Use this for initialization
	void Awake()
	{
		ins = this;
	}
	
	void Start()
	{
		
	}
	
	public static void Show(string subtitleIn)
	{	
		foreach(Transform t in ins.transform)
		{
			t.gameObject.SetActiveRecursively(true);	
		}
		
		ins.anim = AnimateScale.Do(ins.gameObject, EZAnimation.ANIM_MODE.FromTo,
       	new Vector3(0.98f, 0.98f, 0.90f),
        new Vector3(1.02f, 1.02f, 1.05f),
        new EZAnimation.Interpolator(EZAnimation.linear),
		-0.4f, 0f);
		ins.anim.pingPong = true;
		
		ins.subtitle.text = subtitleIn;
		
	}
	
	public static void UpdateTime(string time)
	{
		ins.timer.text = time;
	}
	
	public static void Hide()
	{
		if(ins.anim != null)
			ins.anim.Stop();
		ins.anim = null;
		foreach(Transform t in ins.transform)
		{
			t.gameObject.SetActiveRecursively(false);	
		}
	}
}
