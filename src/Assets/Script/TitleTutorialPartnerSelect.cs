/*
 * Partner selection window. Start sets the R, B and G button icons, and each click handler stores
 * its colour before calling OnPushBtn_OK, so GetPartner returns the latest choice.
 */
using UnityEngine;

public class TitleTutorialPartnerSelect : PolicyWindow
{
	// パートナー選択ボタン上のパートナー
	[SerializeField]
	private ListIconTitle m_Partner_R;
	[SerializeField]
	private ListIconTitle m_Partner_G;
	[SerializeField]
	private ListIconTitle m_Partner_B;

	// 選ばれたパートナー
	CommonDataManager.PARTNER_SELECT m_selectPartner;

	// Use this for initialization
	void Awake ()
	{
	}


	
	// Use this for initialization
	void Start ()
	{
		// The first argument here is 0 for R, 1 for B and 2 for G.
		m_Partner_R.SetCharaParam_No_ID( 0, 41 );
		m_Partner_B.SetCharaParam_No_ID( 1, 84 );
		m_Partner_G.SetCharaParam_No_ID( 2, 127 );
	}


	/// <summary>
	/// 選ばれたパートナーを取得
	/// </summary>
	public CommonDataManager.PARTNER_SELECT GetPartner()
	{
		return m_selectPartner;
	}

	
	////====================================================
	////パートナー選択ボタンを押したとき
	////====================================================
	public void OnClickPartner_R()
	{
		m_selectPartner = CommonDataManager.PARTNER_SELECT.R;
		OnPushBtn_OK();
	}
	public void OnClickPartner_G()
	{
		m_selectPartner = CommonDataManager.PARTNER_SELECT.G;
		OnPushBtn_OK();
	}
	public void OnClickPartner_B()
	{
		m_selectPartner = CommonDataManager.PARTNER_SELECT.B;
		OnPushBtn_OK();
	}
	/// <summary>
	/// Y and P can be stored too, though no icon is set up for them here.
	/// </summary>
	public void OnClickPartner_Y()
	{
		m_selectPartner = CommonDataManager.PARTNER_SELECT.Y;
		OnPushBtn_OK();
	}
	public void OnClickPartner_P()
	{
		m_selectPartner = CommonDataManager.PARTNER_SELECT.P;
		OnPushBtn_OK();
	}
}
