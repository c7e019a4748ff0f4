/*
 * Counts rapid repeated events and shows an animated combo counter once enough of them arrive
 * close together. Each OnComboEvent restarts a countdown of maxEffectDelay. When the countdown
 * lapses, Update pops the display out and reports the final count through onComboCompleted if the
 * combo qualified. Instances register by lookupName so other code can find them with GetByName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComboEffect : MonoBehaviour {
	
	private const float 	ANIM_SCALE = 3f;
	
	public float maxEffectDelay = .5f;
	public int minEventCount = 3;
	public int eventCount;

	public delegate void OnComboCompleted(int level);
	public OnComboCompleted onComboCompleted;
	
	public string lookupName;
	
	private float lastEffectTimer;
	
	private const float DELAY_BEFORE_HIDING = 0f;
	/// <summary>
	/// Static, so it outlives any one instance; a later Awake with the same lookupName replaces the
	/// earlier entry.
	/// </summary>
	private static Dictionary<string, ComboEffect> effectsByName = new Dictionary<string, ComboEffect>();
	
	private UILabel comboValue;
	private UISprite comboText;
	private UISprite comboSprite;
	
	private Vector3 effectStartPos;
	
	private Vector3 textStartScale;
	private Vector3 valueStartScale;
	private Vector3 spriteStartScale;
	
	private GameObject effect;
	
	void Awake() {
		if (effectsByName.ContainsKey(lookupName)) {
			effectsByName[lookupName] = this;
		} else {
			effectsByName.Add(lookupName, this);
		}
	}
	
	void Start() {
		lastEffectTimer = 0;
		eventCount = 0;
		effect = this.gameObject;
		comboValue = effect.transform.Find("label").GetComponent<UILabel>();
		comboText = effect.transform.Find("text").GetComponent<UISprite>();
		comboSprite = effect.transform.Find("sprite").GetComponent<UISprite>();
	
		effectStartPos = transform.localPosition;
		textStartScale = comboText.transform.localScale;
		valueStartScale = comboValue.transform.localScale;
		spriteStartScale = comboSprite.transform.localScale;
		
		// Hides the sprite, text and label while leaving the root, and so this Update, active.
		effect.SetActiveRecursively(false);
		effect.active = true;
	}
	
	public void OnComboEvent() {
		// With minEventCount 3 and maxEffectDelay 0.5, events 0.3 s apart count 1, 2, 3, and the
		// third pops the display in. An event after the window has lapsed restarts the count at 1.
		if (lastEffectTimer > 0) {
			eventCount++;
			if (eventCount >= minEventCount) {
				comboValue.text = "" + eventCount;
					
				// The timer is still positive at this point, so this really asks whether the
				// sprite is visible; if it is, only the number re-pops from triple scale.
				if (ComboAlreadyShowing()) {
					AnimateScale.Do(comboValue.gameObject, EZAnimation.ANIM_MODE.FromTo, valueStartScale * ANIM_SCALE, valueStartScale, EZAnimation.elasticOut, .4f, 0f, null, null);
				}
				else {
					StartCoroutine(PopIn());
				}
			}	
		} else {
			eventCount = 1;
		}
		lastEffectTimer = maxEffectDelay;
	}
	
	void Update() {
		if (lastEffectTimer > 0) {
			lastEffectTimer -= Time.deltaTime;
			if (lastEffectTimer <= 0) {
				StartCoroutine(PopOut());
				lastEffectTimer = 0;
			} 
		}
	}
	
	private bool ComboAlreadyShowing() {
		return comboSprite.gameObject.active && (lastEffectTimer > 0);
	}
	
	public Vector3 GetPosition() {
		return Camera.main.ViewportToWorldPoint(uiCamera.WorldToViewportPoint(effect.transform.position));
	}
	
	public Camera uiCamera;
	/// <summary>
	/// Staggers the entrance: the sprite first, then the text after 0.2 s, then the number after
	/// another 0.2 s, each shrinking from three times its start scale.
	/// </summary>
	private IEnumerator PopIn() {
		if (!ComboAlreadyShowing()) {
			effect.transform.localPosition = effectStartPos;
			
			comboSprite.transform.localScale = spriteStartScale * ANIM_SCALE;
			comboText.transform.localScale = textStartScale * ANIM_SCALE;
			comboValue.transform.localScale = valueStartScale * ANIM_SCALE;
			
			comboSprite.gameObject.active = true;
			
			//some easing
			AnimateScale.Do(comboSprite.gameObject, EZAnimation.ANIM_MODE.From, spriteStartScale, EZAnimation.elasticOut, .4f, 0f, null, null);
			
			//wait small delay
			yield return new WaitForSeconds(0.2f);
			
			//turn on text and ease in
			comboText.gameObject.active = true;
			AnimateScale.Do(comboText.gameObject, EZAnimation.ANIM_MODE.From, textStartScale, EZAnimation.elasticOut, .4f, 0f, null, null);
			
			//wait small delay
			yield return new WaitForSeconds(0.2f);
			
			//turn on value and ease in
			comboValue.gameObject.active = true;
			AnimateScale.Do(comboValue.gameObject, EZAnimation.ANIM_MODE.From, valueStartScale, EZAnimation.elasticOut, .4f, 0f, null, null);
		}
	}
	
	private IEnumerator PopOut() {
		// Runs that never reached minEventCount end silently, without calling the delegate or
		// sliding out.
		if (eventCount >= minEventCount) {
			onComboCompleted(eventCount);
			float animTime = 0.4f;
			AnimatePosition.Do(effect, EZAnimation.ANIM_MODE.To, new Vector3(-400, 0, 0), EZAnimation.linear, animTime, 0f, null, null);
		
			yield return new WaitForSeconds(animTime + 0.1f);
			effect.SetActiveRecursively(false);
			effect.active = true;
		}
	}
	
	public static ComboEffect GetByName(string name) {
		// The Dictionary indexer throws KeyNotFoundException for a name no instance registered.
		return effectsByName[name];
	}
}
