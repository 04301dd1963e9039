// Stand-in for the game maker's Unity component library (LB*): LBScrollviewDragItem, an item of an LBScrollview.
using UnityEngine;

/// <summary>Marks an item of the LBScrollview above it; dragging it (NGUI OnDrag) scrolls that list.</summary>
public class LBScrollviewDragItem : MonoBehaviour
{
	void OnDrag(Vector2 delta)
	{
		if (!enabled)
			return;
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			LBScrollview view = t.GetComponent<LBScrollview>();
			if (view != null)
			{
				view.ScrollBy(delta);
				return;
			}
		}
	}
}
