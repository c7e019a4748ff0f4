using UnityEngine;

/// <summary>
/// Attaching this script to an object forwards its press, drag and scroll events
/// to the linked mission list camera.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Drag Mission Camera")]
[ExecuteInEditMode]
public class UIDragMissionCamera : IgnoreTimeScale
{
	/// <summary>
	/// Reference to the draggable camera this object will be dragging.
	/// </summary>

	public UIMissionListCamera draggableCamera;

	[HideInInspector][SerializeField] Component target;

	/// <summary>
	/// A serialized target is migrated once into draggableCamera, adding the component if it is
	/// missing. Otherwise the camera is looked up in the parents.
	/// </summary>
	void Awake ()
	{
		if (target != null)
		{
			if (draggableCamera == null)
			{
				draggableCamera = target.GetComponent<UIMissionListCamera>();
				
				if (draggableCamera == null)
				{
					draggableCamera = target.gameObject.AddComponent<UIMissionListCamera>();
				}
			}
			target = null;
		}
		else if (draggableCamera == null)
		{
			draggableCamera = NGUITools.FindInParents<UIMissionListCamera>(gameObject);
		}
	}

	void OnPress (bool isPressed)
	{
		// Events are dropped while this object is disabled or inactive, or while no camera is
		// linked.
		if (enabled && gameObject.active && draggableCamera != null)
		{
				draggableCamera.Press(isPressed);
			
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && gameObject.active && draggableCamera != null)
		{
			draggableCamera.Drag(delta);
		}
	}

	void OnScroll (float delta)
	{
		if (enabled && gameObject.active && draggableCamera != null)
		{
			draggableCamera.Scroll(delta);
		}
	}
}
