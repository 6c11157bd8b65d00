/*
 * Shows one deck as a row of ListIcon2 icons and supplies its totals and leader-skill data.
 * SetCharaIcon fills one icon slot, SetTotalPower reads the deck totals from CommonDataManager by
 * deck number, and the skill getters look a card up through the used number stored on an icon. The
 * deck number set through M_DeckNo drives every CommonDataManager lookup, so set it before reading
 * totals or counts.
 */
using UnityEngine;
using System;

[Serializable]
public class UnitDeck : MonoBehaviour {

	//	デッキ番号
	[SerializeField]private int	m_DeckNo = 0;
	public int M_DeckNo
	{
		// The label is one-based: deck number 0 shows the localized deck word followed by 1.
		set{m_DeckNo = value; m_DeckNoLabel.text = Localization.Get("Deck_Deck") + (m_DeckNo+1);}
		get{return m_DeckNo;}
	}

	[SerializeField]private UILabel m_DeckNoLabel;
	//	５人のアイコン
	public ListIcon2[]		m_Icons;
	//	合計値
	public int	m_TotalCost;
	public int	m_TotalHP;
	public int	m_TotalAtk;
	public int	m_TotalSP;
	[SerializeField]private UILabel m_TotalCostLabel;
	[SerializeField]private UILabel m_TotalHPLabel;


	//-------------------------------------------------------------
	//	初期化
	//-------------------------------------------------------------
	void Awake () {
	}
	void Start () {
	}

	//-------------------------------------------------------------
	//	引数でもらったデータをセットする
	//-------------------------------------------------------------
	public void SetCharaIcon(int in_CardNo, 
							CommonDataManager.cls_OneCardData card, 
							string usedNo )
	{
		m_Icons[in_CardNo].SetCharaParam_Card( in_CardNo,
											card,
											usedNo );
		m_Icons[in_CardNo].setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_4_Level);
	}


	//-------------------------------------------------------------
	//	パワーを入れる
	//-------------------------------------------------------------
	public void SetTotalPower()
	{
		m_TotalCost = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_Cost(M_DeckNo);
		m_TotalHP = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_HP(M_DeckNo);
		m_TotalAtk= SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_Atk(M_DeckNo);
		m_TotalSP = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_SP(M_DeckNo);


		// Cost and SP totals come only from CommonDataManager; the icon in slot 5, when present,
		// adds its HP and attack on top of the deck totals.
		if( m_Icons[5] != null )
		{
			m_TotalHP  += m_Icons[5].M_CHARA_HP;
			m_TotalAtk += m_Icons[5].M_CHARA_ATK;
		}
	}

	public int GetCharacterCnt()
	{
		int cnt = 0;

		for(int i=0 ; i<m_Icons.Length ; i++ )
		{
			string useNo = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards( M_DeckNo, i );
			// Slots whose use number is "0" or "-2" are not counted, so the result runs from 0 up
			// to the icon count.
			if( useNo == "0" || useNo == "-2" )
				continue;
			cnt++;
		}
		return cnt;
	}

	private CommonDataManager.cls_OneCardData GetCardData( int num )
	{
		// Returns null, after logging, when the index is past the array or the slot is empty; the
		// getters below then fall back to 0 or an empty string.
		if( m_Icons.Length <= num || m_Icons[num] == null )
		{
			LHDebug.Log( "No data" );
			return null;
		}
		
		//	idを引数で取得
		CommonDataManager.cls_OneCardData card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use( m_Icons[num].M_UsedNo );
		return card;
	}


	public int Get_L_Skill_ID( int num )
	{
		CommonDataManager.cls_OneCardData card = GetCardData( num );
		return card != null ? card.M_L_skillId : 0;
	}
	/// <summary>
	/// The _L getters read slot 0 and the _F getters read slot 5.
	/// </summary>
	public int Get_L_Skill_ID_L()
	{
		return Get_L_Skill_ID(0);
	}
	public int Get_L_Skill_ID_F()
	{
		return Get_L_Skill_ID(5);
	}

	public string Get_L_SkillName( int num )
	{
		CommonDataManager.cls_OneCardData card = GetCardData( num );
		return card != null ? card.M_L_skill_NAME : "";
	}
	public string Get_L_SkillName_L()
	{
		return Get_L_SkillName(0);
	}
	public string Get_L_SkillName_F()
	{
		return Get_L_SkillName(5);
	}

	public string Get_L_SkillText( int num )
	{
		CommonDataManager.cls_OneCardData card = GetCardData( num );
		return card != null ? card.M_L_skill_EXPLANTION : "";
	}
	public string Get_L_SkillText_L()
	{
		return Get_L_SkillText(0);
	}
	public string Get_L_SkillText_F()
	{
		return Get_L_SkillText(5);
	}
}
