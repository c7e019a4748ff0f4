using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named translate and scale animations, set up once and then played by name on the EZ GUI tweens.
/// Played forward an animation runs from its from value to its to value; played back (the default)
/// it runs from to to from. An instant play puts the object at the end value at once. A To
/// animation starts from wherever the object is, so a play that interrupts another does not jump.
/// </summary>
public class PredefAnimation : MonoBehaviour {
	
	class Entry {
		public bool scale;
		public GameObject go;
		public EZAnimation.ANIM_MODE mode;
		public EZAnimation.Interpolator interp;
		public Vector3 from;
		public Vector3 to;
		public float dur;
		public float delay;
		public EZAnimation running;
	}
	
	private Dictionary<string, Entry> anims = new Dictionary<string, Entry>();
	
	public void AddTranslate(string name, GameObject go, EZAnimation.ANIM_MODE mode, EZAnimation.Interpolator interp, Vector3 from, Vector3 to, float dur, float delay) {
		Add(name, false, go, mode, interp, from, to, dur, delay);
	}
	
	public void AddScale(string name, GameObject go, EZAnimation.ANIM_MODE mode, EZAnimation.Interpolator interp, Vector3 from, Vector3 to, float dur, float delay) {
		Add(name, true, go, mode, interp, from, to, dur, delay);
	}
	
	private void Add(string name, bool scale, GameObject go, EZAnimation.ANIM_MODE mode, EZAnimation.Interpolator interp, Vector3 from, Vector3 to, float dur, float delay) {
		Entry e = new Entry();
		e.scale = scale;
		e.go = go;
		e.mode = mode;
		e.interp = interp;
		e.from = from;
		e.to = to;
		e.dur = dur;
		e.delay = delay;
		anims[name] = e;
	}
	
	public void Play(string name) {
		Play(name, false, false);
	}
	
	public void Play(string name, bool forward) {
		Play(name, forward, false);
	}
	
	public void Play(string name, bool forward, bool instant) {
		Entry e;
		if (!anims.TryGetValue(name, out e)) {
			Debug.LogWarning("PredefAnimation: no animation named " + name);
			return;
		}
		
		Vector3 start = forward ? e.from : e.to;
		Vector3 end = forward ? e.to : e.from;
		
		if (e.running != null) {
			e.running.Stop();
			e.running = null;
		}
		
		if (instant) {
			if (e.scale) e.go.transform.localScale = end;
			else e.go.transform.localPosition = end;
			return;
		}
		
		if (e.mode == EZAnimation.ANIM_MODE.To) {
			if (e.scale) e.running = AnimateScale.Do(e.go, EZAnimation.ANIM_MODE.To, end, e.interp, e.dur, e.delay);
			else e.running = AnimatePosition.Do(e.go, EZAnimation.ANIM_MODE.To, end, e.interp, e.dur, e.delay);
		} else {
			if (e.scale) e.running = AnimateScale.Do(e.go, EZAnimation.ANIM_MODE.FromTo, start, end, e.interp, e.dur, e.delay);
			else e.running = AnimatePosition.Do(e.go, EZAnimation.ANIM_MODE.FromTo, start, end, e.interp, e.dur, e.delay);
		}
	}
}
