/*
 * Serial-code entry screen of the options menu. InitButtons sets up the shared edit window and
 * registers cbResultWindow, which receives the typed text when OK is pressed. An empty entry opens
 * a result popup at once. A non-empty entry is sent as a serial reward request while the load
 * effect runs, and the reply opens either a success popup or an error popup built by
 * switchErrorWindow, followed by a KPI event. The last popup created is kept in m_ResultWindow so
 * PostProcess can remove it when the menu is left.
 */
using UnityEngine;

public class SubMenu_OPTION1_Code : SubMenuBase
{
	public EditWindow m_editWindow;
	
	[SerializeField]
	private ShopResultPopupWindow	m_ResultWindowPrefs;
	private ShopResultPopupWindow	m_ResultWindow;

	/// <summary>
	/// Back navigation targets the options top menu's sub-menu, which is read from its singleton,
	/// so that singleton must already exist when this Awake runs.
	/// </summary>
	protected override void Awake( )
	{
		base.Awake();
		
		// 戻る設定
		SetPrevMenu( SubMenu_OPTION0_Menu.Instance.SubMenu );
	}
	
	// Use this for initialization
	protected override void Start( )
	{
		base.Start();
	}
	
	public override void PreProcess()
	{
		base.PreProcess();
		
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._32_SERIAL_CODE_INPUT);
	}
	
	public override void PostProcess()
	{
		base.PostProcess();
		
		// Only the most recently created popup is tracked, and the null check covers leaving the
		// menu before any popup was shown.
		if (m_ResultWindow != null)
		{
			m_ResultWindow.windowDestroyFast();
		}
	}
	
	// 各ボタンの設定
	public override void InitButtons( int stageNo )
	{
		setEditWindow();
	}

	public void setEditWindow()
	{
		m_editWindow.Title = Localization.Get( "Option_Top_ItemName_Code" );
		m_editWindow.MainText = Localization.Get( "Option_CodeInput_Text" );
		m_editWindow.SubText = string.Empty;
		m_editWindow.BtnText = "OK";
		
		m_editWindow.BlackBoardEnable = false;
		m_editWindow.IsDestroy = false;
		
		m_editWindow.setCallback(cbResultWindow);
	}

	/// <summary>
	/// Only null or "" counts as empty here, so a code made of spaces is still sent to the server.
	/// </summary>
	private void cbResultWindow(string str)
	{
		if (!string.IsNullOrEmpty(str))
		{
			connectInputReward(str);
		}
		else
		{
			createResultWindow (Localization.Get("Option_NameChange_Result_Title"),
								Localization.Get("Option_NameChange_Result_Empty"));
		}
	}
	
	/// <summary>
	/// Each call adds a new popup as a child of this menu and overwrites m_ResultWindow. del stays
	/// null unless a caller passes one, and no caller here does.
	/// </summary>
	private void createResultWindow( string title, string text, ShopResultPopupWindow.PushActBtnDel del=null )
	{
		GameObject addObj = NGUITools.AddChild( gameObject, m_ResultWindowPrefs.gameObject );
		m_ResultWindow = addObj.GetComponent<ShopResultPopupWindow>();
		
		m_ResultWindow.showWindow(title, text, string.Empty, true);
		m_ResultWindow.setActBtnDel(del);
	}
	
	#region シリアルコード入力処理

	// 入力モードエラーウィンドウ
	private void switchErrorWindow(string str, NetworkError error)
	{
		// The failure text is a reason line plus a shared input-code line, with the entered code
		// appended. Errors outside the listed cases leave errorText empty, so the popup then shows
		// only the code.
		string errorText = string.Empty;
		switch (error)
		{
			case NetworkError.NoExistRewardCode:
			case NetworkError.NoExistItemRewardCode:
				errorText = Localization.Get("Option_CodeInput_Result_F_NotExist_Text") + Localization.Get("Option_CodeInput_Result_Failed_InputCode");
				break;
			
			case NetworkError.ExpirationRewardCode :
			case NetworkError.ExpirationCampaignCode :
				errorText = Localization.Get("Option_CodeInput_Result_F_Expiration_Text") + Localization.Get("Option_CodeInput_Result_Failed_InputCode");
				break;
			
			case NetworkError.UsedRewardCode :
				errorText = Localization.Get("Option_CodeInput_Result_F_Spent_Text") + Localization.Get("Option_CodeInput_Result_Failed_InputCode");
				break;
				
			case NetworkError.OverLimitRewardCode :
				errorText = Localization.Get("Option_CodeInput_Result_F_Limit_Text") + Localization.Get("Option_CodeInput_Result_Failed_InputCode");
				break;
				
			default :
				break;
		}
		createResultWindow (Localization.Get ("Option_CodeInput_Result_Failed_Title"), errorText + str );
	}
	
	// シリアルコード送信
	private void connectInputReward(string code)
	{
		// The request carries the code with the SERIAL mode value. The callback captures cmd so it
		// can read outParam after the reply.
		var cmd = new NwCmdRewardInput(code, (int)RewardCode.CodeMode.SERIAL);
		// リクエストを送信する
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, (NetworkManager.Result result) =>
		{
			// The load effect ends on every reply, including errors that fall to the default case
			// and show nothing.
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			
			// 通信結果
			if (result.Error == NetworkError.NoError)
			{
				createResultWindow (
					Localization.Get ("Option_CodeInput_Result_Success_Title"),
					Localization.Get("Option_CodeInput_Result_Success_Text1") + Localization.Get("Option_CodeInput_Result_Success_Text2")
					);
				// On success the KPI event takes two values from cmd.outParam and a flag of 1. The
				// listed failures below send 0, an empty string and 0 instead.
				KpiSendWrapper.SendEvent(new Kpi.SerialCodeInput( code, cmd.outParam._00, cmd.outParam._01, 1 ));
			}
			else
			{
				switch (result.Error)
				{
				case NetworkError.UsedRewardCode:
				case NetworkError.NoExistRewardCode:
				case NetworkError.OverLimitRewardCode:
				case NetworkError.ExpirationRewardCode:
				case NetworkError.ExpirationCampaignCode:
				case NetworkError.NoExistItemRewardCode:
					{
						switchErrorWindow(code, result.Error);
						KpiSendWrapper.SendEvent(new Kpi.SerialCodeInput( code, 0, string.Empty, 0 ));
					}
					break;
					
				default:
					break;
				}
			}
		});
	}

	#endregion
}
