using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out instances of its prefabs by prefab name and takes them back for reuse. Instances are
/// named after their prefab, so a returned object goes back to its own pool. Pooled objects are
/// inactive children of the pool, so they last as long as the pool does.
/// </summary>
public class ObjectPool : MonoBehaviour {
	public static ObjectPool instance;

	public GameObject[] prefabs;

	private Dictionary<string, List<GameObject>> pooledObjects = new Dictionary<string, List<GameObject>>();

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// A pooled instance when there is one, else a new one from the prefab (none if onlyPooled).
	/// Null for a name that no prefab has.
	/// </summary>
	public GameObject GetObjectForType(string objectType, bool onlyPooled) {
		List<GameObject> pool;
		if (pooledObjects.TryGetValue(objectType, out pool)) {
			while (pool.Count > 0) {
				GameObject obj = pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
				// An object destroyed while pooled is dropped.
				if (obj == null)
					continue;
				obj.transform.parent = null;
				obj.active = true;
				return obj;
			}
		}

		if (onlyPooled)
			return null;

		foreach (GameObject prefab in prefabs) {
			if (prefab != null && prefab.name == objectType) {
				GameObject obj = (GameObject)Instantiate(prefab);
				obj.name = objectType;
				return obj;
			}
		}
		Debug.LogWarning("ObjectPool: no prefab named " + objectType);
		return null;
	}

	public void PoolObject(GameObject obj) {
		List<GameObject> pool;
		if (!pooledObjects.TryGetValue(obj.name, out pool)) {
			pool = new List<GameObject>();
			pooledObjects.Add(obj.name, pool);
		}
		obj.active = false;
		obj.transform.parent = transform;
		// An object returned twice is kept once, so it is never handed out twice.
		if (!pool.Contains(obj))
			pool.Add(obj);
	}
}
