/*
 * Shows a pulsing bonus icon that travels along road segments and returns its object to the pool
 * when the road ends or after a press. Init must run before use: it caches the sprite and poof
 * children, picks the frame from the bonus type, and wires the input delegate and the end-of-road
 * handler. A press fires the registered callback, shows the poof, clears the road segment and
 * pools the object half a second later.
 */
using System.Collections;
using UnityEngine;

public class BonusPickup : MonoBehaviour
{
	private void Start()
	{
	}

	public void Init(BonusType type, BonusPickupCallback pickupCallback)
	{
		this.type = type;
		this.callback = pickupCallback;
		this.sprite = base.transform.Find("sprite");
		// The bonus type's integer value is used directly as the sprite frame index.
		this.sprite.GetComponent<PackedSprite>().SetFrame((int)type, 0);
		EZAnimation pulse = AnimateScale.Do(this.sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(0.9f, 0.9f, 1f), new Vector3(1.15f, 1.15f, 1f), new EZAnimation.Interpolator(EZAnimation.linear), -1f, 0f, null, null);
		pulse.pingPong = true;
		base.GetComponent<UIButtonBase>().SetInputDelegate(new EZInputDelegate(this.InputDelegate));
		base.GetComponent<RoadSegmentMover>().onEndOfSegments = new RoadSegmentMover.EndOfSegmentsDelegate(this.OnEndOfRoad);
		this.poof = base.transform.Find("poof");
		this.sprite.gameObject.active = true;
		this.poof.gameObject.active = false;
		// Init resets the flag and the active states, so an object taken back from the pool starts
		// in a fresh state.
		this.pickedup = false;
	}

	private void InputDelegate(ref POINTER_INFO ptr)
	{
		// The pickedup flag drops later presses, so the callback and the coroutine run once per
		// Init.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && !this.pickedup)
		{
			this.pickedup = true;
			base.StartCoroutine(this.PlayPickedAnim());
		}
	}

	private IEnumerator PlayPickedAnim()
	{
		this.callback(this);
		this.poof.gameObject.active = true;
		base.GetComponent<RoadSegmentMover>().ClearSegment();
		yield return new WaitForSeconds(0.5f);
		this.OnEndOfRoad();
		yield break;
	}

	public void OnEndOfRoad()
	{
		ObjectPool.instance.PoolObject(base.gameObject);
	}

	private Transform poof;

	private Transform sprite;

	private bool pickedup;

	public BonusType type;

	private BonusPickupCallback callback;
}
