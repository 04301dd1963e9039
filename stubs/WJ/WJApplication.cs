// Stand-in for the vendor SDK (WJApplication): turns the engine's start and pause messages into the app callbacks.
using UnityEngine;

public class WJApplication : MonoBehaviour
{
	public enum MoreGameEvent { Show, Selected, Close }

	// Protected and non-virtual, so a subclass that declares no Start still gets this one.
	protected void Start()
	{
		OnApplicationStart();
	}

	protected void OnApplicationPause(bool paused)
	{
		if (paused) OnApplicationDidEnterBackground();
		else OnApplicationWillEnterForeground();
	}

	public virtual void OnApplicationStart()
	{
	}

	public virtual void OnApplicationDidEnterBackground()
	{
	}

	public virtual void OnApplicationWillEnterForeground()
	{
	}

	// Raised by the native more-games dialog, which is not here.
	public virtual void OnMoreGameEvent(MoreGameEvent e)
	{
	}
}
