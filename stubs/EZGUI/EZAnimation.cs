// Stand-in for the EZ GUI animation classes (EZAnimation and its tweens), written for this project from the game's calls: each tween really runs over frame time on a hidden runner object and calls its delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	// To: from the current value to the given one (From is used the same way by the game).
	// FromTo: from the given start (or the current value) to the given end.
	// By: from the given start (or the current value) by the given amount.
	public enum ANIM_MODE { To, From, FromTo, By }

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	// A negative duration runs for ever, one leg every |duration| seconds: it starts over, or
	// turns back when pingPong is set. A positive one with pingPong goes there and back once.
	public bool pingPong;
	public bool Paused { get; set; }

	protected GameObject subject;
	protected ANIM_MODE mode;
	protected Interpolator interp;
	protected bool hasStart;
	protected Vector3 startValue, endValue, given;

	float duration, delay, elapsed;
	bool started, backward;
	CompletionDelegate startDel, endDel;

	static readonly List<EZAnimation> running = new List<EZAnimation>();
	static EZAnimator runner;

	static EZAnimation()
	{
		Host.OnReset += delegate { running.Clear(); runner = null; };
	}

	// Ends the animation where it is, without calling its completion delegate.
	public void Stop()
	{
		running.Remove(this);
	}

	// The value animated, for the Vector3 tweens.
	protected virtual Vector3 Value { get { return Vector3.zero; } set { } }

	protected virtual bool Alive { get { return subject != null; } }

	// Takes the start and end values when the animation begins (after its delay).
	protected virtual void Begin()
	{
		Vector3 current = Value;
		switch (mode) {
		case ANIM_MODE.FromTo: startValue = hasStart ? startValue : current; endValue = given; break;
		case ANIM_MODE.By: if (!hasStart) startValue = current; endValue = startValue + given; break;
		default: startValue = current; endValue = given; break;
		}
	}

	protected virtual void Apply(float f)
	{
		Value = startValue + (endValue - startValue) * f;
	}

	protected static T Launch<T>(T a, GameObject sub, ANIM_MODE mode, bool hasStart, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) where T : EZAnimation
	{
		a.subject = sub;
		a.mode = mode;
		a.hasStart = hasStart;
		a.startValue = start;
		a.given = dest;
		a.interp = interp ?? linear;
		a.duration = dur;
		a.delay = delay;
		a.startDel = startDel;
		a.endDel = del;
		if (!a.Alive) return a;
		// A new tween of one kind on an object takes over from the one running there.
		running.RemoveAll(r => r.GetType() == a.GetType() && r.subject == sub);
		running.Add(a);
		if (runner == null) {
			GameObject go = new GameObject("EZAnimator");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<EZAnimator>();
		}
		return a;
	}

	internal static void TickAll(float dt)
	{
		foreach (EZAnimation a in running.ToArray()) {
			if (!running.Contains(a)) continue;
			if (!a.Alive) { running.Remove(a); continue; }
			if (!a.Paused) a.Tick(dt);
		}
	}

	void Tick(float dt)
	{
		if (delay > 0f) {
			delay -= dt;
			if (delay > 0f) return;
			dt = -delay;
			delay = 0f;
		}
		if (!started) {
			started = true;
			Begin();
			if (startDel != null) startDel(this);
			if (!running.Contains(this)) return;
		}
		float leg = Mathf.Abs(duration);
		elapsed += dt;
		while (leg <= 0f || elapsed >= leg) {
			if (duration >= 0f && (!pingPong || backward || leg <= 0f)) {
				Apply(backward ? 0f : 1f);
				running.Remove(this);
				if (endDel != null) endDel(this);
				return;
			}
			elapsed -= leg;
			if (pingPong) backward = !backward;
		}
		float t = backward ? leg - elapsed : elapsed;
		Apply(interp(t, 0f, 1f, leg));
	}

	// ---- easing: value at time t of a move from start by delta over duration ----

	public static float linear(float t, float start, float delta, float duration)
	{
		return duration <= 0f ? start + delta : start + delta * t / duration;
	}

	public static float circIn(float t, float start, float delta, float duration)
	{
		float p = Progress(t, duration);
		return start - delta * (Mathf.Sqrt(1f - p * p) - 1f);
	}

	public static float circOut(float t, float start, float delta, float duration)
	{
		float p = Progress(t, duration) - 1f;
		return start + delta * Mathf.Sqrt(1f - p * p);
	}

	public static float cubicInOut(float t, float start, float delta, float duration)
	{
		float p = Progress(t, duration) * 2f;
		if (p < 1f) return start + delta * 0.5f * p * p * p;
		p -= 2f;
		return start + delta * 0.5f * (p * p * p + 2f);
	}

	public static float expOut(float t, float start, float delta, float duration)
	{
		float p = Progress(t, duration);
		return p >= 1f ? start + delta : start + delta * (1f - Mathf.Pow(2f, -10f * p));
	}

	// Overshoots and wobbles, settling on the end value.
	public static float elasticOut(float t, float start, float delta, float duration)
	{
		float p = Progress(t, duration);
		if (p <= 0f || p >= 1f) return start + delta * p;
		return start + delta * (1f + Mathf.Pow(2f, -10f * p) * Mathf.Sin((p - 0.075f) * 2f * Mathf.PI / 0.3f));
	}

	// Swings past the end a few times with a fast decay.
	public static float spring(float t, float start, float delta, float duration)
	{
		float p = Progress(t, duration);
		if (p >= 1f) return start + delta;
		return start + delta * (1f - Mathf.Cos(p * 2.5f * Mathf.PI) * (float)System.Math.Exp(-6f * p));
	}

	static float Progress(float t, float duration)
	{
		return duration <= 0f ? 1f : Mathf.Clamp01(t / duration);
	}
}

// Hidden object whose Update moves every running EZ GUI animation.
class EZAnimator : MonoBehaviour
{
	void Update()
	{
		EZAnimation.TickAll(Time.deltaTime);
	}
}

public class AnimatePosition : EZAnimation
{
	protected override Vector3 Value { get { return subject.transform.localPosition; } set { subject.transform.localPosition = value; } }

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Launch(new AnimatePosition(), sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del);
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Launch(new AnimatePosition(), sub, mode, true, start, dest, interp, dur, delay, startDel, del);
	}
}

public class AnimateScale : EZAnimation
{
	protected override Vector3 Value { get { return subject.transform.localScale; } set { subject.transform.localScale = value; } }

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Launch(new AnimateScale(), sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del);
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Launch(new AnimateScale(), sub, mode, true, start, dest, interp, dur, delay, startDel, del);
	}
}

// Euler angles in degrees, so a By of 600 around z turns more than once.
public class AnimateRotation : EZAnimation
{
	protected override Vector3 Value { get { return subject.transform.localRotation.eulerAngles; } set { subject.transform.localRotation = Quaternion.Euler(value.x, value.y, value.z); } }

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Launch(new AnimateRotation(), sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del);
	}
}

public class FadeSprite : EZAnimation
{
	SpriteRoot sprite;
	Color from, to;

	protected override bool Alive { get { return sprite != null; } }

	protected override void Begin()
	{
		from = sprite.Color;
	}

	protected override void Apply(float f)
	{
		sprite.Color = from + (to - from) * f;
	}

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSprite a = new FadeSprite();
		a.sprite = sprite;
		a.to = dest;
		return Launch(a, sprite != null ? sprite.gameObject : null, mode, false, Vector3.zero, Vector3.zero, interp, dur, delay, startDel, del);
	}
}

// Swells the scale by up to mag and settles back on the scale it had.
public class PunchScale : EZAnimation
{
	protected override Vector3 Value { get { return subject.transform.localScale; } set { subject.transform.localScale = value; } }

	protected override void Apply(float f)
	{
		Value = startValue + given * (Mathf.Sin(f * Mathf.PI) * (1f - f));
	}

	public static PunchScale Do(GameObject sub, Vector3 mag, float dur, float delay, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Launch(new PunchScale(), sub, ANIM_MODE.To, false, Vector3.zero, mag, linear, dur, delay, startDel, del);
	}
}

// Shakes the position by up to mag (a fixed wobble, leaving the game's random numbers alone) and puts it back.
public class Crash : EZAnimation
{
	protected override Vector3 Value { get { return subject.transform.localPosition; } set { subject.transform.localPosition = value; } }

	protected override void Apply(float f)
	{
		if (f >= 1f) { Value = startValue; return; }
		Value = startValue + Vector3.Scale(given, new Vector3(Mathf.Sin(f * 97f), Mathf.Cos(f * 71f), Mathf.Sin(f * 53f)));
	}

	public static Crash Do(GameObject sub, Vector3 mag, float dur, float delay, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Launch(new Crash(), sub, ANIM_MODE.To, false, Vector3.zero, mag, linear, dur, delay, startDel, del);
	}
}
