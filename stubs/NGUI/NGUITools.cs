// Stand-in for NGUI's NGUITools (children added under a parent from a prefab or blank, activation,
// Destroy) and Localization (the text for a key from the table "Localization" that Resources holds,
// CSV of key and text, if the project ships one; else the key itself).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject("GameObject");
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A copy of the prefab under the parent, at the parent's origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>Puts an existing object under the parent, keeping its local placement.</summary>
	public static void MoveChild(GameObject parent, GameObject child)
	{
		child.transform.SetParent(parent.transform, false);
		child.layer = parent.layer;
	}

	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null)
			return;
		if (obj is GameObject go)
			go.transform.SetParent(null, true);
		// This stub always uses the deferred Destroy, whereas NGUI calls DestroyImmediate when the
		// game is not playing.
		UnityEngine.Object.Destroy(obj);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	public static bool GetActive(this GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}

public static class Localization
{
	static Dictionary<string, string> mTable;

	public static string Get(string key)
	{
		if (mTable == null)
		{
			mTable = new Dictionary<string, string>();
			TextAsset csv = Resources.Load<TextAsset>("Localization");
			if (csv != null)
				foreach (string line in csv.text.Split('\n'))
				{
					int comma = line.IndexOf(',');
					if (comma > 0)
						mTable[line.Substring(0, comma)] = line.Substring(comma + 1).TrimEnd('\r').Replace("\\n", "\n");
				}
		}
		return key != null && mTable.TryGetValue(key, out string text) ? text : key;
	}
}
