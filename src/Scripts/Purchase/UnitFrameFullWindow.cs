/*
 * Tells the player the unit slots are full and offers expand, mix and sell buttons, each with an
 * optional callback set by the owner. Expand opens a UnitFrameExpansionWindow as a child. Mix and
 * sell either switch the deck menu in place when already in the MainMenu scene, or fade out and
 * load MainMenu into the matching menu. IsDestroy decides whether this window removes itself
 * afterwards.
 */
using UnityEngine;
using System.Collections;

public class UnitFrameFullWindow : MonoBehaviour {

	public delegate void PushBtnDel();
	private		PushBtnDel	m_cbPushExpansion;
	private		PushBtnDel	m_cbPushMix;
	private		PushBtnDel	m_cbPushSell;
	[SerializeField] GameObject m_blackBoard;
	[SerializeField] GameObject m_BG;
	[SerializeField] GameObject m_ExpansinWinPrefs;
	private UnitFrameExpansionWindow m_ExpansionWin;


	public UILabel m_Title;
	public UILabel m_MainText;
	public UILabel m_Description;

	public UILabel m_ExBtnLabel;
	public UILabel m_MixBtnLabel;
	public UILabel m_SellBtnLabel;

	private bool m_IsDestroy = true;
	public bool IsDestroy{
		set{ m_IsDestroy = value; }
		get{ return m_IsDestroy; }
	}

	public void showWindow( string main_text )
	{
		m_Title.text 	  = Localization.Get("Unit_FullWindow_Title");//ユニットの枠が一杯です
		m_MainText.text   = main_text;
		m_Description.text= Localization.Get("Unit_FullWindow_Description");//ユニットの枠を解放しないとクエストには行けません\nデッキ設定から変更が可能です
		m_ExBtnLabel.text = Localization.Get("Unit_FullWindow_ExBtnText");  //拡張
		m_MixBtnLabel.text= Localization.Get("Unit_FullWindow_MixBtnText"); //合成
		m_SellBtnLabel.text=Localization.Get("Unit_FullWindow_SellBtnText");//売却
	}

	public void windowDestroy()
	{
		NGUITools.Destroy( gameObject );
	}

	private void createExpansionWindow()
	{
		m_BG.SetActive (false);
		m_blackBoard.SetActive(false);

		GameObject obj = NGUITools.AddChild( gameObject ,m_ExpansinWinPrefs );
		m_ExpansionWin = obj.GetComponent<UnitFrameExpansionWindow>();
		// The cbPushExpansionEnd registration below lets the child's result or shop callback reach
		// this window's own expansion callback and close this window.
		m_ExpansionWin.showWindow();
		//この関数から抜けない限り拡張ウィンドウの処理はしてもらわないと困るので…
		m_ExpansionWin.setPushActBtnDel( new UnitFrameExpansionWindow.PushActionBtnDel(cbPushExpansionEnd) );
	}


	/**
	 * ユニット拡張が押下された時の挙動をデリゲートに登録
	 */
	public void setPushExpansionDel( PushBtnDel del )
	{
		m_cbPushExpansion = del;
	}

	
	/**
	 * ユニット合成が押下された時の挙動をデリゲートに登録
	 */
	public void setPushMixDel( PushBtnDel del )
	{
		m_cbPushMix = del;
	}


	/**
	 * ユニット売却が押下された時の挙動をデリゲートに登録
	 */
	public void setPushSell( PushBtnDel del )
	{
		m_cbPushSell = del;
	}


	/// <summary>
	/// Mix and sell use this to choose between an in-scene menu switch and a full scene load.
	/// </summary>
	private bool isSceneMainMenu()
	{
		return Application.loadedLevelName == "MainMenu";
	}



	//ボタン押下左から順に対応、
	//遷移する場合はカスタムアクションには値は入らない
	
	/**
	 * 拡張ボタン押下時の挙動
	 */
	public void cbPushExpansion()
	{
		createExpansionWindow();
	}

	/**
	 * 拡張ボタン押下相殺の挙動
	 */
	private void cbPushExpansionEnd()
	{
		if( m_cbPushExpansion != null ){
			m_cbPushExpansion();
		}

		if( m_IsDestroy )
		{
			// Destroying this window also removes the child expansion window, since that window
			// was added beneath it.
			windowDestroy();
		}
	}


	/**
	 * 合成ボタン押下時の挙動
	 */
	public void cbPushMix()
	{
		// The owner's callback runs first, then either the in-scene deck menu switch or the scene
		// change.
		if( m_cbPushMix != null ){
			m_cbPushMix();
		}

		if( isSceneMainMenu() )
		{
			//	破棄
			if( m_IsDestroy ){
				windowDestroy();
			}
			
			SingletonMonoBehaviour<FooterCntrol>.Instance.DeckInstance.OnPushButton2_Mix_1();
		}else{
			StartCoroutine( GotoFadeWait( MainMenu.MenuMode.UnitMix ) );
		}
	}

	/**
	 * ゲーム進行でシーン変更する場合のフェード処理
	 */
	public IEnumerator GotoFadeWait( MainMenu.MenuMode mode )
	{
		bool fade_end = false;
		SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut( 0.3f, () =>
		{	
			fade_end = true;
		});

		// Waits frame by frame for the 0.3-second fade-out, then destroys this window if flagged,
		// sets the next menu and loads MainMenu.
		while (!fade_end)
		{
			yield return null;
		}
		
		//	破棄
		if( m_IsDestroy ){
			windowDestroy();
		}
		
		MainMenu.NextMenu = mode;
		Application.LoadLevel("MainMenu");
		yield break;
	}


	/**
	 * 売却ボタン押下時の挙動
	 */
	public void cbPushSell()
	{
		if( m_cbPushSell != null ){
			m_cbPushSell();
		}

		// Same order as mix, with the sell menu as the target.
		if( isSceneMainMenu() )
		{
			//	破棄
			if( m_IsDestroy ){
				windowDestroy();
			}
			
			SingletonMonoBehaviour<FooterCntrol>.Instance.DeckInstance.OnPushButton5_Sell();

		}else{
			StartCoroutine( GotoFadeWait( MainMenu.MenuMode.UnitSell ) );
		}
	}

}
