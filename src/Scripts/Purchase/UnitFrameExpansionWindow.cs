/*
 * Offers to raise the player's unit slot limit in exchange for in-app currency. showWindow reads
 * the current limit and whether the player can pay, then fills the labels and the action button.
 * The button either sends the purchase request or, when the player cannot pay, leads to the shop.
 * A successful request replaces the window body with a result popup; its button calls the delegate
 * set by setPushActBtnDel and then closes or restores this window.
 */
using UnityEngine;
using System.Collections;

public class UnitFrameExpansionWindow : MonoBehaviour {
	
	public delegate void PushActionBtnDel();
	private		PushActionBtnDel	m_cbPushAction;

	private		const		int		UNIT_FRAME_EXPANSION_LIMIT		= 300;
	/// <summary>
	/// Price passed to IsWebMonneyReduce and shown in the money label.
	/// </summary>
	private		const		int		UNIT_FRAME_EXPANSION_USE_MONEY	= 5;
	/// <summary>
	/// Slots added per purchase; shown in the description and added by extensionFrame.
	/// </summary>
	private		const		int		UNIT_FRAME_EXPANSION_EXTEND_CNT	= 50;
	[SerializeField] GameObject m_BG;
	[SerializeField] GameObject m_ResultWindowPrefs;
	[SerializeField] GameObject m_blackBoard;
	[SerializeField] GameObject m_SpecifulParent;
	public UILabel m_Title;
	public UILabel m_Description;
	public UILabel m_Money;
	public UILabel m_NowMax;
	public UILabel m_Speciful;
	public UILabel m_Limit;

	public UIButton m_ActionBtn;

	public UILabel m_ActionBtnLabel;

	private ShopResultPopupWindow m_ResultWindow;

	private int	m_NowMaxFrame;


	private bool m_CanUseMoney;


	/// <summary>
	/// When true, closing the result popup destroys this whole window; when false, only the
	/// background comes back.
	/// </summary>
	private bool m_IsDestroy = true;
	public bool IsDestroy{
		set{ m_IsDestroy = value; }
		get{ return m_IsDestroy; }
	}

	public bool enableBlackBoard{
		set{ m_blackBoard.SetActive(value); }
	}


	public bool IsResultOpen{ get; private set; }

	public void setPushActBtnDel( PushActionBtnDel del )
	{
		m_cbPushAction = del;
	}

	public void showWindow()
	{
		m_NowMaxFrame = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitCntMax;//現在の枠数
		m_CanUseMoney = SingletonMonoBehaviour<CommonDataManager>.Instance.IsWebMonneyReduce( UNIT_FRAME_EXPANSION_USE_MONEY );

		m_Title.text 		= Localization.Get("Unit_Expansion_Title");											//ユニットの枠が300になると拡張ができません
		m_Description.text	= string.Format( Localization.Get("Unit_Expansion_Description"), UNIT_FRAME_EXPANSION_EXTEND_CNT );		//ユニットの枠を{0}追加します
		m_Money.text    	= string.Format( Localization.Get("Unit_Expansion_Money"), UNIT_FRAME_EXPANSION_USE_MONEY, SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney );	//利用金額{0}とキラストーンを使用し\nよろしいですか？\n（所有キラストーン　{1}）
		m_NowMax.text   	= string.Format( Localization.Get("Unit_Expansion_FrameMax"), m_NowMaxFrame );		//現在ユニット枠数　{0}

		setBtnText();
	}
	
	//ボタンスプライトの変更
	private void setBtnText()
	{
		//０以下以下限界数に乗ったと認識
		//-1番強いみたい・・？
		if( SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitExCntMax  > 0 || 
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitExCntMax == -1 ) 
		{
			// This branch runs when m_UnitExCntMax is above 0 or equals -1. A player who can pay
			// sees the expand label, the legal-notice link and the current limit; otherwise the
			// button reads as a buy button and the cannot-play label shows.
			string label = m_CanUseMoney ? "Unit_FullWindow_ExBtnText" : "Gacha_Rare_BtnText_Buy";
			m_ActionBtnLabel.text = Localization.Get( label );

			m_Speciful.text = Localization.Get( "Gacha_Rare_Speciful_Label" );
			m_Limit.text    = Localization.Get( "Gacha_Rare_CantPlay_Label" );

			m_SpecifulParent.gameObject.SetActive( m_CanUseMoney );
			m_NowMax.gameObject.SetActive( m_CanUseMoney );
			m_Limit.gameObject.SetActive( !m_CanUseMoney );
			m_ActionBtn.gameObject.SetActive( true );
		}
		else
		{
			// Any other m_UnitExCntMax, such as 0 or -2, hides the action button and shows only
			// the limit message.
			m_ActionBtn.gameObject.SetActive( false );
			m_Limit.gameObject.SetActive( true );
			m_Limit.text 		= Localization.Get("Unit_Expansion_Limit");
			m_SpecifulParent.SetActive( false );
		}
	}

	/**
	 * 拡張リザルトウィンドウの表示
	 */
	private void createResultWindow()
	{
		m_BG.SetActive (false);
		m_blackBoard.SetActive(false);

		GameObject obj = NGUITools.AddChild( gameObject ,m_ResultWindowPrefs );
		m_ResultWindow = obj.GetComponent<ShopResultPopupWindow>();
		m_ResultWindow.showWindow( Localization.Get("Unit_Expansion_Title"), string.Format( Localization.Get("Unit_Expansion_ResultText"), SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitCntMax ), string.Empty, true );
		m_ResultWindow.Depth = 1001;

		m_ResultWindow.setActBtnDel( new ShopResultPopupWindow.PushActBtnDel(pushResultActBtn) );

		// IsResultOpen stays true and the main menu stays locked until the result popup is closed.
		IsResultOpen = true;

		SingletonMonoBehaviour<MainMenu>.Instance.setMenuLock( true );
	}


	/**
	 * ウィンドウ削除
	 */
	public void windowDestroy()
	{
		IsResultOpen = false;
		NGUITools.Destroy( gameObject );
	}

	public void childPopupDestroy()
	{
		IsResultOpen = false;

		// Closes the result popup from outside without running the action delegate, re-enables the
		// menu's back action, and shows the background again only if a popup existed.
		SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = true;


		if( m_ResultWindow != null )
		{
			NGUITools.Destroy( m_ResultWindow.gameObject );
			m_BG.SetActive (true);
		}		
	}

	public void extensionFrame(){
		
		//	ショップで使う金額をユーザーデータに減らしておく
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitCntMax += UNIT_FRAME_EXPANSION_EXTEND_CNT;
		// Applies a purchase locally: for example, a limit of 100 and 20 currency become 150 and
		// 15.
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney -= UNIT_FRAME_EXPANSION_USE_MONEY;
	}



	private IEnumerator GotoFadeWait()
	{
		bool fade_end = false;
		SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut( 0.3f, () =>
		{
			fade_end = true;
		});

		// Polls once per frame until the 0.3-second fade-out reports done, then loads MainMenu
		// with Purchase as the next menu.
		while (!fade_end)
		{
			yield return null;
		}
		
		MainMenu.NextMenu = MainMenu.MenuMode.Purchase;
		
		Application.LoadLevel("MainMenu");
		yield break;
	}



	/**
	 * ActionBtn押下時の処理
	 */
	public void pushActionBtn()
	{
		if( m_CanUseMoney )
		{
			connectUnitExtension();
		}
		else
		{
			// Without enough currency: inside the MainMenu scene the shop list is fetched and the
			// purchase screen opened, then the action delegate runs; from any other scene the game
			// fades out and reloads MainMenu into the purchase menu.
			if( Application.loadedLevelName == "MainMenu" )
			{
				SingletonMonoBehaviour<ShopManager>.Instance.connectShopList( () =>
				{
					StartCoroutine( SingletonMonoBehaviour<ShopManager>.Instance.DirectTransShopPurchase(
						() =>
						{
							//	破棄
							if( m_cbPushAction != null ){	m_cbPushAction();	}
						}			
					) );
				});
			}
			else
			{
				StartCoroutine( GotoFadeWait() );
			}
		}		
	}


	/**
	 * ActionBtn押下時の処理
	 */
	public void pushResultActBtn()
	{
		// The owner's delegate runs before the unlock and any destroy, so this window still exists
		// when it is called.
		if( m_cbPushAction != null )
		{
			m_cbPushAction();
		}

		IsResultOpen = false;
		SingletonMonoBehaviour<MainMenu>.Instance.setMenuLock( false );

		if( m_IsDestroy )
		{
			windowDestroy();
		}
		else{
			m_BG.SetActive(true);
		}
	}


	//	「特定商取引法に基づく表記」のタップ時の処理
	public void pushSpeciful()
	{
		string cond_url = string.Empty;

		cond_url = Localization.Get("WebView_Specified_Android_URL");

		SingletonMonoBehaviour<WebViewManager>.Instance.openURL( SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + cond_url, "特定商取引法に基づく表記" );
	}





	/**
	 * ユニットの購入の為の通信処理
	 */
	void connectUnitExtension()
	{
		ShopNetwork connect = new ShopNetwork();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 1.0f );
		connect.StartNwCmdShopBuyunitstorage( delegate(NetworkManager.Result result) {
			
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(()=>{
				
				// On success the currency is set to the server's total instead of being reduced
				// locally, then the result popup opens; on error nothing further happens here.
				if( result.Error == NetworkError.NoError )
				{
					SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney = connect.GetMoneyInfo.getTotal;
					createResultWindow();
				}
				else
				{

				}
			});
		
		});
	}
}
