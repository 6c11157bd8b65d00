/*
 * Defines a serialized asset of named sheets, each holding rows that map a routineId to ten
 * per-turn ids kept as separate fields turn1Id to turn10Id; nothing here looks ids up or cycles
 * through turns.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 怒牙城のバトル用の敵ビヘイビアパターンマスタ.
/// 1ファイル1シート分のデータしか扱わない.
/// </summary>
public class EnemyRoutineMaster : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet {
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}

	[System.Serializable]
	public class Param {
		public int	routineId;
		public int	turn1Id;
		public int	turn2Id;
		public int	turn3Id;
		public int	turn4Id;
		public int	turn5Id;
		public int	turn6Id;
		public int	turn7Id;
		public int	turn8Id;
		public int	turn9Id;
		public int	turn10Id;
	}
}
