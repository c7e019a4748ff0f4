// Plain stand-in for the Unity engine's API (no rendering, no sound), written for this project: Application, Resources, PlayerPrefs, Screen, Input, Debug, LayerMask, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get { return Host.loadedLevelName; } }
		/// <summary>
		/// Always false here; Unity gives true when the game runs inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Fixed to English, where Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		// Loads happen at the end of the frame, through the scene builders registered with Host.
		public static void LoadLevel(string name) { Host.LoadScene(name, false); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Host.LoadScene(levelName, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Host.LoadScene(levelName, true); }

		/// <summary>
		/// Only prints the URL and records it for Host; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL: " + url);
			Host.OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Host.QuitRequested = true;
		}
	}

	public static class Resources
	{
		// A registered prefab, or a blank placeholder asset (missing art) named after the path.
		public static Object Load(string path)
		{
			GameObject prefab;
			if (!Host.prefabs.TryGetValue(path, out prefab)) {
				prefab = Host.MakePrefab(new GameObject(path.Substring(path.LastIndexOf('/') + 1)));
				Host.prefabs[path] = prefab;
			}
			return prefab;
		}
	}

	// Kept in a text file in Host.DataPath, one "key<TAB>value" a line, written on every change.
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, string> values = new SortedDictionary<string, string>(StringComparer.Ordinal);
		static string FilePath { get { return Path.Combine(Host.DataPath, "unity-playerprefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath)) {
				int tab = line.IndexOf('\t');
				if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			Save();
		}

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var pair in values) sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			Directory.CreateDirectory(Host.DataPath);
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size, where Unity reports the actual screen.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static float dpi { get { return 160f; } }
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
		/// <summary>
		/// The context is ignored; Unity uses it to highlight the object in the Editor.
		/// </summary>
		public static void LogError(object message, Object context) { LogError(message); }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public struct LayerMask
	{
		// The engine's built-in layers and the project's own, at fixed numbers.
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"AntiCollisionReceptor", "Beaming Up", "CrashedCars", "Creeps Body", "RoadSensors", "UFO Beam"
		};

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public sealed class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
