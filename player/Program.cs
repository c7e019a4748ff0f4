// The start: a console program doing the Unity player's part. It registers the scenes and prefabs
// with the engine stand-in, loads "Loading", runs the frame loop at a fixed step and reads typed
// commands from standard input, one a line, standing in for the device's screen and keys.
using System;
using System.Globalization;
using System.IO;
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
			else { Console.Error.WriteLine("usage: Player [--data DIR]"); return 2; }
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
			case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "show": Console.Write(Scenes.Show()); break;
			case "quit": Host.Quit(); done = true; break;
			default: Console.WriteLine("! unknown command: " + w[0]); break;
		}
	}
}
