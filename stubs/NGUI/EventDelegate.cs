// Stand-in for NGUI's EventDelegate: a callback, or a target and a method name, that Execute calls;
// the static helpers set, add to and run the lists the widgets hold (onClick, onChange, onFinished…).
// A method with parameters gets the objects the inspector sets for them (mParameters), each as its component of the parameter's type.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] GameObject[] mParameters;
	Callback mCachedCallback;
	public bool oneShot;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool isValid
	{
		get { return mCachedCallback != null || mTarget != null && !string.IsNullOrEmpty(mMethodName); }
	}

	public bool Execute()
	{
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
			return false;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(x => x.Name == mMethodName).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			if (m != null)
			{
				m.Invoke(mTarget, m.GetParameters().Select((p, i) => Parameter(p.ParameterType, i)).ToArray());
				return true;
			}
		}
		return false;
	}

	/// <summary>The object set for the i-th parameter (None if unset), or its component of the parameter's type.</summary>
	object Parameter(System.Type type, int i)
	{
		GameObject go = mParameters != null && i < mParameters.Length ? mParameters[i] : null;
		return go == null || type == typeof(GameObject) ? go : go.GetComponent(type);
	}

	bool Same(Callback call)
	{
		return mCachedCallback != null && mCachedCallback.Equals(call);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del == null)
				continue;
			del.Execute();
			if (del.oneShot)
				list.Remove(del);
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		var del = new EventDelegate(callback);
		Set(list, del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d.Same(callback))
				return d;
		var del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		// Removes every matching delegate and throws on a null list; NGUI's Remove takes out only
		// the first match and gives false for a null list.
		return list.RemoveAll(d => d.Same(callback)) > 0;
	}
}
