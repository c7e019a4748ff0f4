/*
 * Named modal dialogs register in a static name table on Awake, so static calls such as ShowDialog
 * can find them by name and show them with a message and a button style. Show activates the
 * dialog, fills the label and buttons, and CallIn slides it in from the right while passing the
 * callback to DialogManager. A button tap stores the response and runs CallOut. CallOut slides the
 * dialog off to the left, deactivates it after 0.4 seconds and lets DialogManager deliver the
 * response. Subclasses hook the two animation callbacks, CallInDone and PreCallOut.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public enum DialogType
{
	ALERT,
	YESNO
};

public enum DialogResponse
{
	OK,
	YES,
	NO
};

public delegate void DialogResponseDelegate (DialogResponse response);

[AddComponentMenu("Scripts/Dialog/Dialog Helper")]
public class DialogHelper : MonoBehaviour {
	protected UILabel message;
	protected Transform tButtonOK;
	protected Transform tButtonNo;
	protected Transform tButtonYes;
	
	public string dialogName;
	private static int stack = 0;
	/// <summary>
	/// Keyed by dialogName and shared by every dialog in the scene; the static Show calls look
	/// dialogs up here.
	/// </summary>
	static Dictionary<string, DialogHelper> dicDialogs = new Dictionary<string,DialogHelper>();
	
	/// <summary>
	/// Holds the tapped button's answer until CallOut finishes and hands it to DialogManager.
	/// </summary>
	DialogResponse response;
	// Set while the dialog slides out, so a second tap does not answer again.
	bool callingOut;
	
	void Awake()
	{
		AddToDictionary();
	}
	
	protected void AddToDictionary()
	{
		// Dictionary.Add throws if another registered dialog already uses the same dialogName.
		dicDialogs.Add(dialogName, this);
	}
	
	void Start()
	{
		Init();
	}
	
	void OnDestroy()
	{
		// Frees the name so a later dialog using it can register.
		dicDialogs.Remove(dialogName);
	}
	
	protected virtual void Init()
	{
		// set up ui component
		if(transform.Find("text") != null)
			message = transform.Find("text").GetComponent<UILabel>();
		tButtonOK = transform.Find("button ok");
		tButtonYes = transform.Find("button yes");
		tButtonNo = transform.Find("button no");
		
		// The dialog stays hidden until Show. Registration already happened in Awake, so the
		// static calls can still reach it.
		gameObject.SetActiveRecursively(false);
	}
	
	public virtual void OnButtonYes()
	{
		if(callingOut)
			return;
		SolvaRaAudioManager.PlayButton();
		response = DialogResponse.YES;
		StartCoroutine(CallOut());
	}
	
	public virtual void OnButtonNo()
	{
		if(callingOut)
			return;
		SolvaRaAudioManager.PlayButton();
		response = DialogResponse.NO;
		StartCoroutine(CallOut());
	}
	
	public virtual void OnButtonOk()
	{
		if(callingOut)
			return;
		SolvaRaAudioManager.PlayButton();
		response = DialogResponse.OK;
		StartCoroutine(CallOut());
	}
	
	protected virtual void Show(string text, DialogType type, DialogResponseDelegate callback)
	{
		gameObject.SetActiveRecursively(true);
		
		if(message != null)
			message.text = text;
		
		SetStyle (type);
		CallIn(callback);
	}
	
	/// <summary>
	/// The array maps text[0] to the message, [1] to OK, [2] to yes and [3] to no. A short array or
	/// a null entry keeps that button's current text, so {"Quit?", null, "Leave", "Stay"} leaves
	/// the OK text as it was.
	/// </summary>
	protected virtual void Show(string[] text, DialogType type, DialogResponseDelegate callback)
	{
		gameObject.SetActiveRecursively(true);
		
		if(message != null && text != null)
			message.text = text[0];
		
		if(text.Length > 1 && text[1] != null && tButtonOK != null && tButtonOK.GetComponent<DialogButton>() != null)
			tButtonOK.GetComponent<DialogButton>().SetText(text[1]);
		
		if(text.Length > 2 && text[2] != null && tButtonYes != null && tButtonYes.GetComponent<DialogButton>() != null)
			tButtonYes.GetComponent<DialogButton>().SetText(text[2]);
		
		if(text.Length > 3 && text[3] != null && tButtonNo != null && tButtonNo.GetComponent<DialogButton>() != null)
			tButtonNo.GetComponent<DialogButton>().SetText(text[3]);
		
		SetStyle (type);
		CallIn(callback);
	}
	
	protected void SetStyle(DialogType type)
	{
		switch(type)
		{
		// Alerts show only OK; any button that was not found is skipped.
		case DialogType.ALERT:
			if(tButtonOK != null)
			{
				tButtonOK.gameObject.SetActiveRecursively(true);
			}
			
			if(tButtonNo != null)
			{
				tButtonNo.gameObject.SetActiveRecursively(false);
			}
			
			if(tButtonYes != null)
			{
				tButtonYes.gameObject.SetActiveRecursively(false);
			}
			break;
		
		case DialogType.YESNO:
			if(tButtonOK != null)
			{
				tButtonOK.gameObject.SetActiveRecursively(false);
			}
			
			if(tButtonNo != null)
			{
				tButtonNo.gameObject.SetActiveRecursively(true);
			}
			
			if(tButtonYes != null)
			{
				tButtonYes.gameObject.SetActiveRecursively(true);
			}
			break;
		}
	}
	
	
	// start animate decent to center
	public void CallIn(DialogResponseDelegate callback)
	{
		// Clears the guard that CallOut set, so the buttons answer again.
		callingOut = false;
		DialogManager.OnCallIn(callback);
		
		float w = MenuGameManager.SCREEN_WIDTH;
		// Slides from x = screen width to 0 in 0.4 s, easing out, and runs CallInDone when the
		// slide ends.
		AnimatePosition.Do (gameObject,
									EZAnimation.ANIM_MODE.FromTo,
									new Vector3( w, 0, transform.position.z),
									new Vector3( 0, 0, transform.position.z),
									EZAnimation.circOut,
									0.4f,
									0.0f,
									null,
									CallInDone);
	}
	

	public virtual void CallInDone(EZAnimation anim)
	{

	}

	
	// start animate fling from center
	public System.Collections.IEnumerator CallOut()
	{
		callingOut = true;
		float w = MenuGameManager.SCREEN_WIDTH;
		
		// Mirrors CallIn, moving from 0 to minus the screen width with an ease-in. PreCallOut goes
		// in the slot where CallIn passes null.
		AnimatePosition.Do (gameObject,
									EZAnimation.ANIM_MODE.FromTo,
									new Vector3(  0, 0, transform.position.z),
									new Vector3( -w, 0, transform.position.z),
									EZAnimation.circIn,
									0.4f,
									0.0f,
									PreCallOut,
									null);
		
		// This wait matches the 0.4 s slide, so the dialog hides only once it is off screen.
		yield return new WaitForSeconds(0.4f);
		
		gameObject.SetActiveRecursively(false);
		// This runs after hiding, so a callback that reopens this same dialog is not undone by the
		// deactivation.
		DialogManager.OnDialogDismissed(response);
	}
	
	public virtual void PreCallOut(EZAnimation anim)
	{
		
	}
	
	public static void AlertDialog(string name, string text, DialogResponseDelegate callback = null)
	{
		// An unknown name is ignored here, whereas ShowDialog throws for it.
		if(!dicDialogs.ContainsKey(name))
			return;
			
		dicDialogs[name].Show(text, DialogType.ALERT, callback);
	}
	
	public static void ShowDialog(string name, string text, DialogType type, DialogResponseDelegate callback = null)
	{
		if(!dicDialogs.ContainsKey(name))
			throw new UnityException("Dialog doesn't exist");

		dicDialogs[name].Show(text, type, callback);
	}
	
	public static void ShowDialog(string name, string[] text, DialogType type, DialogResponseDelegate callback = null)
	{
		if(!dicDialogs.ContainsKey(name))
			throw new UnityException("Dialog doesn't exist");
		
		dicDialogs[name].Show(text, type, callback);
	}
}
