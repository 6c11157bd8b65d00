/*
 * Holds dungeon area rows in named sheets: IDs that link each area to the next one, difficulty,
 * open rules, event settings and clear rewards. Open and close times are kept as raw strings and
 * are not parsed here.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonMaster : ScriptableObject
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
		public int	AreaMasterId;
		public int	WorldIｄ;
		public int	SubId;
		public int	Difficulty;
		public string	Name;
		public int	NextAreaSubId;
		public int	NextAreaMasterId;
		public int	StartOpen;
		public int	OpenType;
		public int	AreaType;
		public int	SymbolId;
		public int	EventType;
		public string	EventOpenDt;
		public string	EventCloseDt;
		/// <summary>
		/// Always allocated with 7 entries, one per day of the week, so a row made in code starts
		/// with all zeros.
		/// </summary>
		public int[]	EventOpenDays = new int[7];
		public int	ClearItemType;
		public int	ClearItemNum;
		public string	OpenDt;
		public string	CloseDt;
		public int	guerrillaType;
	}
}
