// Stand-in for NGUI 3 (UIScrollView, UIDragScrollView): a horizontal scroll view moved by code or by drags
// passed on from its items; no momentum and no spring back.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	bool mPressed;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	/// <summary>The bounds of the active child widgets, in the scroll view's local space.</summary>
	public virtual Bounds bounds
	{
		get
		{
			bool any = false;
			Bounds b = new Bounds(Vector3.zero, Vector3.zero);
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				if (!w.enabled) continue;
				Rect r = w.localRect;
				Vector3[] corners =
				{
					new Vector3(r.xMin, r.yMin, 0f), new Vector3(r.xMin, r.yMax, 0f),
					new Vector3(r.xMax, r.yMin, 0f), new Vector3(r.xMax, r.yMax, 0f)
				};
				foreach (Vector3 c in corners)
				{
					Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(c));
					if (any) b.Encapsulate(p);
					else { b = new Bounds(p, Vector3.zero); any = true; }
				}
			}
			return b;
		}
	}

	/// <summary>Moves the content by this much, and the panel's clip region the other way so it stays on screen.</summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
	}

	/// <summary>A press starts a drag of the content, a release ends it.</summary>
	public void Press(bool pressed)
	{
		mPressed = pressed;
	}

	// While pressed, follows the current touch's screen delta along x, through the UI camera.
	internal void Drag()
	{
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		Camera cam = UICamera.mainCamera;
		if (!mPressed || touch == null || cam == null || transform.parent == null) return;

		Vector3 now = cam.ScreenToWorldPoint(new Vector3(touch.pos.x, touch.pos.y, 0f));
		Vector3 before = cam.ScreenToWorldPoint(new Vector3(touch.pos.x - touch.delta.x, touch.pos.y - touch.delta.y, 0f));
		Vector3 offset = transform.parent.InverseTransformPoint(now) - transform.parent.InverseTransformPoint(before);
		MoveRelative(new Vector3(offset.x, 0f, 0f));
	}
}

public class UIDragScrollView : MonoBehaviour
{
	/// <summary>The scroll view this item drags; found among its parents when not set.</summary>
	public UIScrollView scrollView;

	protected void OnEnable()
	{
		if (scrollView == null) scrollView = FindInParents(transform);
	}

	protected void OnPress(bool pressed)
	{
		if (scrollView == null) scrollView = FindInParents(transform);
		if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Press(pressed);
	}

	protected void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Drag();
	}

	static UIScrollView FindInParents(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIScrollView sv = t.GetComponent<UIScrollView>();
			if (sv != null) return sv;
		}
		return null;
	}
}
