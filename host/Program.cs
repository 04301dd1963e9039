// The start: plays the engine's part and no more. It builds the splash scene (the object holding ApplicationScene, and
// the splash icons "Libiigame" and "Libiigame_1" as blank placeholders that start hidden at scale zero), then runs the
// engine stand-in's frame loop for 4 simulated seconds. Debug.Log goes to the console, so the run shows each step.
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		GameObject[] icons = { new GameObject("Libiigame"), new GameObject("Libiigame_1") };
		foreach (GameObject icon in icons)
		{
			icon.transform.localScale = Vector3.zero;
		}
		new GameObject("ApplicationScene").AddComponent<ApplicationScene>();

		EngineLoop.Run(2.5f);
		Debug.Log("After 2.5 s the splash icons are at scale " + icons[0].transform.localScale + " and " + icons[1].transform.localScale);
		EngineLoop.Run(1.5f);
		Debug.Log("After 4 s the loaded level is \"" + Application.loadedLevelName + "\"");
	}
}
