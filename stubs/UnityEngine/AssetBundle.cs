// Stand-in for the Unity engine's AssetBundle: a downloaded bundle's contents are art, which is not
// here, so each asset asked for is a blank placeholder of the asked type named after it (a prefab is a
// placeholder GameObject), as Resources gives for art.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object Load(string name)
		{
			return Load(name, typeof(GameObject));
		}

		/// <summary>
		/// Every name yields an asset here, but Unity gives null for names the bundle lacks.
		/// </summary>
		public Object Load(string name, Type type)
		{
			if (type == typeof(GameObject))
				return new GameObject(name) { m_placeholder = true, m_asset = true };
			if (type.IsAbstract)
				return null;
			var asset = typeof(ScriptableObject).IsAssignableFrom(type)
				? ScriptableObject.CreateInstance(type)
				: (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest { asset = Load(name, type) };
		}

		/// <summary>Its assets are placeholders that hold nothing, so there is nothing to release.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
