/*
 * Player-info menu with two entries, name change and history. PreProcess starts coroutines that
 * instantiate each sub-menu prefab once, then rebuilds the button list from ItemMode. Pressing a
 * button switches to the matching loaded sub-menu.
 */
using UnityEngine;

public class SubMenu_OPTION2_PlayerInfo : SubMenuBase
{
	
	/// <summary>
	/// Each value serves as the list index, the button ID and the localization key suffix. Max is
	/// the button count and must stay last.
	/// </summary>
	public enum ItemMode
	{
		NameChange = 0,
		History,
		
		Max,
	}
	
	// 各ItemModeから呼び出すSubMenu
	[SerializeField]
	private GameObject m_NameChangePrefs;
	private SubMenuBase m_NameChange;
	
	[SerializeField]
	private GameObject m_HistoryPrefs;
	private SubMenuBase m_History;
	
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
		
		// The null checks mean each prefab is loaded once, and later visits reuse the stored
		// component.
		if (m_NameChange == null)
		{
			StartCoroutine(IE_MenuLoad(m_NameChangePrefs, (ret)=>{
				m_NameChange = ret.GetComponent<SubMenuBase>();
			}));
		}
		
		if (m_History == null)
		{
			StartCoroutine(IE_MenuLoad(m_HistoryPrefs, (ret)=>{
				m_History = ret.GetComponent<SubMenuBase>();
			}));
		}
		
		createList();
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._36_PLAYER_INFO);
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
		for(int i=0; i< (int)ItemMode.Max; ++i)
		{
			m_btns.Add( NGUITools.AddChild( m_buttonGrid, m_stageButtonPrefab ) );
			OptionListItem a = m_btns[i].GetComponent<OptionListItem>();
			a.setData((int)ItemMode.NameChange + i, getItemName(i), OptionListItem.ListMode.PlayerInfo);
			a.setPushITemDel(cbPushItem);
		}
		
		ScrollBarReset();
	}
	
	private string getItemName(int i)
	{
		// Example: i = 1 casts to History, which gives the key "Option_PlayerInfo_History".
		string id = "Option_PlayerInfo_" + ((ItemMode)i).ToString();
		return Localization.Get(id);
	}
	
	private void cbPushItem( int modeID )
	{
		ItemMode itemMode = (ItemMode)modeID;
		
		LHDebug.Log("Push Item Mode is "+itemMode.ToString());
		
		// The target is whatever IE_MenuLoad stored, so the matching load must have finished
		// before the button is pressed.
		switch (itemMode)
		{
		case ItemMode.NameChange:
			m_NextSubMenu = m_NameChange;
			M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
			break;
			
		case ItemMode.History:
			m_NextSubMenu = m_History;
			M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
			break;
		}
	}
}
