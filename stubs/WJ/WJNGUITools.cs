// Stand-in for the vendor SDK (WJNGUITools): the scroll view auto-scroll, driven on the engine stand-in's frame loop.
using UnityEngine;

public static class WJNGUITools
{
	/// <summary>
	/// After the delay, scrolls the view over the duration: a view scrolled away from its rest
	/// position (the panel's clip offset) slides back to it; a view at rest scrolls across its
	/// overflowing content and back, to show what is there.
	/// </summary>
	public static void ScrollViewAutoScroll(UIScrollView scrollView, float duration, float delay = 0)
	{
		AutoScroll old = scrollView.GetComponent<AutoScroll>();
		if (old != null)
		{
			old.enabled = false;
			Object.Destroy(old);
		}
		AutoScroll driver = scrollView.gameObject.AddComponent<AutoScroll>();
		driver.scrollView = scrollView;
		driver.duration = duration;
		driver.delay = delay;
	}

	// Moves the scroll view a little each frame through MoveRelative, and removes itself when done.
	private class AutoScroll : MonoBehaviour
	{
		internal UIScrollView scrollView;
		internal float duration;
		internal float delay;

		private bool mStarted;
		private bool mThereAndBack;
		private float mSpan;
		private float mMoved;
		private float mElapsed;

		private void Update()
		{
			if (scrollView == null)
			{
				Destroy(this);
				return;
			}
			if (delay > 0)
			{
				delay -= Time.deltaTime;
				return;
			}
			if (!mStarted)
			{
				mStarted = true;
				float offset = scrollView.panel.clipOffset.x;
				mThereAndBack = Mathf.Abs(offset) < 0.01f;
				mSpan = mThereAndBack ? -Mathf.Max(0f, scrollView.bounds.size.x - scrollView.panel.width) : offset;
			}
			mElapsed += Time.deltaTime;
			float t = duration > 0 ? Mathf.Clamp01(mElapsed / duration) : 1f;
			float target = mThereAndBack ? mSpan * (1f - Mathf.Abs(1f - 2f * t)) : mSpan * t;
			scrollView.MoveRelative(new Vector3(target - mMoved, 0f, 0f));
			mMoved = target;
			if (t >= 1f) Destroy(this);
		}
	}
}
