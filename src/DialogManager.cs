/*
 * Counts open dialogs and queues their callbacks, turning the UI camera on when a dialog opens and
 * off when the last one closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogManager : MonoBehaviour {
	private static DialogManager ins;
	
	public Camera uiCamera;
	private static int stack = 0;
	/// <summary>
	/// The queue is first in, first out: each dismissal answers the earliest queued callback,
	/// whichever dialog closed.
	/// </summary>
	private static Queue<DialogResponseDelegate> callbacks;
	
	void Awake()
	{
		ins = this;
		stack = 0;
		callbacks = new Queue<DialogResponseDelegate>();
	}
	
	public static void OnCallIn(DialogResponseDelegate callback)
	{
		stack ++;
		callbacks.Enqueue(callback);
		if(ins.uiCamera != null)
			ins.uiCamera.gameObject.active = true;
	}
	
	public static void OnDialogDismissed(DialogResponse response)
	{
		stack --;
		DialogResponseDelegate callback = callbacks.Dequeue();
		if(callback != null)
			callback(response);
		
		if(stack <= 0 && ins.uiCamera != null)
		{
			ins.uiCamera.gameObject.active = false;
			stack = 0;
		}
	}
}
