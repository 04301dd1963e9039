using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

// Base of the hint icons (arrows, fingers): one NGUI sprite put over a target on screen and
// animated with HOTween.
public class PromptObject: MonoBehaviour {

	protected UISprite mPromptIcon;
	protected ABSTweenComponent mPromptPosTweenComponent;
	protected ABSTweenComponent mPromptColorTweenComponent;

	void Awake()
	{
		Init();
	}

	// Subclasses create their icon here.
	protected virtual void Init()
	{
	}

	protected void AddPromptIcon(string atlasResourcePath, string spriteName)
	{
		// An NGUI atlas is a prefab holding a UIAtlas.
		GameObject atlasObject = Resources.Load(atlasResourcePath) as GameObject;
		UIAtlas atlas = atlasObject != null ? atlasObject.GetComponent<UIAtlas>() : null;
		mPromptIcon = NGUITools.AddSprite(gameObject, atlas, spriteName);
		mPromptIcon.name = "PromptIcon";
		mPromptIcon.depth = 100;
		mPromptIcon.MakePixelPerfect();
	}

	/// <summary>
	/// Puts the icon over the target's on-screen position: the 3D target through Camera.main to
	/// the screen, then through the NGUI camera into the icon's parent space. Scale goes back to
	/// one; the rotation a subclass set in Init is kept.
	/// </summary>
	protected void RefreshPrompt(GameObject target)
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(target.transform.position);
		Vector3 uiPos = UICamera.mainCamera.ScreenToWorldPoint(screenPos);
		Transform icon = mPromptIcon.transform;
		Vector3 localPos = icon.parent.InverseTransformPoint(uiPos);
		localPos.z = 0;
		icon.localPosition = localPos;
		icon.localScale = Vector3.one;
	}

	protected void StopAllTweener()
	{
		if(mPromptPosTweenComponent != null)
		{
			mPromptPosTweenComponent.Kill();
			mPromptPosTweenComponent = null;
		}
		if(mPromptColorTweenComponent != null)
		{
			mPromptColorTweenComponent.Kill();
			mPromptColorTweenComponent = null;
		}
	}

	public virtual void ShowPrompt(GameObject target, float scale)
	{
		if(target == null)
			return;
		RefreshPrompt(target);
		StopAllTweener();
		mPromptIcon.transform.localScale = new Vector3(scale, scale, 1);
		mPromptColorTweenComponent = HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
	}

	public virtual void HidePrompt()
	{
		StopAllTweener();
		mPromptColorTweenComponent = HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)));
	}
}
