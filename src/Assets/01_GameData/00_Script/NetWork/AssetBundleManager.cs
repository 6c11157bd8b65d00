/*
 * Queues asset bundle names for download and holds the fetched bundles by name. Server lists are
 * kept per load timing, and reserving a timing adds its names to m_Reserved unless they are
 * already queued or held. Load fetches the queue front to back from URL, moving each success into
 * m_Bundles, while ReserveCount and Progress track the shrinking queue. Initialize must come
 * first, since URL is empty before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アセットバンドルの予約・ダウンロード・保持
/// サーバーが返す一覧（NwDataAssetBundleInfo）をタイミングごとに覚え、予約されたものを順に取得する
/// </summary>
public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
{
	/// <summary>
	/// ダウンロードするタイミング
	/// </summary>
	public enum LoadTiming
	{
		Install,
		MainMenuTop,
		MainMenuGacha,
		Game,
		TutorialBattle,
	}

	public delegate void LoadAssetBundleCompletedDelegate(NetworkError error);

	private NetworkConfig m_Config;
	private Dictionary<LoadTiming, NwDataAssetBundle[]> m_Lists = new Dictionary<LoadTiming, NwDataAssetBundle[]>();
	private List<string> m_Reserved = new List<string>();
	private List<string> m_Processed = new List<string>();
	private Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();
	private int m_LoadTotal;

	/// <summary>
	/// マスターデータのバージョン（一覧と一緒に届く）
	/// </summary>
	public string MasterVersion { get; private set; }

	/// <summary>
	/// 取得先（サーバーの /assetbundle/）
	/// </summary>
	public string URL
	{
		get { return m_Config != null ? m_Config.Protocol + m_Config.BaseURL + "/assetbundle/" : string.Empty; }
	}

	/// <summary>
	/// 予約されて未取得の数
	/// </summary>
	public int ReserveCount
	{
		get { return m_Reserved.Count; }
	}

	/// <summary>
	/// 今回のダウンロードの進み具合（0～1）
	/// </summary>
	public float Progress
	{
		// m_LoadTotal is the queue size when Load began; for example, with 4 reserved and 1
		// fetched, this gives 1 - 3/4 = 0.75.
		get { return m_LoadTotal == 0 ? 1f : 1f - (float)m_Reserved.Count / m_LoadTotal; }
	}

	public void Initialize(NetworkConfig config)
	{
		m_Config = config;
		MasterVersion = string.Empty;
	}

	/// <summary>
	/// サーバーの一覧をそのタイミングの分として覚えて予約する
	/// </summary>
	public void ReserveDownloadAssetBundle(NwDataAssetBundleInfo info, LoadTiming timing)
	{
		if (info == null)
			return;
		if (!string.IsNullOrEmpty(info._01))
			MasterVersion = info._01;
		// A null list is stored as empty, so the timing still counts as known but reserves
		// nothing.
		m_Lists[timing] = info._00 ?? new NwDataAssetBundle[0];
		ReserveDownloadAssetBundle(timing);
	}

	public void ReserveDownloadAssetBundle(LoadTiming timing)
	{
		NwDataAssetBundle[] list;
		if (m_Lists.TryGetValue(timing, out list))
			foreach (NwDataAssetBundle data in list)
				ReserveDownloadAssetBundle(data._00);
	}

	public void ReserveDownloadAssetBundle(string name)
	{
		// Because held bundles are skipped, a name is fetched again only after CleanCache clears
		// it.
		if (string.IsNullOrEmpty(name) || m_Reserved.Contains(name) || m_Bundles.ContainsKey(name))
			return;
		m_Reserved.Add(name);
	}

	public void ClearReserveDownloadAssetBundle()
	{
		m_Reserved.Clear();
	}

	/// <summary>
	/// 取得済みの記録を消す
	/// </summary>
	public void ClearProcessedDownloadAssetBundle()
	{
		m_Processed.Clear();
	}

	/// <summary>
	/// 保持しているバンドルを全て捨てる
	/// </summary>
	public void CleanCache()
	{
		foreach (AssetBundle bundle in m_Bundles.Values)
			if (bundle != null)
				bundle.Unload(false);
		m_Bundles.Clear();
		m_Processed.Clear();
	}

	public AssetBundle GetAssetBundle(string name)
	{
		AssetBundle bundle;
		return name != null && m_Bundles.TryGetValue(name, out bundle) ? bundle : null;
	}

	/// <summary>
	/// 予約分を取得して終わったら呼ぶ（予約が無ければすぐNoError）
	/// </summary>
	public void LoadAssetBundle(LoadAssetBundleCompletedDelegate completed)
	{
		StartCoroutine(Load(completed));
	}

	public void LoadAssetBundleBackground()
	{
		StartCoroutine(Load(null));
	}

	private IEnumerator Load(LoadAssetBundleCompletedDelegate completed)
	{
		NetworkError error = NetworkError.NoError;
		m_LoadTotal = m_Reserved.Count;
		while (m_Reserved.Count > 0)
		{
			string name = m_Reserved[0];
			WWW www = new WWW(URL + name);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				LHDebug.LogWarning("AssetBundle " + name + ": " + www.error);
				error = NetworkError.AssetBundle;
				// On failure the name stays at the front of the queue with the rest, so a later
				// Load retries from it; the callback still receives the error.
				break;
			}
			m_Bundles[name] = www.assetBundle;
			m_Processed.Add(name);
			// The name is removed only after success, so ReserveCount and Progress move one step
			// per fetched bundle.
			m_Reserved.RemoveAt(0);
		}
		if (completed != null)
			completed(error);
	}
}
