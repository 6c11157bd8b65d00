using UnityEngine;

/// <summary>
/// マルチプレイ　ルーム用ポップアップウィンドウ
/// ShopResultPopupWindow のはい・いいえボタンの文言を外から変えられるようにしたもの
/// </summary>
public class MultiRoomPopupWindow : ShopResultPopupWindow
{
	/// <summary>
	/// はいボタンの文言
	/// </summary>
	public new UILabel m_YesBtnText
	{
		get { return base.m_YesBtnText; }
	}

	/// <summary>
	/// いいえボタンの文言
	/// </summary>
	public new UILabel m_NoBtnText
	{
		get { return base.m_NoBtnText; }
	}
}
