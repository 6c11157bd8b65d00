/*
 * Edit window with a settable cancel label. Cancel closes the window only when m_isDestroy is set.
 */
using UnityEngine;

public class TitleTakeOverWindow : EditWindow
{
	public UILabel m_CancellBtnLabel;

	public new string CancellBtnText{
		set{ m_CancellBtnLabel.text = value; }
	}

	public void pushCancellBtn(){
		if( m_isDestroy ){
			windowDestroy();
		}
	}
}
