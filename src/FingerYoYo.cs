/*
 * Shows a finger prompt that fades in once and then swings between two points over a target, 0.8 s
 * each way and without end.
 */
using Holoville.HOTween;
using UnityEngine;



public class FingerYoYo :FingerPromptObject
{
    //使用说明:1)第一个参数:需要添加上下摆动手指的物体。
    //        2)第二个参数:上下摆动的手指大小。
    //        3)第三个参数:手指左右摆动的偏移量(如果又上下摆动:填写(0,偏移量,上下摆动的距离))
	public void ShowPrompt (GameObject promptTarget, float scale,Vector3 offset)
	{
		if (promptTarget == null) 
			return;
		RefreshPrompt (promptTarget);

		StopAllTweener ();

		Sequence promptTweenComponent = new Sequence ();
		mPromptIcon.transform.localScale = scale * Vector3.one;
		promptTweenComponent.Append (HOTween.To (mPromptIcon, 0.3f, new TweenParms ().Prop ("color", new Color (1, 1, 1, 1f))));
		
		mPromptColorTweenComponent = promptTweenComponent;
		mPromptColorTweenComponent.PlayForward ();
		
		Vector3 originalPos = mPromptIcon.transform.localPosition;
		// The x offset only moves the start point sideways, and the y offset raises it by half so
		// the swing is centred. For offset (20, 100, 0), the icon starts 20 right and 50 up and
		// swings down to 50 below the target.
		originalPos.x += offset.x;
		originalPos.y += offset.y / 2;
		// With x cleared, the swing runs only along y, plus any z in offset.
		offset.x = 0;
		mPromptIcon.transform.localPosition = originalPos;
		
		promptTweenComponent = new Sequence ();
		promptTweenComponent.Append (HOTween.To (mPromptIcon.transform, 0.8f, new TweenParms ().Prop ("localPosition",originalPos - offset)));
		promptTweenComponent.Append (HOTween.To (mPromptIcon.transform, 0.8f, new TweenParms ().Prop ("localPosition",originalPos)));
		promptTweenComponent.loops = -1;
		mPromptPosTweenComponent = promptTweenComponent;
		mPromptPosTweenComponent.PlayForward ();
	}
}
