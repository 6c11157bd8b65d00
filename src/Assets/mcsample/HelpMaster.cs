/*
 * Two-level help data: a list of categories, each with id and name and its own list of content
 * entries carrying id, name and text; nothing here enforces unique ids.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ヘルプマスター.
/// </summary>
public class HelpMaster : ScriptableObject 
{
	public List<Category> category = new List<Category>();
	
	[System.Serializable]
	public class Category {
		public int					m_id;			// カテゴリーID
		public string				m_name;			// カテゴリー名
		public List<Content>		m_content = new List<Content>();	// コンテンツ
	}
	
	[System.Serializable]
	public class Content {
		public int					m_id;			// コンテンツID
		public string				m_name;			// コンテンツ名
		public string				m_text;			// コンテンツ文章
	}
}
