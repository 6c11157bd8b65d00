/*
 * Shows the friend part of a login bonus from a server record and credits that record's points to
 * the locally cached user data. setData stores the record and picks one of two layouts from
 * m_data._00. A value above zero shows the support layout and hides the other parent; otherwise
 * the support parent is hidden. setData then adds m_data._01 to the cached friend points and
 * refreshes the footer shop count. windowDestroy removes the whole window object.
 */
using UnityEngine;
using System.Collections;

public class FriendBonusWindow : MonoBehaviour
{
	/// <summary>
	/// Only displayed, in both layouts, as the base award; it is never added to the user's points
	/// here.
	/// </summary>
	static int FRIEND_DEFAULT_ADD_POINT = 200;
	[SerializeField]
	GameObject m_NoSupportParent;
	[SerializeField]
	UILabel m_Title;
	[SerializeField]
	UILabel m_Point;
	[SerializeField]
	UILabel m_Description;
	
	[SerializeField]
	GameObject m_SupportParent;
	[SerializeField]
	UILabel m_SupportTitle;
	[SerializeField]
	UILabel m_SupportPoint;
	[SerializeField]
	UILabel m_SupportDesc;
	[SerializeField]
	UILabel m_SupportCnt;
	[SerializeField]
	UILabel m_SupportAddPoint;
	[SerializeField]
	UILabel m_SupportAddCalc;

	NwDataLoginbonus.Data04 m_data;

	void Awake()
	{
	}

	void Start()
	{

	}

	// ログインボーナスの時間でwindow生成
	public void setData(NwDataLoginbonus.Data04 data)
	{
		m_data = data;

		// Zero and negative values both take the no-support layout.
		if( m_data._00 > 0 )
		{
			setSupportWindow();
		}
		else
		{
			setNoSupportWindow();
		}
		// The credited amount is _01, not the displayed constant or _02; calling setData twice on
		// one window credits it twice.
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_FriendPoint += m_data._01;		// フレンドポイント更新
		// Runs after the point change, passing the shop manager's friend gacha count to the
		// footer.
		SingletonMonoBehaviour<FooterCntrol>.Instance.CountSetShop( SingletonMonoBehaviour<ShopManager>.Instance.FriendGachaCanCnt );
	}
	private void setSupportWindow()
	{
		m_NoSupportParent.SetActive(false);
	
		m_SupportTitle.text = Localization.Get("LoginBonus_Friend_Title");
		m_SupportPoint.text = FRIEND_DEFAULT_ADD_POINT.ToString();
		m_SupportDesc.text = Localization.Get("LoginBonus_Friend_Description");
		// m_data._00 is inserted as the single format argument of the localized count text.
		m_SupportCnt.text = string.Format(Localization.Get( "LoginBonus_Friend_Support_Count" ),m_data._00);

		// _02 is shown as-is, separately from the amount actually credited above.
		m_SupportAddPoint.text = m_data._02.ToString();
		m_SupportAddCalc.text = Localization.Get("LoginBonus_Normal_GetBonus_ItemDetail");
	}

	private void setNoSupportWindow()
	{
		m_SupportParent.SetActive(false);

		m_Title.text = Localization.Get("LoginBonus_Friend_Title");
		m_Point.text = FRIEND_DEFAULT_ADD_POINT.ToString();
		m_Description.text =Localization.Get("LoginBonus_Friend_Description");
	}

	// 増えているアニメーションを再生
	public IEnumerator playAnim()
	{
		// ウィンドウが起動したくらいのタイミングで再生開始
		yield return null;
	}

	// ウィンドウをある程度起動したら消す
	public void windowDestroy()
	{
		NGUITools.Destroy(this.gameObject);
	}
}
