/*
 * Once slid in, this tutorial dialog loops an animation of a finger double-tapping a car, and
 * stops it when the dialog starts leaving. Show fills in the gift amount and an explanation that
 * depends on the challenge type. Show does nothing when the double-tap item is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class TutorialDoubleTap : DialogHelper {
	public UILabel labelGift;
	public UILabel labelExplanation;
	public GameObject finger;
	public GameObject car;
	public GameObject tap;
	
	public UISprite tapSprite;
	public UISprite carSprite;
	
	void Awake()
	{
		AddToDictionary();
	}
	
	void Start()
	{
		Init();
	}
	
	public override void CallInDone(EZAnimation anim)
	{
		base.CallInDone(anim);

		// Started by name so that StopCoroutine("Animate") in PreCallOut can stop it, because
		// Unity stops coroutines by name only when they were started by name.
		StartCoroutine("Animate");
	}
	
	public override void PreCallOut(EZAnimation anim)
	{
		base.PreCallOut(anim);
		
		StopCoroutine("Animate");
	}
	
	IEnumerator Animate()
	{
		// forever
		
		int count = 0;
		
		// The finger starts at 1.2 scale, 50 units up and right of its rest position, and moves
		// back to rest for each tap.
		Vector3 handScale = new Vector3(1.2f, 1.2f, 1f);
		Vector3 tapFrom = new Vector3(1f, 1f, 1f);
		Vector3 tapTo = new Vector3(3f, 3f, 1f);
		
		Vector3 handPos = finger.transform.localPosition;
		
		tapSprite.GetComponent<TweenColor>().duration = 0.3f;
		
		while(count < 999)
		{
			int tapCount = 0;
			carSprite.color = Color.white;
			
			while(tapCount < 2)
			{
				// scale in
				finger.transform.localScale = handScale;
				// Restores the position that the previous tap's animation moved, so every tap
				// starts from the same spot.
				finger.transform.localPosition = handPos;
				finger.SetActiveRecursively(true);
				
				EZAnimation animFingerScale = AnimateScale.Do(finger,
									EZAnimation.ANIM_MODE.FromTo,
									handScale,
									Vector3.one,
									EZAnimation.linear,
									-0.3f, // should finish in 0.6 seconds
									0.0f,
									null,
									null );

				EZAnimation animFingerPos = AnimatePosition.Do(finger,
									EZAnimation.ANIM_MODE.FromTo,
									finger.transform.localPosition + new Vector3(50f, 50f, 0f),
									finger.transform.localPosition,
									EZAnimation.linear,
									-0.3f, // should finish in 0.6 seconds
									0.0f,
									null,
									null );
				animFingerScale.pingPong = true;
				animFingerPos.pingPong = true;
				
				yield return new WaitForSeconds(0.3f);
				
				// make star flash
				tap.SetActiveRecursively(true);

				// The star grows from 1 to 3 times its size over 0.3 s. One tap takes 0.3 + 0.3 =
				// 0.6 s and two taps 1.2 s, so with the one-second pause a cycle lasts about 2.2
				// s.
				AnimateScale.Do(tap,
									EZAnimation.ANIM_MODE.FromTo,
									tapFrom,
									tapTo,
									EZAnimation.linear,
									0.3f, // should finish in 0.3 seconds
									0.0f,
									null,
									null );
				
				tapSprite.GetComponent<TweenColor>().Reset();
				tapSprite.GetComponent<TweenColor>().enabled = true;
				
				yield return new WaitForSeconds(0.3f);
				tap.SetActiveRecursively(false);
				
				animFingerScale.Stop();
				animFingerPos.Stop();
				tapCount ++;
			}
			finger.SetActiveRecursively(false);
			
			// After both taps, the car's color tween replays over 0.5 s.
			carSprite.GetComponent<TweenColor>().Reset();
			carSprite.GetComponent<TweenColor>().duration = 0.5f;
			carSprite.GetComponent<TweenColor>().enabled = true;
			
			// done.. wait a bit and then try again
			yield return new WaitForSeconds(1f);
		}
	}
	
	protected override void Show (string text, DialogType type, DialogResponseDelegate callback)
	{
		Item item = ItemMaster.DOUBLE_TAP;
		// Returning here skips CallIn, so no callback is queued and the caller's callback never
		// runs.
		if(item == null)
			return;
			
		base.Show (text, type, callback);
		
		finger.SetActiveRecursively(false);
		tap.SetActiveRecursively(false);
		// Once the placeholder has been replaced it is gone, so later showings keep the first
		// amount.
		labelGift.text = labelGift.text.Replace("__NUMBER__", item.data.amountToGive.ToString());
		
		// Any other challenge type leaves the explanation text as it was.
		switch(GameSetup.chal.type)
		{
		case ChallengeType.Assassin:
		case ChallengeType.Crash:
			labelExplanation.text = string.Empty;
			break;
		case ChallengeType.Save:
		case ChallengeType.Survival:
			labelExplanation.text = "+1 Save";
			break;
		}
	}
}
