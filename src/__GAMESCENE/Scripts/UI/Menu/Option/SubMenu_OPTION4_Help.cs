/*
 * Help category list. PreProcess reloads the categories from HelpMaster master data and builds one
 * button per category. Pressing a button hands that category to the content menu held in
 * m_NextSubMenu and switches to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMenu_OPTION4_Help : SubMenuBase
{
	private List<HelpMaster.Category> m_data;
	
	protected override void Awake( )
	{
		base.Awake();
		
		// 戻る設定
		SetPrevMenu( SubMenu_OPTION0_Menu.Instance.SubMenu );
	}
	
	// Use this for initialization
	protected override void Start( )
	{
	}
	
	public override void PreProcess()
	{
		base.PreProcess();

		m_data = DataLoader.GetMasterData<HelpMaster>().category;
		createList();
		
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._35_HELP);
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
		// The loop reads m_btns[i] right after each Add, which assumes m_btns is empty once
		// DereatBtns has run.
		DereatBtns();
		
		// ボタンの作成
		for(int i=0; i < m_data.Count; ++i)
		{
			m_btns.Add( NGUITools.AddChild( m_buttonGrid, m_stageButtonPrefab ) );
			
			HelpListItem a = m_btns[i].GetComponent<HelpListItem>();
			a.setData(i, m_data[i].m_name);
			a.setPushITemDel(cbPushItem);
		}
		
		ScrollBarReset();
	}
	
	private void cbPushItem( int idx )
	{
		var itemMaster = m_data[idx];
		
		LHDebug.Log("Push Help Item Name is " + itemMaster.m_name);
		
		// m_NextSubMenu must carry a SubMenu_OPTION4_HelpContent component. setData runs before
		// MenuChange, so the category is in place when the menu switches.
		SubMenu_OPTION4_HelpContent help = m_NextSubMenu.GetComponent<SubMenu_OPTION4_HelpContent>();
		
		help.setData(itemMaster);
		M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
	}
}
