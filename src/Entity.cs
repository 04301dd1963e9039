using UnityEngine;
using System.Collections;

/// <summary>
/// Wrapper round the legacy Animation of the object (or of a child). Each PlayAnimation call raises
/// the completion events once, when the clip reaches its completion point; this is polled in Update,
/// so subclasses may hide Awake, Start and FixedUpdate.
/// </summary>
public class Entity : MonoBehaviour {

	public delegate void EventAnimationCompleted();
	public delegate void EventAnimationCompletedWithName(string name, Entity sender);

	public event EventAnimationCompleted OnAnimationCompleted;
	public event EventAnimationCompletedWithName OnAnimationCompletedWithName;

	private const float s_defaultFade = 0.3f;

	private Animation mAnimation;
	private string mCurName;
	private float mCompleteAt = 1;
	private bool mWaitComplete;
	private int mPlayFrame;
	private float mLastTime;
	private float mSpeed = 1;

	public float AnimationSpeed
	{
		get { return mSpeed; }
		set
		{
			mSpeed = value;
			AnimationState state = CurrentState();
			if(state != null) {
				state.speed = value;
			}
		}
	}

	/// <summary>
	/// Progress of the current clip, 0..1 (the position inside the cycle for a looping clip).
	/// </summary>
	public float AnimationSchedule
	{
		get
		{
			AnimationState state = CurrentState();
			if(state == null || state.length <= 0) {
				return 0;
			}
			float t = state.time / state.length;
			return state.wrapMode == WrapMode.Loop ? Mathf.Repeat(t, 1) : Mathf.Clamp01(t);
		}
	}

	public void PlayAnimation(string name)
	{
		PlayAnimation(name, WrapMode.Once, s_defaultFade, 1);
	}

	public void PlayAnimation(string name, WrapMode mode)
	{
		PlayAnimation(name, mode, s_defaultFade, 1);
	}

	public void PlayAnimation(string name, float fade, float completeAt)
	{
		PlayAnimation(name, WrapMode.Once, fade, completeAt);
	}

	/// <summary>
	/// Starts the clip from its beginning, at once when fade is 0, else cross-faded over fade
	/// seconds. completeAt is the normalized time at which the completion events fire.
	/// </summary>
	public void PlayAnimation(string name, WrapMode mode, float fade, float completeAt)
	{
		mCurName = name;
		mCompleteAt = completeAt;
		mWaitComplete = true;
		mPlayFrame = Time.frameCount;
		mLastTime = 0;

		Animation anim = GetAnimation();
		if(anim == null) {
			return;
		}
		AnimationState state = anim[name];
		if(state != null) {
			state.wrapMode = mode;
			state.speed = mSpeed;
			state.time = 0;
		}
		if(fade <= 0) {
			anim.Play(name);
		} else {
			anim.CrossFade(name, fade);
		}
	}

	public void DelayPlayAnimation(float delay, string name, WrapMode mode)
	{
		StartCoroutine(DelayPlay(delay, name, mode));
	}

	private IEnumerator DelayPlay(float delay, string name, WrapMode mode)
	{
		yield return new WaitForSeconds(delay);
		PlayAnimation(name, mode);
	}

	public bool IsPlaying()
	{
		Animation anim = GetAnimation();
		return anim != null && anim.isPlaying;
	}

	public bool IsPlaying(string name)
	{
		Animation anim = GetAnimation();
		return anim != null && anim.IsPlaying(name);
	}

	void Update()
	{
		// A play started this frame is first checked on the next one.
		if(!mWaitComplete || Time.frameCount <= mPlayFrame) {
			return;
		}
		if(IsCompleted()) {
			mWaitComplete = false;
			string name = mCurName;
			// Copies, since handlers subscribe and unsubscribe inside the callbacks.
			EventAnimationCompleted completed = OnAnimationCompleted;
			if(completed != null) {
				completed();
			}
			EventAnimationCompletedWithName completedWithName = OnAnimationCompletedWithName;
			if(completedWithName != null) {
				completedWithName(name, this);
			}
		}
	}

	/// <summary>
	/// Forward: the completion point is reached, or a looping clip wrapped round. Backward: the clip
	/// is back at its start. Either way, a clip that stopped playing (or is blank) is done.
	/// </summary>
	private bool IsCompleted()
	{
		Animation anim = GetAnimation();
		AnimationState state = CurrentState();
		if(anim == null || state == null || state.length <= 0 || !anim.IsPlaying(mCurName)) {
			return true;
		}
		float time = state.time;
		bool wrapped = state.wrapMode == WrapMode.Loop && time < mLastTime;
		mLastTime = time;
		if(state.speed < 0) {
			return time <= 0;
		}
		return wrapped || time / state.length >= mCompleteAt;
	}

	private AnimationState CurrentState()
	{
		Animation anim = GetAnimation();
		if(anim == null || mCurName == null) {
			return null;
		}
		return anim[mCurName];
	}

	private Animation GetAnimation()
	{
		if(mAnimation == null) {
			mAnimation = GetComponent<Animation>();
			if(mAnimation == null) {
				mAnimation = GetComponentInChildren<Animation>();
			}
		}
		return mAnimation;
	}
}
