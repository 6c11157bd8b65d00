/*
 * Serves as the abstract base for menu screens that place buttons under a grid, link to a next
 * screen and hand off screen changes to the MainMenu singleton. Awake caches the SubMenu component
 * on the same object, and Start builds the buttons through the abstract InitButtons with stage 0.
 * SelectButton prepares the next menu with the number taken from the pressed button's name, then
 * asks MainMenu to switch to it. PreProcess creates the next menu from a prefab through
 * IE_MenuLoad when none is assigned yet, and the other virtual hooks return defaults for
 * subclasses to override.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// メニュー機能
/// </summary>
public abstract class SubMenuBase : MonoBehaviour 
{
	[SerializeField]
	protected SubMenu m_SubMenu;		/// メニュー本体

	public
	GameObject m_buttonGrid;			/// ボタン配置オブジェクト

	public
	GameObject m_stageButtonPrefab;		/// ボタンのプレハブ

	public
	SubMenuBase m_NextSubMenu;			/// 次のメニュー
	
	[SerializeField]
	protected GameObject m_NextSubMenuPrefab;	/// 次のメニューのプレハブ
	
	public UIScrollView m_scrollView;			/// ボタンのスクロール
	public UIScrollBar m_scrollBar;				/// スクロールのバー

	[SerializeField]
	protected List<GameObject> m_btns = new List<GameObject>();	/// 配置済みボタン配列

	/// <summary>
	/// 初期化（GameObjectがアクティブじゃなくても呼ばれる）
	/// </summary>
	protected virtual void Awake()
	{
		// Runs before Start, so MenuLink can read m_prev_Menu from the cached component.
		m_SubMenu = gameObject.GetComponent<SubMenu>();
	}
	/// <summary>
	/// 初期化（GameObjectにアタッチされているスクリプトのインスタンスが有効なとき）
	/// </summary>
	protected virtual void Start()
	{
		InitButtons(0);
	}
	/// <summary>
	/// メインメニューの取得先
	/// </summary>
	public MainMenu M_MainMenu
	{
		get { return SingletonMonoBehaviour<MainMenu>.Instance; }
	}
	/// <summary>
	/// メニュー（GameObject）がアクティブになったとき
	/// </summary>
	protected virtual void OnEnable()
	{
	}
	/// <summary>
	/// メニュー（GameObject）が非アクティブになったとき
	/// </summary>
	protected virtual void OnDisable()
	{
	}
	/// <summary>
	/// メニューの遷移情報を登録
	/// </summary>
	public void MenuLink<T>()where T : SubMenuBase
	{
		// An existing back link is kept, so only the first successful call links this screen.
		if (m_SubMenu.m_prev_Menu != null )
		{
			return;
		}
		// If several objects of type T exist, the one Unity returns is used; if none exists,
		// nothing is linked.
		T temp = GameObject.FindObjectOfType<T>();
		if ( temp == null )
		{
			return;
		}
		// The link goes both ways: the found menu becomes this screen's back target, and this
		// screen becomes the found menu's next screen.
		m_SubMenu.m_prev_Menu = temp.GetComponent<SubMenu>();
		temp.m_NextSubMenu = this;
	}
	/// <summary>
	/// 前の画面を登録
	/// </summary>
	public void SetPrevMenu(SubMenu obj)
	{
		// Unlike MenuLink, this overwrites any existing back link, and it looks up SubMenu again
		// instead of using m_SubMenu.
		SubMenu submenu = this.GetComponent<SubMenu>();
		submenu.m_prev_Menu = obj;
	}
	/// <summary>
	/// 例外的な初期化
	/// </summary>
	public virtual void ExceptionInitialization()
	{
	}
	/// <summary>
	/// 次のメニューに移る前に呼ばれる処理
	/// </summary>
	public virtual void PreProcess()
	{
		if(m_NextSubMenu == null)
		{
			// The load is asynchronous, so m_NextSubMenu stays null until the callback runs; with
			// a null prefab it stays null.
			StartCoroutine(IE_MenuLoad(m_NextSubMenuPrefab,(GameObject ret)=>{
				m_NextSubMenu = ret.GetComponent<SubMenuBase>();
			}));
		}
	}
	/// <summary>
	/// 次の画面に行く前に、非同期で行いたい時に呼ばれる処理
	/// </summary>
	/// <param name="endEvent">終了時に呼び出すEvent</param>
	public virtual IEnumerator PreProcess_Wait(System.Action endEvent)
	{
		if (endEvent != null)
		{
			endEvent();
		}
		yield return null;
	}
	/// <summary>
	/// 非同期でAssetinfoを行う
	/// </summary>
	/// <param name="endEvent">終了時に呼び出すEvent</param>
	public IEnumerator StartNwCmdAssetinfo(System.Action endEvent)
	{
		// The request callback sets this flag, and the loop below checks it once per frame.
		bool _conectEnd = false;

//		ネットワークマネージャーのアセット達を通信し取得
		NwCmdAssetinfo cmd = new NwCmdAssetinfo();

		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd,	(NetworkManager.Result result) =>
		{
			// Bundles are reserved only on success, but on an error the loading effect still ends
			// and endEvent still runs.
			if (result.Error == NetworkError.NoError)
			{
//				ガチャとトップメニューのAssetBundle予約
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle(cmd.outParam._00, AssetBundleManager.LoadTiming.MainMenuTop);
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle(AssetBundleManager.LoadTiming.MainMenuGacha);
			}
			
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			_conectEnd = true;
		});

		while (_conectEnd == false)
		{
			yield return null;
		}
		
		if (endEvent != null)
		{
			endEvent();
		}
		
		yield return null;
	}

	/// <summary>
	/// 次の画面との境界を往復するために必要かどうかを得る.
	/// </summary>
	public virtual bool IsPreProcessing()
	{
		return false;
	}
	/// <summary>
	/// メニューを開いた時に１度だけ呼ばれる
	/// </summary>
	public virtual void MenuInEnd()
	{
	}
	/// <summary>
	/// メニュー終了時に戻るボタンを押して終了する際に確認が必要か
	/// 確認があるならユーザーの選択結果をretEventにわたす
	/// </summary>
	public virtual IEnumerator MenuExitConfirm(System.Action<bool> retEvent, System.Action endEvent)
	{
		// By default no confirmation is asked: it reports true, waits one frame, then calls
		// endEvent. Neither callback is checked for null.
		retEvent(true);
		yield return null;
		endEvent();
	}
	/// <summary>
	/// 特定の親をもつメニューが読込まれる。
	/// </summary>
	public IEnumerator IE_MenuLoad(GameObject NextMenu, System.Action<GameObject> endEvent)
	{
		if (NextMenu == null)
		{
			yield break;
		}

		GameObject tempObj = null;
		yield return StartCoroutine(SingletonMonoBehaviour<SubMenuLoader>.Instance.MenuLoad(NextMenu, (GameObject ret)=>{
			tempObj = ret; 
		}));
		// When loading fails, endEvent is never called, so callers waiting on it get no result.
		if (tempObj == null)
		{
			LHDebug.LogError("SubMenu Load Err" + NextMenu);
			yield break;
		}
		// Gives the new menu the same parent as this one, so it sits beside it in the hierarchy.
		tempObj.transform.parent = gameObject.transform.parent;
		// Two frames pass before the caller receives the new object.
		yield return null;

		yield return null;

		endEvent(tempObj);
	}
	/// <summary>
	/// 次のメニューに移る前に呼ばれるメソッド
	/// </summary>
	public virtual void PostProcess()
	{
		if (SingletonMonoBehaviour<MenuTutorialControl>.Instance != null)
		{
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.ViewOff();
		}
	}

	/// <summary>
	/// 次の画面からもどってくるために必要な終了処理があるかないか
	/// </summary>
	public virtual bool IsPostProcessing()
	{
		return false;
	}

	/// <summary>
	/// ボタン破壊
	/// </summary>
	protected void DereatBtns()
	{
		foreach (GameObject obj in m_btns)
		{
			NGUITools.Destroy(obj);
		}

		// The list is cleared after destroying, so it holds no references to destroyed buttons.
		m_btns.Clear();
	}

	/// <summary>
	/// Bar置き場所リセット
	/// </summary>
	protected virtual void ScrollBarReset()
	{
		// The grid is repositioned first, so the scroll view resets against the final layout.
		m_buttonGrid.GetComponent<UIGrid>().Reposition();
		
		if (m_scrollView != null)
		{
			m_scrollView.ResetPosition();
		}

		UIWrapContent wrap = m_buttonGrid.GetComponent<UIWrapContent>();
		if (wrap != null)
		{
			LHDebug.Log("WrapContent");
			wrap.SortBasedOnScrollMovement();
		}
	}

	/// <summary>
	/// ボタン選択
	/// </summary>
	/// <param name="obj">選択したボタン</param>
	public virtual void SelectButton(GameObject obj)
	{
		LHDebug.Log("SerectStageButton" + obj.name);
		gameObject.SetActive(true);
		LHDebug.Log("InitButtons" + obj.name);
		// Button names must be integer text: a button named "3" passes 3, and any other name makes
		// int.Parse throw. m_NextSubMenu must already be set.
		m_NextSubMenu.InitButtons(int.Parse(obj.name));
		LHDebug.Log("MenuChange" + obj.name);
		M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
	}

	/// <summary>
	/// ScrollView位置リセット
	/// </summary>
	public virtual void ScrollViewReset()
	{
		if (m_scrollView != null)
		{
			m_scrollView.ResetPosition();
		}
	}
	
	/// <summary>
	/// ScrollView機能オン
	/// </summary>
	public virtual void ScrollView_ON()
	{
		if ( m_scrollView != null )
		{
			m_scrollView.enabled = true;
		}
	}

	/// <summary>
	/// ScrollView機能オフ
	/// </summary>
	public virtual void ScrollView_OFF()
	{
		if (m_scrollView != null)
		{
			m_scrollView.enabled = false;
		}
	}

	/// <summary>
	/// ボタンの初期化
	/// </summary>
	/// <param name="stageNo">ステージNo.</param>
	public abstract void InitButtons(int stageNo);
	
}
