using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean engine on a fresh data folder, with the game's static state as it
// was when the program first started (the game keeps singletons and masters in static fields).
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(dataPath);
		Host.Reset(dataPath);
		StaticState.Restore();
	}

	// A click on the object, then that many seconds of frames.
	protected static void Click(string path, float seconds = 0)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, path);
		UICamera.Notify(go, "OnClick", null);
		Host.Run(seconds);
	}

	protected static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	// Frames until the object is shown (none by default), no dialog answered.
	protected static bool Shown(string path, float seconds = 0)
	{
		for (int f = 0; f < seconds / Host.FrameTime && GameObject.Find(path) == null; f++) Host.Frame();
		return GameObject.Find(path) != null;
	}

	public void Dispose()
	{
		Host.Reset(dataPath);
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}

static class StaticState
{
	static List<KeyValuePair<FieldInfo, object>> first;

	public static void Restore()
	{
		if (first == null)
		{
			first = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in typeof(PlayerData).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						first.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null), new Dictionary<object, object>())));
			}
			return;
		}
		foreach (var p in first) p.Key.SetValue(null, Copy(p.Value, new Dictionary<object, object>()));
	}

	// A deep copy of plain data: collections and the game's own objects are copied, the rest shared.
	static object Copy(object v, Dictionary<object, object> done)
	{
		if (v == null || v is string || v is Delegate || v is UnityEngine.Object || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
		object c;
		if (done.TryGetValue(v, out c)) return c;
		Type t = v.GetType();
		if (v is Array a)
		{
			Array n = (Array)a.Clone();
			done[v] = n;
			for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), done), i);
			return n;
		}
		if (v is IDictionary d)
		{
			var n = (IDictionary)Activator.CreateInstance(t);
			done[v] = n;
			foreach (DictionaryEntry e in d) n[Copy(e.Key, done)] = Copy(e.Value, done);
			return n;
		}
		if (v is IList l)
		{
			var n = (IList)Activator.CreateInstance(t);
			done[v] = n;
			foreach (object o in l) n.Add(Copy(o, done));
			return n;
		}
		if (t.Assembly != typeof(PlayerData).Assembly) return v;
		c = RuntimeHelpers.GetUninitializedObject(t);
		done[v] = c;
		for (Type b = t; b != null; b = b.BaseType)
			foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(c, Copy(f.GetValue(v), done));
		return c;
	}
}

// The player's launch as the tests use it: the game's network pointed at a loopback port (a closed
// one unless a test serves it), then start-up up to the menu.
static class Launcher
{
	// A loopback port that nothing listens on until a test starts the server replacement there.
	public static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public static void Launch(string dataPath, int port)
	{
		AppSettings.dataServerURL = AppSettings.analyticsURL = AppSettings.connectivityURL = "http://127.0.0.1:" + port + "/";
		Scenes.Start(dataPath);
		// The download's answer comes in from another thread.
		for (int i = 0; i < 100 && !Host.LoadedScenes.Contains("Menu2"); i++)
		{
			Host.Run(0.2f);
			Thread.Sleep(20);
		}
		Assert.Contains("Menu2", Host.LoadedScenes);
	}

	// Quitting saves; the next launch is a new process on the same folder, with its bundled data
	// changed by 'bundle'.
	public static void Relaunch(string dataPath, int port, Action bundle = null)
	{
		Host.Quit();
		Host.Reset(dataPath);
		StaticState.Restore();
		if (bundle != null) bundle();
		Launch(dataPath, port);
	}
}
