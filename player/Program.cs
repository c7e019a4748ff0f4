// The start: a console program doing the Unity player's part. It registers the scenes and prefabs
// with the engine stand-in, loads "Loading", runs the frame loop at a fixed step and reads typed
// commands from standard input, one a line, standing in for the device's screen and keys.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	static bool done;

	public static int Main(string[] args)
	{
		string data = "data";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--server") AppSettings.dataServerURL = AppSettings.analyticsURL = AppSettings.connectivityURL = args[i + 1];
			else { Console.Error.WriteLine("usage: Player [--data DIR] [--server URL]"); return 2; }
		}
		Directory.CreateDirectory(data);
		Scenes.Start(data);
		string line;
		while (!done && !Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try { Run(line.Trim()); }
			catch (Exception e) { Console.WriteLine("! " + e.Message); }
		}
		if (!done) Host.Quit();
		return 0;
	}

	// One typed command.
	public static void Run(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "wait": Wait(F(w[1])); break;
			case "show": Console.Write(Scenes.Show()); break;
			case "click": Click(line.Substring(6).Trim()); break;
			case "tap": Touch(F(w[1]), F(w[2]), F(w[1]), F(w[2])); break;
			case "doubletap": Touch(F(w[1]), F(w[2]), F(w[1]), F(w[2])); Touch(F(w[1]), F(w[2]), F(w[1]), F(w[2])); break;
			case "swipe": Touch(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
			case "drag": Drag(string.Join(" ", w, 1, w.Length - 3), F(w[w.Length - 2]), F(w[w.Length - 1])); break;
			case "key":
				if (w[1] != "escape") throw new ArgumentException("unknown key: " + w[1]);
				Host.PressKey(KeyCode.Escape);
				Wait(0.1f);
				break;
			case "play":
				// The menu's play button once past its expiry check (MenuGameManager.OnPlayMission).
				Challenge c = ChallengeMaster.GetChallengeById(w[1]);
				if (c == null) throw new ArgumentException("no challenge " + w[1]);
				// An optional seed repeats the round's traffic (the game seeds from the clock otherwise).
				if (w.Length > 2) c.data.seed = int.Parse(w[2]);
				// The grid's page is restored on return, as from the grid, once a grid has set its page size.
				MenuGameManager.SaveVars.loadSave = ChallengeTilesLoader.NB_TILES_PER_PAGE > 0;
				SceneTransitions.StartGame(c);
				Wait(0.1f);
				break;
			case "quit": Host.Quit(); done = true; break;
			default: Console.WriteLine("! unknown command: " + w[0]); break;
		}
	}

	// S seconds of frames at the fixed step, letting a little real time pass between them so that
	// answers from the network (posted by other threads) come in.
	static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Host.FrameTime); i > 0; i--)
		{
			Host.Frame();
			Thread.Sleep(5);
		}
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// The UI button on the active object of that name (or "parent/child" path): an EZ GUI button
	// gets a finger's press and tap, an NGUI one the click.
	static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object " + name);
		IUIObject control = (IUIObject)go.GetComponent(typeof(IUIObject));
		if (control != null)
		{
			var p = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS, isTap = true };
			control.OnInput(p);
			p.evt = POINTER_INFO.INPUT_EVENT.TAP;
			control.OnInput(p);
		}
		else UICamera.Notify(go, "OnClick", null);
		Wait(0.1f);
	}

	// A finger dragging an NGUI object by (dx, dy) pixels: press, drag steps a frame apart, release.
	static void Drag(string name, float dx, float dy)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object " + name);
		UICamera.Notify(go, "OnPress", true);
		for (int i = 0; i < 5; i++)
		{
			UICamera.Notify(go, "OnDrag", new Vector2(dx / 5, dy / 5));
			Host.Frame();
		}
		UICamera.Notify(go, "OnPress", false);
		Wait(2f);
	}

	// A finger down at (x1, y1) and up at (x2, y2), in screen pixels, handed as EZ GUI pointer events
	// to the control under its first point: a press, drag steps a frame apart, then a tap (no
	// move) or a release.
	static void Touch(float x1, float y1, float x2, float y2)
	{
		IUIObject control = ControlAt(x1, y1);
		if (control == null) throw new ArgumentException("no control under " + x1 + " " + y1);
		var from = new Vector3(x1, y1, 0);
		var p = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS, devicePos = from, origPos = from, isTap = true };
		control.OnInput(p);
		Host.Frame();
		bool moves = x1 != x2 || y1 != y2;
		for (int i = 1; moves && i <= 5; i++)
		{
			Vector3 at = Vector3.Lerp(from, new Vector3(x2, y2, 0), i / 5f);
			p.evt = POINTER_INFO.INPUT_EVENT.DRAG;
			p.inputDelta = at - p.devicePos;
			p.devicePos = at;
			p.isTap = false;
			control.OnInput(p);
			Host.Frame();
		}
		p.evt = moves ? POINTER_INFO.INPUT_EVENT.RELEASE : POINTER_INFO.INPUT_EVENT.TAP;
		p.inputDelta = Vector3.zero;
		control.OnInput(p);
		Host.Frame();
	}

	// The smallest active control whose sprite covers the point, else GameInputManager's
	// full-screen one.
	static IUIObject ControlAt(float x, float y)
	{
		AutoSpriteControlBase best = null;
		if (Camera.allCameras.Length > 0)
		{
			Vector3 w = Camera.allCameras[0].ScreenToWorldPoint(new Vector3(x, y, 0));
			foreach (AutoSpriteControlBase c in Host.Live<AutoSpriteControlBase>())
			{
				Vector3 size = Size(c), d = w - c.transform.position;
				if (c.gameObject.active && c.controlIsEnabled && Mathf.Abs(d.x) <= size.x / 2 && Mathf.Abs(d.y) <= size.y / 2
					&& (best == null || size.x * size.y < Size(best).x * Size(best).y))
					best = c;
			}
		}
		if (best != null) return best;
		GameInputManager input = (GameInputManager)UnityEngine.Object.FindObjectOfType(typeof(GameInputManager));
		return input != null ? (IUIObject)input.GetComponent(typeof(IUIObject)) : null;
	}

	static Vector3 Size(SpriteRoot s)
	{
		Vector3 k = s.transform.lossyScale;
		return new Vector3(Mathf.Abs(s.width * k.x), Mathf.Abs(s.height * k.y), 0);
	}
}
