/*
 * Turns a challenge's event string into an ordered list of event points and fires them as the
 * score climbs. Init parses the string. UpdateManager is then fed the score and runs at most one
 * point per call. OnGameOver stops every point's events. Running events use ShowEventMessage and
 * HideEventMessage for their banner.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager : MonoBehaviour
{
	public static EventManager ins;
	
	List<EventPoint> eventPoints;
	int nextEventIndex;
	EventPoint nextEventPoint;
	
	public UILabel labelMessage;
	public GameObject goMessage;
	
	void Awake()
	{
		ins = this;
		
		EZAnimation anim = AnimateScale.Do(goMessage, EZAnimation.ANIM_MODE.FromTo,
			goMessage.transform.localScale * 0.98f,
			goMessage.transform.localScale * 1.02f,
			new EZAnimation.Interpolator(EZAnimation.linear),
			-0.4f, 0f);
		anim.pingPong = true;
		
		HideEventMessage();
	}
	
	public void Init(string challengeEventData)
	{
		eventPoints = new List<EventPoint>();
		
		if(challengeEventData == null)
			challengeEventData = string.Empty;
		
		// Lower-casing lets keywords match in any case. Points are split on ';', so "100|wave
		// 4;250|bull" gives two points, at scores 100 and 250.
		challengeEventData = challengeEventData.ToLower();
		string[] points = challengeEventData.Split(new char[] { ';' });
		foreach(string point in points)
		{
			if(point == null || point.Length <= 0)
				continue;
			
			EventPoint ep = new EventPoint(point.Trim(), gameObject);
			// Points whose text yields no known event are dropped here.
			if(ep.possibleEvents.Count > 0)
				eventPoints.Add(ep);
		}
		
		Debug.Log("Available events: " + eventPoints.Count);
		foreach(EventPoint ep in eventPoints)
		{
			Debug.Log(ep.ToString());
		}
		
		nextEventPoint = null;
		nextEventIndex = -1;
		if(eventPoints.Count > 0)
		{
			nextEventPoint = eventPoints[0];
			nextEventIndex = 0;
		}
	}
	
	public void UpdateManager(int score)
	{
		// Only one point fires per call, even if the score jumped past several thresholds; the
		// next point waits for a later call.
		if(nextEventPoint != null && score >= nextEventPoint.score)
		{
			nextEventPoint.Run();
			nextEventIndex++;
			if(nextEventIndex < eventPoints.Count)
				nextEventPoint = eventPoints[nextEventIndex];
			else
				nextEventPoint = null;
		}
	}
	
	public void OnGameOver()
	{
		foreach(EventPoint ep in eventPoints)
		{
			ep.OnGameOver();
		}
	}
	
	public void ShowEventMessage(string message)
	{
		labelMessage.text = message;
		labelMessage.gameObject.active = true;
	}
	
	public void HideEventMessage()
	{
		labelMessage.gameObject.active = false;
	}
}
