// Stand-in for the vendor SDK (WJUtils): the helpers, which do their real work on the engine stand-in's scene graph.
using System;
using UnityEngine;

public static partial class WJUtils
{
	public enum ChartboostLocation { Default, HomeScreen, LevelComplete }

	public delegate void GetFreeRewardVideoCloseDelegate(string getFreeLockKey, int rewarded);

	public delegate void IapCallback(int callbackTag, string callbackValue);

	// NGUI's UI Root here is manual-height 2048 on a 1536x2048 screen.
	private const float NGUI_HEIGHT = 2048f;

	/// <summary>Direct child of parent with that name, active or not; null if none.</summary>
	public static GameObject FindGameObjectByName(this GameObject parent, string name)
	{
		Transform t = parent.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.name == name) return child.gameObject;
		}
		return null;
	}

	/// <summary>First descendant of parent with that name (depth-first, active or not); null if none.</summary>
	public static GameObject FindGameObjectByNameInAllChildren(this GameObject parent, string name)
	{
		Transform t = parent.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.name == name) return child.gameObject;
			GameObject found = FindGameObjectByNameInAllChildren(child.gameObject, name);
			if (found != null) return found;
		}
		return null;
	}

	public static T FindComponent<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = FindGameObjectByNameInAllChildren(parent, name);
		return go != null ? go.GetComponent<T>() : null;
	}

	/// <summary>
	/// Loads the prefab from Resources and instantiates it, under parent if one is given.
	/// Null (and an error logged) when the prefab can't be loaded.
	/// </summary>
	public static GameObject InstantiatePrefab(string path, GameObject parent = null, bool resetTransform = false)
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("WJUtils.InstantiatePrefab: can't load prefab " + path);
			return null;
		}
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (parent != null) AddChild(parent, go, resetTransform);
		return go;
	}

	/// <summary>
	/// Puts child under parent keeping its local position, rotation and scale (or resetting them to
	/// zero, identity and one), and gives it the parent's layer.
	/// </summary>
	public static void AddChild(GameObject parent, GameObject child, bool resetTransform = false)
	{
		Transform t = child.transform;
		Vector3 pos = resetTransform ? Vector3.zero : t.localPosition;
		Quaternion rot = resetTransform ? Quaternion.identity : t.localRotation;
		Vector3 scale = resetTransform ? Vector3.one : t.localScale;
		t.parent = parent.transform;
		t.localPosition = pos;
		t.localRotation = rot;
		t.localScale = scale;
		child.layer = parent.layer;
	}

	/// <summary>
	/// Screen position of the object through the camera that renders it: the first camera under
	/// "UI Root" for UI objects, Camera.main otherwise.
	/// </summary>
	public static Vector3 QueryPositionInScreen(GameObject go)
	{
		Camera cam = null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (t.name == "UI Root")
			{
				cam = t.GetComponentInChildren<Camera>();
				break;
			}
		}
		if (cam == null) cam = Camera.main;
		return cam.WorldToScreenPoint(go.transform.position);
	}

	public static float QueryDistanceInScreen(this GameObject a, GameObject b)
	{
		Vector3 d = QueryPositionInScreen(a) - QueryPositionInScreen(b);
		return new Vector2(d.x, d.y).magnitude;
	}

	/// <summary>Signed angle in degrees from one vector to the other, counter-clockwise positive, -180..180.</summary>
	public static float CalcIncludedAngle(Vector2 from, Vector2 to)
	{
		float cross = from.x * to.y - from.y * to.x;
		return Mathf.Atan2(cross, Vector2.Dot(from, to)) * Mathf.Rad2Deg;
	}

	public static Vector2 Pixel2Ngui(Vector2 pixel)
	{
		return pixel * (NGUI_HEIGHT / Screen.height);
	}

	public static float Pixel2Ngui(float pixel)
	{
		return pixel * (NGUI_HEIGHT / Screen.height);
	}

	/// <summary>0 .. max-1.</summary>
	public static int RandomInt(int max)
	{
		return UnityEngine.Random.Range(0, max);
	}

	/// <summary>Every material of every renderer in the object's subtree gets the shader.</summary>
	public static void SetShader(GameObject go, Shader shader)
	{
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material m in r.materials)
			{
				m.shader = shader;
			}
		}
	}

	/// <summary>Whether a ray from Camera.main through the screen point hits the object (or one of its children).</summary>
	public static bool IsScreenPointHitGameObject(Vector3 screenPoint, GameObject go, out RaycastHit hitInfo, bool includeChildren)
	{
		hitInfo = new RaycastHit();
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		foreach (RaycastHit hit in Physics.RaycastAll(ray))
		{
			Transform t = hit.collider.transform;
			if (t == go.transform || (includeChildren && t.IsChildOf(go.transform)))
			{
				hitInfo = hit;
				return true;
			}
		}
		return false;
	}

	public static string GetThisAppVerName()
	{
		return "1.0";
	}

	// No network here.
	public static bool IsNetworkAvailable()
	{
		return false;
	}
}
