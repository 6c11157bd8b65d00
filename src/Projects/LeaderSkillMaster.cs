/*
 * Defines a ScriptableObject table of leader-skill rows, kept as named sheets of Param entries.
 * Each row describes corrections to battle parameters, the judgements that gate them, and additive
 * actions, along with their probabilities. The enums name targets, parameters, operators and
 * predicates. The [Serializable] wrapper classes hold fixed-size inner arrays, so one row can keep
 * a small array per slot. Values and probabilities come in A and B versions, and the getters
 * choose between them with an isEqual_LeaderFriend flag: true picks B, false picks A. Most getters
 * hand back the stored arrays themselves, so callers share the row's data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeaderSkillMaster : ScriptableObject
{
    
    /// <summary>
    /// Six matches the groupLogic1 to groupLogic6 field triples in Param, the six rows of
    /// GetGroupLogicArray, and GroupID.Group1 through Group6.
    /// </summary>
    public const int NUM_GROUP = 6;                       //グループの数（変更不可
    public const int NUM_CORRECTION = 6;                  //１リーダースキルの補正枠数（変更可
    /// <summary>
    /// Sets the length of the inner array in each CorrectionValueCorrection wrapper class; a new
    /// length applies to new instances, while arrays already saved in an asset keep their saved
    /// length when Unity loads them.
    /// </summary>
    public const int NUMS_CORRECTIONVALUECORRECTION = 3;  //補正valueの補正枠
    /// <summary>
    /// Sets the length of the inner arrays in both PostCorrection wrapper classes.
    /// </summary>
    public const int NUMS_POSTCORRECTION = 3;             //後方補正の数（変更↑に比例すれば変更可
    /// <summary>
    /// Sets the length of the inner arrays in the category, range, check-parameter, predicate and
    /// condition-value wrapper classes, so each wrapper holds three judgements.
    /// </summary>
    public const int NUM_JUDGEMENT_CORRECTION = 3;        //判定の数（変更↑に比例すれば変更可）
    public const int NUM_ADDITIVEACTION = 3;              //追加効果の数（変更↑に比例すれば変更可）
    /// <summary>
    /// This constant and the next set the inner array lengths of SpecialConditionCorrectionArray
    /// and SpecialConditionAdditiveActionArray.
    /// </summary>
    public const int NUM_SPECIALCONDITION_CORRECTION = 3; //補正の特殊条件枠数（置き換え不可
    public const int NUM_SPECIALCONDITION_ADDITIVEACTION = 3;//追加効果の特殊条件枠数（置き換え不可
    public const int NUM_ARRAY_ITEM = 6;                  //↑で作る配列の要素数

    /// <summary>
    /// Each sheet is a named list of Param rows; nothing in this class searches the rows, so
    /// finding a skill by masterID is up to the caller.
    /// </summary>
    public List<Sheet> sheets = new List<Sheet>();

    /// <summary>
    /// Wraps a T[] behind an indexer and a length; only GetInstance creates the backing array, so
    /// on an instance made with the public constructor, length and the indexer throw
    /// NullReferenceException, and because the field is private without SerializeField, Unity does
    /// not save its contents.
    /// </summary>
    [System.Serializable]
    public class Array<T>
    {
        T[] array;
        public int length { get { return array.Length; } }

        /// <summary>
        /// Returns the backing array itself, so writes through it are seen by the indexer and vice
        /// versa.
        /// </summary>
        public T[] GetArray()
        {
            return array;
        }

        public T this[int index]
        {
            get
            {
                return array[index];
            }
            set
            {
                array[index] = value;
            }
        }

        /// <summary>
        /// The method declares its own T, unrelated to the class's T:
        /// Array&lt;int&gt;.GetInstance&lt;string&gt;(3) returns an Array&lt;string&gt; holding
        /// three null entries.
        /// </summary>
        public static Array<T> GetInstance<T>(int length)
        {
            return new Array<T>() { array = (new T[length]) };
        }

        public Array()
        {

        }
    }

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Single elements are 1 to 5 and MAX is 6; each Except_X equals X + 100, so Except_Water is
    /// 102 for Water = 2, and All follows at 106.
    /// </summary>
    public enum Element
    {
        None,        //無し
        Fire,
        Water,
        Wind,
        Light,
        Dark,
        MAX,
        Except_Fire = 101,
        Except_Water,
        Except_Wind,
        Except_Light,
        Except_Dark,
        All,
    }

    /// <summary>
    /// Same layout as Element: Strength through Sale are 1 to 10 and MAX is 11, Except_X is X + 100
    /// (Except_Sale = 110), and All is 111.
    /// </summary>
    public enum Type
    {
        None,       //無し
        Strength,
        Attack,
        Recovery,
        Skill,
        Support,
        Strengthening,
        Evolution,
        PlusStrengthening,
        SkillStrengthening,
        Sale,
        MAX,
        Except_Strength = 101,
        Except_Attack,
        Except_Recovery,
        Except_Skill,
        Except_Support,
        Except_Strengthening,
        Except_Evolution,
        Except_PlusStrengthening,
        Except_SkillStrengthening,
        Except_Sale,
        All,
    }

    /// <summary>
    /// Same layout again: Plant through OldDocuments are 1 to 14 and MAX is 15, Except_X is X + 100
    /// (Except_OldDocuments = 114), and All is 115.
    /// </summary>
    public enum Tribe
    {
        None,               //無し
        Plant,
        Insect,
        Dragon,
        God,
        Beast,
        Cryptid,
        RabidFang,
        DemiHuman,
        Magus,
        Satan,
        Demon,
        Devil,
        Puppet,
        OldDocuments,
        MAX,
        Except_Plant = 101,
        Except_Insect,
        Except_Dragon,
        Except_God,
        Except_Beast,
        Except_Cryptid,
        Except_RabidFang,
        Except_DemiHuman,
        Except_Magus,
        Except_Satan,
        Except_Demon,
        Except_Devil,
        Except_Puppet,
        Except_OldDocuments,
        All,
    }

    /// <summary>
    /// Because None is -1, Group1 to Group6 take 0 to 5 and are valid row indexes for
    /// GetGroupLogicArray; MAX is 6, equal to NUM_GROUP.
    /// </summary>
    public enum GroupID
    {
        None = -1,
        Group1,
        Group2,
        Group3,
        Group4,
        Group5,
        Group6,
        MAX,
    }

    /// <summary>
    /// Group1 to Group6 share the values 0 to 5, and None shares -1, with GroupID, so a cast keeps
    /// the group: (GroupID)Range.Group3 is GroupID.Group3, value 2; Self, All and Player take -2 to
    /// -4 and have no GroupID counterpart.
    /// </summary>
    public enum Range
    {
        Player = -4,
        All = -3,
        Self = -2,
        None = -1,       //対象者なし
        Group1,         //対象者のグループ
        Group2,
        Group3,
        Group4,
        Group5,
        Group6,
    }

    public enum GroupLogic
    {
        AND,                    //属性がelements、属性種別がtypes、属性タイプがtribes
        OR,
        XOR,
        NAND,
        NOR,
        XNOR,
    }

    public enum ArithmeticOperator
    {
        None,           //なし（効果なし
        Add,            //足し算
        Sub,            //引き算
        Mul,            //掛け算
        Div,            //割り算
        Div_Integer,    //切り捨て
        Div_Decimal,    //切り上げ
        Mod,            //割り算の余り
    }

    public enum Condition_RunCorrection_Category
    {
        None,               //判定無し（補正を必ず発動
        Unit,               //ユニット
        Enemy,              //敵
        OnPlayerSendDamage, //ターン中でプレイヤーが与えたダメージ累計
        OnPlayerReceiveDamage,//ターン中でプレイヤーが受けたダメージ累計
    }

    public enum Condition_RunCorrection_CheckParameter
    {
        None,               //判定無し（補正を必ず発動
        TotalHpRate_InRange,//↑の種類がユニットなら生きてる全ユニットのHP合計 ↑者に依存 敵の場合倒れると全能力低下
        Num_Character_InRange,//↑の種類がユニットなら選んだ属性を持つユニットの数 ↑者に依存
        Num_Element_InRange, //↑の種類がユニットなら選ばれたキャラの数* ↑者に依存
        Num_Type_InRange,    //↑の種類がユニットなら選ばれた種類の数*
        Num_Tribe_InRange,   //↑の種類がユニットなら選ばれたタイプの数*
        Num_CharacterAttack_InRange, //攻撃ユニットが選ばれた属性を持っていれば1
        Num_GetFieldCard,   //フィールドカードを取得した数
        Num_GetBoostCard,   //ブーストカードを取得した数
    }

    public enum Condition_RunCorrection_Predicate
    {
        None,               //判定無し（補正を必ず発動
        Equal,              //=
        NotEqual,           //！=
        More,               //>=
        Less,               //<=
        In,                 //以上以下
        Out,                //未満超過
    }

    /// <summary>
    /// Each condition wrapper holds one array of NUM_JUDGEMENT_CORRECTION entries; Param keeps
    /// arrays of these wrappers because Unity's serializer does not store an array of arrays
    /// directly.
    /// </summary>
    [Serializable]
    public class Condition_RunCorrection_CategoryArray
    {
        public Condition_RunCorrection_Category[] array = new Condition_RunCorrection_Category[NUM_JUDGEMENT_CORRECTION];
    }

    [Serializable]
    public class Condition_RangeArray
    {
        public Range[] array = new Range[NUM_JUDGEMENT_CORRECTION];
    }

    [Serializable]
    public class Condition_RunCorrection_CheckParameterArray
    {
        public Condition_RunCorrection_CheckParameter[] array = new Condition_RunCorrection_CheckParameter[NUM_JUDGEMENT_CORRECTION];
    }

    [Serializable]
    public class Condition_RunCorrection_PredicateArray
    {
        public Condition_RunCorrection_Predicate[] array = new Condition_RunCorrection_Predicate[NUM_JUDGEMENT_CORRECTION];
    }

    public enum MultiRange
    {
        SELF,           //自分のみ
        ALL_PLAYER,     //プレイヤー全員
    }

    public enum CorrectionParam
    {
        None,                                   //補正無し
        PlayerHP,                               //プレイヤーのHP
        PlayerAttack,                           //プレイヤーの攻撃力
        PlayerSkillPower,                       //プレイヤーのスキル攻撃力
        PlayerDamage,                           //プレイヤーのダメージ
        PlayerDamage_NormalAttack,              //プレイヤーの通常攻撃によるダメージ
        PlayerDamage_SkillAttack,               //プレイヤーのスキル攻撃によるダメージ
        EnemyDamage,                            //敵が受けたダメージ
        PlayerCritical,                         //プレイヤーのクリティカル
        EnemyHP,                                //敵のHP
        EnemyAttack,                            //敵の攻撃力
        EnemySkillPower,                        //敵のスキル攻撃力
        EnemyDefense,                           //敵の防御力
        EnemyAttack_Normal,                     //敵の攻撃による通常ダメージ
        EnemyAttack_Skill,                      //敵の攻撃によるスキルダメージ
        Correction_Skill_ATK,                   //攻撃力依存スキルの攻撃力補正
        Correction_Skill_SP,                    //技依存スキルの攻撃力補正
        Correction_Skill_DC,                    //防御力依存スキルの攻撃力補正
        Correction_Skill_NDC,                   //通常攻撃力依存スキルの攻撃力補正
        Correction_Skill_SDC,                   //スキル攻撃力依存スキルの攻撃力補正
        Correction_Skill_ATK_SP_SDC,            //攻撃力,テクニック依存スキル・スキル攻撃力依存スキルの攻撃力補正
        PlayerRecovery,                         //プレイヤーの回復量
        Probability_PlayerBadStatus_All,        //プレイヤーがバットステータスになる確率
        Probability_PlayerBadStatus_DarkFieldCard,              //プレイヤーがバットステータスになる確率（闇属性のフィールドカード
        Probability_PlayerBadStatus_InvalidFieldCard,           //プレイヤーがバットステータスになる確率（無効属性のフィールドカード
        Probability_PlayerBadStatus_ParalyzeUnit,               //プレイヤーがバットステータスになる確率（麻痺状態のユニット
        Probability_PlayerBadStatus_PoisonFieldCard,            //プレイヤーがバットステータスになる確率（毒状態のフィールドカード
        Probability_PlayerBadStatus_Petrify,                    //プレイヤーがバットステータスになる確率（石化
        Compatibility_CorrectionWeak,           //相性補正による弱点属性のダメージ補正
        Probability_EnemyStatusAilement,        //敵が状態異常になる確率
        Probability_EnemyPoison,                //敵が状態異常（毒）になる確率
        Probability_EnemyParalyze,              //敵が状態異常（麻痺）になる確率
        Probability_EnemyStun,                  //敵が状態異常（気絶）になる確率
        SkillEffectUnitUse,                     //プレイヤーのスキル効果倍率
        SkillEffectEnemyUse,                    //敵のスキル効果倍率
    }

    public enum UseParameter
    {
        None,               //なし
        SelfNowHP,          //自分の現在HP
        SelfMaxHP,          //自分の最大HP
        PlayerMaxHP,        //プレイヤーの最大HP
        PlayerNowHP,        //プレイヤーの現在HP
        Attack,             //攻撃力
        SkillPower,         //スキル攻撃力
        Constant,           //定数
        FieldCardGetNum,    //取得したフィールドカードの数
        AttackUnitNum,      //攻撃に参加したユニットの数
        EnemyNum,           //敵の数
        BoostCardGetNum,    //ブーストカードを取得した数
        TotalPlayerDamageInTurn,  //プレイヤーがターン中に与えた累計ダメージ
    }

    public enum CorrectionValueCalcType
    {
        None,           //補正無し
        Add_Relative,   //相対的に足す
        Add_Absolute,   //絶対値で足す
        Set_Absolute,   //絶対値で設定する
    }

    /// <summary>
    /// This wrapper and the next two give each slot its own array of NUMS_CORRECTIONVALUECORRECTION
    /// operators, parameters or float constants.
    /// </summary>
    [Serializable]
    public class CorrectionValueCorrectionArithmeticOperatorArray
    {
        public ArithmeticOperator[] array = new ArithmeticOperator[NUMS_CORRECTIONVALUECORRECTION];
    }

    [Serializable]
    public class CorrectionValueCorrectionUseParameterArray
    {
        public UseParameter[] array = new UseParameter[NUMS_CORRECTIONVALUECORRECTION];
    }

    [Serializable]
    public class CorrectionValueCorrectionConstantValueArray
    {
        public float[] array = new float[NUMS_CORRECTIONVALUECORRECTION];
    }

    /// <summary>
    /// This wrapper and the next size their arrays by NUMS_POSTCORRECTION instead.
    /// </summary>
    [Serializable]
    public class PostCorrectionArithmeticOperatorArray
    {
        public ArithmeticOperator[] array = new ArithmeticOperator[NUMS_POSTCORRECTION];
    }

    [Serializable]
    public class PostCorrectionUseParameterArray
    {
        public UseParameter[] array = new UseParameter[NUMS_POSTCORRECTION];
    }
    
    public enum SpecialCondition
    {
        None,       //なし=通常の補正処理
        FieldCard_Complete,//１つの属性に該当するフィールドカードを全て集めた新しい補正
        Max,
    }
    /// <summary>
    /// This wrapper is sized by NUM_SPECIALCONDITION_CORRECTION and the next by
    /// NUM_SPECIALCONDITION_ADDITIVEACTION, so the two lengths can differ.
    /// </summary>
    [Serializable]
    public class SpecialConditionCorrectionArray
    {
        public SpecialCondition[] array = new SpecialCondition[NUM_SPECIALCONDITION_CORRECTION];
    }

    [Serializable]
    public class SpecialConditionAdditiveActionArray
    {
        public SpecialCondition[] array = new SpecialCondition[NUM_SPECIALCONDITION_ADDITIVEACTION];
    }

    /// <summary>
    /// Holds one float per judgement; Param keeps separate A and B arrays of these wrappers.
    /// </summary>
    [Serializable]
    public class Correction_ConditionValueArray
    {
        public float[] array = new float[NUM_JUDGEMENT_CORRECTION];
    }

    public enum RangeLimit
    {
        None,       //対象者の制約無し
        Attacker,   //攻撃を行っている場合
        Critical,   //クリティカルを発生させている場合（ドロップボーナスクリティカルを除く
    }

    public enum AdditiveAction_Condition
    {
        None,                           //追加効果なし
        OnWaveStart,                    //ウエーブ開始時に効果発動
        OnTurnStart,                    //ターン開始時に効果発動
        OnTurnStart_PreviousTurnPlayerDamage,//ターン開始時に前ターンにプレイヤーが与えたダメージ量で判定
        OnTurnStart_PreviousTurnEnemyDamage,//ターン開始時に前ターンにプレイヤーが受けたダメージ量で判定
        OnTurnStart_PreviousTurnEnemyKill,//ターン開始時に前ターンにプレイヤーが倒した敵の数で判定
        OnPlayerDamage,                 //プレイヤーがダメージを受けた場合（ダメージ割合で判定
        OnEnemyDamage,                  //敵がダメージを受けた場合（ダメージ割合で判定
        OnEnemyDamage_SkillUser,        //プレイヤーキャラ(スキル発動者）属性が敵に弱点だった時
        OnEnemyDamage_WeakElement,          //攻撃者属性が敵に弱点だった時
        OnEnemyKill,                    //敵が倒れた場合
    }

    public enum AdditiveAction_Category
    {
        None,                           //追加効果なし
        HP_Recovery,                    //HP回復
        Add_EnemyTurn,                  //敵ターン追加
        AdditiveAttack,                 //敵に攻撃
        AdditiveAttack_WeakElement,     //敵の弱点属性に攻撃
    }

    /// <summary>
    /// All has no explicit value, so it follows EnemyLeaderAttack = -3 and becomes -2; None is -1
    /// and Group1 to Group6 are 0 to 5, the same values as in GroupID.
    /// </summary>
    public enum AdditiveAction_Range
    {
        Player = -5,                    //プレイヤー
        EnemyRandom = -4,               //まだ生きている敵から抽選
        EnemyLeaderAttack = -3,         //敵に対象（自分達が、攻撃を受けないし、HPで狙われない敵
        All,                            //全て
        None,                           //誰も無し
        Group1,                         //グループ
        Group2,
        Group3,
        Group4,
        Group5,
        Group6,
    }

    /// <summary>
    /// A single leader-skill row; the Header attributes only label groups of fields in the Unity
    /// Inspector.
    /// </summary>
    [Serializable]
    public class Param
    {
        public int masterID;              //リーダースキルのマスターID
        public string name;               //リーダースキルの名前
        public string explanation;        //リーダースキルの説明

        //補正グループ/////////////////////////////////////////////////////////////
        [Header("補正valueの使い方")]
        public CorrectionValueCalcType[] correctionValueCalcTypes;  //補正valueの使用方法（加算,減算…等
        [Header("どのパラメータを補正するか")]
        public CorrectionParam[] correctionParams;          //補正するパラメータの種類
        [Header("補正範囲")]
        public Range[] correctionRanges;                    //何に対する補正か
        [Header("補正範囲　制約")]
        public RangeLimit[] correctionRangesLimit;
        [Header("グループ")]
        public GroupLogic groupLogic1_ElementType, groupLogic1_TypeTribe, groupLogic1_TribeElement;
        public GroupLogic groupLogic2_ElementType, groupLogic2_TypeTribe, groupLogic2_TribeElement;
        public GroupLogic groupLogic3_ElementType, groupLogic3_TypeTribe, groupLogic3_TribeElement;
        public GroupLogic groupLogic4_ElementType, groupLogic4_TypeTribe, groupLogic4_TribeElement;
        public GroupLogic groupLogic5_ElementType, groupLogic5_TypeTribe, groupLogic5_TribeElement;
        public GroupLogic groupLogic6_ElementType, groupLogic6_TypeTribe, groupLogic6_TribeElement;
        public Element[] elements;                          //補正 判定対象属性
        public GroupID[] element_groupIDs;            //補正 判定対象属性 グループID
        public Type[] types;                          //補正 判定対象種類
        public GroupID[] type_groupIDs;
        public Tribe[] tribes;                        //補正 判定対象タイプ
        public GroupID[] tribe_groupIDs;
        [Header("補正value")]
        public float[] correction_valueA, correction_valueB;//補正パラメータの補正value

        //発動条件グループ//////////////////////////////////////////////////////////
        [Header("補正 発動判定")]
        public Condition_RunCorrection_CategoryArray[] condition_categorys;            //発動判定 種類
        [Header("判定範囲")]
        public Condition_RangeArray[] condition_ranges;                      //発動判定 対象
        [Header("判定範囲の制約")]
        public Condition_RangeArray[] condition_rangesLimit;                      //発動判定 対象
        [Header("判定パラメータ")]
        public Condition_RunCorrection_CheckParameterArray[] condition_checkPrameters;  //発動判定 判定パラメータ
        [Header("判定述語")]
        public Condition_RunCorrection_PredicateArray[] condition_predicates;     //発動判定 判定の仕方
        [Header("補正発動　特殊条件")]
        public SpecialConditionCorrectionArray[] conditionSpecial_corrections;
        [Header("追加効果発動　特殊条件")]
        public SpecialConditionAdditiveActionArray[] conditionSpecial_additiveActions;
        [Header("補正　判定value")]
        public Correction_ConditionValueArray[] condition_valueA;                       //発動判定 発動のための判定value
        public Correction_ConditionValueArray[] condition_valueB;

        //追加効果グループ//////////////////////////////////////////////////////////
        [Header("追加効果 条件")]
        public AdditiveAction_Condition[] additiveAction_conditions;
        [Header("追加効果 カテゴリー")]
        public AdditiveAction_Category[] additiveAction_categorys;
        [Header("追加効果 対象範囲")]
        public AdditiveAction_Range[] additiveAction_ranges;
        [Header("追加効果 使用パラメータ")]
        public UseParameter[] additiveAction_SkillSources;
        [Header("追加効果 value")]
        public float[] additiveAction_valueA, additiveAction_valueB;

        [Header("確率")]
        public float probability_leaderSkillA;
        public float probability_leaderSkillB;
        public float probability_correctionA;
        public float probability_correctionB;
        public float probability_additiveActionA;
        public float probability_additiveActionB;
        public float[] probability_corrections;
        public float[] probability_additiveActions;

        [Header("共闘　効果範囲")]
        public MultiRange multiRange;                     //共闘時の効果範囲

        /////////////////////////////////////////////////////////////////////////////

        [Header("補正value補正 算術演算子")]
        public CorrectionValueCorrectionArithmeticOperatorArray[] correctionValueCorrection_ArithmeticOperators; //補正valueの補正
        [Header("補正value補正 使用パラメータ")]
        public CorrectionValueCorrectionUseParameterArray[] correctionValueCorrection_UseParameters;
        [Header("定数による補正value補正 演算子")]
        public CorrectionValueCorrectionArithmeticOperatorArray[] correctionValue_ConstantCorrection_ArithmeticOperators;
        [Header("定数による補正value補正 value")]
        public CorrectionValueCorrectionConstantValueArray[] correctionValueCorrection_ConstantValues;
        [Header("補正後補正 演算子")]
        public PostCorrectionArithmeticOperatorArray[] postCorrection_ArithmeticOperators;   //後方補正の演算子
        [Header("補正後補正 使用パラメータ")]
        public PostCorrectionUseParameterArray[] postCorrection_UseParams;

        /// <summary>
        /// Chooses additiveAction_valueB when the flag is true and additiveAction_valueA otherwise,
        /// then indexes it; an index outside that array throws IndexOutOfRangeException, and a null
        /// array throws NullReferenceException.
        /// </summary>
        public float GetValue_AdditiveAction(int index_additiveAction,bool isEqual_LeaderFriend)
        {
            return this.GetValue_AdditiveActionArray(isEqual_LeaderFriend)[index_additiveAction];
        }

        /// <summary>
        /// This and the other plain getters return the stored array itself, not a copy, so writing
        /// into the result changes this Param for every other reader.
        /// </summary>
        public AdditiveAction_Condition[] GetAdditiveActionConditionArray()
        {
            return additiveAction_conditions;
        }

        public AdditiveAction_Category[] GetAdditiveActionCategoryArray()
        {
            return additiveAction_categorys;
        }

        public UseParameter[] GetAdditiveActionSkillSourceArray()
        {
            return additiveAction_SkillSources;
        }

        public AdditiveAction_Range[] GetAdditiveActionRangeArray()
        {
            return additiveAction_ranges;
        }
        public float[] GetValue_AdditiveActionArray(bool isEqualLeaderFriend)
        {
            if (isEqualLeaderFriend)
            {
                return additiveAction_valueB;
            }
            else
            {
                return additiveAction_valueA;
            }
        }

        public float GetProbabilityCorrection(bool isEqual_LeaderFriend)
        {
            if (isEqual_LeaderFriend)
            {
                return probability_correctionB;
            }
            else
            {
                return probability_correctionA;
            }
        }

        public float GetProbabilityAdditiveAction(bool isEqual_LeaderFriend)
        {
            if (isEqual_LeaderFriend)
            {
                return probability_additiveActionB;
            }
            else
            {
                return probability_additiveActionA;
            }
        }

        public float GetProbabilityLeaderSkill(bool isEqual_LeaderFriend)
        {
            if (isEqual_LeaderFriend)
            {
                return probability_leaderSkillB;
            }
            else
            {
                return probability_leaderSkillA;
            }
        }

        /// <summary>
        /// The flag is not read here: the single probability_corrections array is returned either
        /// way, and GetProbabilityAdditiveActionArray below does the same with
        /// probability_additiveActions.
        /// </summary>
        public float[] GetProbabilityCorrectionArray(bool isEqual_LeaderFriend)
        {
            return probability_corrections;
        }

        public float[] GetProbabilityAdditiveActionArray(bool isEqual_LeaderFriend)
        {
            return probability_additiveActions;
        }

        public CorrectionValueCalcType[] GetCorrectionValueCalcTypeArray()
        {
            return correctionValueCalcTypes;
        }

        public Element[] GetElementArray()
        {
            return elements;
        }

        public Type[] GetTypeArray()
        {
            return types;
        }

        public Tribe[] GetTribeArray()
        {
            return tribes;
        }

        public float[] GetCorrectionValueArray(bool isEqual_Leader_Friend)
        {
            if (isEqual_Leader_Friend)
            {
                return correction_valueB;
            }
            else
            {
                return correction_valueA;
            }
        }

        public CorrectionParam[] GetCorrectionParamArray()
        {
            return correctionParams;
        }

        public Range[] GetCorrectionRangeArray()
        {
            return correctionRanges;
        }

        public RangeLimit[] GetCorrectionRangeLimitArray()
        {
            return correctionRangesLimit;
        }

        /// <summary>
        /// Builds a new 6×3 array from the eighteen fields on every call; row r holds
        /// groupLogic(r+1) as ElementType, TypeTribe, TribeElement, so [1][2] is
        /// groupLogic2_TribeElement, and since the enum values are copied in, edits to the result
        /// leave the fields unchanged.
        /// </summary>
        public GroupLogic[][] GetGroupLogicArray()
        {
            return new GroupLogic[][] {
                        new GroupLogic[]{groupLogic1_ElementType,groupLogic1_TypeTribe,groupLogic1_TribeElement},
                        new GroupLogic[]{groupLogic2_ElementType,groupLogic2_TypeTribe,groupLogic2_TribeElement},
                        new GroupLogic[]{groupLogic3_ElementType,groupLogic3_TypeTribe,groupLogic3_TribeElement},
                        new GroupLogic[]{groupLogic4_ElementType,groupLogic4_TypeTribe,groupLogic4_TribeElement},
                        new GroupLogic[]{groupLogic5_ElementType,groupLogic5_TypeTribe,groupLogic5_TribeElement},
                        new GroupLogic[]{groupLogic6_ElementType,groupLogic6_TypeTribe,groupLogic6_TribeElement}};
        }

        /// <summary>
        /// Builds the whole 6×3 array and then takes one row, so index_correction must be 0 to 5;
        /// any other value throws IndexOutOfRangeException.
        /// </summary>
        public GroupLogic[] GetGroupLogicArray(int index_correction)
        {
            return this.GetGroupLogicArray()[index_correction];
        }

        public GroupID[] GetElementGroupIDArray()
        {
            return element_groupIDs;
        }

        public GroupID[] GetTypeGroupIDArray()
        {
            return type_groupIDs;
        }

        public GroupID[] GetTribeGroupIDArray()
        {
            return tribe_groupIDs;
        }

        public Condition_RunCorrection_CategoryArray[] GetConditionCategoryArray()
        {
            return condition_categorys;
        }

        public Condition_RangeArray[] GetConditionRangeArray()
        {
            return condition_ranges;
        }

        public Condition_RunCorrection_CheckParameterArray[] GetConditionCheckParameterArray()
        {
            return condition_checkPrameters;
        }

        public Condition_RunCorrection_PredicateArray[] GetConditionPredicateArray()
        {
            return condition_predicates;
        }

        public Correction_ConditionValueArray[] GetConditionValueArray_A()
        {
            return condition_valueA;
        }
        public Correction_ConditionValueArray[] GetConditionValueArray_B()
        {
            return condition_valueB;
        }

        public CorrectionValueCorrectionUseParameterArray[] GetCorrectionValueCorrectionUseParameterArray()
        {
            return correctionValueCorrection_UseParameters;
        }

        public CorrectionValueCorrectionArithmeticOperatorArray[] GetCorrectionValueCorrectionArithmeticOperatorArray()
        {
            return correctionValueCorrection_ArithmeticOperators;
        }

        public CorrectionValueCorrectionArithmeticOperatorArray[] GetCorrectionValueConstantCorrectionArithmeticOperatorArray()
        {
            return correctionValue_ConstantCorrection_ArithmeticOperators;
        }

        public CorrectionValueCorrectionConstantValueArray[] GetCorrectionValueCorrectionConstantValueArray()
        {
            return correctionValueCorrection_ConstantValues;
        }

        public PostCorrectionUseParameterArray[] GetPostCorrectionUseParameterArray()
        {
            return postCorrection_UseParams;
        }

        public PostCorrectionArithmeticOperatorArray[] GetPostCorrectionArithmeticOperatorArray()
        {
            return postCorrection_ArithmeticOperators;
        }

        public SpecialConditionCorrectionArray[] GetConditionSpecialCorrectionArray()
        {
            return this.conditionSpecial_corrections;
        }

        public SpecialConditionAdditiveActionArray[] GetConditionSpecialAdditiveActionArray()
        {
            return this.conditionSpecial_additiveActions;
        }

        /// <summary>
        /// Allocates a T2 array of the same length and lets Array.CopyTo convert each element; if
        /// T1 values cannot be stored as T2, CopyTo throws, and a null source throws
        /// NullReferenceException at array.Length.
        /// </summary>
        T2[] CastArray<T1, T2>(T1[] array)
        {
            T2[] retArray = new T2[array.Length];
            array.CopyTo(retArray, 0);
            return retArray;
        }

        /// <summary>
        /// Returns a converted copy, so unlike GetElementArray(), writes to the result do not reach
        /// the elements field; the Type and Tribe versions below behave the same way.
        /// </summary>
        public T[] GetElementArray<T>()
        {
            return this.CastArray<Element,T>(this.GetElementArray());
        }
        public T[] GetTypeArray<T>()
        {
            return this.CastArray<Type, T>(this.GetTypeArray());
        }
        public T[] GetTribeArray<T>()
        {
            return this.CastArray<Tribe, T>(this.GetTribeArray());
        }
    }//end class Param
    
}
