/*
 * Serves the master data assets listed in the MasterConfig resource, keyed by their runtime type.
 * The config is loaded from Resources on first access. The type dictionary is built lazily by
 * whichever public method runs first. OverwriteMasterDataByAssetBundle can then replace an entry
 * whose type is already registered, and it returns false for unknown types.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// DataBaseがアクセスするためのクラス
/// フォーマットからデータを取得すめ
/// DataBaseといっても、今はまだローカルなファイルです（Androidデマを抜いて）
/// </summary>
/// 
//今のところ全てローカル
public class DataLoader
{
		static Dictionary<Type, ScriptableObject> masterDatas;
		static readonly string masterConfigPath = "MasterConfig";
	
		static MasterConfig LocalConfig;

		public static MasterConfig Config {
				get {
						if (LocalConfig == null) {
								LocalConfig = Resources.Load<MasterConfig> (masterConfigPath);
						}
						return LocalConfig;
				}
		}

		public static T GetMasterData <T> () where T:ScriptableObject
		{
				if (masterDatas == null) {
						CreateMasterData ();
				}
				if (typeof(T) == typeof(EnemySkillMaster)) {
						Debug.LogWarning ("EnemySkillMaster ローカルから読み込みました.");
				}

				if (typeof(T) == typeof(EnemyMaster)) {
						Debug.LogWarning ("EnemyMaster ローカルから読み込みました.");
				}
				// Returns null for a type that has no registered asset.
				if (!masterDatas.ContainsKey (typeof(T)))
						return null;
				return masterDatas [typeof(T)] as T;		
		}

		public static List<ScriptableObject> GetMasterDataList ()
		{
				if (masterDatas == null) {
						CreateMasterData ();
				}
				var tempList = new List<ScriptableObject> ();
				// Reads the config array directly, so replacements made by
				// OverwriteMasterDataByAssetBundle do not appear here, and null slots are
				// included.
				foreach (var data in Config.masterDatas) {
						tempList.Add (data);
				}
				return tempList;			
		}

		static void CreateMasterData ()
		{
				masterDatas = new Dictionary<Type, ScriptableObject> ();
				foreach (var data in Config.masterDatas) {
						if (data != null) {
								// Two assets of the same type would make Add throw.
								masterDatas.Add (data.GetType (), data);		
						}
				}
		}

		public static bool OverwriteMasterDataByAssetBundle (ScriptableObject data)
		{				
				if (masterDatas == null) {
						CreateMasterData ();
				}
				var type = data.GetType ();
				if (masterDatas.ContainsKey (type)) {
						LanveVio.Log ("overwrite: " + type.ToString () + " " + data.ToString ());
						masterDatas [type] = data;
						return true;
				}
				return false;
		}
}
