/*
 * Builds the splash icons by hand and checks that ApplicationScene scales them to full size and
 * switches to Home between 2.9 and 3.1 seconds.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashScalesTheIconsInThenLoadsHomeAfterThreeSeconds()
	{
		Application.LoadLevel("Splash");
		EngineLoop.Step(0.02f);
		GameObject[] icons = { new GameObject("Libiigame"), new GameObject("Libiigame_1") };
		foreach (GameObject icon in icons)
		{
			icon.transform.localScale = Vector3.zero;
		}
		new GameObject("ApplicationScene").AddComponent<ApplicationScene>();

		EngineLoop.Run(2.9f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.All(icons, icon => Assert.True(icon.transform.localScale == Vector3.one));
		EngineLoop.Run(0.2f);
		Assert.Equal("Home", Application.loadedLevelName);
	}
}
