// Plain stand-in for the Unity engine's API (no rendering, no sound), written for this project: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, prefab, dontDestroy;
		readonly Transform trans;
		string tagName = "Untagged";

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			trans = new Transform();
			Attach(trans);
			if (register) Host.Register(this);
		}

		internal bool IsLive { get { return inScene && !destroyed; } }

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		/// <summary>
		/// Any string is accepted; Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		/// <summary>
		/// Takes any number, where Unity only accepts layers 0 to 31.
		/// </summary>
		public int layer { get; set; }

		// Unity 4: "active" reads the state in the hierarchy and sets the object's own state.
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (trans.parentT == null || trans.parentT.gameObject.activeInHierarchy); } }
		public bool active
		{
			get { return activeInHierarchy; }
			set { if (activeSelf != value) ChangeActive(() => activeSelf = value); }
		}

		public void SetActiveRecursively(bool state)
		{
			ChangeActive(() => SetAll(this, state));
		}

		static void SetAll(GameObject go, bool state)
		{
			go.activeSelf = state;
			foreach (Transform child in go.trans.children) SetAll(child.gameObject, state);
		}

		// Runs a change, then sends OnDisable / Awake / OnEnable to whatever it deactivated or activated.
		internal void ChangeActive(Action change)
		{
			var before = new List<GameObject>();
			CollectActive(this, before);
			change();
			if (!IsLive) return;
			var after = new List<GameObject>();
			CollectActive(this, after);
			var was = new HashSet<GameObject>(before);
			var now = new HashSet<GameObject>(after);
			foreach (GameObject g in before) if (!now.Contains(g)) Host.Deactivated(g);
			foreach (GameObject g in after) if (!was.Contains(g)) Host.Activated(g);
		}

		internal static void CollectActive(GameObject go, List<GameObject> list)
		{
			if (!go.activeInHierarchy) return;
			list.Add(go);
			foreach (Transform child in go.trans.children) CollectActive(child.gameObject, list);
		}

		internal static void CollectAll(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.trans.children) CollectAll(child.gameObject, list);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (inScene) Host.components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (IsLive && activeInHierarchy) Host.Awaken(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in trans.children) {
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			InChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void InChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.trans.children) InChildren(child.gameObject, includeInactive, list);
		}

		/// <summary>
		/// The options are ignored, so a missing receiver is never reported, as Unity does under
		/// RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true); }

		// Every component of an active object that has the method gets it, disabled ones too.
		void Send(string methodName, object value, bool hasArg)
		{
			if (destroyed || !activeInHierarchy) return;
			foreach (Component c in components.ToArray()) if (!c.destroyed) Host.Send(c, methodName, value, hasArg);
		}

		// Active objects only; "a/b" looks up b under an object named a ("/a/b": a is a root).
		public static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			string path = name.Trim('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (GameObject go in Host.objects) {
				if (!go.IsLive || go.name != first || (rootOnly && go.trans.parentT != null)) continue;
				Transform t = rest == null ? go.trans : go.trans.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// An unknown tag gives an empty array here; Unity throws for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Host.objects) if (go.IsLive && go.tagName == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
