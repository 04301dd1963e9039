using UnityEngine;

/// <summary>
/// Keeps its object's collider off for Delay seconds after it starts, so an item that has just
/// dropped in can't be touched before it settles.
/// </summary>
public class DelayTrigger : MonoBehaviour
{
	public float Delay = 0.5f;

	void Start()
	{
		if (collider != null)
		{
			collider.enabled = false;
			Invoke("EnableTrigger", Delay);
		}
	}

	void EnableTrigger()
	{
		collider.enabled = true;
	}
}
