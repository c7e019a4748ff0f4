/*
 * Waits until no bulldozer or tram is on the road, shows a three-second banner, then retries every
 * frame until the car factory injects one bulldozer. It then waits for that bulldozer to leave
 * before calling OnComplete.
 */
using UnityEngine;
using System.Collections;

public class BulldozerEvent : SceneEvent
{
	public static BulldozerEvent Create(string[] vars, GameObject go)
	{
		BulldozerEvent ev = go.AddComponent<BulldozerEvent>();
		return ev;
	}
	
	void Start()
	{
	}
	
	public override void StartEvent()
	{
		StartCoroutine(RunEvent());
	}
	
	IEnumerator RunEvent()
	{
		while(Bulldozer.onTheRoad > 0 || Tram.onTheRoad > 0)
			yield return null;
		
		EventManager.ins.ShowEventMessage(GetMessage());
		yield return new WaitForSeconds(3f);
		EventManager.ins.HideEventMessage();
		
		// injectCar returns false while it cannot place the vehicle, so this loop retries once per
		// frame.
		while(!CarFactory.injectCar(CarType.Bulldozer, null))
			yield return null;
		
		SceneGameManager.NotifyVehicleAdded();
		
		while(Bulldozer.onTheRoad > 0)
			yield return null;
		
		OnComplete();
	}
	
	public override string GetMessage()
	{
		return "Bulldozer Alert";
	}
	
	public override string ToString()
	{
		return "[BulldozerEvent]";
	}
}
