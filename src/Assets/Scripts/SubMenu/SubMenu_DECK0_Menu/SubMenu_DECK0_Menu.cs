/*
 * Top deck menu with eight buttons, each leading to a sub-menu built from a prefab. Mix and sale
 * menus load in Start and the rest in PreProcess; each IE_MenuLoad callback stores its instance,
 * and a guard skips menus already loaded. PreProcess_Wait refreshes the mix-event and momonga
 * attention badges, then sets every button's cover state and its unlock text. Pushing a button
 * opens its loaded sub-menu with this menu as the way back. Pushing a cover unlocks the button
 * through CommonDataManager, or for mix and evolution may start a tutorial instead.
 */
using UnityEngine;
using System.Collections;
using System;

public class SubMenu_DECK0_Menu : SubMenuBase {

	[SerializeField] GameObject m_button_DeckEdit_prefab;
	[SerializeField] GameObject m_button_UnitMix_prefab;
	[SerializeField] GameObject m_button_UnitEvol_prefab;
	[SerializeField] GameObject m_button_UnitList_prefab;
    [SerializeField] public GameObject m_button_UnitSale_prefab;
	[SerializeField] public GameObject m_button_Zukan_prefab;
	[SerializeField] public GameObject m_button_Momo1_prefab;
	[SerializeField] public GameObject m_button_Momo2_prefab;
	[SerializeField] SubMenu_DECK0_Btn m_button_DeckEdit_Btn;
	[SerializeField] SubMenu_DECK0_Btn m_button_UnitMix_Btn;
	[SerializeField] SubMenu_DECK0_Btn m_button_UnitEvol_Btn;
	[SerializeField] SubMenu_DECK0_Btn m_button_UnitList_Btn;
	[SerializeField] public SubMenu_DECK0_Btn m_button_UnitSale_Btn;
	[SerializeField] public SubMenu_DECK0_Btn m_button_Momo1_Btn;
	[SerializeField] public SubMenu_DECK0_Btn m_button_Momo2_Btn;
	[SerializeField] public SubMenu_DECK0_Btn m_button_Zukan_Btn;
	[SerializeField] public GameObject m_button_UnitMix_Attention;
	[SerializeField] public GameObject m_button_Momo2_Attention;

	/// <summary>
	/// These stay null until the matching IE_MenuLoad callback assigns the loaded menu.
	/// </summary>
	GameObject m_button_DeckEdit_Menu;
	GameObject m_button_UnitMix_Menu;
	GameObject m_button_UnitEvol_Menu;
	GameObject m_button_UnitList_Menu;
	GameObject m_button_UnitSale_Menu;
	GameObject m_button_Momo1_Menu;
	GameObject m_button_Momo2_Menu;
	GameObject m_button_Zukan_Menu;

	/// <summary>
	/// Registered by SetMenu_MixMenu; PostProcess calls its OnClickReset when set.
	/// </summary>
	private SubMenu_DECK2_UnitMix1_Menu m_SubMenu_DECK2_UnitMix1_Menu;

	public void SetMenu_MixMenu ( SubMenu_DECK2_UnitMix1_Menu _menu ) {
		m_SubMenu_DECK2_UnitMix1_Menu = _menu;
	}

	//----

	static SubMenu_DECK0_Menu m_Instance;
	/// <summary>
	/// Looks up the SubMenu component on every access.
	/// </summary>
	public SubMenu SubMenu{	get{ return gameObject.GetComponent<SubMenu>(); } }
	/// <summary>
	/// Returns the instance whose Awake ran most recently.
	/// </summary>
	public static SubMenu_DECK0_Menu Instance{	get{ return m_Instance; }	}
	public GameObject UnitMixInstance{ get{ return m_button_UnitMix_Menu; } }
	public GameObject UnitSellInstance{ get{ return m_button_UnitSale_Menu; } }

	/// <summary>
	/// Entries 0 to 7 follow the eight buttons, and BTN_END, 8, equals the count.
	/// </summary>
	public enum BtnList : int {
		_0_DECK_EDIT = 0,
		_1_UNIT_MIX = 1,
		_2_UNIT_EVOL = 2,
		_3_UNIT_LIST = 3,
		_4_UNITR_SALL = 4,
		_5_MOMONGA_1 = 5,
		_6_MOMONGA_2 = 6,
		_7_UNIT_ZUKAN = 7,
		BTN_END = 8,
	}

	protected override void Awake() {
		base.Awake();
		// Instance is set here and the footer's deck button is pointed at this object.
		m_Instance = this;
		// フッターボタン
		SingletonMonoBehaviour<FooterCntrol>.Instance.SetClickDeck( gameObject );
	}
	
	protected override void Start () {
		// Mix and sale load in Start, earlier than the others, and are exposed through
		// UnitMixInstance and UnitSellInstance.
		if( m_button_UnitMix_prefab != null && m_button_UnitMix_Menu == null ){
			StartCoroutine( IE_MenuLoad( m_button_UnitMix_prefab, ( ret ) => { m_button_UnitMix_Menu = ret; } )	);
		}
		if( m_button_UnitSale_prefab != null && m_button_UnitSale_Menu == null ){
			StartCoroutine( IE_MenuLoad( m_button_UnitSale_prefab, ( ret ) => { m_button_UnitSale_Menu = ret; } )	);
		}
	}

	public override void PreProcess () {
		base.PreProcess ();
		// Each guard loads a menu only if its prefab is assigned and no instance is stored yet.
		if( m_button_DeckEdit_prefab != null && m_button_DeckEdit_Menu == null ){ StartCoroutine( IE_MenuLoad( m_button_DeckEdit_prefab, ( ret ) => { m_button_DeckEdit_Menu = ret; } )	); }
		if( m_button_UnitEvol_prefab != null && m_button_UnitEvol_Menu == null ){ StartCoroutine( IE_MenuLoad( m_button_UnitEvol_prefab, ( ret ) => { m_button_UnitEvol_Menu = ret; } )	); }
		if( m_button_UnitList_prefab != null && m_button_UnitList_Menu == null ){ StartCoroutine( IE_MenuLoad( m_button_UnitList_prefab, ( ret ) => { m_button_UnitList_Menu = ret; } )	); }
		if( m_button_Zukan_prefab != null && m_button_Zukan_Menu == null ){ StartCoroutine( IE_MenuLoad( m_button_Zukan_prefab, ( ret ) => { m_button_Zukan_Menu = ret; } )	); }
		if( m_button_Momo1_prefab != null && m_button_Momo1_Menu == null ){ StartCoroutine( IE_MenuLoad( m_button_Momo1_prefab, ( ret ) => { m_button_Momo1_Menu = ret; } )	); }
		if( m_button_Momo2_prefab != null && m_button_Momo2_Menu == null ){ StartCoroutine( IE_MenuLoad( m_button_Momo2_prefab, ( ret ) => { m_button_Momo2_Menu = ret; } )	); }
	}

	public override IEnumerator PreProcess_Wait (System.Action endEvent) {
		// The asset info request runs on its own with an empty completion; nothing below waits for
		// it.
		StartCoroutine( StartNwCmdAssetinfo( () => { } ) );
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset( FooterScroolText.TEXT_TAG._08_PARTY_TOP );
		mix_event_Master.Param param = mix_event_Master.GetNowEvent();
		// Event ID 1 hides the mix attention badge; any other event shows it labelled with the
		// event name.
		if( param.m_id == 1 ){
			m_button_UnitMix_Attention.SetActive( false );
		} else {
			m_button_UnitMix_Attention.SetActive( true );
			m_button_UnitMix_Attention.GetComponentInChildren<UILabel>().text = param.m_EventName;
		}
		m_button_Momo2_Attention.SetActive( SingletonMonoBehaviour<CommonDataManager>.Instance.IsMomongaAttention );
		// CoverOpen runs with the _2 checks before CoverText with the _1 checks. So a button that
		// is both open and unlockable first has its effect stopped, then restarted with the open
		// text.
		m_button_DeckEdit_Btn.CoverOpen( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Edit_2() );
		m_button_UnitMix_Btn.CoverOpen( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Mix1_2() );
		m_button_UnitEvol_Btn.CoverOpen( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Mix2_2() );
		m_button_UnitList_Btn.CoverOpen( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_List_2() );
		m_button_UnitSale_Btn.CoverOpen( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Sall_2() );
		m_button_Momo1_Btn.CoverOpen( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Momo1_2() );
		m_button_Momo2_Btn.CoverOpen( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Momo2_2() );
		m_button_Zukan_Btn.CoverOpen( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Zukan_2() );
		m_button_DeckEdit_Btn.CoverText( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Edit_1() );
		m_button_UnitMix_Btn.CoverText( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Mix1_1() );
		m_button_UnitEvol_Btn.CoverText( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Mix2_1() );
		m_button_UnitList_Btn.CoverText( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_List_1() );
		m_button_UnitSale_Btn.CoverText( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Sall_1() );
		m_button_Momo1_Btn.CoverText( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Momo1_1() );
		m_button_Momo2_Btn.CoverText( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Momo2_1() );
		m_button_Zukan_Btn.CoverText( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Zukan_1() );
		ScrollView_ON();
		// endEvent is called before the only yield, so the caller continues in the same frame.
		if( endEvent != null ){ endEvent(); }
		yield return null;
	}

	public override void PostProcess () {
		base.PostProcess ();
		if( m_SubMenu_DECK2_UnitMix1_Menu != null ){
			m_SubMenu_DECK2_UnitMix1_Menu.OnClickReset();
		}
	}
 
	public override void MenuInEnd() {
		base.MenuInEnd();
		// Entering at progress 11 moves it to 12. Every entry at 12 then turns scrolling off and
		// starts the UNIT_CHANGE_1 tutorial.
		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 11 ){
			SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress = 12;
		}
		switch( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress ){
			case 12:
				ScrollView_OFF();
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial( "UNIT_CHANGE_1" );
				break;			
		}
	}	


	public override void InitButtons( int stageNo ){
	}

	/// <summary>
	/// Sets this sub-menu as the target's previous menu, then switches to it; the target must
	/// already be loaded.
	/// </summary>
	private void OnPushButton( GameObject _menu )
	{
		_menu.GetComponent<SubMenuBase>().SetPrevMenu( m_SubMenu );
		SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( _menu );
	}

	public void OnPushButton1_Deck()
	{
		OnPushButton( m_button_DeckEdit_Menu );
	}

	/// <summary>
	/// Mix_1 opens the unit mix menu and Mix_2 the evolution menu; the other handlers follow their
	/// button names.
	/// </summary>
	public void OnPushButton2_Mix_1()
	{
		OnPushButton( m_button_UnitMix_Menu );
	}

	public void OnPushButton3_Mix_2()
	{
		OnPushButton( m_button_UnitEvol_Menu );
	}


	public void OnPushButton4_List()
	{
		OnPushButton( m_button_UnitList_Menu );
	}
	public void OnPushButton5_Sell()
	{
		OnPushButton( m_button_UnitSale_Menu );
	}
	public void OnPushButton6_Zukan()
	{
		OnPushButton( m_button_Zukan_Menu );
	}
	public void OnPushButton7_Momon()
	{
		OnPushButton( m_button_Momo1_Menu );
	}
	public void OnPushButton8_Momon()
	{
		OnPushButton( m_button_Momo2_Menu );
	}


	/// <summary>
	/// Cover handlers act only when the _1 check reports the button unlockable. They hide the
	/// cover, then record the unlock in CommonDataManager.
	/// </summary>
	public void OnPushCaver1_Deck(){
		if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Edit_1() ){
			m_button_DeckEdit_Btn.CoverOpen( true );
			SingletonMonoBehaviour<CommonDataManager>.Instance.OpenBtn_Deck0Btn_Edit();
		}
	}
	public void OnPushCaver2_Mix_1(){
		if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Mix1_1() ){
			m_button_UnitMix_Btn.CoverOpen( true );
			// While the upgrade tutorial is due, scrolling is turned off and UNIT_MIX_1 starts
			// instead of recording the unlock here.
			if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsTutrialProgres_UpGrade() ){
				ScrollView_OFF();
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial( "UNIT_MIX_1" );
			} else {
				SingletonMonoBehaviour<CommonDataManager>.Instance.OpenBtn_Deck0Btn_Mix1();
			}
		}
	}
	public void OnPushCaver3_Mix_2(){
		if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Mix2_1() ){
			m_button_UnitEvol_Btn.CoverOpen( true );
			// The same pattern for evolution: if its tutorial is due, UNIT_EVOL_1 starts instead
			// of OpenBtn_Deck0Btn_Mix2.
			if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsTutrialProgres_Evolution() ){
				ScrollView_OFF();
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial( "UNIT_EVOL_1" );
			} else {
				SingletonMonoBehaviour<CommonDataManager>.Instance.OpenBtn_Deck0Btn_Mix2();
			}
		}
	}
	public void OnPushCaver4_List(){
		if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_List_1() ){
			m_button_UnitList_Btn.CoverOpen( true );
			SingletonMonoBehaviour<CommonDataManager>.Instance.OpenBtn_Deck0Btn_List();
		}
	}
	public void OnPushCaver5_Sell(){
		if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Sall_1() ){
			m_button_UnitSale_Btn.CoverOpen( true );
			SingletonMonoBehaviour<CommonDataManager>.Instance.OpenBtn_Deck0Btn_Sall();
		}
	}
	public void OnPushCaver6_Zukan(){
		if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Zukan_1() ){
			m_button_Zukan_Btn.CoverOpen( true );
			SingletonMonoBehaviour<CommonDataManager>.Instance.OpenBtn_Deck0Btn_Zukan();
		}
	}
	public void OnPushCaver7_Momon(){
		if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Momo1_1() ){
			m_button_Momo1_Btn.CoverOpen( true );
			SingletonMonoBehaviour<CommonDataManager>.Instance.OpenBtn_Deck0Btn_Momo1();
		}
	}
	public void OnPushCaver8_Momon(){
		if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsOpenBtn_Deck0Btn_Momo2_1() ){
			m_button_Momo2_Btn.CoverOpen( true );
			SingletonMonoBehaviour<CommonDataManager>.Instance.OpenBtn_Deck0Btn_Momo2();
		}
	}
}
