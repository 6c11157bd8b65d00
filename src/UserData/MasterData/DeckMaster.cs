/*
 * Lists preset deck entries in named sheets: each row gives a unit with its level, extra HP,
 * attack and skill-power values, a skill level and five per-deck position values.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckMaster : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public string           name = string.Empty;
		public List<Param>      list = new List<Param>();
	}

	[System.Serializable]
	public class Param
	{
		public int			unitID;
		public int			unit_LV;

		public int			EX_HP;
		public int			EX_ATK;
		public int			EX_SP;
		public int			SkillLV;

		public int			DECk1_POS;
		public int			DECk2_POS;
		public int			DECk3_POS;
		public int			DECk4_POS;
		public int			DECk5_POS;
	}
}
