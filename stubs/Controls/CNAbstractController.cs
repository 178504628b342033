// Small working replacement for CN Controls' CNAbstractController: it captures a finger that
// touches its zone (screen pixels; an empty zone is the whole screen), passes the finger's moves
// to TweakControl while it is held, resets when it lifts, and reports through its events.
using System;
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
	public Rect touchZone;

	public event Action<Vector3, CNAbstractController> ControllerMovedEvent;
	public event Action<CNAbstractController> FingerLiftedEvent;

	private Camera parentCamera;
	private int capturedFingerId = -1;

	public Camera ParentCamera
	{
		get
		{
			if (parentCamera == null) parentCamera = FindObjectOfType<Camera>();
			return parentCamera;
		}
	}

	public Vector2 CurrentAxisValues { get; protected set; }
	public bool IsCurrentlyTweaking { get; protected set; }

	protected bool IsTouchCaptured(out Touch capturedTouch)
	{
		foreach (Touch touch in Input.touches)
		{
			Vector2 p = touch.position;
			bool inZone = touchZone.width <= 0f || (p.x >= touchZone.x && p.x <= touchZone.x + touchZone.width
				&& p.y >= touchZone.y && p.y <= touchZone.y + touchZone.height);
			if (touch.phase == TouchPhase.Began && inZone)
			{
				capturedFingerId = touch.fingerId;
				IsCurrentlyTweaking = true;
				capturedTouch = touch;
				return true;
			}
		}
		capturedTouch = new Touch();
		return false;
	}

	/// <summary>True while the captured finger is held: its position goes to TweakControl.</summary>
	protected bool TweakIfNeeded()
	{
		if (!IsCurrentlyTweaking) return false;
		foreach (Touch touch in Input.touches)
		{
			if (touch.fingerId != capturedFingerId) continue;
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) break;
			TweakControl(touch.position);
			return true;
		}
		capturedFingerId = -1;
		ResetControlState();
		return true;
	}

	protected virtual void ResetControlState()
	{
		CurrentAxisValues = Vector2.zero;
		IsCurrentlyTweaking = false;
		OnFingerLifted();
	}

	protected abstract void TweakControl(Vector2 touchPosition);

	protected void OnControllerMoved(Vector3 input)
	{
		if (ControllerMovedEvent != null) ControllerMovedEvent(input, this);
	}

	protected void OnFingerLifted()
	{
		if (FingerLiftedEvent != null) FingerLiftedEvent(this);
	}
}
