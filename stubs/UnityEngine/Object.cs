// Stand-in for the Unity engine's UnityEngine.Object: names, the destroyed-equals-null rule,
// Instantiate (deep copy of a GameObject's hierarchy, references inside pointed at the copy),
// Destroy at the end of the frame, DontDestroyOnLoad and FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		readonly int m_id = ++s_nextId;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public int GetInstanceID()
		{
			return m_id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return m_id;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		#region Instantiate

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = TransformOf(copy);
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Clone(original, parent);
		}

		public static Object Instantiate(Object original)
		{
			Transform t = TransformOf(original);
			Object copy = Clone(original, null);
			Transform ct = TransformOf(copy);
			if (t != null && ct != null)
			{
				ct.localPosition = t.position;
				ct.localRotation = t.rotation;
			}
			return copy;
		}

		static Transform TransformOf(Object o)
		{
			if (o is GameObject go)
				return go.transform;
			if (o is Component c)
				return c.transform;
			return null;
		}

		/// <summary>Copies the whole hierarchy, points references inside it at the copy, then wakes it.</summary>
		static Object Clone(Object original, Transform parent)
		{
			if (ReferenceEquals(original, null))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = (original as GameObject) ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Engine.CopyValue(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.s_building++;
			GameObject clone;
			try
			{
				clone = CloneObject(source, map);
				foreach (var pair in map.ToList())
					if (pair.Value is Component cc)
						Engine.CopyFields((Component)pair.Key, cc, map);
				clone.name = source.name + "(Clone)";
				if (parent != null)
					clone.transform.SetParent(parent, false);
			}
			finally
			{
				Engine.s_building--;
			}
			if (clone.activeInHierarchy)
				Engine.Activate(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.m_active = source.m_active;
			go.m_placeholder = source.m_placeholder;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			Transform t = go.transform;
			map[source.transform] = t;
			t.m_localPosition = source.transform.m_localPosition;
			t.m_localRotation = source.transform.m_localRotation;
			t.m_localScale = source.transform.m_localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform)
					continue;
				var copy = (Component)Engine.NewComponent(c.GetType());
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_children.ToList())
			{
				GameObject cg = CloneObject(child.gameObject, map);
				cg.transform.m_parent = t;
				t.m_children.Add(cg.transform);
			}
			return go;
		}

		#endregion

		#region Destroy

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
				return;
			Engine.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null)
				return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = (target as GameObject) ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_persistent = true;
		}

		#endregion

		#region Find

		public static Object FindObjectOfType(Type type)
		{
			return Engine.FindAll(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.FindAll(type).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.FindAll(typeof(T)).Cast<T>().ToArray();
		}

		#endregion
	}
}
