// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the shortcuts to the
// owner's parts, enabled with OnEnable/OnDisable, coroutines and Invoke (run by Engine's frame loop).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		public override string name
		{
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set
			{
				if (m_gameObject != null)
					m_gameObject.name = value;
				else
					base.name = value;
			}
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		/// <summary>
		/// Unity reports a tag that is not defined as an error; this stub only compares strings, so
		/// any unknown tag just gives false.
		/// </summary>
		public bool CompareTag(string value)
		{
			return m_gameObject.tag == value;
		}

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_gameObject.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_gameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.BroadcastMessage(methodName, parameter, options);
		}

		// The old shortcut properties: GetComponent of that type.
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (value && m_gameObject != null && m_gameObject.activeInHierarchy && this is Animator animator)
					animator.EnterDefault();
				if (m_gameObject != null && m_gameObject.activeInHierarchy && this is MonoBehaviour mb)
				{
					if (value)
						Engine.Enable(mb);
					else
						Engine.Disable(mb);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && m_gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_onEnabled;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		#region Coroutines

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopCoroutines(this, c => c.m_routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.StopCoroutines(this, c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, c => c.m_method == methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, c => true);
		}

		#endregion

		#region Invoke

		public void Invoke(string methodName, float time)
		{
			Engine.s_invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.s_invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke()
		{
			Engine.s_invokes.RemoveAll(i => i.owner == this);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.s_invokes.Any(i => i.owner == this && i.method == methodName);
		}

		#endregion
	}
}
