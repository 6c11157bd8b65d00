/*
 * Runs the menu scene as a singleton. Awake starts the loading effect, Start hooks network errors
 * and creates the status views, and SubMenuLoadWait waits for submenu loading before showing the
 * first menu chosen by the static NextMenu. Every menu switch goes through WaitChangeMenu, which
 * asks the outgoing menu to confirm, plays its exit, activates and prepares the new menu, then
 * plays its entry, while m_isMenuMove blocks overlapping switches. The Escape key and BackMenu
 * route back navigation to an intercept delegate, an open popup or the active menu's previous
 * menu. Fade, multiplayer connection and scene load helpers handle leaving the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class MainMenu : SingletonMonoBehaviour<MainMenu>
{

	/// <summary>
	/// Values up to Purchase double as indexes into m_SubMenus in SubMenuLoadWait. Non, set to 99,
	/// means no start menu was requested.
	/// </summary>
	public enum MenuMode
	{
		Quest,	Deck,	Shop,	Friend,		Option,
		MultiMake,	MultiIn,
		UnitMix, UnitSell, Purchase,
		Non = 99
	}
	public delegate void BackMenuInterceptDel();

	/// <summary>
	/// When set, BackMenu calls this instead of doing its own back navigation, so a screen can take
	/// over the back action.
	/// </summary>
	public BackMenuInterceptDel m_back_del;

	//部品参照
	public GameObject m_FastMenu;		//起動メニュー
	public GameObject[] m_SubMenus;		//サブメニュー群

	/// <summary>
	/// Holds the StetasView object found or created in Start, and Update checks its active state to
	/// route Escape.
	/// </summary>
	private GameObject m_StetasObj;
	[SerializeField]
	private GameObject m_StetasPrefab;
	/// <summary>
	/// Holds the StetasMomonga object found or created in Start. Update checks it for Escape after
	/// the status view.
	/// </summary>
	private GameObject m_MomongaObj;
	[SerializeField]
	private GameObject m_MomongaPrefab;
	/// <summary>
	/// The menu currently shown. WaitChangeMenu replaces it, and BackMenu and
	/// FooterBackButtonUpdate read its SubMenu, so they need it to be non-null.
	/// </summary>
	[SerializeField]
	private GameObject m_activeMenu; //タイトル画面からメニュー画面に遷移した時にメニューがハマるように変更致しました

	public GameObject m_BackButton;
	
///アプリ内共通で移動するパラメータ（状態）変数 /////////////////////////////

//メニュー移動中
	private bool	m_isMenuMove;
	
//直プレ情報（ステージ選択とピース選択の相互参照）
	public static StageData m_stageDatas;

//音楽設定
	public CybeVex.SoundData m_Bgm;

///アプリ内共通で移動するパラメータ（状態）変数 /////////////////////////////

	[SerializeField]
	GameObject m_Header;
	[SerializeField]
	GameObject m_Footer;
	[SerializeField]
	UISprite m_FeadScreenDrak;
	[SerializeField]
	UISprite m_FeadScreenLight;
	
	/// <summary>
	/// Turned on while an outgoing menu plays its exit and turned off once the new menu has
	/// entered.
	/// </summary>
	[SerializeField]
	GameObject m_TouchBlocker;
	
	/// <summary>
	/// When not null, back navigation closes this popup instead of changing menus.
	/// </summary>
	public	PopupManager	nowPopupMan;
	
	/// <summary>
	/// Holds only the latest fade tween. Each fade call replaces it, and FadeIn_ForceStop stops it.
	/// </summary>
	public TweenData m_TweenData;

	[SerializeField]
    Camera m_3DCamera;

	/// <summary>
	/// Awake refills this from all child UIButtons, overwriting any serialized list; setMenuLock
	/// toggles these buttons.
	/// </summary>
	[SerializeField]
	UIButton[] m_btns;

//アクティブメニュー共通アクセス
	public GameObject activeMenu { get { return m_activeMenu; } }
	/// <summary>
	/// When false, both the Escape handling in Update and BackMenu do nothing.
	/// </summary>
	public bool M_BackEneable { get; set; }

	public bool IsMenuMove { get { return m_isMenuMove; } }
	/// <summary>
	/// Static, so a value set before this scene loads decides which menu SubMenuLoadWait shows
	/// first.
	/// </summary>
	public static MenuMode NextMenu { get; set; }

    /// <summary>
    /// Clears the move flag and loads the StageData asset into the static field shared by stage and
    /// piece selection. The loading effect started here is ended by the first WaitChangeMenu that
    /// completes.
    /// </summary>
    void Awake()
	{
		//メニュー移動初期化
		m_isMenuMove = false;
		//直プレ情報
		m_stageDatas = Resources.Load("StageData") as StageData;

		M_BackEneable = true;
		m_btns = gameObject.GetComponentsInChildren<UIButton>();

		//ロード画像表示
		LoadEffectManager.Instance.startLoading();
    }

	// Use this for initialization
	void Start()
	{
		NetworkManager.Instance.ClearRequestCompletedEvent();
		NetworkManager.Instance.RequestCompleted += NwErrorManager.Instance.cbErrorWindow;
		// マスターロード確認
		StartCoroutine( this.SubMenuLoadWait() );

//ステータスオブジェクト生成
		if (StetasView.Instance == null) { NGUITools.AddChild(gameObject, m_StetasPrefab); }
		// The status prefab is added only when no StetasView instance exists, and this line relies
		// on that instance being set by the time it runs.
		m_StetasObj = StetasView.Instance.gameObject;
		if (StetasMomonga.Instance == null) { NGUITools.AddChild(gameObject, m_MomongaPrefab); }
		m_MomongaObj = StetasMomonga.Instance.gameObject;
	}
	
	// Update is called once per frame
	void Update()
	{
		// BackキーでWebClose
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape first closes an open web view. Otherwise, if back is enabled, it dismisses a
			// shown status or momonga explanation, does nothing while the menu tutorial is active,
			// and only then goes back a menu.
			if (WebViewManager.Instance.IsOpen) 
			{
				WebViewManager.Instance.forceClose();
			}
			else
			if (M_BackEneable)
			{
				if (m_StetasObj.activeSelf) {m_StetasObj.GetComponent<StetasView>().ExplanationNegative();}
				else
				if (m_MomongaObj.activeSelf) {m_MomongaObj.GetComponent<StetasMomonga>().ExplanationNegative();}
				else
				if (MenuTutorialControl.Instance != null && MenuTutorialControl.Instance.gameObject.GetActive()) { }
				else
				{
					BackMenu();
				}
			}
		}
	}
	

	void OnEnable()
	{
		SetTapEvent();
	}
	void OnDisable()
	{
		ReleaseTapEvent();
	}

	/// <summary>
	/// メニューの使用リソースをロード
	/// </summary>
	/// <returns></returns>
	public IEnumerator SubMenuLoadWait()
	{
		CommonTutorialManager.UnSetTutorial();

		// Polls once per frame until the submenu loader reports that loading finished, or stops at
		// once if no loader exists.
		for (; true; )
		{
			if (SubMenuLoader.Instance == null)													{ break; }
			if (SubMenuLoader.Instance.M_MenuLoadEnd)											{ break; }
		
			yield return null;
		}
		CybeVex.SoundManager.Instance.Play(CybeVex.SoundPlayerType.Bgm, m_Bgm);

		bool isFadeEnd = false;
		// Both fades in this coroutine set the same flag, so the wait further down ends as soon as
		// either one finishes.
		TransitionManager.Instance.FadeIn(0.3f, () => isFadeEnd = true);

		if (NextMenu != MenuMode.Non)
		{
			// A value that indexes into m_SubMenus picks a prepared submenu directly; for example,
			// Deck (1) selects m_SubMenus[1]. Larger values go to fastMenuLoadWait instead.
			if (m_SubMenus.Length > 0 && (int)NextMenu < m_SubMenus.Length)
			{
				m_FastMenu = m_SubMenus[(int)NextMenu];
			}
			else
			{
				yield return StartCoroutine(fastMenuLoadWait());
			}
		}

		// If NextMenu is Non, m_FastMenu keeps its serialized value. After fastMenuLoadWait it is
		// null for the sub-screen modes, which open their own menu.
		if (m_FastMenu != null) { MenuChange(m_FastMenu); }

		if (Application.loadedLevelName == "Quest")
		{
			m_Footer.GetComponent<QuestfooterControl>().CountSetFriend(CommonDataManager.Instance.m_UserData.m_NewFollowerCnt);
			// The shop badge shows how many whole 200-point units of friend points the user has.
			// For example, 450 points gives 2.25, which is floored to 2.
			float cnt = CommonDataManager.Instance.m_UserData.m_FriendPoint / 200f;
			m_Footer.GetComponent<QuestfooterControl>().CountSetShop((int)Mathf.FloorToInt(cnt));
			m_Footer.GetComponent<QuestfooterControl>().DeckInfoUpdate();
		}
		else
		if (InGameNetWorkManager.Instance == null || InGameNetWorkManager.Instance.IsOfflineMode())
		{
			FooterCntrol.Instance.CountSetFriend(CommonDataManager.Instance.m_UserData.m_NewFollowerCnt);
		}

		// 画面遷移の完了まで待つ
		TransitionManager.Instance.FadeIn(0.3f, () => isFadeEnd = true);
		while (isFadeEnd == false) yield return null;

		// マルチプレイからきた場合はフッターのアニメーションを行わない
		if (InGameNetWorkManager.Instance == null || InGameNetWorkManager.Instance.IsOfflineMode())
		{
			// Sub-screen and multiplayer modes animate their parent tab's footer button: ADV for
			// MultiMake and MultiIn, Deck for UnitMix and UnitSell, and Shop for Purchase.
			switch (NextMenu)
			{
			case MenuMode.Quest:
				FooterCntrol.Instance.Btn_Anim_ADV();
				break;
			case MenuMode.Deck:
				FooterCntrol.Instance.Btn_Anim_Deck();
				break;
			case MenuMode.Shop:
				FooterCntrol.Instance.Btn_Anim_Shop();
				break;
			case MenuMode.Friend:
				FooterCntrol.Instance.Btn_Anim_Friend();
				break;
			case MenuMode.Option:
				FooterCntrol.Instance.Btn_Anim_Option();
				break;
			case MenuMode.MultiMake:
				FooterCntrol.Instance.Btn_Anim_ADV();
				break;
			case MenuMode.MultiIn:
				FooterCntrol.Instance.Btn_Anim_ADV();
				break;
			case MenuMode.UnitMix:
				FooterCntrol.Instance.Btn_Anim_Deck();
				break;
			case MenuMode.UnitSell:
				FooterCntrol.Instance.Btn_Anim_Deck();
				break;
			case MenuMode.Purchase:
				FooterCntrol.Instance.Btn_Anim_Shop();
				break;
			case MenuMode.Non:
				break;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Opens start menus that are sub-screens of a tab. After one frame it clears m_FastMenu so
	/// SubMenuLoadWait shows nothing itself, waits until the parent menu has created the
	/// sub-screen, then presses the parent's button to open it. Any other mode leaves m_FastMenu
	/// unchanged.
	/// </summary>
	IEnumerator fastMenuLoadWait()
	{
		yield return null;

		switch (NextMenu)
		{
			case MainMenu.MenuMode.UnitMix:
				// 起動メニューを切替先メニューに置き換える
				m_FastMenu = null;
				
				// マスタ待ち
				while (SubMenu_DECK0_Menu.Instance.UnitMixInstance == null)
				{
					yield return null;
				}
				
				// メニューを切替先メニューに置き換える
				SingletonMonoBehaviour<FooterCntrol>.Instance.DeckInstance.OnPushButton2_Mix_1();
				break;
			case MainMenu.MenuMode.UnitSell:
				// 起動メニューを切替先メニューに置き換える
				m_FastMenu = null;
				
				// マスタ待ち
				while (SubMenu_DECK0_Menu.Instance.UnitSellInstance == null)
				{
					yield return null;
				}
				
				// メニューを切替先メニューに置き換える
				SingletonMonoBehaviour<FooterCntrol>.Instance.DeckInstance.OnPushButton5_Sell();
				break;
				
			case MainMenu.MenuMode.Purchase:
				// 起動メニューを切替先メニューに置き換える
				m_FastMenu = null;
				
				// マスタ待ち
				while (SubMenu_SHOP0_Menu.Instance.PurchaseInstance == null)
				{
					yield return null;
				}
				
				// メニューを切替先メニューに置き換える
				SubMenu_SHOP0_Menu.Instance.OnPushButton3_BuyMoney();
				break;
		}
	}

	void SetTapEvent() {

	}
	
	void ReleaseTapEvent() {
		
	}
	
	/// <summary>
	/// Does not wait for the switch to finish; MenuChange_ lets a caller yield until it completes.
	/// </summary>
	public void MenuChange(GameObject in_menuNo)
	{
		Debug.Log("MenuChange : " + in_menuNo);
		StartCoroutine(WaitChangeMenu(in_menuNo));
	}

	public IEnumerator MenuChange_(GameObject in_menuNo)
	{ 
		yield return StartCoroutine(WaitChangeMenu(in_menuNo));
	}
	
	IEnumerator WaitChangeMenu(GameObject in_menu)
	{
		// The switch is skipped when the target is already active, another switch is running, or
		// the target is null.
		if (m_activeMenu == in_menu) { yield break; }
		if (m_isMenuMove)			{ yield break; }
		if (in_menu == null)		{ yield break; }

		// Set before the first yield, so a second call made during the transition returns at once.
		m_isMenuMove = true;

		SubMenuBase	subMenuPost;
		if (m_activeMenu != null)
		{
			subMenuPost = m_activeMenu.GetComponent<SubMenuBase>();
			
			
			if (subMenuPost != null)
			{
				Debug.Log("メニューの退場 確認処理　" + subMenuPost);
				bool ret = false;
				bool end = false;
				// The outgoing menu answers through callbacks. A false result cancels the switch
				// and clears the move flag so later switches still work.
				StartCoroutine(subMenuPost.MenuExitConfirm((r) => ret = r, () => end = true));
				while (!end) yield return null;
				if (!ret)
				{
					m_isMenuMove = false;
					yield break;
				}
			}
		
			if (m_TouchBlocker != null) { m_TouchBlocker.SetActive(true); }
			Debug.Log("メニューの退場 待ち処理　" + subMenuPost);
			// Plays this object's animation in reverse at the same time as the outgoing menu's
			// exit.
			AnimationUtil.ReversePlay(gameObject.animation);
			yield return StartCoroutine(m_activeMenu.GetComponent<SubMenu>().MenuOut(null));
			if (subMenuPost != null)
			{
				Debug.Log("起動終了　事後処理　" + subMenuPost);
				subMenuPost.PostProcess();
				yield return null;
			}
			
		}
		
		// The previous menu stays active until the new one is prepared, and it is deactivated only
		// once its post-processing reports finished.
		GameObject preMenu = m_activeMenu;
		m_activeMenu = in_menu;
		m_activeMenu.SetActive(true);
		yield return null;

		SubMenuBase	subMenuPre = m_activeMenu.GetComponent<SubMenuBase>();
		// PreProcess runs first, then PreProcess_Wait is awaited before the old menu is hidden.
		if (subMenuPre)
		{
			Debug.Log("起動　開始　事前処理" + subMenuPre);
			subMenuPre.PreProcess();
			Debug.Log("起動　開始　事前処理 Ｗａｉｔ" + subMenuPre);
			yield return StartCoroutine(subMenuPre.PreProcess_Wait(null));
		}

		yield return null;
		if (preMenu != null)
		{
			subMenuPost = preMenu.GetComponent<SubMenuBase>();
			while (subMenuPost != null && subMenuPost.IsPostProcessing())
			{
				Debug.Log("起動終了　処理待ち");
				yield return null;
			}
			preMenu.SetActive(false);
		}
		LoadEffectManager.Instance.endLoading();

		// Done after m_activeMenu changes so the back button matches the new menu.
		FooterBackButtonUpdate();

		Debug.Log("選択メニューの入場 待ち処理");
		AnimationUtil.NormalOrderPlay(gameObject.animation);
		yield return StartCoroutine(m_activeMenu.GetComponent<SubMenu>().MenuIn(null));

		if (subMenuPre != null)
		{
			Debug.Log("選択メニューの入場　終了" + subMenuPre);
			subMenuPre.MenuInEnd();
		}

		// Cleared only after the entry animation and MenuInEnd, so new switches stay blocked
		// through the whole transition.
		m_isMenuMove = false;
		if (m_TouchBlocker != null) { m_TouchBlocker.SetActive(false); }
		
		yield break;
	}
	
	public void PlayMenu() {
		FadeOut_Black(0.5f, () => { Application.LoadLevel("MainMenu"); });
	}
	
	public void PlayStage() {
		CommonDataManager.Instance.m_AllItemData.NewCheckNegative();

		// After the black fade-out, the overlay is reset at once and _PlayStage shows the loading
		// effect, stops the BGM and loads the Game scene after about 1.3 seconds of waits.
		FadeOut_Black(0.5f, () => {
			FadeIn_Black(0f);
			StartCoroutine(_PlayStage());
		});
	}

	private IEnumerator _PlayStage()
	{
		LoadEffectManager.Instance.startLoading();

		yield return new WaitForSeconds(0.3f);

		CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Bgm);

		yield return new WaitForSeconds(1.0f);

		Application.LoadLevel("Game");
	}
	
	public void PlayMultPlay() {
	}
	
	/// <summary>
	/// Creates a room as host through a chain of steps, each needing the one before to succeed:
	/// register the selected area and stage, join lobby 1, then run the deck change. Only then does
	/// it set ConnectType Create and load MultiPlay_Menu. A network error updates the footer
	/// controls and stops the chain, and nothing happens without an InGameNetWorkManager.
	/// </summary>
	public IEnumerator PlayMultPlayWait() {

		bool isEnd, isOK;

		if (InGameNetWorkManager.Instance != null) {
			MultiplayNetwork connect = new MultiplayNetwork();
			LoadEffectManager.Instance.startConnect();

			// Dungeon type 3 is written to both the shared stage data and the request.
			CommonDataManager.Instance.m_StageData.m_DungeonType = connect.DungeonType = 3;
			int selectArea = CommonDataManager.Instance.m_StageData.m_SelectArea;
			int selectStage = CommonDataManager.Instance.m_StageData.m_SelectStageMasterId;

			isEnd = false;
			isOK = true;

			connect.StartNwCmdMultiplayRegister(selectArea, selectStage, (result) =>
			{
				LoadEffectManager.Instance.endConnect(null);
				isEnd = true;

				if (result.Error == NetworkError.NoError)
				{
					InGameNetWorkManager.Instance.SetOfflineMode(false);
					InGameNetWorkManager.Instance.RoomName = connect.RoomId;
					InGameNetWorkManager.Instance.RoomToken = connect.RoomToken;
					LHDebug.Log("!!!!!!!!!!!!! connect.RoomId " + connect.RoomId + " InGameNetWorkManager.Instance.RoomName " + InGameNetWorkManager.Instance.RoomName);
				}
				else
				{
					if (QuestfooterControl.Instance != null) { QuestfooterControl.Instance.setFooterEnable(false); }
					if (FooterCntrol.Instance != null) { FooterCntrol.Instance.ButtonColliderEnable(true); }
					isOK = false;
					Debug.Log("############### PlayMultPlay  result.Error " + result.Error);
				}
			});

			while (isEnd == false) yield return 0;

			if (isOK)
			{
				LoadEffectManager.Instance.startConnect();
				isEnd = false;

				connect.StartNwCmdMultiplaylobbyLobby(1, (result) => 
				{
					LoadEffectManager.Instance.endConnect(null);
					isEnd = true;

					if (result.Error == NetworkError.NoError) 
					{
						LHDebug.Log("############### lobbyIDA " + InGameNetWorkManager.Instance.m_LobbyId_A + " lobbyIDA " + InGameNetWorkManager.Instance.m_LobbyId_B);
					}
					else
					{
						if (QuestfooterControl.Instance != null) { QuestfooterControl.Instance.setFooterEnable(false); }
						if (FooterCntrol.Instance != null) { FooterCntrol.Instance.ButtonColliderEnable(true); }
						isOK = false;
						Debug.Log("############### StartNwCmdMultiplaylobbyLobby  result.Error " + result.Error);
					}
				});

				while (isEnd == false) yield return 0;
			}

			if (isOK)
			{
				// isOK is reset so that only a true value passed to endEvent by DeckChangeWait
				// allows the scene change.
				isOK = false;

				Action<bool> endEvent = (f) => isOK = f;

				yield return StartCoroutine(InGameNetWorkManager.Instance.DeckChangeWait(endEvent));
			}

			if (isOK)
			{
				InGameNetWorkManager.Instance.ConnectType_ = InGameNetWorkManager.ConnectType.Create;
				FadeOut_Black(0.5f, () => { Application.LoadLevel("MultiPlay_Menu"); });
			}

		}
	}

	/// <summary>
	/// Joining counterpart of PlayMultPlayWait: it requests lobby 2 only, and on success marks the
	/// connection as In and online before loading MultiPlay_Menu. An error leaves the scene in
	/// place.
	/// </summary>
	public IEnumerator PlayMultPlayWait_IN() {

		if (InGameNetWorkManager.Instance != null) {

			bool isEnd;
			bool isOK = true;

			MultiplayNetwork connect = new MultiplayNetwork();
			LoadEffectManager.Instance.startConnect();

			isEnd = false;

			CommonDataManager.Instance.m_StageData.m_DungeonType = 3;

			connect.StartNwCmdMultiplaylobbyLobby(2, (result) => 
			{
				LoadEffectManager.Instance.endConnect(null);
				isEnd = true;

				if (result.Error == NetworkError.NoError) 
				{
					LHDebug.Log("############### lobbyIDA " + InGameNetWorkManager.Instance.m_LobbyId_A + " lobbyIDA " + InGameNetWorkManager.Instance.m_LobbyId_B);
				}
				else
				{
					if (QuestfooterControl.Instance != null) { QuestfooterControl.Instance.setFooterEnable(false); }
					if (FooterCntrol.Instance != null) { FooterCntrol.Instance.ButtonColliderEnable(true); }
					isOK = false;
					Debug.Log("############### StartNwCmdMultiplaylobbyLobby  result.Error " + result.Error);
				}
			});

			while (isEnd == false) yield return 0;

			if (isOK)
			{

				InGameNetWorkManager.Instance.ConnectType_ = InGameNetWorkManager.ConnectType.In;
				InGameNetWorkManager.Instance.SetOfflineMode(false);
				FadeOut_Black(0.5f, () => { Application.LoadLevel("MultiPlay_Menu"); });
			}
		}
	}

	public void PlayMultPlay_In() 
	{

	}

	public void FadeOut(UISprite texture, float time, Action endEvent = null)
	{
		GameObject go = gameObject;

		// The tween value drives the sprite alpha directly, while FadeIn writes 1 minus the same
		// value, so the two run in opposite directions.
		m_TweenData = new TweenData(go, TweenType.EaseOutQuad, time, (val) => { texture.alpha = val; });
		m_TweenData.Play((d) => { if (endEvent != null) endEvent(); });
	}

	public void FadeOut_Black(float time, Action endEvent = null)
	{
		FadeOut(m_FeadScreenDrak, time, endEvent);
	}
	
	public void FadeOut_White(float time, Action endEvent = null)
	{
		FadeOut(m_FeadScreenLight, time, endEvent);
	}

	public void FadeIn(UISprite texture, float time, Action endEvent = null)
	{
		GameObject go = gameObject;

		m_TweenData = new TweenData(go, TweenType.EaseOutQuad, time, (val) => { texture.alpha = 1f - val; });
		m_TweenData.Play((d) => { if (endEvent != null) endEvent(); });
	}

	public void FadeIn_Black(float time, Action endEvent = null)
	{
		FadeIn(m_FeadScreenDrak, time, endEvent);
	}

	public void FadeIn_White(float time, Action endEvent = null)
	{
		FadeIn(m_FeadScreenLight, time, endEvent);
	}

	public void FadeIn_ForceStop()
	{
		m_FeadScreenDrak.alpha = 0f;
		m_FeadScreenLight.alpha = 0f;

		// Only the most recent tween can be stopped, since m_TweenData holds just one.
		if (m_TweenData != null)
		{
			m_TweenData.Stop();
		}
	}

	public void OpenOfficialHP()
	{
		// The address comes from the localization table, so it can differ by language.
		string url = Localization.Get("OfficialHP_URL");

		Debug.Log("OpenURL" + url);
		Application.OpenURL(url);
	}
	
	/// <summary>
	/// Precedence: disabled back does nothing, then an intercept delegate replaces all other
	/// handling, then an open popup is closed. Otherwise the active menu's previous menu is shown,
	/// and a menu with no previous menu stays put.
	/// </summary>
	public void BackMenu() {
		if (!M_BackEneable)
		{
			return;
		}
		
		if (m_back_del != null) {
			m_back_del();
			return ;
		}
		
		if (null == nowPopupMan)
		{
			SubMenu subMenu = m_activeMenu.GetComponent<SubMenu>();
			if (null == subMenu.m_prev_Menu) { return ;}
			
			MenuChange(subMenu.m_prev_Menu.gameObject);
		}
		else
		{
			nowPopupMan.ClosePopUp();
		}
	}
	
	public void setBackInterceptDel(BackMenuInterceptDel del) {
		m_back_del = del;
	}
	
	void FooterBackButtonUpdate()
	{
		// Hides the back button on root menus, which have no previous menu.
		SubMenu subMenu = m_activeMenu.GetComponent<SubMenu>();
		m_BackButton.SetActive(null != subMenu.m_prev_Menu);
	}
	
	public void SetHide_HeaderAndFooter(bool hide = false)
	{
		if (hide)
		{
			m_Header.SetActive(false);
			m_Footer.SetActive(false);
		}
		else
		{
			m_Header.SetActive(true);
			m_Footer.SetActive(true);
		}
	}

	/// <summary>
	/// True disables every button's collider and shows it as Disabled. False re-enables them all in
	/// Normal state, whatever state they had before locking.
	/// </summary>
	public void setMenuLock(bool is_enable)
	{
		if (is_enable)
		{
			foreach (UIButton btn in m_btns)
			{
				btn.collider.enabled = false;
				btn.state = UIButtonColor.State.Disabled;
			}
		}
		else
		{
			foreach (UIButton btn in m_btns)
			{
				btn.collider.enabled = true;
				btn.state = UIButtonColor.State.Normal;
			}
		}
	}

	public void set3DCameraEnable(bool isEnable)
	{
		m_3DCamera.gameObject.SetActive(isEnable);
	}
}
