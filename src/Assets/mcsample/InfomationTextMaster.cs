using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// インフォメーションマスター
/// </summary>
public class InfomationTextMaster : ScriptableObject 
{
	public List<Category> category = new List<Category>();
	
	[System.Serializable]
	public class Category {    
		public string 				m_name;			// 名前
		public List<string>			m_text = new List<string>();		// 文字列集合
	}
}
