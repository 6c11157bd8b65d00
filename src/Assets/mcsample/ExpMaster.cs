/*
 * Serialized table of per-level rows giving lv with its TotalExp and NextExp values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 経験値マスター.
/// </summary>
public class ExpMaster : ScriptableObject 
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param 
	{
		public int		lv;
		public int		TotalExp;
		public int		NextExp;
	}
}
