/*
 * Shows a finger icon that blinks over a target to suggest a tap. Init adds the icon transparent.
 * ShowPrompt places it with RefreshPrompt, shifts it by offset and loops a blink. HidePrompt calls
 * StopAllTweener and fades the icon out.
 */
using UnityEngine;
using Holoville.HOTween;

//点击提示手指
public class FingerClickPromptObject : PromptObject
{
	protected override void Init ()
	{
        AddPromptIcon("UI/P004/Atlas/P004", "cow_hand");
		mPromptIcon.color = new Color (1, 1, 1, 0);
	}

	public void ShowPrompt (GameObject promptTarget, Vector3 offset)
	{
		if (promptTarget == null)
			return;

		RefreshPrompt (promptTarget);
		
		StopAllTweener ();
        // The offset is added after RefreshPrompt, so it is relative to the target position, not
        // absolute.
        mPromptIcon.gameObject.transform.localPosition += offset;      
		Sequence promptTweenComponent = new Sequence ();
		promptTweenComponent.Append (HOTween.To (mPromptIcon, 0.3f, new TweenParms ().Prop ("color", new Color (1, 1, 1, 1f))));
		// Tweening to the same opaque colour acts as a 0.5 s hold. One blink cycle is 0.3 + 0.5 +
		// 0.3 = 1.1 s.
		promptTweenComponent.Append (HOTween.To (mPromptIcon, 0.5f, new TweenParms ().Prop ("color", new Color (1, 1, 1, 1f))));
		promptTweenComponent.Append (HOTween.To (mPromptIcon, 0.3f, new TweenParms ().Prop ("color", new Color (1, 1, 1, 0))));
		promptTweenComponent.loops = -1;

		mPromptColorTweenComponent = promptTweenComponent;
		mPromptColorTweenComponent.PlayForward ();
	}
	
	public override void HidePrompt ()
	{
		StopAllTweener ();
		TweenParms param = new TweenParms ();
		param.Prop ("color", new Color (1, 1, 1, 0));
		
		mPromptColorTweenComponent = HOTween.To (mPromptIcon, 0.3f, param);
	}
}
