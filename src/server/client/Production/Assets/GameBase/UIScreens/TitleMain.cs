using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CybeVex;

public class TitleMain : SubMenuBase 
{
	private static TitleMain m_Instance = null;
	public static TitleMain Instance { get { return m_Instance; } }

	public UILabel        m_UserIDLabel;
	public UILabel        m_VersionLabel;
	public UILabel		  m_CopyRight;
	public GameObject     m_Start;
	public UIButton       m_StartBtn; 
	public BoxCollider    m_StartBtnCol; 

	public AnimationClip m_PushStartAnim; 

	[SerializeField]
	private SoundData m_bgm;
	
	[SerializeField]
	private GameObject m_SupportPrefs;
	private GameObject m_Support;

	[SerializeField]
	private GameObject m_SingleBtnWindowPrfs;
	private ShopResultPopupWindow m_SingleBtnWindow;

	[SerializeField]
	private GameObject m_MainteWindowPrfs;
	private MaintenanceWindow m_MainteWindow;

	[SerializeField]
	private GameObject m_PolicyWindowPrfs;
	private PolicyWindow m_PolicyWindow;

	[SerializeField]
	private GameObject m_Logo;

	[SerializeField]
	private GameObject test_window;

	private bool viewLaunchSended;

	[SerializeField]
	private GameObject m_NameInputWindowPrfs;
	private TitleTutorialNameInput m_NameInputWindow;
	[SerializeField]
	private string m_NameText;

    [SerializeField]
    private GameObject m_PartnerWindowPrfs;
    private TitleTutorialPartnerSelect m_PartnerWindow;
    [SerializeField]
    private CommonDataManager.PARTNER_SELECT m_selectPartner;

    [SerializeField]
    private GameObject m_ConfirmWindowPrfs;
    private TitleTutorialPartnerConfirm m_ConfirmWindow;

	[SerializeField]
	private GameObject m_EditWindowPrfs;
	private TitleTakeOverWindow m_EditWindow;


	protected override void Awake()
	{
		base.Awake();

		if( m_Instance == null )
		{
			m_Instance = this;
		}
		else
		{
			LHDebug.LogError( "TitleMain is Singleton" );
			Destroy( gameObject );
		}
	}

    public SubMenu SubMenu { get { return this.gameObject.GetComponent<SubMenu>(); } } 

	protected override void Start()
	{
		if( m_SupportPrefs != null )
		{
			m_Support = NGUITools.AddChild(this.gameObject.transform.parent.gameObject, m_SupportPrefs);
		}

		if(SingletonMonoBehaviour<EffectController>.Instance != null)
		{
			SingletonMonoBehaviour<EffectController>.Instance.StopBGM();
		}
		
		SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundPlayerType.Bgm, m_bgm );

		SingletonMonoBehaviour<UITouchManager>.Instance.isTouchEnabled = true;
		StartCoroutine(WaitForReady());
	}

	protected override void OnEnable()
	{
		m_Logo.SetActive(true);
	}

	public override void InitButtons(int stageNo)
	{
	}
	
	public override void PreProcess()
	{
		setUserID(SingletonMonoBehaviour<NetworkManager>.Instance.DisplayUserId);

		m_VersionLabel.text = SingletonMonoBehaviour<NetworkManager>.Instance.DisplayClientVersion;
		m_StartBtnCol.enabled = true;
	}

	public override void PostProcess()
	{
		base.PostProcess();
		
		m_Logo.SetActive(false);
	}

	private IEnumerator WaitForReady()
	{
		// 通信準備が出来たら進める
		while (!SingletonMonoBehaviour<NetworkManager>.Instance.IsReady) {
			yield return null;
		}

		// デバッグ時のポーズ復帰利用のため
		this.ResumeLoadNetwork();
		
		
		SingletonMonoBehaviour<NetworkManager>.Instance.Auth.ClearSessionId();

		setUserID( SingletonMonoBehaviour<NetworkManager>.Instance.DisplayUserId );

		m_VersionLabel.text = SingletonMonoBehaviour<NetworkManager>.Instance.DisplayClientVersion;

		SingletonMonoBehaviour<TransitionManager>.Instance.FadeIn(0f);
		
		SingletonMonoBehaviour<TitleTransitionManager>.Instance.FadeIn(1,()=>
		{
			m_StartBtn.gameObject.SetActive(true);
			
		});
	}

	/// <summary>
	/// プレイヤーネームもサーバーから取ってくるので認証してからフェード
	/// </summary>
	IEnumerator GoToMainMenuFadeWait()
	{
		setUserName();
		bool _ConnectFade_END = false;
		AppStartNetWork _connect = new AppStartNetWork();

		yield return new WaitForSeconds(1);

		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		_connect.StartNwCmd_Applstart((res_data) =>
		{
			if(res_data.Error == NetworkError.NoError)
			{
				SingletonMonoBehaviour<CommonDataManager>.Instance.SetData_NetWorkUpdate();
				if(!viewLaunchSended)
				{
					KpiSendWrapper.SendEvent("VIEW_LAUNCH");
					viewLaunchSended = true;
				}
				_ConnectFade_END = true;

			}
			else
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

			}
		});
		
		while (_ConnectFade_END == false) { yield return null; }
		
        
		bool purchaseEnd = false;
        SingletonMonoBehaviour<PurchaseManager>.Instance.Launch((error, product) =>
        {
            purchaseEnd = true;
        });
		while (purchaseEnd == false) { yield return null; }
		
		_ConnectFade_END = false;
		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress > 5 )
		{
			SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle( AssetBundleManager.LoadTiming.MainMenuTop );
		}

		SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle((error) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

			if( error == NetworkError.NoError )
			{
				m_StartBtn.enabled = false;
				SingletonMonoBehaviour<TitleTransitionManager>.Instance.FadeOut(0.3f,()=>
				{
					_ConnectFade_END = true; 
				});

			}
			else
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

			}
		});
		
		while (_ConnectFade_END == false) { yield return null; }
		
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startLoading();
		yield return null;
		

		if (!SingletonMonoBehaviour<NetworkManager>.Instance.ExistSuspendSave) {
			Debug.LogWarning ("サスペンド　無いので消します");
			ResumeDataManager.Clean ();
		} else {
			ResumeDataManager.Load ();
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_TutorialFriend;
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Clear ();
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Add (SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData);

			this.ResumeUpdateNetwork ();
		}

		bool is2_1Tutrial = false;
		List<NwDataDungeonNormalStage> worldStages = new List<NwDataDungeonNormalStage> (SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA);
		if (worldStages != null) {
			NwDataDungeonNormalStage res_StageData = worldStages.Find ((n) => {
				return n._01 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea && n._02 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage;
			});
			if (res_StageData != null && res_StageData._00 == 13 && res_StageData._05 == 0) {
				is2_1Tutrial = true;
			}
		}
		
		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 2
			|| SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 3
			|| SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 5
			|| SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 7
			|| SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 10
			|| is2_1Tutrial == true )
		{
			Debug.Log ("*****************************************************************");
			Debug.Log ("TutorialProgress "+ SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress);
			Debug.Log ("*****************************************************************");
			yield return new WaitForSeconds(1.0f);
			yield return StartCoroutine(CnnectGoToGame (ConnectType.TUTORIAL, is2_1Tutrial));
			
		}
		else if (ResumeDataManager.isResume == true && SingletonMonoBehaviour<NetworkManager>.Instance.ExistSuspendSave) {
			yield return new WaitForSeconds(1.0f);
			yield return StartCoroutine(CnnectGoToGame (ConnectType.RESUME));
		}
		else 
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Stop(SoundPlayerType.Bgm);
			yield return new WaitForSeconds(1.0f);

			switch(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress)
			{
				case 6: Application.LoadLevel("Quest");break;
				case 11: MainMenu.NextMenu = MainMenu.MenuMode.Shop; Application.LoadLevel("MainMenu"); break;
				case 12: MainMenu.NextMenu = MainMenu.MenuMode.Deck; Application.LoadLevel("MainMenu"); break;
				case 13: NwCmdTutorialUpdate.TutorialUpdate(NwCmdTutorialUpdate.PROGRES._END,() => {Application.LoadLevel("MainMenu");}); break;
				default: MainMenu.NextMenu = MainMenu.MenuMode.Quest; Application.LoadLevel("MainMenu"); break;
			}
		}


		yield return null;
	}

	private int getPlayStageNo()
	{
		int playStageNo = 1;
		switch( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress )
		{
		case 2:
		case 3: playStageNo = 1;
			break;
		case 7:
		case 10:playStageNo = 2;
			break;
		}
		return playStageNo;
	}

	/// <summary>
	/// UserIDのセット
	/// </summary>
	/// <param name="str_id">String di.</param>
	private void setUserID( string str_id )
	{
		if( string.IsNullOrEmpty(str_id) == false && str_id != "ID:0" && SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.M_PolicyApprovalFlag == true )
		{
			m_UserIDLabel.gameObject.SetActive( true );
			m_UserIDLabel.text = str_id.ToString();
		}
		else
		{
			m_UserIDLabel.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Setuses the name.
	/// </summary>
	private void setUserName()
	{
		string   _name = SingletonMonoBehaviour<NetworkManager>.Instance.DisplayUserName;
		if( string.IsNullOrEmpty(_name) == false )
		{	
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UserName = _name;
		}
		else
		{
			
		}
	}

	public void stopStartAlpha()
	{
		TweenAlpha _alpha = m_Start.GetComponent<TweenAlpha>();
		_alpha.enabled = false;
	}
	
	public void resetStartAlpha()
	{
		TweenAlpha _alpha = m_Start.GetComponent<TweenAlpha>();
		_alpha.enabled = true;
		_alpha.ResetToBeginning();
	}
	
	private void setEditWindow()
	{
		GameObject _window = NGUITools.AddChild(gameObject, m_EditWindowPrfs);
		m_EditWindow = _window.GetComponent<TitleTakeOverWindow>();
		m_EditWindow.KeybordType = UIInput.KeyboardType.Default;
        m_EditWindow.ValidateType = UIInput.Validation.None;
		m_EditWindow.CharaLimit = 16;
		
		m_EditWindow.Title = Localization.Get("Option_Support_Input_WTitle");
		m_EditWindow.MainText = Localization.Get("Option_Support_Input_DescText");
        m_EditWindow.SubText = string.Empty;
        m_EditWindow.BtnText = Localization.Get("Option_Support_Input_FixBtnText");
		m_EditWindow.CancellBtnText = Localization.Get("Option_Support_TakeOver_Cancell");
		m_EditWindow.setCallback(cbPushTransferFix);
        m_EditWindow.setValueChangeCallback(cbValueChanged);
	}

	private void createResultWindow( string title, string text, ShopResultPopupWindow.PushActBtnDel del = null )
	{
		GameObject _window = NGUITools.AddChild(gameObject,m_SingleBtnWindowPrfs);
		m_SingleBtnWindow = _window.GetComponent<ShopResultPopupWindow>();
		m_SingleBtnWindow.showWindow(title, text, string.Empty, true );
		m_SingleBtnWindow.setActBtnDel(del);
	}

	public void pushSupportBtn()
	{
		if( m_StartBtnCol.enabled == false )
		{
			return;			
		}

		m_StartBtnCol.enabled = false;
		SingletonMonoBehaviour<TitleTransitionManager>.Instance.changeMenu( m_Support );
	}

	public void pushStartBtn()
	{
		if( m_StartBtnCol.enabled == false )
		{
			return;
		}
		
		m_StartBtnCol.enabled = false;
		stopStartAlpha();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		StartCoroutine(CmdWait());
	}

	/// <summary>
	/// 引継ぎ Button
	/// </summary>
	public void pushTakeOverBtn()
	{
		if( m_StartBtnCol.enabled == false )
		{
			return;
		}
		
		setEditWindow();
	}

	IEnumerator GotoFadeTitle()
	{
		bool fade_end = false;
		
		fade_end = false;
		SingletonMonoBehaviour<TitleTransitionManager>.Instance.FadeOut(0.5f, ()=>
		                      {
									fade_end = true;
									Application.LoadLevel("Title");
		                      });
		
		while (!fade_end) { yield return 0; }
		
	}

	/// <summary>
	/// 認証コマンド結果
	/// </summary>
	/// <param name="result">Result.</param>
	private void cbConnectLogin( NetworkManager.Result result )
	{
		SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
		
		if( result.Error == NetworkError.NoError )
		{
			// 正常
			switchNextAction();
		}
		else
		{
			switch( result.Error )
			{
			case NetworkError.InvalidClientVersion:
				resetStartAlpha();
				break;
			}
		}
	}

	private void connectTransfer( string id )
	{
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		NwCmdUtil.StartTransfer(id, (result) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
			if( result.Error == NetworkError.NoError )
			{
				string title = Localization.Get("Option_TOInput_Result_S_Title");
				string str = Localization.Get("Option_TOInput_Result_S_Text");
				createResultWindow(title, str, ()=>
				{
					StartCoroutine( GotoFadeTitle() );
					SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.PolicyApprovalFlag_ON();
					SingletonMonoBehaviour<NetworkManager>.Instance.ClearSuspendedNwCmd();
					ResumeDataManager.Clean ();
				});
			}
			else
			{
				switch( result.Error )
				{
				case NetworkError.InvalidTransferId:
					string str = Localization.Get("Option_TOInput_Result_F_Text1");
					str += Localization.Get("Option_TOInput_Result_F_Text2");
					str += id.ToString();
					createResultWindow(Localization.Get("Option_TOInput_Result_F_Title"),
					                   str, ()=>
					 	{
							SingletonMonoBehaviour<NetworkManager>.Instance.Auth.Token = string.Empty;
					   });
					break;
				default: break;
				}
			}
		});
	}

	/// <summary>
	/// Nextで次のアクション
	/// </summary>
	private void switchNextAction()
	{

		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 0 )
		{
			// 利用規定表示
			setPolicyWindow(cbPolicyWin_OK);	
		}
		else if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 1 )
		{
			// UUID表示
			SetNameInputWindow();
		}
		else
		{
			if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.UserPolicyVersion == 0 )
			{
				StartCoroutine( GoToMainMenuFadeWait() );
			}
			else
			{
				// 利用規約差分チェック
				setPolicyWindow(()=> {
					SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.PolicyApprovalFlag_ON();
					connectPolicyUpdate(()=>{
						StartCoroutine( GoToMainMenuFadeWait() );
					});
				});
			}
		}
	}

	public void ConnectDungeonTop( System.Action endEvent )
	{
		DungeonNetWork _connect = new DungeonNetWork();

		_connect.StartNwCmdDungeonTop(
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_MasterVer,
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_MasterVer,
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventArea_MasterVer,
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventStage_MasterVer,
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiArea_MasterVer,
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiStage_MasterVer,
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventArea_MasterVer,
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_MasterVer,
			(result)=>
		{
			if(result.Error == NetworkError.NoError)
			{
				// クエストダウンロード
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ClearReserveDownloadAssetBundle();
			}
			else
			{
				// 何らかの要因で失敗した場合は諦めるため、終了させる
 			}
			if( endEvent != null)
			{
				endEvent.Invoke();
			}
		});
	}

	/// <summary>
	/// 利用規約表示
	/// </summary>
	private void setPolicyWindow(PolicyWindow.PushActBtnDel endEvent )
	{
		GameObject _window = NGUITools.AddChild(this.gameObject,m_PolicyWindowPrfs);
		m_PolicyWindow = _window.GetComponent<PolicyWindow>();

		m_PolicyWindow.setPush_OK( endEvent );		
		m_PolicyWindow.setPush_NO( cbPolicyWin_NO );			
		m_PolicyWindow.setPush_WEB( cbPolicyWin_WEB );			
	}

	/// <summary>
	/// OK押した際のコールバック関数
	/// </summary>
	private void cbPolicyWin_OK()
	{
		connectPolicyUpdate(()=>
		{
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.PolicyApprovalFlag_ON();
			NwCmdTutorialUpdate.TutorialUpdate(NwCmdTutorialUpdate.PROGRES._1_TITLE_NAME_INPUT,()=>
			{
				SetNameInputWindow();		                    
			});
		});
	}
	private void cbPolicyWin_WEB()
	{
		SingletonMonoBehaviour<WebViewManager>.Instance.openURL(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.UserPolicyURL,"利用規約");
	}

	/// <summary>
	/// NO押した際のコールバック関数
	/// </summary>
	private void cbPolicyWin_NO()
	{
		resetStartAlpha();
		m_StartBtnCol.enabled = true;
	}

	/// <summary>
	/// 利用規約更新コマンドを送付
	/// </summary>
	private void connectPolicyUpdate( System.Action endDel )
	{
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		NwCmdUtil.StartUpdatePolicy((result) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

			if( result.Error == NetworkError.NoError )
			{
				endDel.Invoke();
			}
			else
			{
				switch( result.Error )
				{
				case NetworkError.InvalidClientVersion:
					resetStartAlpha();
					break;
				}
			}
		});
	}

	/// <summary>
	/// プレイヤーネーム入力ウィンドウ表示
	/// </summary>
	private void SetNameInputWindow()
	{
		GameObject _window = NGUITools.AddChild(this.gameObject,m_NameInputWindowPrfs);
		m_NameInputWindow = _window.GetComponent<TitleTutorialNameInput>();
		
		m_NameInputWindow.setPush_OK( cbNameInputWin_Next );			
		m_NameInputWindow.m_IsDestroy = false;
	}

	private void cbNameInputWin_Next()
	{
		m_NameText = m_NameInputWindow.GetNameText();
		if ( string.IsNullOrEmpty(m_NameText) == true )
		{
			createResultWindow(Localization.Get("Option_NameChange_Result_Title"),
			                   Localization.Get("Option_NameChange_Result_Empty"));
			m_SingleBtnWindow.Depth = 1002;
		}
		else
		{
			// nameの送信
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
			SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NwCmdName(m_NameText), (result) =>
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				m_NameInputWindow.windowDestroy();
				if (result.Error == NetworkError.NoError)
				{
                    SetPartnerSelectWindow();

				}
				else
				{
					switch (result.Error)
					{
						case NetworkError.InappropriateExpression:
							SingletonMonoBehaviour<NwErrorManager>.Instance.setEndDel(SetNameInputWindow);
							break;
						default: break;
					}
				}
			});

		}
	}

    /// <summary>
    /// パートナー選択ウィンドウ表示
    /// </summary>
    private void SetPartnerSelectWindow()
    {
        if (m_PartnerWindow)
        {
            return;
        }
        GameObject _window = NGUITools.AddChild(this.gameObject, m_PartnerWindowPrfs);
        m_PartnerWindow = _window.GetComponent<TitleTutorialPartnerSelect>();

        m_PartnerWindow.setPush_OK(cbPartnerSelectWin_OK);
    }
    private void cbPartnerSelectWin_OK()
    {
        m_selectPartner = m_PartnerWindow.GetPartner();
        
        SetPartnerConfirmWindow();
    }

    /// <summary>
    /// パートナー確認ウィンドウ表示
    /// </summary>
    private void SetPartnerConfirmWindow()
    {
        if (m_ConfirmWindow)
        {
            return;
        }
        GameObject _window = NGUITools.AddChild(this.gameObject, m_ConfirmWindowPrfs);
        m_ConfirmWindow = _window.GetComponent<TitleTutorialPartnerConfirm>();
        m_ConfirmWindow.SetPartner(m_selectPartner);
        m_ConfirmWindow.setPush_OK(cbPartnerConfirmWin_OK);
        m_ConfirmWindow.setPush_NO(cbPartnerConfirmWin_NO);
    }
    private void cbPartnerConfirmWin_OK()
    {
        // パートナー選択の送信
        SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
        NwCmdTutorialSelect add = new NwCmdTutorialSelect((int)m_selectPartner);
        SingletonMonoBehaviour<NetworkManager>.Instance.Request(add, (result) =>
        {
            SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
            if (result.Error == NetworkError.NoError)
            {
                TutorialEnd(result);
            }
            else
            {
                switch (result.Error)
                {
                    default: break;
                }
            }
        });
    }
    private void cbPartnerConfirmWin_NO()
    {
        SetPartnerSelectWindow();
    }

    private void TutorialEnd(NetworkManager.Result result)
    {
        NwCmdTutorialUpdate.TutorialUpdate( NwCmdTutorialUpdate.PROGRES._2_OPNING_SCENARIO_START
            , ()=>
            {
                StartCoroutine( GoToMainMenuFadeWait() );
            });
    }

    
	/// <summary>
	/// サーバー停止メンテナンスウィンドウ
	/// </summary>
	private void setMaintenanceWindow()
	{
		GameObject _window = NGUITools.AddChild(this.gameObject,m_MainteWindowPrfs);
		m_MainteWindow = _window.GetComponent<MaintenanceWindow>();
		m_MainteWindow.show("10:00","19:00");
	}
	
	private void cbMaintenanceWindow()
	{
		Application.LoadLevel("Title");
	}

	
	private void setUpdateWindow()
	{
		GameObject _window = NGUITools.AddChild(this.gameObject,m_SingleBtnWindowPrfs);
		m_SingleBtnWindow = _window.GetComponent<ShopResultPopupWindow>();

		string key = Localization.Get("Title_UpdateWindow_Text_iPhone");
#if UNITY_ANDROID
		key = Localization.Get("Title_UpdateWindow_Text_Android");
#endif
		m_SingleBtnWindow.showWindow( Localization.Get("Title_UpdateWindow_Title"), 
		                     key,
		                     Localization.Get("Title_UpdateWindow_BtnText"), true );
		m_SingleBtnWindow.setActBtnDel(cbUpdateWindow);
	}
	
	private void cbUpdateWindow()
	{

		Application.OpenURL(Localization.Get("OfficialHP_URL"));
		resetStartAlpha();
	}

	/// <summary>
	/// 引継ぎ入力完了 
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void cbPushTransferFix(string id)
	{
		if( string.IsNullOrEmpty(id))
		{
			createResultWindow(Localization.Get("Option_NameChange_Result_Title"),
			                   Localization.Get("Option_NameChange_Result_Empty"));
		}
		else
		{
			connectTransfer(id);
			
		}
		m_StartBtnCol.enabled = true;
	}
	
	private void cbValueChanged( string str )
	{
		m_EditWindow.EditText = str.ToUpper();
		m_StartBtnCol.enabled = true;
	}
	
	/// <summary>
	/// サスペンドモードからタイトルに戻ってきた時に通信クラスを用意
	/// </summary>
	private void ResumeLoadNetwork()
	{
		LHDebug.Log( "=================== ResumeLoadNetwork()");
		SingletonMonoBehaviour<NetworkManager>.Instance.LoadSuspendedNwCmd();
		DungeonNetWork.EndSinglePlay();

	}
	
	/// <summary>
	/// サスペンド復帰時のコマンドに初期データを差し込む
	/// 
	/// サスペンド期間中に終わったコマンドのデータをコマンドから取得して、再起動するロジック上の構造データに格納
	/// </summary>
	private void ResumeUpdateNetwork()
	{
		LHDebug.Log( "=================== ResumeUpdateNetwork(): " + SingletonMonoBehaviour<NetworkManager>.Instance.ExistSuspendSave );
		
		if( ! SingletonMonoBehaviour<NetworkManager>.Instance.ExistSuspendSave ) 
			return;
		
		NwCmdRentalList _nwCmdRental = SingletonMonoBehaviour<NetworkManager>.Instance.GetCmd<NwCmdRentalList>();
		if ( _nwCmdRental != null )
		{
			LHDebug.Log( "exist cmd: " + _nwCmdRental );
			RentalNetWork _nwRental = new RentalNetWork();
			_nwRental.ResumeNwCmd_RentalList( _nwCmdRental );
			SingletonMonoBehaviour<CommonDataManager>.Instance.SetRental_NetWorkUpdate();
		}
		SingletonMonoBehaviour<NetworkManager>.Instance.UpdateSuspendedNwCmd();
		NwCmdDungeonStart _nwCmdDungeonStart = SingletonMonoBehaviour<NetworkManager>.Instance.GetCmd<NwCmdDungeonStart>();
		if( _nwCmdDungeonStart != null )
		{
			LHDebug.Log( "exist cmd: " + _nwCmdDungeonStart );
			DungeonNetWork.SetDungeonStart_DATA = new DungeonNetWork.DungeonDATA(_nwCmdDungeonStart.outParam);
		}
		
	}

	/// <summary>
	/// 起動、認証、NetWorkレスポンスを待つ
	/// </summary>
	/// <returns>The wait.</returns>
	private IEnumerator CmdWait()
	{
		if(SingletonMonoBehaviour<NetworkManager>.Instance.IsBoot==false)
		{
			
			yield return StartCoroutine(SingletonMonoBehaviour<NetworkManager>.Instance.StartBoot());
			//　エラー処理  通信のブートが上手く作動しなかった場合にはエラーで止める
			if(SingletonMonoBehaviour<NetworkManager>.Instance.IsBoot)
			{
				NwCmdUtil.StartLogin(cbConnectLogin);
			}
			else
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
			}
		}
		else
		{
			NwCmdUtil.StartLogin(cbConnectLogin);
			
		}
	}


	IEnumerator CnnectGoToGame(ConnectType type_connect, bool tutrialFlag = false)
	{
		bool end = false;
		
		bool ok = true;
		
		end = false;
		DungeonNetWork _dungeonConnect = new DungeonNetWork();
		
		int  useDeckNum = 0;
		
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage = getPlayStageNo();
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_TutorialFriend;
		
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Clear();
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Add(SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData);
		CommonDataManager.cls_oneFriendData _oneFriendData = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData;
		
		if(type_connect != ConnectType.RESUME)
		{
			int _stage_id = 1;
			if( tutrialFlag )
			{
				_stage_id = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId;
			}
			else
			{
				_stage_id = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage;
			}
			LHDebug.LogWarning( "### CnnectGoToGame selectStage " + _stage_id + " m_SelectArea " + SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea + " tutrialFlag " + tutrialFlag + " NetworkManager.Instance.Auth.TutorialProgres " + SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress );
			
			//  サーバーゲームスタートコマンドの実行
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
			_dungeonConnect.StartNwCmdDungeonStart(
				(int)(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType), 
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea,
				_stage_id,
				_oneFriendData.m_UserId,
				useDeckNum,
				1,
				(_res_data) =>
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				
				end=true;
				if(_res_data.Error == NetworkError.NoError)
				{
					SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA = DungeonNetWork.GetDungeonStart_DATA;
					
					SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_FriendPoint = DungeonNetWork.GetDungeonStart_DATA.m_GachaPoint;
					
					NwCmdShopContinuebattle.ResetGameoverId();
					
					if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 5)
					{
						SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_DATA[0];
					}
					
				}
				else
				{
					ok = false;
					Debug.Log("############### OnClickGoToGame  result.Error " + _res_data.Error);
				}
				
			});
		}
		else
		{
			// サスペンドモード中なら, 自分のデータを再利用し、準備データを用意
			// ここではコマンドを再利用して、サーバー接続しない
			this.ResumeUpdateNetwork();
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA = DungeonNetWork.GetDungeonStart_DATA;
			
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_FriendPoint = DungeonNetWork.GetDungeonStart_DATA.m_GachaPoint;
			
			DungeonNetWork.StartSinglePlay();
			end=true;
		}
		
		while (!end) { yield return 0; }
		
		if(type_connect != ConnectType.RESUME)
		{
			end = false;
			if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress > 5 )
			{
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle( AssetBundleManager.LoadTiming.Game );
			}
		}
		else
		{
			SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle( AssetBundleManager.LoadTiming.Game );
			
			SingletonMonoBehaviour<AssetBundleHelper>.Instance.ReserveDownloadGameBG( StageManager.GetStageBgId() );
		}
		
		end = false;
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle((error) =>
	    {
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
			end = true;
			
			if(error == NetworkError.NoError)
			{
				SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundleBackground();
			}
			else
			{
				
			}
		});
		
		while (!end) { yield return 0; }
		
		if(ok)
		{
			switch(type_connect )
			{
			case ConnectType.TUTORIAL:
					{
						if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 2 )
						{
							CommonTutorialManager.inGameTutorialStageIndex =  0 ;
						}
						else if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 7)
						{
							CommonTutorialManager.inGameTutorialStageIndex = 1 ;
						}
						if( tutrialFlag == true )
						{
							CommonTutorialManager.inGameTutorialStageIndex = 2;
							CommonTutorialManager.isGameTutorial = true; // SkillTutorial
							LHDebug.LogWarning("Set Skill Tutorial");
						}
						
						CommonTutorialManager.isGameTutorial = true;
						SingletonMonoBehaviour<SoundManager>.Instance.Stop(SoundPlayerType.Bgm);
						SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0f);
					}
				break;
				
			}
			
			yield return new WaitForSeconds(0.5f);
			
			Application.LoadLevel("Game");
		}
		
	}

	private enum ConnectType
	{
		TUTORIAL,
		RESUME,
	}
}
