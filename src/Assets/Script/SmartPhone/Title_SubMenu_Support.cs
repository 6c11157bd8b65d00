/*
 * Runs the support submenu of the title screen. It shows a five-item list that opens web pages,
 * moves to the information screen or clears the asset cache, plus a transfer-ID input flow and
 * debug helpers that change the server-side tutorial progress. Awake registers the static
 * singleton and sets the title main menu as the previous menu. Start instantiates the information
 * screen as a sibling, builds the list and refreshes the scrollbars one frame later. List taps
 * come back through cbPushItem, and each network flow shows a loading effect between startConnect
 * and endConnect and reports through popups created on this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Title_SubMenu_Support : SubMenuBase
{
	/// <summary>
	/// Set by the first instance to wake. The information screen reads it in its own Awake to find
	/// its previous menu.
	/// </summary>
	static private Title_SubMenu_Support m_Instance = null;
	[SerializeField]
	private GameObject m_InfomationPrefs;
	/// <summary>
	/// Sibling instance of the information prefab, created in Start and used as the target of
	/// GotoInfomation. It stays null when no prefab is assigned, and the transition manager then
	/// ignores the request.
	/// </summary>
	private GameObject m_Infomation;
	[SerializeField]
	private GameObject m_EditWindowPrfs;
	private TitleTakeOverWindow m_EditWindow;
	[SerializeField]
	private GameObject m_ResultWindowPrefs;
	/// <summary>
	/// Holds only the most recent result popup, because each createResultWindow call replaces it.
	/// </summary>
	private ShopResultPopupWindow m_ResultWindow;
	private ShopResultPopupWindow m_ClearChaceWindow;
	[SerializeField]
	private GameObject m_TutrialList;

	/// <summary>
	/// The values double as list item IDs and indexes, and Max is the item count, 5.
	/// </summary>
	public enum ItemMode{
		New = 0,
		Infomation,
		Policy,
		Privacy,
		ClearCache,
		Max,
	}

	static public Title_SubMenu_Support Instance{
		get{ return m_Instance; }
	}

	/// <summary>
	/// Looked up on every access rather than cached.
	/// </summary>
	public SubMenu SubMenu{
		get{ return this.gameObject.GetComponent<SubMenu>();}
	}

	protected override void Awake(){
		base.Awake();

		// A second instance logs an error and destroys its own game object, so the first one stays
		// the singleton.
		if( m_Instance == null ){
			m_Instance = this;
		} else {
			LHDebug.LogError( "TitleMain is Singleton" );
			GameObject.Destroy( this.gameObject );
		}

		SetPrevMenu( TitleMain.Instance.SubMenu );
	}

	// Use this for initialization
	protected override void Start ()
	{
		if( m_InfomationPrefs != null ){
			// Parented to this menu's parent, so it sits beside the support menu and can be
			// swapped in by the transition manager. Instantiating it here runs its Awake after
			// m_Instance is already set.
			m_Infomation = NGUITools.AddChild( this.gameObject.transform.parent.gameObject, m_InfomationPrefs );
		}

		createList();

		// Refreshes the scrollbars again one frame after the list is built, in addition to the
		// ScrollBarReset call inside createList.
		this.StartCoroutine( WaitCreateList() );
	}

	// Update is called once per frame
	private void Update ()
	{
		// Escape closes an open web view first and returns to the previous menu only when no web
		// view is open.
		if( Input.GetKeyDown( KeyCode.Escape ) ){
			if( SingletonMonoBehaviour<WebViewManager>.Instance.IsOpen ){
				SingletonMonoBehaviour<WebViewManager>.Instance.forceClose();
				return;
			}
			BackToTitle();
		}
	}

	public override void PreProcess(){}

	public override void PostProcess(){}

	public override void  InitButtons( int stageNo ){}

	private IEnumerator WaitCreateList(){
		yield return null;
		m_scrollView.UpdateScrollbars();
	}

	//================================================================================
	//
	//================================================================================
	private void createList(){
		DereatBtns();

		// Creates one button per ItemMode below Max. Each item's ID is its index, which cbPushItem
		// casts back to ItemMode on a tap.
		for( int i = 0; i < (int)ItemMode.Max; i ++ ){
			m_btns.Add( NGUITools.AddChild( m_buttonGrid, m_stageButtonPrefab ) );
			OptionListItem listItem = m_btns[i].GetComponent<OptionListItem>();
			listItem.setData( (int)ItemMode.New+i, getItemName(i), OptionListItem.ListMode.TitleSupport );
			listItem.setPushITemDel( cbPushItem );
		}

		ScrollBarReset();
	}

	private string getItemName( int i ){
		string baseStr1;
		string baseStr2 = string.Empty;
		// Index 0 uses the top-menu key prefix and the rest use the support prefix, with the enum
		// name appended. So 0 gives "Option_Top_ItemName_New" and 2 gives
		// "Option_Support_Top_Policy".
		if( i > 0 ){
			baseStr1="Option_Support_Top_";
		} else {
			baseStr1="Option_Top_ItemName_";
		}
		baseStr2 = baseStr1 + (ItemMode)i;
		switch((ItemMode)i){
			// The clear-cache entry uses a fixed label instead of a localization key.
			case ItemMode.ClearCache:
				return "キャッシュを消す";
			default:
				return Localization.Get( baseStr2 );
		}
	}

	//================================================================================
	//ボタン系
	//================================================================================
	public void BackToTitle(){
		SubMenu nowMenu = this.gameObject.GetComponent<SubMenu>();
		SingletonMonoBehaviour<TitleTransitionManager>.Instance.changeMenu( nowMenu.m_prev_Menu.gameObject );
	}

	private void openWebView( string url, string title = "最新情報" )
	{
		// The localized value is a path appended to the base web view URL from the network
		// configuration.
		SingletonMonoBehaviour<WebViewManager>.Instance.openURL( SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL+url, title );
	}



	private string getPolicyURL()
	{
		string url = string.Empty;

		// Reads the same localized key on every platform.
		url = Localization.Get( "WebView_Policy_Android_URL" );
		return url;
	}


	private void cbPushItem( int modeID ){
		ItemMode mode = (ItemMode)modeID;
		LHDebug.Log( "Push Item Mode is "+mode );
		// Every mode below Max has a case. Any other ID does nothing.
		switch( mode ){
		case ItemMode.New:
			openWebView( Localization.Get( "WebView_NewInfo_URL" ), "最新情報" );
			break;
		case ItemMode.Infomation:
			GotoInfomation();
			break;
		case ItemMode.Policy:
			openWebView( Localization.Get( "WebView_TCS_URL" ), "利用規約" );
			break;
		case ItemMode.Privacy:
			openWebView( getPolicyURL(), "アプリ提供者プライバシーポリシー" );
			break;
		case ItemMode.ClearCache:
			createClearChaceWindow();
			break;
		}
	}

	/// <summary>
	/// フェードをしてからタイトルに飛ぶ
	/// </summary>
	private IEnumerator GotoFadeTitle()
	{
		bool fade_end = false;
		fade_end = false;
		// Loads the title scene only after the 0.5 second fade-out callback fires, so the scene
		// change happens behind the black overlay.
		SingletonMonoBehaviour<TitleTransitionManager>.Instance.FadeOut( 0.5f, () => { fade_end = true; } );
		while( fade_end == false )
			yield return 0;

		Application.LoadLevel( "Title" );
	}


	//================================================================================
	//お知らせ画面へ移動する
	//================================================================================
	private void GotoInfomation(){
		// If m_Infomation is null, the transition manager returns without changing menus.
		SingletonMonoBehaviour<TitleTransitionManager>.Instance.changeMenu( m_Infomation );
	}


	//================================================================================
	//名前の変更　ウィンドウの表示
	//================================================================================
	private void setEditWindow(){
		// Creates a fresh input window on each call and wires its confirm and text-change
		// callbacks. Input is limited to 16 characters with no validation.
		GameObject obj = NGUITools.AddChild( base.gameObject, m_EditWindowPrfs );
		m_EditWindow = obj.GetComponent<TitleTakeOverWindow>();
		m_EditWindow.KeybordType = UIInput.KeyboardType.Default;
		m_EditWindow.ValidateType = UIInput.Validation.None;
		m_EditWindow.CharaLimit = 16;
		m_EditWindow.Title = Localization.Get( "Option_Support_Input_WTitle" );
		m_EditWindow.MainText = Localization.Get( "Option_Support_Input_DescText" );
		m_EditWindow.SubText = string.Empty;
		m_EditWindow.BtnText = Localization.Get( "Option_Support_Input_FixBtnText" );
		m_EditWindow.CancellBtnText = Localization.Get( "Option_Support_TakeOver_Cancell" );
		m_EditWindow.setCallback( cbPushTransferFix );
		m_EditWindow.setValueChangeCallback( cbValueChanged );
	}

	//================================================================================
	//名前を引継ぎ確認ボタンを押した
	//================================================================================
	private void cbPushTransferFix( string id ){

		// An empty ID shows an error popup without contacting the server.
		if( string.IsNullOrEmpty( id ) ){
			createResultWindow( Localization.Get( "Option_NameChange_Result_Title" ), Localization.Get( "Option_NameChange_Result_Empty" ) );
		}else{
			connectTransfer( id );
		}
	}


	//================================================================================
	//設定結果ウィンドウを表示
	//================================================================================
	private void createResultWindow( string title, string text, ShopResultPopupWindow.PushActBtnDel del = null ){
		// Spawns a new popup under this menu each time. The del argument, possibly null, becomes
		// the action button callback.
		GameObject obj = NGUITools.AddChild( base.gameObject, m_ResultWindowPrefs );
		m_ResultWindow = obj.GetComponent<ShopResultPopupWindow>();
		m_ResultWindow.showWindow( title, text, string.Empty, true );
		m_ResultWindow.setActBtnDel( del );

	}

	//================================================================================
	//チャッシュクリアを実行するウィンドウを表示
	//================================================================================
	private void createClearChaceWindow()
	{
		GameObject obj = NGUITools.AddChild( base.gameObject, m_ResultWindowPrefs );
		m_ClearChaceWindow = obj.GetComponent<ShopResultPopupWindow>();
		const string desc = "キャッシュを削除しますか？\n"
		                    + "キャッシュを消すとデータを\n"
		                    + "再びダウンロードする必要があります";

		// The action button runs CleanCache and then reports completion in a new one-button popup.
		m_ClearChaceWindow.showTwoBtnWindow( "キャッシュクリア", desc, new ShopResultPopupWindow.PushActBtnDel (()=>{

			SingletonMonoBehaviour<AssetBundleManager>.Instance.CleanCache();
			createResultWindow("キャッシュクリア", "キャッシュをクリアしました。");
		}));
	}

	//================================================================================
	//IDのEdittextの制限
	//================================================================================
	private void cbValueChanged( string str ){
		// Writes the uppercased text back into the edit field, so lowercase letters typed into the
		// ID are converted as they are entered.
		m_EditWindow.EditText = str.ToUpper();
	}

	//================================================================================
	//サーバー接続
	//================================================================================
	private void connectTransfer( string id ){
		// The loading effect started here ends at the top of the callback, before any result
		// window is shown.
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0f );
		NwCmdUtil.StartTransfer( id, (NetworkManager.Result result) =>
		                         {
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

			// On success, the popup's button fades to the title scene. Suspended network commands
			// and resume data are cleared at once, before that button is pressed.
			if( result.Error == NetworkError.NoError ){
				string title =  Localization.Get( "Option_TOInput_Result_S_Title" );
				string text =  Localization.Get( "Option_TOInput_Result_S_Text" );
				createResultWindow( title, text, ()=>{ StartCoroutine( GotoFadeTitle() ); } );
				SingletonMonoBehaviour<NetworkManager>.Instance.ClearSuspendedNwCmd();
				ResumeDataManager.Clean();
			} else {	////引継ぎに失敗したら、IDが間違っている可能性が高い
				// Only an invalid transfer ID shows a failure popup. Any other error closes the
				// loading effect and shows nothing here.
				switch( result.Error ){
				case NetworkError.InvalidTransferId:
					createResultWindow( Localization.Get( "Option_TOInput_Result_F_Title" ), Localization.Get( "Option_TOInput_Result_F_Text1" )+Localization.Get( "Option_TOInput_Result_F_Text2" ) );
					break;
				}
			}
		});
	}

	/// <summary>
	/// チチュートリアルを開始
	/// </summary>
	private void Debug_SetTutrialStart(){
		// ログイン
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0f );
		// Logs in first, then asks for confirmation. The login result is not checked before the
		// popup appears.
		NwCmdUtil.StartLogin( (NetworkManager.Result result) =>
		                     {
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
			createResultWindow( "チュートリアルを", "始めからにします", ()=>
			                   {
				SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);

				// If the progress is below the opening-scenario step, this only closes the loading
				// effect. Otherwise it sets the progress back to that step and calls endConnect in
				// the request callback.
				if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress < (int)NwCmdTutorialUpdate.PROGRES._2_OPNING_SCENARIO_START ){
					// チュートリアル未完了=クリア報酬タイミング前
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
					return;
				}

				NwCmdTutorialUpdate cmd = new NwCmdTutorialUpdate( NwCmdTutorialUpdate.PROGRES._2_OPNING_SCENARIO_START );
                SingletonMonoBehaviour<NetworkManager>.Instance.Request( cmd, (NetworkManager.Result result2) =>
				                                                        {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				});

			});
		} );
	}


	/// <summary>
	/// チチュートリアルをおわり
	/// </summary>
	private void Debug_SetTutorialEnd(){
		// ログイン
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0f );
		NwCmdUtil.StartLogin( (NetworkManager.Result result) =>
		                     {
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
			createResultWindow( "チュートリアルを", "終わりにします", ()=>
			                   {
				SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);

				// Before the opening step, the partner pick 0 is sent first, and the progress is
				// set to _END only if that pick succeeds. endConnect runs only in the callback of
				// the final update request.
				if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress < (int)NwCmdTutorialUpdate.PROGRES._2_OPNING_SCENARIO_START ){
					// チュートリアル未完了・オープニングより前
					// → キャラ報酬後まで一処理で進める
					SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
					//キャラをもらう
					NwCmdTutorialSelect cmd = new NwCmdTutorialSelect(0);	//赤のパートナー
                    SingletonMonoBehaviour<NetworkManager>.Instance.Request( cmd, (NetworkManager.Result result2) =>
					                                                        {
						if (result2.Error == NetworkError.NoError ){
							//チュートリアルステータスを更新
							NwCmdTutorialUpdate cmd2 = new NwCmdTutorialUpdate( NwCmdTutorialUpdate.PROGRES._END );
                            SingletonMonoBehaviour<NetworkManager>.Instance.Request( cmd2, (NetworkManager.Result result3) =>
							                                                        {
								SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
							});
						}
					});
				} else {
					//チュートリアルステータスを更新
					NwCmdTutorialUpdate cmd2 = new NwCmdTutorialUpdate( NwCmdTutorialUpdate.PROGRES._END );
                    SingletonMonoBehaviour<NetworkManager>.Instance.Request( cmd2, (NetworkManager.Result result3) =>
                                                                            {
						SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
					});
				}
			});
		} );
	}

    /// <summary>
    /// チュートリアルを任意の終わり
    /// </summary>
    /// <param name="_tutrial"></param>
    public void Debug_SetTutrial( string _tutrial )
    {
        UnityEngine.Debug.Log( _tutrial );

        NwCmdTutorialUpdate.PROGRES progress = NwCmdTutorialUpdate.PROGRES._0_TITLE_POLICY;
        // The expected strings end with a comma. Any string that matches no case returns before
        // logging in.
        switch (_tutrial)
        {
            case "00_TITLE_POLICY,":
                progress = NwCmdTutorialUpdate.PROGRES._0_TITLE_POLICY;
                break;
            case "01_TITLE_NAME_INPUT,":
                progress = NwCmdTutorialUpdate.PROGRES._1_TITLE_NAME_INPUT;
                break;
            case "02_OPNING_SCENARIO_START,":
                progress = NwCmdTutorialUpdate.PROGRES._2_OPNING_SCENARIO_START;
                break;
            case "03_IN_BATTALE,":
                progress = NwCmdTutorialUpdate.PROGRES._3_IN_BATTALE;
                break;
            case "04_RESULT,":
                progress = NwCmdTutorialUpdate.PROGRES._4_RESULT;
                break;
            case "05_END_SCENARIO_START,":
                progress = NwCmdTutorialUpdate.PROGRES._5_END_SCENARIO_START;
                break;
            case "06_STAGE_STutorial ELECT_1,":
                progress = NwCmdTutorialUpdate.PROGRES._6_STAGE_SELECT_1;
                break;
            case "07_BATTLE_BOOST_SKILL_1,":
                progress = NwCmdTutorialUpdate.PROGRES._7_BATTLE_BOOST_SKILL_1;
                break;
            case "08_BATTLE_BOOST_SKILL_2,":
                progress = NwCmdTutorialUpdate.PROGRES._8_BATTLE_BOOST_SKILL_2;
                break;
            case "09_BATTLE_LVUP,":
                progress = NwCmdTutorialUpdate.PROGRES._9_BATTLE_LVUP;
                break;
            case "10_BATTLE_END,":
                progress = NwCmdTutorialUpdate.PROGRES._10_BATTLE_END;
                break;
            case "11_GACHA_START,":
                progress = NwCmdTutorialUpdate.PROGRES._11_GACHA_START;
                break;
            case "12_DECK_EDIT,":
                progress = NwCmdTutorialUpdate.PROGRES._12_DECK_EDIT;
                break;

            default:
                return;
        }

        UnityEngine.Debug.Log( "_progres : " + progress );

        // Skips the whole flow when the server-side progress already equals the target.
        if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == (int)progress)
        {
            // 変える必要なし
            return;
        }

        SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
        NwCmdUtil.StartLogin((NetworkManager.Result result) =>
        {
            SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
            // The popup text shows the enum name of the target progress.
            createResultWindow("チュートリアルを", progress + "まで進めます", () =>
            {
                SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);

                // Takes the same two paths as Debug_SetTutorialEnd, but the target is the chosen
                // progress captured by the lambdas.
                if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress < (int)NwCmdTutorialUpdate.PROGRES._2_OPNING_SCENARIO_START)
                {
                    // チュートリアル未完了・オープニングより前
                    // → キャラ報酬後まで一処理で進める
                    SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
                    //キャラをもらう
                    NwCmdTutorialSelect cmd = new NwCmdTutorialSelect(0);	//赤のパートナー
                    SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, (NetworkManager.Result result2) =>
                    {
                        if (result2.Error == NetworkError.NoError)
                        {
                            //チュートリアルステータスを更新
                            NwCmdTutorialUpdate cmd2 = new NwCmdTutorialUpdate(progress);
                            SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd2, (NetworkManager.Result result3) =>
                            {
                                SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
                            });
                        }
                    });
                }
                else
                {
                    //チュートリアルステータスを更新
                    NwCmdTutorialUpdate cmd2 = new NwCmdTutorialUpdate(progress);
                    SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd2, (NetworkManager.Result result3) =>
                    {
                        SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
                    });
                }

            });
        });
    }
}
