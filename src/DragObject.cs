using System;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Touch and drag handler driven by NGUI's OnPress/OnDrag messages. A handler returning true marks
/// the event as handled and skips the default action: the touch effect on touch begin, following the
/// finger on moving, going back to the start on touch end.
/// </summary>
public class DragObject : MonoBehaviour {

	public delegate bool EventTouchBegin(DragObject sender);
	public delegate bool EventTouchEnd(DragObject sender);
	public delegate bool EventMoveBegin(DragObject sender);
	public delegate bool EventMoving(DragObject sender, Vector2 delta);
	public delegate bool EventMoveEnd(DragObject sender);
	public delegate bool EventClick(DragObject sender);
	public delegate bool EventGoBack(DragObject sender);

	public event EventTouchBegin OnTouchBegin;
	public event EventTouchEnd OnTouchEnd;
	public event EventMoveBegin OnMoveBegin;
	public event EventMoving OnMoving;
	public event EventMoveEnd OnMoveEnd;
	public event EventClick OnClick;
	public event EventGoBack OnGoBack;

	private const float s_touchEffectTime = 0.2f;
	private const float s_goBackTime = 0.3f;
	private const float s_smoothSpeed = 15;

	public bool CanDragMove = true;
	public bool IsSmoothMove;
	public bool NoTouchEffect;
	public Vector3 TouchEffectPositionBy = Vector3.zero;
	public Vector3 TouchEffectRotationBy = Vector3.zero;
	public Vector3 TouchEffectScaleBy = new Vector3(0.1f, 0.1f, 0.1f);
	public int TouchIncreaseZorder = 10;
	public int Tag;
	public GameObject TagGo;

	private Vector3 mStartPos;
	private Quaternion mStartRotation = Quaternion.identity;
	private Vector3 mStartScale = Vector3.one;
	private Vector3 mRealPos;
	private bool mPressed;
	private bool mMoved;
	private bool mFollowing;
	private bool mGoingBack;
	private Tweener mEffectPosTween;
	private Tweener mEffectTween;
	private Tweener mGoBackTween;
	private UIWidget mRaisedWidget;
	private int mRaisedBy;

	/// <summary>
	/// Local position recorded at the last press; GoBack returns here.
	/// </summary>
	public Vector3 StartPos
	{
		get { return mStartPos; }
	}

	/// <summary>
	/// Sets the local position the object follows; with IsSmoothMove it eases there in Update.
	/// </summary>
	public void SetRealPos(Vector3 localPos)
	{
		mRealPos = localPos;
		mFollowing = true;
		// The position part of the touch effect would fight the finger.
		KillTween(ref mEffectPosTween);
		if(!IsSmoothMove) {
			transform.localPosition = localPos;
		}
	}

	/// <summary>
	/// Back to the pose recorded at the press (tweened when smooth), depth restored, then OnGoBack.
	/// </summary>
	public void GoBack(bool smooth)
	{
		mFollowing = false;
		RestoreDepth();
		KillTween(ref mEffectPosTween);
		KillTween(ref mEffectTween);
		KillTween(ref mGoBackTween);
		if(smooth) {
			mGoingBack = true;
			TweenParms parms = new TweenParms();
			parms.Prop("localPosition", mStartPos);
			parms.Prop("localRotation", mStartRotation);
			parms.Prop("localScale", mStartScale);
			parms.OnComplete(OnGoBackCompleted);
			mGoBackTween = HOTween.To(transform, s_goBackTime, parms);
		} else {
			transform.localPosition = mStartPos;
			transform.localRotation = mStartRotation;
			transform.localScale = mStartScale;
			OnGoBackCompleted();
		}
	}

	/// <summary>
	/// Detaches the current touch from this object without raising anything; the release that
	/// follows is ignored.
	/// </summary>
	public void RemoveEventFocus()
	{
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		if(touch != null) {
			touch.dragStarted = false;
			touch.pressed = null;
			touch.dragged = null;
			touch.current = null;
		}
		mPressed = false;
		mMoved = false;
		mFollowing = false;
		RestoreDepth();
	}

	void OnPress(bool isPressed)
	{
		// NGUI sends its messages to disabled behaviours too; disabled means deaf.
		if(!enabled) {
			return;
		}
		if(isPressed) {
			BeginTouch();
		} else if(mPressed) {
			EndTouch();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if(!enabled || !mPressed) {
			return;
		}
		if(!mMoved) {
			mMoved = true;
			Raise(OnMoveBegin, d => ((EventMoveBegin)d)(this));
		}
		bool handled = Raise(OnMoving, d => ((EventMoving)d)(this, delta));
		// A handler may have taken the touch away.
		if(!mPressed || handled || !CanDragMove) {
			return;
		}
		Camera cam = RenderingCamera();
		if(cam == null || UICamera.currentTouch == null) {
			return;
		}
		Vector3 screen = UICamera.currentTouch.pos;
		screen.z = cam.WorldToScreenPoint(transform.position).z;
		Vector3 world = cam.ScreenToWorldPoint(screen);
		SetRealPos(transform.parent != null ? transform.parent.InverseTransformPoint(world) : world);
	}

	// Disabled while dragged: nothing of that drag acts once enabled again.
	void OnDisable()
	{
		mPressed = false;
		mMoved = false;
		mFollowing = false;
	}

	void Update()
	{
		if(mFollowing && IsSmoothMove) {
			transform.localPosition = Vector3.Lerp(transform.localPosition, mRealPos, Mathf.Min(1, Time.deltaTime * s_smoothSpeed));
		}
	}

	private void BeginTouch()
	{
		mPressed = true;
		mMoved = false;
		mFollowing = false;
		// Pressed again on the way back: the start stays where it was.
		if(mGoingBack) {
			KillTween(ref mGoBackTween);
		} else {
			mStartPos = transform.localPosition;
			mStartRotation = transform.localRotation;
			mStartScale = transform.localScale;
		}

		bool handled = Raise(OnTouchBegin, d => ((EventTouchBegin)d)(this));
		if(!mPressed) {
			return;
		}
		if(!handled && !NoTouchEffect) {
			PlayTouchEffect();
		}
		RaiseDepth();
	}

	/// <summary>
	/// Release: OnMoveEnd (if dragged), OnTouchEnd, go back unless handled, then OnClick for a tap.
	/// </summary>
	private void EndTouch()
	{
		mPressed = false;
		mFollowing = false;
		bool moved = mMoved;
		mMoved = false;
		if(moved) {
			Raise(OnMoveEnd, d => ((EventMoveEnd)d)(this));
		}
		if(Raise(OnTouchEnd, d => ((EventTouchEnd)d)(this))) {
			RestoreDepth();
		} else {
			GoBack(true);
		}
		if(!moved) {
			Raise(OnClick, d => ((EventClick)d)(this));
		}
	}

	private void PlayTouchEffect()
	{
		KillTween(ref mEffectPosTween);
		KillTween(ref mEffectTween);
		if(TouchEffectPositionBy != Vector3.zero) {
			mEffectPosTween = HOTween.To(transform, s_touchEffectTime, "localPosition", mStartPos + TouchEffectPositionBy);
		}
		bool rotate = TouchEffectRotationBy != Vector3.zero;
		bool scale = TouchEffectScaleBy != Vector3.zero;
		if(rotate || scale) {
			TweenParms parms = new TweenParms();
			if(rotate) {
				parms.Prop("localRotation", Quaternion.Euler(mStartRotation.eulerAngles + TouchEffectRotationBy));
			}
			if(scale) {
				parms.Prop("localScale", mStartScale + TouchEffectScaleBy);
			}
			mEffectTween = HOTween.To(transform, s_touchEffectTime, parms);
		}
	}

	private void OnGoBackCompleted()
	{
		mGoingBack = false;
		mGoBackTween = null;
		Raise(OnGoBack, d => ((EventGoBack)d)(this));
	}

	private void RaiseDepth()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if(widget == null || TouchIncreaseZorder == 0 || mRaisedWidget != null) {
			return;
		}
		mRaisedWidget = widget;
		mRaisedBy = TouchIncreaseZorder;
		widget.depth += mRaisedBy;
	}

	private void RestoreDepth()
	{
		if(mRaisedWidget != null) {
			mRaisedWidget.depth -= mRaisedBy;
		}
		mRaisedWidget = null;
	}

	/// <summary>
	/// The NGUI camera for objects under "UI Root", else the main camera.
	/// </summary>
	private Camera RenderingCamera()
	{
		for(Transform t = transform; t != null; t = t.parent) {
			if(t.name == "UI Root") {
				return UICamera.mainCamera;
			}
		}
		return Camera.main;
	}

	/// <summary>
	/// The results of all subscribers, OR'ed.
	/// </summary>
	private static bool Raise(Delegate handlers, Func<Delegate, bool> call)
	{
		if(handlers == null) {
			return false;
		}
		bool handled = false;
		foreach(Delegate d in handlers.GetInvocationList()) {
			handled |= call(d);
		}
		return handled;
	}

	private static void KillTween(ref Tweener tween)
	{
		if(tween != null) {
			tween.Kill();
		}
		tween = null;
	}
}
