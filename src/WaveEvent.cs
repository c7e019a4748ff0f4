/*
 * Announces an incoming wave for three seconds. It then asks the game manager for one random car
 * per frame until carsToAdd have been injected, then completes.
 */
using UnityEngine;
using System.Collections;

public class WaveEvent : SceneEvent
{
	int carsToAdd;
	
	public static WaveEvent Create(string[] vars, GameObject go)
	{
		WaveEvent ev = go.AddComponent<WaveEvent>();
		// The count is the second token, so "wave 6" adds six cars; a missing or unreadable count
		// means 4.
		if(vars.Length < 2 || !int.TryParse(vars[1], out ev.carsToAdd))
			ev.carsToAdd = 4;
		return ev;
	}
	
	void Start()
	{
	}
	
	public override bool CanRun()
	{
		return true;
	}
	
	public override void StartEvent()
	{
		StartCoroutine(RunEvent());
	}
	
	IEnumerator RunEvent()
	{
		EventManager.ins.ShowEventMessage(GetMessage());
		yield return new WaitForSeconds(3f);
		EventManager.ins.HideEventMessage();
		
		int carsAdded = 0;
		while(carsAdded < carsToAdd)
		{
			if(SceneGameManager.i.InjectRandomCar())
				carsAdded++;
			yield return null;
		}
		
		OnComplete();
	}
	
	public override string GetMessage()
	{
		return "Incoming Wave";
	}
	
	public override string ToString()
	{
		return "[WaveEvent " + carsToAdd + "]";
	}
}
