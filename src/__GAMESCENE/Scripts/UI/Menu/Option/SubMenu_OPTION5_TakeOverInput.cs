/*
 * Screen for entering a transfer ID. InitButtons sets up the shared edit window and connects
 * cbPushTransferFix, which rejects an empty entry or sends the upper-cased ID through
 * NwCmdUtil.StartTransfer. Each result is shown in a popup made from m_ResultWindowPrefs. On
 * success, pending network commands and resume data are cleared, and the popup's button fades to
 * black and loads the Title scene. PostProcess removes any popup still showing when the screen is
 * left.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// オプション：データ引き継ぎ ＞ 引き継ぎIDの入力（Title_SubMenu_Support の引き継ぎと同じ流れ）
/// 成功したらタイトルへ戻り、引き継いだユーザーで始める
/// </summary>
public class SubMenu_OPTION5_TakeOverInput : SubMenuBase
{
	public EditWindow m_editWindow;

	[SerializeField]
	private ShopResultPopupWindow	m_ResultWindowPrefs;
	/// <summary>
	/// Holds only the most recent popup, because each call to createResultWindow replaces it.
	/// </summary>
	private ShopResultPopupWindow	m_ResultWindow;

	protected override void Awake( )
	{
		base.Awake();

		// 戻る設定
		MenuLink<SubMenu_OPTION5_DeviceTakeOver>();
	}

	// Use this for initialization
	protected override void Start( )
	{
		base.Start();
	}

	public override void PreProcess()
	{
		base.PreProcess();

		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._42_DATA_TAKE_OVER);
	}

	public override void PostProcess()
	{
		base.PostProcess();

		if (m_ResultWindow != null)
		{
			m_ResultWindow.windowDestroyFast();
		}
	}

	// 各ボタンの設定
	public override void InitButtons( int stageNo )
	{
		m_editWindow.Title = Localization.Get( "Option_Support_Input_WTitle" );
		m_editWindow.MainText = Localization.Get( "Option_Support_Input_DescText" );
		m_editWindow.SubText = string.Empty;
		m_editWindow.BtnText = Localization.Get( "Option_Support_Input_FixBtnText" );
		m_editWindow.KeybordType = UIInput.KeyboardType.Default;
		// Input is limited to 16 characters.
		m_editWindow.CharaLimit = 16;

		m_editWindow.BlackBoardEnable = false;
		m_editWindow.IsDestroy = false;

		m_editWindow.setCallback(cbPushTransferFix);
	}

	private void cbPushTransferFix( string id )
	{
		if (string.IsNullOrEmpty(id))
		{
			createResultWindow( Localization.Get( "Option_NameChange_Result_Title" ), Localization.Get( "Option_NameChange_Result_Empty" ) );
		}
		else
		{
			// The ID is converted to upper case before sending, so abc12 is sent as ABC12.
			connectTransfer( id.ToUpper() );
		}
	}

	private void createResultWindow( string title, string text, ShopResultPopupWindow.PushActBtnDel del=null )
	{
		GameObject addObj = NGUITools.AddChild( gameObject, m_ResultWindowPrefs.gameObject );
		m_ResultWindow = addObj.GetComponent<ShopResultPopupWindow>();

		m_ResultWindow.showWindow(title, text, string.Empty, true);
		// Error popups pass a null del. Only the success popup passes an action.
		m_ResultWindow.setActBtnDel(del);
	}

	// 引き継ぎ実行
	private void connectTransfer( string id )
	{
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0f );
		NwCmdUtil.StartTransfer( id, (NetworkManager.Result result) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

			if (result.Error == NetworkError.NoError)
			{
				createResultWindow( Localization.Get( "Option_TOInput_Result_S_Title" ), Localization.Get( "Option_TOInput_Result_S_Text" ), () => { StartCoroutine( GotoTitle() ); } );
				// These run right after the popup is created, before the user presses its button.
				SingletonMonoBehaviour<NetworkManager>.Instance.ClearSuspendedNwCmd();
				ResumeDataManager.Clean();
			}
			else if (result.Error == NetworkError.InvalidTransferId)
			{
				// Any other error opens no popup from this callback.
				createResultWindow( Localization.Get( "Option_TOInput_Result_F_Title" ), Localization.Get( "Option_TOInput_Result_F_Text1" ) + Localization.Get( "Option_TOInput_Result_F_Text2" ) );
			}
		});
	}

	// タイトルへ
	private IEnumerator GotoTitle()
	{
		bool fade_end = false;
		// Waits for the 0.3-second fade to black to report that it is done before stopping the BGM
		// and loading Title.
		M_MainMenu.FadeOut_Black( 0.3f, () => { fade_end = true; } );
		while (!fade_end)
		{
			yield return null;
		}

		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop( CybeVex.SoundPlayerType.Bgm );
		Application.LoadLevel( "Title" );
	}
}
