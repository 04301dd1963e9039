// Stand-in for NGUI 3 (EventDelegate): a callback, or a method found by name on a target, run on demand.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>Runs the callback; false if there was nothing to run (no callback, destroyed target, no such method).</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;

		MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
			return false;
		}
		try
		{
			method.Invoke(mTarget, null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	// A parameterless instance method of that name, private ones and those of base classes included.
	static MethodInfo FindMethod(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (; type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(name, flags, null, Type.EmptyTypes, null);
			if (method != null) return method;
		}
		return null;
	}

	/// <summary>Runs every delegate of the list in order; the list may change while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}
}
