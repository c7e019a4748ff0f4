/*
 * Retries each frame until the car factory injects one time-extension vehicle, then notifies the
 * game manager and completes. It shows no banner and does not wait for other vehicles.
 */
using UnityEngine;
using System.Collections;

public class TimeExtensionEvent : SceneEvent
{
	public static TimeExtensionEvent Create(string[] vars, GameObject go)
	{
		return go.AddComponent<TimeExtensionEvent>();
	}
	
	public override void StartEvent()
	{
		StartCoroutine(RunEvent());
	}
	
	IEnumerator RunEvent()
	{
		while(!CarFactory.injectCar(CarType.TimeExtension, null))
			yield return null;
		
		SceneGameManager.NotifyVehicleAdded();
		OnComplete();
	}
	
	public override string GetMessage()
	{
		return "Time Extension";
	}
	
	public override string ToString()
	{
		return "[TimeExtension]";
	}
}
