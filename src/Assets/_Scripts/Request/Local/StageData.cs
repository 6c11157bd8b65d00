/*
 * Holds the stage master assets and the base enemy sprite prefab, and builds the enemies of one
 * wave from downloaded dungeon data. GetWaveEnemy forwards to the normal path. That path selects
 * the wave records for the requested wave number and looks up each record's enemy master and
 * routine master. It then creates one EnemyData per record that has a positive enemy id.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

//ステージマスタクラス
public class StageData : ScriptableObject
{
	//ステージ難易度別にまとめている
	public StageMaster m_Master;
	//ステージリスト
	public List<StageMaster> stages;
	//各ステージのベースとなる敵の画像のプレファブ
    public EnemySprite baseEnemy;
	
	//ステージ詳細データ取得
	public StageMaster.Param[] GetStageDatas(int stageId)
	{
		return null;
	}
	
	/// <summary>
	/// Passes every argument through unchanged; stageId and subStageId are not read further down.
	/// </summary>
	public EnemyData[] GetWaveEnemy(int stageId, int subStageId, int waveId, DungeonNetWork.DungeonDATA datas, bool isInstantiate = true){
		return GetWaveEnemy_Normal(stageId, subStageId, waveId, datas, isInstantiate);
	}
	
	private EnemyData[] GetWaveEnemy_Normal(int stageId, int subStageId, int waveId, DungeonNetWork.DungeonDATA datas, bool isInstantiate = true){
		List<EnemyData> enemy = new List<EnemyData>();
		
		//ここではWaveのリストだけ取得
		List<DungeonNetWork.DungeonDATA.WaveDATA> waveLists = new List<DungeonNetWork.DungeonDATA.WaveDATA>();
		//マスターデータリスト
		List<DungeonNetWork.DungeonDATA.EnemyMasterDATA> enemyMaster= new List<DungeonNetWork.DungeonDATA.EnemyMasterDATA>();
		
		// Keeps every record whose wave number equals waveId, in list order; if none match, an
		// empty array is returned.
		waveLists = datas.m_WaveList.FindAll(x => x.m_WaveNum == waveId);
		
		// i counts all wave records, while enemyIndex counts only the enemies created; records
		// with ids 5, 0 and 7 give the pairs (0,0) and (2,1).
		int enemyIndex = 0;
		for(int i = 0; i < waveLists.Count; i++){
			int enemyId = waveLists[i].m_EnemyMaster;
			int level = waveLists[i].m_LV;
			//記録用
			int dropType = waveLists[i].m_DropType;
			int dropMoney = waveLists[i].m_DropCoin;
			int dropMoneyMust = waveLists[i].m_DropCoinMust;

			int hp = waveLists[i].m_HP;
			int atk = waveLists[i].m_ATK;
			int sp = waveLists[i].m_SP;
			int def = waveLists[i].m_DEF;
			int turn = waveLists[i].m_Turn;
			
			int routineId = waveLists[i].m_Routine;
			
			// Records with an enemy id of zero or below create no EnemyData but are still logged.
			if(enemyId > 0){
				//エネミーの行動パターン
				DungeonNetWork.DungeonDATA.EnemyRoutineMasterDATA routineMaster = null;
				// A routine id of zero or below, or one with no matching record, leaves
				// routineMaster null.
				if(routineId > 0){
					routineMaster = datas.m_EnemyRoutineMasterDATA.Find(x => x.m_RoutineId == routineId);
				}
				
				//ここでリストに入れる
				DungeonNetWork.DungeonDATA.EnemyMasterDATA getMaster = datas.m_EnemyMasterDATA.Find(x => x.m_Id == enemyId);
				//敵ステータスをセットする
				enemy.Add(new EnemyData(baseEnemy, enemyId, level, i, enemyIndex, dropType, dropMoney, dropMoneyMust, hp, atk, sp, def, turn, getMaster, routineMaster, isInstantiate));
				enemyIndex++;
			}
			
			LHDebug.Log("---------GetWaveEnemy enemyId " + enemyId + " drop " + dropType + " money " + dropMoney+ " index " + enemyIndex + " moneyMust " + dropMoneyMust);
		}
		
		return enemy.ToArray();
	}
	
	public EnemyData[] GetWaveEnemy_Tutorial(){
		return null;
	}
	
	void EnemySort(int[] id_enemy){
	}
}
