// Stand-in for the NGUI 2.x UI toolkit (no rendering), written for this project from the game's calls: widgets keep their text, sprite and colour, tweens run over frame time, button messages and drags reach their targets.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// ---- time ----

public class IgnoreTimeScale : MonoBehaviour
{
	float mLast = -1f;

	void OnEnable() { mLast = Time.realtimeSinceStartup; }

	// Real (unscaled) seconds since the previous call; 0 on the first one.
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mLast < 0f ? 0f : Mathf.Max(0f, now - mLast);
		mLast = now;
		return delta;
	}
}

// ---- widgets ----

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public Transform cachedTransform { get { return transform; } }

	// Widgets are sized by their scale in pixels: snaps position and scale to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 1f);
	}
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return null;
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	// Width of an average glyph, in line heights.
	const float glyphWidth = 0.5f;

	// Size of the text in line heights: the longest line's glyphs by the number of lines.
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		return Measure(text, encoding);
	}

	internal static Vector2 Measure(string text, bool encoding)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = StripCodes(text);
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
		return new Vector2(longest * glyphWidth, lines.Length);
	}

	// Drops colour codes: "[rrggbb]" and "[-]".
	static string StripCodes(string text)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < text.Length; i++) {
			if (text[i] == '[') {
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text.Substring(i + 1, 6))) { i += 7; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsHex(string s)
	{
		foreach (char c in s) if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))) return false;
		return true;
	}
}

public class UILabel : UIWidget
{
	public UIFont font;
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;

	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// Printed size in line heights (the label's scale is its line height in pixels).
	public Vector2 relativeSize
	{
		get { return UIFont.Measure(mText, supportEncoding); }
	}
}

public class UIPanel : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
}

// Stacks its active children top to bottom in child order, each as tall as its widgets.
public class UITable : MonoBehaviour
{
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform) if (child.gameObject.active) list.Add(child);
		float scaleY = Mathf.Abs(transform.lossyScale.y);
		float y = 0f;
		foreach (Transform t in list) {
			Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(t);
			t.localPosition = new Vector3(0f, y, t.localPosition.z);
			y -= scaleY != 0f ? b.size.y / scaleY : 0f;
		}
	}
}

public class UISlider : MonoBehaviour
{
	public int numberOfSteps = 0;

	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set {
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			mValue = v;
		}
	}
}

// ---- input ----

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	// While set, Notify drops every event (scene changes set it).
	public static bool blockInput = false;
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	static UICamera()
	{
		Host.OnReset += delegate { blockInput = false; currentTouch = new MouseOrTouch(); };
	}

	// Delivers an NGUI event ("OnClick", "OnPress" with a bool, "OnDrag" with a Vector2 ...) to an
	// object, as the UI camera does for what is under the finger.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (blockInput || go == null) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName = "OnClick";

	// The click message: sends functionName to the target (or to this object).
	public void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void Awake()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnPress(bool pressed)
	{
		if (target != null) target.spriteName = pressed ? pressedSprite : normalSprite;
	}
}

public class UIDragObject : MonoBehaviour
{
	public enum DragEffect { None, MomentumAndSpring }
}

// A camera moved by dragging the widgets that carry a UIDragCamera.
public class UIDraggableCamera : MonoBehaviour
{
	public void Drag(Vector2 delta)
	{
		transform.localPosition -= (Vector3)delta;
	}
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggableCamera != null) draggableCamera.Drag(delta);
	}
}

// ---- tweens ----

// Runs from `from` (factor 0) to `to` (factor 1) over `duration` while enabled, then turns itself off.
public abstract class UITweener : IgnoreTimeScale
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	float mFactor = 0f;
	float mDir = 1f;

	// Plays toward `to` (forward) or back toward `from` from where it is now.
	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction.
	public void Reset()
	{
		mFactor = mDir > 0f ? 0f : 1f;
		Sample(mFactor);
	}

	void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + mDir * delta / duration) : (mDir > 0f ? 1f : 0f);
		Sample(mFactor);
		if ((mDir > 0f && mFactor >= 1f) || (mDir < 0f && mFactor <= 0f)) enabled = false;
	}

	protected abstract void Sample(float factor);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>();
		if (t == null) t = go.AddComponent<T>();
		t.duration = duration;
		t.mFactor = 0f;
		t.mDir = 1f;
		t.enabled = true;
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = go.transform.localPosition;
		t.to = pos;
		return t;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}
}

// ---- helpers ----

public static class NGUIMath
{
	// World-space box around every active widget under trans (a widget spans its scale around its position).
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);
		Bounds b = new Bounds();
		for (int i = 0; i < widgets.Length; i++) {
			Transform t = widgets[i].transform;
			Bounds wb = new Bounds(t.position, new Vector3(Mathf.Abs(t.lossyScale.x), Mathf.Abs(t.lossyScale.y), 0f));
			if (i == 0) b = wb; else b.Encapsulate(wb);
		}
		return b;
	}

	// Moves from toward to, closing the gap faster the higher the strength.
	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		float keep = (float)System.Math.Exp(-strength * deltaTime);
		return to + (from - to) * keep;
	}

	// This frame's share of the velocity; the velocity keeps the rest, so the steps add up to it.
	public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
	{
		float keep = (float)System.Math.Exp(-strength * deltaTime);
		Vector2 step = velocity * (1f - keep);
		velocity = velocity * keep;
		return step;
	}

	// Offset that brings the rect inside the area (or, when larger, makes it cover the area).
	public static Vector3 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector3(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x), Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y), 0f);
	}

	static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		bool larger = max - min > areaMax - areaMin;
		if (larger ? min > areaMin : min < areaMin) return areaMin - min;
		if (larger ? max < areaMax : max > areaMax) return areaMax - max;
		return 0f;
	}
}

public static class NGUITools
{
	public static string GetHierarchy(GameObject obj)
	{
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) {
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}
