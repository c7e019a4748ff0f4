using UnityEngine;

/// <summary>
/// Drags the mission list camera with a mouse or touch, applying momentum and
/// asking the tiles loader to exchange tiles when the list has moved far enough.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Mission List Camera")]
[RequireComponent(typeof(Camera))]
public class UIMissionListCamera : IgnoreTimeScale
{
    /// <summary>
    /// Direction of the scroll effect.
    /// </summary>

    public UIDragObject.DragEffect dragEffect = UIDragObject.DragEffect.MomentumAndSpring;

    /// <summary>
    /// Amount of momentum to apply when the drag operation ends.
    /// </summary>

    public float momentumAmount = 35f;

    /// <summary>
    /// Residual momentum causing the panel to continue moving by itself after the touch event has ended.
    /// Mostly useful to know if the scroll view is still moving before you allow some other action.
    /// </summary>

    Vector2 mMomentum = Vector2.zero;

    /// <summary>
    /// How much to multiply the drag delta by.
    /// </summary>

    public Vector2 scale = Vector2.one;

    /// <summary>
    /// Read and written by other code to tell whether the list is still coasting, and to stop or
    /// push it from outside a drag.
    /// </summary>
    public Vector2 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }
    bool mPressed = false;

    /// <summary>
    /// Found in Start; when it exists and is not automatic, drag deltas are rescaled to its manual
    /// height.
    /// </summary>
    UIRoot mRoot;
    Camera mCam;			// The scroll panel's drag camera
    Transform mTrans;		// The scroll panel's transform

    public Transform rootForBounds;
    Bounds mBounds;

    public float scrollWheelFactor;
    float mScroll = 0f;


    private TweenPosition tweenPos;
    public Vector3 tweenTarget;

    /// <summary>
    /// Cache the camera and the transform.
    /// </summary>

    void Awake()
    {
        mCam = camera;
        mTrans = transform;

        if (rootForBounds == null)
        {
            Debug.LogError(NGUITools.GetHierarchy(gameObject) + " needs the 'Root For Bounds' parameter to be set", this);
            enabled = false;
        }

        // Needs a TweenPosition on the same object; Awake throws if it is missing. The tween
        // starts off so the camera only moves when ConstrainToBounds begins one.
        tweenPos = GetComponent<TweenPosition>();
        tweenPos.enabled = false;
        tweenPos.ignoreTimeScale = true;
    }
    void Start()
    {
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
    }


    Vector3 CalculateConstrainOffset()
    {

        // With no root or no children there are no bounds to keep inside, so no offset is
        // returned.
        if (rootForBounds == null || rootForBounds.childCount == 0) return Vector3.zero;

        // Screen's edge
        Vector3 min = new Vector3(mCam.rect.xMin * Screen.width, mCam.rect.yMin * Screen.height, 0f);
        Vector3 max = new Vector3(mCam.rect.xMax * Screen.width, mCam.rect.yMax * Screen.height, 0f);
        min = mCam.ScreenToWorldPoint(min);
        max = mCam.ScreenToWorldPoint(max);

        Vector2 boundsMin = new Vector2(mBounds.min.x, mBounds.min.y);
        Vector2 boundsMax = new Vector2(mBounds.max.x, mBounds.max.y);

        return NGUIMath.ConstrainRect(boundsMin, boundsMax, min, max);

    }

    /// <summary>
    ///  Move the camera to the tween target when it is away from it.
    /// </summary>

    public bool ConstrainToBounds(bool immediate)
    {
        if (mTrans != null && rootForBounds != null)
        {
            // Snaps or tweens back to tweenTarget, not to the widget bounds. The 0.0001 squared
            // threshold (0.01 units) keeps the float noise left by a finished tween from starting
            // a new one every frame.
            if ((mTrans.localPosition - tweenTarget).sqrMagnitude > 0.0001f )
            {
                 if (immediate)
                {
                    mTrans.localPosition = tweenTarget;
                }
                else
                {
                        // A 0.3 second tween replaces the cached reference so later code disables
                        // the running tween.
                        tweenPos = TweenPosition.Begin(gameObject, 0.3f, tweenTarget);
                }
                
                return true;
                

            }
        }
        return false;
    }

    public void Press(bool isPressed)
    {
        if (rootForBounds != null)
        {
            mPressed = isPressed;

            if (isPressed)
            {
                // Bounds are taken again on every press because tile exchange moves widgets under
                // the root.
                mBounds = NGUIMath.CalculateAbsoluteWidgetBounds(rootForBounds);
            
                mMomentum = Vector2.zero;
                mScroll = 0f;
                // Any spring-back still running is stopped so it does not fight the finger.
                tweenPos.enabled = false;
            }
            else if (dragEffect == UIDragObject.DragEffect.MomentumAndSpring)
            {
                ConstrainToBounds(false);
            }

        }
    }

    /// <summary>
    /// Drag the object along the plane.
    /// </summary>

    public void Drag(Vector2 delta)
    {

        // Lets NGUI decide from the drag distance whether the release still counts as a click.
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
        if (mRoot != null && !mRoot.automatic)
        {
            // Turns screen pixels into UI units; with a manual height of 640 on a 1280-pixel
            // screen, a 10-pixel drag moves 5 units.
            delta *= ((float)mRoot.manualHeight / Screen.height);

        }
     

        // Negated because moving the camera opposite the finger makes the content follow it.
        Vector2 v = Vector2.Scale(delta, -scale);

        //localPosition is relative to the parent
            mTrans.localPosition += (Vector3)v;
            // The loader is told which way the list moves so it knows which side to fill.
            if (v.x < 0)
            {                ChallengeTilesLoader.moveDir = -1;
            }
            else
             {            ChallengeTilesLoader.moveDir = 1;

            }

        // Lerping by 0.67 toward the new sum smooths momentum over several drag events; with
        // momentumAmount 35 each unit of movement adds 0.35 before smoothing.
        mMomentum = Vector2.Lerp(mMomentum, mMomentum + v * (0.01f*momentumAmount), 0.67f);

        if (dragEffect != UIDragObject.DragEffect.MomentumAndSpring)
        {
            if (ConstrainToBounds(true))
            {
                mMomentum = Vector2.zero;
                mScroll = 0f;
            }
        }



    }

    /// <summary>
    /// Scroll the object.
    /// </summary>

    public void Scroll(float delta)
    {
        if (enabled && gameObject.active)
        {
            // A scroll reversal drops stored scroll so the list turns at once instead of slowing
            // first.
            if (Mathf.Sign(mScroll) != Mathf.Sign(delta)) mScroll = 0f;

            mScroll += delta * scrollWheelFactor;
        }
    }

    /// <summary>
    /// Exchange tiles and apply momentum on every frame.
    /// </summary>

    void Update()
    {
        float delta = UpdateRealTimeDelta();
        // A 700-unit offset from tweenTarget triggers one tile exchange; 350 is the furthest the
        // list may pass its first or last panel.
        int half = (int)Mathf.Round(700 * 1);
        // Only the first of these branches that matches runs each frame, so one exchange or one
        // clamp at most.
        int cur = ChallengeTilesLoader.currentPanelIndex;
        int tot = ChallengeTilesLoader.nbPanels;
        // if the mission list has moved far enough, exchange some tiles
        if (mTrans.localPosition.x - tweenTarget.x < -half && cur > 0)             { ChallengeTilesLoader.MoveList(-1); }
        else if (mTrans.localPosition.x - tweenTarget.x > half && cur < tot - 1)             { ChallengeTilesLoader.MoveList(1); }


        // avoid the overscroll phenomen
        else
            if (cur == tot - 1 && mTrans.localPosition.x - tweenTarget.x > half / 2)             { mTrans.localPosition = new Vector3(tweenTarget.x + half / 2, 0, 0); }
            else if (cur == 0 && mTrans.localPosition.x - tweenTarget.x < -half / 2)             { mTrans.localPosition = new Vector3(tweenTarget.x - half / 2, 0, 0); }


        if (mPressed)
        {
            tweenPos.enabled = false;

            mScroll = 0f;
        }
        else
        {
            // Leftover wheel scroll becomes momentum, then springs toward zero so it adds less
            // each frame.
            mMomentum += scale * (mScroll * 20f);
            mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);

            // While coasting, the direction follows momentum; negative x momentum gives -1, as the
            // drag does for camera movement.
            if (mMomentum.x < 0) { ChallengeTilesLoader.moveDir = -1; }
            else                { ChallengeTilesLoader.moveDir = 1; }

            if ((mMomentum.magnitude > 0.01f))
            {
                // SpringDampen returns this frame's step and decays mMomentum in place, so the
                // list slows and stops on its own.
                mTrans.localPosition += (Vector3)NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
                 mBounds = NGUIMath.CalculateAbsoluteWidgetBounds(rootForBounds);

					if (!ConstrainToBounds(dragEffect == UIDragObject.DragEffect.None))
                    {
                       tweenPos.enabled = false;
                    }
                // Returns early so the dampen at the end does not run twice in one frame while
                // coasting.
                return;
            }
            else
            {
               	mScroll = 0f;
            }
            

        }

        // Keeps decaying momentum while pressed so releasing does not throw the list with old
        // speed.
        NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
    }
}
