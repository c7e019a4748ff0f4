// Plain stand-in for the Unity engine's API (no rendering, no sound), written for this project: Object, its "fake null" and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objName = "";
		internal bool destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objName; }
		internal virtual void SetName(string value) { objName = value; }

		public int GetInstanceID() { return id; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A destroyed object compares equal to null, like the engine's objects do.
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object exists) { return !Dead(exists); }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			if (da || db) return da && db;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public static void Destroy(Object obj)
		{
			// A Transform is skipped here without any message; Unity logs an error when asked to
			// destroy one.
			if (Dead(obj) || obj is Transform) return;
			if (!Host.destroyQueue.Contains(obj)) Host.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			int n = Host.components.Count;
			for (int i = 0; i < n; i++) {
				Component c = Host.components[i];
				if (type.IsInstanceOfType(c) && Host.IsLive(c) && c.gameObject.activeInHierarchy) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be cloned here: passing a component throws an
			// InvalidCastException, whereas Unity clones the component's GameObject and returns
			// the copied component.
			GameObject go = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = Shell(go, null, map);
			clone.name = go.name + "(Clone)";
			foreach (var pair in map) {
				Component src = pair.Key as Component;
				if (src != null && !(src is Transform)) CopyFields(src, pair.Value, map);
			}
			Host.Awaken(clone);
			return clone;
		}

		// Builds the copied hierarchy (objects, transforms and empty components), recording original -> copy.
		static GameObject Shell(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) t.Attach(parent);
			Host.Register(go);
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
				map[c] = copy;
				go.Attach(copy);
			}
			foreach (Transform child in st.children) Shell(child.gameObject, t, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// The fields the engine would copy: every instance field below the engine's own base classes,
		// except delegates and [NonSerialized] ones, which keep the values a new instance gets.
		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result)) return result;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			result = list.ToArray();
			fieldCache[type] = result;
			return result;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in FieldsOf(src.GetType())) {
				object v = CopyValue(f.GetValue(src), map, 0);
				if (v != Keep) f.SetValue(dst, v);
			}
		}

		static readonly object Keep = new object();

		// References into the copied hierarchy point at the copies; arrays, lists and serializable
		// plain classes are copied; other .NET containers (dictionaries, sets...) are not copied, the new
		// component keeps its own (Keep); anything else is shared.
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type type = v.GetType();
			// Below eight levels of nesting a value is no longer copied and the clone shares it.
			if (depth > 8) return v;
			if (type.IsArray && type.GetArrayRank() == 1) {
				Array a = (Array)v, copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Element(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)v, copy = (IList)Activator.CreateInstance(type);
				foreach (object e in list) copy.Add(Element(e, map, depth));
				return copy;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && (type.Namespace == null || !type.Namespace.StartsWith("System"))) {
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, Element(f.GetValue(v), map, depth));
				return copy;
			}
			return type.Namespace != null && type.Namespace.StartsWith("System") ? Keep : v;
		}

		static object Element(object v, Dictionary<Object, Object> map, int depth)
		{
			object copy = CopyValue(v, map, depth + 1);
			return copy == Keep ? v : copy;
		}
	}
}
