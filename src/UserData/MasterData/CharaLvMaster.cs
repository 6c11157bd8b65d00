/*
 * Holds growth-curve tables as named sheets, one per CharaMaster.LvType, mapping a level
 * percentage to a multiplier that CharaMaster's HP, attack and skill-power growth methods read.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaLvMaster : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	/// <summary>
	/// Finds the sheet whose name matches the enum's ToString text (for example "_02_Fast"),
	/// falling back to the "_00_Ave" sheet, then the row whose m_lvParcent equals Lv, falling back
	/// to the row for 1; returns null if neither row exists.
	/// </summary>
	public Param GetLvParam( CharaMaster.LvType _lvType, int Lv )
	{
		string text = _lvType.ToString();
		Sheet sheet = sheets.Find( n => n.name == text );
		if ( sheet == null )
		{
			text = CharaMaster.LvType._00_Ave.ToString();
			sheet = sheets.Find( n => n.name == text );
		}

		Param param = sheet.list.Find( p => p.m_lvParcent == Lv );
		if ( param == null )
		{
			Lv = 1;
			param = sheet.list.Find( p => p.m_lvParcent == Lv );
		}
		return param;
	}

	[System.Serializable]
	public class Sheet
	{
		public string           name = string.Empty;
		public List<Param>      list = new List<Param>();
	}

	[System.Serializable]
	public class Param
	{
		public int			m_lvParcent;
		public float		m_Param;
	}
}
