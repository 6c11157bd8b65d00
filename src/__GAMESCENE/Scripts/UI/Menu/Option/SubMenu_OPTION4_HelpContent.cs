/*
 * Help content list for one category. The category menu calls setData before switching here.
 * PreProcess then shows the category name and builds one button per content entry. A pressed entry
 * is passed, with the category title, to the detail menu.
 */
using UnityEngine;

public class SubMenu_OPTION4_HelpContent : SubMenuBase
{
	private HelpMaster.Category m_data;
	public UILabel m_CategoryTitle;
	
	
	protected override void Awake( )
	{
		base.Awake();
		
		// 戻る設定
		MenuLink<SubMenu_OPTION4_Help>();
	}
	
	// Use this for initialization
	protected override void Start( )
	{
	}
	
	public void setData(HelpMaster.Category data)
	{
		m_data = data;
	}

	public override void PreProcess()
	{
		base.PreProcess();
		
		// m_data must already be set by setData, or reading m_name fails.
		m_CategoryTitle.text = m_data.m_name;
		
		createList();
	}
	
	public override void PostProcess()
	{
		base.PostProcess();
	}
	
	// 各ボタンの設定
	public override void InitButtons( int stageNo )
	{
	}
	
	private void createList()
	{
		DereatBtns();
		
		// ボタンの作成
		for(int i=0; i < m_data.m_content.Count; ++i)
		{
			m_btns.Add( NGUITools.AddChild( m_buttonGrid, m_stageButtonPrefab ) );
			
			HelpListItem a = m_btns[i].GetComponent<HelpListItem>();
			a.setData(i, m_data.m_content[i].m_name);
			a.setPushITemDel(cbPushItem);
		}
		
		ScrollBarReset();
	}
	
	private void cbPushItem( int idx )
	{
		var itemMaster = m_data.m_content[idx];
		
		LHDebug.Log("Push Help Item Name is " + itemMaster.m_name);
		
		SubMenu_OPTION4_HelpDetail help = m_NextSubMenu.GetComponent<SubMenu_OPTION4_HelpDetail>();

		// The category title is taken from the label, so the detail menu shows the same text that
		// was displayed here.
		help.setData(m_CategoryTitle.text, itemMaster);
		M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
	}
}
