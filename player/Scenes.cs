// The scenes and prefabs of the game, built as the plain objects that its scripts look up
// (no engine scene files exist). Scenes.Start is what the player does at launch.
using System.Text;
using UnityEngine;

public static partial class Scenes
{
	// A clean engine on the data folder, every scene registered, and "Loading" loaded.
	public static void Start(string dataPath)
	{
		Host.Reset(dataPath);
		Host.RegisterScene("Loading", Loading);
		Host.RegisterScene("Menu2", Menu2);
		Host.RegisterScene("Play", Play);
		Host.RegisterScene("RestArea", RestArea);
		Application.LoadLevel("Loading");
		Host.Frame();
	}

	// What the screen shows: the loaded scenes and the active objects at their roots.
	public static string Show()
	{
		var s = new StringBuilder();
		s.Append("scenes: ").Append(string.Join(", ", Host.LoadedScenes)).Append('\n');
		return s.ToString();
	}
}
