/*
 * Slides the power buttons panel in or out with its position tween, through an instance stored in
 * Awake.
 */
using UnityEngine;

public class PowerButtonsPanel : MonoBehaviour {

    static PowerButtonsPanel ins;

	void Awake () {
        ins = this;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public static void BringIn()
    {
        ins.GetComponent<TweenPosition>().enabled = true;
        ins.GetComponent<TweenPosition>().Play(true);
    }

    public static void Dismiss()
    {
        ins.GetComponent<TweenPosition>().Play(false);
    }

   
}
