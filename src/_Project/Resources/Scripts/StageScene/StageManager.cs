/*
 * Drives the stage side of a battle: it finds the selected stage's master row in
 * CommonDataManager's stage data, builds the background and each wave of enemies, and answers wave
 * and enemy-state queries. Init must run first; it sets the static StageId and SubStageId, clears
 * old enemies, resets the wave to WAVE0 and places the background whose Animator PlayBgAnimation
 * later drives. Most stage values come from a branch on m_AreaType (Normal, Event, MultiEvent) to
 * a helper that copies a list and finds the matching row. GetNextWave replaces CurEnemyDatas,
 * mirrors it into the network manager and saves a resume point.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : SingletonMonoBehaviour<StageManager> {

	/// <summary>
	/// Static, so SetStage can set the ids before any instance exists. Init replaces a 0 in either
	/// id with 1 and then overwrites SubStageId with the stage master id.
	/// </summary>
	public static int StageId { get; private set; }
	public static int SubStageId { get; private set; }


	private StageMaster master;
	public StageData stageDatas;

	public const int WAVE0 = 0;
	public const int WAVE1 = 1;
	public const int WAVE2 = 2;
	public const int WAVE3 = 3;

	public const int WAVE_FIRST = 0;

	private int curWaveId;
	public int CurWaveId
	{
		get { return curWaveId; }
		private set { curWaveId = value; }
	}
	/// <summary>
	/// Holds the current wave's enemies. GetNextWave clears and refills this same instance and
	/// returns it, so a list a caller kept changes with the next wave.
	/// </summary>
	private List<EnemyData> _CurEnemyDatas = new List<EnemyData>();
	public List<EnemyData> CurEnemyDatas 
	{ 
		get{ return _CurEnemyDatas; }
		private set{ _CurEnemyDatas = value; }
	}
	public List<EnemyData> CurEnemyDataAlive
	{
		get
		{
			// Builds a new list on each read, so later deaths do not change a list already taken.
			// With three enemies and one of them dead, it returns the other two.
			List<EnemyData> newList = new List<EnemyData>();
			for ( int loop = 0; loop < CurEnemyDatas.Count ; loop ++ )
			{
				if ( CurEnemyDatas[ loop ].isAlive == true ) newList.Add( CurEnemyDatas[ loop ] );
			}

			return newList;
		}
	}

	/// <summary>
	/// Count of completed waves, set from outside through SetWaveCount; Init resets it to 0.
	/// </summary>
	private int WaveCount;

	
	
	private Animator animator_bg;

	[Header( "ウェーブ遷移時 開始ステート" )]
	public string bgAnimator_Enter = "Start";


	public void AddWaveID()
	{
		CurWaveId ++;
	}
	public void SetCurWaveID( int waveId )
	{
		CurWaveId = waveId;
	}

	// レジュームデータ
	public void Resume_SetCurWaveID( int waveId )
	{
		CurWaveId = waveId;
	}

	public GameObject GetBG(int id_bg)
	{
		// 背景パスを取得
		string path = DataLoader.GetMasterData<BGMaster>().sheets[0].list[id_bg].path;
		LHDebug.Log( string.Format("背景ロード id={0} path={1}",id_bg,path) );

		GameObject go;
		// With asset bundles on, the prefab is loaded from the bundle by id, and path is used only
		// in the log lines.
		if( NetworkManager.Instance.Config.IsAvailableAB )
		{
			go = Instantiate( AssetBundleHelper.Instance.LoadGameBG( id_bg ) ) as GameObject;
		}
		else
		{
			go = Instantiate( Resources.Load<GameObject>( path ) ) as GameObject;
		}

		if( go == null )
		{
			Debug.LogError( string.Format("背景がありません id={0} path={1}",id_bg,path)  );
		}

		return go;
	}

	public static void SetStage( int stageId, int subStageId )
	{
		StageId = stageId;
		SubStageId = subStageId;
	}
	public void Init()
	{
		this.WaveCount = 0;
		// The background id is read before the stage ids are defaulted, because it comes from the
		// selected master row and not from StageId.
		int id = GetStageBgId();


		// If either id is 0, both are reset to 1; StageIdInit then replaces SubStageId with the
		// master id.
		if( StageId == 0 ||
		    SubStageId == 0 )
		{
			StageId = 1;
			SubStageId = 1;
		}

		StageIdInit();


		// Destroys objects left from the previous stage before the wave counter restarts.
		ReleaseEnemies();
		this.CurWaveId = WAVE0;

		Debug.Log("$$$$$$$$ Init()  StageId " + StageId + " SubStageId " + SubStageId);

		SetBg(id);

		// バトル制限時間をセット
		int battleTimer = GetStageBattleTimer();
		// A 0 from the master row, or an area type with no branch, keeps the battle timer that was
		// already set.
		if ( battleTimer > 0 )
		{
			CommonDataManager.Instance.m_StageData.m_BattleTimer = battleTimer;
		}
	}
	public void StageIdInit()
	{
		SubStageId = GetStageMasterId();
	}
	public int GetWorldId()
	{
		// The stage row's _01 gives its area id; if no area row has that id, world 1 is returned.
		NwDataDungeonNormalArea data = getSelectAreaData( getSelectStageData()._01 );
		if( data == null )
		{
			return 1;
		}
		else
		{
			return data._03;
		}
	}

	private NwDataDungeonNormalArea getSelectAreaData(int area_id)
	{
		// Copies the stored data into a new list so List.Find can be used; Find returns null when
		// no row has _00 equal to area_id.
		List<NwDataDungeonNormalArea> newStageData = new List<NwDataDungeonNormalArea>( CommonDataManager.Instance.m_StageData.m_NormalArea_DATA );
		return newStageData.Find( n => n._00 == area_id );
	}

	private static NwDataDungeonNormalStage getSelectStageData()
	{
		List<NwDataDungeonNormalStage> newStageData = new List<NwDataDungeonNormalStage>( CommonDataManager.Instance.m_StageData.m_NormalStage_DATA );
		// A normal stage row matches when its _01 and _02 equal the selected area and stage; the
		// event lookups below match _00 against m_SelectStageMasterId instead.
		return newStageData.Find( n => n._01 == CommonDataManager.Instance.m_StageData.m_SelectArea && n._02 == CommonDataManager.Instance.m_StageData.m_SelectStage );
	}

	private static NwDataDungeonEventStage getSelectEventStageData()
	{
		List<NwDataDungeonEventStage> newStageData = new List<NwDataDungeonEventStage>( CommonDataManager.Instance.m_StageData.m_EventStage_DATA );
		NwDataDungeonEventStage eventStageData = newStageData.Find( n => n._00 == CommonDataManager.Instance.m_StageData.m_SelectStageMasterId );
		return eventStageData;
	}

	private static NwDataMultiStageInfo getSelectMultiStageData()
	{
		List<NwDataMultiStageInfo> newStageData = new List<NwDataMultiStageInfo>( CommonDataManager.Instance.m_StageData.m_MultiStage_DATA );
		return newStageData.Find( n => n._01 == CommonDataManager.Instance.m_StageData.m_SelectArea && n._02 == CommonDataManager.Instance.m_StageData.m_SelectStage );
	}

	private static NwDataMultiStageInfo getSelectMutliEventStageData()
	{
		List<NwDataMultiStageInfo> newStageData = new List<NwDataMultiStageInfo>( CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA );
		NwDataMultiStageInfo eventStageData = newStageData.Find( n => n._00 == CommonDataManager.Instance.m_StageData.m_SelectStageMasterId );
		return eventStageData;
	}


	// 最終ウェーブ判定
	public bool IsLastWave()
	{
		// Example: if _07 is 3, the last wave is reached when CurWaveId equals 3; because waves
		// start at WAVE0, that is the fourth wave.
		return CurWaveId == GetWaveMax();
	}

	// 次にウェーブが存在するか
	public bool IsNextWave()
	{
		return (CurWaveId <= GetWaveMax() )? true : false;
	}
	
	// 次にもウェーブが存在するか
	public bool IsNextNextWave()
	{
		// Example: with CurWaveId 2 and a maximum of 3, 3 <= 3 gives true; at CurWaveId 3 it gives
		// false.
		return ((CurWaveId + 1) <= GetWaveMax() )? true : false;
	}

	// 次のウェーブを生成
	public List<EnemyData> GetNextWave()
	{
		return GetNextWave_Normal();
	}
		

	// 敵出撃データ
	private List<EnemyData> GetNextWave_Normal()
	{
		// 古い敵削除
		ReleaseEnemies();
		// ReleaseEnemies only destroys the GameObjects; clearing here also drops the old EnemyData
		// entries.
		CurEnemyDatas.Clear();
		if( InGameNetWorkManager.Instance != null )
		{
			InGameNetWorkManager.Instance.m_NetWorkEnemyData.Clear();
		}

		// 敵生成
		if( ResumeDataManager.isResume == true )
		{
			// On resume the wave is built from the dungeon start data; otherwise it is built from
			// the current stage data.
			foreach( EnemyData enmdata in stageDatas.GetWaveEnemy( StageId, SubStageId, CurWaveId, DungeonNetWork.GetDungeonStart_DATA, true ) )
			{
				CurEnemyDatas.Add( enmdata );
			}
		}
		else
		{
			foreach( EnemyData enmdata in stageDatas.GetWaveEnemy( StageId, SubStageId, CurWaveId, CommonDataManager.Instance.m_StageData.m_DATA, true ) )
			{
				CurEnemyDatas.Add( enmdata );
			}
		}

		// ロジックで敵のオーバーライド設定を無効化
		ResumeDataManager.isOverwriteEnemyStatus = false;

		// ネットワーク通信用
		if( InGameNetWorkManager.Instance != null )
		{
			// The network list is filled after CurEnemyDatas, so the two lists line up index for
			// index.
			for( int i=0; i<CurEnemyDatas.Count; i++ )
			{
				InGameNetWorkManager.Instance.m_NetWorkEnemyData.Add( CurEnemyDatas[i].NetWorkEnemyData );
			}
		}

		// Saved only after the enemy list and its network copy are complete.
		ResumeDataManager.Save( ResumeDataManager.SavePoint.CREATE_ENEMYWAVE );
		
		return CurEnemyDatas;
	}

	// 敵出撃データ
	private List<EnemyData> GetNextWave_Tutorial()
	{
		ReleaseEnemies();
		CurEnemyDatas.Clear();


		// 敵生成
		foreach( EnemyData enmdata in stageDatas.GetWaveEnemy_Tutorial() )
		{
			CurEnemyDatas.Add( enmdata );
		}
		
		this.CurWaveId ++;
		
		return CurEnemyDatas;
	}

	public void SetBg(int id_bg)
	{
		// 背景設置
		animator_bg = GetBG(id_bg).GetComponent<Animator>();
	}


	public void PlayBgAnimation()
	{
		// レジューム用
		if( ResumeDataManager.isResume == true )
		{
			// During a resume, the first call only sets isActive_BgAnimation and skips the enter
			// state; calls after that play it as normal.
			if( ResumeDataManager.isActive_BgAnimation == true )
			{
				animator_bg.Play( this.bgAnimator_Enter );
			}
			else
			{
				ResumeDataManager.isActive_BgAnimation = true;
			}
		}
		else
		{
			animator_bg.Play( this.bgAnimator_Enter );
		}
		
	}




	// ステージのスタミナ消費数
	public static int GetStaminaCost()
	{
		int ret = 0;

		// 通常ステージ
		if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Normal )
		{
			ret = getSelectStageData()._04;
		}
		// イベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Event )
		{
			ret = getSelectEventStageData()._04;
		}
		// マルチイベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.MultiEvent )
		{
			ret = getSelectMutliEventStageData()._04;
		}

		return ret;
	}

	// 現在の敵オブジェクトを破棄
	public void ReleaseEnemies()
	{
		if( CurEnemyDatas != null )
		{
			foreach( EnemyData data in CurEnemyDatas )
			{
				// Only the GameObjects are destroyed; the EnemyData entries stay in the list until
				// a caller clears it.
				if( data.obj != null )
					Destroy( data.obj.gameObject );
			}
		}
	}


	public void DelayEnemyTurn( int addTurn )
	{
		foreach( EnemyData enemy in CurEnemyDatas )
		{
			// Dead enemies are skipped, so only living ones get the extra turns.
			if( enemy.isAlive ) enemy.AddTurn( addTurn, true );
		}
	}

	public bool IsDestruction()
	{
		// An empty list counts as destroyed and returns true.
		foreach( EnemyData enemy in CurEnemyDatas )
		{
			if( enemy.isAlive )
			{
				return false;
			}
		}
		return true;
	}
	public bool IsLastEenmy()
	{
		bool ret = true;

		int loop = 0;
		foreach( EnemyData enemy in CurEnemyDatas )
		{
			if( enemy.isAlive )
			{
				loop ++;
			}
		}

		// ２体以上
		if ( loop > 1 ) ret = false;

		return ret;
	}

	// ステージマスターID取得
	public int GetStageMasterId()
	{
		int ret = 0;
		
		// 通常ステージ
		if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Normal )
		{
			ret = getSelectStageData()._00;
		}
		// イベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Event )
		{
			ret = getSelectEventStageData()._00;
		}
		// マルチイベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.MultiEvent )
		{
			ret = getSelectMutliEventStageData()._00;
		}
		
		return ret;
	}
	
	// ステージ名取得
	public string GetStageName()
	{
		string ret = string.Empty;

		// 通常ステージ
		if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Normal )
		{
			ret = getSelectStageData()._03;
		}
		// イベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Event )
		{
			ret = getSelectEventStageData()._03;
		}
		// マルチイベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.MultiEvent )
		{
			ret = getSelectMutliEventStageData()._03;
		}

		return ret;
	}

	// ウェーブ完了カウンタセット
	public void SetWaveCount( int count )
	{
		WaveCount = count;
	}
	public int GetWaveCount()
	{
		return WaveCount;
	}
	public int GetWaveMax()
	{
		int ret = 0;

		// 通常ステージ
		if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Normal )
		{
			ret = getSelectStageData()._07;
		}
		// イベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Event )
		{
			ret = getSelectEventStageData()._07;
		}
		// マルチイベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.MultiEvent )
		{
			ret = getSelectMutliEventStageData()._07;
		}

		return ret;
	}
	public static int GetStageBgId()
	{
		int ret = 0;
		
		// 通常ステージ
		if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Normal )
		{
			ret = getSelectStageData()._13;
		}
		// イベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Event )
		{
			ret = getSelectEventStageData()._13;
		}
		// マルチイベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.MultiEvent )
		{
			ret = getSelectMutliEventStageData()._13;
		}
		
		return ret;
	}

	/// <summary>
	/// ステージ更新：バトル制限時間取得
	/// </summary>
	public static int GetStageBattleTimer()
	{
		int ret = 0;
		
		// 通常ステージ
		if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Normal )
		{
			// Normal rows keep the timer in _14, while event and multi-event rows keep it in _15.
			ret = getSelectStageData()._14;
			LHDebug.Log("****** BattleTimer (NormalStage): " + ret);
		}
		// イベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.Event )
		{
			ret = getSelectEventStageData()._15;
			LHDebug.Log("****** BattleTimer (EventStage): " + ret);
		}
		// マルチイベントステージ
		else if( CommonDataManager.Instance.m_StageData.m_AreaType == CommonDataManager.AreaType.MultiEvent )
		{
			ret = getSelectMutliEventStageData()._15;
			LHDebug.Log("****** BattleTimer (MultiStage): " + ret);
		}
		
		return ret;
	}


	// チート発動率(仮実装)
	public float GetProbability_CheatBoost()
	{
		int logicLv = CommonDataManager.Instance.m_StageData.m_logicLv_BoostCard;
		
		return GetProbability_CheatBoost( logicLv );
	}
	private static float GetProbability_CheatBoost( int logicLv )
	{
		// Grows linearly with level with no cap: level 3 gives 0.3, and level 10 or more gives 1.0
		// or above.
		return 0.1f * logicLv;
	}


	// チート発動率(仮実装)
	public float GetProbability_CheatStock()
	{
		int logicLv = CommonDataManager.Instance.m_StageData.m_logicLv_StockCard;

		// During the tutorial, the level that gets converted is the one the tutorial manager
		// returns for the stored level.
		if( InGameTutorialManager.Instance.isTutorial )
		{
			logicLv = InGameTutorialManager.Instance.GetStockLogicLV( logicLv );
		}

		return GetProbability_CheatStock( logicLv );
	}
	private static float GetProbability_CheatStock( int logicLv )
	{
		return 0.1f * logicLv;
	}
}
