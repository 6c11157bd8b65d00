/*
 * Name-change screen reached from the player info menu. PreProcess pre-fills the edit window with
 * the stored user name. InitButtons wires OK to cbResultWindow and each text change to
 * inputValueChange. On OK, chkSpace empties any name that starts with a space; an empty result
 * opens a popup, and anything else is sent to the server. On success, the name the server reports
 * is stored and shown in the header, and the menu steps back. emojiValidate filters one character
 * at a time using static state.
 */
using UnityEngine;

public class SubMenu_OPTION2_NameChange : SubMenuBase
{
	public EditWindow m_editWindow;
	
	[SerializeField]
	private ShopResultPopupWindow	m_ResultWindowPrefs;
	private ShopResultPopupWindow	m_ResultWindow;
	
	protected override void Awake( )
	{
		base.Awake();
		
		// 戻る設定
		MenuLink<SubMenu_OPTION2_PlayerInfo>();
	}
	
	// Use this for initialization
	protected override void Start( )
	{
		base.Start();
	}
	
	public override void PreProcess()
	{
		base.PreProcess();
		
		m_editWindow.EditText = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UserName;
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._37_NAME_CHANGE);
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
		setEditWindow();
	}
	
	public void setEditWindow()
	{
		m_editWindow.Title = Localization.Get( "Option_PlayerInfo_NameChange" );
		m_editWindow.MainText = Localization.Get( "Option_NameChange_Text" );
		m_editWindow.SubText = string.Empty;
		m_editWindow.BtnText = "OK";
		m_editWindow.KeybordType = UIInput.KeyboardType.Default;
		
		m_editWindow.BlackBoardEnable = false;
		m_editWindow.IsDestroy = false;
		
		m_editWindow.setCallback(cbResultWindow);
		
		// Each text change is copied straight into the edit label.
		m_editWindow.setValueChangeCallback(inputValueChange);
	}
	
	
	private void setResultWindow(string title, string text)
	{
		GameObject addObj = NGUITools.AddChild( gameObject, m_ResultWindowPrefs.gameObject );
		m_ResultWindow = addObj.GetComponent<ShopResultPopupWindow>();
		
		// An empty delegate is set before showWindow, so pressing the popup button runs no extra
		// action.
		m_ResultWindow.setActBtnDel(()=>{});
		m_ResultWindow.showWindow(title, text, string.Empty, true);
	}
	
	//--------------------------------------------------------------------------------------
	// UIオブジェクトコールバック
	//--------------------------------------------------------------------------------------
	private void inputValueChange( string text )
	{
		m_editWindow.m_editLabel.text = text;
	}
	
	/// <summary>
	/// Because this flag is static, every instance shares it and it persists between calls. It
	/// tells the next emojiValidate call that the second half of a surrogate pair is expected.
	/// </summary>
	private static bool isSurrogatePair = false;
	
	private static readonly int[] EMOJI_TABLE =
	            {
	                0x00A9, 0x00AE, 0x203C, 0x2049, 0x20E3, 0x2122, 0x2139, 0x2194, 0x2195, 0x2196, 0x2197, 0x2198, 0x2199,
	                0x21A9, 0x21AA, 0x231A, 0x231B, 0x23E9, 0x23EA, 0x23EB, 0x23EC, 0x23F0, 0x23F3, 0x24C2, 0x25AA, 0x25AB,
	                0x25B6, 0x25C0, 0x25FB, 0x25FC, 0x25FD, 0x25FE, 0x2600, 0x2601, 0x260E, 0x2611, 0x2614, 0x2615, 0x261D,
	                0x263A, 0x2648, 0x2649, 0x264A, 0x264B, 0x264C, 0x264D, 0x264E, 0x264F, 0x2650, 0x2651, 0x2652, 0x2653,
	                0x2660, 0x2663, 0x2665, 0x2666, 0x2668, 0x267B, 0x267F, 0x2693, 0x26A0, 0x26A1, 0x26AA, 0x26AB, 0x26BD,
	                0x26BE, 0x26C4, 0x26C5, 0x26CE, 0x26D4, 0x26EA, 0x26F2, 0x26F3, 0x26F5, 0x26FA, 0x26FD, 0x2702, 0x2705,
	                0x2708, 0x2709, 0x270A, 0x270B, 0x270C, 0x270F, 0x2712, 0x2714, 0x2716, 0x2728, 0x2733, 0x2734, 0x2744,
	                0x2747, 0x274C, 0x274E, 0x2753, 0x2754, 0x2755, 0x2757, 0x2764, 0x2795, 0x2796, 0x2797, 0x27A1, 0x27B0,
	                0x27BF, 0x2934, 0x2935, 0x2B05, 0x2B06, 0x2B07, 0x2B1B, 0x2B1C, 0x2B50, 0x2B55, 0x3030, 0x303D, 0x3297,
	                0x3299
	            };
	
	/// <summary>
	/// Returns '\0' to reject a character and otherwise returns it unchanged. The checks run in
	/// order: the pending-surrogate flag, then the surrogate range, then the two variation
	/// selectors, then a linear scan of EMOJI_TABLE.
	/// </summary>
	private char emojiValidate(char nextChar)
	{
		Debug.Log(string.Format("Validator:nextChar = 0x{0:X4}", (int)nextChar));
		
		// サロゲートペア２文字目を無視
		if (isSurrogatePair)
		{
			// Any character arriving while the flag is set is rejected and clears the flag,
			// whether or not it is a surrogate itself.
			Debug.Log(string.Format("SurrogatePair[1]:0x{0:X4}", (int)nextChar));
			isSurrogatePair = false;
			
			return '\0';
		}
		
		// サロゲートペアかをチェック
		if (0xD800 <= nextChar && nextChar <= 0xDFFF)
		{
			// Example: a character outside the basic plane arrives as two UTF-16 units in this
			// range. The first sets the flag here and the second is rejected above, so neither is
			// kept.
			Debug.Log(string.Format("SurrogatePair[0]:0x{0:X4}", (int)nextChar));
			isSurrogatePair = true;
			
			return '\0';
		}
		
		// 異字体セレクタを無視
		if (nextChar == 0xFE0F || nextChar == 0xFE0E)
		{
			Debug.Log(string.Format("VariationSelector:0x{0:X4}", (int)nextChar));
			
			return '\0';
		}
		
		// 絵文字を無視
		foreach (var value in EMOJI_TABLE)
		{
			if (nextChar == value)
			{
				Debug.Log(string.Format("Emoji:0x{0:X4}", (int)nextChar));
				return '\0';
			}
		}
		
		// 絵文字または異字体セレクタ以外
		return nextChar;
	}
	
	#region 名前変更処理
	
	// ネームチェンジ送信
	private void connectNameChange( string name )
	{
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NwCmdName( name ),
			(NetworkManager.Result result) =>
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
				
				// 通信結果
				if( result.Error == NetworkError.NoError )
				{
					// The stored and displayed name is NetworkManager.DisplayUserName as read
					// after the reply, not the string that was sent.
					SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UserName
						= SingletonMonoBehaviour<NetworkManager>.Instance.DisplayUserName;
						
					Header.Instance.m_NAME.text = SingletonMonoBehaviour<NetworkManager>.Instance.DisplayUserName;
						
					// プレイヤー情報へ戻る
					M_MainMenu.BackMenu();
				}
				else
				{
				}
			}
		);
	}
	
	private void cbResultWindow(string str)
	{
		// Example: " abc", or a name starting with a full-width space, becomes empty and gets the
		// empty-name popup. "ab c" passes unchanged because only position 0 is tested.
		str = chkSpace(str);
		
		if (!string.IsNullOrEmpty(str))
		{
			connectNameChange(str);
		}
		else
		{
			setResultWindow(Localization.Get("Option_NameChange_Result_Title"),
								Localization.Get("Option_NameChange_Result_Empty"));
		}
	}
	
	/// <summary>
	/// A space of either width at index 0 empties the whole text. Spaces anywhere else are kept.
	/// IndexOf is called directly, so text must not be null.
	/// </summary>
	private string chkSpace(string text)
	{
		int idx1 = text.IndexOf(" ");
		LHDebug.LogWarning("idx1:"+idx1);
		int idx2 = text.IndexOf("　");
		LHDebug.LogWarning("idx2:"+idx2);
		
		string resText = text;
		// 一文字目に半角or全角スペースが入っていたら空にしちゃいます
		if (idx1 == 0|| idx2 == 0)
		{
			resText = string.Empty;
		}
		
		return resText;
	}

	#endregion
}
