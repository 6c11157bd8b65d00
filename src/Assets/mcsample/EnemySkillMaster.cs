/*
 * Holds enemy skill definitions as one serialized list of Param rows, plus the enums those rows
 * use for damage sources, effect kinds, counters and elements. Each Param keeps its three
 * calculation inputs as separate start and remain fields, which two helpers pack into arrays, and
 * its per-effect settings as arrays headed by types_action. GetBuffTarget scans types_action and
 * reports, as combined bit flags, whether the skill acts on the enemy side, on the player, or on
 * both.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵スキルのマスタ.
/// </summary>
public class EnemySkillMaster : ScriptableObject
{
	public const int NUM_ACTION = 2;

	/// <summary>
	/// Flat list of skill rows, not split into sheets; this class offers no lookup by skill_id.
	/// </summary>
	public List<Param> param = new List<Param>();

	public enum PowerTarget
	{
		None = 0,
		Attack,						// 攻撃
		SkillPower,					// スキル力
		AttackAndSkillPower,		// 攻撃 & スキル力
		PlayerDamage,				// プレイヤー受けたダメージ
		EnemyDamage,				// 敵が受けたダメージ
		Defense,					// 防御
		Turn,						// Turn
	}

	public enum Element								// 属性
	{
		None = 0,									// 属性なし
		Fire,										// 赤
		Water,										// 青
		Wind,										// 緑
		Light,										// 黄
		Dark,										// 紫
		Max,
	}
	public enum Type
	{
		None	,
		Attack	,
		Recovery,
		Support	,
		Deck	,
		FieldCard,
		Buff	,
		DeBuff	,
		PowerUP	,
		PowerDown,
	};
	
	public enum AttackCalcType
	{
		None		,
		Normal		,
		Exception	,
		Max			,
	}

	public enum AttackSource
	{
		None				,
		Atk_Self			,
		Def_Self			,
		SkillPower_Self		,
		MaxHP_Self			,
		NowHP_Self			,
		Atk_Target			,
		SkillPower_Target	,
		MaxHP_Target		,
		NowHP_Target		,
		Fixing				,
		PlayerDamage		,
		MAX					,
	}
	
	public enum CountDownTiming
	{
		UseSkill = 0,
		Attack	,
	}
	
	public enum UseParameter
	{
		None		,
		Attack		,
		SkillPower	,
		Defense		,
	}
	
	/// <summary>
	/// Members run 0 to 18 in order, then the player entries jump to 100 and 101 with MAX at 102,
	/// so integers 19 to 99 name no member; GetBuffTarget maps every named member other than NONE
	/// and MAX to one side.
	/// </summary>
	public enum SkillActionType
	{
		NONE					,
		SELF_CORRECT_ATTACK		,		// 自身の攻撃を変動
		SELF_CORRECT_DEFENSE	,		// 自身の防御を変動
		SELF_CORRECT_SKILLPOWER	,		// 自身のスキル力を変動
		SELF_CORRECT_ATK_DEF_SP	,		// 自身の攻防スキル補正
		CHANGE_ACTIVESKILLCHARGE ,		// 任意アクティブスキルのチャージ変更
		SELF_CORRECT_DAMAGE_SELF ,		// 自身への被ダメージ補正（自身の防御が変更）
		SELF_CORRECT_DAMAGE_TARGET, 	// 自身への被ダメージ補正（プレイヤーの攻・ス変更)
		SELF_NO_ACTION,					// 攻撃が失敗する
		NO_EFFECT_ACTIVESKILL,			// 敵の保持スキルが使用できない
		NO_EFFECT_STANDBYSKILL,			// 敵のスタンバイスキルが使用できない
		UNSET_BADSTATUSAILEMENT,		// 怯み/凍結無効
		NO_DEAD,						// 死なない
		MINHP_1,						// 撃破されずHP1になる
		LOWDAMAGE_ZERO,					// 設定値より低いダメージを0にする
		OVERDAMAGE_RECOVERY,			// 設定値より高いダメージを受けた場合　全回復させる
		ENEMY_CORRECT_ATTACK,			// 指定した複数敵の攻撃補正
		ENEMY_CORRECT_SKILLPOWER,		// 指定した複数敵のスキル力補正
		ENEMY_CORRECT_DEFENSE,			// 指定した複数敵の防御補正
		UNIT_CORRECT_ATTACK = 100,		// プレイヤー風妖精の攻撃を変動
		UNIT_CORRECT_SKILLPOWER,		// プレイヤー風妖精のスキル力を変動
		MAX,
	}

	/// <summary>
	/// Same names and values as AttackSource from None to Fixing (0 to 10) but without
	/// PlayerDamage, so MAX is 11 here and 12 there; an int cast between the two only lines up
	/// below 11.
	/// </summary>
	public enum CounterAttackSource
	{
		None				,
		Atk_Self			,
		Def_Self			,
		SkillPower_Self		,
		MaxHP_Self			,
		NowHP_Self			,
		Atk_Target			,
		SkillPower_Target	,
		MaxHP_Target		,
		NowHP_Target		,
		Fixing				,
		MAX					,
	}
	
	public enum ConditionCounterCategoryAttack
	{
		None		= 0,
		Attack		,
		NormalAttack,
		ActiveSkill	,
		StandbySkill,
		MAX			,
	}

	public enum ConditionCounterElementAttack
	{
		NoCondition	= 0,
		Fire		,
		Water		,
		Wood		,
		Light		,
		Dark		,
		MAX			,
	}
	
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// Single-choice values; GetBuffTarget returns BuffTargetFlag instead, so its result is
		/// bit-tested against that enum, not compared with these.
		/// </summary>
		public enum BuffTarget
		{
			NONE	= 0,
			SELF	= 1,
			PLAYER	= 2,
		}

		// 自分/プレイヤーへのバフの判定に利用するフラグ.
		public enum BuffTargetFlag
		{
			/// <summary>
			/// Distinct bits so both can be OR'd into one result: SELF | PLAYER is 0x0006, and NONE
			/// (0) means no effect matched.
			/// </summary>
			NONE	= 0x0000,
			SELF	= 0x0002,	// 自分への処理が含まれている.
			PLAYER	= 0x0004,	// プレイヤーへの処理が含まれている.
		}

		public int					skill_id;					// スキルID.
		public string				name;						// 名前.
		public string				explanation;				// 説明文.
		
		public Type					type;						// スキルの種類.
		public PowerTarget			powerTarget;				// 威力参照する対象（ダメージ計算を使う場合のみ）.
		public Element				element;					// 属性（ダメージ計算を使う場合のみ）.
		
		public AttackCalcType		attackCalcType;				// 攻撃計算タイプ：マイナスをプラス扱いさせたい場合に使用.
		public AttackSource			attackSourceStart_toPlayer;			// 計算式参照先：スキル発動.　プレイヤーへの攻撃処理.
		public AttackSource			attackSourceStart_toEnemyGroup;		// 計算式参照先：スキル発動.　敵への攻撃処理.
		public AttackSource			attackSourceStart_toMySelf;			// 計算式参照先：スキル発動.　自身への処理.
		public AttackSource			attackSourceRemain_toPlayer;		// 計算式参照先：プレイヤーへの攻撃処理（Update）.
		public AttackSource			attackSourceRemain_toEnemyGroup;	// 計算式参照先：敵への攻撃処理.
		public AttackSource			attackSourceRemain_toMySelf;		// 計算式参照先：自身への処理（Update）.

		/// <summary>
		/// Both bounds default to 1 when a row leaves them unset.
		/// </summary>
		public int					cnt_atkRepeat_Min = 1;		// 設定範囲：攻撃回数.
		public int					cnt_atkRepeat_Max = 1;		// 設定範囲：攻撃回数.

		public int					turnPlayerStatusAilement;	// プレイヤー状態変化を与えるターンの継続時間.
		public bool					isPermanent;				// ターン継続を無視して常時、与え続ける.
		public int					cnt_atkRepeat;

		//----------------------------
        [Header("プレイヤー状態変化情報")]
		
		public PlayerStatusAilement.STATUS	type_playerStatusAilement;
		public UseParameter			useParameter_PlayerStatusAilement;
		public float				valueMul_PlayerStatusAilement;
		public float				valueAdd_PlayerStatusAilement;
		
		//----------------------------
        [Header("攻撃情報")]
		
		public float				value1_start;				// 計算対象数値1（初回のみ）：攻撃回数.
		public float				value2_start;				// 計算対象数値2（初回のみ）.
		public float				value3_start;				// 計算対象数値3（初回のみ）.
		public float				value1_remain;				// 計算対象数値1：攻撃回数.
		public float				value2_remain;				// 計算対象数値2.
		public float				value3_remain;				// 計算対象数値3.

		//----------------------------
        [Header("[スキル効果] 種類")]
		public SkillActionType[] 	types_action;				// スキルの効果の種類.
        /// <summary>
        /// This and the arrays below are separate serialized arrays; nothing in this class ties
        /// their lengths to types_action, and GetBuffTarget reads only types_action.
        /// </summary>
        [Header("[スキル効果] スキル効果のカウントダウン開始タイミング")]
		public CountDownTiming[]	countDownTiming;			// スキル効果のカウントダウン開始タイミング。
        [Header("[スキル効果] カウントダウン開始してから発動までのターン数")]
		public int[]				delayTurns_action;			// カウントダウン開始してから発動までのターン数.
        [Header("[スキル効果] 発動してから効果が切れるまでのターン数")]
		public int[]				continueTurns_action;		// 発動してから効果が切れるまでのターン数.
        [Header("[スキル効果] 属性")]
		public Element[]			elements_action;			// 属性（効果によって属性が変わる場合の為）.
        [Header("[スキル効果] value")]
		public float[]				values_action;				// 効果量参照値.

		//----------------------------
        [Header("SoundEffectMaster ID")]

		public int					seId_Start;					// 発動時のSE.
		public int					seId_Ballstic;				// 飛翔時SE.
		public int					seId_Hit;					// ヒット時SE.
		public int					seId_Recovery;				// 回復時SE.
		public int					seId_AttackBuff;			// 攻撃バフSE.
		
		//----------------------------
        [Header("EffectMaster ID")]

		public int					effectId_Start;				// 発射時のエフェクト.
		public int					effectId_Ballstic;			// 飛翔時エフェクト.
		public int					effectId_Hit;				// ヒット時エフェクト.
		public int					effectId_Recovery;			// 回復時エフェクト.
		public int					effectId_AttackBuff;		// 攻撃バフエフェクト.

		//----------------------------
        [Header("未使用フラグ")]
		public bool					isNotUsed	;				// 未使用フラグ

		//----------------------------
        [Header("カウンター情報")]
		public CounterAttackSource	counterAttackSource;		// カウンター情報.カウンターの場合の攻撃力参照先.
		public float				value_counter;				// カウンター情報.カウンターの場合の攻撃力参照値.
		public ConditionCounterCategoryAttack	condition_counter_category_attack;	// カウンター発動に必要な攻撃タイプ
		public ConditionCounterElementAttack	condition_counter_element_attack;	// カウンター発動に必要な属性

		//----------------------------
        [Header("スキル効果発動確率")]
		public float				probability_skill_action;

		/// <summary>
		/// Returns a new array on each call, index 0 to 2 holding value1 to value3; writing to it
		/// leaves the fields unchanged.
		/// </summary>
		public float[] GetValueArray_SkillStart() {
			return new float[]{ value1_start, value2_start, value3_start };
		}
		/// <summary>
		/// Same packing for the remain values, e.g. 2, 0.5, 0 gives {2, 0.5, 0}.
		/// </summary>
		public float[] GetValueArray_SkillUpdate() {
			return new float[]{ value1_remain, value2_remain, value3_remain };
		}
		
		// //////////////////////////
		// バフをかける対象を判定.
		// //////////////////////////
		public BuffTargetFlag GetBuffTarget()
		{
			// Starts at NONE and only gains bits through |=, so the result is the union over all
			// effects and order or duplicates in types_action do not change it.
			BuffTargetFlag resutlFlag = BuffTargetFlag.NONE;
			
			// スキルの効果分用意する.
			for(int i = 0; i < types_action.Length; ++i)
			{
				// types_action must be non-null or reading Length throws; an empty array skips the
				// loop and returns NONE. Example: {SELF_NO_ACTION, UNIT_CORRECT_SKILLPOWER} yields
				// SELF | PLAYER (0x0006).
				switch(types_action[i])
				{
				// 自分にかける.
				case SkillActionType.SELF_CORRECT_ATTACK		:
				case SkillActionType.SELF_CORRECT_DEFENSE		:
				case SkillActionType.SELF_CORRECT_SKILLPOWER	:
				case SkillActionType.SELF_CORRECT_ATK_DEF_SP	:
				case SkillActionType.CHANGE_ACTIVESKILLCHARGE	:
				case SkillActionType.SELF_CORRECT_DAMAGE_SELF	:
				case SkillActionType.SELF_CORRECT_DAMAGE_TARGET	:
				case SkillActionType.SELF_NO_ACTION				:
				case SkillActionType.NO_EFFECT_ACTIVESKILL		:
				case SkillActionType.NO_EFFECT_STANDBYSKILL		:
				case SkillActionType.UNSET_BADSTATUSAILEMENT	:
				case SkillActionType.NO_DEAD					:
				case SkillActionType.MINHP_1					:
				case SkillActionType.LOWDAMAGE_ZERO				:	// 設定値より低いダメージを0にする
				case SkillActionType.OVERDAMAGE_RECOVERY		:	// 設定値より高いダメージを受けた場合　全回復させる
				// The ENEMY_CORRECT entries also raise SELF; PLAYER is set only by the two
				// UNIT_CORRECT entries below.
				case SkillActionType.ENEMY_CORRECT_ATTACK		:
				case SkillActionType.ENEMY_CORRECT_SKILLPOWER	:
				case SkillActionType.ENEMY_CORRECT_DEFENSE		:
					resutlFlag |= BuffTargetFlag.SELF;
					break;
				
				// プレイヤーにかける.
				case SkillActionType.UNIT_CORRECT_ATTACK:
				case SkillActionType.UNIT_CORRECT_SKILLPOWER:
					resutlFlag |= BuffTargetFlag.PLAYER;
					break;
				
				// An empty effect slot is accepted silently and adds no bit.
				case SkillActionType.NONE:
					break;

				// Reached by MAX or any cast integer outside the named members, e.g. 50; it logs
				// the index and raw value, adds no flag, and the loop continues with the next
				// effect.
				default:
					UnityEngine.Debug.LogError(string.Format("存在しないtypes_action : (int)types_action[{0}]={1}", i, (int)types_action[i]));
					break;
				}
			}
			
			return resutlFlag;
		}
	}
}
