/*
 * Serializable data table of player level rows grouped into named sheets; each row carries level,
 * total and per-level experience, plus stamina, deck cost and friend values with their _add
 * counterparts.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerExpMaster : ScriptableObject {

	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet {
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}

	[System.Serializable]
	public class Param {
		public int masterID ;
		public int playerLV ;
		public int totalEXP ;
		public int differenceEXP ;
		public int stamina_add ;
		public int deckCost_add ;
		public int friendNum_add ;
		public int stamina ;
		public int deckCost ;
		public int friendNum ;
	}
}
