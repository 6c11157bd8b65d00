/*
 * Loads one row of the enemy formation master data by index and copies its five enemy ids and five
 * enemy levels into two parallel arrays. Slot i of enemyId and slot i of enemyLv describe the same
 * enemy.
 */
using UnityEngine;

public class EnemyFormation
{
	public EnemyFormationMaster.Param master;
	public int[] enemyId = new int[5];
	public int[] enemyLv = new int[5];

	public EnemyFormation(int formationNum)
	{
		// マスターデータをセット
		EnemyFormationMaster enemyFormationMaster = DataLoader.GetMasterData<EnemyFormationMaster>();
		// formationNum indexes the first sheet's list directly, so a value outside that list
		// throws before Init runs.
		this.master = enemyFormationMaster.sheets[0].list[formationNum];

		Init ();
	}

	/// <summary>
	/// 一定の値に初期化(フォーメーションを途中で変更する時に必要)
	/// </summary>
	private void Init()
	{
		this.enemyId [0] = this.master.enemyId1;
		this.enemyId [1] = this.master.enemyId2;
		this.enemyId [2] = this.master.enemyId3;
		this.enemyId [3] = this.master.enemyId4;
		this.enemyId [4] = this.master.enemyId5;

		this.enemyLv [0] = this.master.enemyLv1;
		this.enemyLv [1] = this.master.enemyLv2;
		this.enemyLv [2] = this.master.enemyLv3;
		this.enemyLv [3] = this.master.enemyLv4;
		this.enemyLv [4] = this.master.enemyLv5; 
	}
}
