/*
 * Holds the icon, level, FP and name widgets of a friend row; its setup methods are empty.
 */
using UnityEngine;

public class SubMenu_FrendBtn : MonoBehaviour
{
	public UI2DSprite m_CharaIcon;
	public UILabel m_UserLV;
	public UILabel m_UserFP;
	public UILabel m_UserName;
	public ListIcon2 m_Icon;

	// 初期化
	void Awake() {}

	// 初期化
	void Start() {}
}
