/*
 * Puts the transfer ID from NetworkManager's Auth on screen. PreProcess copies it into the label,
 * logs it and resets the footer text to its _41_ISSUE_TAKEOVER_ID entry, while Awake only sets up
 * the back link.
 */
using UnityEngine;

/// <summary>
/// オプション：データ引き継ぎ ＞ 引き継ぎIDの発行結果
/// SubMenu_OPTION5_DeviceTakeOver が NwCmdMakeTransfer の後に開く。新しい端末はタイトルでこのIDを入力する
/// </summary>
public class SubMenu_OPTION5_TakeOverIssue : SubMenuBase
{
	/// <summary>
	/// 発行された引き継ぎID
	/// </summary>
	[SerializeField]
	private UILabel m_TransferId;

	protected override void Awake( )
	{
		base.Awake();

		// 戻る設定
		MenuLink<SubMenu_OPTION5_DeviceTakeOver>();
	}

	// Use this for initialization
	protected override void Start( )
	{
	}

	public override void PreProcess()
	{
		base.PreProcess();

		// The ID is read in PreProcess rather than Awake, so the label shows the value Auth holds
		// at that call.
		m_TransferId.text = SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TransferId;
		LHDebug.Log("TransferId: " + m_TransferId.text);

		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._41_ISSUE_TAKEOVER_ID);
	}

	public override void PostProcess()
	{
		base.PostProcess();
	}

	// 各ボタンの設定
	public override void InitButtons( int stageNo )
	{
	}
}
