/*
 * Applies leader and friend skill corrections to one skill user: a unit, an enemy or the player.
 * Each instance owns two LeaderSkillCorrectionParamIn objects, leader at index 0 and friend at
 * index 1, created once by Init. Correction_Float records the value before and after in the debug
 * viewer. In between it runs the value through the leader part and, in single play when the two
 * skills differ, through the friend part too. Correction_Int floors that float.
 */
using UnityEngine;


/// <summary>
/// スキル補正パラメータ。
/// インスタンス化したものは、各キャラ別(味方と敵は別枠)
/// 味方で左右(味方二人)でスキルを発動しない場合は、
/// 二人分が渡されます
/// </summary>
public class LeaderSkillCorrectionParam : LeaderSkillCorrectionParamBaseBase
{
    /// <summary>
    /// These match the array slots 0 and 1 that the properties read.
    /// </summary>
    public const int leader = 0;
    public const int friend = 1;

    public LeaderSkillCorrectionParam(CardData unit)
    {
        skillUserType = SkillUserType.UNIT;

        this.unit = unit;
        this.index_chara = unit.index_chara;

        // Each constructor sets the user type and source before Init, so both halves are built
        // with the source already set.
        Init();
    }

    public LeaderSkillCorrectionParam(EnemyData enemy)
    {
        skillUserType = SkillUserType.ENEMY;

        this.enemy = enemy;
        this.index_chara = enemy.index;

        Init();
    }

	public LeaderSkillCorrectionParam(DeckData player)
	{
		skillUserType = SkillUserType.PLAYER;

		this.player = player;

		Init();
	}

    /// <summary>
    /// Selects which source field Correction_Float reads for its debug label; the other source
    /// fields stay null.
    /// </summary>
    public SkillUserType skillUserType { get; private set; }
    public CardData unit;
    public EnemyData enemy;
	public DeckData player;

    public int index_chara;

    private LeaderSkillCorrectionParamIn[] correctionParams;

    /// <summary>
    /// Calls Init first, so reading works even if Init has not run yet.
    /// </summary>
    public LeaderSkillCorrectionParamIn correctionParam_leader
    {
        get
        {
            if (!isInit)
            {
                Init();
            }
            return correctionParams[0];
        }
        private set
        {
            if (!isInit)
            {
                Init();
            }
            correctionParams[0] = value;
        }
    }

    public LeaderSkillCorrectionParamIn correctionParam_friend
    {
        get
        {
            if (!isInit)
            {
                Init();
            }
            return correctionParams[1];
        }
        private set
        {
            if (!isInit)
            {
                Init();
            }
            correctionParams[1] = value;
        }
    }

    private bool isInit = false;
    public void Init()
    {
        if (isInit)
        {
            return;
        }
        // The flag is set before the array is filled, because the property setters below call Init
        // again and return at once instead of recursing.
        isInit = true;

        correctionParams = new LeaderSkillCorrectionParamIn[2];

        correctionParam_leader = new LeaderSkillCorrectionParamIn(false, this);
        correctionParam_friend = new LeaderSkillCorrectionParamIn(true, this);
    }

    public int Correction_Int(float value, ParamType type)
    {
        return
            Correction_Int(
                new ParamValue(value),
                type);
    }

	public override int Correction_Int(LeaderSkillCorrectionParamBaseBase.ParamValue value, ParamType type)
    {
        // FloorToInt rounds toward negative infinity: 10.9 becomes 10 and -0.5 becomes -1.
        return Mathf.FloorToInt(Correction_Float(value, type));
    }

    public float Correction_Float(float value, ParamType type)
    {
        float f = Correction_Float(
           new ParamValue(value),
           type);
        return f;
    }

	public override float Correction_Float(LeaderSkillCorrectionParamBaseBase.ParamValue value, ParamType type)
    {
        DebugMethods.ValueChangeViewerManager.GUIInfo info = null;
        switch (skillUserType)
        {
            case SkillUserType.UNIT:
                info = new DebugMethods.ValueChangeViewerManager.GUIInfo(
                    "Correction_Float/" + type.ToString(),
                    new[] { GetType().ToString(), "Unit" + unit.index_chara }
                    );
                break;
            case SkillUserType.ENEMY:
                info = new DebugMethods.ValueChangeViewerManager.GUIInfo(
                    "Correction_Float/" + type.ToString(),
                    new[] { GetType().ToString(), "Enemy" + enemy.index }
                    );
                break;
            case SkillUserType.PLAYER:
				info = new DebugMethods.ValueChangeViewerManager.GUIInfo(
					"Correction_Float/" + type.ToString(),
					new[] { GetType().ToString(), "Player"}
				);
                break;
        }
        DebugMethods.ValueChangeViewerManager.Add(value.value, DebugMethods.ValueChangeViewerManager.ValueType.Before, info);

        // Works on a clone so the caller's ParamValue keeps its original value.
        var param = value.Clone();
        bool isEqual_LeaderFriend = SingletonMonoBehaviour<LeaderSkillManager>.Instance.isEqual_LeaderFriend;

		// Exception マルチ
		if (InGameNetWorkManager.IsMulti()) {
			// In multiplayer only the leader correction is applied.
			param.value = correctionParam_leader.Correction_Float(param, type);
		} else {
			// リーダスキルと、フレンドスキルが等しい
			if (isEqual_LeaderFriend) {
				// Equal leader and friend skills are applied once, not twice.
				param.value = correctionParam_leader.Correction_Float(param, type);
			} else {
				param.value = correctionParam_leader.Correction_Float(param, type);
				// The friend part receives the value the leader part already corrected, so the two
				// corrections compound in sequence.
				param.value = correctionParam_friend.Correction_Float(param, type);
			}
		}

        DebugMethods.ValueChangeViewerManager.Add(param.value,
            DebugMethods.ValueChangeViewerManager.ValueType.After, info);
        return param.value;
    }

    #region LeaderSkillCorretionParamBaseBase
    //ディフェンスなどの、左右を分ける時に必要
	public override int Correction_Int(LeaderSkillCorrectionParamBaseBase.ParamValue param, ParamType type, int index_correction)
    {
        // Per-side corrections are not supported by this class; both index overloads always throw.
        throw new System.NotSupportedException();
    }

	public override float Correction_Float(LeaderSkillCorrectionParamBaseBase.ParamValue param, ParamType type, int index_correction)
    {
        throw new System.NotSupportedException();
    }
    #endregion

    private void InitPostCorrection(
        LeaderSkillMaster.PostCorrectionArithmeticOperatorArray[] postCorrection_operators_leader,
        LeaderSkillMaster.PostCorrectionUseParameterArray[] postCorrection_useParameters_leader,
        LeaderSkillMaster.PostCorrectionArithmeticOperatorArray[] postCorrection_operators_friend,
        LeaderSkillMaster.PostCorrectionUseParameterArray[] postCorrection_useParameters_friend)
    {
        
    }
        
    public override void Reset()
    {
        // Resets the leader and then the friend part; every constructor calls Init, so the array
        // is always filled.
        foreach (var correctionParam in correctionParams)
        {
            correctionParam.Reset();
        }
    }
}
