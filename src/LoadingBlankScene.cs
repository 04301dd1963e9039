/*
 * Frees memory when the blank scene starts: unloads unused assets, then forces garbage collection.
 */
using UnityEngine;

public class LoadingBlankScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log("Loading Blank Scene: release resources.");
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
