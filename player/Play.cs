// Scene "Play": a round.
using UnityEngine;

public static partial class Scenes
{
	static void Play()
	{
	}
}
