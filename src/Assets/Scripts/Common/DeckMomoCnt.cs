/*
 * Each time the object is enabled, it shows MomongaGetCnt from CommonDataManager beside a total.
 * The total counts the rows of the first master sheet whose MomongaId is nonzero.
 */
using UnityEngine;

public class DeckMomoCnt : MonoBehaviour
{

	[SerializeField]
	private UILabel m_UnitCnt;
	[SerializeField]
	private UILabel m_UnitMaxCnt;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		
	}

	void OnEnable () {
		m_UnitCnt.text = SingletonMonoBehaviour<CommonDataManager>.Instance.MomongaGetCnt.ToString();
		m_UnitMaxCnt.text = DataLoader.GetMasterData<MomongaMaster>().sheets[0].list.FindAll (n => n.MomongaId != 0).Count.ToString();
	}
}
