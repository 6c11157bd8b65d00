/*
 * Options top menu, kept as a single instance. Awake registers this object as the singleton and
 * destroys any later copy, then registers it as the footer's option target. PreProcess starts
 * loading each option submenu prefab and builds one list button per ItemMode entry, leaving out
 * Code and Invite when code input is inactive. It also sizes the scroll bar, sends a view event
 * and resets the footer text. A tapped item calls back into cbPushItem with its ItemMode index,
 * which opens a submenu, opens a web view or returns to the title scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CybeVex;

/// <summary>
/// オプションメニュー
/// </summary>
public class SubMenu_OPTION0_Menu : SubMenuBase 
{

    /// <summary>
    /// 各 メニュー項目番号一覧
    /// </summary>
    public enum ItemMode
    {
        Code,       // コード入力
        Invite,     // 招待
        Setting,    // 設定
        Help,       // ヘルプ
        Info,       // お知らせ
        Support,    // サポート
        TakeOver,   // データ引き継ぎ
        CopyRight,  // 権利表記
        Credit,     // クレジット
        Title,      // タイトルへ

        /// <summary>
        /// Max is the entry count and the loop bound in createList. An entry added before Max gets
        /// a button automatically, but it also needs a case in cbPushItem and an
        /// "Option_Top_ItemName_" localization key.
        /// </summary>
        Max
    }

	[SerializeField]
	private GameObject m_CodeInputPrefs;

	[SerializeField]
	private GameObject m_InvitePrefs;

	[SerializeField]
	private GameObject m_SettingPrefs;

	[SerializeField]
	private GameObject m_HelpPrefs;

	[SerializeField]
	private GameObject m_PlayerInfoPrefs;

	[SerializeField]
	private GameObject m_SupportPrefs;

	[SerializeField]
	private GameObject m_TakeOverPrefs;

	/// <summary>
	/// The menu loaded from this prefab is not kept here; it is handed to the support submenu
	/// through setInfomation.
	/// </summary>
	[SerializeField]
	private GameObject m_InfomationPrefs;


	/// <summary>
	/// コード入力メニュー
	/// </summary>
	GameObject m_CodeInput;

	/// <summary>
	/// 招待メニュー
	/// </summary>
	GameObject m_Invite;

	/// <summary>
	/// 設定メニュー
	/// </summary>
	GameObject m_Setting;

	/// <summary>
	/// ヘルプメニュー
	/// </summary>
	GameObject m_Help;

	/// <summary>
	/// お知らせメニュー
	/// </summary>
	GameObject m_PlayerInfo;

	/// <summary>
	/// サポートメニュー
	/// </summary>
	GameObject m_Support;

	/// <summary>
	/// データ引き継ぎメニュー
	/// </summary>
	GameObject m_TakeOver;

	[SerializeField]
	private BoxCollider m_ScrollBarCol;

	// メニュー Singleton
	private static SubMenu_OPTION0_Menu m_Instance = null;

	/// <summary>
	/// インスタンスを返します
	/// </summary>
	/// <value>Instance.</value>
	public static SubMenu_OPTION0_Menu Instance
	{
		// This is null until the first instance has run Awake.
		get { return m_Instance; }
	}

	/// <summary>
	/// Sについて返します
	/// </summary>
	public SubMenu SubMenu
	{
		get { return gameObject.GetComponent<SubMenu>() as SubMenu; }
	}

	protected override void Awake()
	{
		base.Awake();

		// シングルトン管理
		if (m_Instance == null)
		{
			// The first instance to wake wins; any later one is logged as an error and its
			// GameObject is destroyed.
			m_Instance = this;
		}
		else
		{
			LHDebug.LogError("SubMenu_OPTION0_Menu is Singleton");
			Destroy( gameObject );
		}

		// The footer's option click is pointed at this menu object.
		FooterCntrol.Instance.SetClickOption(gameObject);
	}

	protected override void Start()
	{
	}

	/// <summary>
	/// メニュー表示前の処理
	/// </summary>
	public override void PreProcess()
	{
		base.PreProcess();



		if (m_CodeInputPrefs != null)
		{
			StartCoroutine(IE_MenuLoad(m_CodeInputPrefs, new Action<GameObject>(ret =>
				{ m_CodeInput = ret; })));
		}

		if (m_InvitePrefs != null)
		{
			StartCoroutine(IE_MenuLoad(m_InvitePrefs, new Action<GameObject>(ret =>
				{ m_Invite = ret; })));
		}
		if (m_SettingPrefs != null)
		{
			StartCoroutine(IE_MenuLoad(m_SettingPrefs, new Action<GameObject>(ret =>
				{ m_Setting = ret; })));
		}
		if (m_HelpPrefs != null)
		{
			StartCoroutine(IE_MenuLoad(m_HelpPrefs, new Action<GameObject>(ret =>
				{ m_Help = ret; })));
		}
		if (m_PlayerInfoPrefs != null)
		{
			StartCoroutine(IE_MenuLoad(m_PlayerInfoPrefs, new Action<GameObject>(ret =>
				{ m_PlayerInfo = ret; })));
		}
		if (m_SupportPrefs != null)
		{
			StartCoroutine(IE_MenuLoad(m_SupportPrefs, new Action<GameObject>(ret =>
				{ m_Support = ret; })));
		}
		if (m_TakeOverPrefs != null)
		{
			StartCoroutine(IE_MenuLoad(m_TakeOverPrefs, new Action<GameObject>(ret =>
				{ m_TakeOver = ret; })));
		}

		if (m_InfomationPrefs != null)
		{
			// The callback reads m_Support, which another coroutine in this method fills in.
			StartCoroutine(IE_MenuLoad(m_InfomationPrefs, new Action<GameObject>(ret =>
				{ m_Support.GetComponent<SubMenu_OPTION5_Support>().setInfomation(ret); })));
		}


		// リスト生成
		createList();

		// スクロールバーのサイズをセット
		m_ScrollBarCol.size = new Vector3(60, 855, 0);

		// The view event is sent on every PreProcess, so each time the options home is shown.
		KpiSendWrapper.SendEvent("VIEW_OPTION_HOME");

		// フッタースクロールテキスト設定
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._31_OPTION_TOP);
	}

	public override void PostProcess()
	{
		base.PostProcess();
	}

	public override void InitButtons(int stageNo)
	{
	}

	/// <summary>
	/// リストを作成する
	/// </summary>
	private void createList()
	{
		// 再利用するのでパッキング
		// 消してできが良くないがアプリ開始時に設定をする以外で
		// 項目数が変わる予定は無いので問題なし
		DereatBtns();

		// count tracks the position in m_btns, which falls behind i when entries are skipped. For
		// example, with code input off, Setting (i = 2) is created when count is 0.
		OptionListItem item;

		int count = 0;
		for (int i = 0; i < (int)ItemMode.Max ; i++)
		{
            //・「招待」「コード入力」機能を、「オプション」配下から削除する
            if (!CommonDataManager.Instance.m_SystemData.m_CodeInputActive)
            {
                if (i == (int)ItemMode.Code)
                {
                    continue;
                }
                if (i == (int)ItemMode.Invite)
                {
                    continue;
                }
            }


			LHDebug.Log("Set Item Name:" + ((ItemMode)i).ToString());
			m_btns.Add(NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab));
			item = m_btns[count].GetComponent<OptionListItem>();
			// The raw enum index i is stored, not count, so cbPushItem maps it back to the right
			// ItemMode even when entries are skipped.
			item.setData(i, getItemName(i), OptionListItem.ListMode.Menu);
			item.setPushITemDel(cbPushItem);
			count++;
		}

		// スクロールバーの再設定
		ScrollBarReset();
	}

	/// <summary>
	/// 翻訳情報をリクエスト
	/// </summary>
	/// <param name="i"></param>
	/// <returns></returns>
	private string getItemName(int i)
	{
		// The key is built from the enum name. For example, i = 2 gives
		// "Option_Top_ItemName_Setting".
		string id = "Option_Top_ItemName_" + ((ItemMode)i).ToString();

		return Localization.Get( id );
	}

	/// <summary>
	/// タイトルへ
	/// </summary>
	private IEnumerator GotoTitle()
	{
		// The flag is set by the 0.3 second fade callback. The loop then blocks until the fade
		// ends, the BGM is stopped, and after a further 0.5 seconds the Title scene loads.
		bool fade_end = false;

		// フェードアウト開始
		MainMenu.Instance.FadeOut_Black(0.3f, new Action(() =>
			{
				fade_end = true;
			}));

		// フェードアウトが終わるまで別処理をブロック
		while (!fade_end)
		{
			yield return null;
		}

		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop( CybeVex.SoundPlayerType.Bgm );
		yield return new WaitForSeconds(0.5f);
		// ここで画面切り替え
		Application.LoadLevel("Title");

	}

	private void openWebView(string url,string title="")
	{
		SingletonMonoBehaviour<WebViewManager>.Instance.openURL(SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL+url,title);
	}

	/// <summary>
	/// メニュー押下通知
	/// </summary>
	/// <param name="modeID"></param>
	private void cbPushItem( int modeID )
	{
		// modeID is the index that createList passed to setData.
		ItemMode mode = (ItemMode)modeID;

		LHDebug.Log( "Push Item Mode is " + mode.ToString());

		switch (mode)
		{
			case ItemMode.Code:
				{
					// コード入力
					MainMenu.Instance.MenuChange(m_CodeInput);
					break;
				}
			case ItemMode.Invite:
				{
					// 招待
					MainMenu.Instance.MenuChange(m_Invite);
					break;
				}
			case ItemMode.Setting:
				{
					// 設定
					MainMenu.Instance.MenuChange(m_Setting);
					break;
				}
			case ItemMode.Help:
				{
					// ヘルプ
					MainMenu.Instance.MenuChange(m_Help);
					break;
				}
			case ItemMode.Info:
				{
					// お知らせ
					MainMenu.Instance.MenuChange(m_PlayerInfo);
					break;
				}
			case ItemMode.Support:
				{
					// サポート
					MainMenu.Instance.MenuChange(m_Support);
					break;
				}
			case ItemMode.TakeOver:
				{
					// データ引き継ぎ
					MainMenu.Instance.MenuChange(m_TakeOver);
					break;
				}
			case ItemMode.CopyRight:
				{
					// 権利表記
					openWebView(Localization.Get("WebView_REL_URL"),"権利表記");

					break;
				}
			case ItemMode.Credit:
				{
					// クレジット
					openWebView(Localization.Get("WebView_Credit_URL"),"クレジット");
					break;
				}
			// GotoTitle runs as a coroutine so that the fade and the delays can be awaited.
			case ItemMode.Title:
				{
					// 起動を分かりやすくする為にコルーチンの外に関数を出す
					StartCoroutine(GotoTitle());
					break;
				}
        }
	}

    /// <summary>
    /// FAQ遷移
    /// </summary>
    public void GotoFAQ()
    {
        // This depends on the support submenu having been loaded in PreProcess.
        m_Support.GetComponent<SubMenu_OPTION5_Support>().GotoFAQ();
    }
}
