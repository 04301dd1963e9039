// Stand-in for NGUI 3 (UIButtonColor, UIButton): a button that runs its onClick delegates on its OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
}

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool mIsEnabled = true;

	/// <summary>As in NGUI, a button with a disabled collider is disabled too; setting this sets both.</summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return mIsEnabled && (col == null || col.enabled);
		}
		set
		{
			mIsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}

	protected virtual void OnClick()
	{
		if (!enabled || !isEnabled) return;
		UIButton previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = previous;
		}
	}
}
