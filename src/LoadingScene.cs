/*
 * Runs a scene change through a persistent loading overlay. The overlay fades in, swaps to a blank
 * scene to free memory, loads the target asynchronously, waits out a minimum time, then fades out
 * and destroys itself. PBase.IsLoading blocks further GotoScene calls until ReleaseSelf clears it.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LoadingScene : MonoBehaviour {

	public static float FADE_TIME = 0.3f;
	public static float LOADING_MIN_TIME = 2.0f;

	protected LoadingCameraFade mCameraFade;
	private static string ToNextScene = string.Empty;

	public static void GotoScene(string toSceneKey, string loadingSceneName = "LoadingScene", float fade_time = 0.3f, float loading_min_time = 0.0f) {
		if(PBase.IsLoading) return;

		FADE_TIME = fade_time;
		// Every call overwrites both statics, so the default arguments set the minimum loading
		// time to 0, not the initial 2.0.
		LOADING_MIN_TIME = loading_min_time;
		
		ToNextScene = toSceneKey;
		PBase.IsLoading = true;
		Application.LoadLevelAdditive(loadingSceneName);
		GameObject libLibrary = GameObject.Find("_LBLibraryUnity_");
		if(libLibrary != null) {
			libLibrary.transform.parent = null;
		}
	}
	// Use this for initialization
	void Awake () {
		mCameraFade = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Camera").AddComponent<LoadingCameraFade>();

		// The int form of Random.Range excludes 5, so exactly one of the decorations 001 to 004
		// stays active.
		int index = Random.Range(1,5);
		for(int i=1;i<=4;i++) {
			GameObject decoration = GameObject.Find("00" + i);
			if(decoration != null) {
				decoration.SetActive(index == i);
			}
		}
	}

	void Start () {
		// Keeps the overlay alive through the blank-scene and target loads.
		DontDestroyOnLoad(gameObject);
		mCameraFade.FadeIn(FADE_TIME * 2.0f, LoadNextScene);
	}

	private float m_startLoadingTime;

	private void LoadNextScene() {
		m_startLoadingTime = Time.realtimeSinceStartup;
		Application.LoadLevel("LoadingBlankScene");
		this.Invoke("LoadNextSceneAsync", 0.3f);
	}

	private AsyncOperation m_asyncLoading;
	private void LoadNextSceneAsync() {
		Debug.Log("Start Load Scene Async.");
		if(ToNextScene != string.Empty) {
			m_asyncLoading = Application.LoadLevelAsync(ToNextScene);
			InvokeRepeating("CheckLoadProgress", 0.1f, 0.1f);
			ToNextScene = string.Empty;
		}
	}

	private void CheckLoadProgress() {
		if(m_asyncLoading.isDone) {
			CancelInvoke("CheckLoadProgress");
			// Waits out the rest of LOADING_MIN_TIME, timed from the blank-scene load. E.g. 2.0
			// minus 1.2 elapsed leaves 0.8, and an overrun waits 0.
			float wait_time = LOADING_MIN_TIME - (Time.realtimeSinceStartup - m_startLoadingTime);
			if(wait_time < 0) wait_time = 0;
			Invoke("LoadComplete", wait_time);
		}
	}

	private void LoadComplete() {
		mCameraFade.FadeOut(FADE_TIME, ReleaseSelf);
	}

	private void ReleaseSelf() {
		DestroyImmediate(this.gameObject,true);

		PBase.IsLoading = false;
	}
}
