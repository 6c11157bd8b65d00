/*
 * Device transfer menu with two entries, issue and input, built from ItemMode. PreProcess loads
 * each sub-menu prefab once through coroutines and rebuilds the list. Input switches straight to
 * its sub-menu. Issue first sends a transfer-creation request and opens its sub-menu only on an
 * error-free reply.
 */
using UnityEngine;

public class SubMenu_OPTION5_DeviceTakeOver : SubMenuBase
{
	/// <summary>
	/// Each value is the list index, the button ID and the key suffix, and Max is the button count.
	/// </summary>
	public enum ItemMode
	{
		Issue = 0,
		Input,
		
		Max,
	}
	
	// 各ItemModeから呼び出すSubMenu
	[SerializeField]
	private GameObject m_TakeOverIssuePrefs;
	private SubMenuBase m_TakeOverIssue;
	
	[SerializeField]
	private GameObject m_TakeOverInputPrefs;
	private SubMenuBase m_TakeOverInput;
	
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
		
		if (m_TakeOverIssue == null)
		{
			StartCoroutine(IE_MenuLoad(m_TakeOverIssuePrefs, (ret)=>{
				m_TakeOverIssue = ret.GetComponent<SubMenuBase>();
			}));
		}
		
		if (m_TakeOverInput == null)
		{
			StartCoroutine(IE_MenuLoad(m_TakeOverInputPrefs, (ret)=>{
				m_TakeOverInput = ret.GetComponent<SubMenuBase>();
			}));
		}
		
		createList();
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._40_TERMINAL_TAKEOVER_TOP);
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
			a.setData((int)ItemMode.Issue + i, getItemName(i), OptionListItem.ListMode.TakeOver);
			a.setPushITemDel(cbPushItem);
		}
		
		ScrollBarReset();
	}
	
	private string getItemName(int i)
	{
		// Example: i = 0 gives the key "Option_Support_TakeOver_Issue".
		string id = "Option_Support_TakeOver_" + ((ItemMode)i).ToString();
		return Localization.Get(id);
	}
	
	private void cbPushItem( int modeID )
	{
		ItemMode itemMode = (ItemMode)modeID;
		
		LHDebug.Log("Push Item Mode is "+itemMode.ToString());
		
		switch (itemMode)
		{
		case ItemMode.Issue:
			// Issue does not switch menus here; the switch happens inside the reply callback.
			connectTransferMake();
			break;
			
		case ItemMode.Input:
			m_NextSubMenu = m_TakeOverInput;
			M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
			break;
		}
	}
	
	#region 引き継ぎコード発行処理
	
	// 引き継ぎコード発行
	private void connectTransferMake()
	{
		// リクエストを送信する
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NwCmdMakeTransfer(), (NetworkManager.Result reuslt) =>
		{
			// The load effect ends on every reply. On an error, no menu change happens and nothing
			// is shown.
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			
			// 通信結果
			if (reuslt.Error == NetworkError.NoError)
			{
				// m_TakeOverIssue is read when the reply arrives, so its load must have finished
				// by then.
				m_NextSubMenu = m_TakeOverIssue;
				M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
			}
			else
			{
			}
		});
	}
	
	#endregion
}
