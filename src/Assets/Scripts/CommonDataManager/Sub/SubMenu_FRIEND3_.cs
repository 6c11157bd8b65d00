/*
 * Friend search screen built on FriendListBase. PreProcess takes the friend list from
 * CommonDataManager and opens the ID search window. A successful search replaces the list contents
 * with the single result and builds one row. Scrolling to the end appends rows for entries not yet
 * shown, and pushRecommend builds the list and hides the search window if it is open.
 * m_nowListMaxCnt holds the number of rows already built, so appends start after them.
 */
using System;
using UnityEngine;

public class SubMenu_FRIEND3_ : FriendListBase
{
	// ソートボタン
	public GameObject m_SortBtn;
	// 表示リスト切り替えボタン
	public UIButton m_RecomeBtn;
	public UIButton m_SearchBtn;
	// 表示状態
	bool m_searchActive;

	public EditWindow m_editWindow;
	private bool m_showEditWindow;
	private int m_nowListMaxCnt;

	/// <summary>
	/// Set while updateList runs, so repeated scroll events at the end of the bar do not start
	/// another append.
	/// </summary>
	bool m_isListUpdate;

	// 初期化
	protected override void Awake()
	{
		base.Awake();
		SetPrevMenu(SubMenu_FRIEND0_Menu.Instance.SubMenu);
	}

	// 初期化
	protected override void Start()
	{
		base.Start();
	}

	// 前処理
	public override void PreProcess()
	{
		base.PreProcess();

		// Reset before switchTabBtns flips it, so the screen opens with m_searchActive true.
		m_searchActive = false;

		m_datas = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS;
		m_ListDatas = m_datas;

		switchTabBtns();

		// ID検索を開く
		createEditWindow();

		m_SortBtn.SetActive(false);

		m_showEditWindow = true;

		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._30_PLAYRE_SEARCH);
	}

	// 後処理
	public override void PostProcess()
	{
		base.PostProcess();

		if (m_showEditWindow)
		{
			m_showEditWindow = false;
		}
	}

	//ボタン作成
	public override void InitButtons(int stageNo) { }

	/// <summary>
	/// Removes existing rows and builds exactly one row, for the first entry of m_datas, so the
	/// list must not be empty.
	/// </summary>
	private void createList()
	{
		// ボタン削除
		DereatBtns();
		// 選択押していたボタンのIDを初期化
		m_sel_idx = 0;

		// ボタン作成
		for (int i = 0; 1 > i; i++)
		{
			m_btns.Add(NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab));
			FriendColumn btn = m_btns[i].GetComponent<FriendColumn>();
			// フレンド情報セット
			btn.setFriendStatus(this, i, m_datas[i], FriendColumn.ColumnType.FOLLOW_LIST);
			// フォローアクションボタン押下時処理セット
			btn.setBtnPushDel(pushFolloActBtn);
		}

		// リストの最大化数を保存
		m_nowListMaxCnt = m_btns.Count;

		changeADVIconDrawState();
		ScrollBarReset();
	}

	/// <summary>
	/// Adds a row for each entry from index m_nowListMaxCnt on. With one row built and five
	/// entries, rows for indexes 1 to 4 are added and the count becomes 5.
	/// </summary>
	private void updateList()
	{
		// ボタン作成
		for (int i = 0; m_datas.Count > i + m_nowListMaxCnt; i++)
		{
			m_btns.Add(NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab));
			FriendColumn btn = m_btns[i + m_nowListMaxCnt].GetComponent<FriendColumn>();
			// フレンド情報セット
			btn.setFriendStatus(this, i + m_nowListMaxCnt, m_datas[i + m_nowListMaxCnt], FriendColumn.ColumnType.FOLLOW_LIST);
			// フォローアクションボタン押下時処理セット
			btn.setBtnPushDel(pushFolloActBtn);
		}

		// リストの最大化数を保存
		m_nowListMaxCnt = m_btns.Count;

		changeADVIconDrawState();

		m_buttonGrid.GetComponent<UIGrid>().Reposition();
		m_scrollView.UpdateScrollbars();
		m_isListUpdate = false;
	}

	// リストの強制アップデート
	protected override void forceListUpdate()
	{
		updateList();
	}

	public override void scrollValueChanged()
	{
		if (m_scrollBar.value >= FriendListBase.SCROLL_MAX_VALUE)
		{
			if (!m_isListUpdate)
			{
				LHDebug.Log("Change Value : " + m_scrollBar.value.ToString());
				m_isListUpdate = true;
				updateList();
			}
		}
	}

	// フォローボタンアクションボタンを押した場合
	private void pushFolloActBtn(int idx, string str)
	{
		// Row callback: remembers the pressed row and toggles its follow state; str is not read.
		FriendColumn btn = m_btns[idx].GetComponent<FriendColumn>();
		m_sel_idx = idx;
		btn.toggleFollow();
	}

	// ID検索押下
	public void pushSearchBtn()
	{
		// Ignored while the search window is already shown.
		if (m_showEditWindow)
		{
			return;
		}

		DereatBtns();
		createEditWindow();

		m_SortBtn.SetActive(false);

		m_showEditWindow = true;
	}

	private void createEditWindow()
	{
		DereatBtns();
		m_editWindow.gameObject.SetActive(true);
		m_editWindow.Title = Localization.Get("Friend_Search_ID");
		m_editWindow.MainText = Localization.Get("Friend_Search_Edit_MText");
		m_editWindow.SubText = string.Format(Localization.Get("Friend_Search_Edit_SText"), NetworkManager.Instance.DisplayUserId);
		m_editWindow.BtnText = Localization.Get("Friend_Search_Edit_Btn");
		m_editWindow.KeybordType = UIInput.KeyboardType.NumberPad;
		m_editWindow.BlackBoardEnable = false;
		m_editWindow.IsDestroy = false;
		// Empty input shows the name-change empty-input error instead of searching.
		m_editWindow.setCallback((str) =>
		{
			if (!string.IsNullOrEmpty(str))
			{
				// 入力文字検索
				connectSearch(str);
			}
			else
			{
				// 何も入力されていない場合は何もしない
				NwErrorManager.Instance.setCommonErrorWindow(Localization.Get("Option_NameChange_Result_Empty"),
														Localization.Get("Option_NameChange_Result_Title"));
			}
		});
	}

	/// <summary>
	/// The loading effect stays up until the reply arrives.
	/// </summary>
	private void connectSearch(string userId)
	{
		// ローディング表示
		LoadEffectManager.Instance.startConnect();
		FriendNetwork connect = new FriendNetwork();
		connect.StartNwCmdFriendSearch(userId, (result) =>
		{
			LoadEffectManager.Instance.endConnect();
			if (result.Error == NetworkError.NoError)
			{
				// 検索結果リストクリア
				m_datas.Clear();
				// リストに1件追加
				m_datas.Add(connect.GetSearchFriendInfo);
				// 1件のみのリスト作成
				createList();
			}
			else
			{
				// Only these three errors open the search error window here.
				switch (result.Error)
				{
					case NetworkError.NotExistUserSearch:	// 入力顔ユーザが存在しない
					case NetworkError.OneSelfSearch:		// 自分自身を入力している
					case NetworkError.InvalidInputCharacter:// 無効な文字列
						createErrorWindow(result.Error, userId);
						break;
				}
			}
		});
	}

	//エラー時の表示を共通エラー処理に集約
	private void createErrorWindow(NetworkError error, string userId)
	{
		// The message key is NwError_ plus the enum name, formatted with the entered ID.
		string ErrorKey = "NwError_" + error.ToString();
		string NwErrStr =  string.Format(Localization.Get(ErrorKey),userId);
		NwErrorManager.Instance.setCommonErrorWindow(NwErrStr,
													Localization.Get("Friend_Search_Err_Title"));
	}

	// おすすめユーザー押下時
	public void pushRecommend()
	{
        //リスト作成
        createList();

		// ID検索を閉じる
		if (m_showEditWindow)
		{
			m_editWindow.gameObject.SetActive(false);
			m_showEditWindow = false;
		}

		switchTabBtns();
	}

	// 表示状態変更
	private void switchTabBtns()
	{
		// Flips rather than sets, so the tab state depends on how many times this has run: true
		// enables search and disables recommend.
		m_searchActive = !m_searchActive;		// 表示状態を逆に
		m_SearchBtn.isEnabled = m_searchActive;	// ボタンの状態もそれにあわせて
		m_RecomeBtn.isEnabled = !m_searchActive;
	}
}
