/*
 * Shows a UI arrow that bobs above a target. Init adds the icon transparent and turned 90 degrees.
 * ShowPrompt places the icon with RefreshPrompt, calls StopAllTweener, raises the icon and starts
 * an endless bob and a fade-in. HidePrompt fades it back to transparent.
 */
using UnityEngine;
using Holoville.HOTween;

//箭头提示箭头，跳动
public class ArrowsPromptObject : PromptObject
{
	protected override void Init ()
	{
		AddPromptIcon ("UI/P001/Atlas/P001UI","tip001");
		mPromptIcon.color = new Color (1, 1, 1, 0);
		mPromptIcon.transform.localRotation = Quaternion.Euler (0, 0, 90);
	}
	
	public override void ShowPrompt (GameObject promptTarget, float scale)
	{
		if (promptTarget == null)
			return;
		RefreshPrompt (promptTarget);
		
		StopAllTweener ();
		mPromptIcon.transform.localScale = new Vector3 (scale, scale, 1);
		
		Sequence promptTweenComponent = new Sequence ();
		Vector3 originalPos = mPromptIcon.transform.localPosition;
		// Lifts the icon 60 above the spot RefreshPrompt gave it. For a target spot at y 0, the
		// icon starts at y 60 and bobs between 60 and 45.
		originalPos.y += 60;
		mPromptIcon.transform.localPosition = originalPos;
		promptTweenComponent.Append (HOTween.To (mPromptIcon.transform, 0.6f, new TweenParms ().Prop ("localPosition", originalPos + new Vector3 (0, -15, 0))));
		promptTweenComponent.Append (HOTween.To (mPromptIcon.transform, 0.6f, new TweenParms ().Prop ("localPosition", originalPos)));
		
		promptTweenComponent.loops = -1;

		// Kept in the shared fields so that StopAllTweener and HidePrompt can act on this tween
		// later.
		mPromptPosTweenComponent = promptTweenComponent;
		mPromptPosTweenComponent.PlayForward ();
		
		TweenParms param = new TweenParms ();
		param.Prop ("color", new Color (1, 1, 1, 1));
		mPromptColorTweenComponent = HOTween.To (mPromptIcon, 0.3f, param);
	}
	
	public override void HidePrompt ()
	{
		StopAllTweener ();
		TweenParms param = new TweenParms ();
		param.Prop ("color", new Color (1, 1, 1, 0));
		
		mPromptColorTweenComponent = HOTween.To (mPromptIcon, 0.3f, param);
	}
}
