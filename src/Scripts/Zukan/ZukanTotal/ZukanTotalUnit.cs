/*
 * Shows how many units the collection flags mark as found, against the number of master units.
 */
using UnityEngine;
using System.Linq;

public class ZukanTotalUnit : MonoBehaviour {
	
	[SerializeField]
	UILabel	m_UnitCnt;
	[SerializeField]
	UILabel	m_UnitMaxCnt;
	
	
	//-------------------------------------------------------------
	//	初期化
	//-------------------------------------------------------------
	void Awake () {
	}
	void Start () {

		TextUpdate();

	}
	void OnEnable () {
	}

	public void TextUpdate()
	{
		m_UnitCnt.text 		= 	SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.GetZukan_TrueFlag_Cnt().ToString();
		// Master rows with id 0 are left out of the total.
		m_UnitMaxCnt.text	= 	DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Where( n => n.id != 0 ).Count().ToString();
	}
}
