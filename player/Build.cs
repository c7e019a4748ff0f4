// Small helpers the scene builders share: plain objects, labels and buttons wired as a scene would wire them.
using UnityEngine;

public static class Build
{
	// A new active object under parent (or at the root) at a local position.
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A component on a new object.
	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// An NGUI label.
	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	// An NGUI button whose click sends functionName to target, as UIButtonMessage does.
	public static GameObject Button(string name, GameObject parent, GameObject target, string functionName)
	{
		GameObject go = Obj(name, parent);
		UIButtonMessage m = go.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = functionName;
		return go;
	}

	// A prefab: an asset outside the scene, registered for Resources.Load under its name.
	public static GameObject Prefab(GameObject go)
	{
		Host.MakePrefab(go);
		Host.RegisterPrefab(go.name, go);
		return go;
	}

	// A dialog as DialogHelper (or a subclass) finds it, named "dialog " + dialogName: a "text" label and
	// the "button ok/yes/no" buttons, each with a "Label" (with a font) and a "Background".
	public static T Dialog<T>(string dialogName, GameObject parent) where T : DialogHelper
	{
		GameObject go = Obj("dialog " + dialogName, parent);
		T d = go.AddComponent<T>();
		d.dialogName = dialogName;
		Label("text", go);
		UIFont font = Add<UIFont>("font", go);
		foreach (string b in new[] { "Ok", "Yes", "No" }) {
			GameObject button = Button("button " + b.ToLower(), go, go, "OnButton" + b);
			Label("Label", button).font = font;
			Add<UISlicedSprite>("Background", button);
			button.AddComponent<DialogButton>();
		}
		return d;
	}
}
