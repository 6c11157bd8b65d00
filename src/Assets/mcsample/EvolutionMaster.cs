/*
 * Serialized table of evolution rows, each pairing a baseId with an afterId, five separate
 * material id fields and a cost.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 進化マスター.
/// </summary>
public class EvolutionMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param 
	{
		public int	baseId;
		public int	afterId;
		public int	matId_1;
		public int	matId_2;
		public int	matId_3;
		public int	matId_4;
		public int	matId_5;
		public int	cost;
	}
}
