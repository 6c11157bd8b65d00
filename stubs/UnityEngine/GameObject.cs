// Stand-in for the Unity engine's GameObject: components, activation, name, tag, layer, Find,
// SendMessage/BroadcastMessage. A placeholder (a blank stand-in for missing scene or prefab data)
// adds a MonoBehaviour the first time GetComponent asks for one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_placeholder;
		internal bool m_persistent;
		internal bool m_asset;
		readonly Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_active || t.m_gameObject.m_asset)
						return false;
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_active == value)
				return;
			bool wasActive = activeInHierarchy;
			m_active = value;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive)
				Engine.Activate(this);
			else if (wasActive && !isActive)
				Engine.Deactivate(this);
		}

		// The old shortcut properties: GetComponent of that type.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		#region Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (r != null && GetComponent(r) == null)
						AddComponent(r);
			var c = (Component)Engine.NewComponent(type);
			c.m_gameObject = this;
			m_components.Add(c);
			if (Engine.s_building == 0 && activeInHierarchy)
				Engine.Activate(this);
			return c;
		}

		internal IEnumerable<Component> Live(Type type)
		{
			return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c));
		}

		/// <summary>On a placeholder, a MonoBehaviour that is asked for and not here is added, filled like scene data.</summary>
		Component AddForPlaceholder(Type type)
		{
			if (!m_placeholder || !typeof(MonoBehaviour).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
				return null;
			Engine.s_building++;
			Component c;
			try
			{
				c = AddComponent(type);
				Engine.Fill(c);
			}
			finally
			{
				Engine.s_building--;
			}
			if (activeInHierarchy)
				Engine.Activate(this);
			return c;
		}

		public Component GetComponent(Type type)
		{
			return Live(type).FirstOrDefault() ?? AddForPlaceholder(type);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			return m_components.FirstOrDefault(c => !c.m_destroyed && c.GetType().Name == type);
		}

		public T[] GetComponents<T>()
		{
			return Live(typeof(T)).Cast<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return Live(type).ToArray();
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return InChildren(type, includeInactive).FirstOrDefault() ?? AddForPlaceholder(type);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return InChildren(type, includeInactive).ToArray();
		}

		internal IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				yield break;
			foreach (Component c in Live(type))
				yield return c;
			foreach (Transform child in m_transform.m_children.ToList())
				foreach (Component c in child.m_gameObject.InChildren(type, includeInactive))
					yield return c;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				Component c = t.m_gameObject.Live(type).FirstOrDefault();
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (includeInactive || t.m_gameObject.activeInHierarchy)
					list.AddRange(t.m_gameObject.Live(typeof(T)).Cast<T>());
			return list.ToArray();
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (GameObject go in Engine.Hierarchy(this).ToList())
				if (go.activeInHierarchy)
					any |= Engine.Send(go, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		#endregion

		#region Find

		public static GameObject Find(string name)
		{
			foreach (GameObject root in Engine.Roots())
			{
				if (!root.activeInHierarchy)
					continue;
				if (!name.Contains('/'))
				{
					GameObject hit = Engine.Hierarchy(root).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
					if (hit != null)
						return hit;
				}
				else
				{
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if (root.name == path.Substring(0, slash))
					{
						Transform t = root.transform.Find(path.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Roots().SelectMany(Engine.Hierarchy).Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		#endregion
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}
}
