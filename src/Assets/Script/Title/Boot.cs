/*
 * Boots the game from the first scene. Awake marks this object to survive scene loads, so the
 * managers its fields point to stay reachable afterwards. Start runs as a coroutine: it
 * initializes NetworkManager with the sample config, checks IsReady once per frame, and loads the
 * title scene only when that turns true. If IsReady never becomes true, the game stays on this
 * scene.
 */
using System.Collections;
using CybeVex;
using UnityEngine;

/// <summary>
/// 起動（最初のシーン）
/// シーンをまたいで使うマネージャーを持ち続け、通信を初期化してタイトルへ
/// </summary>
public class Boot : MonoBehaviour
{
	// シーンをまたいで使うマネージャー（FindObjectOfTypeで探される）
	[SerializeField] private NetworkSetting m_NetworkSetting;
	[SerializeField] private NetworkManager m_NetworkManager;
	[SerializeField] private NwErrorManager m_NwErrorManager;
	[SerializeField] private LocalSaveDataManager m_LocalSaveDataManager;
	[SerializeField] private AssetBundleManager m_AssetBundleManager;
	[SerializeField] private AssetBundleHelper m_AssetBundleHelper;
	[SerializeField] private SoundManager m_SoundManager;
	[SerializeField] private CommonDataManager m_CommonDataManager;
	[SerializeField] private UITouchManager m_UITouchManager;
	[SerializeField] private TransitionManager m_TransitionManager;
	[SerializeField] private LoadEffectManager m_LoadEffectManager;
	[SerializeField] private PurchaseManager m_PurchaseManager;
	[SerializeField] private WebViewManager m_WebViewManager;
	[SerializeField] private MobageAdListener m_MobageAdListener;
	[SerializeField] private CoroutineManager m_CoroutineManager;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	IEnumerator Start()
	{
		m_NetworkManager.Initialize(new NwSampleConfig());
		while (!m_NetworkManager.IsReady)
			yield return null;
		Application.LoadLevel(ScenesName.Title);
	}
}
