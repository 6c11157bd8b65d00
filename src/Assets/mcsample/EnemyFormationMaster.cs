using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵陣形マスタ.
/// 1ファイル1シート分のデータしか扱わない.
/// </summary>
public class EnemyFormationMaster : ScriptableObject
{
	/// <summary>
	/// Param has exactly five enemy slots (enemyId1 to enemyId5), which matches this value. Change
	/// both together.
	/// </summary>
	public const int MAX_ENEMY = 5;		// ダンジョン中に敵味方含め戦闘に参加できる最大数

	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet {
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}

	[System.Serializable]
	public class Param {
		/// <summary>
		/// Each enemyIdN goes with the enemyLvN of the same N.
		/// </summary>
		public int	formationID;		// フォーメーションID
		public int	enemyId1;			// 敵ID1
		public int	enemyId2;			// 敵ID2
		public int	enemyId3;			// 敵ID3
		public int	enemyId4;			// 敵ID4
		public int	enemyId5;			// 敵ID5
		public int	enemyLv1;			// 敵Lv1
		public int	enemyLv2;			// 敵Lv2
		public int	enemyLv3;			// 敵Lv3
		public int	enemyLv4;			// 敵Lv4
		public int	enemyLv5;			// 敵Lv5
	}
}
