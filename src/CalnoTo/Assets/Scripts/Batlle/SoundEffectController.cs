/*
 * Maps a skill and a moment of its use to a sound effect id and plays it. Active and standby
 * skills read the id from the first sheet of the regular master, or of the MomongaSkill master
 * when isMomonga is set. Enemy skills get it from the enemy skill manager, and leader skills only
 * have a recovery sound. Every path ends in PlayMasterSE, where id 0 means silence and an id
 * without sound data logs a warning.
 */
using UnityEngine;
using CybeVex;


public class SoundEffectController : MonoBehaviour {

    public enum SETiming
	{
        Start,
        Ballstic,
        Hit,
        Recovery,       // 回復起動.
		AttackBuff,        // 攻撃時バフ起動.
    }

	// アクティブスキルのSE設定
	public void PlaySE_ActiveSkill( int skillId , SETiming timing ,bool isMomonga )
	{
		int se = 0;

        SkillMaster master = null;

        if (isMomonga)
        {
            master = DataLoader.GetMasterData<MomongaSkill_A_Master>();
        }
        else
        {
            master = DataLoader.GetMasterData<SkillMaster>();
	    }

		switch( timing )
		{
            case SETiming.Start:
                // GetHashCode on an int returns the int itself, so skillId is used directly as the
                // list index.
                se = master.sheets[0].list[skillId.GetHashCode()].seId_Start;
			break;
			case SETiming.Ballstic:
                se = master.sheets[0].list[skillId.GetHashCode()].seId_Ballstic;
			break;
            case SETiming.Hit:
                se = master.sheets[0].list[skillId.GetHashCode()].seId_Hit;
			break;
			case SETiming.Recovery:		// 回復のSEは別のタイミングで再生したい為、起動と当たりと分けておきます
				se = master.sheets[0].list[skillId.GetHashCode()].seId_Recovery;
			break;
			case SETiming.AttackBuff:
				se = master.sheets[0].list[skillId.GetHashCode()].seId_AttackBuff;
			break;
		}

		PlayMasterSE(se);
	}

	// アクティブスキルの回復処理呼び出し
	public void PlaySE_ActiveSkillRecovery( int soundId )
	{
		// Plays a sound id the caller has already resolved, skipping any master lookup.
		PlayMasterSE(soundId);
	}

    // スタンバイスキルのSE設定
    public void PlaySE_StandbySkill(int skillId, SETiming timing, bool isMomonga)
    {
        int se = 0;

        StandBySkillMaster master = null;

        if (isMomonga)
        {
            master = DataLoader.GetMasterData<MomongaSkill_S_Master>();
        }
        else
        {
            master = DataLoader.GetMasterData<StandBySkillMaster>();
        }

        switch (timing)
        {
            case SETiming.Start:
                se =1;  //汎用SEを一個作ってそれを採用する
                break;
            case SETiming.Ballstic:
                se = master.sheets[0].list[skillId.GetHashCode()].seId_Ballstic;
                break;
            case SETiming.Hit:
                se = master.sheets[0].list[skillId.GetHashCode()].seId_Hit;
                break;
            case SETiming.Recovery:		
                se = master.sheets[0].list[skillId.GetHashCode()].seId_Recovery;
                break;
            case SETiming.AttackBuff:
                se = master.sheets[0].list[skillId.GetHashCode()].seId_AttackBuff;
                break;
        }

        PlayMasterSE(se);
    }

	// 敵スキルのSE設定
	public void PlaySE_EnemySkill( int skillId , SETiming timing  )
	{
		int se = 0;
		
		// The enemy skill manager resolves the row; the id is again passed through unchanged.
		EnemySkillMaster.Param param = SingletonMonoBehaviour<EnemySkillManager>.Instance.GetMasterData(skillId.GetHashCode());
		
		switch( timing )
		{
		case SETiming.Start:
			se = param.seId_Start;
			break;
		case SETiming.Ballstic:
			se = param.seId_Ballstic;
			break;
		case SETiming.Hit:
			se = param.seId_Hit;
			break;
		case SETiming.Recovery:		// 回復のSEは別のタイミングで再生したい為、起動と当たりと分けておきます
            se = param.seId_Recovery;
			break;
		case SETiming.AttackBuff:
			se = param.seId_AttackBuff;
			break;
		}

		PlayMasterSE(se);
	}
	
	// リーダースキルのSE設定
	public void PlaySE_LeaderSkill( bool isFriend , SETiming timing  )
	{
		int se = 0;

		// Every timing except Recovery yields 0, which PlayMasterSE treats as no sound.
		switch( timing )
		{
		case SETiming.Start:
			se = 0;
			break;
		case SETiming.Ballstic:
			se = 0;
			break;
		case SETiming.Hit:
			se = 0;
			break;
		case SETiming.Recovery:		// 回復のSEは別のタイミングで再生したい為、起動と当たりと分けておきます
			se = SingletonMonoBehaviour<LeaderSkillManager>.Instance.GetSoundID_Recovery(isFriend);
			break;
		case SETiming.AttackBuff:
			se = 0;
			break;
		}

		PlayMasterSE(se);
	}

	public void PlayMasterSE( int seId )
	{
		// Id 0 is the no-sound value produced by the lookups above.
		if( seId == 0 )
		{
			return;
		}

		CybeVex.SoundData sd = SingletonMonoBehaviour<SoundEffectManager>.Instance.GetSoundData(seId);
		
        if (sd == null)
        {
            Debug.LogWarning("効果音がありません");
            return;
        }

        SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, sd);
	}
}
