// Stand-in for NGUI 3 (UICamera): the touch being handled and message delivery, with no raycast or input polling.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>One mouse button or finger, as NGUI tracks it.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public bool dragStarted;
	}

	static readonly List<UICamera> sList = new List<UICamera>();
	static readonly Dictionary<int, MouseOrTouch> sTouches = new Dictionary<int, MouseOrTouch>();

	/// <summary>The touch whose events are being delivered (set by whoever feeds the touches).</summary>
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -100;

	public bool allowMultiTouch = true;

	protected void Awake()
	{
		sList.Add(this);
	}

	protected void OnDestroy()
	{
		sList.Remove(this);
	}

	/// <summary>The camera of the first active UICamera, else Camera.main.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera ui in sList)
			{
				if (ui != null && ui.enabled && ui.gameObject.activeInHierarchy)
				{
					Camera cam = ui.GetComponent<Camera>();
					if (cam != null) return cam;
				}
			}
			return Camera.main;
		}
	}

	/// <summary>The touch of that id, made on first use and kept.</summary>
	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!sTouches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			sTouches.Add(id, touch);
		}
		return touch;
	}

	/// <summary>Delivers an event message (OnPress, OnClick, OnDrag...) to an active object, as NGUI does once its raycast has found it.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
