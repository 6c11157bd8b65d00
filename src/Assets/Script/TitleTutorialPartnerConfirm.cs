/*
 * Confirmation window that shows only the chosen partner. Awake caches each partner's icon from
 * its children and hides all three, and SetPartner activates one of them and sets its icon.
 */
using UnityEngine;

public class TitleTutorialPartnerConfirm : PolicyWindow
{
	// 確認画面上のパートナー


	[SerializeField]
	private GameObject m_Partner_R;
	[SerializeField]
	private GameObject m_Partner_B;
	[SerializeField]
	private GameObject m_Partner_G;

	// 確認画面上のパートナー(アイコン)
	private ListIconTitle m_PartnerIcon_R;
	private ListIconTitle m_PartnerIcon_B;
	private ListIconTitle m_PartnerIcon_G;

	// Use this for initialization
	void Awake ()
	{
		m_PartnerIcon_R = m_Partner_R.GetComponentInChildren<ListIconTitle>();
		m_PartnerIcon_B = m_Partner_B.GetComponentInChildren<ListIconTitle>();
		m_PartnerIcon_G = m_Partner_G.GetComponentInChildren<ListIconTitle>();

		// 選ばれるまでパートナーを非表示
		m_Partner_R.SetActive(false);
		m_Partner_B.SetActive(false);
		m_Partner_G.SetActive(false);
	}


	
	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// 選ばれたパートナーを受け取って
	/// キャラを表示する
	/// </summary>
	public void SetPartner( CommonDataManager.PARTNER_SELECT _selectPartner )
	{
		// Y, P and any other value fall through to the default and show the R partner.
		switch(_selectPartner){
		case CommonDataManager.PARTNER_SELECT.R:
		default:
			// These numbers match the ones PartnerSelect.Start uses for the same colour: R 41, G
			// 127, B 84.
			_SetPartner(m_Partner_R, m_PartnerIcon_R, _selectPartner,41);
			break;
		case CommonDataManager.PARTNER_SELECT.G:
			_SetPartner(m_Partner_G, m_PartnerIcon_G, _selectPartner,127);
			break;
		case CommonDataManager.PARTNER_SELECT.B:
			_SetPartner(m_Partner_B, m_PartnerIcon_B, _selectPartner,84);
			break;
		}
	}



	private void _SetPartner( GameObject _Partner, ListIconTitle _PartnerIcon ,CommonDataManager.PARTNER_SELECT _selectPartner ,int _partner_No ){
		// The icon receives the selection's enum value as its first argument, while PartnerSelect
		// passes the fixed values 0, 1 and 2.
		_Partner.SetActive(true);

		// アイコンを差し替えちゃう
		_PartnerIcon.SetCharaParam_No_ID( (int)_selectPartner, _partner_No );
	}



}
