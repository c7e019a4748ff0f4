// Scene "Menu2": the main menu, worlds and the challenge grid.
using UnityEngine;

public static partial class Scenes
{
	static void Menu2()
	{
	}
}
