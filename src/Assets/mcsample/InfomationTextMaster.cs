using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// インフォメーションマスター
/// </summary>
public class InfomationTextMaster : ScriptableObject 
{
	public List<Category> category = new List<Category>();

	/// <summary>
	/// category の添字（0: お問い合わせ文言, 1: お問い合わせメール, 2～4: 招待の共有文言 {0}=ユーザーID {1}=ストアURL）
	/// </summary>
	public enum eCategory
	{
		SHARE_LINE = 2,
		SHARE_TWITTER,
		SHARE_MAIL,
	}
	
	[System.Serializable]
	public class Category {    
		public string 				m_name;			// 名前
		public List<string>			m_text = new List<string>();		// 文字列集合
	}
}
