/*
 * Shop top menu. Only one instance is kept in a static field. Each sub-menu prefab is loaded once
 * through IE_MenuLoad, and pressing a button switches MainMenu to the loaded object. PreProcess
 * starts every load that is still missing, sends the view event and resets the footer text.
 * PreProcess_Wait fetches gacha top data if it is missing before reporting that it is done. The
 * rare gacha and currency buttons fetch data first and change menus only from the network
 * callback. A sub-menu can also register itself through the SetButton methods, and the null checks
 * respect that.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ショップトップ（SubMenu_DECK0_Menu と同じ作り）
/// レアガチャ・フレンドガチャ・石購入・ユニット枠拡張・スタミナ回復の各メニューと、ガチャ演出・結果画面へ切り替える
/// </summary>
public class SubMenu_SHOP0_Menu : SubMenuBase
{
	[SerializeField] GameObject m_button_1_prefab;		// レアガチャ
	[SerializeField] GameObject m_button_2_prefab;		// フレンドガチャ
	[SerializeField] GameObject m_button_3_prefab;		// 石購入
	[SerializeField] GameObject m_button_4_prefab;		// ユニット枠拡張
	[SerializeField] GameObject m_button_5_prefab;		// スタミナ回復
	[SerializeField] GameObject m_GachaEffect_prefab;	// ガチャ演出
	[SerializeField] GameObject m_GachaResult_prefab;	// ガチャ結果

	/// <summary>
	/// Loaded instances. Each stays null until its load finishes or the sub-menu registers itself,
	/// and MenuChange receives whatever is stored at the moment the button is pressed.
	/// </summary>
	GameObject m_button_1;
	GameObject m_button_2;
	GameObject m_button_3;
	GameObject m_button_4;
	GameObject m_button_5;
	GameObject m_GachaEffect;
	GameObject m_GachaResult;

	/// <summary>
	/// Set by the first instance's Awake. A later instance logs an error and destroys its own
	/// object.
	/// </summary>
	static SubMenu_SHOP0_Menu m_Instance;
	public static SubMenu_SHOP0_Menu Instance{	get{ return m_Instance; }	}
	public SubMenu SubMenu{	get{ return gameObject.GetComponent<SubMenu>(); } }
	/// 石購入メニュー（読み込み済みなら）
	public GameObject PurchaseInstance{ get{ return m_button_3; } }

	protected override void Awake() {
		base.Awake();

		// シングルトン管理
		if( m_Instance == null ){
			m_Instance = this;
		} else {
			LHDebug.LogError( "SubMenu_SHOP0_Menu is Singleton" );
			Destroy( gameObject );
		}

		// フッターボタン
		SingletonMonoBehaviour<FooterCntrol>.Instance.SetClickShop( gameObject );
	}

	protected override void Start () {
		// 起動直後に石購入へ飛ぶことがあるので先に読み込む
		if( m_button_3_prefab != null && m_button_3 == null ){
			// The callback stores the loaded object. The null check prevents a second load when a
			// sub-menu has already registered itself.
			StartCoroutine( IE_MenuLoad( m_button_3_prefab, ( ret ) => { m_button_3 = ret; } ) );
		}
	}

	public override void PreProcess () {
		base.PreProcess ();
		if( m_button_1_prefab != null && m_button_1 == null ){ StartCoroutine( IE_MenuLoad( m_button_1_prefab, ( ret ) => { m_button_1 = ret; } ) ); }
		if( m_button_2_prefab != null && m_button_2 == null ){ StartCoroutine( IE_MenuLoad( m_button_2_prefab, ( ret ) => { m_button_2 = ret; } ) ); }
		if( m_button_3_prefab != null && m_button_3 == null ){ StartCoroutine( IE_MenuLoad( m_button_3_prefab, ( ret ) => { m_button_3 = ret; } ) ); }
		if( m_button_4_prefab != null && m_button_4 == null ){ StartCoroutine( IE_MenuLoad( m_button_4_prefab, ( ret ) => { m_button_4 = ret; } ) ); }
		if( m_button_5_prefab != null && m_button_5 == null ){ StartCoroutine( IE_MenuLoad( m_button_5_prefab, ( ret ) => { m_button_5 = ret; } ) ); }
		if( m_GachaEffect_prefab != null && m_GachaEffect == null ){ StartCoroutine( IE_MenuLoad( m_GachaEffect_prefab, ( ret ) => { m_GachaEffect = ret; } ) ); }
		if( m_GachaResult_prefab != null && m_GachaResult == null ){ StartCoroutine( IE_MenuLoad( m_GachaResult_prefab, ( ret ) => { m_GachaResult = ret; } ) ); }

		KpiSendWrapper.SendEvent( "VIEW_SHOP_HOME" );

		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset( FooterScroolText.TEXT_TAG._21_SHOP_TOP );
	}

	/// <summary>
	/// フッターを通らずに開いたとき（シーン読み込み直後）はガチャトップ情報をまだ取得していないので取得する
	/// </summary>
	public override IEnumerator PreProcess_Wait (System.Action endEvent) {
		// A null free text is taken to mean the gacha top data has not been fetched yet. The loop
		// yields until the network callback sets conectEnd, and only then is endEvent called.
		if( new GachaNetwork().GetGachaFreeText == null ){
			bool conectEnd = false;
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0f );
			new GachaNetwork().StartNwCmdGachaTop( ( NetworkManager.Result result ) => {
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				conectEnd = true;
			});
			while( !conectEnd ){ yield return null; }
		}
		if( endEvent != null ){ endEvent(); }
		yield return null;
	}

	public override void MenuInEnd() {
		base.MenuInEnd();
		// Only at the gacha-start tutorial step are the scroll view turned off and the first gacha
		// tutorial started.
		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == (int)NwCmdTutorialUpdate.PROGRES._11_GACHA_START ){
			ScrollView_OFF();
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial( MenuTutorialControl.TAG.GACHA_PLAY_1 );
		}
	}

	public override void InitButtons( int stageNo ){
	}

	//各メニューの登録（各メニューのAwakeから）
	public void SetButton_1( GameObject obj ){	m_button_1 = obj; }
	public void SetButton_2( GameObject obj ){	m_button_2 = obj; }
	public void SetButton_3( GameObject obj ){	m_button_3 = obj; }
	public void SetButton_4( GameObject obj ){	m_button_4 = obj; }
	public void SetButton_5( GameObject obj ){	m_button_5 = obj; }

	/// <summary>
	/// レアガチャ：ガチャ一覧を取得してから開く
	/// </summary>
	public void OnPushButton1_RareGacha()
	{
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0f );
		new GachaNetwork().StartNwCmdGachaList( ( NetworkManager.Result result ) => {
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
			// On an error the loading effect still ends, but the menu stays where it is.
			if( result.Error == NetworkError.NoError ){
				SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_button_1 );
			}
		});
	}

	public void OnPushButton2_FriendGacha()
	{
		SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_button_2 );
	}

	/// <summary>
	/// 石購入：販売アイテムを取得してから開く
	/// </summary>
	public void OnPushButton3_BuyMoney()
	{
		// The menu changes only when connectShopList calls this callback.
		SingletonMonoBehaviour<ShopManager>.Instance.connectShopList( () => {
			SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_button_3 );
		});
	}

	public void OnPushButton4_UnitExpansion()
	{
		SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_button_4 );
	}

	public void OnPushButton5_StaminaRecovery()
	{
		SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_button_5 );
	}

	/// <summary>
	/// ガチャ演出へ（戻るボタンは出さない）
	/// </summary>
	public void GotoGachaEffect()
	{
		SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_GachaEffect );
	}

	/// <summary>
	/// ガチャ結果へ（戻るボタンは出さない）
	/// </summary>
	public void GotoGachaResult()
	{
		SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_GachaResult );
	}
}
