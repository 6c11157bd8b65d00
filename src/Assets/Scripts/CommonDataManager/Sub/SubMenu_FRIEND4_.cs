/*
 * Friend invite screen. PreProcess reads FriendNetwork's top info and shows the player's trimmed
 * user ID, the invite success count capped at INVITE_COUNT_MAX, and either the code input or the
 * already-used seal. pushFix sends the typed code as a reward input request. On success the invite
 * is marked used when the result popup's action delegate runs; known failures show a failure
 * popup, and each path sends a KPI event. The share buttons build a message from master text and
 * open it through an external link scheme.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SubMenu_FRIEND4_ : SubMenuBase
{
	private const int INVITE_COUNT_MAX = 20;

	public EditWindow m_editWindow;
	[SerializeField] GameObject m_InputParent;	// 招待コード入力欄全体
	[SerializeField] GameObject m_SealParent;	// 招待コード入力済み状態
	[SerializeField] UIInput m_Input;			// 招待コード入力欄
	[SerializeField] UILabel m_InputLabel;		// 招待コード入力欄ラベル
	[SerializeField] UILabel m_PlayerCode;		// プレイヤーコード
	[SerializeField] UILabel m_InviteCount;		// 招待成功数
	[SerializeField] GameObject m_ResultWindowPrefs;
	/// <summary>
	/// Appended after every master text line when share messages are built.
	/// </summary>
	private string RETURN_CODE = "\n";

	private ShopResultPopupWindow m_ResultWindow;

	/// <summary>
	/// Flipped on each submit of the edit window, so its popup alternates between the success and
	/// failure texts.
	/// </summary>
	private bool test_window_flg = false;

	// 初期化
	protected override void Awake()
	{
		base.Awake();
		SetPrevMenu(SubMenu_OPTION0_Menu.Instance.SubMenu);
	}

	// 初期化
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Clears the input and its label whenever the screen is disabled.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();
		if (m_Input != null)
		{
			m_Input.RemoveFocus();
		}

		m_InputLabel.text = m_Input.value = string.Empty;
	}

	// 前処理
	public override void PreProcess()
	{
		base.PreProcess();
		setInviteStatus();
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._33_FRIEND_INVITES);
	}

	// 後処理
	public override void PostProcess()
	{
		base.PostProcess();
	}

	//ボタン作成
	public override void InitButtons(int stageNo) { }

	/// <summary>
	/// 招待情報設定
	/// </summary>
	private void setInviteStatus()
	{
		FriendNetwork friendNetwork = new FriendNetwork();
		// Displayed as the count out of 20, so 25 successful invites show as 20.
		int InviteCount = Mathf.Min(friendNetwork.GetFriendTopInfo.inviteCount, INVITE_COUNT_MAX);

		m_PlayerCode.text = validateUserID();
		m_InviteCount.text = string.Format(Localization.Get("Friend_Invite_Success_Count"), InviteCount, INVITE_COUNT_MAX);
		m_Input.keyboardType = UIInput.KeyboardType.NumberPad;
		switchInputFlame(friendNetwork.GetFriendTopInfo.isUsedInvite);
	}

	// 入力フレームの切り替え
	private void switchInputFlame(bool flg)
	{
		// True shows the seal and hides the input area; false does the reverse.
		m_InputParent.SetActive(!flg);
		m_SealParent.SetActive(flg);
	}

	// 入力ウィンドウを作成
	public void setEditWindow()
	{
		m_editWindow.Title = Localization.Get("Friend_Invite");
		m_editWindow.MainText = Localization.Get("Friend_Invite_Edit_MText");
		m_editWindow.SubText = string.Format(Localization.Get("Friend_Invite_Edit_SText"), "123456789");
		m_editWindow.BtnText = Localization.Get("Friend_Invite_Edit_Btn");
		m_editWindow.KeybordType = UIInput.KeyboardType.NumberPad;
		m_editWindow.BlackBoardEnable = false;
		m_editWindow.IsDestroy = false;
		m_editWindow.setCallback((str) =>
		{
			string LocalTermID = test_window_flg ? "Friend_Invite_Dialog_SText" : "Friend_Invite_Dialog_FText";
			createResultWindow(Localization.Get("Friend_Invite"),
			string.Format(Localization.Get(LocalTermID), str));
			test_window_flg = !test_window_flg;
		});
	}

	// 処理結果用ウィンドウを作成
	private void createResultWindow(string title, string text, ShopResultPopupWindow.PushActBtnDel del = null)
	{
		// Adds a new popup from the prefab on each call, and m_ResultWindow keeps only the latest
		// one; del is handed to the popup through setActBtnDel.
		GameObject resultWindowPrefs = NGUITools.AddChild(base.gameObject, m_ResultWindowPrefs);
		m_ResultWindow = resultWindowPrefs.GetComponent<ShopResultPopupWindow>();
		m_ResultWindow.showWindow(title, text, string.Empty, true);
		m_ResultWindow.setActBtnDel(del);
	}

	/// <summary>
	/// ユーザIDを成型
	/// </summary>
	private string validateUserID()
	{
		// Drops the first three characters of the display user ID; a null or empty ID is returned
		// as it is.
		string userId = NetworkManager.Instance.DisplayUserId;

		if (!string.IsNullOrEmpty(userId))
		{
			userId = userId.Remove(0, 3);
		}

		return userId;
	}

	// 招待コード送信押下
	public void cbSubmit(){}
	// 表示中の値が変更されたタイミングおよびフォーカスを失ったタイミング
	public void cbValueChanged(){}

	// 詳細ボタン
	public void pushDetail()
	{
		WebViewManager.Instance.openURL(
			NetworkManager.Instance.Config.WebviewURL + Localization.Get("WebView_Invite_URL")
			, "最新情報");
	}

	// 確定ボタン押下
	public void pushFix()
	{
		// Reads the label, not m_Input.value; an empty label shows the empty-input popup.
		if (!string.IsNullOrEmpty(m_InputLabel.text))
		{
			connectInputInvite(m_InputLabel.text);
		}
		else
		{
			// リストに何も入っていない場合は、何もしない
			createResultWindow(Localization.Get("Option_NameChange_Result_Title"),
								Localization.Get("Option_NameChange_Result_Empty"));
		}
	}

	// LINEで送信を押下
	public void pushLineBtn()
	{
		// Each master text line is followed by a newline. Then {0} becomes the trimmed user ID and
		// {1} the store link text, and the whole message is escaped before it is opened.
		InfomationTextMaster.Category temp = DataLoader.GetMasterData<InfomationTextMaster>().category[(int)InfomationTextMaster.eCategory.SHARE_LINE];
		string str = string.Empty;
		for (int i = 0; i < temp.m_text.Count; i++)
		{
			str += temp.m_text[i] + RETURN_CODE;
		}

		str = string.Format(str, validateUserID(), getStoreURL());
		Application.OpenURL("http://line.naver.jp/R/msg/text/?" + Uri.EscapeDataString(str));
	}

	// Twitterで送信を押下
	public void pushTwitterBtn()
	{
		// Builds the message the same way as pushLineBtn, from the Twitter category.
		InfomationTextMaster.Category temp = DataLoader.GetMasterData<InfomationTextMaster>().category[(int)InfomationTextMaster.eCategory.SHARE_TWITTER];
		string str = string.Empty;
		for (int i = 0; i < temp.m_text.Count; i++)
		{
			str += temp.m_text[i] + RETURN_CODE;
		}

		str = string.Format(str, validateUserID(), getStoreURL());

		Application.OpenURL("http://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(str));
	}

	// メールで送信を押下
	public void pushMailBtn()
	{
		// Builds the message the same way as pushLineBtn and opens a mail draft with an escaped
		// subject and body.
		InfomationTextMaster.Category temp = DataLoader.GetMasterData<InfomationTextMaster>().category[(int)InfomationTextMaster.eCategory.SHARE_MAIL];
		string str = string.Empty;
		for (int i = 0; i < temp.m_text.Count; i++)
		{
			str += temp.m_text[i] + RETURN_CODE;
		}

		str = string.Format(str, validateUserID(), getStoreURL());

		// メール件名
		string subject = Uri.EscapeDataString("友達招待");
		// メール本文
		string body = Uri.EscapeDataString(str);
		// メールチェック
		Application.OpenURL("mailto:?subject=" + subject + "&body=" + body);
	}

	private string getStoreURL()
	{
		// The store link text is a localization entry.
		return Localization.Get("GooglePlay_URL");
	}

	// 招待状入力押下　ネットワーク通信
	private void connectInputInvite(string code)
	{
		// ローディング表示
		LoadEffectManager.Instance.startConnect();
		// Sends the code with a second argument of 1; the reply closes the loading effect.
		NwCmdRewardInput cmdInput = new NwCmdRewardInput(code, 1);
		NetworkManager.Instance.Request(cmdInput,(result) =>
		{
			LoadEffectManager.Instance.endConnect();
			if (result.Error == NetworkError.NoError)
			{
				createResultWindow(Localization.Get("Friend_Invite"),
					string.Format(Localization.Get("Friend_Invite_Dialog_SText"), code),
				() => {
					// Runs through the popup's action delegate: it marks the invite as used in the
					// top info, hides the input area and records a successful code input.
					FriendNetwork friendNetwork = new FriendNetwork();
					friendNetwork.GetFriendTopInfo.isUsedInvite = true;
					switchInputFlame(friendNetwork.GetFriendTopInfo.isUsedInvite);
					KpiSendWrapper.SendEvent(new Kpi.InviteCodeInput(code, 1));
				});
			}
			else
			{
				switch(result.Error)
				{
					// Only these five errors show the failure text and record a failed code input.
					case NetworkError.InvalidRewardCode: // 無効な報酬コード
					case NetworkError.UsedInviteCode:	 // 使用済み招待コード
					case NetworkError.NoExistInviteCode:	// 招待コードが存在しない
					case NetworkError.NoExistItemRewardCode:	// 報酬コードが存在しない
					case NetworkError.InviteSelfInputCode:	// 自分の招待コードを入力
						createResultWindow(Localization.Get("Friend_Invite"),
						string.Format(Localization.Get("Friend_Invite_Dialog_FText"), code));
						KpiSendWrapper.SendEvent(new Kpi.InviteCodeInput(code, 0));
						break;
				}
			}
		});
	}
}
