// Stand-in for the game maker's Unity component library (LB*): LBPopupMenu, a menu button that pops out its child buttons.
using UnityEngine;

/// <summary>
/// Sits on the menu button: a click on it (NGUI OnClick) opens the menu, or closes it if open. A click on any UIButton
/// under it is sent to this object and its parents as the message OnPopupMenuClick(LBPopupMenu), with UIButton.current
/// the clicked button. Nothing is animated.
/// </summary>
public class LBPopupMenu : MonoBehaviour
{
	public delegate void EventMenu();

	/// <summary>The last enabled menu.</summary>
	public static LBPopupMenu Current;

	public event EventMenu OnOpenMenu;
	public event EventMenu OnCloseMenu;

	public UIAtlas ButtonAtlas;
	public int ButtonDepth;

	private bool mOpen;

	void OnEnable()
	{
		Current = this;
	}

	void OnDestroy()
	{
		if (Current == this)
			Current = null;
	}

	void Start()
	{
		foreach (UIButton button in GetComponentsInChildren<UIButton>())
			button.onClick.Add(new EventDelegate(NotifyButtonClick));
	}

	void OnClick()
	{
		if (!enabled)
			return;
		if (mOpen)
		{
			CloseMenu(true);
			return;
		}
		mOpen = true;
		if (OnOpenMenu != null)
			OnOpenMenu();
	}

	/// <summary>Closes the menu if it is open; animated only changes how it would look.</summary>
	public void CloseMenu(bool animated)
	{
		if (!mOpen)
			return;
		mOpen = false;
		if (OnCloseMenu != null)
			OnCloseMenu();
	}

	/// <summary>Removes the child button with this name (searched at any depth).</summary>
	public void RemoveButton(string name)
	{
		Transform button = FindChild(transform, name);
		if (button != null)
			Destroy(button.gameObject);
	}

	private void NotifyButtonClick()
	{
		for (Transform t = transform; t != null; t = t.parent)
			t.gameObject.SendMessage("OnPopupMenuClick", this, SendMessageOptions.DontRequireReceiver);
	}

	private static Transform FindChild(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
				return child;
			Transform found = FindChild(child, name);
			if (found != null)
				return found;
		}
		return null;
	}
}
