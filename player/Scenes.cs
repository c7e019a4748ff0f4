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

	// What the screen shows: the loaded scenes, the text of every active label, each active car with
	// its type and screen position, and the player's cash.
	public static string Show()
	{
		var s = new StringBuilder();
		s.Append("scenes: ").Append(string.Join(", ", Host.LoadedScenes)).Append('\n');
		foreach (UILabel l in Host.Live<UILabel>())
			if (l.enabled && Drawn(l) && l.text != "") s.Append("label ").Append(l.name).Append(": ").Append(l.text).Append('\n');
		foreach (SpriteText t in Host.Live<SpriteText>())
			if (t.enabled && Drawn(t) && t.Text != "") s.Append("text ").Append(t.name).Append(": ").Append(t.Text).Append('\n');
		foreach (string tag in new[] { "Car", "Tram" })
		foreach (GameObject car in GameObject.FindGameObjectsWithTag(tag))
		{
			BaseVehicle v = car.GetComponent<BaseVehicle>();
			Vector3 p = Camera.allCameras[0].WorldToScreenPoint(car.transform.position);
			s.Append("car ").Append(car.name).Append(' ').Append(v != null ? v.type.ToString() : "?")
				.Append(" at ").Append(Mathf.Round(p.x)).Append(' ').Append(Mathf.Round(p.y)).Append('\n');
		}
		s.Append("cash: ").Append(PlayerData.i.currentCash).Append('\n');
		return s.ToString();
	}

	// Active, and neither its nearest panel nor a camera above it is switched off.
	static bool Drawn(Component c)
	{
		if (!c.gameObject.active) return false;
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			Camera cam = t.GetComponent<Camera>();
			if (cam != null && !cam.enabled) return false;
			if (panel != null) return panel.enabled;
		}
		return true;
	}
}
