/*
 * Base for score-triggered events. By default it does nothing, may always run, has an empty
 * message and stops its coroutines at game over.
 */
using UnityEngine;

public class SceneEvent : MonoBehaviour
{
	public virtual void StartEvent()
	{
	}
	
	public virtual bool CanRun()
	{
		return true;
	}
	
	public virtual void OnGameOver()
	{
		StopAllCoroutines();
	}
	
	public virtual string GetMessage()
	{
		return string.Empty;
	}
	
	public virtual void OnComplete()
	{
	}
}
