/*
 * Announces a military convoy, then feeds carsToAdd tanks (default 5) through a single road
 * entrance. It draws random starting segments that suit the tank's sizes, up to 20 draws, until
 * one has an open entrance. It then injects at most one tank per frame, and only while that
 * entrance stays open. If no segment is found, or none has an open entrance, it completes without
 * adding any.
 */
using UnityEngine;
using System.Collections;

public class ConvoyEvent : SceneEvent
{
	int carsToAdd;
	
	public static ConvoyEvent Create(string[] vars, GameObject go)
	{
		ConvoyEvent ev = go.AddComponent<ConvoyEvent>();
		// A missing or non-numeric second token, such as "convoy" or "convoy x", falls back to 5
		// tanks.
		if(vars.Length < 2 || !int.TryParse(vars[1], out ev.carsToAdd))
			ev.carsToAdd = 5;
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
		
		CarData carTypeToAdd = CarDataMaster.GetCarData(CarType.Tank);
		CarFlags possibleSizes = CarDataMaster.GetAllCarSizeIn(carTypeToAdd.type);
		RoadSegmentCollection roads = LevelData.roads[GameSetup.currentLevelInt];
		
		int infiniteLoopCounter = 0;
		RoadSegment s = null;
		do
		{
			s = roads.findRandomStartingForType(possibleSizes);
			if(s == null)
				break;
			infiniteLoopCounter++;
		}
		while(!s.IsEntranceOpen() && infiniteLoopCounter < 20);
		
		if(s != null && infiniteLoopCounter <= 20 && s.IsEntranceOpen())
		{
			int carsAdded = 0;
			while(carsAdded < carsToAdd)
			{
				if(s.IsEntranceOpen() && SceneGameManager.i.InjectCar(carTypeToAdd.type, s))
					carsAdded++;
				yield return null;
			}
		}
		
		OnComplete();
	}
	
	public override string GetMessage()
	{
		return "Military Convoy";
	}
	
	public override string ToString()
	{
		return "[Convoy " + carsToAdd + "]";
	}
}
