/*
 * Name entry window that keeps its confirm button disabled until the input has text, and returns
 * an empty name when the text starts with a space.
 */
using UnityEngine;

public class TitleTutorialNameInput : PolicyWindow
{
	// ユーザー名入力テキスト
	[SerializeField]
	private UILabel m_InputNameLabel;
	// 決定ボタン
	[SerializeField]
	private UIButton m_Button;


	// Use this for initialization
	private void Awake ()
	{
		// 未入力なので確定ボタン消したり
		m_Button.isEnabled = false;
	}
	
	// Use this for initialization
	private void Start ()
	{
	}

	/// <summary>
	/// 入力された名前を取得
	/// </summary>
	public string GetNameText()
	{
		string text = chkSpace( m_InputNameLabel.text );
		return text;
	}

	////================================================================================
	////InputにTextが来たので、ボタンを押せるようにする
	////================================================================================
	public void OnChange_Input(){
		// Compares only against the empty string, so a value made of spaces still enables the
		// button.
		m_Button.isEnabled = (UIInput.current.value != string.Empty);
	}

	private string chkSpace( string text ){

		int idx1 = text.IndexOf( " " );
		LHDebug.LogWarning( "idx1:"+idx1 );
		int idx2 = text.IndexOf( "　" );
		LHDebug.LogWarning( "idx2:"+idx2 );

		string result = text;
		// A leading ASCII or full-width space blanks the whole name, so " ab" gives an empty
		// string. A space elsewhere is kept, so "a b" is returned unchanged.
		if( idx1 == 0 || idx2 == 0 ){
			result = string.Empty;
		}

		return result;
	}

}
