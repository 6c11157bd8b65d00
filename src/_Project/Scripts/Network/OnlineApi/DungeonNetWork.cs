/*
 * Sends the dungeon round-trip commands (main menu top, start, fail and clear) and turns each
 * response into client state. Each StartNwCmd method builds a command and passes it to
 * NetworkManager.Instance.Request. Only when result.Error is 0 does it store the parsed response
 * in a static field or write it into CommonDataManager.Instance.m_StageData and m_UserData. The
 * caller's delegate runs after that, on success and failure alike. The nested DATA classes copy
 * positional server fields into named fields, and several of their constructors also reserve asset
 * bundles or update stamina. The backing fields are static, so every DungeonNetWork instance sees
 * the same last start, fail and clear results.
 */
using System.Collections.Generic;

public class DungeonNetWork
{
	#region DungeonStart
	/// <summary>
	/// Last single-play or multiplayer start result. It is static, so every instance and the static
	/// Get/Set accessors share it. Each successful start replaces it, and nothing in this class
	/// clears it.
	/// </summary>
	private static DungeonDATA m_DungeonStart_DATA;
	#endregion

	#region DungeonFail
	/// <summary>
	/// Set only by a successful StartNwCmdDungeonFail. It is read through an instance getter, but
	/// the field is static, so any instance returns the same value.
	/// </summary>
	private static DungeonFailDATA m_DungeonFail_DATA;
	#endregion

	#region DungeonClearT
	/// <summary>
	/// Replaced by a single-play clear and by both multiplayer clear results, so it holds whichever
	/// of those arrived last.
	/// </summary>
	private static DungeonClearDATA m_DungeonClear_DATA;
	#endregion

	/// <summary>
	/// Login bonus block taken from the top response's _01 on each successful StartNwCmdDungeonTop.
	/// </summary>
	private static NwDataLoginbonus m_NwDataLoginbonus;
	
	/// <summary>
	/// Maps each server reward entry to a RewardItemDATA by position: _00 to type, _01 to id, _02
	/// to count. For example, an entry (2, 105, 3) becomes type 2, id 105, count 3. An empty array
	/// gives an empty list. data must not be null, because foreach dereferences it. The nested
	/// DungeonClearDATA constructors reach this method without qualification.
	/// </summary>
	static public List<RewardItemDATA> CreateReward(NwDataRewardItem[] data)
	{
		List<RewardItemDATA> list = new List<RewardItemDATA>();
		foreach(var r in data) {
			list.Add(new RewardItemDATA(r._00, r._01, r._02));
		}
		return list;
	}
	
	/// <summary>
	/// Static read of the shared start result, for code that holds no DungeonNetWork instance.
	/// </summary>
	static public DungeonDATA GetDungeonStart_DATA { get { return m_DungeonStart_DATA; } }
	/// <summary>
	/// Set-only static property that lets outside code replace the start result without a command
	/// round trip.
	/// </summary>
	static public DungeonDATA SetDungeonStart_DATA { set { m_DungeonStart_DATA = value; } }
	
	public DungeonFailDATA GetDungeonFail_DATA { get { return m_DungeonFail_DATA; } }
	public DungeonClearDATA GetDungeonClear_DATA { get { return m_DungeonClear_DATA; } }

	/// <summary>
	/// Sends the dungeon start command. On success the DungeonDATA constructor runs first and
	/// reserves asset bundles for skills, deck units, the selected friend, enemies and the
	/// background. Only then is the gameover id reset, NeedSuspendSave raised, the suspended
	/// command saved and the KPI event logged with the raw response. When result.Error is non-zero
	/// none of this happens, but the delegate is still called.
	/// </summary>
	public void StartNwCmdDungeonStart(int d_Type, int areaMasterId, int stageMasterId, string helpId, int deckId, int _tutrial, NetworkManager.CompletedDelegate del)
	{
		NwCmdDungeonStart cmd = new NwCmdDungeonStart(d_Type, areaMasterId, stageMasterId, helpId, deckId, _tutrial);
		NetworkManager.Instance.Request(cmd, (NetworkManager.Result result) => {
			// Error 0 marks success. Any other value skips every state update below but still
			// reaches the delegate.
			if(result.Error == 0){
				m_DungeonStart_DATA = new DungeonDATA(cmd.outParam);
				NwCmdShopContinuebattle.ResetGameoverId();
				// StartSinglePlay raises NeedSuspendSave right before SaveSuspendedNwCmd. The fail
				// and clear paths lower it again with EndSinglePlay before ClearSuspendedNwCmd, so
				// the flag stays raised between a successful start and its outcome.
				StartSinglePlay();
				NetworkManager.Instance.SaveSuspendedNwCmd();
				DungeonKPI.DungeonStart(areaMasterId, stageMasterId, helpId, deckId, cmd.outParam);
			}
			// The null check lets callers pass no delegate. When one is given, it receives the
			// same Result object whether or not the request succeeded.
			if(del != null){
				del(result);
			}
		});
	}

	/// <summary>
	/// Reports a failed run. Building DungeonFailDATA already writes the guerrilla id and stamina
	/// into m_UserData. Those values are therefore updated before EndSinglePlay lowers the suspend
	/// flag and the saved command is cleared.
	/// </summary>
	public void StartNwCmdDungeonFail(int d_Type, NetworkManager.CompletedDelegate del)
	{
		NwCmdDungeonFail cmd = new NwCmdDungeonFail(d_Type);
		NetworkManager.Instance.Request(cmd, (NetworkManager.Result result) => {
			if(result.Error == 0){
				m_DungeonFail_DATA = new DungeonFailDATA(cmd.outParam);
				EndSinglePlay();
				NetworkManager.Instance.ClearSuspendedNwCmd();
				DungeonKPI.DungeonFail();
			}
			if(del != null){
				del(result);
			}
		});
	}

	/// <summary>
	/// Reports a cleared run and merges the server's unlocks into the cached stage lists. The
	/// command is built from m_StageData.m_AreaType. On success the steps run in this order: store
	/// the clear result, end suspend saving, mark the selected stage, append new areas and stages,
	/// recheck whether the selected area is fully cleared, and take the new OpenMaxDifID.
	/// </summary>
	public void StartNwCmdDungeonClear(int d_Type, NetworkManager.CompletedDelegate del)
	{
		NwCmdDungeonClear cmd = new NwCmdDungeonClear((int)CommonDataManager.Instance.m_StageData.m_AreaType);
		NetworkManager.Instance.Request(cmd, (NetworkManager.Result result) => {
			if(result.Error == 0){
				// DungeonClearDATA's constructor also calls SetStamina and sets m_GuerrillaID, so
				// user data is current before the stage edits below.
				m_DungeonClear_DATA = new DungeonClearDATA(cmd.outParam);
				EndSinglePlay();
				NetworkManager.Instance.ClearSuspendedNwCmd();

				// 選択中ステージをクリア済みにする
				if(CommonDataManager.Instance.m_StageData.m_AreaType == 0){
					// Looked up by selected area and stage number. The event branch instead
					// matches by stage master id.
					NwDataDungeonNormalStage stage = getSelectStageData();
					stage._05 = 1;
					string eventName = string.Format("ステージ {0} クリア", stage._00);
					// Only normal stage clears send this analytics event, and the event name
					// embeds the stage's _00.
					GrowthPush.TrackEvent(eventName);
				}else{
					NwDataDungeonEventStage eventStage = getSelectEventStageData();
					eventStage._05 = 1;
				}

				// 新規ノーマルエリア
				NwDataDungeonNormalArea[] newAreas = cmd.outParam._12;
				if(newAreas.Length > 0){
					List<NwDataDungeonNormalArea> areaList = new List<NwDataDungeonNormalArea>(CommonDataManager.Instance.m_StageData.m_NormalArea_DATA);
					areaList.AddRange(newAreas);
					CommonDataManager.Instance.m_StageData.m_NormalArea_DATA = areaList.ToArray();
					LHDebug.LogWarning("New Stage Data Count:" + newAreas.Length);
					// A new open area is picked here only when more than one area arrives. The
					// loop has no break, so the last new area with _05 equal to 1 wins. With a
					// single new area, this block leaves m_NewOpenArea_DATA as it was.
					if(newAreas.Length > 1){
						foreach(var area in newAreas){
							if(area._05 == 1){
								LHDebug.LogWarning("Add New Stage Name:" + area._06);
								CommonDataManager.Instance.m_StageData.m_NewOpenArea_DATA = area;
							}
						}
					}
				}

				// 新規ノーマルステージ
				NwDataDungeonNormalStage[] newStages = cmd.outParam._13;
				if(newStages.Length > 0){
					List<NwDataDungeonNormalStage> stageList = new List<NwDataDungeonNormalStage>(CommonDataManager.Instance.m_StageData.m_NormalStage_DATA);
					stageList.AddRange(newStages);
					CommonDataManager.Instance.m_StageData.m_NormalStage_DATA = stageList.ToArray();
					// When the first new stage has _00 equal to 2, the first cached normal area
					// becomes the new open area. This runs after the area block, so it overrides
					// any choice made there.
					if(newStages[0]._00 == 2){
						CommonDataManager.Instance.m_StageData.m_NewOpenArea_DATA = CommonDataManager.Instance.m_StageData.m_NormalArea_DATA[0];
					}
				}

				// 新規イベントエリア
				NwDataDungeonEventArea[] newEventAreas = cmd.outParam._14;
				if(newEventAreas.Length > 0){
					List<NwDataDungeonEventArea> eventAreaList = new List<NwDataDungeonEventArea>(CommonDataManager.Instance.m_StageData.m_EventArea_DATA);
					eventAreaList.AddRange(newEventAreas);
					CommonDataManager.Instance.m_StageData.m_EventArea_DATA = eventAreaList.ToArray();
				}

				// 新規イベントステージ
				NwDataDungeonEventStage[] newEventStages = cmd.outParam._15;
				if(newEventStages.Length > 0){
					List<NwDataDungeonEventStage> eventStageList = new List<NwDataDungeonEventStage>(CommonDataManager.Instance.m_StageData.m_EventStage_DATA);
					eventStageList.AddRange(newEventStages);
					CommonDataManager.Instance.m_StageData.m_EventStage_DATA = eventStageList.ToArray();
				}

				// Must run after the selected stage's _05 was set above. Otherwise the
				// just-cleared stage would still count as uncleared and the area would not be
				// marked.
				checkAreaAllClear();
				// The clear response's _17 replaces the value last set from the top response's
				// _35.
				OpenMaxDifID = cmd.outParam._17;
				LHDebug.LogWarning("OpenMaxDif:" + OpenMaxDifID);
			}
			if(del != null){
				del(result);
			}
		});
	}

	/// <summary>
	/// The getter returns the login bonus stored by the last successful top request.
	/// </summary>
	static public NwDataLoginbonus M_NwDataLoginbonus
	{
		get { return m_NwDataLoginbonus; }
		set { m_NwDataLoginbonus = null; }
	}

	/// <summary>
	/// Filled from the top response's _04, and also publicly settable.
	/// </summary>
	static public int PresentCount { get; set; }
	/// <summary>
	/// Recomputed by MultiActiveChk on each successful top request, and false until the first one.
	/// </summary>
	static public bool IsMultiActive { get; private set; }
	/// <summary>
	/// Written by both the top and clear responses, and 0 until either succeeds.
	/// </summary>
	static public int OpenMaxDifID { get; private set; }

	/// <summary>
	/// Fetches the main menu state; the eight arguments go straight into the command. On success,
	/// each of the eight area or stage groups is replaced only when its flag field is non-zero; a
	/// zero flag keeps the cached arrays. Inside each guard the Active flag is therefore always set
	/// true. nwDataDungeonSearchNewArea reads the normal areas and MultiActiveChk reads the multi
	/// event areas, so both must run after those arrays are assigned.
	/// </summary>
	public void StartNwCmdDungeonTop(int _area, int _stage, int _event_area, int _event_stage, int _multi_area, int _multi_stage, int _multi_event_area, int _multi_event_stage, NetworkManager.CompletedDelegate del)
	{
		NwCmdDungeonTop cmd = new NwCmdDungeonTop(_area, _stage, _event_area, _event_stage, _multi_area, _multi_stage, _multi_event_area, _multi_event_stage);
		NetworkManager.Instance.Request(cmd, (NetworkManager.Result result) => {
			if(result.Error == 0){
				NwCmdDungeonTop.OutParam outParam = cmd.outParam;
				m_NwDataLoginbonus = outParam._01;
				CommonDataManager.Instance.m_UserData.setFollwerNewCount(outParam._02);
				PresentCount = outParam._04;

				// ノーマルエリア
				if(outParam._05 != 0){
					// The guard above already ensures _05 is non-zero, so this stores true
					// together with the master version and the new array.
					CommonDataManager.Instance.m_StageData.m_NormalArea_Active = (outParam._05 != 0);
					CommonDataManager.Instance.m_StageData.m_NormalArea_MasterVer = outParam._06;
					CommonDataManager.Instance.m_StageData.m_NormalArea_DATA = outParam._07;
				}
				// ノーマルステージ
				if(outParam._08 != 0){
					CommonDataManager.Instance.m_StageData.m_NormalStage_Active = (outParam._08 != 0);
					CommonDataManager.Instance.m_StageData.m_NormalStage_MasterVer = outParam._09;
					CommonDataManager.Instance.m_StageData.m_NormalStage_DATA = outParam._10;
					// The KPI helper sees the full normal stage list only when the list is
					// replaced. When _08 is 0 it is not called.
					KpiCommon.SetClearStageId(outParam._10);
				}
				// イベントエリア
				if(outParam._11 != 0){
					CommonDataManager.Instance.m_StageData.m_EventArea_Active = (outParam._11 != 0);
					CommonDataManager.Instance.m_StageData.m_EventArea_MasterVer = outParam._12;
					CommonDataManager.Instance.m_StageData.m_EventArea_DATA = outParam._13;
				}
				// イベントステージ
				if(outParam._14 != 0){
					CommonDataManager.Instance.m_StageData.m_EventStage_Active = (outParam._14 != 0);
					CommonDataManager.Instance.m_StageData.m_EventStage_MasterVer = outParam._15;
					CommonDataManager.Instance.m_StageData.m_EventStage_DATA = outParam._16;
				}
				// Bundles from _19 are queued for the MainMenuTop load timing, whichever stage
				// groups were refreshed.
				AssetBundleManager.Instance.ReserveDownloadAssetBundle(outParam._19, AssetBundleManager.LoadTiming.MainMenuTop);
				// マルチエリア
				if(outParam._20 != 0){
					CommonDataManager.Instance.m_StageData.m_MultiArea_Active = (outParam._20 != 0);
					CommonDataManager.Instance.m_StageData.m_MultiArea_MasterVer = outParam._21;
					CommonDataManager.Instance.m_StageData.m_MultiArea_DATA = outParam._22;
				}
				// マルチステージ
				if(outParam._23 != 0){
					CommonDataManager.Instance.m_StageData.m_MultiStage_Active = (outParam._23 != 0);
					CommonDataManager.Instance.m_StageData.m_MultiStage_MasterVer = outParam._24;
					CommonDataManager.Instance.m_StageData.m_MultiStage_DATA = outParam._25;
				}
				// マルチイベントエリア
				if(outParam._26 != 0){
					CommonDataManager.Instance.m_StageData.m_MultiEventArea_Active = (outParam._26 != 0);
					CommonDataManager.Instance.m_StageData.m_MultiEventArea_MasterVer = outParam._27;
					CommonDataManager.Instance.m_StageData.m_MultiEventArea_DATA = outParam._28;
				}
				// マルチイベントステージ
				if(outParam._29 != 0){
					CommonDataManager.Instance.m_StageData.m_MultiEventStage_Active = (outParam._29 != 0);
					CommonDataManager.Instance.m_StageData.m_MultiEventStage_MasterVer = outParam._30;
					CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA = outParam._31;
				}
				CommonDataManager.Instance.m_UserData.m_UnitExCntMax = outParam._32;
				// A non-zero _33 triggers a search for the newest normal area. The search reads
				// m_NormalArea_DATA, either just refreshed above or as cached.
				if(outParam._33 != 0){
					nwDataDungeonSearchNewArea();
				}
				// Runs after the multi event areas are assigned, so it sees the current array.
				MultiActiveChk(outParam._34);
				OpenMaxDifID = outParam._35;
				LHDebug.LogWarning("OpenID:" + OpenMaxDifID);
				KpiBattle.SetNwDataAdSDK(outParam._36);
				CommonDataManager.Instance.m_UserData.m_GuerrillaID = outParam._37;
				// The guerrilla id is sent as an analytics event on every successful top request,
				// even when it has not changed.
				string eventName = string.Format("ゲリラID {0}", CommonDataManager.Instance.m_UserData.m_GuerrillaID);
				GrowthPush.TrackEvent(eventName);
			}
			if(del != null){
				del(result);
			}
		});
	}

	/// <summary>
	/// IsMultiActive is true only when at least one multi event area is cached and flg is 0. For
	/// example, 3 cached areas with flg 0 give true, while 3 areas with flg 1, or 0 areas with any
	/// flg, give false. m_MultiEventArea_DATA must not be null, since its Length is read.
	/// </summary>
	private void MultiActiveChk(int flg)
	{
		bool hasMultiEventArea = CommonDataManager.Instance.m_StageData.m_MultiEventArea_DATA.Length > 0;
		bool isFlagOff = (flg == 0);
		IsMultiActive = hasMultiEventArea && isFlagOff;
	}

	/// <summary>
	/// Multiplayer start results arrive from outside this class and go into the same shared field
	/// as single-play starts. Unlike the single-play path, NeedSuspendSave and the suspended
	/// command are not touched here.
	/// </summary>
	public void SetNwCmdMultiplayStartResult(NwCmdMultiplayStart.OutParam param)
	{
		m_DungeonStart_DATA = new DungeonDATA(param);
	}

	/// <summary>
	/// Stores the host's clear result, sets _05 to 1 on the selected multi event stage (matched by
	/// stage master id), then reruns the area check. checkAreaAllClear uses the multi lists only
	/// when m_IsMulti is set.
	/// </summary>
	public void SetNwCmdMultiplayClearResult(NwCmdMultiplayClear.OutParam param)
	{
		m_DungeonClear_DATA = new DungeonClearDATA(param);
		getSelectMultiEventStageData()._05 = 1;
		checkAreaAllClear();
	}

	/// <summary>
	/// Same sequence as the host clear. The guest response has no release lists or area clear list,
	/// so those stay null in the stored result.
	/// </summary>
	public void SetNwCmdMultiplayGuestclearResult(NwCmdMultiplayGuestclear.OutParam param)
	{
		m_DungeonClear_DATA = new DungeonClearDATA(param);
		getSelectMultiEventStageData()._05 = 1;
		checkAreaAllClear();
	}

	/// <summary>
	/// Finds the normal area with the highest _00 and records it as the new open area. areas[0]
	/// only seeds the maximum, and the recorded area is the last element from index 1 onward that
	/// raised it. For _00 values 3, 7, 5, the loop sets maxId to 7 at index 1 and records areas[1].
	/// The array needs at least one element, because areas[0] is read first. When nothing is
	/// recorded, m_NewOpenArea_DATA keeps its old value.
	/// </summary>
	private void nwDataDungeonSearchNewArea()
	{
		NwDataDungeonNormalArea[] areas = CommonDataManager.Instance.m_StageData.m_NormalArea_DATA;
		NwDataDungeonNormalArea newArea = null;
		int maxId = areas[0]._00;
		for(int i = 1; i < areas.Length; ++ i)
		{
			if(areas[i]._00 > maxId)
			{
				maxId = areas[i]._00;
				newArea = areas[i];
			}
		}
		if(newArea != null)
		{
			CommonDataManager.Instance.m_StageData.m_NewOpenArea_DATA = newArea;
		}
	}

	/// <summary>
	/// Returns the first normal stage whose _01 equals m_SelectArea and whose _02 equals
	/// m_SelectStage, or the type's default when none matches. The array is copied into a list only
	/// so Find can be used.
	/// </summary>
	private NwDataDungeonNormalStage getSelectStageData()
	{
		List<NwDataDungeonNormalStage> list = new List<NwDataDungeonNormalStage>(CommonDataManager.Instance.m_StageData.m_NormalStage_DATA);
		return list.Find(n => n._01 == CommonDataManager.Instance.m_StageData.m_SelectArea && n._02 == CommonDataManager.Instance.m_StageData.m_SelectStage);
	}

	/// <summary>
	/// Event and multi event stages are matched on _00 against m_SelectStageMasterId, not on area
	/// and stage numbers.
	/// </summary>
	private NwDataDungeonEventStage getSelectEventStageData()
	{
		List<NwDataDungeonEventStage> list = new List<NwDataDungeonEventStage>(CommonDataManager.Instance.m_StageData.m_EventStage_DATA);
		return list.Find(n => n._00 == CommonDataManager.Instance.m_StageData.m_SelectStageMasterId);
	}

	private NwDataMultiStageInfo getSelectMultiEventStageData()
	{
		List<NwDataMultiStageInfo> list = new List<NwDataMultiStageInfo>(CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA);
		return list.Find(n => n._00 == CommonDataManager.Instance.m_StageData.m_SelectStageMasterId);
	}

	// 選択エリアの全ステージがクリア済みならエリアをクリア済みにする
	private void checkAreaAllClear()
	{
		int areaId = CommonDataManager.Instance.m_StageData.m_SelectArea;
		LHDebug.LogWarning("Select Area ID:" + areaId);
		// m_IsMulti is tested before m_AreaType, so multiplayer uses the multi lists whatever the
		// area type is.
		if(CommonDataManager.Instance.m_StageData.m_IsMulti)
		{
			foreach(var stage in CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA){
				if(areaId == stage._01 && stage._05 == 0){
					return;
				}
			}
			foreach(var area in CommonDataManager.Instance.m_StageData.m_MultiEventArea_DATA){
				if(areaId == area._00){
					// The area entry is changed through the foreach variable, so the cached array
					// holds the update. The break stops at the first matching id.
					area._02 = 0;
					area._01 = 1;
					break;
				}
			}
		}
		else if(CommonDataManager.Instance.m_StageData.m_AreaType == 0)
		{
			foreach(var stage in CommonDataManager.Instance.m_StageData.m_NormalStage_DATA){
				if(areaId == stage._01 && stage._05 == 0){
					return;
				}
			}
			foreach(var area in CommonDataManager.Instance.m_StageData.m_NormalArea_DATA){
				if(areaId == area._00){
					area._02 = 0;
					area._01 = 1;
					break;
				}
			}
		}
		else
		{
			foreach(var stage in CommonDataManager.Instance.m_StageData.m_EventStage_DATA){
				if(areaId == stage._01 && stage._05 == 0){
					return;
				}
			}
			foreach(var area in CommonDataManager.Instance.m_StageData.m_EventArea_DATA){
				if(areaId == area._00){
					area._02 = 0;
					area._01 = 1;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only raises NeedSuspendSave. It is called on a successful single-play start.
	/// </summary>
	static public void StartSinglePlay()
	{
		NetworkManager.Instance.NeedSuspendSave = true;
	}

	/// <summary>
	/// Lowers NeedSuspendSave after a successful fail or clear response.
	/// </summary>
	static public void EndSinglePlay()
	{
		NetworkManager.Instance.NeedSuspendSave = false;
	}
	
	/// <summary>
	/// One reward line holding type, master id and amount. The parameterless constructor leaves all
	/// three at 0.
	/// </summary>
	public class RewardItemDATA
	{
		public int	m_ItemType;	// アイテム種類
		public int	m_ItemId;	// アイテムマスタID
		public int	m_ItemNum;	// アイテム数量

		public RewardItemDATA() {}
		public RewardItemDATA(int _ItemType, int _ItemId, int _ItemNum)
		{
			m_ItemType = _ItemType;
			m_ItemId = _ItemId;
			m_ItemNum = _ItemNum;
		}
	}

	/// <summary>
	/// Battle setup for one run, built from either the single-play or the multiplayer start
	/// response. Besides copying wave, enemy, skill and routine data, both constructors write stage
	/// logic levels into m_StageData and queue asset bundles, so building one has side effects.
	/// </summary>
	public class DungeonDATA
	{
		public int					m_OP_Senario_ID;				// OPシナリオID
		public int					m_ED_Senario_ID;				// EDシナリオID
		public int					m_GachaPoint;
		public int inviteCount;
		public List<WaveDATA>		m_WaveList;						// ウェーブリスト
		public List<EnemyMasterDATA>	m_EnemyMasterDATA;				// 敵モンスター情報データ
		public List<EnemySkillMasterDATA>	m_EnemySkillMasterDATA;		// 敵スキル情報データ
		public List<EnemyRoutineMasterDATA>	m_EnemyRoutineMasterDATA;	// エネミールーチンデータ
		/// <summary>
		/// Set only by the multiplayer constructor, so it stays 0 for single-play starts.
		/// </summary>
		public int					m_LotRewardFlag;				// 抽選報酬付与フラグ
		
		public DungeonDATA(){}
		public DungeonDATA(NwCmdDungeonStart.OutParam data)
		{
			m_OP_Senario_ID			= data._01;	// OPシナリオID
			m_ED_Senario_ID			= data._02;	// EDシナリオID
			m_GachaPoint			= data._03;
			
			// 型の異なるものを転換
			{
				m_WaveList		= new List<WaveDATA>();
				m_EnemyMasterDATA	= new List<EnemyMasterDATA>();
				m_EnemySkillMasterDATA	= new List<EnemySkillMasterDATA>();
				
				SetWave( data._04 );
				SetEnemyMaster( data._05 );
				SetEnemySkillMaster( data._06 );
				SetStageInfo( data._07 );
			}
			// Routine data comes from _09 in both constructors.
			SetEnemyRoutineMaster( data._09 );

			// A TutorialProgress of 5 or more queues the skill bundle for the Game timing. Lower
			// values, such as 3, queue it for TutorialBattle.
			AssetBundleManager.LoadTiming timing = (NetworkManager.Instance.Auth.TutorialProgress >= 5) ? AssetBundleManager.LoadTiming.Game : AssetBundleManager.LoadTiming.TutorialBattle;
			NwLogger.AddLog("loadTiming: "+ timing);
			AssetBundleManager.Instance.ReserveDownloadAssetBundle(data._08, timing); // SKILL_JSON
			// deck
			List<string> useNo = CommonDataManager.Instance.GetUseNo_5cards_NowDeck();
			for(int i = 0; i < 5; ++ i)
			{
				int characterID = CommonDataManager.Instance.GetCharacterID_UseCards(useNo[i]);
				string name = AssetBundleHelper.Instance.GetCommonUnitIllustName(characterID);
				AssetBundleManager.Instance.ReserveDownloadAssetBundle(name);
				NwLogger.AddLog("deck unit: "+ characterID + " " + name);
			}
			// friend
			CommonDataManager.cls_oneFriendData cls_ret = CommonDataManager.Instance.m_FriendData.M_selectFriendData;
			string name2 = AssetBundleHelper.Instance.GetCommonUnitIllustName(cls_ret.m_UnitMastarID);
			AssetBundleManager.Instance.ReserveDownloadAssetBundle(name2);
			NwLogger.AddLog("deck friend: "+ cls_ret.m_UnitMastarID +" "+ name2);
			// enemy
			foreach(var r in data._05){
				string name3 = AssetBundleHelper.Instance.GetCommonUnitIllustName(r._00);
				AssetBundleManager.Instance.ReserveDownloadAssetBundle(name3);
				NwLogger.AddLog("enemy: " + r._00 + " " + r._01 + " " + name3);
			}
			// bg
			int bgId = StageManager.GetStageBgId();
			AssetBundleHelper.Instance.ReserveDownloadGameBG(bgId);
			NwLogger.WriteLog("bg: "+ bgId);
		}
		
		/// <summary>
		/// Multiplayer start layout. Waves sit at _03 instead of _04, and _06 carries the lot
		/// reward flag. Bundles are queued for the Game timing only, and no deck, friend or enemy
		/// illustrations are reserved.
		/// </summary>
		public DungeonDATA(NwCmdMultiplayStart.OutParam data)
		{
			m_OP_Senario_ID			= data._01;	// OPシナリオID
			m_ED_Senario_ID			= data._02;	// EDシナリオID
			// 型の異なるものを転換
			{
				SetWave( data._03 );
				SetEnemyMaster( data._04 );
				SetEnemySkillMaster( data._05 );
				m_LotRewardFlag = data._06;
				SetStageInfo( data._07 );
			}
			AssetBundleManager.Instance.ReserveDownloadAssetBundle(data._08, AssetBundleManager.LoadTiming.Game); // SKILL_JSON
			AssetBundleHelper.Instance.ReserveDownloadGameBG(StageManager.GetStageBgId());
			SetEnemyRoutineMaster( data._09 );
		}

		/// <summary>
		/// Each call discards the previous list and copies every wave's twelve fields in order. An
		/// empty array gives an empty list.
		/// </summary>
		public void SetWave(NwDataWave[] data)
		{
			m_WaveList = new List<WaveDATA>();

			foreach(var d in data){
				WaveDATA list = new WaveDATA(
						d._00, d._01, d._02, d._03, d._04, d._05, d._06, d._07, d._08, d._09, d._10, d._11);
				m_WaveList.Add(list);
			}
		}

		/// <summary>
		/// Works like SetWave, with twelve positional fields per enemy; _01 and _09 are the two
		/// string fields.
		/// </summary>
		public void SetEnemyMaster(NwDataEnemyMaster[] data)
		{
			m_EnemyMasterDATA = new List<EnemyMasterDATA>();

			foreach(var d in data){
				EnemyMasterDATA list = new EnemyMasterDATA(
						d._00, d._01, d._02, d._03, d._04, d._05, d._06, d._07, d._08, d._09, d._10, d._11);
				m_EnemyMasterDATA.Add(list);
			}
		}

		/// <summary>
		/// Each entry keeps both the raw server record and the typed Param built from it by
		/// ToParam.
		/// </summary>
		public void SetEnemySkillMaster(NwDataEnemySkillMaster[] data)
		{
			m_EnemySkillMasterDATA = new List<EnemySkillMasterDATA>();

			foreach(var d in data){
				m_EnemySkillMasterDATA.Add(new EnemySkillMasterDATA(d));
			}
		}

		/// <summary>
		/// Null entries produce routine objects with id 0 and no turn list, because the routine
		/// constructor returns early on null.
		/// </summary>
		public void SetEnemyRoutineMaster(NwDataEnemyRoutineMaster[] data)
		{
			m_EnemyRoutineMasterDATA = new List<EnemyRoutineMasterDATA>();

			foreach(var d in data){
				m_EnemyRoutineMasterDATA.Add(new EnemyRoutineMasterDATA(d));
			}
		}

		/// <summary>
		/// Same mapping as the outer static CreateReward, but as an instance method of DungeonDATA.
		/// </summary>
		public List<RewardItemDATA> CreateReward(NwDataRewardItem[] data)
		{
			List<RewardItemDATA> list = new List<RewardItemDATA>();
			foreach(var r in data) {
				list.Add(new RewardItemDATA(r._00, r._01, r._02));
			}
			return list;
		}

		/// <summary>
		/// Writes only _00 and _01 into the shared stage data, where the stock and boost card logic
		/// levels are kept.
		/// </summary>
		public void SetStageInfo(NwDataStageInfo data)
		{
			CommonDataManager.Instance.m_StageData.m_logicLv_StockCard = data._00;
			CommonDataManager.Instance.m_StageData.m_logicLv_BoostCard = data._01;
		}
		

		/// <summary>
		/// Plain copy of one wave entry. The twelve server values are stored unchanged.
		/// </summary>
		public class WaveDATA
		{
			public int				m_EnemyMaster;		// エネミーマスタID
			public int				m_LV;				// レベル
			public int				m_HP;				// HP
			public int				m_ATK;				// 攻撃力
			public int				m_SP;				// スピード
			public int				m_DEF;				// 防御力
			public int				m_DropType;
			public int				m_DropCoin;
			public int				m_WaveNum;
			public int				m_DropCoinMust;
			public int				m_Turn;
			public int				m_Routine;
			
			public WaveDATA(){}
			public WaveDATA(int _EnemyMaster, int _LV, int _HP, int _ATK, int _SP, int _DEF,
								int _DropType, int _DropCoin, int _WaveNum, int _DropCoinMust, int _Turn, int _Routine
						)
			{
				m_EnemyMaster	= _EnemyMaster;
				m_LV			= _LV;
				m_HP			= _HP;
				m_ATK			= _ATK;
				m_SP			= _SP;
				m_DEF			= _DEF;

				m_DropType		= _DropType;
				m_DropCoin		= _DropCoin;
				m_WaveNum		= _WaveNum;
				m_DropCoinMust	= _DropCoinMust;
				m_Turn			= _Turn;
				m_Routine		= _Routine;
			}
		}

		public class EnemyMasterDATA
		{
			public int					m_Id;				// エネミーマスタID
			public string				m_Name;				// 名称
			public int					m_Size;				// サイズ
			public int					m_Element;			// 属性
			public int					m_Type;				// 種別
			public int					m_SkillId_1;		// スキルID1
			public int					m_SkillId_2;		// スキルID2
			public int					m_SkillId_3;		// スキルID3
			public int					m_Turn;				// ターン
			public string				m_UnitTexName;		// ユニット画像名称
			public int					m_Tribe;			// 種族
			public int					m_DropUnitID;		// ドロップユニットID

			public EnemyMasterDATA(){}
			public EnemyMasterDATA(int _Id, string _Name, int _Size, int _Element, int _Type, int _SkillId_1,
										int _SkillId_2, int _SkillId_3, int _Turn, string _UnitTexName,
										int _Tribe, int _DropUnitID
								)
			{
				m_Id			= _Id;
				m_Name			= _Name;
				m_Size			= _Size;
				m_Element		= _Element;
				m_Type			= _Type;
				m_SkillId_1		= _SkillId_1;
				m_SkillId_2		= _SkillId_2;
				m_SkillId_3		= _SkillId_3;
				m_Turn			= _Turn;
				m_UnitTexName	= _UnitTexName;
				m_Tribe			= _Tribe;
				m_DropUnitID	= _DropUnitID;
			}
		}
		
		/// <summary>
		/// Pairs the raw server record with the typed Param. ToParam does the conversion once, at
		/// construction.
		/// </summary>
		public class EnemySkillMasterDATA
		{
			public EnemySkillMaster.Param param;
			public NwDataEnemySkillMaster data;
			
			public EnemySkillMasterDATA(){}
			public EnemySkillMasterDATA(NwDataEnemySkillMaster data)
			{
				this.data = data;
				this.param = ToParam(data);
			}
			
			/// <summary>
			/// Converts the positional record field by field. Integer codes are cast straight to
			/// the EnemySkillMaster enums, and a C# cast does no range check, so an unknown code
			/// becomes an undefined enum value. _13 and _43 become booleans through &gt; 0. Fields
			/// are not read in order: _44 and _45 hold the repeat minimum and maximum, _46 and _47
			/// the countdown timings, and _48 to _54 the counter and probability values.
			/// </summary>
			public EnemySkillMaster.Param ToParam(NwDataEnemySkillMaster data)
			{
				var param = new EnemySkillMaster.Param();
				
				// スキルID
				param.skill_id								= data._00;
				// スキル名
				param.name									= data._01;
				// スキル種別
				param.type									= (EnemySkillMaster.Type)data._02;
				// 攻撃対象
				param.powerTarget							= (EnemySkillMaster.PowerTarget)data._03;
				// スキル属性名
				param.element								= (EnemySkillMaster.Element)data._04;
				
				// 攻撃力算出方法
				param.attackCalcType						= (EnemySkillMaster.AttackCalcType)data._05;
				// エフェクトの攻撃先（戦闘開始時、対プレイヤー）
				param.attackSourceStart_toPlayer			= (EnemySkillMaster.AttackSource)data._06;
				// エフェクトの攻撃先（戦闘開始時、対エネミー全員）
				param.attackSourceStart_toEnemyGroup		= (EnemySkillMaster.AttackSource)data._07;
				// エフェクトの攻撃先（戦闘開始時）　対エネミー自身
				param.attackSourceStart_toMySelf			= (EnemySkillMaster.AttackSource)data._08;
				// エフェクトの攻撃先（残存時、対プレイヤー）
				param.attackSourceRemain_toPlayer			= (EnemySkillMaster.AttackSource)data._09;
				// エフェクトの攻撃先（残存時、対エネミー全員）
				param.attackSourceRemain_toEnemyGroup		= (EnemySkillMaster.AttackSource)data._10;
				// エフェクトの攻撃先（残存時）　対エネミー自身
				param.attackSourceRemain_toMySelf			= (EnemySkillMaster.AttackSource)data._11;
				// 状態異常等ターン
				param.turnPlayerStatusAilement				= data._12;
				// 永続（バフデバフ）
				param.isPermanent							= (data._13 > 0);
				// 連撃数
				param.cnt_atkRepeat							= data._14;
				// 連撃数 最小
				param.cnt_atkRepeat_Min						= data._44;
				// 連撃数 最大
				param.cnt_atkRepeat_Max						= data._45;
				// エフェクトの状態異常等種類
				param.type_playerStatusAilement				= (PlayerStatusAilement.STATUS)data._15;
				// 効果量の使用パラメータ
				param.useParameter_PlayerStatusAilement		= (EnemySkillMaster.UseParameter)data._16;
				// 効果量乗算
				param.valueMul_PlayerStatusAilement			= data._17;
				// 効果量加算
				param.valueAdd_PlayerStatusAilement			= data._18;
				
				// 効果（戦闘開始時）　値１
				param.value1_start							= data._19;
				// 効果（戦闘開始時）　値２
				param.value2_start							= data._20;
				// 効果（戦闘開始時）　値３
				param.value3_start							= data._21;
				// 効果（残存時）　値１
				param.value1_remain							= data._22;
				// 効果（残存時）　値２
				param.value2_remain							= data._23;
				// 効果（残存時）　値３
				param.value3_remain							= data._24;

				// Each skill has two follow-up actions. Index 0 takes _25 to _29 plus _46, and
				// index 1 takes _30 to _34 plus _47. All six arrays share this length, so a third
				// action would need a larger ACT_MAX and new field mappings.
				const int ACT_MAX = 2;
				param.types_action							= new EnemySkillMaster.SkillActionType[ACT_MAX];
				param.countDownTiming						= new EnemySkillMaster.CountDownTiming[ACT_MAX];
				param.delayTurns_action						= new int[ACT_MAX];
				param.continueTurns_action					= new int[ACT_MAX];
				param.elements_action						= new EnemySkillMaster.Element[ACT_MAX];
				param.values_action							= new float[ACT_MAX];

				// 追加効果第一 種類
				param.types_action[0]						= (EnemySkillMaster.SkillActionType)data._25;
				// カウント数値 カウントダウン タイミング
				param.countDownTiming[0]					= (EnemySkillMaster.CountDownTiming)data._46;
				// 追加効果第一 効果発動までターン
				param.delayTurns_action[0]					= data._26;
				// 追加効果第一 効果ターン数
				param.continueTurns_action[0]				= data._27;
				// 追加効果第一 ロック対象属性
				param.elements_action[0]					= (EnemySkillMaster.Element)data._28;
				// 追加効果第一
				param.values_action[0]						= data._29;

				// 追加効果第二 種類
				param.types_action[1]						= (EnemySkillMaster.SkillActionType)data._30;
				// カウント数値 カウントダウン タイミング
				param.countDownTiming[1]					= (EnemySkillMaster.CountDownTiming)data._47;
				// 追加効果第二 効果発動までターン
				param.delayTurns_action[1]					= data._31;
				// 追加効果第ニ 効果ターン数
				param.continueTurns_action[1]				= data._32;
				// 追加効果第ニ ロック対象属性
				param.elements_action[1]					= (EnemySkillMaster.Element)data._33;
				// 追加効果第ニ
				param.values_action[1]						= data._34;

				// 使用SE　スキル発動時
				param.seId_Start							= data._35;
				// 使用SE　弾道演出時
				param.seId_Ballstic							= data._36;
				// 使用SE　ヒット演出時
				param.seId_Hit								= data._37;
				// 使用SE　回復演出時
				param.seId_Recovery							= data._38;
				// 発動時エフェクト
				param.effectId_Start						= data._39;
				// 弾道演出
				param.effectId_Ballstic						= data._40;
				// ヒット演出
				param.effectId_Hit							= data._41;
				// 回復演出
				param.effectId_Recovery						= data._42;
				// 未使用
				param.isNotUsed								= (data._43 > 0);

				// 反撃スキル 対象：攻撃タイプ系
				param.counterAttackSource					= (EnemySkillMaster.CounterAttackSource)data._48;
				// 反撃スキル 対象：攻撃タイプ系
				param.value_counter							= data._49;
				// 対象：カテゴリ別通常攻撃
				param.condition_counter_category_attack		= (EnemySkillMaster.ConditionCounterCategoryAttack)data._50;
				// 対象：属性別通常攻撃
				param.condition_counter_element_attack		= (EnemySkillMaster.ConditionCounterElementAttack)data._51;
				//  無効処理　SE
				param.seId_AttackBuff						= data._52;
				//  無効処理　Effect
				param.effectId_AttackBuff					= data._53;
				// スキル発生確率
				param.probability_skill_action				= data._54;

				return param;
			}
		}

		/// <summary>
		/// Routine of ten turn entries: m_Turn[i] holds field _(i+1), so m_Turn[0] is _01 and
		/// m_Turn[9] is _10.
		/// </summary>
		public class EnemyRoutineMasterDATA
		{
			public int				m_RoutineId;				// ルーチンID
			public List<int>		m_Turn;						// ターン

			public EnemyRoutineMasterDATA(){}

			public EnemyRoutineMasterDATA(NwDataEnemyRoutineMaster data)
			{
				// A null record leaves m_RoutineId at 0 and m_Turn null, so readers must handle a
				// missing list.
				if (data == null) return;

				m_RoutineId				= data._00;
				m_Turn					= new List<int>();
				m_Turn.Add(data._01);
				m_Turn.Add(data._02);
				m_Turn.Add(data._03);
				m_Turn.Add(data._04);
				m_Turn.Add(data._05);
				m_Turn.Add(data._06);
				m_Turn.Add(data._07);
				m_Turn.Add(data._08);
				m_Turn.Add(data._09);
				m_Turn.Add(data._10);
			}
		}
	}
	
	/// <summary>
	/// Fail result. Building it also writes the guerrilla id and stamina into the shared user data.
	/// </summary>
	public class DungeonFailDATA
	{
		public int m_Version;
		public int m_StaminaMax;
		public int m_StaminaCur;
		public string m_StaminaRecoveryTime;
		public int m_GuerrillaId;
		
		public DungeonFailDATA(NwCmdDungeonFail.OutParam data)
		{
			m_Version = data._00;
			m_StaminaMax = data._01;
			m_StaminaCur = data._02;
			m_StaminaRecoveryTime = data._03;
			m_GuerrillaId = data._04;
			CommonDataManager.Instance.m_UserData.m_GuerrillaID = m_GuerrillaId;
			
			CommonDataManager.Instance.m_UserData.SetStamina(m_StaminaMax, m_StaminaCur, m_StaminaRecoveryTime);
		}
	}
	
	/// <summary>
	/// Clear result built from one of three responses, and every constructor calls SetStamina.
	/// Single play fills the normal and event release lists, the multi drop list and the area clear
	/// reward data. A host multiplayer clear fills the multi release lists, first meet bonus, lot,
	/// area clear and stage clear rewards. A guest clear fills only drops, first meet bonus, lot
	/// and stage clear rewards. Fields a constructor does not set stay null or 0.
	/// </summary>
	public class DungeonClearDATA
	{
		public int								m_Version;					// 版数
		public int								m_StaminaMax;				// アクティブポイント初期値（最大値）
		public int								m_StaminaCur;				// アクティブポイント（現在値）
		public string							m_StaminaRecoveryTime;		// アクティブポイント(最終回復日時) YYYYMMDD
		public int								m_GetExp;					// 獲得ユニットの経験値
		public int								m_TotalExp;					// スカウトマスタレベル
		public int								m_DropMoney;				// 獲得コイン
		public int								m_Money;					// プレイヤー所持コイン数（参考値）
		public int								m_AreaClearRewardType;		// エリアクリア追加報酬タイプ
		public int								m_AreaClearRewardId;		// エリアクリア追加報酬アイテムID
		public int								m_AreaClearRewardNum;		// エリアクリア追加報酬アイテム数

		private List<DropPlayerUnitDATA>		m_DropPlayerUnitList;		// ドロップユニットリスト
		
		private List<ReleaseNormalAreaDATA>		m_ReleaseNormalAreaList;	// ノーマルエリアリリースユニットリスト
		private List<ReleaseNormalStageDATA>	m_ReleaseNormalStageList;	// ノーマルステージリリースユニットリスト
		private List<ReleaseEventAreaDATA>		m_ReleaseEventAreaist;		// イベントエリアリリースユニットリスト
		private List<ReleaseEventStageDATA>		m_ReleaseEventStageList;	// イベントステージリリースユニットリスト

		private List<ReleaseMultiAreaDATA>		m_ReleaseMultiAreaList;		// マルチエリアリリースユニットリスト
		private List<ReleaseMultiStageDATA>		m_ReleaseMultiStageList;	// マルチステージリリースユニットリスト
		
		private List<RewardItemDATA>					m_LotRewardDATA;
		private List<RewardItemDATA>					m_DropMultiUnitList;
		private MultiFirstMeetBonusDATA					m_MultiFirstMeetBonus;
		private List<RewardItemDATA>					m_AreaClearRewardList;

		public bool							m_StageClearRewardFlag;
		private List<RewardItemDATA>					m_StageClearRewardList;
		public int								m_StageClearExp;
		public int								m_StageClearMoney;
		
		public int								m_Difficulty;
		private List<RewardItemDATA>			m_AreaClearRewardDATA;		// エリアクリア報酬
		public int								m_GuerrillaId;

		public DungeonClearDATA(){}
		public DungeonClearDATA(NwCmdDungeonClear.OutParam data)
		{
			m_Version				= data._00;
			m_StaminaMax			= data._01;
			m_StaminaCur			= data._02;
			m_StaminaRecoveryTime	= data._03;
			m_GetExp				= data._04;
			m_TotalExp				= data._05;
			m_DropMoney				= data._06;
			m_Money					= data._07;
			m_AreaClearRewardType	= data._08;
			m_AreaClearRewardId		= data._09;
			m_AreaClearRewardNum	= data._10;
			
			CommonDataManager.Instance.m_UserData.SetStamina(m_StaminaMax, m_StaminaCur, m_StaminaRecoveryTime);

			SetDropPlayerUnitDATA( data._11 );
			SetReleaseNormalAreaDATA( data._12 );
			SetReleaseNormalStageDATA( data._13 );
			SetReleaseEventAreaDATA( data._14 );
			SetReleaseEventStageDATA( data._15 );
			m_DropMultiUnitList = new List<RewardItemDATA>();
			// Each multi drop entry becomes a reward of type 0, with its id from _00 and its count
			// from _01.
			foreach(var rd16 in data._16){
				m_DropMultiUnitList.Add(new RewardItemDATA(0,rd16._00,rd16._01));			}
			
			m_Difficulty = data._17;
			// _18 may be null, in which case m_AreaClearRewardDATA stays null instead of becoming
			// an empty list.
			if(data._18 != null){
				// CreateReward here resolves to the static DungeonNetWork method, not to
				// DungeonDATA's instance copy.
				m_AreaClearRewardDATA = CreateReward(data._18);
			}
			
			m_GuerrillaId	= data._19;

			// Only the single-play constructor updates the guerrilla id; the multiplayer
			// constructors leave it unchanged.
			CommonDataManager.Instance.m_UserData.m_GuerrillaID = m_GuerrillaId;
		}

		public DungeonClearDATA(NwCmdMultiplayClear.OutParam data)
		{
			m_Version				= data._00;
			m_StaminaMax			= data._01;
			m_StaminaCur			= data._02;
			m_StaminaRecoveryTime	= data._03;
			m_GetExp				= data._04;
			m_TotalExp				= data._05;
			m_DropMoney				= data._06;
			m_Money					= data._07;

			CommonDataManager.Instance.m_UserData.SetStamina(m_StaminaMax, m_StaminaCur, m_StaminaRecoveryTime);

			SetDropPlayerUnitDATA( data._08 );
			SetReleaseMultiAreaDATA( data._09 );
			SetReleaseMultiStageDATA( data._10 );
			
			// The bonus record is read without a null check, so data._11 must be present.
			m_MultiFirstMeetBonus = new MultiFirstMeetBonusDATA(data._11);
			m_LotRewardDATA = CreateReward(data._12);
			m_AreaClearRewardList = CreateReward(data._13);
			
			// Any positive _14 turns the flag on. When it is off, the stage clear list is null
			// rather than empty, and _15 is never read.
			m_StageClearRewardFlag = data._14 > 0 ? true : false;
			m_StageClearRewardList = m_StageClearRewardFlag ? CreateReward(data._15) : null;
			m_StageClearExp = data._16;
			m_StageClearMoney = data._17;
		}

		public DungeonClearDATA(NwCmdMultiplayGuestclear.OutParam data)
		{
			m_Version				= data._00;
			m_StaminaMax			= data._01;
			m_StaminaCur			= data._02;
			m_StaminaRecoveryTime	= data._03;
			m_GetExp				= data._04;
			m_TotalExp				= data._05;
			m_DropMoney				= data._06;
			m_Money					= data._07;
			CommonDataManager.Instance.m_UserData.SetStamina(m_StaminaMax, m_StaminaCur, m_StaminaRecoveryTime);
			SetDropPlayerUnitDATA(data._08);
			m_MultiFirstMeetBonus = new MultiFirstMeetBonusDATA(data._09);
			m_LotRewardDATA = CreateReward(data._10);
			
			m_StageClearRewardFlag = data._11 > 0 ? true : false;
			// Same flag rule as the host result, using _11 and _12.
			m_StageClearRewardList = m_StageClearRewardFlag ? CreateReward(data._12) : null;
			m_StageClearExp = data._13;
			m_StageClearMoney = data._14;
		}
		
		/// <summary>
		/// Only some lists have getters. For a guest clear, AreaClearRewardList is null because
		/// that constructor never sets it.
		/// </summary>
		public List<DropPlayerUnitDATA> M_DropPlayerUnitList { get { return m_DropPlayerUnitList; } }
		public List<RewardItemDATA> M_DropMultiUnitList { get { return m_DropMultiUnitList; } }
		public MultiFirstMeetBonusDATA MultiFirstMeetBonus { get { return m_MultiFirstMeetBonus; } }
		public List<RewardItemDATA> AreaClearRewardList { get { return m_AreaClearRewardList; } }
		public List<RewardItemDATA> StageClearRewardList { get { return m_StageClearRewardList; } }

		/// <summary>
		/// Each call replaces the list. Entries copy twelve positional fields, with _00 and _06 as
		/// the strings.
		/// </summary>
		public void SetDropPlayerUnitDATA(NwDataPlayerUnit[] data)
		{
			m_DropPlayerUnitList = new List<DropPlayerUnitDATA>();

			foreach(var d in data){
				DropPlayerUnitDATA list = new DropPlayerUnitDATA(
						d._00, d._01, d._02, d._03, d._04, d._05, d._06, d._07, d._08, d._09, d._10, d._11);
				m_DropPlayerUnitList.Add(list);
			}
		}

		public void SetReleaseNormalAreaDATA(NwDataDungeonNormalArea[] data)
		{
			m_ReleaseNormalAreaList	= new List<ReleaseNormalAreaDATA>();

			foreach(var d in data){
				ReleaseNormalAreaDATA list = new ReleaseNormalAreaDATA(
						d._00, d._01, d._02, d._03, d._04, d._05, d._06, d._07, d._08, d._09, d._10, d._11, d._12, d._13, d._14);
				m_ReleaseNormalAreaList.Add(list);
			}
		}

		public void SetReleaseNormalStageDATA(NwDataDungeonNormalStage[] data)
		{
			m_ReleaseNormalStageList = new List<ReleaseNormalStageDATA>();
			// The KPI helper receives the newly released normal stages before they are copied.
			KpiCommon.SetClearStageId(data);

			foreach(var d in data){
				ReleaseNormalStageDATA list = new ReleaseNormalStageDATA(
						d._00, d._01, d._02, d._03, d._04, d._05, d._06, d._07, d._08, d._09, d._10, d._11, d._12, d._13);
				m_ReleaseNormalStageList.Add(list);
			}
		}

		public void SetReleaseEventAreaDATA(NwDataDungeonEventArea[] data)
		{
			m_ReleaseEventAreaist = new List<ReleaseEventAreaDATA>();

			foreach(var d in data) {
				ReleaseEventAreaDATA list = new ReleaseEventAreaDATA(
						d._00, d._01, d._02, d._03, d._04, d._05, d._06, d._07, d._08, d._09, d._10, d._11, d._12, d._13, d._14);
				m_ReleaseEventAreaist.Add(list);
			}
		}

		public void SetReleaseEventStageDATA(NwDataDungeonEventStage[] data)
		{
			m_ReleaseEventStageList = new List<ReleaseEventStageDATA>();

			foreach(var d in data){
				ReleaseEventStageDATA list = new ReleaseEventStageDATA(
						d._00, d._01, d._02, d._03, d._04, d._05, d._06, d._07, d._08, d._09, d._10, d._11, d._12, d._13);
				m_ReleaseEventStageList.Add(list);
			}
		}

		/// <summary>
		/// Multi areas carry sixteen fields. The last one is an int array, and assigning it stores
		/// the same array reference, not a copy.
		/// </summary>
		public void SetReleaseMultiAreaDATA(NwDataMultiAreaInfo[] data)
		{
			m_ReleaseMultiAreaList	= new List<ReleaseMultiAreaDATA>();

			foreach(var d in data){
				ReleaseMultiAreaDATA list = new ReleaseMultiAreaDATA(
						d._00, d._01, d._02, d._03, d._04, d._05, d._06, d._07, d._08, d._09, d._10, d._11, d._12, d._13, d._14, d._15);
				m_ReleaseMultiAreaList.Add(list);
			}
		}

		/// <summary>
		/// Multi stages add a fifteenth field, the string _14.
		/// </summary>
		public void SetReleaseMultiStageDATA(NwDataMultiStageInfo[] data)
		{
			m_ReleaseMultiStageList = new List<ReleaseMultiStageDATA>();

			foreach(var d in data){
				ReleaseMultiStageDATA list = new ReleaseMultiStageDATA(
						d._00, d._01, d._02, d._03, d._04, d._05, d._06, d._07, d._08, d._09, d._10, d._11, d._12, d._13, d._14);
				m_ReleaseMultiStageList.Add(list);
			}
		}

		/// <summary>
		/// Unit awarded by the clear, copied field by field from the server record.
		/// </summary>
		public class DropPlayerUnitDATA
		{
			public string				m_UnitId;					// ユニットID
			public int					m_UnitMasterId;				// ユニットマスタID
			public int					m_UnitMasterLv;				// ユニットマスタレベル
			public int					m_TotalExp;					// 合計経験値
			public int					m_Favorite;					// お気に入り設定
			public int					m_New;						// NEWフラグ
			public string				m_GetTime;					// 入手日時
			public int					m_ActiveSkillLv;			// アクティブスキルレベル
			public int					m_ActiveSkillExp;			// アクティブスキル現在経験値
			public int					m_HpPlusCount;				// HP強化ポイント
			public int					m_AtkPlusCount;				// 攻撃力強化ポイント
			public int					m_SpPlusCount;				// 素早さ強化ポイント

			public DropPlayerUnitDATA(string _UnitId, int _UnitMasterId, int _UnitMasterLv, int _TotalExp, int _Favorite
										, int _New, string _GetTime, int _ActiveSkillLv, int _ActiveSkillExp, int _HpPlusCount
										, int _AtkPlusCount, int _SpPlusCount
									)
			{
				m_UnitId			= _UnitId;
				m_UnitMasterId		= _UnitMasterId;
				m_UnitMasterLv		= _UnitMasterLv;
				m_TotalExp			= _TotalExp;
				m_Favorite			= _Favorite;
				m_New				= _New;
				m_GetTime			= _GetTime;
				m_ActiveSkillLv		= _ActiveSkillLv;
				m_ActiveSkillExp	= _ActiveSkillExp;
				m_HpPlusCount		= _HpPlusCount;
				m_AtkPlusCount		= _AtkPlusCount;
				m_SpPlusCount		= _SpPlusCount;
			}
		}

		class ReleaseNormalAreaDATA
		{
			public int				m_AreaMasterId;				// クエストエリアマスタID
			public int				m_ClearFlag;				// クリアフラグ
			public int				m_NewFlag;					// NEWフラグ
			public int				m_WorldId;					// 世界ID
			public int				m_SubId;					// 枝番
			public int				m_Difficulty;				// 難易度
			public string			m_AreaName;					// クエストエリア名
			public int				m_AreaBg;					// 背景名
			public int				m_AreaObj;					// オブジェ名
			public int				m_EventType;				// イベント種別
			public string			m_EventStartTime;			// イベント開始日時　YYYY/MM/DD hh:mm:ss
			public string			m_EventEndTime;				// イベント終了日時　YYYY/MM/DD hh:mm:ss
			public string			m_AreaStartTime;			// エリア開始日時　YYYY/MM/DD hh:mm:ss
			public string			m_AreaEndTime;				// エリア終了日時　YYYY/MM/DD hh:mm:ss
			public int				m_GuerrillaType;			// ゲリライベント種別
			
			public ReleaseNormalAreaDATA(int _AreaMasterId, int _ClearFlag, int _NewFlag, int _WorldId, int _SubId
										, int _Difficulty, string _AreaName, int _AreaBg, int _AreaObj, int _EventType
										, string _EventStartTime, string _EventEndTime, string _AreaStartTime, string _AreaEndTime, int _GuerrillaType
										)
			{
				m_AreaMasterId		= _AreaMasterId;			
				m_ClearFlag			= _ClearFlag;
				m_NewFlag			= _NewFlag;
				m_WorldId			= _WorldId;
				m_SubId				= _SubId;
				m_Difficulty		= _Difficulty;
				m_AreaName			= _AreaName;
				m_AreaBg			= _AreaBg;
				m_AreaObj			= _AreaObj;
				m_EventType			= _EventType;
				m_EventStartTime	= _EventStartTime;
				m_EventEndTime		= _EventEndTime;
				m_AreaStartTime		= _AreaStartTime;
				m_AreaEndTime		= _AreaEndTime;
				m_GuerrillaType		= _GuerrillaType;
			}
		}
		

		class ReleaseNormalStageDATA
		{
			public int				m_StageMasterId;			// クエストステージマスタID
			public int				m_InAreaMasterId;			// エリアマスタID
			public int				m_SunId;					// 枝番
			public string			m_StageName;				// クエストステージ名
			public int				m_Stamina;					// スタミナ
			
			public int				m_ClearFlag;				// クリアフラグ
			public int				m_NewFlag;					// NEWフラグ
			public int				m_WaveNum;					// Wave数
			public int				m_ElementRed;				// 火
			public int				m_ElementBlud;				// 水
			public int				m_ElementGreen;				// 木
			public int				m_ElementYellow;			// 光
			public int				m_ElementPurple;			// 闇
			public int				m_BgId;						// 背景ID
			
			public ReleaseNormalStageDATA(int _StageMasterId, int _InAreaMasterId, int _SunId, string _StageName, int _Stamina
										, int _ClearFlag, int _NewFlag, int _WaveNum, int _ElementRed, int _ElementBlud
										, int _ElementGreen, int _ElementYellow, int _ElementPurple, int _BgId
										)
			{
				m_StageMasterId		= _StageMasterId;
				m_InAreaMasterId	= _InAreaMasterId;
				m_SunId				= _SunId;
				m_StageName			= _StageName;
				m_Stamina			= _Stamina;
				m_ClearFlag			= _ClearFlag;
				m_NewFlag			= _NewFlag;
				m_WaveNum			= _WaveNum;
				m_ElementRed		= _ElementRed;
				m_ElementBlud		= _ElementBlud;
				m_ElementGreen		= _ElementGreen;
				m_ElementYellow		= _ElementYellow;
				m_ElementPurple		= _ElementPurple;
				m_BgId				= _BgId;
			}
		}

		class ReleaseEventAreaDATA
		{
			public int				m_AreaMasterId;				// クエストエリアマスタID
			public int				m_ClearFlag;				// クリアフラグ
			public int				m_NewFlag;					// NEWフラグ
			public int				m_WorldId;					// 世界ID
			public int				m_SubId;					// 枝番
			public int				m_Difficulty;				// 難易度
			public int				m_AreaBg;					// 背景名
			public int				m_AreaObj;					// オブジェ名
			public int				m_OpenDayOfTheWeek;			// 開催曜日
			public int				m_EventType;				// イベント種別
			public string			m_EventStartTime;			// イベント開始日時　YYYY/MM/DD hh:mm:ss
			public string			m_EventEndTime;				// イベント終了日時　YYYY/MM/DD hh:mm:ss
			public string			m_AreaStartTime;			// エリア開始日時　YYYY/MM/DD hh:mm:ss
			public string			m_AreaEndTime;				// エリア終了日時　YYYY/MM/DD hh:mm:ss
			public int				m_GuerrillaType;			// ゲリライベント種別
			
			public ReleaseEventAreaDATA(int _AreaMasterId, int _ClearFlag, int _NewFlag, int _WorldId, int _SubId
										, int _Difficulty, int _AreaBg, int _AreaObj, int _OpenDayOfTheWeek, int _EventType
										, string _EventStartTime, string _EventEndTime, string _AreaStartTime, string _AreaEndTime, int _GuerrillaType
										)
			{
				m_AreaMasterId		= _AreaMasterId;			
				m_ClearFlag			= _ClearFlag;
				m_NewFlag			= _NewFlag;
				m_WorldId			= _WorldId;
				m_SubId				= _SubId;
				m_Difficulty		= _Difficulty;
				m_AreaBg			= _AreaBg;
				m_AreaObj			= _AreaObj;
				m_OpenDayOfTheWeek	= _OpenDayOfTheWeek;
				m_EventType			= _EventType;
				m_EventStartTime	= _EventStartTime;
				m_EventEndTime		= _EventEndTime;
				m_AreaStartTime		= _AreaStartTime;
				m_AreaEndTime		= _AreaEndTime;
				m_GuerrillaType		= _GuerrillaType;
			}
		}
		
		class ReleaseEventStageDATA
		{
			public int				m_StageMasterId;			// クエストステージマスタID
			public int				m_InAreaMasterId;			// エリアマスタID
			public int				m_SunId;					// 枝番
			public string			m_StageName;				// クエストステージ名
			public int				m_Stamina;					// スタミナ
			
			public int				m_ClearFlag;				// クリアフラグ
			public int				m_NewFlag;					// NEWフラグ
			public int				m_WaveNum;					// Wave数
			public int				m_ElementRed;				// 火
			public int				m_ElementBlud;				// 水
			public int				m_ElementGreen;				// 木
			public int				m_ElementYellow;			// 光
			public int				m_ElementPurple;			// 闇
			public int				m_BgId;						// 背景ID
			
			public ReleaseEventStageDATA(int _StageMasterId, int _InAreaMasterId, int _SunId, string _StageName, int _Stamina
										, int _ClearFlag, int _NewFlag, int _WaveNum, int _ElementRed, int _ElementBlud
										, int _ElementGreen, int _ElementYellow, int _ElementPurple, int _BgId
										)
			{
				m_StageMasterId		= _StageMasterId;
				m_InAreaMasterId	= _InAreaMasterId;
				m_SunId				= _SunId;
				m_StageName			= _StageName;
				m_Stamina			= _Stamina;
				m_ClearFlag			= _ClearFlag;
				m_NewFlag			= _NewFlag;
				m_WaveNum			= _WaveNum;
				m_ElementRed		= _ElementRed;
				m_ElementBlud		= _ElementBlud;
				m_ElementGreen		= _ElementGreen;
				m_ElementYellow		= _ElementYellow;
				m_ElementPurple		= _ElementPurple;
				m_BgId				= _BgId;
			}
		}

		class ReleaseMultiAreaDATA
		{
			public int				m_AreaMasterId;				// マルチプレイ
			public int				m_ClearFlag;				// クリアフラグ
			public int				m_NewFlag;					// NEWフラグ
			public int				m_WorldId;					// 世界ID
			public int				m_SubId;					// 枝番
			public int				m_Difficulty;				// 難易度
			public string			m_AreaName;					// エリア名
			public int				m_AreaObj;					// オブジェ名
			public int				m_AreaType;					// エリアタイプ
			public int				m_EventType;				// イベント種別
			public string			m_EventStartTime;			// イベント開始日時　YYYY/MM/DD hh:mm:ss
			public string			m_EventEndTime;				// イベント終了日時　YYYY/MM/DD hh:mm:ss
			public string			m_AreaStartTime;			// エリア開始日時　YYYY/MM/DD hh:mm:ss
			public string			m_AreaEndTime;				// エリア終了日時　YYYY/MM/DD hh:mm:ss
			public int				m_GuerrillaType;			// ゲリライベント種別
			public int[]			m_WeekFlag;					// 曜日別フラグ
			
			public ReleaseMultiAreaDATA(int _AreaMasterId, int _ClearFlag, int _NewFlag, int _WorldId, int _SubId
										, int _Difficulty, string _AreaName, int _AreaObj, int _AreaType, int _EventType
										, string _EventStartTime, string _EventEndTime, string _AreaStartTime, string _AreaEndTime
										, int _GuerrillaType, int[] _WeekFlag
										)
			{
				m_AreaMasterId			= _AreaMasterId;			
				m_ClearFlag				= _ClearFlag;
				m_NewFlag				= _NewFlag;
				m_WorldId				= _WorldId;
				m_SubId					= _SubId;
				m_Difficulty			= _Difficulty;
				m_AreaName				= _AreaName;
				m_AreaObj				= _AreaObj;
				m_AreaType				= _AreaType;
				m_EventType				= _EventType;
				m_EventStartTime		= _EventStartTime;
				m_EventEndTime			= _EventEndTime;
				m_AreaStartTime			= _AreaStartTime;
				m_AreaEndTime			= _AreaEndTime;
				m_GuerrillaType			= _GuerrillaType;
				m_WeekFlag				= _WeekFlag;
			}
		}
		
		class ReleaseMultiStageDATA
		{
			public int				m_StageMasterId;			// クエストステージマスタID
			public int				m_InAreaMasterId;			// エリアマスタID
			public int				m_SunId;					// 枝番
			public string			m_StageName;				// クエストステージ名
			public int				m_Stamina;					// スタミナ
			
			public int				m_ClearFlag;				// クリアフラグ
			public int				m_NewFlag;					// NEWフラグ
			public int				m_WaveNum;					// Wave数
			public int				m_ElementRed;				// 火
			public int				m_ElementBlud;				// 水
			public int				m_ElementGreen;				// 木
			public int				m_ElementYellow;			// 光
			public int				m_ElementPurple;			// 闇
			public int				m_BgId;						// 背景ID
			public string			m_Text;						// ワールド説明文
			
			public ReleaseMultiStageDATA(int _StageMasterId, int _InAreaMasterId, int _SunId, string _StageName, int _Stamina
										, int _ClearFlag, int _NewFlag, int _WaveNum, int _ElementRed, int _ElementBlud
										, int _ElementGreen, int _ElementYellow, int _ElementPurple, int _BgId, string _Text
										)
			{
				m_StageMasterId		= _StageMasterId;
				m_InAreaMasterId	= _InAreaMasterId;
				m_SunId				= _SunId;
				m_StageName			= _StageName;
				m_Stamina			= _Stamina;
				m_ClearFlag			= _ClearFlag;
				m_NewFlag			= _NewFlag;
				m_WaveNum			= _WaveNum;
				m_ElementRed		= _ElementRed;
				m_ElementBlud		= _ElementBlud;
				m_ElementGreen		= _ElementGreen;
				m_ElementYellow		= _ElementYellow;
				m_ElementPurple		= _ElementPurple;
				m_BgId				= _BgId;
				m_Text				= _Text;
			}
		}
		
		// 初回入室ボーナス
		public class MultiFirstMeetBonusDATA
		{
			public int								m_ItemFlag;							// アイテムボーナス
			public List<Bonus>						m_Bonus;							// 初回入室ボーナス対象判定

			/// <summary>
			/// For each entry in _01, the user id array _00 is copied element by element into a new
			/// list, and _01 to _03 become the reward's type, id and count. For example, an entry
			/// with two ids and (1, 20, 5) yields a Bonus with two user ids and a reward of type 1,
			/// id 20, count 5. The id array must not be null, since its Length is read.
			/// </summary>
			public MultiFirstMeetBonusDATA(NwDataMultiFirstMeetBonus data)
			{
				m_ItemFlag = data._00;
				m_Bonus = new List<Bonus>();
				foreach(var a in data._01){
					Bonus ab = new Bonus(); // 初回入室ボーナス対象判定
					ab.m_UserIds = new List<string>();
					for( int cnt = 0;cnt < a._00.Length;cnt++){
						ab.m_UserIds.Add(a._00[cnt]);
					}
					ab.m_Item = new RewardItemDATA(a._01,a._02,a._03); // 報酬Item
					m_Bonus.Add(ab);	
				}
			}

			/// <summary>
			/// One reward paired with the list of user ids it applies to.
			/// </summary>
			public class Bonus
			{
				public List<string>					m_UserIds;							// ユーザーIDリスト
				public RewardItemDATA				m_Item;								// 報酬情報
			}
		}

	}
}
