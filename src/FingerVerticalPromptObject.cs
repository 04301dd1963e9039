/*
 * Shows a finger prompt that blinks while sliding down over a target. Two endless sequences run
 * together: the colour one fades in, holds and fades out, and the position one waits and then
 * moves down 150. Both last 1.1 s (0.3 + 0.5 + 0.3 against 0.3 + 0.8), so the fade and the slide
 * stay in step on every loop.
 */
using Holoville.HOTween;
using UnityEngine;

public class FingerVerticalPromptObject : FingerPromptObject
{
	public override void ShowPrompt (GameObject promptTarget, float scale)
	{
		if (promptTarget == null)
			return;
		RefreshPrompt(promptTarget);

		StopAllTweener();
		mPromptIcon.transform.localScale = new Vector3(scale, scale, 1);
		Sequence promptTweenComponent = new Sequence();
		promptTweenComponent.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 1f))));
		promptTweenComponent.Append(HOTween.To(mPromptIcon, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1f))));
		promptTweenComponent.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		promptTweenComponent.loops = -1;
		
		mPromptColorTweenComponent = promptTweenComponent;
		mPromptColorTweenComponent.PlayForward();
		
		Vector3 offset = new Vector3(0, 150, 0);
		
		Vector3 originalPos = mPromptIcon.transform.localPosition;
		// The icon is raised by half the travel, so the slide is centred on the target. For a
		// start at y 0, it runs from 75 down to -75.
		originalPos.y += offset.y / 2;
		mPromptIcon.transform.localPosition = originalPos;
		
		promptTweenComponent = new Sequence();
		// This step tweens to the position the icon already has, so it works as a 0.3 s pause
		// while the finger fades in.
		promptTweenComponent.Append(HOTween.To(mPromptIcon.transform, 0.3f, new TweenParms().Prop("localPosition", originalPos)));
		promptTweenComponent.Append(HOTween.To(mPromptIcon.transform, 0.8f, new TweenParms().Prop("localPosition", originalPos - offset)));
		promptTweenComponent.loops = -1;
		mPromptPosTweenComponent = promptTweenComponent;
		mPromptPosTweenComponent.PlayForward();
	}
}
