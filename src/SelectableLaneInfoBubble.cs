/*
 * Shows a pooled info bubble over a road segment and later returns it to the pool. ShowAt places
 * and rotates it, then grows it from zero; when that finishes, a ping-pong scale loop between the
 * max and min sizes begins. PrepareToReturnToPool stops the loop and shrinks the bubble to zero,
 * and only when that animation completes is the object handed back to the pool.
 */
using UnityEngine;

public class SelectableLaneInfoBubble : MonoBehaviour 
{	
	//bubble
	private PackedSprite bubble;
	private PackedSprite  info;
	
	public RoadSegment segment;
	
	[HideInInspector]
	public Vector3 scaleMin = new Vector3(0.6f, 0.6f, 0.6f);
	[HideInInspector]
	public Vector3 scaleMax = new Vector3(0.8f, 0.8f, 0.8f);
	
	private EZAnimation pingpong;
	
	void Start () 
	{
				
	}
	
	public void ShowAt(RoadSegment _segment)
	{		
		// The delegate an earlier showing of this pooled bubble added is taken off first, so they do
		// not stack.
		IUIObject uiObject = (IUIObject) this.GetComponent(typeof(IUIObject));		
		uiObject.RemoveInputDelegate(OnBubbleInput);
		uiObject.AddInputDelegate(OnBubbleInput);
				
		segment = _segment;				
		
		// Requires a child named "bubble"; without one, bubble stays null and the rotation below
		// fails.
		foreach (Transform child in transform) 
		{			
		    if(child.gameObject.name == "bubble")
			    bubble = child.GetComponent<PackedSprite>();			
				 
		}
		
		transform.position = new Vector3(segment.bubblePoint.x, segment.bubblePoint.y, -17);
		
		bubble.transform.rotation = Quaternion.identity;
		bubble.transform.Rotate(0, 0, segment.bubbleAngle);
		
		// The scale is zeroed first so the bubble grows in from nothing each time it is shown.
		transform.localScale = Vector3.zero;		
		AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.By, Vector3.zero, scaleMax, EZAnimation.expOut, 0.3f, 0, null, OnBringInCompleted);
		
	}
	
	public void OnBringInCompleted( EZAnimation anim )
	{
		pingpong = AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.FromTo, scaleMax, scaleMin, EZAnimation.linear, -0.5f, 0, null, null); 
		pingpong.pingPong = true;
	}
	
	public void PrepareToReturnToPool()
	{
		segment = null;
		bubble = null;
		
		if(pingpong!=null)
			pingpong.Stop();
		
		pingpong = null;
		
		AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.expOut, 0.3f, 0, null, OnDismissCompleted);
	}
	
	public void OnDismissCompleted( EZAnimation anim )
	{
		ObjectPool.instance.PoolObject(this.gameObject);
	}
	
	private void OnBubbleInput(ref POINTER_INFO ptr)
	{
		
	}
}
