/*
 * Keeps two parallel icon arrays, a small set and a large set, fills both with the same card at
 * the same index, and tracks the deck's total cost.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitDeckEdit : MonoBehaviour {

	//	５人のアイコン
	[SerializeField]private ListIcon2[]		m_Icons_S;
	[SerializeField]private ListIcon2[]		m_Icons_L;
	//	合計値
	[SerializeField]private int	m_TotalCost;
	public int M_TotalCost
	{
		set{m_TotalCost = value;}
		get{return m_TotalCost;}
	}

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
		m_Icons_S[in_CardNo].SetCharaParam_Card( in_CardNo,
											card,
											usedNo );

		m_Icons_L[in_CardNo].SetCharaParam_Card( in_CardNo,
											card,
											usedNo );

		// Cost is summed again over every small icon on each call, so filling slots in any order
		// gives the same total.
		M_TotalCost = 0;
		foreach( ListIcon2 icon in m_Icons_S )
		{
			M_TotalCost += icon.M_CHARA_COST;
		}
	}


	public void SelectIconToFront( string _UsedNo )
	{
		foreach( ListIcon2 icon in m_Icons_L )
		{
			if( icon == null )
			{
				continue;
			}
			// Only large icons whose used number equals the argument stay active; null slots are
			// skipped.
			icon.gameObject.SetActive( icon.M_UsedNo == _UsedNo );
		}
	}
}
