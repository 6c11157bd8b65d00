/*
 * Gathers the profile and resource values attached to every analytics event. Get refreshes a
 * Common from the network auth, the record on KpiBattle and the common data manager, then returns
 * it; GetCommon returns it without refreshing. The highest cleared stage ID is kept in a static
 * field shared by all instances, and it only ever rises.
 */
using System.Collections.Generic;
using UnityEngine;

public class KpiCommon
{
	/// <summary>
	/// 各KPIに共通してつけるダータ
	/// </summary>
	public class Common
	{
		public string invite_code;
		public string nickname;
		public string reg_time;
		public int level;
		public int coin;
		public int crystal;
		public int slots;
		public int stamina;
		public int max_stage_id;
		public int follows;
		public int followers;
		public int invited_num;
	}

	private Common common;
	private List<KeyValuePair<string, string>> payloadList;

	public KpiCommon()
	{
		common = new Common();
	}

	public Common GetCommon()
	{
		return common;
	}

	public Common Get()
	{
		SetCurrentData();
		return common;
	}

	private void SetCurrentData()
	{
		if (SingletonMonoBehaviour<NetworkManager>.Instance.IsReady == true)
		{
			NwAuthBase auth = SingletonMonoBehaviour<NetworkManager>.Instance.Auth;
			// The registration time is only filled while it is still empty, so a value this
			// instance already holds is kept.
			if (string.IsNullOrEmpty(common.reg_time))
			{
				common.reg_time = auth.LoginTime;
			}
			common.invite_code = auth.UserId;
			common.nickname = auth.UserName;
			if (KpiBattle.nwdataAdSdk != null)
			{
				common.follows = KpiBattle.nwdataAdSdk._00;
				common.followers = KpiBattle.nwdataAdSdk._01;
				common.invited_num = KpiBattle.nwdataAdSdk._02;
			}
		}
		var manager = SingletonMonoBehaviour<CommonDataManager>.Instance;
		// Without the data manager the method returns early. Level, coin and the other counts then
		// keep their previous values, which are 0 on a new instance.
		if (manager == null) return;
		common.level   = manager.m_UserData.m_LV;
		common.coin    = manager.m_UserData.m_GameMonney;
		common.crystal = manager.m_UserData.m_WebMonney;
		common.slots   = manager.m_UserData.m_UnitCntMax;
		common.stamina = manager.m_UserData.m_stamina;
		common.max_stage_id = max_stage_id;
	}

	private static int  max_stage_id;

	/// <summary>
	/// クリアしたステージの更新
	/// </summary>
	public static void SetClearStageId(NwDataDungeonNormalStage[] data)
	{
		MobageAdSDK.AddLog("=========== NormalStage: " + data.Length, true);
		foreach (var stage in data)
		{
			// Only stages whose _05 is positive count, and Mathf.Max keeps the highest _00 seen,
			// including across calls.
			if (stage._05 > 0)
			{
				max_stage_id = Mathf.Max(max_stage_id, stage._00);
			}
		}
	}

	/// <summary>
	/// クリアしたステージの更新
	/// </summary>
	public static void SetClearStageId(int stageId)
	{
		max_stage_id = Mathf.Max(max_stage_id, stageId);
	}
}
