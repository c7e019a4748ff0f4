/*
 * One scheduled slot in the event string: a score threshold plus the events that may run there.
 * The constructor reads text like "250|wave 4|convoy 6". The number before the first '|' becomes
 * the score, and each recognised keyword adds a component to the given object. Run picks one of
 * these events at random.
 */
using UnityEngine;
using System.Collections.Generic;

class EventPoint
{
	public int score;
	public List<SceneEvent> possibleEvents;
	
	bool isDone;
	bool isRunning;
	
	public EventPoint(string vars, GameObject goEvent)
	{
		possibleEvents = new List<SceneEvent>();
		
		string[] parts = vars.Trim().Split(new char[] { '|' });
		// Text with no '|' parses nothing, so the point has no events and EventManager drops it.
		if(parts != null && parts.Length >= 2)
		{
			// An unreadable score leaves score at 0, so the point fires on the first update that
			// reaches it.
			int.TryParse(parts[0], out score);
			for(int i = 1; i < parts.Length; i++)
			{
				string[] eventVars = parts[i].Trim().Split(new char[] { ' ' });
				if(eventVars == null || eventVars.Length <= 0)
					continue;
				
				SceneEvent ev = null;
				if(eventVars[0].StartsWith("bull"))
					ev = BulldozerEvent.Create(eventVars, goEvent);
				if(eventVars[0].StartsWith("wave"))
					ev = WaveEvent.Create(eventVars, goEvent);
				if(eventVars[0].StartsWith("tram"))
					ev = TramEvent.Create(eventVars, goEvent);
				if(eventVars[0].StartsWith("time"))
					ev = TimeExtensionEvent.Create(eventVars, goEvent);
				if(eventVars[0].StartsWith("convoy"))
					ev = ConvoyEvent.Create(eventVars, goEvent);
				
				if(ev != null)
					possibleEvents.Add(ev);
			}
		}
	}
	
	public bool CanRun()
	{
		return !isDone && !isRunning;
	}
	
	public void OnGameOver()
	{
		foreach(SceneEvent ev in possibleEvents)
		{
			ev.OnGameOver();
		}
	}
	
	public void Run()
	{
		isRunning = true;
		if(possibleEvents == null || possibleEvents.Count == 0)
			return;
		
		SceneEvent ev = null;
		int tries = 0;
		// Up to 10 random draws look for an event whose CanRun is true. If all of them fail, the
		// last drawn event is started anyway.
		do
		{
			ev = possibleEvents[Random.Range(0, possibleEvents.Count)];
			tries++;
		}
		while(tries < 10 && !ev.CanRun());
		
		if(ev != null)
			ev.StartEvent();
	}
	
	public override string ToString()
	{
		string s = "[EventPoint " + score + ": ";
		foreach(SceneEvent ev in possibleEvents)
		{
			s += ev.ToString();
		}
		return s;
	}
}
