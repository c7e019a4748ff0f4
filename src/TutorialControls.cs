/*
 * Fills two help labels with fixed control hints each time the dialog is shown, then shows it like
 * any other dialog.
 */
using JsonFx.Json;
using UnityEngine;

public class TutorialControls : DialogHelper {
	
	public UILabel labelStop;
	public UILabel labelAccelerate;
	
	void Awake()
	{
		AddToDictionary();
	}
	
	void Start()
	{
		Init();
	}
	
	protected override void Show (string text, DialogType type, DialogResponseDelegate callback)
	{
		Debug.Log("Showing control help");
		labelStop.text = "Tap cars to stop.\nOnly for emergencies";
		labelAccelerate.text = "To go fast, swipe the cars";
		
		base.Show (text, type, callback);
	}
}
