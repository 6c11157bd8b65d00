/*
 * Holds the login-bonus table as a ScriptableObject: a list of day entries, each with story text
 * and a list of items described by name, numeric type, count and item ID.
 */
using System.Collections.Generic;
//自動生成のため編集しないでください
using UnityEngine;
using System;

public class LoginBonusMaster : ScriptableObject
{

	public List<TotalBonusData> m_BonusList = new List<TotalBonusData>();	// master data

	[System.Serializable]
	public class	TotalBonusData
	{
		public int 				m_Day;	//日数
		public string			m_Desc;	//ストーリー
		public List<Item>		m_Item = new List<Item>();	// アイテムリスト
	}

	[System.Serializable]
	public class 	Item
	{
		public string 			m_Name;	//アイテム名前
		public int	 			m_Type;	//アイテムタイプ
		public int				m_Count;	//アイテム数
		public int				m_ItemID;	//使えないので出いれているが、使予定無し。。
	}
}
