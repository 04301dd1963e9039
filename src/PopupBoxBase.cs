using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Base of the popup dialogs: the child "Content" pops in on Show and shrinks away on Hide, as
/// MessageBoxDialog does. Subclasses hook in through SuperAwake, SuperStart and the On* methods.
/// </summary>
public abstract class PopupBoxBase : MonoBehaviour {

	public delegate void EventPopupBoxBase();

	private const float s_popupTime = 0.4f;

	protected GameObject mContent;

	private EventPopupBoxBase mOnShowed;
	private bool mIsHiding;

	void Awake()
	{
		Transform content = transform.Find("Content");
		if(content != null) {
			mContent = content.gameObject;
		}
		SuperAwake();
	}

	void Start()
	{
		SuperStart();
	}

	protected virtual void SuperAwake()
	{
	}

	/// <summary>
	/// Does not show the box; subclasses call Show themselves.
	/// </summary>
	protected virtual void SuperStart()
	{
	}

	protected virtual void OnBeginShow()
	{
	}

	protected virtual void OnShowedOver()
	{
	}

	protected virtual void OnHidedOver()
	{
	}

	/// <summary>
	/// With a delay the content stays hidden until the show starts. Works before Start.
	/// </summary>
	public void Show(float delay = 0, EventPopupBoxBase onShowed = null)
	{
		mOnShowed = onShowed;
		mIsHiding = false;
		if(delay <= 0) {
			DoShow();
		} else {
			if(mContent != null) {
				mContent.SetActive(false);
			}
			Invoke("DoShow", delay);
		}
	}

	private void DoShow()
	{
		OnBeginShow();
		Common.PlaySoundEffect("Common:popup");
		if(mContent == null) {
			ShowFinished();
			return;
		}
		mContent.SetActive(true);
		mContent.transform.localScale = Vector3.one * 0.01f;
		HOTween.To(mContent.transform, s_popupTime, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack).OnComplete(ShowFinished));
	}

	private void ShowFinished()
	{
		OnShowedOver();
		EventPopupBoxBase onShowed = mOnShowed;
		mOnShowed = null;
		if(onShowed != null) {
			onShowed();
		}
	}

	/// <summary>
	/// Shrinks the content away, then OnHidedOver, the callback, and the destroy when asked.
	/// A second Hide while hiding is ignored.
	/// </summary>
	public void Hide(EventPopupBoxBase onHidden = null, bool destroyWhenHidden = true)
	{
		if(mIsHiding) {
			return;
		}
		mIsHiding = true;
		CancelInvoke("DoShow");
		Common.PlaySoundEffect("Common:close");
		if(mContent == null) {
			HideFinished(onHidden, destroyWhenHidden);
			return;
		}
		// A show still running would fight the shrink.
		HOTween.Kill(mContent.transform);
		HOTween.To(mContent.transform, s_popupTime, new TweenParms().Prop("localScale", Vector3.one * 0.01f).Ease(EaseType.EaseInBack).OnComplete(() => HideFinished(onHidden, destroyWhenHidden)));
	}

	private void HideFinished(EventPopupBoxBase onHidden, bool destroyWhenHidden)
	{
		OnHidedOver();
		if(onHidden != null) {
			onHidden();
		}
		if(destroyWhenHidden) {
			Destroy(gameObject);
		}
	}
}
