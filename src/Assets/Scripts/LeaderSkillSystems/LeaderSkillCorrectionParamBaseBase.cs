/*
 * Declares the correction interface that leader-skill parameter classes implement, plus the value
 * wrapper and enums they share. ParamValue pairs a stat value with the enemy skill that produced
 * it. Damage corrections use that skill to check its element and whether it was a normal attack.
 */
using UnityEngine;

public abstract class LeaderSkillCorrectionParamBaseBase
{
	public abstract int Correction_Int(ParamValue value, ParamType type);
	public abstract float Correction_Float(ParamValue value, ParamType type);

	/// <summary>
	/// These overloads apply a single correction slot; the two above apply every slot.
	/// </summary>
	public abstract int Correction_Int(ParamValue value, ParamType type, int index_correction);
	public abstract float Correction_Float(ParamValue value, ParamType type, int index_correction);

	public abstract void Reset();

	public class ParamValue
	{
		public float value;
		private EnemySkillMaster.Param esParam;

		public ParamValue(float value, EnemySkillMaster.Param esParam = null) {
			this.value = value;
			this.esParam = esParam;
		}

		/// <summary>
		/// Returns None when the value carries no enemy skill.
		/// </summary>
		public EnemySkillMaster.Element esElement {
			get {
				if (esParam == null) {
					return EnemySkillMaster.Element.None;
				}

				return esParam.element;
			}
		}

		/// <summary>
		/// True only when the skill id equals the integer value of one of the six ATTACK_NORMAL
		/// types. A value with no enemy skill counts as not normal.
		/// </summary>
		public bool IsNormalEnemyAttack() {
			if (esParam == null) {
				return false;
			}

			int skill_id = esParam.skill_id;

			bool result = false;
			result |= (skill_id == EnemySkillManager.SkillType.ATTACK_NORMAL.GetHashCode ());
			result |= (skill_id == EnemySkillManager.SkillType.ATTACK_NORMAL_FIRE.GetHashCode ());
			result |= (skill_id == EnemySkillManager.SkillType.ATTACK_NORMAL_WATER.GetHashCode ());
			result |= (skill_id == EnemySkillManager.SkillType.ATTACK_NORMAL_WOOD.GetHashCode ());
			result |= (skill_id == EnemySkillManager.SkillType.ATTACK_NORMAL_LIGHT.GetHashCode ());
			result |= (skill_id == EnemySkillManager.SkillType.ATTACK_NORMAL_DARK.GetHashCode ());

			return result;
		}

		public ParamValue Clone() {
			// Copies the number but shares the same esParam reference.
			return new ParamValue(value, esParam);
		}
	}
	
	// 補正が発生するパラメータ群
	public enum ParamType
	{
		HP = 0,	// 体力
		Attack,	// 攻撃を配置しているが、クイックダメージから付けているなら通常＆スキル
		Attack_Normal,		// 通常攻撃
		Attack_Skill,	// スキル攻撃
		Defense,	// 防御
		SkillPower,	// スキルパワー
		Critical,	// クリティカル
		Recovery,	// 回復
		
		DamageSelf,	// 被ダメージ
		DamageSelf_Normal,	// 被ダメージ
		DamageSelf_Skill,	// 被ダメージ
		DamageTarget,	// 与ダメージ

		Skill_CorrectionAttack,
		Skill_CorrectionDefense,
		Skill_CorrectionSkillPower,
		Skill_CorrectionCritical,
		Skill_CorrectionRecovery,
		Skill_CorrectionParalyze,
		Skill_CorrectionDamageSelf,
		Skill_CorrectionDamageTarget,
		Skill_CorrectionNormalDamageSelf,
		Skill_CorrectionNormalDamageTarget,
		Skill_CorrectionSkillDamageSelf,
		Skill_CorrectionSkillDamageTarget,

		Probability_Status_Bad_All,
		Probability_Status_Bad_Poison,
		Probability_Status_Bad_Paralyze,
		Probability_Status_Bad_Petrify,
		Probability_Status_Bad_Seal,
		Probability_Status_Bad_Dark,
		Probability_Status_Bad_Stun,

		//	エフェクトのスキル発動者が自身なら自己補正開始
		SkillEffect_SelfUse,

		/// <summary>
		/// Not a stat: it is the member count, used to size the per-type arrays.
		/// </summary>
		Max,					// 最大値

	}

	// 補正を行う
	public enum SkillUserType {
		UNIT, // ユニットがスキルを使用
		ENEMY, // 敵がスキルを使用
		PLAYER, // プレイヤー
	}
}
