// The prefabs that a round instantiates or pools by name: vehicles, pickups and effects.
using UnityEngine;

public static class Prefabs
{
	// Every prefab that the object pool hands out by name.
	public static GameObject[] Pooled()
	{
		return new GameObject[0];
	}
}
