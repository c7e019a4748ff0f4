// Plain stand-in for the Unity engine's API (no rendering, no sound), written for this project: Host, the frame loop, messages, coroutines, invokes and the scene and prefab registries that the player and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static string DataPath { get; private set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in-data");
		public static event Action OnReset;
		public static float FrameTime { get; set; } = 1f / 30f;
		public static bool QuitRequested;
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> LoadedScenes = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly List<Component> pendingWake = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
		static readonly List<Action> mainQueue = new List<Action>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		internal static double time, fixedTime, realtime;
		internal static float deltaTime;
		internal static int frameCount;
		internal static bool inFrame, inFixed, building;
		internal static string loadedLevelName = "";

		class Invocation { public MonoBehaviour owner; public string method; public double at; public float repeat; public bool cancelled; }
		class SceneLoad { public string name; public bool additive; public AsyncOperation op; }

		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects) Kill(go);
			foreach (GameObject go in assets) Kill(go);
			objects.Clear(); components.Clear(); destroyQueue.Clear(); assets.Clear(); pendingWake.Clear();
			coroutines.Clear(); invokes.Clear(); scenes.Clear(); prefabs.Clear(); pendingLoads.Clear(); additiveRoots.Clear();
			lock (mainQueue) mainQueue.Clear();
			lock (pressed) pressed.Clear();
			keysDown.Clear();
			LoadedScenes.Clear(); OpenedUrls.Clear();
			QuitRequested = false;
			loadedLevelName = "";
			time = fixedTime = realtime = 0; deltaTime = 0; frameCount = 0;
			inFrame = inFixed = building = false;
			Time.fixedDeltaTime = 0.02f;
			Time.timeScale = 1f;
			Screen.fullScreen = true;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			RenderTexture.active = null;
			AudioSource.lastOneShot = null;
			Random.seed = 0;
			DataPath = dataPath;
			Directory.CreateDirectory(dataPath);
			PlayerPrefs.Load();
			if (OnReset != null) OnReset();
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string name, GameObject prefab) { prefabs[name] = prefab; }

		// The object and its children become an asset: out of the scene, never woken.
		public static GameObject MakePrefab(GameObject go)
		{
			var all = new List<GameObject>();
			GameObject.CollectAll(go, all);
			foreach (GameObject g in all) {
				g.inScene = false;
				g.prefab = true;
				assets.Add(g);
			}
			return go;
		}

		public static void Post(Action a) { lock (mainQueue) mainQueue.Add(a); }
		public static void PressKey(KeyCode k) { lock (pressed) pressed.Add(k); }

		public static void Run(float seconds)
		{
			double end = realtime + seconds - 1e-6;
			while (realtime < end) Frame();
		}

		public static void Frame()
		{
			inFrame = true;
			try {
				frameCount++;
				FlushWake();
				lock (pressed) { keysDown = pressed; pressed = new HashSet<KeyCode>(); }
				realtime += FrameTime;
				deltaTime = FrameTime * Time.timeScale;
				time += deltaTime;
				float step = Time.fixedDeltaTime;
				// Fixed steps here catch up on all elapsed game time, however long the frame.
				// Unity caps the time handled in one frame with Time.maximumDeltaTime.
				while (step > 0f && fixedTime + step <= time + 1e-6) {
					fixedTime += step;
					StartPass();
					inFixed = true;
					Pass("FixedUpdate");
					PhysicsWorld.Step(step);
					inFixed = false;
				}
				Action[] queued;
				lock (mainQueue) { queued = mainQueue.ToArray(); mainQueue.Clear(); }
				foreach (Action a in queued) a();
				StartPass();
				Pass("Update");
				RunCoroutines();
				RunInvokes();
				Pass("LateUpdate");
				RunLoads();
				while (destroyQueue.Count > 0) {
					Object[] list = destroyQueue.ToArray();
					destroyQueue.Clear();
					foreach (Object o in list) DestroyNow(o);
				}
				objects.RemoveAll(g => !g.IsLive);
				components.RemoveAll(c => !IsLive(c));
			} finally {
				inFrame = inFixed = false;
			}
		}

		public static void Quit()
		{
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour && c.awoken && IsLive(c)) Send(c, "OnApplicationQuit");
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			int n = components.Count;
			for (int i = 0; i < n && i < components.Count; i++) {
				T c = components[i] as T;
				if (c != null && IsLive(c)) yield return c;
			}
		}

		internal static bool IsLive(Component c) { return (object)c != null && !c.destroyed && c.owner.IsLive; }
		static bool Runs(Component c) { return IsLive(c) && c.IsEnabled && c.owner.activeInHierarchy; }

		internal static void Register(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
			foreach (Component c in go.components) components.Add(c);
		}

		// ---- lifecycle ----

		// Awake, then OnEnable. While host code builds things (outside a frame, or in a scene
		// builder) this waits until the build is done, so the builder can fill the fields first.
		internal static void Awaken(Component c)
		{
			if (c.awoken || !IsLive(c) || !c.owner.activeInHierarchy) return;
			// In Unity, Awake and OnEnable run at once inside Instantiate or AddComponent. Here
			// they are put off until the next FlushWake, which runs at the start of the next Frame
			// or right after a scene builder returns.
			if (!inFrame || building) {
				if (!c.waking) { c.waking = true; pendingWake.Add(c); }
				return;
			}
			c.awoken = true;
			Send(c, "Awake");
			if (Runs(c)) Send(c, "OnEnable");
		}

		internal static void Awaken(GameObject go)
		{
			var list = new List<GameObject>();
			GameObject.CollectActive(go, list);
			foreach (GameObject g in list) Activated(g);
		}

		static void FlushWake()
		{
			while (pendingWake.Count > 0) {
				Component[] list = pendingWake.ToArray();
				pendingWake.Clear();
				foreach (Component c in list) { c.waking = false; Awaken(c); }
			}
		}

		internal static void Activated(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) {
				if (!c.awoken) Awaken(c);
				else if (Runs(c)) Send(c, "OnEnable");
			}
		}

		internal static void Deactivated(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) {
				if (!c.awoken || !IsLive(c)) continue;
				if (c.IsEnabled) Send(c, "OnDisable");
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
			}
		}

		static void StartPass()
		{
			for (int i = 0; i < components.Count; i++) {
				Component c = components[i];
				if (c.awoken && !c.started && Runs(c)) {
					c.started = true;
					Send(c, "Start");
				}
			}
		}

		static void Pass(string message)
		{
			int n = components.Count;
			for (int i = 0; i < n; i++) {
				Component c = components[i];
				if (c.started && Runs(c)) Send(c, message);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject go = o as GameObject;
			if (go != null) {
				var all = new List<GameObject>();
				GameObject.CollectAll(go, all);
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) End(c);
				foreach (GameObject g in all) g.destroyed = true;
				go.transform.Attach(null);
				return;
			}
			Component comp = o as Component;
			if (comp == null) { o.destroyed = true; return; }
			// Destroying a Transform is ignored silently here. Unity also refuses it, but logs an
			// error.
			if (comp is Transform) return;
			End(comp);
			comp.owner.components.Remove(comp);
		}

		static void End(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken && IsLive(c)) {
				if (Runs(c)) Send(c, "OnDisable");
				Send(c, "OnDestroy");
			}
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { StopCoroutines(mb, null); CancelInvokes(mb, null); }
		}

		// ---- scenes ----

		internal static AsyncOperation LoadScene(string name, bool additive)
		{
			var load = new SceneLoad { name = name, additive = additive, op = new AsyncOperation() };
			pendingLoads.Add(load);
			return load.op;
		}

		// The root objects of each scene loaded on top; the scene is no longer loaded once they are all gone.
		static readonly Dictionary<string, List<GameObject>> additiveRoots = new Dictionary<string, List<GameObject>>();

		static void RunLoads()
		{
			LoadedScenes.RemoveAll(n => additiveRoots.ContainsKey(n) && additiveRoots[n].TrueForAll(go => !go.IsLive));
			while (pendingLoads.Count > 0) {
				SceneLoad load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				Action build;
				if (!scenes.TryGetValue(load.name, out build)) {
					Console.Error.WriteLine("Level '" + load.name + "' couldn't be loaded: it is not registered.");
					load.op.done = true;
					continue;
				}
				if (!load.additive) {
					foreach (GameObject go in objects.ToArray())
						if (go.IsLive && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
					LoadedScenes.Clear();
					loadedLevelName = load.name;
				}
				LoadedScenes.Add(load.name);
				int before = objects.Count;
				building = true;
				try { build(); } finally { building = false; }
				if (load.additive) additiveRoots[load.name] = objects.GetRange(before, objects.Count - before).FindAll(go => go.transform.parent == null);
				else additiveRoots.Clear();
				FlushWake();
				load.op.done = true;
			}
		}

		// ---- messages ----

		class Msg { public MethodInfo method; public Type param; public int count; }
		static readonly Dictionary<Type, Dictionary<string, Msg[]>> methodCache = new Dictionary<Type, Dictionary<string, Msg[]>>();
		static readonly Msg[] none = new Msg[0];

		// The methods of that name declared by the most derived class that declares any.
		static Msg[] Methods(Type type, string name)
		{
			Dictionary<string, Msg[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, Msg[]>();
			Msg[] found;
			if (byName.TryGetValue(name, out found)) return found;
			found = none;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				var list = new List<Msg>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length <= 1) list.Add(new Msg { method = m, count = ps.Length, param = ps.Length == 1 ? ps[0].ParameterType : null });
				}
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			byName[name] = found;
			return found;
		}

		static Msg Pick(Type type, string name, bool hasArg)
		{
			Msg[] ms = Methods(type, name);
			foreach (Msg m in ms) if (m.count == (hasArg ? 1 : 0)) return m;
			return ms.Length > 0 ? ms[0] : null;
		}

		// A method that returns an IEnumerator runs on as a coroutine under the method's name.
		internal static Coroutine Send(Component c, string name, object arg = null, bool hasArg = false)
		{
			Msg m = Pick(c.GetType(), name, hasArg);
			if (m == null) return null;
			IEnumerator routine = Invoke(c, m, arg) as IEnumerator;
			// Here any message whose method returns an IEnumerator starts a new coroutine on every
			// call, Update included. Unity runs only some messages, such as Start, as coroutines,
			// and reports an error for a coroutine Update.
			return routine != null && c is MonoBehaviour ? StartCoroutine((MonoBehaviour)c, routine, name) : null;
		}

		// Like the engine, an exception in one script is reported (on the error stream) and the frame goes on.
		static object Invoke(object target, Msg m, object arg)
		{
			object[] args = null;
			if (m.count == 1) args = new object[] { arg == null && m.param.IsValueType ? Activator.CreateInstance(m.param) : arg };
			try {
				return m.method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			} catch (ArgumentException e) {
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!IsLive(owner) || !owner.owner.activeInHierarchy) {
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive or destroyed.");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = frameCount;
			co.waitUntil = 0;
			co.waitFor = null;
			co.waitOp = null;
			bool more = false;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Report(e);
			}
			if (!more || co.done) { co.done = true; return; }
			object y = co.routine.Current;
			if (y is WaitForSeconds) co.waitUntil = time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) co.waitFor = (Coroutine)y;
			else if (y is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)y, null);
			else if (y is AsyncOperation) co.waitOp = (AsyncOperation)y;
		}

		static void RunCoroutines()
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++) {
				Coroutine co = coroutines[i];
				if (co.done) continue;
				if (!IsLive(co.owner)) { co.done = true; continue; }
				if (co.lastFrame < frameCount && time + 1e-6 >= co.waitUntil
					&& (co.waitFor == null || co.waitFor.done) && (co.waitOp == null || co.waitOp.isDone))
					Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)owner && (name == null || co.methodName == name)) co.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = time + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			foreach (Invocation iv in invokes) if (iv.owner == (object)owner && (method == null || iv.method == method)) iv.cancelled = true;
		}

		static void RunInvokes()
		{
			int n = invokes.Count;
			for (int i = 0; i < n; i++) {
				Invocation iv = invokes[i];
				if (iv.cancelled) continue;
				if (!IsLive(iv.owner)) { iv.cancelled = true; continue; }
				if (time + 1e-6 < iv.at) continue;
				if (iv.repeat > 0f) iv.at += iv.repeat;
				else iv.cancelled = true;
				Send(iv.owner, iv.method);
			}
			invokes.RemoveAll(iv => iv.cancelled);
		}
	}
}
