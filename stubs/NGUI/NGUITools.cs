// Stand-in for NGUI 3 (NGUITools, NGUIMath): building children and widgets under a parent, and angle math.
using UnityEngine;

public static class NGUITools
{
	/// <summary>An instance of the prefab (or a new empty object when it is null) as a child of parent,
	/// at local zero, unrotated, unscaled, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child named after T, holding a new T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent, null);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>A new widget child, 100x100, drawn above the widgets already under go.</summary>
	internal static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
			depth = Mathf.Max(depth, w.depth + 1);

		T widget = AddChild<T>(go);
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		UISprite sprite = AddWidget<UISprite>(go);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}
}

public static class NGUIMath
{
	/// <summary>The same angle in degrees, in (-180, 180].</summary>
	public static float WrapAngle(float angle)
	{
		angle %= 360f;
		if (angle > 180f) angle -= 360f;
		else if (angle <= -180f) angle += 360f;
		return angle;
	}
}
