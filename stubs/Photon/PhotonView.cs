// Stand-in for Photon PUN's PhotonView and Photon.MonoBehaviour. An RPC addressed to all or to the
// master runs here, on the local view with this view id (this client is alone and the master): the
// method of that name marked [RPC] on the view's MonoBehaviours is called with the arguments. An RPC
// to the others reaches no one.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	int m_viewID;

	/// <summary>0 to 999: a scene view; otherwise the owner's ID * 1000 + a count.</summary>
	public int viewID
	{
		get { return m_viewID; }
		set { m_viewID = value; }
	}

	internal int OwnerId
	{
		get { return m_viewID / PhotonNetwork.MaxViewIds; }
	}

	/// <summary>Scene views belong to the master; the others to the client that made them.</summary>
	public bool isMine
	{
		get { return OwnerId == 0 ? PhotonNetwork.isMasterClient : OwnerId == PhotonNetwork.player.ID; }
	}

	/// <summary>The component's PhotonView. The scene data that would carry it is not here, so one is added when missing.</summary>
	public static PhotonView Get(Component component)
	{
		PhotonView view = component.GetComponent<PhotonView>();
		if (view == null)
			view = component.gameObject.AddComponent<PhotonView>();
		return view;
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target == PhotonTargets.Others)
			return;
		Execute(methodName, parameters ?? new object[0]);
	}

	void Execute(string methodName, object[] parameters)
	{
		bool found = false;
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			// The first fitting method of each behaviour (an override and its base are one method).
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo hit = null;
				object[] args = null;
				foreach (MethodInfo m in t.GetMethods(flags).Where(m => m.Name == methodName && m.IsDefined(typeof(RPC), true)))
				{
					if (TryArguments(m.GetParameters(), parameters, out args))
					{
						hit = m;
						break;
					}
				}
				if (hit == null)
					continue;
				found = true;
				Invoke(mb, hit, args);
				break;
			}
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + m_viewID + " has no method \"" + methodName + "\" marked [RPC] that takes " + parameters.Length + " arguments.");
	}

	static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
	{
		object result;
		try
		{
			result = m.Invoke(mb, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException ?? e);
			return;
		}
		if (result is IEnumerator routine)
			mb.StartCoroutine(routine);
	}

	/// <summary>The arguments in the method's own types (as they would arrive over the wire); a last PhotonMessageInfo is added.</summary>
	bool TryArguments(ParameterInfo[] ps, object[] parameters, out object[] args)
	{
		args = null;
		bool withInfo = ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != parameters.Length && !withInfo)
			return false;
		args = new object[ps.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			Type type = ps[i].ParameterType;
			object value = parameters[i];
			if (value == null || type.IsInstanceOfType(value))
				args[i] = value;
			else if (type.IsEnum && value is IConvertible)
				args[i] = Enum.ToObject(type, value);
			else if (type.IsPrimitive && value is IConvertible)
				args[i] = Convert.ChangeType(value, type);
			else
				return false;
		}
		if (withInfo)
			args[ps.Length - 1] = new PhotonMessageInfo(PhotonNetwork.player, this);
		return true;
	}

	void OnDestroy()
	{
		PhotonNetwork.Forget(this);
	}
}

namespace Photon
{
	/// <summary>PUN's MonoBehaviour: a MonoBehaviour with its PhotonView at hand.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return PhotonView.Get(this); }
		}
	}
}
