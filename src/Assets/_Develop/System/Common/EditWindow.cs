/*
 * A reusable text-entry dialog. The caller fills in the title, texts and input limits through
 * write-only properties and registers callbacks for confirm, submit and value change. The UI
 * events then pass the edit label's text to those callbacks. Confirming also destroys the window's
 * GameObject unless IsDestroy was set to false. Disabling the window drops input focus and clears
 * the entered text.
 */
using UnityEngine;

public class EditWindow : MonoBehaviour
{
	public UIInput	m_input			= null;
	public UILabel	m_titleLabel	= null;
	public UILabel	m_textLabel		= null;
	public UILabel	m_subTextLabel	= null;
	public UILabel	m_fixBtnLabel	= null;
	public UILabel	m_editLabel		= null;

	public GameObject m_blackBoard	= null;

	/// <summary>
	/// Defaults to true, so pushFixBtn destroys the window after its callback unless a caller turns
	/// this off.
	/// </summary>
	protected bool	m_isDestroy		= true;

	// 表示系
	public string Title
	{
		set{ m_titleLabel.text	= value; }
	}

	public string MainText
	{
		set{ m_textLabel.text	= value; }
	}

	public string SubText
	{
		set{ m_subTextLabel.text	= value; }
	}

	public string BtnText
	{
		set{ m_fixBtnLabel.text	= value; }
	}


	// 入力系
	public string EditText
	{
		get{ return m_input.value;	}
		// Writes both the visible label and the input so the two start out matching.
		set
		{
			m_editLabel.text	= value;
			m_input.value		= value;
		}
	}

	public int CharaLimit
	{
		set{ m_input.characterLimit	= value; }
	}

	public UIInput.KeyboardType KeybordType
	{
		set{ m_input.keyboardType	= value; }
	}

	public UIInput.Validation ValidateType
	{
		set{ m_input.validation	= value; }
	}


	// 背景
	public bool BlackBoardEnable
	{
		set{ m_blackBoard.SetActive( value ); }
	}

	public bool IsDestroy
	{
		set{ m_isDestroy		= value; }
	}


	/// ウィンドウが消えた時
	private void OnDisable()
	{
		if ( null != m_input )
		{
			m_input.RemoveFocus();
		}

		// Goes through the EditText setter, so both the label and the input are emptied and a
		// reopened window starts blank.
		EditText	= string.Empty;
	}


	public delegate void EditWindowFixDel( string input );
	protected EditWindowFixDel m_cb_fix		= null;
	protected EditWindowFixDel m_cb_submit	= null;
	protected EditWindowFixDel m_cb_change	= null;

	public void setCallback( EditWindowFixDel del = null )
	{
		m_cb_fix	= del;
	}

	public void setSubmitCallback( EditWindowFixDel del = null )
	{
		m_cb_submit	= del;
	}

	public void setValueChangeCallback( EditWindowFixDel del = null )
	{
		m_cb_change	= del;
	}


	/// Window削除（汎用）
	public void windowDestroy()
	{
		NGUITools.Destroy( this.gameObject );
	}

	/// 入力を終了した時（Enterキー押下）
	public void inputSubmit()
	{
		if ( null != m_cb_submit )
		{
			// Callbacks receive the edit label's text, not m_input.value.
			m_cb_submit( m_editLabel.text );
		}
	}

	/// 決定ボタン押した時
	public void pushFixBtn()
	{
		if ( null != m_cb_fix )
		{
			m_cb_fix( m_editLabel.text );
		}

		// The fix callback runs before destruction, so it can still read this window's state.
		if ( m_isDestroy )
		{
			windowDestroy();
		}
	}

	/// 入力テキストが変わった時
	public void valueChange()
	{
		if ( null != m_cb_change )
		{
			m_cb_change( m_editLabel.text );
		}
	}
}
