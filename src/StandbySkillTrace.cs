/*
 * Turns a standby skill's master-data row, group ID or skill ID into a coarse category and a finer
 * effect tag that other code can branch on. The constructor takes a StandBySkillMaster.Param and
 * sets branch1 from its type through InitBranch1. It then fills four of the instance fields from
 * its groudID through the static GetBranch2 table. The other static methods answer the same
 * question without an instance: one switch keyed by group ID, and separate switches keyed by skill
 * ID for attack, extra attack effect, recovery and buff, each casting the integer to
 * StandBySkillManager.SkillIndex or SkillIndex_Momonga. An ID with no match falls back to the enum
 * member that means no special effect, usually after a log line.
 */
using UnityEngine;

public partial class StandbySkillTrace
{
	/// <summary>
	/// Coarse category written by InitBranch1. Six master-data types collapse into Buff, so Buff
	/// here also covers support, debuff, field card, deck and special skills.
	/// </summary>
	public enum Branch1
	{
		/// <summary>
		/// As the first member (value 0), Attack is also what branch1 holds on a fresh instance if
		/// InitBranch1 meets a type it does not handle.
		/// </summary>
		Attack,
		Recovery,
		Buff,
	}

	/// <summary>
	/// Special behaviour of an attack standby skill, where NONE means a plain attack. GetBranch2
	/// sets it from group IDs 29, 30 and 40, and GetBranch2_Attack_BySkillID sets it from three
	/// skill IDs.
	/// </summary>
	public enum Branch2_Attack
	{
		/// <summary>
		/// NONE is the first member, so default(Branch2_Attack) and an unassigned field both read
		/// as no special effect; moving it would change that default.
		/// </summary>
		NONE,
		/// <summary>
		/// Produced by group 29 and by skill SELF_SACRIFICE.
		/// </summary>
		ATTACK_THEN_SET_HP_TO_1, // セルフサクリファイス
		/// <summary>
		/// Produced by group 40 and by skill DESPERATE_ATTACK.
		/// </summary>
		ATTACK_THEN_DECREASE_HP_10_PRECENT, // 背水の陣
		/// <summary>
		/// Produced by group 30 and by skill RESUSCITATION.
		/// </summary>
		ATTACK_LESS_HP_THEN_HIGHER_ATTACK, // 再起
	}

	/// <summary>
	/// Additional effect stacked on an attack standby skill. It is kept apart from Branch2_Attack,
	/// so one skill can carry a value in each.
	/// </summary>
	public enum Branch2_Attack_ExtraEffect
	{
		NONE,
		/// <summary>
		/// Produced by group 45, by skills SUCKING_BLOOD and BLOODY_NIGHT, and by Momonga skill
		/// INDEX_2.
		/// </summary>
		RECOVERY_HP_ON_VALUE_DAMAGE

		// 攻撃スタンバイにつくエフェクト 他者にも作用
		// ぶんどる
		// 吸血
		// ブラッディーナイト
	}

	/// <summary>
	/// Finer tag for skills whose branch1 is Buff. The group table and the skill-ID table each
	/// produce only part of these members. Buff2_Remove_Dark, Buff18, Buff21, Buff22, Buff29 and
	/// Buff30 come only from GetBranch2_Buff, so a caller that classifies by group ID alone will
	/// not see them.
	/// </summary>
	public enum Branch2_Buff
	{
		/// <summary>
		/// Fallback for unknown or plain skills. As the first member it is also the default value
		/// of any Branch2_Buff field.
		/// </summary>
		Other,
		Buff1,
		Buff2_Remove_Dark,
		Buff3_Remove_Seal,
		Buff4_Remove_Paralyze_Stock,
		Buff5_Remove_Poison_Field,
		Buff6_Reduce_Poison_Field,
		Buff7_Remove_Poison_Stock,
		Buff8_Reduce_Poison_Stock,
		Buff9_Invincible, // 1ts 無敵
		Buff10_Open_Boost,
		Buff11_Mix_Joker,
		Buff12, // カードコントロール
		Buff13, // ナンバーリミット
		Buff14, // 同じカード
		Buff15, // ダメージ増幅
		Buff16, // 攻撃増幅

		// ダメージ減衰
		Buff17,
		/// <summary>
		/// Buff18 collects the elemental damage-cut skills of both tiers. Buff17 above it comes
		/// from group 42 and from NORMAL_ATTACKPOWER_CUT1 and 2.
		/// </summary>
		Buff18,

		// ダメージ増幅
		Buff19,

		// 被ダメージ減衰
		Buff20,
		/// <summary>
		/// Buff21 collects damage-cut skills keyed by unit class (strength, attack, recovery,
		/// skill, support) rather than by element, in both tiers.
		/// </summary>
		Buff21,

		// 被ダメージ増幅
		Buff22,

		Buff23_Change_Damage_Poison, // ダメージを毒に変換
		Buff24, // フィールド+1
		Buff25, // 攻撃力UP＆状態異常を付加
		Buff26_AttackCorrection, // 攻撃補正

		Buff27, // サイドマジック
		Buff28, // サイドアップ
		Buff29, // {属性}ATTACK_DOWN

		Buff30, // {属性}SKILLPOWER_DOWN

		/// <summary>
		/// Produced by group 39 and by every DEFENSE_DOWN skill ID listed in GetBranch2_Buff,
		/// elemental or class-based, tier 1 or 2.
		/// </summary>
		Group39_ChangeEnemyStatus, // 相手の攻撃を弱体化

		/// <summary>
		/// Group 52 sets this together with Branch2_Recovery.MOREUNIT_MORERECOVERY, so the same
		/// skill is seen both as a buff and as a recovery skill.
		/// </summary>
		Group52_Recovery_MoreUnit_MoreRecovery,

		Buff_29_And_30, // 必殺技を使うと相手の攻撃と必殺を弱体化 スキル強化時弱体化+10% 新運命の指輪 id_master=1001
	}

	/// <summary>
	/// Unlike the other second-level enums this one has no NONE member, so an unassigned
	/// Branch2_Buff_Momonga field reads as SKILL_ID_IS_3.
	/// </summary>
	public enum Branch2_Buff_Momonga
	{
		// 戦闘開始時に攻撃力増加
		SKILL_ID_IS_3, // 攻撃力増加 id_master=101

		// 戦闘開始時に防御力増加
		SKILL_ID_IS_4, // 防御力増加 id_master=102
	}

	/// <summary>
	/// OTHER marks a skill as not a recovery skill. IsRecoveryStandbySkill only tests against
	/// OTHER, so any member other than OTHER counts as recovery.
	/// </summary>
	public enum Branch2_Recovery
	{
		OTHER,
		/// <summary>
		/// Produced by group 15 and by skills ID57_RECOVERY and ID58_RECOVERY.
		/// </summary>
		RECOVERY, // skill_id 57
		/// <summary>
		/// Produced by group 52 and by skill RECOVERY_MOREUNIT_MORERECOVERY.
		/// </summary>
		MOREUNIT_MORERECOVERY, // skill_id 64
	}

	/// <summary>
	/// NONE is its only named value, so the field of this type holds NONE by default.
	/// </summary>
	public enum Branch2_Attack_Momonga
	{
		NONE,
	}

	public enum Branch2_Recovery_Momonga
	{
		NONE,
	}

	/// <summary>
	/// The System.NonSerialized attribute excludes these fields from serialization. Their values
	/// therefore come from the constructor, or stay at their enum defaults, rather than from stored
	/// data.
	/// </summary>
	[System.NonSerialized]
	public Branch1 branch1;

	/// <summary>
	/// Written by the constructor through GetBranch2 from param.groudID.
	/// </summary>
	[System.NonSerialized]
	public Branch2_Attack branch2_attack;

	/// <summary>
	/// Written by the constructor alongside branch2_attack. It can be non-NONE while branch2_attack
	/// is NONE, as for group 45.
	/// </summary>
	[System.NonSerialized]
	public Branch2_Attack_ExtraEffect branch2_attack_extra;

	/// <summary>
	/// Written by the constructor. It is not OTHER only for groups 15 and 52.
	/// </summary>
	[System.NonSerialized]
	public Branch2_Recovery branch2_recovery;

	/// <summary>
	/// Written by the constructor. It stays Other unless the group's case in GetBranch2 gives a
	/// buff tag.
	/// </summary>
	[System.NonSerialized]
	public Branch2_Buff branch2_buff;

	/// <summary>
	/// The constructor assigns none of the three Momonga fields, so they keep their enum defaults;
	/// for branch2_buff_momonga that default is SKILL_ID_IS_3.
	/// </summary>
	[System.NonSerialized]
	public Branch2_Attack_Momonga branch2_attack_momonga;

	[System.NonSerialized]
	public Branch2_Recovery_Momonga branch2_recovery_momonga;

	[System.NonSerialized]
	public Branch2_Buff_Momonga branch2_buff_momonga;

	/// <summary>
	/// Fills branch1 from param.type, then branch2_attack, branch2_recovery, branch2_buff and
	/// branch2_attack_extra from param.groudID. The two steps read different columns and nothing
	/// checks one against the other. For example, a row typed Attack that carries a buff group ID
	/// ends with branch1 Attack and a buff tag. param must not be null, because both steps read its
	/// members.
	/// </summary>
	public StandbySkillTrace(bool isMomonga, StandBySkillMaster.Param param)
	{
		InitBranch1(param);
		// The out arguments write straight into the instance fields. An unknown group ID logs an
		// error and leaves all four at their none values.
		GetBranch2(param.groudID, out branch2_attack, out branch2_recovery, out branch2_buff, out branch2_attack_extra);
	}

	/// <summary>
	/// Scans the rows of the first sheet in order and returns the first whose groudID matches. With
	/// duplicate group IDs the earliest row wins, and it returns null when nothing matches. It
	/// assumes the master data has at least one sheet.
	/// </summary>
	private StandBySkillMaster.Param FindSkill(int groupID)
	{
		// The master data is fetched on every call, and each lookup repeats the linear scan over
		// all rows.
		StandBySkillMaster data = DataLoader.GetMasterData<StandBySkillMaster>();
		for (int i = 0; i < data.sheets[0].list.Count; i++)
		{
			if (data.sheets[0].list[i].groudID == groupID)
			{
				return data.sheets[0].list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Maps the master-data type to Branch1. The constructor calls it, but it is also public, so a
	/// later call overwrites branch1 with the result for the new param.
	/// </summary>
	public void InitBranch1(StandBySkillMaster.Param param)
	{
		// Logs at warning level on every call, including calls that succeed.
		Debug.LogWarning("InitBranch1 param.type=" + param.type);
		switch (param.type)
		{
		case StandBySkillMaster.Type.Attack:
			branch1 = Branch1.Attack;
			break;
		case StandBySkillMaster.Type.Recovery:
			branch1 = Branch1.Recovery;
			break;

		// Support, Buff, DeBuff, FieldCard, Deck and Special all share one result. A type added to
		// this run of cases is treated as a buff, and a type left out reaches the default branch.
		case StandBySkillMaster.Type.Support:
			// fall through
		case StandBySkillMaster.Type.Buff:
			// fall through
		case StandBySkillMaster.Type.DeBuff:
			// fall through
		case StandBySkillMaster.Type.FieldCard:
			// fall through
		case StandBySkillMaster.Type.Deck:
			// fall through
		case StandBySkillMaster.Type.Special:
			// A row typed DeBuff or Deck ends with branch1 Buff, so code that must tell these
			// types apart has to read param.type instead.
			branch1 = Branch1.Buff;
			break;

		// For an unhandled type it only logs, and branch1 keeps its previous value; on a fresh
		// instance that value is Attack.
		default:
			Debug.Log("不正なtype : type = " + param.type.ToString());
			break;
		}
	}

	/// <summary>
	/// True only when the group table gives a recovery tag, which happens for groups 15 and 52.
	/// Every other group gives false, including unknown groups, which also log an error. Example:
	/// group 52 gives MOREUNIT_MORERECOVERY, which is not OTHER, so the result is true.
	/// </summary>
	public static bool IsRecoveryStandbySkill(int groupID)
	{
		return GetBranch2_Recovery_ByGroupID(groupID) != Branch2_Recovery.OTHER;
	}

	/// <summary>
	/// Runs the full group table and keeps only the recovery output; the other three outputs are
	/// thrown away.
	/// </summary>
	public static StandbySkillTrace.Branch2_Recovery GetBranch2_Recovery_ByGroupID(int groupID)
	{
		StandbySkillTrace.Branch2_Attack branch2_attack;
		StandbySkillTrace.Branch2_Buff branch2_buff;
		StandbySkillTrace.Branch2_Attack_ExtraEffect branch2_attackExtra;

		StandbySkillTrace.Branch2_Recovery branch2_recovery;
		GetBranch2(groupID, out branch2_attack, out branch2_recovery, out branch2_buff, out branch2_attackExtra);

		return branch2_recovery;
	}

	/// <summary>
	/// Lookup table keyed by group ID, covering IDs 0 through 52. Each out is first set to its none
	/// value, which meets C#'s definite-assignment rule for out parameters and gives unknown IDs a
	/// defined result. Each case then writes all four outputs, many of them back to those same none
	/// values, so every case shows its whole result. Several groups share one result; groups 12 and
	/// 13, for example, both give Buff20. A group ID outside the table logs an error and does not
	/// throw.
	/// </summary>
	public static void GetBranch2(int groupID, out StandbySkillTrace.Branch2_Attack branch2_attack, out StandbySkillTrace.Branch2_Recovery branch2_recovery, out StandbySkillTrace.Branch2_Buff branch2_buff, out StandbySkillTrace.Branch2_Attack_ExtraEffect branch2_attackExtra)
	{
		branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
		branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
		branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
		branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;

		switch (groupID)
		{
		// Group 0 is a listed entry with no effect in any category, so it does not reach the error
		// branch.
		case 0:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 1:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff1;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		// Groups 2 and 3 share Buff3_Remove_Seal, while group 1 gives Buff1.
		case 2: // fall through
		case 3:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff3_Remove_Seal;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		// Groups 4, 5, 11, 14, 23, 26, 27, 31, 32, 35, 37, 38, 41, 43, 44, 46, 47, 48 and 50 all
		// produce only none values, like group 0. Because they are listed, they count as known and
		// skip the error log.
		case 4:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 5:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 6:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff4_Remove_Paralyze_Stock;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 7:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff5_Remove_Poison_Field;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 8:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff6_Reduce_Poison_Field;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 9:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff7_Remove_Poison_Stock;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 10:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff8_Reduce_Poison_Stock;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 11:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		// Groups 12 and 13 produce the same tag, Buff20.
		case 12:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff20;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 13:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff20;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 14:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		// Group 15 is one of the two groups that set a recovery tag; its buff tag stays Other.
		case 15:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.RECOVERY;
			break;
		case 16:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff26_AttackCorrection;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 17:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff10_Open_Boost;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 18:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff12;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 19:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff15;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 20:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff11_Mix_Joker;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 21:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff13;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 22:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff14;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 23:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 24:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff9_Invincible;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 25:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff24;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 26: // fall through
		case 27:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 28:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff23_Change_Damage_Poison;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		// Groups 29, 30 and 40 are the only groups that set branch2_attack, and each leaves the
		// buff tag at Other.
		case 29:
			branch2_attack = StandbySkillTrace.Branch2_Attack.ATTACK_THEN_SET_HP_TO_1;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 30:
			branch2_attack = StandbySkillTrace.Branch2_Attack.ATTACK_LESS_HP_THEN_HIGHER_ATTACK;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 31: // fall through
		case 32:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 33:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff16;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 34:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff25;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 35:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 36:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff19;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 37:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 38:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 39:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Group39_ChangeEnemyStatus;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 40:
			branch2_attack = StandbySkillTrace.Branch2_Attack.ATTACK_THEN_DECREASE_HP_10_PRECENT;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 41:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 42:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff17;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 43: // fall through
		case 44:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		// Group 45 sets only the extra attack effect and leaves branch2_attack at NONE, so a
		// caller must read both fields to see its effect.
		case 45:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.RECOVERY_HP_ON_VALUE_DAMAGE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 46:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 47: // fall through
		case 48:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 49:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff27;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 50:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Other;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		case 51:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Buff28;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		// Group 52 is the only group that writes two categories. It gets the Group52 buff tag, and
		// IsRecoveryStandbySkill also counts it as a recovery skill.
		case 52:
			branch2_attack = StandbySkillTrace.Branch2_Attack.NONE;
			branch2_attackExtra = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			branch2_buff = StandbySkillTrace.Branch2_Buff.Group52_Recovery_MoreUnit_MoreRecovery;
			branch2_recovery = StandbySkillTrace.Branch2_Recovery.MOREUNIT_MORERECOVERY;
			break;

		// Unknown group: logs an error, and all four outputs keep the none values set at the top.
		default:
			Debug.LogError("予期せぬgroupID : groupID = " + groupID);
			break;
		}
	}

	/// <summary>
	/// Returns NONE for every skill ID, after a log line saying the skill has no special effect.
	/// </summary>
	public static StandbySkillTrace.Branch2_Attack GetBranch2_Attack_BySkillID_Momonga(int standbySkillID)
	{ 
		StandBySkillManager.SkillIndex_Momonga skillIndex = (StandBySkillManager.SkillIndex_Momonga)standbySkillID;
		LHDebug.Log("攻撃スタンバイスキル　特殊効果なし : id_skill = " + standbySkillID);
		StandbySkillTrace.Branch2_Attack ret = StandbySkillTrace.Branch2_Attack.NONE;
		return ret;
	}

	/// <summary>
	/// The cast to SkillIndex accepts any integer without checking it, so an ID with no matching
	/// member reaches the default branch. Only SELF_SACRIFICE, DESPERATE_ATTACK and RESUSCITATION
	/// give a special attack, matching what groups 29, 40 and 30 give in the group table.
	/// </summary>
	public static StandbySkillTrace.Branch2_Attack GetBranch2_Attack_BySkillID(int standbySkillID)
	{
		StandbySkillTrace.Branch2_Attack ret;
		switch ((StandBySkillManager.SkillIndex)standbySkillID)
		{
		case StandBySkillManager.SkillIndex.SELF_SACRIFICE:
			ret = StandbySkillTrace.Branch2_Attack.ATTACK_THEN_SET_HP_TO_1;
			break;

		case StandBySkillManager.SkillIndex.DESPERATE_ATTACK:
			ret = StandbySkillTrace.Branch2_Attack.ATTACK_THEN_DECREASE_HP_10_PRECENT;
			break;
		case StandBySkillManager.SkillIndex.RESUSCITATION:
			ret = StandbySkillTrace.Branch2_Attack.ATTACK_LESS_HP_THEN_HIGHER_ATTACK;
			break;

		// Every other ID, non-attack skills included, logs a line and returns NONE.
		default:
			LHDebug.Log("攻撃スタンバイスキル　特殊効果なし : id_skill = " + standbySkillID);
			ret = StandbySkillTrace.Branch2_Attack.NONE;
			break;
		}

		return ret;
	}

	/// <summary>
	/// Momonga version of the extra-effect lookup, keyed by SkillIndex_Momonga. Only INDEX_2 gives
	/// the HP-recovery extra effect; every other ID logs and returns NONE.
	/// </summary>
	public static StandbySkillTrace.Branch2_Attack_ExtraEffect GetBranch2_AttackExtra_BySkillID_Momonga(int id_skill)
	{
		StandbySkillTrace.Branch2_Attack_ExtraEffect ret;

		StandBySkillManager.SkillIndex_Momonga skillIndex = (StandBySkillManager.SkillIndex_Momonga)id_skill;
		switch (skillIndex)
		{
		case StandBySkillManager.SkillIndex_Momonga.INDEX_2:
			ret = StandbySkillTrace.Branch2_Attack_ExtraEffect.RECOVERY_HP_ON_VALUE_DAMAGE;
			break;
		default:
			LHDebug.Log("攻撃スタンバイスキル　特殊効果なし : id_skill = " + id_skill);
			ret = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			break;
		}

		return ret;
	}

	/// <summary>
	/// Skill-ID version of the extra effect that group 45 gives. SUCKING_BLOOD and BLOODY_NIGHT
	/// share RECOVERY_HP_ON_VALUE_DAMAGE, and every other ID gives NONE.
	/// </summary>
	public static StandbySkillTrace.Branch2_Attack_ExtraEffect GetBranch2_AttackExtra_BySkillID(int standbySkillID)
	{
		StandbySkillTrace.Branch2_Attack_ExtraEffect ret;

		switch ((StandBySkillManager.SkillIndex)standbySkillID)
		{
		case StandBySkillManager.SkillIndex.ROBBERY:
			Debug.LogError("ぶんどる 未実装");
			ret = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			break;
		case StandBySkillManager.SkillIndex.SUCKING_BLOOD:
			// fall through
		case StandBySkillManager.SkillIndex.BLOODY_NIGHT:
			ret = StandbySkillTrace.Branch2_Attack_ExtraEffect.RECOVERY_HP_ON_VALUE_DAMAGE;
			break;
		// Logs once for each ID that does not match, so running this over a list of attack skills
		// logs for most of them.
		default:
			LHDebug.Log("攻撃スタンバイスキル　特殊効果なし : standbySkillID = " + standbySkillID);
			ret = StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE;
			break;
		}

		return ret;
	}

	/// <summary>
	/// Skill-ID version of GetBranch2's recovery output. ID57_RECOVERY and ID58_RECOVERY both give
	/// RECOVERY, and RECOVERY_MOREUNIT_MORERECOVERY gives MOREUNIT_MORERECOVERY. Unlike the other
	/// skill-ID lookups, an ID with no match returns OTHER without logging.
	/// </summary>
	public static StandbySkillTrace.Branch2_Recovery GetBranch2_Recovery_BySkillID(int standbySkillID)
	{
		StandbySkillTrace.Branch2_Recovery ret;

		switch ((StandBySkillManager.SkillIndex)standbySkillID)
		{
		case StandBySkillManager.SkillIndex.ID57_RECOVERY:
			// fall through
		case StandBySkillManager.SkillIndex.ID58_RECOVERY:
			ret = StandbySkillTrace.Branch2_Recovery.RECOVERY;
			break;

		case StandBySkillManager.SkillIndex.RECOVERY_MOREUNIT_MORERECOVERY:
			ret = StandbySkillTrace.Branch2_Recovery.MOREUNIT_MORERECOVERY;
			break;

		default:
			ret = StandbySkillTrace.Branch2_Recovery.OTHER;
			break;
		}

		return ret;
	}

	/// <summary>
	/// Skill-ID version of GetBranch2's buff output. Many IDs collapse into one tag: element (fire,
	/// water, forest, light, dark), unit class (strength, attack, recovery, skill, support) and
	/// tier 1 or 2 are not kept in the result. Each listed case assigns ret, and an ID with no
	/// match logs a warning.
	/// </summary>
	public static StandbySkillTrace.Branch2_Buff GetBranch2_Buff(int standbySkillID)
	{
		StandbySkillTrace.Branch2_Buff ret = StandbySkillTrace.Branch2_Buff.Other;

		switch ((StandBySkillManager.SkillIndex)standbySkillID)
		{
		// ナンバーリミット解除
		case StandBySkillManager.SkillIndex.NUMBERLIMIT_REMOVE:
			// NUMBERLIMIT_REMOVE gives Buff1, the same tag group 1 gives.
			ret = StandbySkillTrace.Branch2_Buff.Buff1;
			break;

		case StandBySkillManager.SkillIndex.BLACKCURTAIN_REMOVE:
			ret = StandbySkillTrace.Branch2_Buff.Buff2_Remove_Dark;
			break;
		case StandBySkillManager.SkillIndex.SEAL_REMOVE:
			ret = StandbySkillTrace.Branch2_Buff.Buff3_Remove_Seal;
			break;

		case StandBySkillManager.SkillIndex.PARALYZED_REMOVE:
			ret = StandbySkillTrace.Branch2_Buff.Buff4_Remove_Paralyze_Stock;
			break;

		case StandBySkillManager.SkillIndex.FIELD_POISON_REMOVE:
			ret = StandbySkillTrace.Branch2_Buff.Buff5_Remove_Poison_Field;
			break;
		case StandBySkillManager.SkillIndex.FIELD_POISON_HALF:
			ret = StandbySkillTrace.Branch2_Buff.Buff6_Reduce_Poison_Field;
			break;

		case StandBySkillManager.SkillIndex.DECK_POISON_REMOVE:
			ret = StandbySkillTrace.Branch2_Buff.Buff7_Remove_Poison_Stock;
			break;
		case StandBySkillManager.SkillIndex.DECK_POISON_HALF:
			ret = StandbySkillTrace.Branch2_Buff.Buff8_Reduce_Poison_Stock;
			break;

		// 無敵
		case StandBySkillManager.SkillIndex.INVINCIBLE:
			ret = StandbySkillTrace.Branch2_Buff.Buff9_Invincible;
			break;

		// ブーストカードオープン
		case StandBySkillManager.SkillIndex.BOOSTCARD_OPEN:
			ret = StandbySkillTrace.Branch2_Buff.Buff10_Open_Boost;
			break;

		// ジョーカーイン
		case StandBySkillManager.SkillIndex.IN_JOKER:
			ret = StandbySkillTrace.Branch2_Buff.Buff11_Mix_Joker;
			break;

		// カードコントロール
		case StandBySkillManager.SkillIndex.CARD_CONTROL:
			ret = StandbySkillTrace.Branch2_Buff.Buff12;
			break;

		// ナンバーリミット
		case StandBySkillManager.SkillIndex.NUMBER_LIMIT:
			ret = StandbySkillTrace.Branch2_Buff.Buff13;
			break;

		// 同じカード
		case StandBySkillManager.SkillIndex.SAMECARD:
			ret = StandbySkillTrace.Branch2_Buff.Buff14;
			break;

		// ダメージボーナスCARD
		case StandBySkillManager.SkillIndex.DAMAGE_BONUS_CARD:
			ret = StandbySkillTrace.Branch2_Buff.Buff15;
			break;

		// 攻撃力ボーナス
		case StandBySkillManager.SkillIndex.ATTACK_BUILD:
			ret = StandbySkillTrace.Branch2_Buff.Buff16;
			break;

		// 被ダメージ減衰
		case StandBySkillManager.SkillIndex.NORMAL_ATTACKPOWER_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.NORMAL_ATTACKPOWER_CUT2:
			// Both tiers of NORMAL_ATTACKPOWER_CUT give Buff17, the same tag group 42 gives.
			ret = StandbySkillTrace.Branch2_Buff.Buff17;
			break;

		// ダメージ減衰
		case StandBySkillManager.SkillIndex.FIRE_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_DAMAGE_CUT2:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_DAMAGE_CUT2:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_DAMAGE_CUT2:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_DAMAGE_CUT2:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_DAMAGE_CUT2:
			// Ten elemental damage-cut IDs (five elements times two tiers) collapse into Buff18,
			// which no group ID produces.
			ret = StandbySkillTrace.Branch2_Buff.Buff18;
			break;

		// ダメージ増幅
		case StandBySkillManager.SkillIndex.FIRE_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_DAMAGE_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_DAMAGE_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_DAMAGE_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_DAMAGE_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_DAMAGE_UP2:
			// The elemental damage-up IDs, again five elements times two tiers, give Buff19, the
			// same tag group 36 gives.
			ret = StandbySkillTrace.Branch2_Buff.Buff19;
			break;

		// 被ダメージ減衰
		case StandBySkillManager.SkillIndex.DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.DAMAGE_CUT2:
			// DAMAGE_CUT1 and DAMAGE_CUT2 give Buff20, the tag of groups 12 and 13.
			ret = StandbySkillTrace.Branch2_Buff.Buff20;
			break;

		// 被ダメージ減衰
		case StandBySkillManager.SkillIndex.STRENGTH_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_DAMAGE_CUT1:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_DAMAGE_CUT2:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_DAMAGE_CUT2:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_DAMAGE_CUT2:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_DAMAGE_CUT2:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_DAMAGE_CUT2:
			// Class-based damage-cut IDs in both tiers give Buff21, a tag kept apart from the
			// elemental Buff18.
			ret = StandbySkillTrace.Branch2_Buff.Buff21;
			break;

		// 被ダメージ増幅
		case StandBySkillManager.SkillIndex.STRENGTH_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_DAMAGE_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_DAMAGE_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_DAMAGE_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_DAMAGE_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_DAMAGE_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_DAMAGE_UP2:
			// Class-based damage-up IDs in both tiers give Buff22. No group ID produces Buff21 or
			// Buff22.
			ret = StandbySkillTrace.Branch2_Buff.Buff22;
			break;

		// ダメージを毒に変身
		case StandBySkillManager.SkillIndex.POISON_UP1:
			ret = StandbySkillTrace.Branch2_Buff.Buff23_Change_Damage_Poison;
			break;

		// LG1 フィールド+1
		case StandBySkillManager.SkillIndex.BEDRAGON_EXTENSION:
			ret = StandbySkillTrace.Branch2_Buff.Buff24;
			break;

		// CH2 攻撃力UP＆状態異常を付加
		case StandBySkillManager.SkillIndex.ATTACK_UP_ABNORMAL_UP:
			ret = StandbySkillTrace.Branch2_Buff.Buff25;
			break;

		// 攻撃補正
		case StandBySkillManager.SkillIndex.ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_ATK_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_ATTACK_BUILD1:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_ATK_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_MAGICALPOWER_UP1:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_MAGICALPOWER_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_MAGICALPOWER_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_MAGICALPOWER_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_MAGICALPOWER_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_MAGICALPOWER_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_MAGICALPOWER_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_MAGICALPOWER_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_MAGICALPOWER_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_MAGICALPOWER_UP2:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_MAGICALPOWER_UP2:
			// The largest bucket. Plain, elemental and class-based ATK_UP IDs, SKILL_ATTACK_BUILD1
			// and all the MAGICALPOWER_UP IDs give Buff26_AttackCorrection, the tag of group 16,
			// so attack and magical-power boosts are not told apart here.
			ret = StandbySkillTrace.Branch2_Buff.Buff26_AttackCorrection;
			break;

		// サイド魔力共有
		case StandBySkillManager.SkillIndex.SIDE_MAGIC_ONE:
			// fall through
		case StandBySkillManager.SkillIndex.SIDE_MAGIC_TWO:
			// Both side-magic IDs give Buff27, the tag of group 49.
			ret = StandbySkillTrace.Branch2_Buff.Buff27;
			break;

		// サイドアップ
		case StandBySkillManager.SkillIndex.SIDE_UP_POWER:
			// fall through
		case StandBySkillManager.SkillIndex.SIDE_UP_SKILLPOWER:
			// Both side-up IDs give Buff28, the tag of group 51.
			ret = StandbySkillTrace.Branch2_Buff.Buff28;
			break;

		// __●__ATTACK_DOWN
		case StandBySkillManager.SkillIndex.ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_ATTACK_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_ATTACK_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_ATTACK_DOWN2:
			// Every ATTACK_DOWN variant in this list, whether plain, elemental or class-based,
			// tier 1 or 2, gives Buff29.
			ret = StandbySkillTrace.Branch2_Buff.Buff29;
			break;

		// __●__SKILLPOWER_DOWN
		case StandBySkillManager.SkillIndex.SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_SKILLPOWER_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_SKILLPOWER_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_SKILLPOWER_DOWN2:
			// Every SKILLPOWER_DOWN variant in this list gives Buff30. No group ID produces Buff29
			// or Buff30.
			ret = StandbySkillTrace.Branch2_Buff.Buff30;
			break;

		// __●__DEFENSE_DOWN
		case StandBySkillManager.SkillIndex.DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.FIRE_DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.WATER_DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.FOREST_DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.LIGHT_DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.DARK_DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_DEFENSE_DOWN1:
			// fall through
		case StandBySkillManager.SkillIndex.STRENGTH_DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.ATTACK_DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.RECOVERY_DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.SKILL_DEFENSE_DOWN2:
			// fall through
		case StandBySkillManager.SkillIndex.SUPPORT_DEFENSE_DOWN2:
			// The DEFENSE_DOWN variants give Group39_ChangeEnemyStatus, the tag of group 39.
			ret = StandbySkillTrace.Branch2_Buff.Group39_ChangeEnemyStatus;
			break;

		// Gives the same buff tag as group 52. GetBranch2_Recovery_BySkillID gives this ID
		// MOREUNIT_MORERECOVERY as well.
		case StandBySkillManager.SkillIndex.RECOVERY_MOREUNIT_MORERECOVERY:
			ret = StandbySkillTrace.Branch2_Buff.Group52_Recovery_MoreUnit_MoreRecovery;
			break;

		// Any ID not listed logs a warning and yields Other. That includes attack skills and
		// recovery skills such as ID57_RECOVERY, since only the one recovery ID above is listed.
		default:
			Debug.LogWarning("SkillIndexに存在しないスキルです : スキルid = " + standbySkillID);
			ret = StandbySkillTrace.Branch2_Buff.Other;
			break;
		}

		return ret;
	}
}
