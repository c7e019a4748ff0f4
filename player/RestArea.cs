// Scene "RestArea": the store, loaded additively over the scene below.
using UnityEngine;

public static partial class Scenes
{
	static void RestArea()
	{
	}
}
