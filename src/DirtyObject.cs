using UnityEngine;

/// <summary>
/// Defers a refresh to the end of the frame: Dirty() marks the object, and LateUpdate calls
/// Refresh() once, however often it was marked. It starts dirty, so the first frame refreshes
/// unless a subclass clears mIsDirty.
/// </summary>
public class DirtyObject : MonoBehaviour
{
	protected bool mIsDirty = true;

	protected void Dirty()
	{
		mIsDirty = true;
	}

	protected virtual void Refresh()
	{
	}

	void LateUpdate()
	{
		if (mIsDirty)
		{
			mIsDirty = false;
			Refresh();
		}
	}
}
