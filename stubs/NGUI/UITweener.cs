// Stand-in for NGUI 3 (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenRotation, TweenScale):
// tweens that run on the frame loop and animate their own object.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public float duration = 1f;

	float mFactor;
	// Signed progress per second: positive when playing forward.
	float mAmountPerDelta = 1f;
	float mDurationSeen = -1f;

	// Follows duration when it changes (callers speed tweens up while they run), keeping the direction.
	float amountPerDelta
	{
		get
		{
			if (mDurationSeen != duration)
			{
				mDurationSeen = duration;
				float rate = duration > 0f ? 1f / duration : 1000f;
				mAmountPerDelta = mAmountPerDelta < 0f ? -rate : rate;
			}
			return mAmountPerDelta;
		}
	}

	protected void Update()
	{
		Advance(Time.deltaTime);
	}

	void Advance(float deltaTime)
	{
		mFactor += amountPerDelta * deltaTime;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
		}
		else
		{
			Sample(mFactor);
		}
	}

	void Sample(float factor)
	{
		float t = Mathf.Clamp01(factor);
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(t) : t);
	}

	/// <summary>Applies the tween's value at this (curved) factor to its object.</summary>
	protected abstract void OnUpdate(float factor);

	/// <summary>Back to the start of the current direction, with that value applied.</summary>
	public void ResetToBeginning()
	{
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(new Vector3(
			Mathf.Lerp(from.x, to.x, factor),
			Mathf.Lerp(from.y, to.y, factor),
			Mathf.Lerp(from.z, to.z, factor)));
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}
