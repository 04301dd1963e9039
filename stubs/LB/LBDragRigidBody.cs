// Stand-in for the game maker's Unity component library (LB*): LBDragRigidBody, dragging an object with the finger.
using UnityEngine;

/// <summary>
/// Follows the touch it is given (NGUI OnPress/OnDrag messages): on press it keeps the grab offset (or, with IsCenter,
/// puts the object's centre under the finger) at the object's depth in front of Camera.main, and moves the object by
/// the finger's world movement scaled per axis by MoveScale. No physics is run: the rigidbody is required (callers use
/// it straight after AddComponent) and is otherwise left as it is.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class LBDragRigidBody : MonoBehaviour
{
	public delegate void EventDragRigidBody(LBDragRigidBody sender);

	public event EventDragRigidBody OnTouchBegin;
	public event EventDragRigidBody OnDragging;
	public event EventDragRigidBody OnMoving;
	public event EventDragRigidBody OnTouchEnd;

	public Vector3 MoveScale = Vector3.one;
	public bool IsCenter = true;
	public float Spring;
	public float Drag;
	public bool UseGravity;
	public int Tag;

	private bool mHeld;
	private float mDepth;          // distance in front of the camera, taken at the press
	private Vector3 mStartPos;     // object position at the press
	private Vector3 mAnchor;       // world point the finger's movement is measured from

	// Disabling drops the touch, like RemoveFoucs: no OnTouchEnd follows.
	void OnDisable()
	{
		mHeld = false;
	}

	/// <summary>Drops the current touch without raising OnTouchEnd.</summary>
	public void RemoveFoucs()
	{
		mHeld = false;
	}

	void OnPress(bool pressed)
	{
		if (!enabled)
			return;
		if (pressed)
		{
			mHeld = true;
			mStartPos = transform.position;
			Camera cam = Camera.main;
			if (cam != null)
			{
				mDepth = cam.WorldToScreenPoint(mStartPos).z;
				mAnchor = IsCenter ? mStartPos : FingerWorld(cam);
			}
			if (OnTouchBegin != null)
				OnTouchBegin(this);
		}
		else if (mHeld)
		{
			mHeld = false;
			if (OnTouchEnd != null)
				OnTouchEnd(this);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || !mHeld)
			return;
		Vector3 before = transform.position;
		Camera cam = Camera.main;
		if (cam != null)
			transform.position = mStartPos + Vector3.Scale(FingerWorld(cam) - mAnchor, MoveScale);
		if (OnDragging != null)
			OnDragging(this);
		// A handler may have dropped the touch or disabled the drag.
		if (mHeld && transform.position != before && OnMoving != null)
			OnMoving(this);
	}

	private Vector3 FingerWorld(Camera cam)
	{
		Vector2 pos = UICamera.currentTouch.pos;
		return cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, mDepth));
	}
}
