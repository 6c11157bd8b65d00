/*
 * A debug screen for a Unity app that drives network commands by hand and shows the client state.
 * Start builds the config, initializes NetworkManager, adds the sample sub-components to this
 * GameObject and starts WaitReady. WaitReady moves the screen from Init to Top once the manager is
 * ready. Each OnGUI pass rescales sizes to the screen height, draws the panel chosen by `menu`,
 * and then overlays a busy or error window. Every request follows one pattern: set isBusy, clear
 * errorCode, call Request, and finish in NwCmdCompleted, which copies the result and clears
 * isBusy. IsEnableButton hides all buttons while a request is in flight or an error is waiting to
 * be acknowledged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NwSampleMain : MonoBehaviour
{
	/// <summary>
	/// Each of these stays null until Start adds the component. They are only drawn from once
	/// `menu` has left Init, and WaitReady does that only after Start has run.
	/// </summary>
	NwSampleDungeon sampleDungeon = null;
	NwSampleFriend sampleFriend = null;
	NwSampleGacha sampleGacha = null;
	NwSampleMultiplay sampleMultiplay = null;
	NwSamplePresent samplePresent = null;
	NwSampleUnit sampleUnit = null;
    NwSampleShop sampleShop = null;
    NwSampleTutorial sampleTutorial = null;

	/// <summary>
	/// This is the top-left corner of the left-hand button area. OnGUIErrorMessage declares locals
	/// with the same names, and those hide these constants.
	/// </summary>
	private const int x = 10;
	private const int y = 10;
	/// <summary>
	/// Besides buttons, this width is used for the left area (areaWidth) and for the width of the
	/// error and busy windows.
	/// </summary>
	private const float buttonWidth = 300;
    /// <summary>
    /// This is the button height for a 512-pixel-high screen. OnGUI rescales it each pass, so on a
    /// 1024-high screen buttonHeight becomes 25*1024/512 = 50. The truncated value also caps the
    /// length of the transfer-code text fields.
    /// </summary>
    public const float constButtonHeight = 25;
	public float buttonHeight = constButtonHeight;
	/// <summary>
	/// OnGUI recomputes this as 15 * Screen.height / 512 in integer arithmetic before storing it.
	/// On a 1000-high screen that gives 15000/512 = 29, not 29.3.
	/// </summary>
	float spaceHeight = 15;
    /// <summary>
    /// This is the text of the transfer-code field. MakeTransferCompleted overwrites it with
    /// auth.TransferId, and OnGUITransfer offers the transfer only when it holds exactly 16
    /// characters.
    /// </summary>
    private string tmpTransferId = string.Empty;

	public NwSampleMain()
	{
	}

    public NetworkManager GetNetworkManager()
    {
        return NetworkManager.Instance;
    }

    /// <summary>
    /// The value picks what OnGUI draws each frame. Init draws no menu at all, only the busy or
    /// error overlay.
    /// </summary>
    private enum Menu
    {
        Init,
        Top,
        LoginNewUser,
        Login,
        Dungeon,
        Friend,
        Gacha,
        Multiplay,
        MultiplayUnit,
        Present,
        Shop,
        Tutorial,
        Unit,
        UnitDeck,
        User
    }

    private Menu menu = Menu.Init;

    /// <summary>
    /// StartTitleLoginCompleted copies this from auth after every login path.
    /// </summary>
    public int TutorialProgress { get; set; }

    private string roomId = string.Empty;
    public string RoomId 
    { 
        get
        {
            return roomId;
        }

        set
        {
            roomId = value;
        }
    }

    /// <summary>
    /// PackTest passes this token to NetworkPacker.Pack and Unpack. The common label panel also
    /// shows it next to roomId.
    /// </summary>
    private string roomToken = string.Empty;
    public string RoomToken
    {
        get
        {
            return roomToken;
        }

        set
        {
            roomToken = value;
        }
    }

    /// <summary>
    /// The config must exist before Initialize, and Auth is read only after Initialize. Start
    /// cannot wait, so the ready check runs in the WaitReady coroutine.
    /// </summary>
    void Start()
	{
		Debug.Log ("*************************");

        sampleConfig = new NwSampleConfig();

        NetworkManager.Instance.Initialize(sampleConfig);

        auth = NetworkManager.Instance.Auth;

		sampleDungeon = gameObject.AddComponent< NwSampleDungeon >();
		sampleFriend = gameObject.AddComponent< NwSampleFriend >();
		sampleGacha = gameObject.AddComponent< NwSampleGacha >();
		sampleMultiplay = gameObject.AddComponent< NwSampleMultiplay >();
		samplePresent = gameObject.AddComponent< NwSamplePresent >();
		sampleUnit = gameObject.AddComponent< NwSampleUnit >();
        sampleShop = gameObject.AddComponent<NwSampleShop>();
        sampleTutorial = gameObject.AddComponent<NwSampleTutorial>();

        StartCoroutine(WaitReady());
    }
    /// <summary>
    /// This is true while a request or load is in flight. It disables buttons and shows the
    /// connecting window, but a pending error window takes priority over it.
    /// </summary>
    private bool isBusy = false;
    public bool IsBusy
    {
        get
        {
            return isBusy;
        }
        set
        {
            isBusy = value;
        }
    }

	/// <summary>
	/// SetVariable fills these fields from each result. A non-NoError code opens ErrorWindow and
	/// keeps buttons hidden until OK resets all four.
	/// </summary>
	NetworkError errorCode = NetworkError.NoError;
	string errorMessage = string.Empty;
	string httpMessage = string.Empty;
	string apiCheckerMessage = string.Empty;

    private NwAuthBase auth = null;
    public NwAuthBase Auth
    {
        get
        {
            return auth;
        }
    }

    /// <summary>
    /// These are filled from the Applstart result in NwCmdApplstartCompleted and stay 0 until that
    /// succeeds.
    /// </summary>
    public int NormalAreaMasterVersion { get; set; }
    public int NormalStageMasterVersion { get; set; }
    public int EventAreaMasterVersion { get; set; }
    public int EventStageMasterVersion { get; set; }

    public int MultiAreaMasterVersion { get; set; }
    public int MultiStageMasterVersion { get; set; }
    public int MultiEventAreaMasterVersion { get; set; }
    public int MultiEventStageMasterVersion { get; set; }

    /// <summary>
    /// isBusy stays true for the whole wait. Because `menu` is still Init, the only thing drawn
    /// meanwhile is the connecting window. The ping test and PackTest run before the menu is
    /// switched to Top.
    /// </summary>
    IEnumerator WaitReady()
    {
        isBusy = true;

        while (NetworkManager.Instance.IsReady == false)
        {
            yield return null;
        }

        NetworkManager.Instance.ClearRequestCompletedEvent();

        yield return StartCoroutine(StartPingTest());

        PackTest();

        menu = Menu.Top;
        isBusy = false;
    }

    #region ローカル通知
    private void SendNotification()
    {
        string message = "スタミナがフルになりました";
        int badgeNumber = 5;
        LocalNotification.Send(message, badgeNumber);
    }

    private void CancelNotification()
    {
        LocalNotification.Cancel();
    }
    #endregion ローカル通知

    #region AssetBundle
    /// <summary>
    /// Case 1 loads asynchronously and clears isBusy in its callback. Cases 2 and 3 return their
    /// object at once, so isBusy is cleared right after the call.
    /// </summary>
    private void StartLoadAssetBundleDebug(int testType)
    {
        AssetBundleHelper abh = AssetBundleHelper.Instance;
        isBusy = true;
        switch (testType)
        {
            case 1:
                abh.LoadCommonUnitIllust(15,
                    delegate(NetworkError error, Sprite obj)
                {
                    LHDebug.Log("LoadCommonUnitIllust error: " + error + " obj: " + obj);
                    isBusy = false;
                }
                );

                break;
            case 2:
                var cudGo = abh.LoadGameBG(5);
                isBusy = false;
                LHDebug.Log("LoadGameBG obj: " + cudGo);
                break;
            case 3:
                var sprite = abh.LoadMainMenuMap(6);
                isBusy = false;
                LHDebug.Log("LoadMainMenuMap obj: " + sprite);
                break;
        }
    }
    /// <summary>
    /// This loads whatever has been reserved on AssetBundleManager. The callback stores the error,
    /// so a failed load opens ErrorWindow.
    /// </summary>
    public void StartLoadAssetBundle()
    {
        isBusy = true;
        AssetBundleManager.Instance.LoadAssetBundle(
            delegate(NetworkError error)
                {
                    LHDebug.Log("LoadAssetBundleFor error: " + error);
                    errorCode = error;
                    isBusy = false;
                });
    }

    public void ClearProcessedDownloaadAssetBundle()
    {
        AssetBundleManager.Instance.ClearProcessedDownloadAssetBundle();
    }
    #endregion AssetBundle

    /// <summary>
    /// This only logs and waits one frame before WaitReady continues.
    /// </summary>
    IEnumerator StartPingTest()
	{
        LHDebug.Log("start ping: ");
        yield return null;
	}

	struct Hoge {
		public int i;
	}

	/// <summary>
	/// Each string is unpacked with the same roomToken and MsgPack type used to pack it, and the
	/// logged objects show the round trip.
	/// </summary>
	public void PackTest()
	{
		Hoge hoge;
		hoge.i = 10;
        string str = NetworkPacker.Pack(hoge, roomToken, NetworkPacker.Type.MsgPack);
        LHDebug.Log("str: " + str);
        LHDebug.Log("str.Length: " + str.Length);

        List<NetWorkEnemyData> myList = new List<NetWorkEnemyData>();
        myList.Add(new NetWorkEnemyData());
        myList.Add(new NetWorkEnemyData());
        myList.Add(new NetWorkEnemyData());
        myList.Add(new NetWorkEnemyData());
        myList.Add(new NetWorkEnemyData());

        NetWorkCardData netCardData = new NetWorkCardData();

        string strList = NetworkPacker.Pack(myList, roomToken, NetworkPacker.Type.MsgPack);
        string strCardData = NetworkPacker.Pack(netCardData, roomToken, NetworkPacker.Type.MsgPack);

        LHDebug.Log("enemyData: " + NetworkPacker.Unpack<List<NetWorkEnemyData>>(strList, roomToken, NetworkPacker.Type.MsgPack));
        LHDebug.Log("cardData: " + NetworkPacker.Unpack<NetWorkCardData>(strCardData, roomToken, NetworkPacker.Type.MsgPack));
	}

    /// <summary>
    /// This adds three purchase entries and then removes them newest first, passing the same
    /// receipt, signed data, signature and number used when adding each one.
    /// </summary>
    void NwCmdShopBuyTest()
    {
        LHDebug.Log("********** Test ShopBuy start: ");
        LocalSaveDataManager.Instance.AddShopBuyInfo("receipt1", "signedData1", "signature1", 1, "100", string.Empty);
        LocalSaveDataManager.Instance.AddShopBuyInfo("receipt2", "signedData2", "signature2", 2, "200", string.Empty);
        LocalSaveDataManager.Instance.AddShopBuyInfo("receipt3", "signedData3", "signature3", 3, "300", string.Empty);

        LocalSaveDataManager.Instance.RemoveShopBuyInfo("receipt3", "signedData3", "signature3", 3);
        LocalSaveDataManager.Instance.RemoveShopBuyInfo("receipt2", "signedData2", "signature2", 2);
        LocalSaveDataManager.Instance.RemoveShopBuyInfo("receipt1", "signedData1", "signature1", 1);
        LHDebug.Log("********** Test ShopBuy end: ");
    }

    void NwCmdUnpackTest()
    {
        LHDebug.Log("********** Test LoadSuspendedNwCmd : ");
        NetworkManager.Instance.LoadSuspendedNwCmd();
    }

    void NwCmdPackTest()
    {
    }

    /// <summary>
    /// StartAsNewUser runs this before StartLogin, so the login starts without the stored user id,
    /// name, password or data version.
    /// </summary>
    void ClearUser()
	{
		auth.UserId = string.Empty;
		auth.UserName = string.Empty;
		auth.UserPassword = string.Empty;
		auth.DataVersion = 0;
	}

	void SetDummyTerminalId()
	{
	}

	void StartDataver()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		NetworkManager.Instance.Request( new NwCmdDataver(), NwCmdCompleted );
	}

	void ClearDataver()
	{
		auth.DataVersion = 0;
	}


	/// <summary>
	/// ClearUser must run before StartLogin, because the login reads the identity held in auth.
	/// </summary>
	void StartAsNewUser()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		ClearUser();
		SetDummyTerminalId();

		NwCmdUtil.StartLogin(
			StartTitleLoginCompleted
			);
	}

    /// <summary>
    /// New-user, existing-user and transfer logins all finish here. NwCmdCompleted clears isBusy
    /// first. For a new user, busy is set again and NwCmdTutorialSelect(0) is chained, and that
    /// request's completion clears it.
    /// </summary>
    void StartTitleLoginCompleted(NetworkManager.Result result)
	{
		NwCmdCompleted(result);

        TutorialProgress = auth.TutorialProgress;

		if( NwCmdUtil.IsNewUser )
		{
            IsBusy = true;
            NetworkManager.Instance.Request(new NwCmdTutorialSelect(0), NwCmdCompleted);
		}
	}

	void StartAsExistingUser()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		NwCmdUtil.StartLogin(
			StartTitleLoginCompleted
			);
	}

	void StartAsTransferUser(string transferId)
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		SetDummyTerminalId();

		NwCmdUtil.StartTransfer(
			transferId, 
			StartTitleLoginCompleted
			);
	}

    /// <summary>
    /// The lambda captures cmd so the completion can read cmd.outParam.
    /// </summary>
    void StartNwCmdApplstart()
    {
        isBusy = true;
        errorCode = NetworkError.NoError;

        NwCmdApplstart cmd = new NwCmdApplstart();
        NetworkManager.Instance.Request(
            cmd,
            (result) => NwCmdApplstartCompleted(cmd, result)
            );
    }

    /// <summary>
    /// Unit info is cleared whatever the result, and it is refilled only on success.
    /// </summary>
    void NwCmdApplstartCompleted(NwCmdApplstart cmd, NetworkManager.Result result)
	{
		NwCmdCompleted(result);

        sampleUnit.ClearUnitInfo();

		if( errorCode == NetworkError.NoError )
		{
            NwCmdApplstart.OutParam outParam = cmd.outParam;
            // Each element of _15 adds one unit entry, so an empty array leaves the unit list
            // empty.
            for( int i = 0 ; i < outParam._15.Length ; i ++ )
            {
                sampleUnit.AddUnitInfo(
                    outParam._15[i]._00, 
                    outParam._15[i]._01, 
                    outParam._15[i]._04
                    );
            }

            NormalAreaMasterVersion = outParam._04;
            NormalStageMasterVersion = outParam._06;

            EventAreaMasterVersion = outParam._08;
            EventStageMasterVersion = outParam._10;

            MultiAreaMasterVersion = outParam._17;
            MultiStageMasterVersion = outParam._19;

            MultiEventAreaMasterVersion = outParam._21;
            MultiEventStageMasterVersion = outParam._23;

			// This queues install-time bundles and starts loading them. StartLoadAssetBundle sets
			// isBusy again until its callback runs.
			AssetBundleManager.Instance.ReserveDownloadAssetBundle(
                outParam._16, AssetBundleManager.LoadTiming.Install
                );

			StartLoadAssetBundle();
		}

        // This check reads errorCode after the bundle load has been started, apart from the check
        // above.
        if (errorCode == NetworkError.NoError)
		{
			samplePresent.StartNwCmdPresentList();
		}
	}

	void StartNwCmdAssetinfo()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

        NwCmdAssetinfo cmd = new NwCmdAssetinfo();
        NetworkManager.Instance.Request(
            cmd,
            (result) => 
            {
                NwCmdCompleted(result);

                if (errorCode == NetworkError.NoError)
                {
                    // The bundle list from _00 is reserved for MainMenuTop. The MainMenuGacha
                    // timing is reserved without a list, and then one load covers both.
                    AssetBundleManager.Instance.ReserveDownloadAssetBundle(
                        cmd.outParam._00,
                        AssetBundleManager.LoadTiming.MainMenuTop);

                    AssetBundleManager.Instance.ReserveDownloadAssetBundle(AssetBundleManager.LoadTiming.MainMenuGacha);

                    StartLoadAssetBundle();
                }
            }
            );
	}

	void StartNwCmdLoginBonus()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		NetworkManager.Instance.Request( new NwCmdLoginbonus(), NwCmdLoginBonusCompleted );
	}

	void NwCmdLoginBonusCompleted(NetworkManager.Result result)
	{
		NwCmdCompleted(result);
        if (errorCode == NetworkError.NoError)
		{
			samplePresent.StartNwCmdPresentList();
		}
	}

	
	void StartNwCmdResume()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

        NetworkManager.Instance.Request(new NwCmdResume(), NwCmdCompleted);
	}

	void StartNwCmdStamina()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

        NetworkManager.Instance.Request(new NwCmdStamina(), NwCmdCompleted );
	}

    void StartNwCmdPolicyUpdate()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		NwCmdUtil.StartUpdatePolicy(NwCmdCompleted );
	}

	void MakeTransferId()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		NetworkManager.Instance.Request( new NwCmdMakeTransfer(), MakeTransferCompleted );
	}

	/// <summary>
	/// This copies auth.TransferId into the text field after NwCmdCompleted, whatever the result
	/// was.
	/// </summary>
	void MakeTransferCompleted(NetworkManager.Result result)
	{
		NwCmdCompleted(result);

		tmpTransferId = auth.TransferId;
	}

	/// <summary>
	/// SetNwCmdButton uses this to send an arbitrary command with the default completion.
	/// </summary>
	void StartNwCmd( NwCmdBase cmd )
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		NetworkManager.Instance.Request( cmd, NwCmdCompleted );
	}

	/// <summary>
	/// The default completion. Every shown request path ends here, directly or through its own
	/// handler, so isBusy is cleared and the error fields are refreshed.
	/// </summary>
	void NwCmdCompleted(NetworkManager.Result result)
	{
		SetVariable( result );
		isBusy = false;
	}

	public void SetVariable( NetworkManager.Result result )
	{
		errorCode = result.Error;
		errorMessage = result.ErrorMessage;
		httpMessage = result.HttpMessage;
		apiCheckerMessage = result.ApiCheckerMessage;
	}

	/// <summary>
	/// Login state depends only on auth holding a non-empty session id.
	/// </summary>
	bool IsLogin()
	{
		return ! string.IsNullOrEmpty(auth.SessionId);
	}

	/// <summary>
	/// This clears only local state (session, token, present and unit lists) and sends no request.
	/// </summary>
	void Logout()
	{
		auth.ClearSessionId();
		auth.Token = string.Empty;

		samplePresent.ClearPresentInfo();
		sampleUnit.ClearUnitInfo();
	}

	/// <summary>
	/// When buttons are disabled, nothing in the block is drawn, not even the text field. If the
	/// session is gone, the screen falls back to Top on this pass.
	/// </summary>
	void OnGUIUser()
	{
		BeginSubMenu();

		if(IsEnableButton())
		{
			if( IsLogin() )
			{
				// buttonArea
                SetButton("データバージョン", () => StartDataver() );
                SetButton("データバージョンクリア(debug)", () => ClearDataver() );
                SetButton("引き継ぎID取得", () => MakeTransferId() );
                SetButton("アプリ開始", () => StartNwCmdApplstart() );
                SetButton("アセットバンドル情報", () => StartNwCmdAssetinfo() );
                SetButton("ログインボーナス", () => StartNwCmdLoginBonus() );
                SetButton("レジューム", () => StartNwCmdResume() );
                SetButton("スタミナ", () => StartNwCmdStamina() );
                // The policy update is offered only when the user's policy version is above 0.
                if (auth.UserPolicyVersion > 0)
                {
                    SetButton("利用規約既読更新", () => StartNwCmdPolicyUpdate());
                }

				// inputField
				GUILayout.Label("引き継ぎコード入力");
				tmpTransferId = GUILayout.TextField(tmpTransferId, (int)buttonHeight);
			}
			else
			{
                menu = Menu.Top;
            }
		}

		EndSubMenu( () => {} );
	}

	/// <summary>
	/// A confirmation step for a new login. The menu returns to Top at once, while the login runs
	/// behind the connecting window.
	/// </summary>
	void OnGUILoginNewUser()
	{
		BeginSubMenu();
		SetButton( "(もう一度確認)新規ユーザーでログイン", () => { 
				StartAsNewUser();
                menu = Menu.Top;                
            }
		);
		EndSubMenu( () => {} );
	}

	void OnGUILogin()
	{
		BeginSubMenu();

		if(IsLogin())
		{
			SetButton( "ログアウト", () => { 
				Logout();
			} );
		}
		else
		{
			if( auth.IsValidUserId( auth.UserId ) )
			{
				SetButton( "現ユーザーでログイン", () => { 
					StartAsExistingUser();
				} );
			}
			else
			{
				SetButton( "新規ユーザーでログイン", () => { 
					StartAsNewUser();
				} );
			}
		}

		EndSubMenu( () => {} );
	}

    /// <summary>
    /// The Top screen opens its own area instead of calling BeginSubMenu, because it has no back
    /// button. It then draws the common panel with an empty callback.
    /// </summary>
    void OnGUITop()
    {
        GUILayout.BeginArea(new Rect(x, y, areaWidth, areaHeight));

        if(IsEnableButton())
		{
			if( IsLogin() )
			{
                SetButton("ログアウト", () => Logout() );
                SetTransitionButton("ユーザー関連", Menu.User);
                SetTransitionButton("ダンジョン関連", Menu.Dungeon);
                SetTransitionButton("フレンド関連", Menu.Friend);
                SetTransitionButton("ガチャ関連", Menu.Gacha);
                SetTransitionButton("プレゼント関連", Menu.Present);
                SetTransitionButton("ショップ関連", Menu.Shop);
                SetTransitionButton("ユニット関連", Menu.Unit);
                SetTransitionButton("デッキ関連", Menu.UnitDeck);
                SetTransitionButton("チュートリアル関連、シリアルコード", Menu.Tutorial);
                SetTransitionButton("共闘関連", Menu.Multiplay);
                SetTransitionButton("共闘ユニット関連", Menu.MultiplayUnit);
			}
			else
			{
				// The existing-user button appears only when auth accepts the stored user id. A
				// new login is always offered.
				if( auth.IsValidUserId( auth.UserId ) )
				{
                    SetButton("現ユーザーでログイン", () => StartAsExistingUser());
				}
                SetTransitionButton("新規ユーザーでログイン", Menu.LoginNewUser);
                SetButton("セーブデータクリア", () => { LocalSaveDataManager.Instance.DeleteUserInfo(); });

                SetSpace(2);
                SetButton("SendNotification", () => { SendNotification(); });
                SetSpace();
                SetButton("CancelNotification", () => { CancelNotification(); });

                SetSpace();
                SetButton("NwCmd ShopBuyTest", () => { NwCmdShopBuyTest(); });


                OnGUITransfer();
			}
		}

		GUILayout.EndArea();

        OnGUICommonLabel(()=>{});
    }

    /// <summary>
    /// Draws the right-hand status panel. It starts 350 pixels from the left and takes the rest of
    /// the screen width, so a 1280-wide screen gives it 930 pixels. The sub-menu callback adds its
    /// labels last.
    /// </summary>
    void OnGUICommonLabel(Action OnGUISubMenuLabel)
    {
        int labelWidth = 350;
        int labelHeight = Screen.width - labelWidth;

		GUILayout.BeginArea(new Rect(labelWidth, y, labelHeight, areaHeight));

		GUILayout.Label("url: "+ sampleConfig.BaseURL + " " + Application.internetReachability);
        GUILayout.Label("webview url: " + sampleConfig.WebviewURL);
        GUILayout.Label("protocol: " + sampleConfig.Protocol + "   stage: " + sampleConfig.Stage);
        GUILayout.Label("ab url: " + AssetBundleManager.Instance.URL + " ver." + AssetBundleManager.Instance.MasterVersion);
        // Progress is shown as a truncated percentage, so 0.457 appears as 45.
        GUILayout.Label("ab progress: " + (int)(AssetBundleManager.Instance.Progress * 100));
		GUILayout.Label("");

        GUILayout.Label("user: " + auth.UserId + " " + auth.UserName);
        GUILayout.Label("password: " + auth.UserPassword);
        GUILayout.Label("transferId: " + auth.TransferId);
        GUILayout.Label("dataversion: " + auth.DataVersion);
        GUILayout.Label("token: " + auth.Token);
        GUILayout.Label("terminalId: " + auth.TerminalId);
        GUILayout.Label("sessionId: " + auth.SessionId);
        GUILayout.Label("roomId: " + roomId);
        GUILayout.Label("roomToken: " + roomToken);

        if (IsLogin())
        {
            GUILayout.Label("login: " + auth.LoginTime);
            GUILayout.Label("tutorial: " + auth.TutorialProgress);
            GUILayout.Label("policy: " + auth.UserPolicyVersion);
        }
        GUILayout.Label("");

        sampleUnit.OnGUILabel();
        samplePresent.OnGUILabel();
        sampleFriend.OnGUILabel();
        sampleShop.OnGUILabel();
        sampleDungeon.OnGUILabel();
        sampleGacha.OnGUILabel();
        sampleTutorial.OnGUILabel();
        sampleMultiplay.OnGUILabel();

        // サブメニュー用追加ラベル
        OnGUISubMenuLabel();

		GUILayout.EndArea();
    }

    /// <summary>
    /// Either window is centred. On a 1280x720 screen buttonHeight is 35.16, so the error window is
    /// 300 by 70.3 at (490, 324). Both branches use window id 0, and only one is drawn per pass.
    /// </summary>
    void OnGUIErrorMessage()
	{
		if(errorCode != NetworkError.NoError)
		{
			float w = buttonWidth;
			float h = buttonHeight*2;
			int x = (int)(( Screen.width - w ) / 2);
			int y = (int)(( Screen.height- h ) / 2);

			GUILayout.Window (0, new Rect (x, y, w, h), ErrorWindow, errorCode.ToString ());
		}
		else
		if(isBusy)
		{
			float w = buttonWidth;
			float h = buttonHeight;
			int x = (int)(( Screen.width - w ) / 2);
			int y = (int)(( Screen.height- h ) / 2);

			GUILayout.Window (0, new Rect (x, y, w, h), ConnectingWindow, "");
		}
	}

	/// <summary>
	/// OnGUI resets these sizes each pass. The height is Screen.height minus 20.
	/// </summary>
	private int areaWidth = 300;
	private int areaHeight = 0;

    /// <summary>
    /// Sub-menus call BeginSubMenu and then EndSubMenu. EndSubMenu adds the back button, closes
    /// this area and then draws the status panel, so the two calls must be paired for the layout
    /// areas to balance.
    /// </summary>
    public void BeginSubMenu()
    {
        GUILayout.BeginArea(new Rect(x, y, areaWidth, areaHeight));
    }
    public void EndSubMenu(Action OnGUISubMenuLabel)
    {
        OnGUISubMenu();
        GUILayout.EndArea();
        OnGUICommonLabel(OnGUISubMenuLabel);
    }
    void OnGUISubMenu()
	{
            SetSpace();
            SetTransitionButton("戻る", Menu.Top);
    }

    void SetTransitionButton(string name, Menu nextMenu)
    {
        SetButton(name, () => { menu = nextMenu; });
    }

    public void SetNwCmdButton(string name, NwCmdBase cmd)
    {
        SetButton(name, () => { StartNwCmd(cmd); });
    }

    /// <summary>
    /// IsEnableButton is checked first, so while busy or in error the button is not drawn at all.
    /// The space after it is still added, so the layout keeps its gaps.
    /// </summary>
    public void SetButton(string name, System.Action action)
    {
        if (IsEnableButton() && GUILayout.Button(name, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
        {
            action();
        }
        SetSpace();
    }

    public void SetSpace(float scale = 1.0f)
    {
        GUILayout.Space(spaceHeight * scale);
    }

    bool IsEnableButton()
	{
		return isBusy == false && errorCode == NetworkError.NoError;
	}

    private NwSampleConfig sampleConfig = null;

    /// <summary>
    /// Sizes are recomputed from the screen height before the menu is drawn. The overlay is drawn
    /// last, so it appears above the menus.
    /// </summary>
    void OnGUI()
    {
        this.areaWidth = (int)buttonWidth;
        this.areaHeight = (int)Screen.height - 20;
        buttonHeight = constButtonHeight * Screen.height / 512;
        spaceHeight = 15 * Screen.height / 512;

        switch (menu)
        {
            case Menu.Init: break;
            case Menu.Top: OnGUITop(); break;
            case Menu.LoginNewUser: OnGUILoginNewUser(); break;
            case Menu.Login: OnGUILogin(); break;
            case Menu.Dungeon: sampleDungeon.OnGUIDungeon(); break;
            case Menu.Friend: sampleFriend.OnGUIFriend(); break;
            case Menu.Gacha: sampleGacha.OnGUIGacha(); break;
            case Menu.Multiplay: sampleMultiplay.OnGUIMultiplay(); break;
            case Menu.MultiplayUnit: sampleMultiplay.OnGUIMultiplayUnit(); break;
            case Menu.Present: samplePresent.OnGUIPresent(); break;
            case Menu.Shop: sampleShop.OnGUIShop(); break;
            case Menu.Tutorial: sampleTutorial.OnGUITutorial(); break;
            case Menu.Unit: sampleUnit.OnGUIUnit(); break;
            case Menu.UnitDeck: sampleUnit.OnGUIUnitDeck(); break;
            case Menu.User: OnGUIUser(); break;

            default: break;
        }

        OnGUIErrorMessage();
    }

    private void ConnectingWindow(int windowID)
    {
        GUILayout.Label("connecting...");
    }

    private void ErrorWindow(int windowID)
    {
        GUILayout.Label("msg: " + errorMessage);
        GUILayout.Label("http: " + httpMessage);
        GUILayout.Label("apichk: " + apiCheckerMessage);
        // OK clears the error and all three messages, which closes this window and makes buttons
        // usable again.
        if (GUILayout.Button("OK"))
        {
            errorCode = NetworkError.NoError;
            errorMessage = string.Empty;
            httpMessage = string.Empty;
            apiCheckerMessage = string.Empty;
        }
    }

    void OnGUITransfer()
    {
        // inputField
        SetSpace();
        SetSpace();
        GUILayout.Label("引き継ぎコード入力");
        tmpTransferId = GUILayout.TextField(tmpTransferId, (int)buttonHeight);

        SetSpace();
        SetSpace();
        // The transfer button appears only when the typed code is exactly 16 characters long.
        if (tmpTransferId.Length == 16)
        {
            SetButton("引き継ぎ実行", () => StartAsTransferUser(tmpTransferId));
        }
    }

}
