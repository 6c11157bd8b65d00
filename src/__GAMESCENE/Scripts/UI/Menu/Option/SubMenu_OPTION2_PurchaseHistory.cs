/*
 * Read-only screen showing the two stone counts held in user data, reached from the player info
 * menu. PreProcess refreshes the labels on every visit.
 */
using UnityEngine;

public class SubMenu_OPTION2_PurchaseHistory : SubMenuBase
{
	
	public UILabel m_PurchaseStoneLabel;
	public UILabel m_PurchaseStoneCount;
	
	public UILabel m_FreeStoneLabel;
	public UILabel m_FreeStoneCount;
	
	protected override void Awake( )
	{
		base.Awake();
		
		MenuLink<SubMenu_OPTION2_PlayerInfo>();
	}
	
	// Use this for initialization
	protected override void Start( )
	{
		base.Start();
	}
	
	public override void PreProcess()
	{
		base.PreProcess();
		
		setWindow();
		
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._38_PURCHASE_SITUATION);
	}
	
	public override void PostProcess()
	{
		base.PostProcess();
	}
	
	// 各ボタンの設定
	public override void InitButtons( int stageNo )
	{
	}
	
	public void setWindow()
	{
		m_PurchaseStoneLabel.text = Localization.Get( "Option_History_Purchase_Stone" );
		// The localized count text is used as a format string. The same template fills
		// m_WebMonneyToll here and m_WebMonneyFree below.
		m_PurchaseStoneCount.text = string.Format(Localization.Get("Option_History_Stone_Count" ), 
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyToll );
		
		m_FreeStoneLabel.text = Localization.Get( "Option_History_Free_Stone" );
		m_FreeStoneCount.text = string.Format(Localization.Get("Option_History_Stone_Count" ), 
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyFree );
	}
}
