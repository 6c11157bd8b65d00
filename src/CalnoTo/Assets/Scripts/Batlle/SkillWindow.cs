/*
 * Shows a skill confirmation window. Open darkens the screen, fills in the skill name, wraps the
 * explanation across the text rows, optionally shows yes and no buttons, then plays the open clip.
 * A tap on either button records the choice, plays a decision sound and calls Close, which plays
 * the close clip, clears the darkening and hides the buttons. retButtonState returns the recorded
 * choice.
 */
using UnityEngine;

public class SkillWindow : MonoBehaviour {
	
	public AnimationClip m_OpenWindow;
	
	public AnimationClip m_CloseWindow;

	public SpriteButton m_YesButton;
	public SpriteButton m_NoButton;

	public enum BUTTONSTATE
	{
		BUTTON_NONE = 0,
		BUTTON_YES,
		BUTTON_NO
	}
	
	private BUTTONSTATE m_ButtonState = BUTTONSTATE.BUTTON_NONE;
	
	public enum BUTTOMODE
	{
		BUTTONMODE_NONE = 0,
        BUTTONMODE_YESNO,
	}
	
	private BUTTOMODE m_Mode = BUTTOMODE.BUTTONMODE_NONE;

	public TextMesh m_SkillName;

	public TextMesh[] m_SkillEx;

    public TextMesh m_SkillUse;

	private const float VALUE_BLACK = 0.5f;
	private const float TIME_BLACK_FADEIN = 0.4f;
	private const float TIME_BLACK_FADEOUT = 0.2f;

	/// <summary>
	/// Number of characters per wrapped row used by AutoNewLine.
	/// </summary>
	private int length_newline = 26;

	[Header("フォント")]
    public Font font;
	[Header("フォントサイズ")]
	public int fontSize = 24;

	private System.Action m_OnYesTap = null;
	private System.Action m_OnNoTap = null;

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
	}

	/// <summary>
	/// Splits text into rows of at most length_newline characters, ending a row early at a newline,
	/// and stops after 11 rows. For example, "abc\ndef" gives a first chunk that contains the
	/// newline, so the row is "abc", the next start is index 4, and the second row is "def".
	/// </summary>
	private string[] AutoNewLine(string text)
	{
		const int max_line = 10;
		int cnt = 0;
		System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();

		//文字列の長さ
		int len_text = text.Length;
		int indexBegin = 0;
		int indexEnd = 0;

		while (indexBegin < len_text)
		{
			//終了位置を改行数分すすめる
			//長さを超えないように最小を選択する
			indexEnd = Mathf.Min(indexBegin + length_newline, len_text);
			//文字列を抜き取り
			string tempStr = text.Substring(indexBegin, indexEnd - indexBegin);
			//'\n'が入っていたら改行している

			string[] tempTempStr = tempStr.Split('\n');
			if(tempTempStr.Length > 1)
			{
				//indexToに改行までの文字列の長さ分加算
				indexEnd = Mathf.Min(indexBegin + tempTempStr[0].Length + 1, len_text);
			}

			result.Add(tempTempStr[0]);

			//次の最初へ
			indexBegin = indexEnd;
			cnt++;
			// cnt reaches 11 after the eleventh row, so any text past 11 rows is dropped.
			if( cnt > max_line)
			{
				Debug.LogError("無限ループです");
				break;
			}
		}
		return result.ToArray();
	}


	public void Open( CardData data ,BUTTOMODE mode_ = BUTTOMODE.BUTTONMODE_NONE, bool isFriend = false)
	{
        // In a tutorial that disables the window nothing happens, not even the darkening.
        if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial && SingletonMonoBehaviour<InGameTutorialManager>.Instance.isDisabledSkillWindow)
        {
            return;
        }
		//エフェクトのブラックをオン
		SingletonMonoBehaviour<EffectController>.Instance.SetFadeBoard(VALUE_BLACK);
		//Closeから確認の状態に移行
		//m_OpenWindowの実行
		
		m_ButtonState = BUTTONSTATE.BUTTON_NONE;
		m_Mode = BUTTOMODE.BUTTONMODE_NONE;

		// Null data keeps the texts from the previous Open.
		if(data != null)
		{
			m_SkillName.text = data.SkillParam.name;


			//スキル発動メッセージ
            m_SkillUse.text = "スキルを使用しますか？";

            string[] newline_stringList = AutoNewLine(data.SkillParam.explanation);

			// Rows beyond the wrapped lines are blanked, and wrapped lines beyond the available
			// rows are not shown.
			for (int i = 0; i < m_SkillEx.Length; ++i)
			{
				m_SkillEx[i].font = font;
				m_SkillEx[i].fontSize = fontSize;

				if(i >=  newline_stringList.Length)
				{
					m_SkillEx[i].text = string.Empty;
				}
				else
				{
					m_SkillEx[i].text = newline_stringList[i];
				}
			}
		}

		// Only the yes/no mode shows the buttons and is remembered, so Close hides them only in
		// that mode.
		switch(mode_)
		{
		case BUTTOMODE.BUTTONMODE_YESNO:
			m_YesButton.gameObject.SetActive(true);
			m_NoButton.gameObject.SetActive(true);

			m_Mode = mode_;
			break;
		}
		
		animation.Stop();
		animation.clip = m_OpenWindow;
		animation.Play();
	}
	
	public void Close()
	{
		animation.Stop();
		animation.clip = m_CloseWindow;
		animation.Play();
		//エフェクトのブラックをオフ
		SingletonMonoBehaviour<EffectController>.Instance.SetFadeBoard(0);
		switch(m_Mode)
		{
		case BUTTOMODE.BUTTONMODE_YESNO:
			m_YesButton.gameObject.SetActive(false);
			m_NoButton.gameObject.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// The lambdas are created once and kept, so the same delegate instances can be removed in
	/// OnDisable.
	/// </summary>
	void OnEnable()
	{
		if (m_OnYesTap == null)
		{
			m_OnYesTap = () => {
				setButtonState(BUTTONSTATE.BUTTON_YES);
			};
		}
		
		if (m_OnNoTap == null)
		{
			m_OnNoTap = () => {
				setButtonState(BUTTONSTATE.BUTTON_NO);
			};
		}
	
		m_YesButton.tapEvent += m_OnYesTap;
		
		m_NoButton.tapEvent += m_OnNoTap;
	}
	
	void OnDisable()
	{
		
		m_YesButton.tapEvent -= m_OnYesTap;
		
		m_NoButton.tapEvent -= m_OnNoTap;
	}
	
	void setButtonState(BUTTONSTATE state)
	{
        SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();
		switch(state)
		{
		case BUTTONSTATE.BUTTON_YES:
			m_ButtonState = state;
			
			break;
		case BUTTONSTATE.BUTTON_NO:
			m_ButtonState = state;
			break;
		}
		
        Close();
	}

	/// <summary>
	/// Stays BUTTON_NONE from Open until a button is tapped.
	/// </summary>
	public BUTTONSTATE retButtonState()
	{
		return m_ButtonState; 
	}
}
