// Scene "Loading": the start-up chain.
using UnityEngine;

public static partial class Scenes
{
	static void Loading()
	{
		new GameObject("preloader").AddComponent<Preloader>();
	}
}
