/*
 * Counts down once per frame and returns the object to the pool when the timer reaches zero.
 */
using UnityEngine;

public class ExpireObject : MonoBehaviour {
	public float deleteAfter = 2f;
	/// <summary>
	/// The timer starts at 0 unless it is set, so without Init the object is pooled on its first
	/// Update.
	/// </summary>
	public float timer = 0f;
	public bool deleteComponent = false;
	
	public void Init()
	{
		timer = deleteAfter;
	}
	
	void Update()
	{
		timer -= Time.deltaTime;
		
		if(timer <= 0)
		{
			if(transform.parent != null)
				transform.parent = null;
			
			ObjectPool.instance.PoolObject(gameObject);
			
			if(deleteComponent)
				Destroy(this);
		}
	}
	
	public void ExpireNow()
	{
		timer = 0;
	}
}
