/*
 * Sets a layer on an object and then, depth first, on every descendant.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static void SetLayerRecursively (this GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) child.gameObject.SetLayerRecursively(layer);
	}
}
