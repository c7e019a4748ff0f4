using UnityEngine;

/// <summary>
/// This script should be attached to a camera that's used to draw objects inside the specified rectangle.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// If you want the camera's rectangle to follow some object on the screen, specify the source camera so we know how to convert world coordinates into screen ones.
	/// </summary>
	
	public Camera sourceCamera;
	
	/// <summary>
	/// Top-left Transform, used to set the camera's rectangle.
	/// </summary>
	
	public Transform topLeft;
	
	/// <summary>
	/// Bottom-right transform, used to set the camera's rectangle.
	/// </summary>
	
	public Transform bottomRight;
	
	/// <summary>
	/// Initial size of the orthographic viewport.
	/// </summary>
	
	public float fullSize = 1f;
	Camera mCam;
	
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so br.y is the bottom edge. On a 1000x500 screen with tl
			// (100,400) and br (600,100) this gives x 0.1, y 0.2, width 0.5, height 0.6.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Shrinking the size with the rect height keeps objects at their full-screen scale.
			float height = fullSize * rect.height;
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != height) mCam.orthographicSize = height;
		}
	}
}
