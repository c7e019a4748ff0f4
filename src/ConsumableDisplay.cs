/*
 * Shows how many of one unlocked item remain once the objective is dismissed. It slides a label
 * in, holds it for showFor seconds, then plays the animation back out and hides.
 */
using UnityEngine;
using System.Collections;

public class ConsumableDisplay : MonoBehaviour {
	
	public float showFor = 1.5f;
	
	public UILabel label;
	public string itemId;
	public float bringInDelay;
	
	private float timer;
	
	private PredefAnimation anim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<PredefAnimation>();
		// Subtracting a negative offset places the start point 150 units above the resting
		// position.
		Vector3 origin = transform.localPosition - new Vector3(0, -150, 0);
		
		//bring in
		anim.AddTranslate("default", this.gameObject, EZAnimation.ANIM_MODE.FromTo, EZAnimation.spring, origin, transform.localPosition, .5f, bringInDelay);
		transform.localPosition = origin;

		SceneGameManager.i.onObjectiveDismiss += Run;
		
		Hide();
	}
	
	void Run() {
		 
		Item item = ItemMaster.GetItemById(itemId);
		if (item != null && item.unlocked) {
			label.text = item.pd.quantity + " left";
			
			BringIn();
		}
		// The timer starts even when the item is missing or locked, so Dismiss still runs later on
		// the already hidden object.
		timer = showFor;
	}
	
	// Update is called once per frame
	void Update () {
		if (timer > 0) {
			timer -= Time.deltaTime;
			
			if (timer <= 0) {
				StartCoroutine(Dismiss());
			}
		}
	}
	
	private IEnumerator Dismiss() {
		anim.Play("default", false);
		yield return new WaitForSeconds(.5f);
		Hide();
	}
	
	private void BringIn() {
		Show ();
		
		anim.Play("default", true);
	}
	
	private void Hide() {
		gameObject.SetActiveRecursively(false);
	}
	
	private void Show() {
		gameObject.SetActiveRecursively(true);
	}
	
	
}
