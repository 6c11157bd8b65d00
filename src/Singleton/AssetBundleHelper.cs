/*
 * Builds asset bundle paths from numeric indexes and loads typed assets from bundles that
 * AssetBundleManager already holds. The synchronous loaders return null when the bundle is not
 * held yet or the index is rejected, and they never start a download. The callback overload of
 * LoadCommonUnitIllust first makes sure the bundle is present, reserving and loading it through
 * the manager if needed, and then loads the sprite. Path builders pad the index to three digits,
 * and unit illustrations share one bundle per block of ten indexes.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class AssetBundleDebugData
{
	
}

public class AssetBundleHelper : SingletonMonoBehaviour<AssetBundleHelper>
{
	/// <summary>
	/// Both callbacks receive the network error together with the loaded object, which is null when
	/// the bundle or the asset was not available.
	/// </summary>
	public delegate void LoadGameObjectCompleted(NetworkError error, GameObject obj);
	public delegate void LoadSpriteCompleted(NetworkError error, Sprite obj);

	// Use this for initialization
	void Start()
	{
	}


	// ゲーム画面の背景を事前ダウンロード予約
	public void ReserveDownloadGameBG(int index)
	{
		// Index 7 reserves "GameBG/GameBG_007"; unlike GetName, a negative index is not rejected
		// here.
		string name = GetGameBGName(index);
		SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle(name);
	}

	/// <summary>
	/// Returns null when the manager does not hold the bundle; the "as T" cast also yields null
	/// when the asset exists but has another type.
	/// </summary>
	public T Load<T>(string abName , string assetName) where T : UnityEngine.Object
	{
		T result = null;

		AssetBundle bundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAssetBundle( abName );
		if( bundle != null )
		{
			result = bundle.Load( assetName , typeof(T)) as T;
		}
		return result;
	}

	/// <summary>
	/// The returned request is null when the bundle is missing, so callers must check it before
	/// waiting on it.
	/// </summary>
	public AssetBundleRequest LoadAsync<T>(string abName, string assetName)
	{
		AssetBundleRequest result = null;
		AssetBundle bundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAssetBundle(abName);
		if (bundle != null)
		{
			result = bundle.LoadAsync(assetName, typeof(T));
		}
		return result;
	}

	public GameObject LoadGameObject(string abName, string prefabName)
	{
		return Load<GameObject>(abName, prefabName);
	}


	public T LoadGameUnitIcon<T>(string name) where T : UnityEngine.Object
	{
		// Only the part after the last '/' is looked up, so "ui/icon/u01" loads "u01" from the
		// GameUnitIcon bundle.
		name = removeDirectory(name);
		T result = Load<T>("GameUnitIcon", name);
		Debug.Log("************************** LoadGameUnitIcon: " + name + " obj: " + result);
		return result;
	}

	public T LoadGameMomongaIcon<T>(string name) where T : UnityEngine.Object
	{
		name = removeDirectory(name);
		T result = Load<T>("GameMomongaIcon", name);
		Debug.Log("************************** LoadGameMomongaIcon: " + name + " obj: " + result);
		return result;
	}

	public T LoadCommonUnitIllust<T>(string name) where T : UnityEngine.Object
	{
		T result = null;
		name = removeDirectory(name);

		// Takes the first "chara_" followed by three digits anywhere in the name; "chara_123_b"
		// gives index 123, while a name without that pattern returns null.
		Regex regex = new Regex(@"chara_(?<id>\d{3})");
		Match match = regex.Match(name);
		if (match.Success)
		{
			string str = match.Groups["id"].Value;

			int index;
			if (int.TryParse(str, out index))
			{
				result = LoadCommonUnitIllust<T>(index);
			}
		}

		return result;
	}

	public T LoadCommonUnitIllust<T>(int index) where T : UnityEngine.Object
	{
		T result = null;

		// The bundle and the asset use different numbers: index 47 reads asset "chara_047" from
		// bundle "CommonUnitIllust/CommonUnitIllust_040".
		AssetBundle bundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAssetBundle(GetName(AssetBundleEnum.AB_CommonUnitIllust, index));
		if (bundle != null)
		{
			result = bundle.Load(string.Format("chara_{0:000}", index), typeof(T)) as T;
			Debug.Log("************************** LoadCommonUnitIllust: " + index + " obj: " + result);
		}
		return result;
	}

	public Sprite LoadMainMenuMap(int index)
	{
		Sprite result = null;
		string abName = GetName(AssetBundleEnum.AB_MainMenuMap, index);
		if (abName != null)
		{
			AssetBundle bundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAssetBundle(abName);
			if (bundle != null)
			{
				// Index 3 loads sprite "MAP003" from "MainMenuMap/MainMenuMap_003".
				result = bundle.Load(string.Format("MAP{0:000}", index), typeof(Sprite)) as Sprite;
			}
		}

		return result;
	}

	public GameObject LoadGameBG(int index)
	{
		GameObject result = null;
		string abName = GetName(AssetBundleEnum.AB_GameBG, index);
		if (abName != null)
		{
			AssetBundle bundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAssetBundle(abName);
			if (bundle != null)
			{
				// The asset name pads to two digits and the bundle to three: index 5 loads
				// "BG_05_MoveSet" from "GameBG/GameBG_005".
				result = bundle.Load(string.Format("BG_{0:00}_MoveSet", index)) as GameObject;
			}
		}

		return result;
	}

	/// <summary>
	/// A negative index yields a null path, so the callback reports NetworkError.AssetBundle
	/// instead of starting a download.
	/// </summary>
	public void LoadCommonUnitIllust(int index, LoadSpriteCompleted callback)
	{
		AssetBundleEnum type = AssetBundleEnum.AB_CommonUnitIllust;
		string url = GetName(type, index);
		LoadAssetBundle(url, (error) =>
		{
			Sprite obj = null;

			// The bundle is fetched again inside the callback because it may have only just
			// finished downloading.
			AssetBundle bundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAssetBundle(url);
			if (bundle != null)
			{
				obj = bundle.Load(string.Format("chara_{0:000}", index), typeof(Sprite)) as Sprite;
			}

			callback(error, obj);
		});
	}

	/// <summary>
	/// If the bundle is already held, or the path is null or empty, the callback runs at once
	/// inside this call; otherwise it runs when the manager finishes loading.
	/// </summary>
	private void LoadAssetBundle(string url, AssetBundleManager.LoadAssetBundleCompletedDelegate callback)
	{
		if (!string.IsNullOrEmpty(url))
		{
			AssetBundle bundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAssetBundle(url);
			if (bundle != null)
			{
				callback(NetworkError.NoError);
			}
			else
			{
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle(url);
				SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle(callback);
			}
		}
		else
		{
			callback(NetworkError.AssetBundle);
		}
	}

	/// <summary>
	/// Returns null for a negative index or an unhandled type, and each caller checks for that
	/// before asking the manager for a bundle.
	/// </summary>
	private string GetName(AssetBundleEnum type, int index)
	{
		if (index < 0)
		{
			return null;
		}
		switch (type)
		{
			case AssetBundleEnum.AB_CommonUnitIllust:
				return GetCommonUnitIllustName(index); ;
			case AssetBundleEnum.AB_GameBG:
				return GetGameBGName(index);
			case AssetBundleEnum.AB_MainMenuMap:
				return GetMainMenuMapName(index);
			default:
				break;
		}
		return null;
	}

	public string GetCommonUnitIllustName(int index)
	{
		// Integer division groups ten indexes per bundle: 40 through 49 all map to
		// "CommonUnitIllust_040".
		return string.Format("CommonUnitIllust/CommonUnitIllust_{0:000}", (index / 10) * 10);
	}
	private string GetGameBGName(int index)
	{
		return string.Format("GameBG/GameBG_{0:000}", index);
	}
	private string GetMainMenuMapName(int index)
	{
		return string.Format("MainMenuMap/MainMenuMap_{0:000}", index);
	}

	/// <summary>
	/// A name without '/' comes back unchanged, a trailing '/' gives an empty string, and a null
	/// name throws at LastIndexOf.
	/// </summary>
	public static string removeDirectory(string name)
	{
		int index = name.LastIndexOf('/');
		if (index >= 0)
		{
			name = name.Substring(index + 1, name.Length - index - 1);
		}
		return name;
	}
}
