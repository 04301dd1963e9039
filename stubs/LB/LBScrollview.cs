// Stand-in for the game maker's Unity component library (LB*): LBScrollview, a 3D list scrolled by dragging its items.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the LBScrollviewDragItem objects under it out in a row along its local x axis, from the left edge of a
/// container ContainerSize.x wide centred on its origin. The spacing is the one the items were given (the gap between
/// the first two), or the container width shared out if they were given none. Dragging an item scrolls the row, kept
/// within the container; MoveToTop scrolls back to the first item.
/// </summary>
public class LBScrollview : MonoBehaviour
{
	public Vector2 ContainerSize;

	private readonly List<Transform> mItems = new List<Transform>();
	private float mSpacing;
	private float mScroll;

	/// <summary>Takes the items under it again and lays them out.</summary>
	public void Refresh()
	{
		mItems.Clear();
		foreach (LBScrollviewDragItem item in GetComponentsInChildren<LBScrollviewDragItem>())
			mItems.Add(item.transform);
		mSpacing = 0;
		if (mItems.Count >= 2)
			mSpacing = Mathf.Abs(LocalX(mItems[1]) - LocalX(mItems[0]));
		if (mSpacing <= 0 && mItems.Count > 0)
			mSpacing = ContainerSize.x / mItems.Count;
		Layout();
	}

	public void MoveToTop()
	{
		mScroll = 0;
		Layout();
	}

	// Scrolls by a screen-space drag, converted to local x at the list's depth in front of Camera.main.
	internal void ScrollBy(Vector2 screenDelta)
	{
		Camera cam = Camera.main;
		if (!enabled || cam == null || mItems.Count == 0)
			return;
		Vector3 from = cam.WorldToScreenPoint(transform.position);
		Vector3 to = from + new Vector3(screenDelta.x, screenDelta.y, 0);
		mScroll += transform.InverseTransformPoint(cam.ScreenToWorldPoint(to)).x
			- transform.InverseTransformPoint(cam.ScreenToWorldPoint(from)).x;
		Layout();
	}

	private void Layout()
	{
		float minScroll = Mathf.Min(0, ContainerSize.x - mSpacing * mItems.Count);
		mScroll = Mathf.Clamp(mScroll, minScroll, 0);
		float left = -ContainerSize.x / 2;
		for (int i = 0; i < mItems.Count; ++i)
		{
			if (mItems[i] == null)
				continue;
			Vector3 local = transform.InverseTransformPoint(mItems[i].position);
			local.x = left + mSpacing * (i + 0.5f) + mScroll;
			mItems[i].position = transform.TransformPoint(local);
		}
	}

	private float LocalX(Transform item)
	{
		return transform.InverseTransformPoint(item.position).x;
	}
}
