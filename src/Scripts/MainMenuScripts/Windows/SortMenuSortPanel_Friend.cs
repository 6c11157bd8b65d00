/*
 * Highlights one of three friend-list sort buttons to match the saved first friend sort condition.
 * ButtonChangeFast reads that condition and passes the matching button to ButtonChange, which
 * shows Background2 on that button and Background on the other two. Any other condition leaves the
 * highlight as it was.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortMenuSortPanel_Friend : MonoBehaviour
{
	[SerializeField]
	private GameObject m_BtnLevel;
	[SerializeField]
	private GameObject m_BtnRare;
	[SerializeField]
	private GameObject m_BtnLogIn;

	/// <summary>
	/// Filled in Awake, so ButtonChange has buttons to update only after Awake has run.
	/// </summary>
	private List<GameObject> m_Btns = new List<GameObject>();

	void Awake(){
		
		m_Btns.Add ( m_BtnLevel);
		m_Btns.Add ( m_BtnRare);	
		m_Btns.Add ( m_BtnLogIn);	
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	public void ButtonChangeFast()
	{
		CommonDataManager.E_FRIEND_SORT_TYPE type = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.getFriendsortConditionFast();
		//ボタンの色設定
		switch(type)
		{
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_2_Level:
			ButtonChange(m_BtnLevel);
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_3_Rare:
			ButtonChange(m_BtnRare);
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_7_Login:
			ButtonChange(m_BtnLogIn);
			break;
		}
	}
	
	public void ButtonChange(GameObject _OnButton)
	{	
		foreach(GameObject btn in m_Btns)
		{
			btn.gameObject.transform.FindChild("Background").gameObject.SetActive (!(btn == _OnButton));
			btn.gameObject.transform.FindChild("Background2").gameObject.SetActive ((btn == _OnButton));
		}
	}

}
