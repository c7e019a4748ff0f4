/*
 * Runs only on the San Francisco map. It waits until no tram or bulldozer is on the road, shows a
 * three-second banner, and retries each frame to inject a tram. It then waits for the tram to
 * leave before completing.
 */
using UnityEngine;
using System.Collections;

public class TramEvent : SceneEvent
{
	public static TramEvent Create(string[] vars, GameObject go)
	{
		return go.AddComponent<TramEvent>();
	}
	
	void Start()
	{
	}
	
	public override bool CanRun()
	{
		return GameSetup.chal.data.map == LevelData.Level.SanFrancisco;
	}
	
	public override void StartEvent()
	{
		// The map is checked again because EventPoint.Run may start this event after its ten draws
		// all failed CanRun.
		if(!CanRun())
			return;
		StartCoroutine(RunEvent());
	}
	
	IEnumerator RunEvent()
	{
		while(Tram.onTheRoad > 0 || Bulldozer.onTheRoad > 0)
			yield return null;
		
		EventManager.ins.ShowEventMessage(GetMessage());
		yield return new WaitForSeconds(3f);
		EventManager.ins.HideEventMessage();
		
		while(!CarFactory.injectCar(CarType.Tram, null))
			yield return null;
		
		SceneGameManager.NotifyVehicleAdded();
		
		while(Tram.onTheRoad > 0)
			yield return null;
		
		OnComplete();
	}
	
	public override string GetMessage()
	{
		return "Tram Incoming!";
	}
	
	public override void OnGameOver()
	{
		StopAllCoroutines();
	}
	
	public override string ToString()
	{
		return "[TramEvent]";
	}
}
