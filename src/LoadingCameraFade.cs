/*
 * Draws the camera image through a material whose color alpha is tweened. FadeIn animates alpha to
 * 1 and FadeOut to 0, each calling back on completion. Awake starts it at alpha 0.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LoadingCameraFade : MonoBehaviour {

	protected Material mMat;

	void Awake() {
		mMat = new Material(Shader.Find("LBShader/Color"));
		mMat.color = new Color(1,1,1,0);
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination) {
   		Graphics.Blit (source, destination, mMat);
	}

	public void FadeIn(float duration, TweenDelegate.TweenCallback callback) {
		// Killing the material's tweens first lets a new fade replace an unfinished one instead of
		// competing with it.
		HOTween.Kill(mMat);
		TweenParms parms = new TweenParms();
		parms.Prop("color", new Color(1,1,1,1));
		parms.OnComplete(callback);
		HOTween.To(mMat, duration, parms);
	}

	public void FadeOut(float duration, TweenDelegate.TweenCallback callback) {
		HOTween.Kill(mMat);
		TweenParms parms = new TweenParms();
		parms.Prop("color", new Color(1,1,1,0));
		parms.OnComplete(callback);
		HOTween.To(mMat, duration, parms);
	}

	public void SetColor(Color color) {
		mMat.color = color;
	}
}
