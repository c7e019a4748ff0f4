/*
 * Shows a pop-up countdown of the points still needed once the gap to the score goal is between 1
 * and 5. ScoreUpdate computes the gap. Each new value shows the label and scales it over 0.3
 * seconds. The label is hidden afterwards unless a newer value has taken over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CountdownManager : MonoBehaviour
{
	static CountdownManager ins;
	
	public UILabel text;
	
	const float ANIM_TIME = 0.3f;
	
	Vector3 origScale;

	// Use this for initialization
	void Awake()
	{
		ins = this;
	}
	
	void Start()
	{
		origScale = transform.localScale;
		Hide();
	}
		
	// Update is called once per frame
	void Update ()
	{		
	}
	
	/// <summary>
	/// This is static and shared across calls, so the same remaining count reported by two score
	/// updates (for example 3 and 3) animates only once.
	/// </summary>
	static int lastValue = -1;
	public static void ScoreUpdate(int score, int scoreGoal)
	{
		int value = scoreGoal - score;
		if(value <= 5 && value > 0 && value != lastValue)
		{
			ins.Show();
			ins.StartCoroutine(ins.AnimCounter(value));
		}
	}
	
	IEnumerator AnimCounter(int value)
	{
		lastValue = value;
		text.text = string.Empty + value;
		
		transform.localScale = origScale;
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1.0f,1.0f,1.0f), new EZAnimation.Interpolator(EZAnimation.linear),
				ANIM_TIME, 0f);
		yield return new WaitForSeconds(ANIM_TIME);
		// A newer count started meanwhile hides the label itself.
		if (lastValue == value) Hide();
	}
	
	void Hide()
	{
		text.gameObject.SetActiveRecursively(false);
	}
	
	void Show()
	{
		text.gameObject.SetActiveRecursively(true);
		text.GetComponent<TweenColor>().enabled = true;
		text.GetComponent<TweenColor>().Reset();
	}	
}
