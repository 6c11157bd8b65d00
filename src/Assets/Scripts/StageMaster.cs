/*
 * Holds stage definitions as serializable rows in named sheets. Each row describes one stage: its
 * area, wave count, enemy pool, per-wave levels and formations, rare and multiplayer drops,
 * per-colour element values and item rewards. The enemy pool and wave levels are stored as fixed
 * numbered fields. Two helpers turn them into usable values: GetEnemyIDs gathers the pool into an
 * array, and GetEnemyLevel picks the level for a wave number.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StageMaster : ScriptableObject {

	public List<Sheet> sheets = new List<Sheet>();

	[Serializable]
	public class Sheet {
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}

	[Serializable]
	public class Param {
		public int stageMasterID;
		public int areaMasterID; // エリアマスターID
		public int subId; // サブID
		public string	name;	/// ステージ名
		public int	waveNum;	/// ウェーブの数
		public int	solitaireTime;	/// 戦闘時間
		public int	logicLv_StockCard;	/// ドローレベル
		public int	logicLv_BoostCard;	/// 5turnに一回のドローレベル
		public int	nextStageSubId;	/// 次のSuvId：大陸から引いたサブIDへ移動すると言う仕様（0は初期値）
		public int	scenarioId_OP;	/// 開始時のシナリオID
		public int	scenarioId_ED;	/// 終了時のシナリオID
		public int	bgID;	/// 背景のID
		public int	fieldCardNum;	/// 増やすフィールドカード枚数
		public int	stamina;	/// スタミナ
		public int	enemyLv_Wave1;	/// 敵の強さのレベル
		public int	enemyLv_Wave2;	/// 敵の強さのレベル
		public int	enemyLv_Wave3;	/// 敵の強さのレベル
		public int	enemyMaxNum;	/// 同時発生する敵の数
		public int	enemyID1;	/// 出現する敵のID
		public int	enemyID2;	/// 出現する敵のID
		public int	enemyID3;	/// 出現する敵のID
		public int	enemyID4;	/// 出現する敵のID
		public int	enemyID5;	/// 出現する敵のID
		public int	enemyID6;	/// 出現する敵のID
		public int enemyID7;	/// 出現する敵のID
		public int enemyID8;	/// 出現する敵のID
		public int enemyID9;	/// 出現する敵のID
		public int enemyID10;	/// 出現する敵のID
		public int	bossFormationID;	/// ボス配置ID
		public int rareMosterId; /// レアモンスターのID
		public float rareMosterRate; /// レアモンスターのエンカウント率(%)
		public int	formationID_Wave1;	/// 配置ID 1
		public int	formationID_Wave2;	/// 配置ID 2
		public int	formationID_Wave3;	/// 配置ID 3
		public int multiplayUnitMasterID;	/// マルチプレイ防衛ユニットのID
		public float multiplayUnitDropRate;	/// マルチプレイ防衛ユニットのドロップ率
		public int element_red;	/// レッド
		public int element_blue;	/// ブルー
		public int element_green;	/// グリーン
		public int element_yellow;	/// イエロー
		public int element_purple;	/// パープル
		public string description;	/// 説明文
		public float lotInItemRate; // 入手アイテムの抽選率（0%～1fで指定してください）
		public int lotInItemType; // 入手アイテム種別（1:ユニット 2:ステージチケット 3:進化アイテム 4:合成素材）
		public int lotInItemID;	/// 入手アイテムID
		public int lotInItemNum;	/// 入手アイテム数
		public int allreadyClearItemType;	// コンプリート報酬アイテム種別（1:ユニット 2:ステージチケット 3:進化アイテム 4:合成素材）
		public int allreadyClearItemID;	// コンプリート報酬アイテムID
		public int allreadyClearItemNum;	// コンプリート報酬アイテム数

		/// <summary>
		/// Scans enemyID1 to enemyID10 in order and keeps only positive IDs, so zero marks an empty
		/// slot. For example, IDs 12, 0 and 7 with the rest 0 give [12, 7]. A row with no positive
		/// ID yields an empty array, never null.
		/// </summary>
		public int[] GetEnemyIDs() {

			List<int> enemies = new List<int>();

			if(enemyID1>0) enemies.Add(enemyID1);
			if(enemyID2>0) enemies.Add(enemyID2);
			if(enemyID3>0) enemies.Add(enemyID3);
			if(enemyID4>0) enemies.Add(enemyID4);
			if(enemyID5>0) enemies.Add(enemyID5);
			if(enemyID6>0) enemies.Add(enemyID6);
			if(enemyID7>0) enemies.Add(enemyID7);
			if(enemyID8>0) enemies.Add(enemyID8);
			if(enemyID9>0) enemies.Add(enemyID9);
			if(enemyID10>0) enemies.Add(enemyID10);

			return enemies.ToArray();
		}

		/// <summary>
		/// Maps wave 1, 2 or 3 to its level field. Any other number, such as 0 or 4, keeps the
		/// initial value and so returns enemyLv_Wave3.
		/// </summary>
		public int GetEnemyLevel(int id_wave) {
			int lv = enemyLv_Wave3;
			switch(id_wave) {
			case 1 :lv = enemyLv_Wave1;break;
			case 2 :lv = enemyLv_Wave2;break;
			case 3 :lv = enemyLv_Wave3;break;
			}

			return lv;
		}
	}

}
