/*
 * Shows network error popups under the scene's UIRoot and handles the return to the title scene.
 * The common, update and NG-word popups share one window reference that blocks a second popup
 * while it is set; the maintenance popup has its own. setCommonWindow picks the message text from
 * the result, shows nothing when IsWindowNone is set, and reports the error as a KPI event.
 * cbTitleBack fades out and loads the title scene when IsTitleBack allows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class NwErrorManager : SingletonMonoBehaviour<NwErrorManager> {
	private const int ERROR_WINDOW_MENU_DEPTH = 3001;

	/// <summary>
	/// NwErrorCommonWindowを閉じるタイミングで呼ばれます
	/// </summary>
	public delegate void NwErrorCommonWindowEndDel();
	/// <summary>
	/// Set by setEndDel. cbCommonWindowEnd invokes it at most once per assignment and then clears
	/// it.
	/// </summary>
	NwErrorCommonWindowEndDel m_end_del;

	[SerializeField]
	private GameObject		m_CommonErrorWinPrefs	= null;
	private ShopResultPopupWindow	m_CommonErrorWin		= null;
	[SerializeField]
	private GameObject		m_MainteWinPrefs		= null;
	private MaintenanceWindow		m_MainteWin				= null;

	/// <summary>
	/// タイトルに戻る事ができるのか？
	/// </summary>
	public bool IsTitleBack { get; set; }

	/// <summary>
	/// 出現禁止するか
	/// </summary>
	public bool IsWindowNone { get; set; }


	#region システム

	void Awake()
	{
	}


	// Use this for initialization
	void Start () {
		IsTitleBack		= true;
		IsWindowNone	= false;
	}

	#endregion

	#region セッター
	public void setEndDel( NwErrorCommonWindowEndDel del )
	{
		m_end_del = del;
	}
	#endregion

	#region ウィンドウ表示

	// 汎用エラーウィンドウ
	void setCommonWindow( NetworkManager.Result result, bool use_error_code = false, ShopResultPopupWindow.PushActBtnDel del = null, string text_ = "" ) {
		if( m_CommonErrorWin != null ) {
			// 表示中
			return;
		}
        // Multiplayer state is cleared whenever an online in-game manager exists, before the
        // IsWindowNone check, so this also happens when no popup is shown.
        if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode() == false)
        {
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.MultiClear();
        }

		// 出現禁止であれば何もしない
		if( IsWindowNone ) {
			return;
		}

		string text		= result.ErrorMessage;
		NetworkError error	= result.Error;

		GameObject obj	= NGUITools.AddChild( this.findWindowParent(), m_CommonErrorWinPrefs );
		m_CommonErrorWin= obj.GetComponent<ShopResultPopupWindow>();
		// In the Game scene the depth is left alone and the layer is switched over one frame
		// instead. Elsewhere a fixed menu depth is used.
		if( IsInGame ) {
			StartCoroutine( WaitLayerUpdate() );
		}
		else {
			m_CommonErrorWin.Depth = ERROR_WINDOW_MENU_DEPTH;
		}
		// A server message always wins. Otherwise, with use_error_code, the caller's text_ is
		// used, or a localized format filled with the numeric error code. Without it, the key is
		// built from the enum name, e.g. NetworkError.Timeout gives NwError_Timeout.
		if( string.IsNullOrEmpty( text ) ) {
			if( use_error_code ) {

				// エラーコードを促すメッセージ
				if(string.IsNullOrEmpty(text_)){
					text = string.Format( Localization.Get( "NWError_An_Unforeseen" ), (int)error );
				}else{
					text = text_;
				}

			} else {
				// エラーコードを隠す
				string key = "NwError_"+error.ToString();
				LHDebug.Log("Get ErrorCode key:"+key);
				text = Localization.Get( key );
			}
		}

		string title = Localization.Get("NwError_Title");
		if(error == NetworkError.FollowCountMax){
			title = "フォロー上限";
		}

		m_CommonErrorWin.showWindow( title, text, string.Empty, true );
		m_CommonErrorWin.setActBtnDel( del );

		sendKpiNetworkError(result);
	}

	public void setExternalCommonWindow( NetworkManager.Result result, bool use_error_code=false, ShopResultPopupWindow.PushActBtnDel del = null )
	{
		setCommonWindow( result, use_error_code, del );
	}

	public void setCommonErrorWindow( string text, string title="", ShopResultPopupWindow.PushActBtnDel del = null ) {
		if( m_CommonErrorWin != null ) {
			// 表示中
			return;
		}

		GameObject obj	= NGUITools.AddChild( this.findWindowParent(), m_CommonErrorWinPrefs );
		m_CommonErrorWin= obj.GetComponent<ShopResultPopupWindow>();
		if( IsInGame ) {
			StartCoroutine( WaitLayerUpdate() );
		}
		else {
			m_CommonErrorWin.Depth = ERROR_WINDOW_MENU_DEPTH;			
		}
		if( string.IsNullOrEmpty( title ) ) {
			title = Localization.Get("NwError_Title");
		}
		m_CommonErrorWin.showWindow( title, text, string.Empty, true );
		m_CommonErrorWin.setActBtnDel( del );
	}

	public void setRetryWindow()
	{
		string text = string.Format( Localization.Get( "NwError_Retry" ), 20014 );

		// The action button accepts the retry on the NetworkManager. Its label is replaced after
		// the window is created.
		setCommonErrorWindow( text, string.Empty, ()=>{
			SingletonMonoBehaviour<NetworkManager>.Instance.RetryAccepted();
		});
		m_CommonErrorWin.m_ActBtnText.text = Localization.Get( "NwError_Retry_Btn" );
	}

	[ContextMenu("Debug")]
	public void DebugWindowOpen()
	{
		NetworkManager.Result result = new NetworkManager.Result( NetworkError.Timeout, string.Empty, string.Empty, string.Empty );
		cbErrorWindow( result );
	}

	bool IsInGame{
		get{
			return Application.loadedLevelName == "Game";
		}
	}

	/// <summary>
	/// Changes the popup's layer, waits one frame, then changes it again. It reads m_CommonErrorWin
	/// after the yield, so it acts on whichever window is referenced at that moment.
	/// </summary>
	IEnumerator WaitLayerUpdate()
	{
		m_CommonErrorWin.gameObject.layer = 5;
		yield return null;
		m_CommonErrorWin.gameObject.layer = 8;
	}

	// メンテナンスウィンドウ
	void setMainteWindow( string text ) {
		if( m_MainteWin != null ) {
			// 表示中
			return;
		}

		GameObject obj	= NGUITools.AddChild( this.findWindowParent(), m_MainteWinPrefs );
		m_MainteWin = obj.GetComponent<MaintenanceWindow>();
		m_MainteWin.show( text );
	}

	// アップデート通知ウィンドウ
	void setUpdateWindow( string text ) {
		if( m_CommonErrorWin != null ) {
			// 表示中
			return;
		}

		GameObject obj	= NGUITools.AddChild( this.findWindowParent(), m_CommonErrorWinPrefs );
		m_CommonErrorWin= obj.GetComponent<ShopResultPopupWindow>();
		// The second assignment replaces the first, so the Android text key is the one looked up.
		// The button opens the store URL taken from localization.
		string key = "Title_UpdateWindow_Text_iPhone";
		key = "Title_UpdateWindow_Text_Android";
		m_CommonErrorWin.showWindow(
			Localization.Get( "Title_UpdateWindow_Title" ),
			Localization.Get( key ),
			Localization.Get( "Title_UpdateWindow_BtnText" ),
			true
		);
		m_CommonErrorWin.setActBtnDel( ()=>{
			Application.OpenURL( Localization.Get( "GooglePlay_URL" ) );
		});


	}

	private void setNGWordWindow(string text , ShopResultPopupWindow.PushActBtnDel del = null ) {
		if( m_CommonErrorWin != null ) {
			// 表示中
			return;
		}

		GameObject obj	= NGUITools.AddChild( this.findWindowParent(), m_CommonErrorWinPrefs );
		m_CommonErrorWin= obj.GetComponent<ShopResultPopupWindow>();
		m_CommonErrorWin.showWindow( Localization.Get("Option_NameChange_Result_Title"), text, string.Empty, true );
		m_CommonErrorWin.setActBtnDel( del );
	}

	GameObject findWindowParent() {
		// Every popup is parented under the first UIRoot that FindObjectOfType returns.
		UIRoot UI = FindObjectOfType( typeof( UIRoot ) ) as UIRoot;
		return UI.gameObject;
	}

	#endregion


	#region CallBack

	/// <summary>
	/// Touch input is off during the 0.3-second fade and restored just before the title scene
	/// loads. The loop polls once per frame until the fade callback sets the flag.
	/// </summary>
	IEnumerator GotoTitle() {

		bool fade_end		= false;
		SingletonMonoBehaviour<UITouchManager>.Instance.isTouchEnabled	= false;
		SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut( 0.3f, () => {
			fade_end = true;
		});
		while( fade_end == false ) {
			yield return null;
		}
		SingletonMonoBehaviour<UITouchManager>.Instance.isTouchEnabled	= true;
		Application.LoadLevel( "Title" );
	}
	#endregion


	#region ボタン入力
	/// <summary>
	/// Does nothing when IsTitleBack is false. The BGM stop and the resume save happen only when an
	/// EffectController instance exists.
	/// </summary>
	public void cbTitleBack() {
		if( IsTitleBack ) {

			// BGMが奇麗にストップしないので
			if( SingletonMonoBehaviour<EffectController>.Instance != null ){
				SingletonMonoBehaviour<EffectController>.Instance.StopBGM();
				ResumeDataManager.Save( ResumeDataManager.SavePoint.NETWORK_ERROR );
			}

			StartCoroutine( GotoTitle() );
		}
	}

	private void cbCommonWindowEnd()
	{
		if( m_end_del != null )
		{
			m_end_del();
		}

		m_end_del = null;
	}

	#endregion

	/// <summary>
	/// Sends the error code, message and API checker message as a client popup KPI event, once for
	/// each common window shown.
	/// </summary>
	private void sendKpiNetworkError( NetworkManager.Result result )
	{
		KpiSendWrapper.SendEvent( new Kpi.ErrorClientPopup(
			result.Error,
			result.ErrorMessage,
			result.ApiCheckerMessage
			) );
	}
}
