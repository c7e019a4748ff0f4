// Stand-in for SpriteManager 2 sprites and the EZ GUI controls, input, panels and lists (no rendering), written for this project from the game's calls.
using System.Collections.Generic;
using UnityEngine;

// ---- sprites ----

public class SpriteManager : MonoBehaviour
{
}

public class SpriteRoot : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;

	Color mColor = Color.white;

	public Color Color { get { return mColor; } set { mColor = value; } }

	public void SetColor(Color c) { mColor = c; }
}

// A named run of frames, played once or in a loop.
public class UVAnimation
{
	public string name;
	public int frameCount = 1;
	public bool loop;
}

public class AutoSpriteBase : SpriteRoot
{
	public UVAnimation[] textureAnimations = new UVAnimation[0];

	// The animation shown (-1: the static frame) and its frame.
	int mAnim = -1;
	int mFrame;

	public void PlayAnim(int index) { PlayAnim(index, 0); }

	public void PlayAnim(int index, int frame)
	{
		if (index < 0 || index >= textureAnimations.Length) return;
		mAnim = index;
		mFrame = Mathf.Clamp(frame, 0, Mathf.Max(0, textureAnimations[index].frameCount - 1));
	}

	public void PlayAnim(string name)
	{
		for (int i = 0; i < textureAnimations.Length; i++)
			if (textureAnimations[i] != null && textureAnimations[i].name == name) { PlayAnim(i); return; }
	}

	public void RevertToStatic()
	{
		mAnim = -1;
		mFrame = 0;
	}

	public void SetFrame(int anim, int frame)
	{
		mAnim = anim;
		mFrame = frame;
	}

	// A frame of the animation shown (the first one when none is).
	public void SetFrame(int frame) { SetFrame(mAnim < 0 ? 0 : mAnim, frame); }
}

public class PackedSprite : AutoSpriteBase
{
}

public class SpriteText : MonoBehaviour
{
	string mText = "";

	public string Text { get { return mText; } set { mText = value ?? ""; } }

	public float CharacterSpacing { get; set; } = 1f;

	public void SetCharacterSize(float size) { }
}

// ---- input ----

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE_OFF, RELEASE_OFF, DRAG }

	public int id;                  // finger (or mouse button) number
	public INPUT_EVENT evt;
	public Vector3 devicePos;       // where the finger is now, in screen pixels
	public Vector3 origPos;         // where it went down
	public Vector3 inputDelta;      // its move since the last event
	public bool isTap;              // still close enough to origPos to count as a tap
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IUIObject
{
	void AddInputDelegate(EZInputDelegate del);
	void RemoveInputDelegate(EZInputDelegate del);
	void OnInput(POINTER_INFO ptr);
}

// A control: hands each pointer event to its input delegates.
public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	public bool controlIsEnabled = true;

	EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }

	public void RemoveInputDelegate(EZInputDelegate del) { inputDelegate -= del; }

	public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }

	// Where a pointer event reaches the control (what the input manager calls for what is under
	// the finger). Ignored while the control is disabled or its object inactive.
	public void OnInput(POINTER_INFO ptr)
	{
		if (!controlIsEnabled || !gameObject.active) return;
		if (inputDelegate != null) inputDelegate(ref ptr);
	}
}

public class UIButtonBase : AutoSpriteControlBase
{
}

// ---- panels and lists ----

public class UIPanelBase : MonoBehaviour
{
	public void BringIn() { gameObject.SetActiveRecursively(true); }

	public void Dismiss() { gameObject.SetActiveRecursively(false); }
}

public class UIEZPanel : UIPanelBase
{
}

public class UIPanelManager : MonoBehaviour
{
}

public interface IUIListObject
{
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
}

// Items are copies of a prefab laid out top to bottom, one unit apart.
public class UIScrollList : MonoBehaviour
{
	readonly List<IUIListObject> items = new List<IUIListObject>();

	public IUIListObject CreateItem(GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Vector3 scale = go.transform.localScale;
		go.transform.parent = transform;
		go.transform.localScale = scale;
		go.transform.localPosition = new Vector3(0f, -items.Count, 0f);
		IUIListObject item = go.GetComponent(typeof(IUIListObject)) as IUIListObject;
		if (item == null) item = go.AddComponent<UIListItemContainer>();
		items.Add(item);
		return item;
	}
}
