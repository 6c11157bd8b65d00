/*
 * Support list under Options. Awake sets the option menu as the menu to go back to. PreProcess
 * rebuilds one button for each ItemMode entry before Max and resets the footer, and each button
 * reports its mode to cbPushItem. The inquiry entry switches to the screen registered through
 * setInfomation; the other entries open a web view at the configured base URL followed by a
 * localized path.
 */
using UnityEngine;

/// <summary>
/// オプション：サポート（Title_SubMenu_Support のメインメニュー版）
/// お問い合わせ画面と、FAQ・利用規約・プライバシーポリシーのWebページへの一覧
/// </summary>
public class SubMenu_OPTION5_Support : SubMenuBase
{
	/// <summary>
	/// 項目（OptionListItem のアイコンは ListMode.Support + 番号の順）
	/// </summary>
	public enum ItemMode
	{
		Infomation = 0,
		FAQ,
		Policy,
		Privacy,

		Max,
	}

	/// <summary>
	/// お問い合わせ画面（SubMenu_OPTION0_Menu が読み込んで渡す）
	/// </summary>
	private GameObject m_Infomation;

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

		createList();
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._39_SUPPORT_TOP);
	}

	public override void PostProcess()
	{
		base.PostProcess();
	}

	// 各ボタンの設定
	public override void InitButtons( int stageNo )
	{
	}

	/// <summary>
	/// お問い合わせ画面を登録する
	/// </summary>
	public void setInfomation(GameObject infomation)
	{
		m_Infomation = infomation;
		// The screen's SubMenuBase component is also set as the next sub-menu.
		m_NextSubMenu = infomation.GetComponent<SubMenuBase>();
	}

	/// <summary>
	/// FAQ を開く
	/// </summary>
	public void GotoFAQ()
	{
		openWebView( Localization.Get( "WebView_FAQ_URL" ), "よくある質問" );
	}

	private void createList()
	{
		// Old buttons are removed first, so calling PreProcess again does not add duplicate rows.
		DereatBtns();

		// ボタンの作成
		for(int i=0; i< (int)ItemMode.Max; ++i)
		{
			m_btns.Add( NGUITools.AddChild( m_buttonGrid, m_stageButtonPrefab ) );
			OptionListItem a = m_btns[i].GetComponent<OptionListItem>();
			// The mode passed is the loop index plus Infomation, which is 0, so button i reports
			// mode i. There are four modes before Max, so four rows are made.
			a.setData((int)ItemMode.Infomation + i, getItemName(i), OptionListItem.ListMode.Support);
			a.setPushITemDel(cbPushItem);
		}

		ScrollBarReset();
	}

	private string getItemName(int i)
	{
		// The key is built from the enum name; for example, index 1 gives Option_Support_Top_FAQ.
		string id = "Option_Support_Top_" + ((ItemMode)i).ToString();
		return Localization.Get(id);
	}

	private void openWebView( string url, string title )
	{
		// The localized path is added to the end of NetworkManager's WebviewURL base.
		SingletonMonoBehaviour<WebViewManager>.Instance.openURL( SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + url, title );
	}

	private void cbPushItem( int modeID )
	{
		ItemMode itemMode = (ItemMode)modeID;

		LHDebug.Log("Push Item Mode is "+itemMode.ToString());

		switch (itemMode)
		{
		case ItemMode.Infomation:
			M_MainMenu.MenuChange(m_Infomation);
			break;

		case ItemMode.FAQ:
			GotoFAQ();
			break;

		case ItemMode.Policy:
			openWebView( Localization.Get( "WebView_TCS_URL" ), "利用規約" );
			break;

		case ItemMode.Privacy:
			openWebView( Localization.Get( "WebView_Policy_Android_URL" ), "アプリ提供者プライバシーポリシー" );
			break;
		}
	}
}
