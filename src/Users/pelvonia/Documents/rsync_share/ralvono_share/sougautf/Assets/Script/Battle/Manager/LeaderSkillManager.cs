using UnityEngine;
using System;
using static DungeonNetWork;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Derives from SingletonMonoBehaviour, so the nested per-player class reaches this manager through
/// SingletonMonoBehaviour&lt;LeaderSkillManager&gt;.Instance, for example to load master rows in
/// leaderSkillParam and friendSkillParam.
/// </summary>
public class LeaderSkillManager : SingletonMonoBehaviour<LeaderSkillManager> 
{
    /// <summary>
    /// Slot of the leader card in card arrays: it is passed to SkillManager.GetCardData and used as
    /// the index into each player's m_CardDatas and into the unit pool for Range.Self. FriendID is
    /// the matching friend slot, and LeaderSkillManagerIn copies both into its own fields.
    /// </summary>
    public const int LeaderID = 0;
    public const int FriendID = 5;
    /// <summary>
    /// Cache for GetMasterData; it stays null until the first call, which loads the master once
    /// through DataLoader and reuses it afterwards.
    /// </summary>
    private LeaderSkillMaster LSM;
    /// <summary>
    /// Per-player slots. The array is null until EntryPoint_LeaderSkill_Init builds it, and it is
    /// rebuilt each time that method runs, dropping every earlier slot together with its rolled
    /// flags, groups and target caches.
    /// </summary>
    private LeaderSkillManagerIn[] leaderSkillManagerIn;
    public const int NUM_PLAYER = 4;

    public List<NetWorkLeaderSkillData> m_NetWorkLeaderSkillDatas = new List<NetWorkLeaderSkillData> ();

	public LeaderSkillMaster GetMasterData()
	{
		// LeaderSkillManagerIn.leaderSkillParam and friendSkillParam call this on every access, so
		// only the first call pays for loading.
		if (LSM == null)
		{
			LSM = DataLoader.GetMasterData<LeaderSkillMaster>();
		}

		return LSM;
	}

    /// <summary>
    /// Skill IDs read from the leader card's and the friend card's CharaMaster params in
    /// EntryPoint_LeaderSkill_Init: the Single pair comes from id_leaderSkill and the Multi pair
    /// from multiLeaderSkillId. They keep their values until the next Init and are independent of
    /// the IDs each slot picks for itself.
    /// </summary>
    public int LeaderSkillIDSingle
    { 
        get; 
        private set;
    }

    public int FriendSkillIDSingle 
    { 
        get; 
        private set;
    }

    public int LeaderSkillIDMulti 
    { 
        get; 
        private set;
    }

    public int FriendSkillIDMulti 
    { 
        get; 
        private set;
    }

    public int GetLeaderSkillID(bool isMulti)
    {
        // Chooses between the two IDs stored by EntryPoint_LeaderSkill_Init; before that call both
        // read 0, the int default.
        return (isMulti) ? LeaderSkillIDMulti : LeaderSkillIDSingle;
    }

    public int GetFriendSkillID(bool isMulti)
    {
        return (isMulti) ? FriendSkillIDMulti : FriendSkillIDSingle;
    }

    public bool isRun_LeaderSkill 
    { 
        get 
        { 
            // Reports the local slot's leader run flag, which
            // LeaderSkillProcess_Battle_CheckLeaderSkillProbability rolls and which starts true in
            // every slot. A missing slot is logged and reported as false rather than dereferenced.
            if (GetMyLeaderSkillManager () == null) 
            {
                Debug.LogError ("null");
                return false;
            }

            return GetMyLeaderSkillManager ().isRun_LeaderSkill; 
        } 
    }

    public bool isRun_FriendSkill 
    { 
        get 
        { 
            // Same lookup for the friend run flag of the local slot.
            if (GetMyLeaderSkillManager () == null) 
            {
                Debug.LogError ("null");
                return false;
            }

            return GetMyLeaderSkillManager ().isRun_FriendSkill; 
        } 
    }

    public bool isEqual_LeaderFriend
    {
        get 
        {

                // Reads slot 0 rather than the local slot. That slot's own check returns false in
                // multiplayer, so this is only true in single play with a followed friend whose
                // skill ID equals the leader's.
                if (leaderSkillManagerIn [0] == null) 
                {
                    Debug.LogError ("null");
                    return false;
                }

            return leaderSkillManagerIn [0].isEqual_LeaderFriend;
        }
    }

    /// <summary>
    /// リーダースキル(通常攻撃時)
    /// </summary>
    /// <param name="isMulti">If set to <c>true</c> is multi.</param>
    /// <param name="userId">User identifier.</param>

    public void LeaderSkillProcess_Update_OnPhaseAttack(bool isMulti, string userId)
    {
        // Forwards to every slot, so each one refreshes its special-condition flags before the
        // attack-phase checks read them.
        foreach (LeaderSkillManagerIn ls in leaderSkillManagerIn) 
        {
            ls.LeaderSkillProcess_Update_OnPhaseAttack (isMulti, userId);
        }
    }

    public void AttackSkill()
    {
        
    }

    public IEnumerator LeaderSkillProcess_CheckTurnStart()
    {
        // Runs the local slot's turn-start additive-action chain through CoroutineManager.Start
        // and yields on it; with no local slot it logs and ends at once.
        if (GetMyLeaderSkillManager() == null)
        {
            Debug.LogError ("null");
            yield break;
        }

        yield return CoroutineManager.Start (GetMyLeaderSkillManager().LeaderSkillProcess_CheckTurnStart());
    }

    /// <summary>
    /// 自分のLeaderSkillManagerInを取得します
    /// </summary>

    private LeaderSkillManagerIn GetMyLeaderSkillManager()
    {
        // Uses InGameNetWorkManager.PlayerIndex as the slot index. In single play the array has
        // one slot, so PlayerIndex must be 0 there; in multiplayer the slots follow the order of
        // GetPlayerInfo, so PlayerIndex has to follow that same order.
        int index_player = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerIndex;
        return leaderSkillManagerIn [index_player];
    }

    public void LeaderSkillProcess_Update_OnPhaseFirst(bool isMulti, string userId)
    {
        // Only the local slot refreshes its special-condition flags at the first phase; other
        // slots keep theirs until the attack-phase call updates every slot.
        if (GetMyLeaderSkillManager () == null)
        {
            Debug.LogError ("null");
            return;
        }

        GetMyLeaderSkillManager ().LeaderSkillProcess_Update_OnPhaseFirst (isMulti, userId);
    }

    public void ResetCorrectionParams()
    {
        // Each slot's ResetCorrectionParams resets the deck, the local units and all current
        // enemies, so with several slots the same objects are reset once per slot.
        foreach (LeaderSkillManagerIn ls in leaderSkillManagerIn) 
        {
            if (ls == null)
            {
                Debug.LogError ("null");
                continue;
            }

            ls.ResetCorrectionParams ();
        }
    }

    public IEnumerator LeaderSkillProcess_Battle_AdditiveAction(LeaderSkillMaster.AdditiveAction_Condition condition, CardData attacker, LeaderSkillManager.Boolean isExec)
    {
        // isExec is passed through unchanged, so the caller can read afterwards whether any action
        // matched the condition.
        if (GetMyLeaderSkillManager () == null)
        {
            Debug.LogError ("null");
            yield break;
        }

        yield return CoroutineManager.Start (GetMyLeaderSkillManager ().LeaderSkillProcess_Battle_AdditiveAction(condition, attacker, isExec));
    }

    public void ClearList ()
    {
        // Drops each slot's cached enemy target lists so the next selection rebuilds them from the
        // current enemies; null slots are skipped without a log.
        foreach (LeaderSkillManagerIn ls in leaderSkillManagerIn) 
        {
            if (ls == null)
            {
                continue;
            }

            ls.ClearList ();
        }
    }

    public void LeaderSkillProcess_Battle_CheckLeaderSkillProbability()
    {
        // Only the local slot rolls its run flags; other slots keep their previous rolls, or the
        // all-true values they start with.
        LeaderSkillManagerIn myLeaderSkillManager = GetMyLeaderSkillManager ();
        if(myLeaderSkillManager == null)
        {
            Debug.LogError ("m null");
            return;
        }
            
        GetMyLeaderSkillManager ().LeaderSkillProcess_Battle_CheckLeaderSkillProbability ();
    }

    public void ExecAction_Draw_Stock ()
    {
        foreach (LeaderSkillManagerIn ls in leaderSkillManagerIn) 
        {
            if (ls == null)
            {
                Debug.LogError ("x null");
                continue;
            }

            ls.ExecAction_Draw_Stock ();
        }
    }

    public void ExecAction_Draw_Stock_Late ()
    {
        foreach (LeaderSkillManagerIn ls in leaderSkillManagerIn) 
        {
            if (ls == null)
            {
                Debug.LogError ("x null");
                continue;
            }

            ls.ExecAction_Draw_Stock_Late ();
        }
    }

    public void ExecAction_Draw_Field()
    {
        foreach (LeaderSkillManagerIn ls in leaderSkillManagerIn) 
        {
            ls.ExecAction_Draw_Field ();
        }
    }

    public IEnumerator LeaderSkillProcess_CheckUnitAttack(bool isEnemyAlive, int index_unit, BattleLogic.Compatibility compatibility, UnitAttackIndex unitAttackIndex)
    {
        // Runs the local slot's attack checks: the weak-element, skill-user, plain damage and kill
        // triggers, in that order, each tried only while no earlier one matched.
        yield return CoroutineManager.Start (GetMyLeaderSkillManager ().LeaderSkillProcess_CheckUnitAttack(isEnemyAlive, index_unit, compatibility, unitAttackIndex));
    }

    public int GetSoundID_Recovery(bool isFriend)
    {
        // Scans slots in index order and returns the first non-zero sound ID, logging which slot
        // supplied it; 0 comes back only when every non-null slot returns 0 or there is none. Each
        // slot starts at DEFAULT_ID_SOUND_RECOVERY, so while that default is kept the first
        // non-null slot wins. isFriend picks the friend or the leader field inside each slot.
        int response = 0;

        for (int index_player = 0; index_player < leaderSkillManagerIn.Length; index_player++)
        {
            if (leaderSkillManagerIn [index_player] == null)
            {
                Debug.LogError ("null");
                continue;
            }

            response = leaderSkillManagerIn [index_player].GetSoundID_Recovery (isFriend);

            if (response != 0) 
            {
                LHDebug.LogWarning (string.Format("プレイヤーインデックス{0}のリーダースキルを使用", index_player));
                break;
            }
        }

        return response;
    }

    public int GetEffectID_Recovery(bool isFriend)
    {
        // Same scan as GetSoundID_Recovery, over the effect IDs that start at
        // DEFAULT_ID_EFFECT_RECOVERY.
        int response = 0;

        for (int index_player = 0; index_player < leaderSkillManagerIn.Length; index_player++)
        {
            if (leaderSkillManagerIn [index_player] == null)
            {
                Debug.LogError ("null");
                continue;
            }

            response = leaderSkillManagerIn [index_player].GetEffectID_Recovery (isFriend);

            if (response != 0) 
            {
                LHDebug.LogWarning (string.Format("プレイヤーインデックス{0}のリーダースキルを使用", index_player));
                break;
            }
        }

        return response;
    }
    #region IFix EnemySkill 一つにまとめたもの
    public IEnumerator LeaderSkillProcess_OnEnemyAttack(EnemySkillManager.SkillExecutionData e_data, CardData data)
    {
        // Lets the local slot react to an enemy attack; the slot only starts the OnPlayerDamage
        // additive actions when e_data.damage_player is above 0.
        yield return CoroutineManager.Start (GetMyLeaderSkillManager ().LeaderSkillProcess_OnEnemyAttack (e_data, data));
    }
    #endregion
    #region 段階的に処理を分けていく

    public LeaderSkillManager.Group GetGroup(bool isFriend, int index_correction, int index_player)
    {
        // Reads the group used by one correction of the given player's slot. index_player is not
        // range-checked, and the result is null when the correction's range does not map to a
        // group index from 0 to 5.
        return leaderSkillManagerIn[index_player].GetGroup (isFriend, index_correction);
    }

    private LeaderSkillManagerIn GetChildInstance(int index_player)
    {
        return leaderSkillManagerIn [index_player];
    }

    public string[] GetUserIDs()
    {
        // Collects one user ID per slot in slot order; a single-play slot contributes the empty
        // string set by its parameterless constructor.
        List<string> userids = new List<string> ();

        for (int i = 0; i < leaderSkillManagerIn.Length; i++)
        {
            userids.Add (leaderSkillManagerIn [i].userId);
        }

        return userids.ToArray ();
    }

    public int[] GetLeaderSkillIDs()
    {
        // Returns each slot's current LeaderSkillId in slot order. In multiplayer that is the
        // multi ID of the slot's leader card; in single play it is the id_leaderSkill of the local
        // leader.
        List<int> leaderSkillIDs = new List<int> ();
        for (int i = 0; i < leaderSkillManagerIn.Length; i++)
        {
            leaderSkillIDs.Add (leaderSkillManagerIn [i].LeaderSkillId);
        }

        return leaderSkillIDs.ToArray ();
    }

    /// <summary>
    /// デッキ初期化時に呼ばれる
    /// </summary>
    /// <param name="isMulti">If set to <c>true</c> is multi.</param>

    public void EntryPoint_LeaderSkill_Init(bool isMulti)
    {
        //LeaderSkillManagerInインデックスの長さを変更する
        if (isMulti) 
        {
            // Multiplayer: one slot per entry of GetPlayerInfo, constructed with that entry and
            // its position, so slot i belongs to player info i.
            List<MultiPlay_PlayerInfo> playerInfos = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo ();
            leaderSkillManagerIn = new LeaderSkillManagerIn[playerInfos.Count];

            for (int i = 0; i < playerInfos.Count; i++ )
            {
                leaderSkillManagerIn [i] = new LeaderSkillManagerIn (playerInfos [i], i);
            }
        }
        else
        {
            // Single play: one slot built from SkillManager's current cards. The slot constructor
            // starts InitArray and builds the groups itself, so creating the slot already prepares
            // its correction data.
            leaderSkillManagerIn = new LeaderSkillManagerIn[1];
            leaderSkillManagerIn [0] = new LeaderSkillManagerIn ();
        }

        // After the slots exist, the leader and friend cards at LeaderID and FriendID are read
        // from SkillManager to fill the four ID properties. This happens in both modes, so in
        // multiplayer these IDs also come from SkillManager's cards and not from any player info.
        CharaMaster.Param param_leader = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData (LeaderID).CharaParam;
        CharaMaster.Param param_friend = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData (FriendID).CharaParam;
        LeaderSkillIDSingle = param_leader.id_leaderSkill;
        LeaderSkillIDMulti = param_leader.multiLeaderSkillId;

        FriendSkillIDSingle = param_friend.id_leaderSkill;
        FriendSkillIDMulti = param_friend.multiLeaderSkillId;
    }

    public void EntryPoint_LeaderSkill_Refresh(CorrectionPhase c_phase)
    {
        // Resets first so every holder starts from its reset state before each slot re-applies its
        // corrections for this phase; the Add_ calc types call param.Add on top of whatever is
        // already stored.
        ResetCorrectionParams ();

        // Each non-null slot then applies its own corrections; in multiplayer a slot whose user ID
        // is empty takes the local user ID first.
        for (int index_player = 0; index_player < leaderSkillManagerIn.Length; index_player++) 
        {
            LeaderSkillManagerIn lsmi = leaderSkillManagerIn [index_player];
            if (lsmi == null) 
            {
                continue;
            }

            LHDebug.Log ("null : EntryPoint_LeaderSkill_Refresh index_player=" + index_player);
            lsmi.EntryPoint_LeaderSkill_Refresh (c_phase);
        }
    }
    #endregion

    #region 補正のセット(一般)

    public static void ArithmeticOperation(LeaderSkillMaster.ArithmeticOperator a_operator, ref float target, float value)
    {
        // Applies one arithmetic step in place. With target 7 and value 2: Add gives 9, Sub 5, Mul
        // 14, Div 3.5, Div_Integer floor(3.5) = 3, Div_Decimal 3.5 - 3 = 0.5 and Mod 7 - 3*2 = 1.
        // Mod floors the quotient, so the result takes the divisor's sign: -7 Mod 2 gives -7 -
        // (-4)*2 = 1. Float division by 0 yields infinity or NaN rather than an exception, and any
        // operator value not listed leaves target unchanged.
        switch (a_operator)
        {
            case LeaderSkillMaster.ArithmeticOperator.Add:
                target = target + value;
                break;
            case LeaderSkillMaster.ArithmeticOperator.Sub:
                target = target - value;
                break;
            case LeaderSkillMaster.ArithmeticOperator.Mul:
                target = target * value;
                break;
            case LeaderSkillMaster.ArithmeticOperator.Div:
                target = target / value;
                break;
            case LeaderSkillMaster.ArithmeticOperator.Div_Integer:
                target = Mathf.Floor (target / value);
                break;
            case LeaderSkillMaster.ArithmeticOperator.Div_Decimal:
                target = target / value - Mathf.Floor (target / value);
                break;
            case LeaderSkillMaster.ArithmeticOperator.Mod:
                target = target - Mathf.Floor (target / value) * value;
                break;
        }
    }

    public static OverlaidType GetOverlaidType(LeaderSkillMaster.CorrectionParam param)
    {
        // Chooses how stacked values of a correction combine. The three player-damage params and
        // the enemy attack, skill power and defense params get UseMaxAbs; everything else is
        // Normal. In multiplayer, LeaderSkillProcess_Battle_All_CorrectionData applies UseMaxAbs
        // corrections however often they overlap, while Normal ones stop after the second overlap.
        // SetCorrectionParamValue passes the type on to the param's getters.
        switch (param)
        {
            case LeaderSkillMaster.CorrectionParam.PlayerDamage:
            case LeaderSkillMaster.CorrectionParam.PlayerDamage_NormalAttack:
            case LeaderSkillMaster.CorrectionParam.PlayerDamage_SkillAttack:
                return OverlaidType.UseMaxAbs;
            case LeaderSkillMaster.CorrectionParam.EnemyAttack:
            case LeaderSkillMaster.CorrectionParam.EnemySkillPower:
            case LeaderSkillMaster.CorrectionParam.EnemyDefense:
            case LeaderSkillMaster.CorrectionParam.EnemyAttack_Normal:
            case LeaderSkillMaster.CorrectionParam.EnemyAttack_Skill:
                return OverlaidType.UseMaxAbs;
            default:
                return OverlaidType.Normal;
        }
    }

    public static OverlaidType GetOverlaidType(LeaderSkillCorrectionParamBaseBase.SkillUserType skillUserType, LeaderSkillCorrectionParamBaseBase.ParamType type)
    {
        OverlaidType overlaid;
        // Same choice keyed by who holds the value: on the player (deck), only the three
        // DamageSelf kinds use UseMaxAbs; every enemy value uses UseMaxAbs; unit values use
        // Normal. An unknown user type logs and falls back to Normal.
        switch(skillUserType)
        {
            case LeaderSkillCorrectionParamBaseBase.SkillUserType.PLAYER:
                switch (type)
                {
                    case LeaderSkillCorrectionParamBaseBase.ParamType.DamageSelf:
                    case LeaderSkillCorrectionParamBaseBase.ParamType.DamageSelf_Normal:
                    case LeaderSkillCorrectionParamBaseBase.ParamType.DamageSelf_Skill:
                        overlaid = OverlaidType.UseMaxAbs;
                        break;
                    default:
                        overlaid = OverlaidType.Normal;
                        break;
                }
                break;
            case LeaderSkillCorrectionParamBaseBase.SkillUserType.ENEMY:
                overlaid = OverlaidType.UseMaxAbs;
                break;
            case LeaderSkillCorrectionParamBaseBase.SkillUserType.UNIT:
                overlaid = OverlaidType.Normal;
                break;
            default:
                overlaid = OverlaidType.Normal;
                Debug.LogError("不正なskillUserType : " + skillUserType.ToString());
                break;
        }
        return overlaid;
    }

    public static int DamageToPlayer(EnemySkillMaster.Param esParam, int damage, EnemyData attacker)
    {
        // Applies the attacking enemy's outgoing DamageTarget correction first, then the deck's
        // incoming DamageSelf correction, so the deck's correction works on the number the enemy
        // side has already adjusted. The second step passes the enemy skill row along with the
        // damage in a ParamValue.
        damage = attacker.leaderSkillCorrectionParam.Correction_Int (damage, LeaderSkillCorrectionParamBaseBase.ParamType.DamageTarget);
        damage = SingletonMonoBehaviour<DeckData>.Instance.leaderSkillCorrectionParam.Correction_Int(
            new LeaderSkillCorrectionParamBaseBase.ParamValue(damage, esParam),
            LeaderSkillCorrectionParamBaseBase.ParamType.DamageSelf);
        return damage;
    }

    public static int DamageToEnemy(CharaMaster.Param cParam, int damage, CardData attacker, EnemyData target)
    {
        // Same two-step order for damage to an enemy: first the card's outgoing DamageTarget
        // correction, then the target enemy's DamageSelf correction.
        damage = attacker.leaderSkillCorrectionParam.Correction_Int (damage, LeaderSkillCorrectionParamBaseBase.ParamType.DamageTarget);
        damage = target.leaderSkillCorrectionParam.Correction_Int (damage, LeaderSkillCorrectionParamBaseBase.ParamType.DamageSelf);

        return damage;
    }

    public static int RecoveryToPlayer(int damage, CardData unit)
    {
        // Recovery goes only through the healing card's Recovery correction; no deck correction is
        // involved in this path.
        int damage_ = unit.leaderSkillCorrectionParam.Correction_Int (damage, LeaderSkillCorrectionParamBaseBase.ParamType.Recovery);
        return damage_;
    }
    #endregion

    #region 補正計算系
    /// <summary>
    /// Holds one pair of value-adjustment steps for a correction: a variable step whose operand
    /// comes from a live game value, and a constant step with a fixed operand, kept in that order
    /// in cvcDataArray. CorrectionValueCorrectionWrapper runs each CVCDatas in array order and,
    /// inside each one, the variable step before the constant one. Example: value 10 with variable
    /// Mul 0.5 and then constant Add 3 gives 10 * 0.5 = 5, then 5 + 3 = 8.
    /// </summary>
    public class CVCDatas
    {
        private enum CVCIndex
        {
            /// <summary>
            /// Positions in cvcDataArray; Max is the array length, so a new step kind has to be
            /// placed before Max.
            /// </summary>
            Variable = 0,
            Constant = 1,
            Max = 2
        }

        public class CVCData
        {
            /// <summary>
            /// Operator and operand stay at their defaults until Set runs;
            /// LeaderSkillProcess_InitCorrectionDatas fills both for each step before any
            /// correction is applied.
            /// </summary>
            public LeaderSkillMaster.ArithmeticOperator cvc_opeartor
            {
                get;
                private set;
            }

            public float cvc_value 
            {
                get;
                private set;
            }

            public void Set(LeaderSkillMaster.ArithmeticOperator cvc_opeartor, float cvc_value)
            {
                this.cvc_opeartor = cvc_opeartor;
                this.cvc_value = cvc_value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaderSkillManager.CVCDatas"/> class.
        /// </summary>

        public CVCDatas()
        {
            // Always allocates both steps, so cvcData_variable and cvcData_constant never return
            // null.
            cvcDataArray = new CVCData[(int)CVCIndex.Max];

            for (int i = 0; i < cvcDataArray.Length; i++) 
            {
                cvcDataArray [i] = new CVCData ();
            }
        }

        /// <summary>
        /// Gets the cvc data array.
        /// </summary>
        /// <value>The cvc data array.</value>

        public CVCData[] cvcDataArray // [0]:可変値, [1]:定数値
        { 
            get;
            private set;
        }

        public CVCData cvcData_constant
        {
            get
            {
                return cvcDataArray [(int)CVCIndex.Constant];
            }
        }

        public CVCData cvcData_variable
        {
            get
            {
                return cvcDataArray [(int)CVCIndex.Variable];
            }
        }
    }
    #endregion

    #region CorrectionData
    /// <summary>
    /// One correction entry of a leader skill. It records which value changes (param), whom it
    /// targets (range and range limit), the base value, three run conditions, the special
    /// conditions and three CVCDatas chains. InitGroups creates six of these per skill.
    /// LeaderSkillProcess_InitCorrectionDatas later overwrites correction_value and valueCalcType,
    /// and the CVC steps only carry values after that call.
    /// </summary>
    [System.Serializable]
    public class CorrectionData
    {
        /// <summary>
        /// One run condition. Its category says what is inspected (units, enemies, or whether
        /// damage was dealt or taken), the parameter picks the measured number, the range picks the
        /// targets, and the predicate compares the number with valueA and, for In and Out, with
        /// valueB. A correction runs only when all three of its conditions pass.
        /// </summary>
        [System.Serializable]
        public class ConditionJudgeClass
        {
            public LeaderSkillMaster.Condition_RunCorrection_Category condition_category;
            public LeaderSkillMaster.Condition_RunCorrection_CheckParameter condition_parameter;
            public LeaderSkillMaster.Range condition_range;
            public LeaderSkillMaster.Condition_RunCorrection_Predicate condition_predicate;
            public float condition_valueA;
            public float condition_valueB;

            public ConditionJudgeClass(LeaderSkillMaster.Condition_RunCorrection_Category condition_category,
                LeaderSkillMaster.Condition_RunCorrection_CheckParameter condition_parameter,
                LeaderSkillMaster.Range condition_range,
                LeaderSkillMaster.Condition_RunCorrection_Predicate condition_predicate,
                float condition_valueA, float condition_valueB)
            {
                this.condition_category = condition_category;
                this.condition_parameter = condition_parameter;
                this.condition_range = condition_range;
                this.condition_predicate = condition_predicate;
                this.condition_valueA = condition_valueA;
                this.condition_valueB = condition_valueB;
            }

            public int index_correction 
            {
                get;
                private set;
            }
        }

        public LeaderSkillMaster.CorrectionParam param;
        public LeaderSkillMaster.Range correction_range;
        public LeaderSkillMaster.RangeLimit correction_rangeLimit;
        public float correction_value;

        public LeaderSkillMaster.CorrectionValueCalcType valueCalcType;
        public CVCDatas[] cvcDatas;

        public ConditionJudgeClass[] conditionJudgeClass;
        public LeaderSkillMaster.SpecialCondition[] special_conditions;
        public LeaderSkillMaster.ArithmeticOperator[] correctionCorrectionArithmeticOperators;
        public LeaderSkillMaster.UseParameter[] correctionCorrectionUseParameters;

        public CorrectionData(LeaderSkillMaster.CorrectionParam param,
            LeaderSkillMaster.Range correction_range,
            LeaderSkillMaster.RangeLimit correction_rangeLimit,
            float correction_value,
            LeaderSkillMaster.Condition_RunCorrection_Category[] condition_category,
            LeaderSkillMaster.Condition_RunCorrection_CheckParameter[] condition_parameter,
            LeaderSkillMaster.Range[] condition_range,
            LeaderSkillMaster.Condition_RunCorrection_Predicate[] condition_predicate,
            float[] condition_valueA,
            float[] condition_valueB,
            LeaderSkillMaster.SpecialCondition[] special_conditions
        )
        {
            this.param = param;
            this.correction_range = correction_range;
            this.correction_rangeLimit = correction_rangeLimit;
            this.correction_value = correction_value;

            // Always builds three conditions, so each condition array passed in must hold at least
            // three entries; a shorter one throws IndexOutOfRangeException, and entries past the
            // third are ignored.
            conditionJudgeClass = new ConditionJudgeClass[3];
            for (int i = 0; i < conditionJudgeClass.Length; i++) 
            {
                conditionJudgeClass [i] = new ConditionJudgeClass (condition_category [i], condition_parameter [i],
                    condition_range [i], condition_predicate [i], condition_valueA [i], condition_valueB [i]);
            }
            // special_conditions is stored as the same array reference; IsSpecialConditionsPassed
            // later loops over it, so it must not be null.
            this.special_conditions = special_conditions;
            // Three empty chains are created here. LeaderSkillProcess_InitCorrectionDatas fills
            // them, and its inner loop needs the master's operator and value arrays to have at
            // least three entries as well.
            cvcDatas = new CVCDatas[3];
            for (int i = 0; i < cvcDatas.Length; i++) 
            {
                cvcDatas [i] = new CVCDatas ();
            }
        }

        public int index_correction 
        {
            get;
            private set;
        }
    }
    #endregion

    /// <summary>
    /// Mutable holder for a bool. Iterator methods cannot take ref or out parameters, so the
    /// additive-action coroutines share this object to report whether any action matched, and
    /// callers read value after yielding on the coroutine.
    /// </summary>
    public class Boolean
    {
        public bool value;

        public Boolean(bool value = false)
        {
            this.value = value;
        }
    }

    #region Group
    /// <summary>
    /// Membership filter over element, type and tribe. Each axis keeps one flag per enum value; the
    /// None flag, set by the constructor, marks an axis as unconstrained, and adding a concrete
    /// value clears it. IsInclude looks up a target's three flags, combines them in pairs with the
    /// three GroupLogic fields, and lets the None flags decide which pair results count.
    /// </summary>
    [System.Serializable]
    public class Group
    {
        public LeaderSkillMaster.GroupLogic logic_ElementAndType;
        public LeaderSkillMaster.GroupLogic logic_TypeAndTribe;
        public LeaderSkillMaster.GroupLogic logic_TribeAndElement;

        [SerializeField]
        private bool[] isElements;

        [SerializeField]
        private bool[] isTypes;

        [SerializeField]
        private bool[] isTribes;

        public Group(LeaderSkillMaster.GroupLogic[] logics)
        {
            // The flag arrays are indexed by the numeric values of the Element, Type and Tribe
            // enums, so every value cast into them must be below 6, 11 and 15 respectively. Their
            // 32 flags in total also fix how many bits GetGroupHash shifts in.
            isElements = new bool[6];
            isTypes = new bool[11];
            isTribes = new bool[15];

            // Starts with each axis unconstrained: only the None flag is set.
            isElements [(int)LeaderSkillMaster.Element.None] = true;
            isTypes [(int)LeaderSkillMaster.Type.None] = true;
            isTribes [(int)LeaderSkillMaster.Tribe.None] = true;

            // logics must hold at least three entries; the first three combine element with type,
            // type with tribe, and tribe with element.
            logic_ElementAndType = logics [0];
            logic_TypeAndTribe = logics [1];
            logic_TribeAndElement = logics [2];
        }

        private string ConvertTo2(ulong x)
        {
            Debug.LogError ("x = " + x);
            string s = String.Empty;
            for (int i = 0; i < 64; i++, x >>= 1)
                s = s.Insert(0, ((x & 1) == 1) ? "1" : "0");
            return s;
        }

        /// <summary>
        /// 群のハッシュを取得します - 64bitlong -
        /// </summary>
        /// <returns>群のハッシュ</returns>
        /// <description>上位に行くほど、属性・種別・族を表す</description>

        public ulong GetGroupHash()
        {                                                                                                                           

            // Packs the group into one ulong so that groups compare by value. The three logics
            // form a number in base operatorNum, then the 6 element, 11 type and 15 tribe flags
            // are appended one bit at a time, elements highest. With operatorNum 6 and logics 1,
            // 0, 2 the first part is (1*6+0)*6+2 = 38, and the result is 38 shifted left by 32
            // bits plus the flag bits. All arithmetic is checked, and on overflow the method logs
            // and returns 0.
            try
            {
                // operatorNum is the number of GroupLogic names, so each logic value must be below
                // it for the base packing to keep the three logics apart.
                int operatorNum = Enum.GetNames (typeof(LeaderSkillMaster.GroupLogic)).Length;
                ulong bits = 0;

                bits = checked(bits + (ulong)logic_ElementAndType);
                bits = checked(bits * (ulong)operatorNum);

                bits = checked(bits + (ulong)logic_TypeAndTribe);
                bits = checked(bits * (ulong)operatorNum);

                bits = checked(bits + (ulong)logic_TribeAndElement);

                // Each iteration doubles the value and adds one flag, so the first flag of each
                // array ends up in the higher bits.
                for (int i = 0; i < isElements.Length; i = checked(i + 1) )
                {
                    bits = checked(bits * 2ul);
                    bits = checked(bits + (isElements [i] ? 1ul : 0ul));
                }

                for (int i = 0; i < isTypes.Length; i = checked(i + 1))
                {
                    bits = checked(bits * 2ul);
                    bits = checked(bits + (isTypes [i] ? 1ul : 0ul));
                }

                for (int i = 0; i < isTribes.Length; i = checked(i + 1))
                {
                    bits = checked(bits * 2ul);
                    bits = checked(bits + (isTribes [i] ? 1ul : 0ul));
                }

                return bits;
            }
            catch(System.OverflowException)
            {
                Debug.LogError ("オーバーフロー");
                return 0;
            }
        }

        public void Show_IsElementArray()
        {
            // Debug helper that logs every element flag in index order between two marker lines.
            Debug.LogError ("###Show_IsElementArray###");

            foreach (bool b in isElements) 
            {
                Debug.LogError ("b=" + b);
            }

            Debug.LogError ("###===================###");
        }

        public void AddElement(LeaderSkillMaster.Element element)
        {
            // Concrete elements set their own flag and clear None, and None adds nothing. Except_X
            // reuses the All loop with one index skipped. That loop starts at None's index and
            // never clears None, so after All or any Except_ value the None flag is true.
            LeaderSkillMaster.Element? excepting_element = null;

            switch (element)
            {
                case LeaderSkillMaster.Element.None:
                    break;
                case LeaderSkillMaster.Element.Fire:
                case LeaderSkillMaster.Element.Water:
                case LeaderSkillMaster.Element.Wind:
                case LeaderSkillMaster.Element.Light:
                case LeaderSkillMaster.Element.Dark:
                    isElements [(int)element] = true;
                    isElements [(int)LeaderSkillMaster.Element.None] = false;
                    break;
                case LeaderSkillMaster.Element.Except_Fire:
                    excepting_element = LeaderSkillMaster.Element.Fire;
                    goto case LeaderSkillMaster.Element.All;
                case LeaderSkillMaster.Element.Except_Water:
                    excepting_element = LeaderSkillMaster.Element.Water;
                    goto case LeaderSkillMaster.Element.All;
                case LeaderSkillMaster.Element.Except_Wind:
                    excepting_element = LeaderSkillMaster.Element.Wind;
                    goto case LeaderSkillMaster.Element.All;
                case LeaderSkillMaster.Element.Except_Light:
                    excepting_element = LeaderSkillMaster.Element.Light;
                    goto case LeaderSkillMaster.Element.All;
                case LeaderSkillMaster.Element.Except_Dark:
                    excepting_element = LeaderSkillMaster.Element.Dark;
                    goto case LeaderSkillMaster.Element.All;
                case LeaderSkillMaster.Element.All:
                    for (int i = (int)LeaderSkillMaster.Element.None; i < isElements.Length; i++)
                    {
                        if (excepting_element.HasValue && i == (int)excepting_element.Value)
                        {
                            continue;
                        }
                        isElements[i] = true;
                    }
                    break;
            }
        }

        public void AddType(LeaderSkillMaster.Type type)
        {
            // Same scheme for types, except that the All loop starts at Strength and leaves the
            // None flag as it was: still true on a fresh group, false if a concrete type was added
            // earlier.
            LeaderSkillMaster.Type? excepting_type = null;

            switch (type)
            {
                case LeaderSkillMaster.Type.None:
                    break;
                case LeaderSkillMaster.Type.Strength:
                case LeaderSkillMaster.Type.Attack:
                case LeaderSkillMaster.Type.Recovery:
                case LeaderSkillMaster.Type.Skill:
                case LeaderSkillMaster.Type.Support:
                case LeaderSkillMaster.Type.Strengthening:
                case LeaderSkillMaster.Type.Evolution:
                case LeaderSkillMaster.Type.PlusStrengthening:
                case LeaderSkillMaster.Type.SkillStrengthening:
                case LeaderSkillMaster.Type.Sale:
                    isTypes [(int)type] = true;
                    isTypes [(int)LeaderSkillMaster.Type.None] = false;
                    break;
                case LeaderSkillMaster.Type.Except_Strength:
                    excepting_type = LeaderSkillMaster.Type.Strength;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.Except_Attack:
                    excepting_type = LeaderSkillMaster.Type.Attack;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.Except_Recovery:
                    excepting_type = LeaderSkillMaster.Type.Recovery;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.Except_Skill:
                    excepting_type = LeaderSkillMaster.Type.Skill;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.Except_Support:
                    excepting_type = LeaderSkillMaster.Type.Support;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.Except_Strengthening:
                    excepting_type = LeaderSkillMaster.Type.Strengthening;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.Except_Evolution:
                    excepting_type = LeaderSkillMaster.Type.Evolution;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.Except_PlusStrengthening:
                    excepting_type = LeaderSkillMaster.Type.PlusStrengthening;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.Except_SkillStrengthening:
                    excepting_type = LeaderSkillMaster.Type.SkillStrengthening;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.Except_Sale:
                    excepting_type = LeaderSkillMaster.Type.Sale;
                    goto case LeaderSkillMaster.Type.All;
                case LeaderSkillMaster.Type.All:
                    for (int i = (int)LeaderSkillMaster.Type.Strength; i < isTypes.Length; i++)
                    {
                        if (excepting_type.HasValue && i == (int)excepting_type.Value)
                        {
                            continue;
                        }
                        isTypes [i] = true;
                    }
                    break;
            }
        }

        public void AddTribe(LeaderSkillMaster.Tribe tribe)
        {
            // Same scheme for tribes, with the All loop starting at Plant and leaving the None
            // flag as it was.
            LeaderSkillMaster.Tribe? excepting_tribe = null;

            switch (tribe)
            {
                case LeaderSkillMaster.Tribe.None:
                    break;
                case LeaderSkillMaster.Tribe.Plant:
                case LeaderSkillMaster.Tribe.Insect:
                case LeaderSkillMaster.Tribe.Dragon:
                case LeaderSkillMaster.Tribe.God:
                case LeaderSkillMaster.Tribe.Beast:
                case LeaderSkillMaster.Tribe.Cryptid:
                case LeaderSkillMaster.Tribe.RabidFang:
                case LeaderSkillMaster.Tribe.DemiHuman:
                case LeaderSkillMaster.Tribe.Magus:
                case LeaderSkillMaster.Tribe.Satan:
                case LeaderSkillMaster.Tribe.Demon:
                case LeaderSkillMaster.Tribe.Devil:
                case LeaderSkillMaster.Tribe.Puppet:
                case LeaderSkillMaster.Tribe.OldDocuments:
                    isTribes [(int)tribe] = true;
                    isTribes [(int)LeaderSkillMaster.Tribe.None] = false;
                    break;
                case LeaderSkillMaster.Tribe.Except_Plant:
                    excepting_tribe = LeaderSkillMaster.Tribe.Plant;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_Insect:
                    excepting_tribe = LeaderSkillMaster.Tribe.Insect;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_Dragon:
                    excepting_tribe = LeaderSkillMaster.Tribe.Dragon;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_God:
                    excepting_tribe = LeaderSkillMaster.Tribe.God;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_Beast:
                    excepting_tribe = LeaderSkillMaster.Tribe.Beast;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_Cryptid:
                    excepting_tribe = LeaderSkillMaster.Tribe.Cryptid;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_RabidFang:
                    excepting_tribe = LeaderSkillMaster.Tribe.RabidFang;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_DemiHuman:
                    excepting_tribe = LeaderSkillMaster.Tribe.DemiHuman;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_Magus:
                    excepting_tribe = LeaderSkillMaster.Tribe.Magus;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_Satan:
                    excepting_tribe = LeaderSkillMaster.Tribe.Satan;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_Demon:
                    excepting_tribe = LeaderSkillMaster.Tribe.Demon;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_Devil:
                    excepting_tribe = LeaderSkillMaster.Tribe.Devil;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_Puppet:
                    excepting_tribe = LeaderSkillMaster.Tribe.Puppet;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.Except_OldDocuments:
                    excepting_tribe = LeaderSkillMaster.Tribe.OldDocuments;
                    goto case LeaderSkillMaster.Tribe.All;
                case LeaderSkillMaster.Tribe.All:
                    for (int i = (int)LeaderSkillMaster.Tribe.Plant; i < isTribes.Length; i++)
                    {
                        if (excepting_tribe.HasValue && i == (int)excepting_tribe.Value)
                        {
                            continue;
                        }
                        isTribes [i] = true;
                    }
                    break;
            }
        }

        private bool IsInclude<T>(T target, T[] array)
        {
            if (array == null || array.Length < 1)
            {
                return false;
            }

            for (int i = 0; i < array.Length; i++)
            {
                if (target.Equals (array [i]))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool LogicOperation(LeaderSkillMaster.GroupLogic logic, bool value1, bool value2)
        {
            // Combines two flags with the group's logic. With true and false: AND gives false, OR
            // true, XOR true, NAND true, NOR false, XNOR false. Any other value logs an error and
            // yields false, which excludes the target.
            switch (logic)
            {
                case LeaderSkillMaster.GroupLogic.AND:
                    return (value1 && value2);
                case LeaderSkillMaster.GroupLogic.OR:
                    return (value1 || value2);
                case LeaderSkillMaster.GroupLogic.XOR:
                    return (value1 ^ value2);
                case LeaderSkillMaster.GroupLogic.NAND:
                    return !(value1 && value2);
                case LeaderSkillMaster.GroupLogic.NOR:
                    return !(value1 || value2);
                case LeaderSkillMaster.GroupLogic.XNOR:
                    return !(value1 ^ value2);
                default:
                    LHDebug.LogError("不正なlogic : logic=" + logic);
                    return false;
            }
        }

        public bool IsInclude(EnemySkillMaster.Element esElement)
        {
            // Checks only the element axis, indexing the leader-skill element flags by the numeric
            // value of the EnemySkillMaster.Element; type, tribe and the group logics are not
            // consulted.
            return isElements [(int)esElement];
        }

        public bool IsInclude(DungeonNetWork.DungeonDATA.EnemyMasterDATA eParam)
        {
            // Enemy version: the enemy's element, type and tribe from its master data pick three
            // flags, each pair is combined by its logic, and the None flags choose which results
            // decide membership in the nine-argument LogicOperation.
            bool isElement = isElements [(int)eParam.m_Element];
            bool isType = isTypes [(int)eParam.m_Type];
            bool isTribe = isTribes [(int)eParam.m_Tribe];

            bool isElementType = LogicOperation (logic_ElementAndType, isElement, isType);
            bool isTypeTribe = LogicOperation (logic_TypeAndTribe, isType, isTribe);
            bool isTribeElement = LogicOperation (logic_TribeAndElement, isTribe, isElement);

            return LogicOperation (isElements[(int)LeaderSkillMaster.Element.None],
                isTypes[(int)LeaderSkillMaster.Type.None],
                isTribes[(int)LeaderSkillMaster.Tribe.None],
                isElement, isType, isTribe, isElementType, isTypeTribe, isTribeElement);
        }
        /// <summary>
        /// キャラクターデータに当てはまるか判定
        /// </summary>
        /// <param name="cParam">C parameter.</param>

        public bool IsInclude(CharaMaster.Param cParam)
        {
            // Character version with the same steps. Example: element Fire and tribe Dragon were
            // added, the type axis is still None, and logic_TribeAndElement is AND. A Fire Dragon
            // gets isTribe true and isElement true, so the result is AND(true, true) = true, while
            // a Fire Beast gets false.
            bool isElement = isElements [(int)cParam.element];
            bool isType = isTypes [(int)cParam.type];
            bool isTribe = isTribes [(int)cParam.tribe];

            bool isElementType = LogicOperation (logic_ElementAndType, isElement, isType);
            bool isTypeTribe = LogicOperation (logic_TypeAndTribe, isType, isTribe);
            bool isTribeElement = LogicOperation (logic_TribeAndElement, isTribe, isElement);

            bool isInclude = LogicOperation (isElements[(int)LeaderSkillMaster.Element.None],
                isTypes[(int)LeaderSkillMaster.Type.None],
                isTribes[(int)LeaderSkillMaster.Tribe.None],
                isElement, isType, isTribe, isElementType, isTypeTribe, isTribeElement);

            return isInclude;
        }

        private static bool LogicOperation(bool ignoreElement, bool ignoreType, bool ignoreTribe,
            bool isElement, bool isType, bool isTribe,
            bool isElementType, bool isTypeTribe, bool isTribeElement)
        {
            // Picks the deciding result from which axes are unconstrained; the ignore flags are
            // the None flags. With two axes ignored, the remaining axis's own flag decides. With
            // one axis ignored, the pair result of the other two decides: for example, an ignored
            // type uses isTribeElement. With no axis ignored, all three pair results are ANDed.
            // With all three ignored the result is isTribe, the tribe flag at the target's own
            // tribe, so an untouched group matches only targets whose tribe is None.
            bool isInclude = false;

            if (ignoreElement) 
            {
                if (ignoreType) 
                {
                    isInclude = isTribe;
                } 
                else 
                {
                    isInclude = ignoreTribe ? isType : isTypeTribe;
                }
            } 
            else if (ignoreType) 
            {
                if (ignoreTribe) 
                {
                    isInclude = isElement;
                } 
                else 
                {
                    isInclude = isTribeElement;
                }
            } 
            else if (ignoreTribe) 
            {
                if (ignoreElement) 
                {
                    isInclude = isType;
                } 
                else 
                {
                    isInclude = isElementType;
                }
            } 
            else 
            {
                isInclude = isElementType & isTypeTribe & isTribeElement;
            }

            return isInclude;
        }
    }
    #endregion

    /// <summary>
    /// Serializable per-user record of leader skill state. The constructor fills only the user ID
    /// and the leader card param; every other field keeps its default until assigned.
    /// </summary>
    [System.Serializable]
    public class NetWorkLeaderSkillData
    {
        public int m_LeaderSkillId;
        public bool m_isLeaderSkillRun_Condition;
        public bool m_isLeaderSkillRun_Permanent;
        public CharaMaster.Param m_leaderParam;
        public LeaderSkillMaster.Param m_lsParam;
        public LeaderSkillManager.CorrectionData[] m_c_datas;
        public LeaderSkillManager.Group[] m_groups;
        public bool m_isRun_LeaderSkill;
        public bool m_isRun_FriendSkill;
        public bool m_isRun_correction_leader;
        public bool m_isRun_correction_friend;
        public bool m_isRun_additiveAction_leader;
        public bool m_isRun_additiveAction_friend;
        public bool[] m_isRun_corrections_leader;
        public bool[] m_isRun_corrections_friend;
        public bool[] m_isRun_additiveActions_leader;
        public bool[] m_isRun_additiveActions_friend;
        public string m_UserId = string.Empty;

        public NetWorkLeaderSkillData(string userId, CharaMaster.Param param)
        {
            m_UserId = userId;
            m_leaderParam = param;
        }
    }

    #region LSMの機能ソース
    /// <summary>
    /// Phase passed from the refresh entry point down to SetCorrectionParam; initialization always
    /// uses START.
    /// </summary>
    public enum CorrectionPhase
    {
        START = 0,
        FIRST = 1,
        ACTIVE_SKILL = 2,
        ATTACK = 3
    }

    /// <summary>
    /// Chosen by GetOverlaidType: it sets the multiplayer stacking cap and is handed to the
    /// correction param's value getters.
    /// </summary>
    public enum OverlaidType
    {
        Normal,
        UseMaxAbs
    }

    public enum UnitAttackIndex
    {
        NormalAttack,
        StandbySkillAttack,
        ActiveSkillAttack
    }
    #endregion

	/// <summary>
	/// One player's leader-skill state: its leader and friend cards, skill rows, groups, correction
	/// entries, rolled run flags, cached target lists and recovery sound and effect IDs. The
	/// top-level manager creates one per player and calls into it. Much of it acts on shared
	/// singletons such as DeckData, SkillManager and StageManager, so several slots work on the
	/// same deck and enemies.
	/// </summary>
	public class LeaderSkillManagerIn
	{
        public const int INDEX_PLAYER_1 = 0;
        public const int INDEX_PLAYER_2 = 1;
        public const int INDEX_PLAYER_3 = 2;
        public const int INDEX_PLAYER_4 = 3;
        public const int INDEX_PLAYER_SINGLE = INDEX_PLAYER_1;

        /// <summary>
        /// Position in the manager's slot array; only the multiplayer constructor sets it, so it
        /// stays 0 otherwise.
        /// </summary>
        public int index_player;
        /// <summary>
        /// Owner's user ID in multiplayer and empty in single play; in multiplayer,
        /// EntryPoint_LeaderSkill_Refresh fills it with the local ID if it is still empty.
        /// </summary>
        public string userId;

        /// <summary>
        /// Card slots used by this instance, copied from the manager's constants; GetCardData,
        /// m_CardDatas and the Self range are indexed with them.
        /// </summary>
        [NonSerialized]
        private int leaderID = LeaderID;

        /// <summary>
        /// Row index into sheet 0 of the leader skill master, read by leaderSkillParam on each
        /// access. It is set from multiLeaderSkillId in multiplayer and from id_leaderSkill in
        /// single play.
        /// </summary>
        public int LeaderSkillId 
        { 
            get 
            {
                return _LeaderSkillId;
            } 
            set 
            {
                _LeaderSkillId = value;
            }
        }
        private int _LeaderSkillId;

        /// <summary>
        /// Friend row index. It is forced to 0 in multiplayer and when the selected friend is not
        /// followed, so friendSkillParam then reads row 0 of the list.
        /// </summary>
        public int FriendSkillId 
        { 
            get 
            {
                return _FriendSkillId;
            } 
            set 
            {
                _FriendSkillId = value;
            }
        }
        private int _FriendSkillId;

        [NonSerialized]
        private int friendID = FriendID;

        private CharaMaster.Param leaderParam;
        private CharaMaster.Param friendParam;

        public CardData leaderCard
        { 
            // Resolved through SkillManager on every access, in multiplayer too, rather than taken
            // from the stored leaderParam.
            get 
            {
                return SingletonMonoBehaviour<SkillManager>.Instance.GetCardData (leaderID);
            }
        }

        public CardData friendCard
        { 
            get 
            {
                return SingletonMonoBehaviour<SkillManager>.Instance.GetCardData (friendID);
            }
        }

        public CharaMaster.Param GetCParam_LeaderOrFriend(bool isFriend)
        {
            // Returns the CharaMaster params stored by the constructors and InitArray; Init_Multi
            // overwrites leaderParam as it walks through the players.
            if (isFriend) 
            {
                return friendParam;
            }
            else
            {
                return leaderParam;
            }
        }

        public CardData GetCardData_LeaderOrFriend(bool isFriend)
        {
            // Leader or friend card, resolved each time through SkillManager at the instance's
            // card slots.
            if (isFriend) 
            {
                return friendCard;
            } 
            else 
            {
                return leaderCard;
            }
        }

        public LeaderSkillMaster.Param GetLSParam_LeaderOrFriend(bool isFriend)
        {
            // Rows from LeaderSkillId or FriendSkillId, re-read from the master on each call.
            if (isFriend) 
            {
                return friendSkillParam;
            }
            else
            {
                return leaderSkillParam;
            }
        }

        public CorrectionData[] GetCorrectionDatas_LeaderOrFriend(bool isFriend)
        {
            // Correction entries built by InitGroups; the friend array is null until a friend set
            // has been built.
            if (isFriend) {
                return c_datas_friend;
            } else {
                return c_datas_leader;
            }
        }

        public Group[] GetGroups_LeaderOrFriend(bool isFriend)
        {
            // When leader and friend skills are equal, InitGroups built only the leader set and
            // groups_friend may be null, so both sides read groups_leader.
            if (isEqual_LeaderFriend) {
                return groups_leader;
            }

            if (isFriend) {
                return groups_friend;
            }
            else
            {
                return groups_leader;
            }
        }

        public Group GetGroup(bool isFriend, int index_correction)
        {
            // The correction's Range is cast straight to an int group index; any Range whose value
            // falls outside 0 to NUM_GROUP - 1 yields null instead of an exception.
            int group = (int)(GetLSParam_LeaderOrFriend (isFriend).GetCorrectionRangeArray () [index_correction]);

            if (group >= 0 && group < NUM_GROUP)
            {
                return GetGroups_LeaderOrFriend (isFriend) [group];
            }

            return null;
        }

        public bool isEqual_LeaderFriend
        {
            get 
            {
                // True only in single play, with a followed friend, and when both rows are the
                // same. Many paths then run the skill once through the leader side instead of once
                // per side, and the master getters take this flag as an argument.
                if (InGameNetWorkManager.IsMulti()) 
                {
                    return false;
                }

                if (!SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData.m_IsFollow) 
                {
                    return false;
                }

                return LeaderSkillId == FriendSkillId;
            }
        }

        public LeaderSkillMaster.Param leaderSkillParam
        {
            get
            {
                // Looked up through the manager singleton on every access, so a change to
                // LeaderSkillId takes effect immediately.
                return SingletonMonoBehaviour<LeaderSkillManager>.Instance.GetMasterData ().sheets [0].list [LeaderSkillId];
            }
        }

        public LeaderSkillMaster.Param friendSkillParam
        {
            get
            {
                return SingletonMonoBehaviour<LeaderSkillManager>.Instance.GetMasterData ().sheets [0].list [FriendSkillId];
            }
        }

        #region 前準備
        //各前準備
        public static int NUM_GROUP
        {
            // Six groups and six corrections per skill. InitGroups sizes its arrays with these
            // counts, SelectGroup maps Group1 to Group6 onto indices 0 to 5, and the target caches
            // are sized by NUM_CORRECTION, so the master arrays must supply at least this many
            // entries.
            get
            {
                return 6;
            }
        }

        public static int NUM_CORRECTION
        {
            get
            {
                return 6;
            }
        }

        public static int NUM_ADDITIVEACTION
        {
            get
            {
                // Three additive actions per skill; the per-action run flags and the action loop
                // in _LeaderSkillProcess_Battle_AdditiveAction use this count.
                return 3;
            }
        }
        #endregion

        //各使用処理
        public void AttackSkill()
        {
        }

        public void LeaderSkillProcess_AddEnemyTurn(EnemyData[] enemyDatas, int turn)
        {
            // Gives every listed enemy the given number of extra turns through AddTurn(turn,
            // true); the list comes from SelectEnemys for the action's range.
            foreach (EnemyData e in enemyDatas) 
            {
                e.AddTurn (turn, true);
            }
        }

        public IEnumerator LeaderSkillProcess_OnEnemyAttack(EnemySkillManager.SkillExecutionData e_data, CardData data)
        {
            // Only damage above 0 fires the OnPlayerDamage actions; isExec is null here, so no
            // caller tracks whether any of them matched.
            if (e_data.damage_player > 0) 
            {
                yield return CoroutineManager.Start(LeaderSkillProcess_Battle_AdditiveAction (LeaderSkillMaster.AdditiveAction_Condition.OnPlayerDamage, data, null));
            }
        }

        private IEnumerator InitArray(CharaMaster.Param leaderParam_, CharaMaster.Param friendParam_, string userId) 
        {
            // Drops cached enemy targets before the new parameters are stored, so later selections
            // rebuild from these cards.
            ClearList ();

            //コンストラクタに集約する要素

            isSpecialConditionPassed = CreateBoolArray(2, true);
            // Stores the cards whose rows drive every later lookup; all run flags below start
            // true, so nothing is blocked until
            // LeaderSkillProcess_Battle_CheckLeaderSkillProbability rolls.
            leaderParam = leaderParam_;
            friendParam = friendParam_;

            isRun_corrections_leader = CreateBoolArray(NUM_CORRECTION, true);
            isRun_corrections_friend = CreateBoolArray(NUM_CORRECTION, true);
            isRun_additiveActions_leader = CreateBoolArray(NUM_ADDITIVEACTION, true);
            isRun_additiveActions_friend = CreateBoolArray(NUM_ADDITIVEACTION, true);
            isRun_additiveActions_friend = CreateBoolArray(NUM_ADDITIVEACTION, true);

            // Leader row: the multi ID in multiplayer, the single ID otherwise.
            if (IsMulti ()) 
            {
                LeaderSkillId = leaderParam.multiLeaderSkillId;
            } 
            else 
            {
                LeaderSkillId = leaderParam.id_leaderSkill;
            }

            // No friend skill in multiplayer; in single play the friend's ID is kept only if the
            // selected friend is followed, otherwise it becomes 0.
            if (InGameNetWorkManager.IsMulti()) 
            {
                FriendSkillId = 0;
            } else {
                FriendSkillId = friendParam.id_leaderSkill;
                if (!SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData.m_IsFollow) 
                {
                    FriendSkillId = 0;
                }
            }

            // Corrections are applied here only in single play; in multiplayer the constructor
            // just builds groups, and the values are written by later refresh or Init_Multi calls.
            if (!InGameNetWorkManager.IsMulti())
            {
                InitializeCorrectionParams (false, userId);
            }

            // The only yield is at the end, so all of the setup above runs in the coroutine's
            // first step.
            yield return null;
        }

        public IEnumerator Init_Multi()
        {
            LHDebug.Log ("########### Init_Multi ");

            // Takes each other player in turn: the instance's state is reset to that player's
            // leader card, which is slot 0 of its card list, and its multi leader skill is applied
            // under that player's user ID. The instance's own fields are overwritten on each pass.
            for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++) 
            {
                if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_UserId != 
                    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId) 
                {
                    ClearList ();

                    //コンストラクタに集約する要素
                    isSpecialConditionPassed = CreateBoolArray(2, true);

                    leaderParam = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas [0].CharaParam;

                    isRun_corrections_leader = CreateBoolArray(NUM_CORRECTION, true);
                    isRun_corrections_friend = CreateBoolArray(NUM_CORRECTION, true);
                    isRun_additiveActions_leader = CreateBoolArray(NUM_ADDITIVEACTION, true);
                    isRun_additiveActions_friend = CreateBoolArray(NUM_ADDITIVEACTION, true);

                    LeaderSkillId = leaderParam.multiLeaderSkillId;

                    InitializeCorrectionParams (true, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_UserId);
                }
            }

            // The last pass uses the local player's leader card, so when this coroutine ends the
            // instance holds the local player's state.
            ClearList ();

            //コンストラクタに集約する要素
            isSpecialConditionPassed = CreateBoolArray(2, true);

            leaderParam = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas [0].CharaParam;

            isRun_corrections_leader = CreateBoolArray(NUM_CORRECTION, true);
            isRun_corrections_friend = CreateBoolArray(NUM_CORRECTION, true);
            isRun_additiveActions_leader = CreateBoolArray(NUM_ADDITIVEACTION, true);
            isRun_additiveActions_friend = CreateBoolArray(NUM_ADDITIVEACTION, true);

            LeaderSkillId = leaderParam.multiLeaderSkillId;

            InitializeCorrectionParams (true, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);

            yield return null;
        }

        /// <summary>
        /// リーダースキルの初期化 デッキ初期化時に呼ばれる
        /// </summary>
        /// <param name="isMulti">If set to <c>true</c> is multi.</param>

        private void EntryPoint_LeaderSkill_Initialize(bool isMulti = false)
        {
            // Single play: the leader groups are always built, and the friend groups only when the
            // two skills differ. Every current card then gets a fresh LeaderSkillCorrectionParam,
            // discarding values applied earlier, so this step must come before corrections are
            // written.
            if (!isMulti) 
            {
                if (isEqual_LeaderFriend) {
                    InitGroups (false, false);
                } else {
                    InitGroups (false, false);
                    InitGroups (true, false);
                }

                foreach (CardData cData in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas (false)) 
                {
                    cData.leaderSkillCorrectionParam = new LeaderSkillCorrectionParam (cData);
                }
            } 
            else 
            {
                // Multiplayer: only the leader groups are built, and fresh correction params are
                // created for the cards of every player, not just for this instance's owner.
                InitGroups (false, isMulti);

                for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo ().Count; i++) 
                {
                    foreach (CardData cData in SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas) 
                    {
                        cData.leaderSkillCorrectionParam = new LeaderSkillCorrectionParam (cData);
                    }
                }
            }
        }

        private void InitGroups(bool isFriend, bool isMulti = false)
        {
            // Reads the leader or friend row; each array it returns must hold at least NUM_GROUP
            // or NUM_CORRECTION entries, as the loops below use them.
            LeaderSkillMaster.Param param = GetLSParam_LeaderOrFriend (isFriend);

            Group[] groups = new Group[NUM_GROUP];
            CorrectionData[] c_datas = new CorrectionData[NUM_CORRECTION];

            // The base values depend on isEqual_LeaderFriend, which the row's getter receives.
            float[] values = param.GetCorrectionValueArray(isEqual_LeaderFriend);
            LeaderSkillMaster.GroupLogic[][] groupLogics = param.GetGroupLogicArray ();
            LeaderSkillMaster.CorrectionParam[] corectionParams = param.GetCorrectionParamArray();
            LeaderSkillMaster.Range[] correctionRanges = param.GetCorrectionRangeArray ();
            LeaderSkillMaster.RangeLimit[] rangeLimits = param.GetCorrectionRangeLimitArray ();
            LeaderSkillMaster.Element[] elements = param.GetElementArray ();
            LeaderSkillMaster.Type[] types = param.GetTypeArray ();
            LeaderSkillMaster.Tribe[] tribes = param.GetTribeArray ();
            LeaderSkillMaster.GroupID[] groupIDs_element = param.GetElementGroupIDArray ();
            LeaderSkillMaster.GroupID[] groupIDs_type = param.GetTypeGroupIDArray ();
            LeaderSkillMaster.GroupID[] groupIDs_trige = param.GetTribeGroupIDArray ();

            LeaderSkillMaster.Condition_RunCorrection_CategoryArray[] j_categories = param.GetConditionCategoryArray ();
            LeaderSkillMaster.Condition_RunCorrection_CheckParameterArray[] j_parameters = param.GetConditionCheckParameterArray ();
            LeaderSkillMaster.Condition_RangeArray[] j_ranges = param.GetConditionRangeArray ();
            LeaderSkillMaster.Condition_RunCorrection_PredicateArray[] j_predicates = param.GetConditionPredicateArray ();
            LeaderSkillMaster.Correction_ConditionValueArray[] j_valuesA = param.GetConditionValueArray_A ();
            LeaderSkillMaster.Correction_ConditionValueArray[] j_valuesB = param.GetConditionValueArray_B ();

            LeaderSkillMaster.SpecialConditionCorrectionArray[] j_spectialConditions = param.GetConditionSpecialCorrectionArray();

            for (int i = 0; i < groups.Length; i++) 
            {
                // Each group gets its own row of three logics.
                groups [i] = new Group (groupLogics [i]);
            }

            for (int i = 0; i < c_datas.Length; i++) 
            {
                // One CorrectionData per index i, taking the i-th entry of every per-correction
                // array; the condition sub-arrays carry the three conditions.
                c_datas [i] = new CorrectionData (corectionParams [i], correctionRanges [i],
                    rangeLimits [i], values [i],
                    j_categories [i].array, j_parameters [i].array, j_ranges [i].array,
                    j_predicates [i].array, j_valuesA [i].array, j_valuesB [i].array,
                    j_spectialConditions[i].array);
            }

            // Each element entry names the group it joins. Example: groupIDs_element [0, 2, -1]
            // with elements [Fire, Water, Wind] adds Fire to group 0 and Water to group 2, and
            // skips Wind. Negative IDs mean no group, while an ID of 6 or more would index past
            // the groups array. Types and tribes follow the same pattern below.
            for (int i = 0; i < groupIDs_element.Length; i++) 
            {
                if ((int)groupIDs_element [i] < 0)
                {
                    continue;
                }
                groups [(int)groupIDs_element [i]].AddElement (elements [i]);
            }

            for (int i = 0; i < groupIDs_type.Length; i++) 
            {
                if ((int)groupIDs_type [i] < 0) 
                {
                    continue;
                }
                groups [(int)groupIDs_type [i]].AddType (types [i]);
            }

            for (int i = 0; i < groupIDs_trige.Length; i++) 
            {
                if ((int)groupIDs_trige [i] < 0) 
                {
                    continue;
                }
                groups [(int)groupIDs_trige [i]].AddTribe (tribes [i]);
            }

            // The whole set replaces the leader or friend groups and correction entries,
            // discarding any previous CVC values.
            if (isFriend) 
            {
                groups_friend = groups;
                c_datas_friend = c_datas;
            } 
            else 
            {
                groups_leader = groups;
                c_datas_leader = c_datas;
            }
        }

        private bool LeaderSkillProcess_GetCorrectionRun(bool isFriend, CorrectionData c_data, string userId, int index_player)
        {
            // A correction without judges is treated as not running.
            if (c_data.conditionJudgeClass == null || c_data.conditionJudgeClass.Length == 0) 
            {
                Debug.LogError ("conditionJudgeClass not exist");
                return false;
            }
            bool isRun = true;
            // &= evaluates every judge without short-circuiting, so all three selections run, and
            // fill their target caches, even after one fails; the special conditions are ANDed in
            // last.
            for (int i = 0; i < c_data.conditionJudgeClass.Length; i++)
            {
                isRun &= _LeaderSkillProcess_GetCorrectionRun (
                    isFriend, c_data.conditionJudgeClass[i],
                    c_data.index_correction, userId, index_player);
            }
            isRun &= IsSpecialConditionsPassed(c_data.special_conditions);

            return isRun;
        }

        private void Update_IsSpecialConditionPassed(bool isMulti, string userId)
        {
            if (isSpecialConditionPassed == null) 
            {
                Debug.LogError ("isSpecialConditionPassed null");
                return;
            }

            // None always passes, so corrections that list only None run. FieldCard_Complete comes
            // from InGameCardManager.IsComplete, and in multiplayer with a known user ID it is
            // replaced by that player's m_IsComplete.
            isSpecialConditionPassed [(int)LeaderSkillMaster.SpecialCondition.None] = true;
            isSpecialConditionPassed [(int)LeaderSkillMaster.SpecialCondition.FieldCard_Complete] = SingletonMonoBehaviour<InGameCardManager>.Instance.IsComplete ();

            if (isMulti && userId != string.Empty) 
            {
                isSpecialConditionPassed [(int)LeaderSkillMaster.SpecialCondition.FieldCard_Complete] = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo (userId).m_IsComplete;
            }
        }

        public bool IsSpecialConditionsPassed(LeaderSkillMaster.SpecialCondition[] conditions)
        {
            // Before the flags are allocated, every condition list passes after a log entry.
            // Otherwise the conditions are ANDed and the loop stops at the first failure; an empty
            // list passes.
            if (isSpecialConditionPassed == null) 
            {
                Debug.LogError ("isSpecialConditionPassed null");
                return true;
            }
            bool isPassed = true;

            for (int i = 0; i < conditions.Length; i++)
            {
                isPassed &= IsSpecialConditionPassed (conditions [i]);

                if (!isPassed)
                {
                    break;
                }
            }

            return isPassed;
        }

        public bool IsSpecialConditionPassed(LeaderSkillMaster.SpecialCondition condition)
        {
            // Indexes the flag array by the condition's numeric value; the array holds two
            // entries, so a value of 2 or more throws IndexOutOfRangeException.
            return isSpecialConditionPassed [(int)condition];
        }

        private bool _LeaderSkillProcess_GetCorrectionRun(bool isFriend, CorrectionData.ConditionJudgeClass j_data, int index_correction, string userId, int index_player)
        {
            // Starts false; each category either sets isRun directly or computes a number into
            // res, which JudgeCondition then compares with the thresholds.
            bool isRun = false;
            CardData[] units_select = null;
            EnemyData[] enemies_select = null;
            Group[] groups = null;
            float f_self = 0.0f;
            float f_max = 0.0f;
            float? res = null;

            if (isFriend) {
                groups = groups_friend;
            } else {
                groups = groups_leader;
            }

            switch (j_data.condition_category) {
                // No condition: always passes.
                case LeaderSkillMaster.Condition_RunCorrection_Category.None: 
                    isRun = true;
                    break;
                case LeaderSkillMaster.Condition_RunCorrection_Category.Unit:
                    // Unit conditions select units from the condition's own range with no range
                    // limit and then measure them. TotalHpRate_InRange reads the deck's overall
                    // HpRate and ignores the selection, and the field and boost card counts come
                    // from InGameCardManager. Example: Num_Element_InRange with More and valueA 3,
                    // over units Fire, Fire, Water and Wind, gives 3 distinct elements, and 3 >= 3
                    // passes.
                    units_select = SelectUnits(isFriend, j_data.condition_range, LeaderSkillMaster.RangeLimit.None, groups, index_correction, userId, index_player);

                    switch (j_data.condition_parameter) 
                    {
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_Character_InRange:
                            res = units_select.Length;
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_Element_InRange:
                            res = GetNum_UnitElement(units_select);
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_Type_InRange:
                            res = GetNum_UnitType(units_select);
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_Tribe_InRange:
                            res = GetNum_UnitTribe(units_select);
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.TotalHpRate_InRange:
							res = SingletonMonoBehaviour<DeckData>.Instance.HpRate;
							break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_CharacterAttack_InRange:
                            res = GetNum_AttackUnit(units_select);
                        break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_GetFieldCard:
                            res = SingletonMonoBehaviour<InGameCardManager>.Instance.CurrentGetFieldCardNum;
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_GetBoostCard:
                            res = SingletonMonoBehaviour<InGameCardManager>.Instance.CurrentGetBoostCardNum;
                            break;
                    }
                    break;
                case LeaderSkillMaster.Condition_RunCorrection_Category.Enemy:
                    // Enemy conditions select enemies from the condition range. The character
                    // count and the element, type, tribe and attack counts consider only living
                    // enemies. TotalHpRate divides the summed current HP of all selected enemies
                    // by their summed maximum HP, so 300 of 1200 gives 0.25. With a total maximum
                    // HP of zero, res stays null and the condition fails.
                    enemies_select = SelectEnemys(isFriend, j_data.condition_range, LeaderSkillMaster.RangeLimit.None, groups, index_correction);

                    switch (j_data.condition_parameter) 
                    {
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_Character_InRange:
                            int enemyCount = 0;
                            for (int i = 0; i < enemies_select.Length; i++) 
                            {
                                if (enemies_select [i].isAlive) 
                                {
                                    enemyCount++;
                                }
                            }
                            res = enemyCount;
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_Element_InRange:
                            res = GetNum_EnemyElement(enemies_select);
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_Type_InRange:
                            res = GetNum_EnemyType(enemies_select);
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_Tribe_InRange:
                            res = GetNum_EnemyTribe(enemies_select);
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.TotalHpRate_InRange:
                            foreach(EnemyData enemy in enemies_select)
                            {
                                f_self += enemy.curHp;
                                f_max += enemy.maxHp;
                            }
                            if (f_max > 0)
                            {
                                res = f_self / f_max;
                            }
                            break;
                        case LeaderSkillMaster.Condition_RunCorrection_CheckParameter.Num_CharacterAttack_InRange:
                            res = GetNum_AttackEnemy(enemies_select);
                            break;
                    }
                    break;
                case LeaderSkillMaster.Condition_RunCorrection_Category.OnPlayerReceiveDamage:
                    // Passes when InGameCardManager reports more than zero attacking enemies.
                    if (SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackEnemyCount() > 0)
                    {
                        isRun = true;
                    }
                    break;
                case LeaderSkillMaster.Condition_RunCorrection_Category.OnPlayerSendDamage:
                    // Passes when InGameCardManager reports more than zero attacking units.
                    if (SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount() > 0)
                    {
                        isRun = true;
                    }
                    break;
            }

            // Only measured categories reach the predicate; a parameter with no case leaves res
            // null, so the condition fails.
            if (res != null) 
            {
                isRun = JudgeCondition (j_data.condition_predicate, (float)res, j_data.condition_valueA, j_data.condition_valueB);
            }

            LogSelectionData (isFriend, units_select, enemies_select, "補正発動チェック(" + j_data.condition_category + ")");

            return isRun;
        }

		private bool IsMulti()
		{
			return InGameNetWorkManager.IsMulti ();
		}

        private bool IsEmpty<T>(T[] array)
        {
            return array == null || array.Length == 0;
        }

        private bool IsEmpty<T1, T2>(T1[] array1,T2[] array2)
        {
            return IsEmpty<T1>(array1) & IsEmpty<T2>(array2);
        }

        private void LogSelectionData(bool isFriend, CardData[] units_select, EnemyData[] enemies_select, string header = "")
        {
        }

        private string GetLogUnits(CardData[] units_target)
        {
            string message = string.Empty;
            message += "　対象ユニット:";

            if (IsEmpty<CardData>(units_target))
            {
                message += "なし";
            }
            else if (units_target.Length == 6) 
            {
                message += "全体";
            } 
            else 
            {
                for (int i = 0; i < units_target.Length; i++)
                {
                    message += units_target [i].index_chara + ", ";
                }
            }

            return message;
        }

        private string GetLogEnemyDatas(EnemyData[] enemies_target)
        {
            string message = string.Empty;
            message += "対象エネミー: ";

            if (IsEmpty<EnemyData>(enemies_target))
            {
                message += "なし";
            }
            else if (enemies_target.Length == SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDataAlive.Count) 
            {
                message += "全体";
            }
            else
            {
                for (int i = 0; i < enemies_target.Length; i++)
                {
                    message += enemies_target [i].index + ", ";
                }
            }

            return message;
        }

        /// <summary>
        /// Selects the units that a correction or a condition targets. The pool is the given user's
        /// card list in multiplayer and SkillManager's current cards in single play. Group ranges
        /// filter the pool with the group's IsInclude and cache the result per correction index;
        /// All takes the whole pool; Self takes the leader or friend slot alone; None and other
        /// ranges give null. A non-null selection is then narrowed by the range limit.
        /// </summary>
        private CardData[] SelectUnits(bool isFriend, LeaderSkillMaster.Range correction_range, LeaderSkillMaster.RangeLimit correction_rangeLimit,
            Group[] groups, int index_correction, string userId, int index_player)
        {
            CardData[] units = null;
            CardData[] units_target = null;
            bool isMulti = IsMulti ();

            if (isMulti) {
                units = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo (userId).m_CardDatas;
            } else {
                units = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas (false);
            }
            
            switch (correction_range)
            {
                case LeaderSkillMaster.Range.Group1:
                case LeaderSkillMaster.Range.Group2:
                case LeaderSkillMaster.Range.Group3:
                case LeaderSkillMaster.Range.Group4:
                case LeaderSkillMaster.Range.Group5:
                case LeaderSkillMaster.Range.Group6:

                    List<CardData>[] m_list; 

                    if (isFriend) 
                    {
                        m_list = correction_units_target_friend;
                    } 
                    else 
                    {
                        m_list = correction_units_target_leader;
                    }

                    #region イベント用暫定措置(次フレーム以降にList内が変化したとき、List.ToArray()の結果が初期化されたように扱われる問題)

                    // In single play a cached list for this correction index is reused as it is,
                    // so membership stays fixed from the first selection until the cache is
                    // replaced; multiplayer skips this block and always rebuilds below.
                    if (!isMulti) 
                    {
                        if (m_list != null)
                        {
                            if (m_list [index_correction] != null)
                            {
                                units_target = m_list [index_correction].ToArray ();
                                break;
                            }
                        } 
                        else 
                        {
                            m_list = new List<CardData>[NUM_CORRECTION];
                        }
                    }
                    #endregion

                    if (m_list == null) 
                    {
                        m_list = new List<CardData>[NUM_CORRECTION];
                    }

                    // A new list replaces any old one at this index, so a rebuild never keeps
                    // earlier members.
                    m_list [index_correction] = new List<CardData> ();

                    List<CardData> list = m_list [index_correction];

                    // The range is one of Group1 to Group6 here, so SelectGroup does not return
                    // null in this branch.
                    Group group = SelectGroup (correction_range, groups);

                    for (int j = 0; j < units.Length; j++) 
                    {
                        if (group.IsInclude (units [j].CharaParam)) 
                        {
                            list.Add (units [j]);
                        } 
                    }

                    // Storing the array back also keeps a newly allocated cache; ClearList does
                    // not clear these unit caches.
                    if (isFriend) 
                    {
                        correction_units_target_friend = m_list;
                    } 
                    else 
                    {
                        correction_units_target_leader = m_list;
                    }
 
                    units_target = list.ToArray ();
                    break;
                case LeaderSkillMaster.Range.All:
                    units_target = units;
                    break;
                case LeaderSkillMaster.Range.Self:
                    if (isFriend) 
                    {
                        LHDebug.LogWarning ("リーダースキル　対象ユニット: フレンド");
                        // Self picks by card slot, so the pool must hold at least FriendID + 1
                        // cards for the friend side.
                        units_target = new CardData[]{ units [friendID] };
                    } 
                    else 
                    {
                        LHDebug.LogWarning ("リーダースキル　対象ユニット: リーダー");
                        units_target = new CardData[]{ units [leaderID] };
                    }

                    break;
                case LeaderSkillMaster.Range.None:
                    units_target = null;
                    break;
                default:
                    units_target = null;
                    break;
            }

            // The limit filter applies to every non-null selection, including Self.
            if (units_target != null)
            {
                units_target = SelectUnits(units_target, correction_rangeLimit);
            }

            return units_target;
        }

        public int GetNum_UnitElement(CardData[] units)
        {
            // Counts distinct character elements by marking one flag per element value, so
            // duplicates count once: Fire, Fire, Water gives 2. Element values must be below 7,
            // the length of the flag array.
            bool[] check = new bool[7];
            for (int i = 0; i < check.Length; i++)
            {
                check [i] = false;
            }

            for (int i = 0; i < units.Length; i++)
            {
                check [(int)units [i].GetCharacterElement ()] = true;
            }

            int num = 0;
            for (int i = 0; i < check.Length; i++)
            {
                if (check [i])
                {
                    num += 1;
                }
            }
            return num;
        }

        public int GetNum_EnemyElement(EnemyData[] enemyDatas)
        {
            // Enemy version: only living enemies are counted, and element values must be below 6.
            bool[] check = new bool[6];
            for (int i = 0; i < check.Length; i++)
            {
                check [i] = false;
            }

            for (int i = 0; i < enemyDatas.Length; i++)
            {
                if (enemyDatas[i].isAlive)
                {
                    check [(int)enemyDatas [i].GetElement ()] = true;
                }
            }

            int num = 0;
            for (int i = 0; i < check.Length; i++)
            {
                if (check [i])
                {
                    num += 1;
                }
            }
            return num;
        }

        public int GetNum_EnemyType(EnemyData[] enemyDatas)
        {
            // Distinct types among living enemies; type values must be below 11.
            bool[] check = new bool[11];
            for (int i = 0; i < check.Length; i++)
            {
                check [i] = false;
            }

            for (int i = 0; i < enemyDatas.Length; i++)
            {
                if (enemyDatas[i].isAlive)
                {
                    check [(int)enemyDatas [i].GetEnemyType ()] = true;
                }
            }

            int num = 0;
            for (int i = 0; i < check.Length; i++)
            {
                if (check [i])
                {
                    num += 1;
                }
            }
            return num;
        }

        public int GetNum_EnemyTribe(EnemyData[] enemyDatas)
        {
            // Distinct tribes among living enemies; tribe values must be below 15.
            bool[] check = new bool[15];
            for (int i = 0; i < check.Length; i++)
            {
                check [i] = false;
            }

            for (int i = 0; i < enemyDatas.Length; i++)
            {
                if (enemyDatas[i].isAlive)
                {
                    check [(int)enemyDatas [i].GetEnemyTribe ()] = true;
                }
            }

            int num = 0;
            for (int i = 0; i < check.Length; i++)
            {
                if (check [i])
                {
                    num += 1;
                }
            }
            return num;
        }

        public int GetNum_AttackUnit(CardData[] units)
        {
            // Counts the units whose IsAttack is set.
            int num = 0;

            for (int i = 0; i < units.Length; i++)
            {
                if (units [i].IsAttack)
                {
                    num += 1;
                }
            }

            return num;
        }

        public int GetNum_AttackEnemy(EnemyData[] enemyDatas)
        {
            // Counts the enemies that are both alive and attacking.
            int num = 0;

            for (int i = 0; i < enemyDatas.Length; i++)
            {
                if (enemyDatas[i].isAlive && enemyDatas [i].isAttack)
                {
                    num += 1;
                }
            }

            return num;
        }

        public int GetNum_UnitType(CardData[] units)
        {
            // Distinct character types across the given units; type values must be below 11.
            bool[] check = new bool[11];
            for (int i = 0; i < check.Length; i++)
            {
                check [i] = false;
            }

            for (int i = 0; i < units.Length; i++)
            {
                check [(int)units [i].GetCharacterType ()] = true;
            }

            int num = 0;
            for (int i = 0; i < check.Length; i++)
            {
                if (check [i])
                {
                    num += 1;
                }
            }
            return num;
        }

        public int GetNum_UnitTribe(CardData[] units)
        {
            // Distinct character tribes across the given units; tribe values must be below 15.
            bool[] check = new bool[15];
            for (int i = 0; i < check.Length; i++)
            {
                check [i] = false;
            }

            for (int i = 0; i < units.Length; i++)
            {
                check [(int)units [i].GetCharacterTribe ()] = true;
            }

            int num = 0;
            for (int i = 0; i < check.Length; i++)
            {
                if (check [i])
                {
                    num += 1;
                }
            }
            return num;
        }

        /// <summary>
        /// Enemy selection for additive actions; it returns null when the stage has no enemies.
        /// Group ranges reuse the action's cached list if one exists, otherwise they filter all
        /// current enemies with the group and cache the result; here the group index is the range's
        /// numeric value itself rather than a SelectGroup lookup. All takes every enemy,
        /// EnemyLeaderAttack the last enemy the leader or friend card attacked, and EnemyRandom one
        /// enemy chosen by UserRandom.Range. None and Player give null.
        /// </summary>
        private EnemyData[] SelectEnemys(bool isFriend, LeaderSkillMaster.AdditiveAction_Range additiveAction_range, LeaderSkillMaster.RangeLimit additiveAction_rangeLimit,
            Group[] groups, int index_additiveAction)
        {
            EnemyData[] enemies = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray ();
            List<EnemyData>[] m_list = null; 
            List<EnemyData> list = null;
            EnemyData[] enemyDatas = null;

            if (enemies.Length == 0) 
            {
                return null;
            }

            switch (additiveAction_range)
            {
                case LeaderSkillMaster.AdditiveAction_Range.Group1:
                case LeaderSkillMaster.AdditiveAction_Range.Group2:
                case LeaderSkillMaster.AdditiveAction_Range.Group3:
                case LeaderSkillMaster.AdditiveAction_Range.Group4:
                case LeaderSkillMaster.AdditiveAction_Range.Group5:
                case LeaderSkillMaster.AdditiveAction_Range.Group6:

                    if (isFriend) {
                        m_list = additiveAction_enemy_targets_friend;
                    } else {
                        m_list = additiveAction_enemy_targets_leader;
                    }

                    // The cache persists across calls until ClearList runs, so a group's enemy
                    // list is not rebuilt when enemies die.
                    if (m_list != null)
                    {
                        if (m_list [index_additiveAction] != null)
                        {
                            enemyDatas = m_list [index_additiveAction].ToArray ();
                            break;
                        }
                    } 
                    else 
                    {
                        // The action cache is allocated with NUM_CORRECTION slots, which covers
                        // the three action indices.
                        m_list = new List<EnemyData>[NUM_CORRECTION];
                    }

                    m_list [index_additiveAction] = new List<EnemyData> ();

                    list = m_list [index_additiveAction];

                    Group group = groups [(int)additiveAction_range];

                    for (int j = 0; j < enemies.Length; j++) 
                    {
                        if (group.IsInclude (enemies [j].m_EnemyMasterDATA)) 
                        {
                            list.Add (enemies [j]);
                        }
                    }

                    if (isFriend) 
                    {
                        additiveAction_enemy_targets_friend = m_list;
                    } 
                    else 
                    {
                        additiveAction_enemy_targets_leader = m_list;
                    }

                    enemyDatas = list.ToArray ();
                    break;
                case LeaderSkillMaster.AdditiveAction_Range.All:
                    enemyDatas = enemies;
                    break;
                case LeaderSkillMaster.AdditiveAction_Range.None:
                    enemyDatas = null;
                    break;
                case LeaderSkillMaster.AdditiveAction_Range.EnemyLeaderAttack:
                    enemyDatas = new EnemyData[]{ GetCardData_LeaderOrFriend (isFriend).lastAttackEnemy };
                    break;
                case LeaderSkillMaster.AdditiveAction_Range.EnemyRandom:
                    enemyDatas = new EnemyData[]{ enemies[UserRandom.Range(0, enemies.Length)] };
                    break;
                case LeaderSkillMaster.AdditiveAction_Range.Player:
                    break;
                default:
                    Debug.LogError ("不正なrange :" + (int)additiveAction_range);
                    break;
            }

            if (enemyDatas != null)
            {
                enemyDatas = SelectEnemys(enemyDatas, additiveAction_rangeLimit);
            }

            return enemyDatas;
        }


        /// <summary>
        /// Narrows units by limit: None returns the same array, Attacker keeps units with IsAttack
        /// set, and Critical keeps units whose IsCritical() is true. An unknown limit logs and
        /// returns null.
        /// </summary>
        public CardData[] SelectUnits(CardData[] units, LeaderSkillMaster.RangeLimit limit)
        {
            List<CardData> list = new List<CardData> ();

            switch (limit)
            {
                case LeaderSkillMaster.RangeLimit.None:
                    return units;
                case LeaderSkillMaster.RangeLimit.Attacker:
                    for (int i = 0; i < units.Length; i++)
                    {
                        if (units [i].IsAttack)
                        {
                            list.Add (units [i]);
                        }
                    }
                    return list.ToArray ();
                case LeaderSkillMaster.RangeLimit.Critical:
                    for (int i = 0; i < units.Length; i++)
                    {
                        if (units [i].IsCritical ())
                        {
                            list.Add (units [i]);
                        }
                    }
                    return list.ToArray ();
                default:
                    Debug.LogError ("無効なlimit");
                    return null;
            }
        }

        /// <summary>
        /// Enemy version: Attacker keeps enemies whose isAttack is set, whether or not they are
        /// alive; Critical returns null for enemies, as an unknown limit does.
        /// </summary>
        public EnemyData[] SelectEnemys(EnemyData[] enemyDatas, LeaderSkillMaster.RangeLimit limit)
        {
            List<EnemyData> list = new List<EnemyData> ();

            switch (limit)
            {
                case LeaderSkillMaster.RangeLimit.None:
                    return enemyDatas;
                case LeaderSkillMaster.RangeLimit.Attacker:
                    for (int i = 0; i < enemyDatas.Length; i++)
                    {
                        if (enemyDatas [i].isAttack)
                        {
                            list.Add (enemyDatas [i]);
                        }
                    }
                    return list.ToArray ();
                case LeaderSkillMaster.RangeLimit.Critical:
                    return null;
                default:
                    Debug.LogError ("無効なlimit");
                    return null;
            }
        }

        /// <summary>
        /// Enemy selection for corrections. Group ranges go through SelectGroup and the
        /// per-correction enemy cache, which is reused whenever present in both modes; All takes
        /// every current enemy; Self and None give null, so Self corrections never reach enemies.
        /// The selection can include dead enemies, and the battle path skips those when applying.
        /// </summary>
        public EnemyData[] SelectEnemys(bool isFriend, LeaderSkillMaster.Range correction_range, LeaderSkillMaster.RangeLimit correction_rangeLimit,
            Group[] groups, int index_correction)
        {
            EnemyData[] enemies = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray ();
            EnemyData[] enemyDatas = null;
            List<EnemyData>[] m_list = null; 
            List<EnemyData> list = null;

            switch (correction_range)
            {
                case LeaderSkillMaster.Range.Group1:
                case LeaderSkillMaster.Range.Group2:
                case LeaderSkillMaster.Range.Group3:
                case LeaderSkillMaster.Range.Group4:
                case LeaderSkillMaster.Range.Group5:
                case LeaderSkillMaster.Range.Group6:

                    if (isFriend) {
                        m_list = correction_enemy_targets_friend;
                    } else {
                        m_list = correction_enemy_targets_leader;
                    }

                    if (m_list != null)
                    {
                        if (m_list [index_correction] != null)
                        {
                            enemyDatas = m_list [index_correction].ToArray ();
                            break;
                        }
                    } 
                    else 
                    {
                        m_list = new List<EnemyData>[NUM_CORRECTION];
                    }

                    m_list [index_correction] = new List<EnemyData> ();

                    list = m_list [index_correction];

                    Group group = SelectGroup (correction_range, groups);

                    for (int j = 0; j < enemies.Length; j++) 
                    {
                        if (group.IsInclude (enemies [j].m_EnemyMasterDATA)) 
                        {
                            list.Add (enemies [j]);
                        }
                    }

                    if (isFriend) 
                    {
                        correction_enemy_targets_friend = m_list;
                    } 
                    else 
                    {
                        correction_enemy_targets_leader = m_list;
                    }

                    enemyDatas = list.ToArray ();
                    break;
                case LeaderSkillMaster.Range.All:
                    enemyDatas = enemies;
                    break;
                case LeaderSkillMaster.Range.Self:
                case LeaderSkillMaster.Range.None:
                    enemyDatas = null;
                    break;
                default:
                    enemyDatas = null;
                    break;
            }

            if (enemyDatas != null)
            {
                enemyDatas = SelectEnemys(enemyDatas, correction_rangeLimit);
            }

            return enemyDatas;
        }
           

        public float[][] GetParamValueArrayArray(LeaderSkillMaster.CorrectionValueCorrectionUseParameterArray[] usePrametersArray, CardData unit)
        {
            // Evaluates one row of UseParameters per correction against a single card, producing
            // the live operands for the variable CVC steps.
            float[][] array = new float[usePrametersArray.Length][];

            for (int i = 0; i < array.Length; i++)
            {
                array[i] = GetParamValueArray(usePrametersArray[i].array, unit);
            }

            return array;
        }

        public float[] GetParamValueArray(LeaderSkillMaster.UseParameter[] usePrameters, CardData unit)
        {
            float[] array = new float[usePrameters.Length];

            for (int i = 0; i < array.Length; i++)
            {
                array[i] = GetParamValue(usePrameters[i], unit);
            }

            return array;
        }


        private int GetFieldCardNum()
        {
            // Field card count taken from the multiplayer counter or from the single-play counter.
            int num = 0;

            if (InGameNetWorkManager.IsMulti()) 
            {
                num = SingletonMonoBehaviour<InGameCardManager>.Instance.CurrentGetFieldCardNumMulti;
            } 
            else 
            {
                num = SingletonMonoBehaviour<InGameCardManager>.Instance.CurrentGetFieldCardNum;
            }

            return num;
        }


        public float GetParamValue(LeaderSkillMaster.UseParameter usePrameter, CardData self)
        {
            // Live value of a UseParameter for a card. SelfNowHP is not available for cards, so it
            // logs and returns 0. SelfMaxHP uses the card's HP, and Attack and SkillPower use its
            // base values. Player and card-count values come from DeckData, InGameCardManager and
            // StageManager. Parameters without a case, Constant included, return 0, so callers
            // that need Constant handle it themselves.
            float value = 0.0f;

            switch(usePrameter)
            {
                case LeaderSkillMaster.UseParameter.SelfNowHP:
                    Debug.LogError ("ユニット現在HP 存在しない");
                    break;
                case LeaderSkillMaster.UseParameter.SelfMaxHP:
                    value = self.HP;
                    break;
                case LeaderSkillMaster.UseParameter.PlayerNowHP:
                    value = SingletonMonoBehaviour<DeckData>.Instance.curHp;
                    break;
                case LeaderSkillMaster.UseParameter.PlayerMaxHP:
                    value = SingletonMonoBehaviour<DeckData>.Instance.totalHp;
                    break;
                case LeaderSkillMaster.UseParameter.Attack:
                    value = self.base_atk;
                    break;
                case LeaderSkillMaster.UseParameter.SkillPower:
                    value = self.base_skillPower;
                    break;
                case LeaderSkillMaster.UseParameter.FieldCardGetNum:
                    value = GetFieldCardNum();
                    break;
                case LeaderSkillMaster.UseParameter.AttackUnitNum:
                    value = SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount();
                    break;
                case LeaderSkillMaster.UseParameter.EnemyNum:
                    foreach(EnemyData e in SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas)
                    {
                        if (e.isAlive)
                        {
                            value += 1;
                        }
                    }
                    break;
                case LeaderSkillMaster.UseParameter.BoostCardGetNum:
                    value = SingletonMonoBehaviour<InGameCardManager>.Instance.CurrentGetBoostCardNum;
                    break;
                case LeaderSkillMaster.UseParameter.TotalPlayerDamageInTurn:
                    value = SingletonMonoBehaviour<DeckData>.Instance.totalDamage_CurTurn;
                    break;
            }

            return value;
        }

        public float GetParamValue(LeaderSkillMaster.UseParameter usePrameter, EnemyData self)
        {
            // Enemy version: the enemy's own current and maximum HP, base attack and raw skill
            // power, plus player HP and field cards as for cards. Parameters with no case here,
            // such as EnemyNum, return 0.
            float value = 0.0f;

            switch(usePrameter)
            {
                case LeaderSkillMaster.UseParameter.SelfNowHP:
                    value = self.curHp;
                    break;
                case LeaderSkillMaster.UseParameter.SelfMaxHP:
                    value = self.maxHp;
                    break;
                case LeaderSkillMaster.UseParameter.PlayerNowHP:
                    value = SingletonMonoBehaviour<DeckData>.Instance.curHp;
                    break;
                case LeaderSkillMaster.UseParameter.PlayerMaxHP:
                    value = SingletonMonoBehaviour<DeckData>.Instance.totalHp;
                    break;
                case LeaderSkillMaster.UseParameter.Attack:
                    value = self.GetBaseATK();
                    break;
                case LeaderSkillMaster.UseParameter.SkillPower:
                    value = self.GetRawSkillPower();
                    break;
                case LeaderSkillMaster.UseParameter.FieldCardGetNum:
                    value = GetFieldCardNum();
                    break;
            }

            return value;
        }

        public float GetParamValue(LeaderSkillMaster.UseParameter usePrameter, DeckData self)
        {
            // Deck version: self HP is the deck's current and total HP, while attack and skill
            // power do not exist for the deck and log, returning 0.
            float value = 0.0f;

            switch(usePrameter)
            {
                case LeaderSkillMaster.UseParameter.SelfNowHP:
                    value = self.curHp;
                    break;
                case LeaderSkillMaster.UseParameter.SelfMaxHP:
                    value = self.totalHp;
                    break;
                case LeaderSkillMaster.UseParameter.PlayerNowHP:
                    value = SingletonMonoBehaviour<DeckData>.Instance.curHp;
                    break;
                case LeaderSkillMaster.UseParameter.PlayerMaxHP:
                    value = SingletonMonoBehaviour<DeckData>.Instance.totalHp;
                    break;
                case LeaderSkillMaster.UseParameter.Attack:
                    Debug.LogError("プレイヤー攻撃力 存在しない");
                    break;
                case LeaderSkillMaster.UseParameter.SkillPower:
                    Debug.LogError("プレイヤー精神 存在しない");
                    break;
                case LeaderSkillMaster.UseParameter.FieldCardGetNum:
                    value = GetFieldCardNum();
                    break;
            }

            return value;
        }

        #region 追加行動(回復など)
        public void LeaderSkillProcess_Battle_RecoveryPlayerHP(LeaderSkillMaster.UseParameter useParameter, LeaderSkillMaster.AdditiveAction_Condition condition, CardData unit, float value)
        {
            // Adds leader-skill recovery to the deck. Constant uses value itself, floored; any
            // other parameter multiplies its live value on the skill user by value, so PlayerMaxHP
            // 1200 with value 0.05 gives 60. The amount is passed as an absolute value, so a
            // negative value of -2.5 floors to -3 and becomes 3. The trigger condition is passed
            // along with the amount.
            int value_int = 0;

            if (useParameter == LeaderSkillMaster.UseParameter.Constant)
            {
                value_int = Mathf.FloorToInt (value);
            } 
            else 
            {
                value_int = Mathf.FloorToInt(GetParamValue(useParameter, unit) * value);
            }

            LHDebug.Log(string.Format("unit name ={2} 回復量{0}->{1}", SingletonMonoBehaviour<InGameManager>.Instance.val_recovery_Leaderskill,
                    SingletonMonoBehaviour<InGameManager>.Instance.val_recovery_Leaderskill + value_int, unit.CharaParam.name));


            LHDebug.LogWarning (" value " + value);

            SingletonMonoBehaviour<DeckData>.Instance.UpdateValueRecoveryLeaderSkill (condition, UnityEngine.Mathf.Abs (value_int));
        }
        #endregion

        public void ClearList()
        {
            // Forgets the cached enemy selections of both corrections and additive actions so the
            // next selection rebuilds them; the unit caches are kept.
            if (correction_enemy_targets_leader != null)
            {
                correction_enemy_targets_leader = null;
            }

            if (correction_enemy_targets_friend != null) 
            {
                correction_enemy_targets_friend = null;
            }

            if (additiveAction_enemy_targets_leader != null) 
            {
                additiveAction_enemy_targets_leader = null;
            }

            if (additiveAction_enemy_targets_friend != null) 
            {
                additiveAction_enemy_targets_friend = null;
            }
        }

        /// <summary>
        /// リーダースキル最初(マルチの場合)
        /// </summary>
        /// <param name="isMulti">If set to <c>true</c> is multi.</param>
        /// <param name="userId">User identifier.</param>

        public void LeaderSkillProcess_Update_OnPhaseFirst(bool isMulti, string userId)
        {
            int index_player = 0;

            // In multiplayer, an empty user ID stands for the local player, and the special
            // conditions are then refreshed for that ID.
            if (isMulti) 
            {
                if (userId == string.Empty) 
                {
                    userId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;
                }

                index_player = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId - 1;
            }

            Update_IsSpecialConditionPassed (isMulti, userId);
        }

        /// <summary>
        /// リーダースキル(通常攻撃時)
        /// </summary>
        /// <param name="isMulti">If set to <c>true</c> is multi.</param>
        /// <param name="userId">User identifier.</param>

        public void LeaderSkillProcess_Update_OnPhaseAttack(bool isMulti, string userId)
        {
            // Refreshes the special-condition flags so the attack-phase checks see the current
            // field-card completion.
            Update_IsSpecialConditionPassed (isMulti, userId);
        }

        /// <summary>
        /// リーダースキルをリセットするときに呼ばれる
        /// </summary>

        public void ResetCorrectionParams()
        {
            // Resets the deck's correction params, then those of every local unit, every current
            // enemy and, in multiplayer, each player's cards, so refreshed corrections start from
            // a reset state.
            SingletonMonoBehaviour<DeckData>.Instance.leaderSkillCorrectionParam.Reset ();

            CardData[] units = null;
            bool isMulti = IsMulti ();

            if (isMulti) {
                units = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas;
            } else {
                units = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas (false);
            }

            EnemyData[] enemies = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray ();

            for (int i = 0; i < units.Length; i++) 
            {
                if (units [i] == null) 
                {
                    LHDebug.LogError ("units[i] == null " + i);
                } 
                else if (units [i].leaderSkillCorrectionParam == null)
                {
                    LHDebug.LogError ("units[i] == null " + i);
                }

                units [i].leaderSkillCorrectionParam.Reset ();
            }

            for (int i = 0; i < enemies.Length; i++) 
            {
                enemies [i].leaderSkillCorrectionParam.Reset ();
            }

            //マルチの場合、他のプレイヤーの分もリセットしておく

            if (isMulti) 
            {
                for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++) 
                {
                    CardData[] cDatas = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas;

                    for (int j = 0; j < units.Length; j++) 
                    {
                        cDatas [j].leaderSkillCorrectionParam.Reset ();
                    }
                }
            }
        }

        public CharaMaster.Param GetLeaderParam(bool isFriend)
        {
            if (isFriend) 
            {
                return friendParam;
            }
            else
            {
                return leaderParam;
            }
        }

        public LeaderSkillMaster.Param GetLeaderSkillParam(bool isMulti, bool isFriend)
        {
            // Picks the row from the stored leader or friend card directly, by its multi or single
            // ID, and loads the master through DataLoader instead of going through LeaderSkillId
            // and the manager's cache.
            if (isMulti) {

                return GetLeaderSkillParamMulti (isFriend);

            } else {

                return GetLeaderSkillParamSingle (isFriend);

            }
        }

        public LeaderSkillMaster.Param GetLeaderSkillParamSingle(bool isFriend)
        {
            LeaderSkillMaster LSM = DataLoader.GetMasterData<LeaderSkillMaster>();
            int id = GetLeaderParam (isFriend).id_leaderSkill;

            return LSM.sheets [0].list [id];
        }

        public LeaderSkillMaster.Param GetLeaderSkillParamMulti(bool isFriend)
        {
            LeaderSkillMaster LSM = DataLoader.GetMasterData<LeaderSkillMaster>();
            int id = GetLeaderParam (isFriend).multiLeaderSkillId;

            return LSM.sheets [0].list [id];
        }

        public int GetLeaderID()
        {
            return leaderID;
        }

        public int GetFriendID()
        {
            return friendID;
        }

        public void FieldCardGuid() 
        {
            //バトル中リーダースキルに関するガイド

            SingletonMonoBehaviour<InGameCardManager>.Instance.DarkCard_FieldAll ();
            // Darkens all field cards first and brightens the next selectable ones afterwards; the
            // two calls run in that order.
            SingletonMonoBehaviour<InGameCardManager>.Instance.BrightCard_Field_NextSelectCard ();
        }

        public void ExecAction_Draw_Stock()
        {
        }

        public void ExecAction_Draw_Stock_Late()
        {
        }

        public void ExecAction_Draw_Field()
        {
        }

        #region 段階的に処理を分けていく

        /// <summary>
        /// Recovery sound and effect IDs for each side, starting at the defaults below; the manager
        /// returns the first non-zero one across slots.
        /// </summary>
        [NonSerialized]
        public int id_sound_recovery_leader = DEFAULT_ID_SOUND_RECOVERY;

        [NonSerialized]
        public int id_sound_recovery_friend = DEFAULT_ID_SOUND_RECOVERY;

        [NonSerialized]
        public int id_effect_recovery_leader = DEFAULT_ID_EFFECT_RECOVERY;

        [NonSerialized]
        public int id_effect_recovery_friend = DEFAULT_ID_EFFECT_RECOVERY;
        public const int DEFAULT_ID_SOUND_RECOVERY = 14;
        public const int DEFAULT_ID_EFFECT_RECOVERY = 42;

		private const bool isEnabledLogSelectionData = false;


        /// <summary>
        /// Run switches rolled by LeaderSkillProcess_Battle_CheckLeaderSkillProbability. A
        /// correction or action runs only when the side's overall switch, its kind switch and its
        /// per-index flag are all true, and all of them start true.
        /// </summary>
        public bool isRun_LeaderSkill = true;
        public bool isRun_FriendSkill = true;

        public bool isRun_correction_leader = true;
        public bool isRun_correction_friend = true;
        public bool isRun_additiveAction_leader = true;
        public bool isRun_additiveAction_friend = true;

        /// <summary>
        /// Per-index flags for the six corrections and three actions, allocated by InitArray and
        /// Init_Multi; they are null before that, which the roll and apply methods log and skip.
        /// </summary>
        public bool[] isRun_corrections_leader;
        public bool[] isRun_corrections_friend;

        public bool[] isRun_additiveActions_leader;
        public bool[] isRun_additiveActions_friend;

        //影響を及ぼされる対象が同じとき、代入されるのはどちらか

        [NonSerialized]
        public List<CardData>[] correction_units_target_leader;

        /// <summary>
        /// Cached target selections per correction or action index, kept separately for leader and
        /// friend; the unit cache just above is the leader's. A null array or a null entry means
        /// the list has not been built yet. SelectUnits and SelectEnemys fill these caches, and
        /// ClearList resets only the four enemy caches.
        /// </summary>
        [NonSerialized]
        public List<CardData>[] correction_units_target_friend;

        [NonSerialized]
        public List<EnemyData>[] correction_enemy_targets_leader;

        [NonSerialized]
        public List<EnemyData>[] correction_enemy_targets_friend;

        [NonSerialized]
        public List<EnemyData>[] additiveAction_enemy_targets_leader;

        [NonSerialized]
        public List<EnemyData>[] additiveAction_enemy_targets_friend;

        /// <summary>
        /// Built by InitGroups. The friend pair stays null when leader and friend share a skill,
        /// and in multiplayer, which is why GetGroups_LeaderOrFriend falls back to the leader set.
        /// </summary>
        public LeaderSkillManager.Group[] groups_leader;
        public LeaderSkillManager.CorrectionData[] c_datas_leader;
        public LeaderSkillManager.Group[] groups_friend;
        public LeaderSkillManager.CorrectionData[] c_datas_friend;

        /// <summary>
        /// Indexed by SpecialCondition value and refreshed by Update_IsSpecialConditionPassed in
        /// the first and attack phases.
        /// </summary>
        [NonSerialized]
        private bool[] isSpecialConditionPassed;

        /// <summary>
        /// Counts how often this instance has applied each pair of correction param and group;
        /// LeaderSkillProcess_Battle_All_CorrectionData uses the count to cap Normal corrections in
        /// multiplayer. The counts grow across calls until Reset.
        /// </summary>
        private MultiLeaderSkillCommonData multiLeaderSkillCommonData = new MultiLeaderSkillCommonData ();

        public class MultiLeaderSkillCommonData
        {
            private const int NUM_PLAYER_MULTI = 4;

            /// <summary>
            /// Count per key; MyDictionary keeps keys and counts in two parallel lists.
            /// </summary>
            public MyDictionary cnt_overlaid;

            public MultiLeaderSkillCommonData()
            {
                cnt_overlaid = new MyDictionary ();
            }

            /// <summary>
            /// 加算を行います(マルチ)
            /// </summary>
            /// <returns> 補正+1したものを返します</returns>
            /// <param name="index_player">Index player.</param>
            /// <param name="correctionParam">Correction parameter.</param>
            /// <param name="group">Group.</param>

            public ValuePair Add(int index_player, LeaderSkillMaster.CorrectionParam correctionParam, LeaderSkillManager.Group group, out int cnt_overlaid)
            {
                // Counts one more application of correctionParam on a group and returns the key. A
                // null group, which comes from a non-group range, returns null with a count of 0,
                // so such corrections always pass the cap. Example: the same attack bonus applied
                // to an identical group three times gives counts 1, 2 and 3, and with the Normal
                // cap of 2 the third one is not applied.
                cnt_overlaid = 0;

                if (group == null) 
                {
                    return null;
                }

                // Groups are keyed by hash, so two different Group objects with equal logics and
                // flags share one count.
                ValuePair pair = new ValuePair (correctionParam, group.GetGroupHash ());

                if (this.cnt_overlaid.ContainsKey (pair)) 
                {
                    this.cnt_overlaid [pair]++;
                } 
                else 
                {
                    this.cnt_overlaid.Add (pair, 1);
                }

                cnt_overlaid = this.cnt_overlaid [pair];

                return pair;
            }

            public void Reset()
            {
                this.cnt_overlaid.Clear ();
            }

            public class ValuePair
            {
                /// <summary>
                /// Key of the overlap count: two keys are equal when both the correction param and
                /// the group hash match.
                /// </summary>
                public LeaderSkillMaster.CorrectionParam correctionParam;
                public ulong groupHash;

                public ValuePair(LeaderSkillMaster.CorrectionParam correctionParam, ulong groupHash)
                {
                    this.correctionParam = correctionParam;
                    this.groupHash = groupHash;
                }

                public override bool Equals (object obj)
                {
                    // MyDictionary compares keys with Equals in a linear scan, so the default
                    // GetHashCode is not consulted there.
                    ValuePair vp = obj as ValuePair;

                    if (vp == null) 
                    {
                        return false;
                    }

                    if (this.correctionParam != vp.correctionParam)
                    {
                        return false;
                    }

                    if (this.groupHash != vp.groupHash) 
                    {
                        return false;
                    }

                    return true;
                }
            }

            public class MyDictionary
            {
                /// <summary>
                /// Minimal map over two parallel lists with linear lookups. Add does not check for
                /// an existing key, so callers check ContainsKey first. The indexer logs a missing
                /// key, returning 0 on get and dropping the value on set.
                /// </summary>
                public List<ValuePair> keys = new List<ValuePair>();
                public List<int> values = new List<int>();

                public void Add(ValuePair key, int value)
                {
                    keys.Add (key);
                    values.Add (value);
                }

                public bool ContainsKey(ValuePair key)
                {
                    int find = Find (key);

                    for (int i = 0; i < keys.Count; i++)
                    {
                        if (keys [i].Equals (key))
                        {
                            return true;
                        }
                    }

                    return false;
                }

                public int this[ValuePair key]
                {
                    get
                    {
                        int find = Find (key);

                        if (find < 0) 
                        {
                            Debug.LogError ("存在しないkey");
                            return 0;
                        }

                        return values [find];
                    }
                    set
                    {
                        int find = Find (key);

                        if (find < 0) 
                        {
                            Debug.LogError ("存在しないkey");
                        }
                        else
                        {
                            values [find] = value;
                        }
                    }
                }

                private int Find(ValuePair key)
                {
                    for (int i = 0; i < keys.Count; i++)
                    {
                        if (keys [i].Equals (key))
                        {
                            return i;
                        }
                    }

                    return -1;
                }

                public void Clear()
                {
                    // Clears both lists together so their indices stay aligned.
                    keys.Clear ();
                    values.Clear ();
                }
            }
        }
        #endregion

        public LeaderSkillManagerIn(MultiPlay_PlayerInfo info, int index_player_)
        {
            // Multiplayer slot: the leader and friend params come from slots LeaderID and FriendID
            // of this player's card list, the leader uses the multi ID, and the friend skill is
            // off. InitArray then sets up flags without applying corrections, and
            // EntryPoint_LeaderSkill_Initialize(true) builds the leader groups and fresh
            // correction params for every player's cards.
            LHDebug.Log (string.Format ("コンストラクタ(マルチ) index_player = {0} userId = {1}", index_player_, info.m_UserId));
            this.index_player = index_player_;
            this.userId = info.m_UserId;

            this.leaderParam = info.m_CardDatas [leaderID].CharaParam;
            this.friendParam = info.m_CardDatas [friendID].CharaParam;

            LeaderSkillId = leaderParam.multiLeaderSkillId;
            FriendSkillId = 0;

            CoroutineManager.Start (InitArray (leaderParam, friendParam, userId));

            EntryPoint_LeaderSkill_Initialize(true);
        }

        public LeaderSkillManagerIn()
        {
            // Single-play slot built from SkillManager's cards with the single IDs. InitArray
            // re-checks the friend ID against the follow state and applies the corrections, and
            // EntryPoint_LeaderSkill_Initialize(false) builds the groups and fresh card params.
            userId = string.Empty;
            this.leaderParam = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData (leaderID).CharaParam;
            this.friendParam = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData (friendID).CharaParam;

            LeaderSkillId = leaderParam.id_leaderSkill;
            FriendSkillId =  friendParam.id_leaderSkill;

            CoroutineManager.Start (InitArray (leaderParam, friendParam, string.Empty));

            EntryPoint_LeaderSkill_Initialize (false);
        }

        public static bool[] CreateBoolArray(int length, bool def)
        {
            // Allocates an array of the given length with every entry set to def; a length of 0
            // gives an empty array.
            bool[] array = new bool[length];

            for (int i = 0; i < length; i++)
            {
                array [i] = def;
            }

            return array;
        }

        public int GetSoundID_Recovery(bool isFriend)
        {
            if (isFriend) 
            {
                return id_sound_recovery_friend;
            }
            else
            {
                return id_sound_recovery_leader;
            }
        }

        public int GetEffectID_Recovery(bool isFriend)
        {
            if (isFriend) 
            {
                return id_effect_recovery_friend;
            }
            else
            {
                return id_effect_recovery_leader;
            }
        }

        public bool IsRun_Skill(bool isFriend)
        {
            // Overall skill switch for the chosen side; the kind switches and index arrays below
            // are read together with it.
            if (isFriend) {
                return isRun_FriendSkill;
            } else {
                return isRun_LeaderSkill;
            }
        }

        public bool IsRun_Skill_Correction(bool isFriend)
        {
            if (isFriend) {
                return isRun_correction_friend;
            } else {
                return isRun_correction_leader;
            }
        }

        public bool IsRun_Skill_AdditiveAction(bool isFriend)
        {
            if (isFriend) {
                return isRun_additiveAction_friend;
            } else {
                return isRun_additiveAction_leader;
            }
        }

        public bool[] IsRun_Skill_CorrectionArray(bool isFriend)
        {
            if (isFriend) 
            {
                return isRun_corrections_friend;
            }
            else
            {
                return isRun_corrections_leader;
            }
        }

        public bool[] IsRun_Skill_AdditiveActionArray(bool isFriend)
        {
            if (isFriend) 
            {
                return isRun_additiveActions_friend;
            }
            else
            {
                return isRun_additiveActions_leader;
            }
        }

        public static LeaderSkillManager.Group SelectGroup(LeaderSkillMaster.Range range, LeaderSkillManager.Group[] groups)
        {
            // Maps Group1 to Group6 onto groups[0] to groups[5]; any other range returns null,
            // which AddOverlaidInfo passes on to the overlap counter.
            switch (range)
            {
                case LeaderSkillMaster.Range.Group1:
                    return groups[0];
                case LeaderSkillMaster.Range.Group2:
                    return groups[1];
                case LeaderSkillMaster.Range.Group3:
                    return groups[2];
                case LeaderSkillMaster.Range.Group4:
                    return groups[3];
                case LeaderSkillMaster.Range.Group5:
                    return groups[4];
                case LeaderSkillMaster.Range.Group6:
                    return groups[5];
                default:
                    return null;
            }
        }

        public static bool JudgeCondition(LeaderSkillMaster.Condition_RunCorrection_Predicate predicate,
            float value, float c_valueA, float c_valueB)
        {
            // Compares a measured value with the thresholds. More means >= valueA, Less means <
            // valueA, In is the half-open range valueA <= value < valueB, and Out is its
            // complement. With valueA 0.3 and valueB 0.5, value 0.5 fails In and passes Out, while
            // 0.3 passes In. Equal and NotEqual compare floats exactly, and None or an unknown
            // predicate fails.
            switch(predicate)
            {
                case LeaderSkillMaster.Condition_RunCorrection_Predicate.Equal:
                    return (value == c_valueA);
                case LeaderSkillMaster.Condition_RunCorrection_Predicate.NotEqual:
                    return !(value == c_valueA);
                case LeaderSkillMaster.Condition_RunCorrection_Predicate.More:
                    return (value >= c_valueA);
                case LeaderSkillMaster.Condition_RunCorrection_Predicate.Less:
                    return (value < c_valueA);
                case LeaderSkillMaster.Condition_RunCorrection_Predicate.In:
                    return (c_valueA <= value && value < c_valueB);
                case LeaderSkillMaster.Condition_RunCorrection_Predicate.Out:
                    return (value < c_valueA || c_valueB <= value);
                case LeaderSkillMaster.Condition_RunCorrection_Predicate.None:
                default:
                    return false;
            }
        }

        #region 補正セットの方法(LeaderSkillCorrectionParam)

        private static class CorrectionValueCorrectionWrapper
        {
            /// <summary>
            /// Runs the CVC chains in order: each CVCDatas in array order and, inside each one, the
            /// variable step before the constant one, all through ArithmeticOperation.
            /// </summary>
            public static void CorrectionValueCorrection(ref float value, CVCDatas[] cvc_datasArray)
            {
                foreach (CVCDatas cvc_datas in cvc_datasArray) 
                {
                    CorrectionValueCorrection (ref value, cvc_datas);
                }
            }

            private static void CorrectionValueCorrection(ref float value, CVCDatas cvc_datas)
            {
                foreach(CVCDatas.CVCData cvc_data in cvc_datas.cvcDataArray)
                {
                    CorrectionValueCorrection (ref value, cvc_data);
                }
            }

            private static void CorrectionValueCorrection(ref float value, CVCDatas.CVCData cvc_data)
            {
                LeaderSkillManager.ArithmeticOperation (cvc_data.cvc_opeartor, ref value, cvc_data.cvc_value);
            }
        }

        private void CorrectionValueCorrection(ref float value, CVCDatas[] cvc_datasArray)
        {
            CorrectionValueCorrectionWrapper.CorrectionValueCorrection (ref value, cvc_datasArray);
        }

        private void SetCorrectionParamValue(LeaderSkillCorrectionParamBase.Float2 param, float value, LeaderSkillMaster.CorrectionValueCalcType calcType, CVCDatas[] cvc_datas,
            string userId, int index_player)
        {
            // The overlay type follows the param's own correction kind and is handed to the
            // getters below.
            OverlaidType overlaidType = GetOverlaidType (param.correctionParam);

            // The base value first passes through every CVC step, so the stored value is the
            // adjusted one.
            CorrectionValueCorrection (ref value, cvc_datas);

            //デバック:このdebug使用する際、index_playerとuserIdはマルチの場合引数から持ってきていますが、
            //レイド中sologameのuserIdが空文字列なので、アクセスする時、かならす！注意!

            string str_target = string.Empty;
            string str_index = "Correction" + AnalyzeData.index_correction;
            string method_name = "SetCorrectionParamValue";


            // Reads AnalyzeData, which SetCorrectionParam fills just before calling here;
            // data_holder must already be set, because GetType on null throws.
            if(AnalyzeData.data_holder.GetType() == typeof(CardData))
            {
                str_target = "Unit" + AnalyzeData.index_holder;
            }
            else if (AnalyzeData.data_holder.GetType () == typeof(EnemyData)) 
            {
                str_target = "Enemy" + AnalyzeData.index_holder;
            }
            else if (AnalyzeData.data_holder.GetType () == typeof(DeckData)) 
            {
                str_target = "Player";
            }

            DebugMethods.ValueChangeViewerManager.GUIInfo info1 = new DebugMethods.ValueChangeViewerManager.GUIInfo (
                "Mul",
                new []{ GetType ().ToString (), calcType.ToString (), str_target, str_index, method_name  }
            );

            DebugMethods.ValueChangeViewerManager.GUIInfo info2 = new DebugMethods.ValueChangeViewerManager.GUIInfo(
                "Add",
                new []{ GetType ().ToString (), calcType.ToString (), str_target, str_index, method_name  }
            );

            info1.tag = info2.tag = "タグ1";

            // Records the current multiply and add values as Before entries for the debug value
            // viewer; the After entries at the end let the viewer show the change.
            DebugMethods.ValueChangeViewerManager.Add (param.GetValueMul(overlaidType), DebugMethods.ValueChangeViewerManager.ValueType.Before, info1);
            DebugMethods.ValueChangeViewerManager.Add (param.GetValueAdd(overlaidType), DebugMethods.ValueChangeViewerManager.ValueType.Before, info2);

            float value_d = param.GetValueMul (overlaidType);

            // Add_Absolute puts the value in the last argument of param.Add, Add_Relative puts it
            // in the argument before that, and Set_Absolute calls Set with the value in the last
            // argument. Calc types without a case change nothing.
            switch (calcType)
            {
                case LeaderSkillMaster.CorrectionValueCalcType.Add_Absolute:
                    param.Add(index_player, userId, 0f, value);
                    break;
                case LeaderSkillMaster.CorrectionValueCalcType.Add_Relative:
                    param.Add(index_player, userId, value, 0f);
                    break;
                case LeaderSkillMaster.CorrectionValueCalcType.Set_Absolute:
                    param.Set(index_player, userId, 0f, value);
                    break;
            }

            float value_m = param.GetValueMul (overlaidType);

			DebugMethods.ValueChangeViewerManager.Add (param.GetValueMul(overlaidType), DebugMethods.ValueChangeViewerManager.ValueType.After, info1);
			DebugMethods.ValueChangeViewerManager.Add (param.GetValueAdd(overlaidType), DebugMethods.ValueChangeViewerManager.ValueType.After, info2);
        }

        private void LeaderSkillProcess_Battle_All_CorrectionData(bool isFriend, LeaderSkillMaster.Param lsParam, CorrectionData[] c_datas, Group[] groups, CorrectionPhase c_phase)
        {
            // A side runs only when both its correction switch and its overall switch were rolled
            // true; the per-index flags are checked inside the loop.
            bool isRun = IsRun_Skill_Correction (isFriend) & IsRun_Skill (isFriend);
            bool[] isRuns = IsRun_Skill_CorrectionArray (isFriend);

            if (isRuns == null)
            {
                Debug.LogError ("isRuns null");
                return;
            }

            if (isRun)
            {
                for (int i = 0; i < c_datas.Length; i++)
                {
                    bool isTarget;

                    // In multiplayer the local player's own slot always applies. For another
                    // player's slot, ALL_PLAYER applies every correction, while SELF lets only the
                    // three player-damage params through; an unknown multiRange logs and skips the
                    // correction.
                    if (InGameNetWorkManager.IsMulti ())
                    {
                        if (userId == SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId)
                        {
                            isTarget = true;
                        }
                        else
                        {
                            LeaderSkillMaster.MultiRange multiRange = lsParam.multiRange;

                            switch (multiRange)
                            {
                                case LeaderSkillMaster.MultiRange.ALL_PLAYER:
                                    isTarget = true;
                                    break;
                                case LeaderSkillMaster.MultiRange.SELF:
                                    switch (c_datas [i].param)
                                    {
                                        case LeaderSkillMaster.CorrectionParam.PlayerDamage:
                                        case LeaderSkillMaster.CorrectionParam.PlayerDamage_NormalAttack:
                                        case LeaderSkillMaster.CorrectionParam.PlayerDamage_SkillAttack:
                                            isTarget = true;
                                            break;
                                        default:
                                            isTarget = false;
                                            break;
                                    }
                                    break;
                                default:
                                    Debug.LogError ("不正なmultiRange : multiRange = " + multiRange.ToString ());
                                    isTarget = false;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        isTarget = true;
                    }

                    if (!isTarget)
                    {
                        LHDebug.Log ("リーダースキル　補正スキップ　userId = " + userId);
                        continue;
                    }

                    LHDebug.Log ("リーダースキル　補正スキップしない");

                    // The per-index flag is checked first and || short-circuits, so a correction
                    // switched off by the roll never evaluates its conditions or fills target
                    // caches.
                    if (!isRuns [i] || !LeaderSkillProcess_GetCorrectionRun (isFriend, c_datas [i], userId, index_player))
                    {
                        continue;
                    }

                    // A None param may pass the conditions, but it has nothing to set.
                    if (c_datas [i].param == LeaderSkillMaster.CorrectionParam.None)
                    {
                        continue;
                    }

                    // The overlap is counted even in single play, and even when the correction is
                    // then not applied.
                    int cnt_overlaid = AddOverlaidInfo (c_datas [i], groups, index_player);
                    bool isApply;

                    // In multiplayer, Normal corrections apply while the count is at most 2, so
                    // the third and later copies on the same group are dropped, and UseMaxAbs ones
                    // always apply. Single play applies every correction.
                    if (InGameNetWorkManager.IsMulti ())
                    {
                        OverlaidType overlaidType = GetOverlaidType (c_datas [i].param);

                        switch (overlaidType)
                        {
                            case OverlaidType.Normal:
                                isApply = (cnt_overlaid <= 2);
                                break;
                            case OverlaidType.UseMaxAbs:
                                isApply = true;
                                break;
                            default:
                                isApply = false;
                                Debug.LogError ("不正なoverlaidType : " + overlaidType.ToString ());
                                break;
                        }
                    }
                    else
                    {
                        isApply = true;
                    }

                    if (isApply)
                    {
                        LeaderSkillProcess_Battle_One_CorrectionData (isFriend, lsParam, c_datas [i], groups, i, c_phase, userId, index_player);
                    }
                }
            }
        }

        private int AddOverlaidInfo(CorrectionData c_data, Group[] groups, int index_player)
        {
            int cnt_overlaid;
            multiLeaderSkillCommonData.Add (index_player, c_data.param, SelectGroup (c_data.correction_range, groups), out cnt_overlaid);
            return cnt_overlaid;
        }

        private void LeaderSkillProcess_Battle_One_CorrectionData(bool isFriend, LeaderSkillMaster.Param lsParam, CorrectionData c_data, Group[] groups,
            int index_correction, CorrectionPhase c_phase, string userId, int index_player)
        {
            // Units and enemies are both selected for the same range; a Self range selects units
            // only, since the enemy selection returns null for it.
            CardData[] units = SelectUnits (isFriend, c_data.correction_range, c_data.correction_rangeLimit, groups, index_correction, userId, index_player);
            EnemyData[] enemies = SelectEnemys (isFriend, c_data.correction_range, c_data.correction_rangeLimit, groups, index_correction);
            bool isSet = false;

            // The deck is always offered the correction first; its result does not count towards
            // isSet, which only reports unit and enemy changes.
            LeaderSkillProcess_Battle_One_Player (isFriend, lsParam, c_data.correction_value, c_data.valueCalcType, c_data.param, c_data.cvcDatas, index_correction, c_phase, userId, index_player);

            if (units != null)
            {
                for (int i = 0; i < units.Length; i++)
                {
                    if (units [i] != null)
                    {
                        isSet |= LeaderSkillProcess_Battle_One_Unit (isFriend, lsParam, c_data.correction_value, c_data.valueCalcType, c_data.param, units [i], c_data.cvcDatas, index_correction, c_phase, userId, index_player);
                    }
                }
            }

            if (enemies != null)
            {
                for (int i = 0; i < enemies.Length; i++)
                {
                    // Null and dead enemies are skipped, since the selection can still include
                    // them.
                    if (enemies [i] != null && enemies [i].isAlive)
                    {
                        isSet |= LeaderSkillProcess_Battle_One_Enemy (isFriend, lsParam, c_data.correction_value, c_data.valueCalcType, c_data.param, enemies [i], c_data.cvcDatas, index_correction, c_phase, userId, index_player);
                    }
                }
            }

            if (isSet)
            {
                LogSelectionData (isFriend, units, enemies, "バトル補正(" + c_data.param + ")");
            }
        }

        private void LeaderSkillProcess_Battle_One_Player(bool isFriend, LeaderSkillMaster.Param lsParam, float value, LeaderSkillMaster.CorrectionValueCalcType valueCalcType,
            LeaderSkillMaster.CorrectionParam param, CVCDatas[] cvc_datas, int index_correction, CorrectionPhase c_phase, string userId, int index_player)
        {
            SetCorrectionParam (isFriend, lsParam, value, valueCalcType, param, null, null, cvc_datas, index_correction, c_phase, userId, index_player);
        }

        private bool LeaderSkillProcess_Battle_One_Unit(bool isFriend, LeaderSkillMaster.Param lsParam, float value, LeaderSkillMaster.CorrectionValueCalcType valueCalcType,
            LeaderSkillMaster.CorrectionParam param, CardData unit_target, CVCDatas[] cvc_datas, int index_correction, CorrectionPhase c_phase, string userId, int index_player)
        {
            return SetCorrectionParam (isFriend, lsParam, value, valueCalcType, param, unit_target, null, cvc_datas, index_correction, c_phase, userId, index_player);
        }

        private bool LeaderSkillProcess_Battle_One_Enemy(bool isFriend, LeaderSkillMaster.Param lsParam, float value, LeaderSkillMaster.CorrectionValueCalcType valueCalcType,
            LeaderSkillMaster.CorrectionParam param, EnemyData enemy_target, CVCDatas[] cvc_datas, int index_correction, CorrectionPhase c_phase, string userId, int index_player)
        {
            return SetCorrectionParam (isFriend, lsParam, value, valueCalcType, param, null, enemy_target, cvc_datas, index_correction, c_phase, userId, index_player);
        }

        private bool SetCorrectionParam(bool isFriend, LeaderSkillMaster.Param lsParam, float value, LeaderSkillMaster.CorrectionValueCalcType valueCalcType,
            LeaderSkillMaster.CorrectionParam param, CardData unit_target, EnemyData enemy_target, CVCDatas[] cvc_datas,
            int index_correction, CorrectionPhase c_phase, string userId, int index_player)
        {
            // Picks the holder: the unit if one is given, else the enemy, else the deck, and
            // within it the leader or friend half of its correction params. The switch then writes
            // only params that belong to that kind of holder, for example PlayerAttack only to
            // units and EnemyDefense only to enemies. Offering one correction to the deck, each
            // unit and each enemy therefore lands it on the matching holders. The return value
            // says whether anything was written.
            LeaderSkillCorrectionParamIn correctionParam = null;
            bool isUnit = false;
            bool isEnemy = false;
            bool isPlayer = false;
            bool isSet = false;

            if (isFriend)
            {
                if (unit_target != null)
                {
                    isUnit = true;
                    correctionParam = unit_target.leaderSkillCorrectionParam.correctionParam_friend;
                }
                else if (enemy_target != null)
                {
                    isEnemy = true;
                    correctionParam = enemy_target.leaderSkillCorrectionParam.correctionParam_friend;
                }
                else
                {
                    isPlayer = true;
                    correctionParam = SingletonMonoBehaviour<DeckData>.Instance.leaderSkillCorrectionParam.correctionParam_friend;
                }
            }
            else if (unit_target != null)
            {
                isUnit = true;
                correctionParam = unit_target.leaderSkillCorrectionParam.correctionParam_leader;
            }
            else if (enemy_target != null)
            {
                isEnemy = true;
                correctionParam = enemy_target.leaderSkillCorrectionParam.correctionParam_leader;
            }
            else
            {
                isPlayer = true;
                correctionParam = SingletonMonoBehaviour<DeckData>.Instance.leaderSkillCorrectionParam.correctionParam_leader;
            }

            // index_correction chooses the slot inside the holder's param array, so each of the
            // six corrections keeps its own values.
            LeaderSkillCorrectionParamBase.Param p = correctionParam.paramArray [index_correction];

            // AnalyzeData is static and shared: these writes feed the debug labels in the
            // SetCorrectionParamValue call that follows, and the next call overwrites them.
            AnalyzeData.index_correction = index_correction;

            if (isUnit)
            {
                AnalyzeData.data_holder = unit_target;
                AnalyzeData.index_holder = unit_target.index_unit;
            }
            else if (isEnemy)
            {
                AnalyzeData.data_holder = enemy_target;
                AnalyzeData.index_holder = enemy_target.index;
            }
            else if (isPlayer)
            {
                AnalyzeData.data_holder = SingletonMonoBehaviour<DeckData>.Instance;
                AnalyzeData.index_holder = 0;
            }

            switch (param)
            {
                case LeaderSkillMaster.CorrectionParam.PlayerDamage:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.DamageSelf), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.PlayerDamage_NormalAttack:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.DamageSelf_Normal), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.PlayerDamage_SkillAttack:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.DamageSelf_Skill), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                // Combined correction: a unit gets both its attack and skill power entries and the
                // deck gets its skill damage entry, but the deck case leaves isSet false.
                case LeaderSkillMaster.CorrectionParam.Correction_Skill_ATK_SP_SDC:
                    if (isUnit)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionAttack), value, valueCalcType, cvc_datas, userId, index_player);
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionSkillPower), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    else if (isPlayer)
                    {
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionSkillDamageSelf), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Correction_Skill_ATK:
                    if (isUnit)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionAttack), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Correction_Skill_DC:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionDamageSelf), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Correction_Skill_NDC:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionNormalDamageSelf), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Correction_Skill_SDC:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionSkillDamageSelf), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Correction_Skill_SP:
                    if (isUnit)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionSkillPower), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.PlayerHP:
                    if (isUnit)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.HP), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.PlayerAttack:
                    if (isUnit)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Attack), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.PlayerCritical:
                    if (isUnit)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Critical), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.PlayerSkillPower:
                    if (isUnit)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.SkillPower), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.PlayerRecovery:
                    if (isUnit)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Recovery), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_PlayerBadStatus_All:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_All), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_PlayerBadStatus_DarkFieldCard:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Dark), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_PlayerBadStatus_InvalidFieldCard:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Seal), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_PlayerBadStatus_ParalyzeUnit:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Paralyze), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_PlayerBadStatus_PoisonFieldCard:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Poison), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_PlayerBadStatus_Petrify:
                    if (isPlayer)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Petrify), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.EnemyDamage:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.DamageSelf), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.EnemyAttack:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Attack), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.EnemyAttack_Normal:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Attack_Normal), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.EnemyAttack_Skill:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Attack_Skill), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.EnemyDefense:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Defense), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.EnemySkillPower:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.SkillPower), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_EnemyParalyze:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Paralyze), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_EnemyPoison:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Poison), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_EnemyStun:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Stun), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.Probability_EnemyStatusAilement:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_All), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.SkillEffectUnitUse:
                    if (isUnit)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.SkillEffect_SelfUse), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                case LeaderSkillMaster.CorrectionParam.SkillEffectEnemyUse:
                    if (isEnemy)
                    {
                        isSet = true;
                        SetCorrectionParamValue (p.GetValue (LeaderSkillCorrectionParamBaseBase.ParamType.SkillEffect_SelfUse), value, valueCalcType, cvc_datas, userId, index_player);
                    }
                    break;
                // EnemyHP and None write nothing and return false.
                case LeaderSkillMaster.CorrectionParam.EnemyHP:
                case LeaderSkillMaster.CorrectionParam.None:
                default:
                    break;
            }

            return isSet;
        }

        private void LeaderSkillProcess_InitCorrectionDatas(bool isFriend, LeaderSkillMaster.Param lsParam, CorrectionData[] c_datas, Group[] groups)
        {
            // Fills each correction's base value, calc type and CVC steps from the row. Variable
            // operands are the live UseParameter values of the skill user's card at this moment,
            // so the refresh path calls this again to pick up current values. Example:
            // UseParameter PlayerMaxHP with a Mul operator and a total HP of 1500 makes the
            // variable step multiply the base value by 1500.
            CardData skillUser = GetCardData_LeaderOrFriend (isFriend);

            float[] values = lsParam.GetCorrectionValueArray (isEqual_LeaderFriend);
            LeaderSkillMaster.CorrectionValueCalcType[] calcTypes = lsParam.GetCorrectionValueCalcTypeArray ();
            LeaderSkillMaster.CorrectionValueCorrectionArithmeticOperatorArray[] variableOperators = lsParam.GetCorrectionValueCorrectionArithmeticOperatorArray ();
            LeaderSkillMaster.CorrectionValueCorrectionArithmeticOperatorArray[] constantOperators = lsParam.GetCorrectionValueConstantCorrectionArithmeticOperatorArray ();
            LeaderSkillMaster.CorrectionValueCorrectionUseParameterArray[] useParameters = lsParam.GetCorrectionValueCorrectionUseParameterArray ();
            float[][] variableValues = GetParamValueArrayArray (useParameters, skillUser);
            LeaderSkillMaster.CorrectionValueCorrectionConstantValueArray[] constantValues = lsParam.GetCorrectionValueCorrectionConstantValueArray ();

            // Loops over the row's values, so c_datas and every per-correction master array must
            // be at least that long, and each operator and constant array must have at least three
            // entries for the inner loop.
            for (int i = 0; i < values.Length; i++)
            {
                c_datas [i].correction_value = values [i];
                c_datas [i].valueCalcType = calcTypes [i];

                for (int j = 0; j < c_datas [i].cvcDatas.Length; j++)
                {
                    c_datas [i].cvcDatas [j].cvcData_variable.Set (variableOperators [i].array [j], variableValues [i] [j]);
                    c_datas [i].cvcDatas [j].cvcData_constant.Set (constantOperators [i].array [j], constantValues [i].array [j]);
                }
            }
        }

        public void InitializeCorrectionParams(bool isMulti, string userId)
        {
            // Initialization always runs in the START phase.
            CorrectionPhase c_phase = CorrectionPhase.START;

            if (!isMulti)
            {
                // Single play rebuilds the groups and fresh card params before applying, then
                // applies the leader side and, unless the skills are equal, the friend side.
                EntryPoint_LeaderSkill_Initialize (false);

                if (isEqual_LeaderFriend)
                {
                    _InitializeCorrectionParams (false, false, c_phase, userId);
                }
                else
                {
                    _InitializeCorrectionParams (false, false, c_phase, userId);
                    _InitializeCorrectionParams (true, false, c_phase, userId);
                }
            }
            else
            {
                // Multiplayer applies the leader side only.
                EntryPoint_LeaderSkill_Initialize (isMulti);
                _InitializeCorrectionParams (false, true, c_phase, userId);
            }
        }

        private void _InitializeCorrectionParams(bool isFriend, bool isMulti, CorrectionPhase c_phase, string userId)
        {
            // Fills the CVC steps before applying them, because the apply step reads them.
            LeaderSkillMaster.Param lsParam = GetLSParam_LeaderOrFriend (isFriend);
            CorrectionData[] c_datas = GetCorrectionDatas_LeaderOrFriend (isFriend);
            Group[] groups = GetGroups_LeaderOrFriend (isFriend);

            LeaderSkillProcess_InitCorrectionDatas (isFriend, lsParam, c_datas, groups);
            __InitializeCorrectionParams (isFriend, lsParam, c_datas, groups, c_phase, userId);
        }

        private void __InitializeCorrectionParams(bool isFriend, LeaderSkillMaster.Param lsParam, CorrectionData[] c_datas, Group[] groups, CorrectionPhase c_phase, string userId)
        {
            Initialize_All_CorrectionData (isFriend, lsParam, c_datas, groups, c_phase, userId);
        }

        private void Initialize_All_CorrectionData(bool isFriend, LeaderSkillMaster.Param lsParam, CorrectionData[] c_datas, Group[] groups, CorrectionPhase c_phase, string userId)
        {
            // Each correction index is applied in order, with the values cached in its own entry.
            for (int i = 0; i < c_datas.Length; i++)
            {
                Initialize_One_CorrectionData (isFriend, lsParam, c_datas [i].correction_value, c_datas [i].valueCalcType, c_datas [i], groups, i, c_phase, userId);
            }
        }

        private void Initialize_One_CorrectionData(bool isFriend, LeaderSkillMaster.Param lsParam, float value, LeaderSkillMaster.CorrectionValueCalcType valueCalcType,
            CorrectionData c_data, Group[] groups, int index_correction, CorrectionPhase c_phase, string userId)
        {
            // Initialization writes as player index 0 whichever slot it runs in.
            int index_target_player = 0;
            CardData[] units = SelectUnits (isFriend, c_data.correction_range, c_data.correction_rangeLimit, groups, index_correction, userId, index_target_player);
            CVCDatas[] cvc_datas = c_data.cvcDatas;
            bool isSet = false;

            // Nothing is written unless the unit selection is non-null. The deck is offered the
            // correction once, then each selected unit, and enemies are not touched at
            // initialization. A null unit entry reaches SetCorrectionParam as no unit and is
            // treated as the deck. Initialization also ignores the run flags and conditions.
            if (units != null)
            {
                SetCorrectionParam (isFriend, lsParam, value, valueCalcType, c_data.param, null, null, cvc_datas, index_correction, c_phase, userId, index_target_player);

                for (int i = 0; i < units.Length; i++)
                {
                    SetCorrectionParam (isFriend, lsParam, value, valueCalcType, c_data.param, units [i], null, cvc_datas, index_correction, c_phase, userId, index_target_player);
                }

                // After the values are stored, PlayerHP corrections also raise the deck's HP by
                // each unit's bonus.
                for (int i = 0; i < units.Length; i++)
                {
                    if (units [i] != null)
                    {
                        isSet |= LeaderSkillProcess_First_OneCharacterParam (lsParam, value, c_data.param, units [i]);
                    }
                }
            }

            if (isSet)
            {
                LogSelectionData (isFriend, units, null, "初期化時補正(" + c_data.param + ")");
            }
        }

        private bool LeaderSkillProcess_First_OneCharacterParam(LeaderSkillMaster.Param lsParam, float value, LeaderSkillMaster.CorrectionParam param, CardData unit_target)
        {
            bool isSet = false;

            // Skipped when ResumeDataManager reports a resume that overwrites the player.
            // Otherwise the deck gets the difference between corrected and base HP, so HP 1000
            // corrected to 1200 adds 200.
            if (param == LeaderSkillMaster.CorrectionParam.PlayerHP)
            {
                if (!(ResumeDataManager.isResume && ResumeDataManager.isOverwritePlayer))
                {
                    isSet = true;
                    SingletonMonoBehaviour<DeckData>.Instance.HpCorrection_Add (
                        unit_target.leaderSkillCorrectionParam.Correction_Int (unit_target.HP, LeaderSkillCorrectionParamBaseBase.ParamType.HP) - unit_target.HP);
                }
            }

            return isSet;
        }

        #endregion


        /// <summary>
        /// 特殊補正を初期化します。
        /// ゲームスタート時に呼ばれます
        /// </summary>

        public void EntryPoint_LeaderSkill_Refresh(CorrectionPhase c_phase)
        {
            // Multiplayer applies only the leader side, using the local user ID if this slot's ID
            // is empty; single play applies the leader side, and also the friend side unless both
            // skills are equal.
            if (InGameNetWorkManager.IsMulti()) 
            {
                if (userId == string.Empty) 
                {
                    userId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;
                }

                _RefreshCorrectionParams(false, c_phase);

            } else if (isEqual_LeaderFriend) {
                _RefreshCorrectionParams(false, c_phase);
            } else {
                _RefreshCorrectionParams(false, c_phase);
                _RefreshCorrectionParams(true, c_phase);
            }
        }

        public void LeaderSkillProcess_Battle_CheckLeaderSkillProbability()
        {
            // Reads every probability from both rows with isEqual_LeaderFriend passed in; the
            // friend row is read even when FriendSkillId is 0, in which case it is row 0.
            float prob_l = leaderSkillParam.GetProbabilityLeaderSkill (isEqual_LeaderFriend);
            float prob_c = leaderSkillParam.GetProbabilityCorrection (isEqual_LeaderFriend);
            float prob_a = leaderSkillParam.GetProbabilityAdditiveAction (isEqual_LeaderFriend);
            float[] prob_cs = leaderSkillParam.GetProbabilityCorrectionArray (isEqual_LeaderFriend);
            float[] prob_as = leaderSkillParam.GetProbabilityAdditiveActionArray (isEqual_LeaderFriend);
            float prob_l_f = friendSkillParam.GetProbabilityLeaderSkill (isEqual_LeaderFriend);
            float prob_c_f = friendSkillParam.GetProbabilityCorrection (isEqual_LeaderFriend);
            float prob_a_f = friendSkillParam.GetProbabilityAdditiveAction (isEqual_LeaderFriend);
            float[] prob_cs_f = friendSkillParam.GetProbabilityCorrectionArray (isEqual_LeaderFriend);
            float[] prob_as_f = friendSkillParam.GetProbabilityAdditiveActionArray (isEqual_LeaderFriend);

            // Each flag is true when a fresh roll is below its probability: with 0.3, rolls under
            // 0.3 pass. Every flag gets its own roll, so the overall, kind and per-index switches
            // are decided independently.
            isRun_LeaderSkill = (UserRandom.Range (0f, 1f) < prob_l);
            isRun_FriendSkill = (UserRandom.Range (0f, 1f) < prob_l_f);

            isRun_additiveAction_leader = (UserRandom.Range (0f, 1f) < prob_a);
            isRun_additiveAction_friend = (UserRandom.Range (0f, 1f) < prob_a_f);

            isRun_correction_leader = (UserRandom.Range (0f, 1f) < prob_c);
            isRun_correction_friend = (UserRandom.Range (0f, 1f) < prob_c_f);

            // Per-correction rolls; if any array is null the loop logs and stops, and the
            // remaining flags keep their values.
            for (int i = 0; i < NUM_CORRECTION; i++) 
            {
                if (isRun_corrections_leader == null) 
                {
                    Debug.LogError ("isRun_corrections_leader null ");
                    break;
                }

                if (isRun_corrections_friend == null) 
                {
                    Debug.LogError ("isRun_corrections_leader null ");
                    break;
                }

                if (prob_cs == null) 
                {
                    Debug.LogError ("probabilities_correction_leader null ");
                    break;
                }

                if (prob_cs_f == null) 
                {
                    Debug.LogError ("probabilities_correction_friend null ");
                    break;
                }

                isRun_corrections_leader [i] = (UserRandom.Range (0f, 1f) < prob_cs [i]);
                isRun_corrections_friend [i] = (UserRandom.Range (0f, 1f) < prob_cs_f [i]);
            }

            // Same rolls for the three additive actions.
            for(int i = 0; i < NUM_ADDITIVEACTION; i++)
            {
                if (isRun_additiveActions_friend == null) 
                {
                    Debug.LogError ("isRun_corrections_leader null ");
                    break;
                }

                if (isRun_additiveActions_leader == null) 
                {
                    Debug.LogError ("isRun_corrections_leader null ");
                    break;
                }

                if (prob_as == null) 
                {
                    Debug.LogError ("probabilities_additiveAction_leader null ");
                    break;
                }

                if (prob_as_f == null) 
                {
                    Debug.LogError ("probabilities_additiveAction_friend null ");
                    break;
                }

                isRun_additiveActions_friend [i] = (UserRandom.Range (0f, 1f) < prob_as_f [i]);
                isRun_additiveActions_leader [i] = (UserRandom.Range (0f, 1f) < prob_as [i]);
            }
        }

        #region 特殊な補正は一旦初期値設定を行えば後は呼ばれないときもあるので呼ばれ時に更新をかける

        private void _RefreshCorrectionParams(bool isFriend, CorrectionPhase c_phase)
        {
            LeaderSkillMaster.Param param = GetLSParam_LeaderOrFriend (isFriend);
            CorrectionData[] c_datas = GetCorrectionDatas_LeaderOrFriend (isFriend);
            Group[] groups = GetGroups_LeaderOrFriend (isFriend);

            // Multiplayer has no friend side, so a friend refresh logs and returns.
            if (IsMulti () && isFriend) 
            {
                Debug.LogError ("friend");
                return;
            }

            // An extra roll, compared with <= against the correction probability, gates the whole
            // refresh. On success the CVC steps are refilled from current values and every
            // correction is applied for this phase, still subject to the flags rolled by
            // LeaderSkillProcess_Battle_CheckLeaderSkillProbability.
            if (UserRandom.Range (0f, 1f) <= param.GetProbabilityCorrection (isEqual_LeaderFriend)) 
            {
                LeaderSkillProcess_InitCorrectionDatas (isFriend, param, c_datas, groups);
                LeaderSkillProcess_Battle_All_CorrectionData (isFriend, param, c_datas, groups, c_phase);
            }
        }

        #endregion

        public IEnumerator LeaderSkillProcess_CheckTurnStart()
        {
            // Shared match flag; each additive-action call resets it before checking, so after
            // each call it says whether that call matched.
            LeaderSkillManager.Boolean isExec = new LeaderSkillManager.Boolean(false);

            // The enemy-damage trigger runs whenever the previous turn dealt damage, and it passes
            // no match flag, so it never blocks the checks below.
            if (SingletonMonoBehaviour<EffectController>.Instance.TotalDamage_PreviousTurn > 0) 
            {
                yield return CoroutineManager.Start (
                    LeaderSkillProcess_Battle_AdditiveAction (LeaderSkillMaster.AdditiveAction_Condition.OnTurnStart_PreviousTurnEnemyDamage, null, null));
            }
            // The later triggers form a chain: player damage, then enemy kill, then plain turn
            // start, each tried only while no earlier one matched.
            if (SingletonMonoBehaviour<DeckData>.Instance.isDamage_PreviousTurn && !isExec.value) 
            {
                yield return CoroutineManager.Start (
                    LeaderSkillProcess_Battle_AdditiveAction (LeaderSkillMaster.AdditiveAction_Condition.OnTurnStart_PreviousTurnPlayerDamage, null, isExec));
            }
            if (SingletonMonoBehaviour<DeckData>.Instance.isEnemyKill_PreviousTurn && !isExec.value) 
            {
                yield return CoroutineManager.Start (
                    LeaderSkillProcess_Battle_AdditiveAction (LeaderSkillMaster.AdditiveAction_Condition.OnTurnStart_PreviousTurnEnemyKill, null, isExec));
            }
            if (!isExec.value) 
            {
                yield return CoroutineManager.Start (
                    LeaderSkillProcess_Battle_AdditiveAction (LeaderSkillMaster.AdditiveAction_Condition.OnTurnStart, null, isExec));
            }
        }

        public IEnumerator LeaderSkillProcess_CheckUnitAttack(bool isEnemyAlive, int index_unit, BattleLogic.Compatibility compatibility, UnitAttackIndex unitAttackIndex)
        {
            LeaderSkillManager.Boolean isExec = new LeaderSkillManager.Boolean(false);

            CardData attacker = null;

            // The attacker is the card at index_unit in the attacking user's list in multiplayer,
            // or in the local card list in single play.
            if (IsMulti ()) 
            {
                attacker = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[index_unit];
            }
            else
            {
                attacker = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas (false) [index_unit];
            }

            // Weak-element hits try their trigger first; a match blocks the later triggers.
            if (compatibility == BattleLogic.Compatibility.Good)
            {
                yield return CoroutineManager.Start(
                    LeaderSkillProcess_Battle_AdditiveAction (LeaderSkillMaster.AdditiveAction_Condition.OnEnemyDamage_WeakElement, attacker, isExec));
            }
            if (!isExec.value) 
            {
                // Skill-user triggers run only for the side whose own card attacked: the friend
                // row for the friend slot and the leader row for the leader slot.
                if (index_unit == friendID) 
                {
                    yield return CoroutineManager.Start(_LeaderSkillProcess_Battle_AdditiveAction (true, friendSkillParam, LeaderSkillMaster.AdditiveAction_Condition.OnEnemyDamage_SkillUser, attacker, isExec));
                } 
                else if (index_unit == leaderID) 
                {
                    if (isEqual_LeaderFriend) 
                    {
                        yield return CoroutineManager.Start(_LeaderSkillProcess_Battle_AdditiveAction (false, leaderSkillParam, LeaderSkillMaster.AdditiveAction_Condition.OnEnemyDamage_SkillUser, attacker, isExec));
                    } 
                    else 
                    {
                        yield return CoroutineManager.Start(_LeaderSkillProcess_Battle_AdditiveAction (false, leaderSkillParam, LeaderSkillMaster.AdditiveAction_Condition.OnEnemyDamage_SkillUser, attacker, isExec));
                    }
                }
            }
            // Plain damage comes next, then the kill trigger when the enemy did not survive, each
            // only if nothing has matched yet.
            if (!isExec.value) 
            {
                yield return CoroutineManager.Start(
                    LeaderSkillProcess_Battle_AdditiveAction (LeaderSkillMaster.AdditiveAction_Condition.OnEnemyDamage, attacker, isExec));
            }

            if (!isExec.value && !isEnemyAlive) 
            {
                yield return CoroutineManager.Start(
                    LeaderSkillProcess_Battle_AdditiveAction (LeaderSkillMaster.AdditiveAction_Condition.OnEnemyKill, attacker, isExec));
            }
        }

        public IEnumerator LeaderSkillProcess_Battle_AdditiveAction(LeaderSkillMaster.AdditiveAction_Condition condition, CardData attacker, LeaderSkillManager.Boolean isExec)
        {
            // In multiplayer the row comes from the attacker card itself, and without an attacker
            // nothing runs.
            if (IsMulti ())
            {
                if (attacker != null) 
                {
                    yield return CoroutineManager.Start(_LeaderSkillProcess_Battle_AdditiveAction (false, attacker.LeaderSkillParam, condition, attacker, isExec));
                }
            } 
            else 
            {
                // Equal skills run once, through the leader side.
                if (isEqual_LeaderFriend) 
                {
                    yield return CoroutineManager.Start(_LeaderSkillProcess_Battle_AdditiveAction (false, leaderSkillParam, condition, attacker, isExec));
                } 
                else 
                {
                    yield return CoroutineManager.Start(_LeaderSkillProcess_Battle_AdditiveAction (false, leaderSkillParam, condition, attacker, isExec));
                    // The friend call resets isExec, so the leader's result is saved here and
                    // restored afterwards; the final value is true if either side matched.
                    bool isExec_leader = (isExec != null && isExec.value);
                    yield return CoroutineManager.Start(_LeaderSkillProcess_Battle_AdditiveAction (true, friendSkillParam, condition, attacker, isExec));
                    if (isExec != null && isExec_leader)
                    {
                        isExec.value = true;
                    }
                }
            }
        }

        private IEnumerator _LeaderSkillProcess_Battle_AdditiveAction(bool isFriend, LeaderSkillMaster.Param lsParam,
            LeaderSkillMaster.AdditiveAction_Condition condition, CardData attacker, LeaderSkillManager.Boolean isExec)
        {
			// Starts unmatched, so the caller sees only this call's result.
			if (isExec != null) {
				isExec.value = false;
			}

            LeaderSkillMaster.AdditiveAction_Category[] ls_categories = lsParam.GetAdditiveActionCategoryArray ();
            LeaderSkillMaster.AdditiveAction_Condition[] ls_conditions = lsParam.GetAdditiveActionConditionArray ();
            float[] values = lsParam.GetValue_AdditiveActionArray (isEqual_LeaderFriend);

            CardData skillUser = GetCardData_LeaderOrFriend (isFriend);
            Group[] groups = GetGroups_LeaderOrFriend (isFriend);
            // Actions run only when both the additive-action switch and the overall switch for
            // this side are true.
            bool isRun = IsRun_Skill_AdditiveAction(isFriend) & IsRun_Skill (isFriend);
            bool[] isRuns = IsRun_Skill_AdditiveActionArray(isFriend);
            LeaderSkillMaster.SpecialConditionAdditiveActionArray[] conditions = lsParam.GetConditionSpecialAdditiveActionArray();
            LeaderSkillMaster.AdditiveAction_Range[] ranges = lsParam.GetAdditiveActionRangeArray();

            if (isRun) 
            {
                for (int i = 0; i < NUM_ADDITIVEACTION; i++) 
                {
                    // Targets are selected for every action index before any check, so the cache
                    // for a group range is filled even when the action does not run.
                    EnemyData[] enemyDatas = SelectEnemys(isFriend, ranges[i], LeaderSkillMaster.RangeLimit.None, groups, i);

                    // An action fires when its rolled flag is set, its special conditions pass and
                    // its trigger equals the event. isExec is set on a trigger match even if the
                    // attacker check below then skips the action.
                    if (isRuns [i] && IsSpecialConditionsPassed(conditions[i].array)) 
                    {
                        if (condition.Equals (ls_conditions [i])) 
                        {
                            if (isExec != null) 
                            {
                                isExec.value = true;
                            }

                            switch (ls_categories [i]) 
                            {
                                case LeaderSkillMaster.AdditiveAction_Category.AdditiveAttack:
                                case LeaderSkillMaster.AdditiveAction_Category.AdditiveAttack_WeakElement:
                                    // Follow-up attacks need the attacker to be this side's own
                                    // card: either the leader or the friend slot when the skills
                                    // are equal, and otherwise only the matching slot. continue
                                    // moves on to the next action index. These categories
                                    // dereference attacker, so their triggers need a non-null
                                    // attacker.
                                    if (isEqual_LeaderFriend) 
                                    {
                                        if (attacker.index_chara != leaderID && attacker.index_chara != friendID) 
                                        {
                                            continue;
                                        }
                                    } 
                                    else if (isFriend) 
                                    {
                                        if (attacker.index_chara != friendID) 
                                        {
                                            continue;
                                        }
                                    } 
                                    else if (attacker.index_chara != leaderID)
                                    {
                                        continue;
                                    }
                                    break;
                            }

                            LHDebug.LogWarning (string.Format (" ls_categories[i] {0} values[i] {1} i {2}", ls_categories [i], values [i], i));

                            // Runs the action and waits for it before moving to the next index.
                            yield return CoroutineManager.Start (__LeaderSkillProcess_Battle_AdditiveAction
                                (isFriend, lsParam, skillUser, attacker, enemyDatas, i, ls_categories [i], condition, values [i]));
                        }
                    }
                }
            }
        }

        private IEnumerator __LeaderSkillProcess_Battle_AdditiveAction(bool isFriend, LeaderSkillMaster.Param lsParam,
            CardData skillUser, CardData attacker, EnemyData[] enemyDatas, int index_additiveAction, LeaderSkillMaster.AdditiveAction_Category category,
            LeaderSkillMaster.AdditiveAction_Condition condition, float value)
        {
            // HP_Recovery takes its UseParameter from additiveAction_SkillSources and pauses 0.5
            // seconds. Add_EnemyTurn gives each target one extra turn and pauses 0.5 seconds. The
            // two attack categories mark the attacker for a follow-up attack, with value as the
            // attack multiplier, and other categories do nothing.
            switch (category) 
            {
                case LeaderSkillMaster.AdditiveAction_Category.HP_Recovery:
                    LeaderSkillProcess_Battle_RecoveryPlayerHP (lsParam.additiveAction_SkillSources[index_additiveAction], condition, skillUser, value);
                    yield return new WaitForSeconds (0.5f);
                    break;
                case LeaderSkillMaster.AdditiveAction_Category.Add_EnemyTurn:
                    LeaderSkillProcess_AddEnemyTurn (enemyDatas, 1);
                    yield return new WaitForSeconds (0.5f);
                    break;
                case LeaderSkillMaster.AdditiveAction_Category.AdditiveAttack:
                    if (attacker != null) {
                        attacker.additiveAttackData.isAdditiveAttack = true;
                        attacker.additiveAttackData.mul_atk = value;
                    } else {
                        Debug.LogError ("attackerがnull");
                    }
                    break;
                case LeaderSkillMaster.AdditiveAction_Category.AdditiveAttack_WeakElement:
                    if (attacker != null) {
                        attacker.additiveAttackData.isAdditiveWeakAttack = true;
                        attacker.additiveAttackData.mul_atk = value;
                    } else {
                        Debug.LogError ("attackerがnull");
                    }
                    break;
            }
        }

        /// <summary>
        /// Static scratch data shared by every instance: SetCorrectionParam writes the correction
        /// index and the holder, and SetCorrectionParamValue reads them for its debug labels, so
        /// only the latest write is visible.
        /// </summary>
        public static class AnalyzeData
        {
            public static int index_correction;
            public static object data_holder;
            public static int index_holder;
        }

        private enum LeaderSkillIndex
        {
            None = 0,
            Attack = 1,
            Damage = 2
        }
    }
}
