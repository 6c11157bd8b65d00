/*
 * Sorts an active skill into a two-level category: a top level of attack, recovery or extra, and a
 * second level inside each of those three. An instance is built from a SkillMaster.Param. Its
 * skillType picks branch1, and its groupID goes through GetBranch2, which writes all three
 * second-level fields in one call. Separate static lookups turn a skill ID, cast to
 * SkillManager.SkillType or SkillManager.SkillType_Momonga, into a single second-level value, and
 * two private helpers choose between the plain and Momonga lookups by a flag. Every lookup returns
 * an Other value for an ID it does not list instead of throwing; GetBranch2 also logs an error
 * when the group ID is outside 0 to 250.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds the category of one skill as plain public fields that are computed once, in the
/// constructor, so a different SkillMaster.Param needs a new instance.
/// </summary>
public class ActiveSkillTrace
{
	/// <summary>
	/// Top-level category. InitBranch1 only ever chooses Attack, Recovery or Extra, so None is seen
	/// only as the field's default value before the constructor runs.
	/// </summary>
	public enum Branch1
	{
		None,
		Attack,
		Recovery,
		Extra
	}

	/// <summary>
	/// Second-level attack category, with Other as the fallback. The number in each Group name is a
	/// GetBranch2 groupID: groupID 160 gives Group160_Attack_And_ChangeEnemyStatus.
	/// GetBranch2_Attack reaches the same member from skill type SKILL304, so the number is not a
	/// skill ID.
	/// </summary>
	public enum Branch2_Attack
	{
		/// <summary>
		/// Fallback for any group or skill ID that has no attack category; it is also the value
		/// written for most extra and recovery groups.
		/// </summary>
		Other,
		Group22_Normal,
		Group160_Attack_And_ChangeEnemyStatus,
		Group178_Attack_at_Beggining_of_NextTurn
	}

	/// <summary>
	/// Second-level recovery category, again with Other as the fallback.
	/// Group248_DynamicRecovery_UnitTribe is chosen by groupID 248, but by skill ID it comes from
	/// SKILL261, not from any SKILL248.
	/// </summary>
	public enum Branch2_Recovery
	{
		Other,
		Group112_Normal,
		Group246_DynamicRecovery_UnitElement,
		Group248_DynamicRecovery_UnitTribe
	}

	/// <summary>
	/// Second-level extra category. Other (ordinal 0) is the fallback for unlisted IDs, while None
	/// (ordinal 1) is returned on purpose for groupID 0, 167 or 247 and for SkillType.NONE.
	/// Ordinals do not follow the numbers in the names: Extra1 is ordinal 2, and there is no
	/// Extra54 member. Never convert between this enum and an integer by the number in a name.
	/// </summary>
	public enum Branch2_Extra
	{
		Other,
		/// <summary>
		/// Deliberate "no extra effect" result, as opposed to Other, which means the ID was not
		/// listed.
		/// </summary>
		None,
		Extra1_Remove_EnemySkillEffect_ReduceDamage,
		Extra2_Remove_FieldCard_OneRow,
		Extra3_Find_DummyFieldCard,
		Extra4_Remove_DummyFieldCard,
		Extra5_Remove_TrapCard,
		Extra6_Remove_RandomNumberFieldCard,
		Extra7_Sleep_Enemy,
		Extra8_Remove_EnemyBuff_AttackUP,
		Extra9_Remove_EnemyBuff_DefenseUP,
		Extra10_Remove_EnemyBuff,
		Extra11_Extend_Time,
		Extra12_Open_Stock,
		Extra13_Field_Serial,
		Extra14_Remove_BothSidesCard_When_Get_FieldCard,
		Extra15_Extend_Enemy_Turn,
		Extra16_Poison_Enemy_All,
		Extra17_Paralyze_Enemy_All,
		Extra18_DrawConnectNumber,
		Extra19_MixJoker,
		Extra20_UP_Attack,
		Extra21_UP_Attack,
		Extra22_UP_Attack,
		Extra23_UP_Attack,
		Extra24_UP_SkillPower,
		Extra25_UP_SkillPower,
		Extra26_UP_SkillPower,
		Extra27_DamageCut,
		Extra28_DamageCut,
		Extra29_NoDamage,
		Extra30_NoDamage_Fire,
		Extra31_NoDamage_Water,
		Extra32_NoDamage_Wood,
		Extra33_NoDamage_Light,
		Extra34_NoDamage_Dark,
		Extra35_UP_NumberBonus,
		Extra36_NoDefense_Fire,
		Extra37_NoDefense_Water,
		Extra38_NoDefense_Wood,
		Extra39_NoDefense_Light,
		Extra40_NoDefense_Dark,
		Extra41_Recovery_On_PhaseFirst,
		Extra42_Recovery_On_PhaseFirst,
		Extra43_Convert_EnemyDamage_To_PlayerRecovery,
		Extra44_Remove_Compatibility_ReduceDamageEffect,
		Extra45_Remove_WaterCompatibility_ReduceDamageEffect_AgainstFire,
		Extra46_Remove_WoodCompatibility_ReduceDamageEffect_AgainstWater,
		Extra47_Remove_FireCompatibility_ReduceDamageEffect_AgainstWood,
		Extra48_Increase_DarkCompatibility_AgainstLight,
		Extra49_Increase_LightCompatibility_AgainstDark,
		/// <summary>
		/// Reached from groupID 143 and from SkillType.SLEEP; LULLABY leads to Extra7_Sleep_Enemy
		/// instead.
		/// </summary>
		Extra50,
		Extra51_UP_Attack_And_UP_Critical_Only_FireUnit,
		Extra52_DOWN_DEFENSE_AND_ADD_TURN,
		Extra53_Invincible_And_UP_Recovery,
		/// <summary>
		/// Follows Extra53 directly in ordinal order because the enum has no Extra54 member. It is
		/// reached from groupID 244 and from TRINITY_ATTACK.
		/// </summary>
		Extra55_SelfCritical_And_BothSidesCritical,
		/// <summary>
		/// Extra56, Extra57 and Extra58 are produced by GetBranch2_Extra_Momonga, not by the plain
		/// lookups.
		/// </summary>
		Extra56_UP_AttackAll,
		Extra57_UP_AttackAll,
		Extra58_UP_SkillPowerAll,
		Extra59_DefenseDown,
		/// <summary>
		/// Reached from groupID 87, from the ten elemental DEFENSE_DOWN skill types and from
		/// Momonga INDEX_5.
		/// </summary>
		ChangeEnemyStatus,
		ChangeUnitStatus,
		DamageCut_And_Convert_EnemyDamage_To_PlayerRecovery,
		/// <summary>
		/// Reached from groupID 196 and from VALKYRIE_PROTECT.
		/// </summary>
		DamageCut_And_Convert_PlayerDamage_To_PlayerRecovery
	}

	/// <summary>
	/// Mirrors Branch1 member for member, so the two enums share ordinals 0 to 3.
	/// </summary>
	public enum Branch1_Momonga
	{
		None,
		Attack,
		Recovery,
		Extra
	}

	/// <summary>
	/// This enum and the other two Momonga second-level enums have only the member None, so a field
	/// of one of these types can hold nothing else unless an integer is cast into it.
	/// </summary>
	public enum Branch2_Attack_Momonga
	{
		None
	}

	public enum Branch2_Recovery_Momonga
	{
		None
	}

	public enum Branch2_Extra_Momonga
	{
		None
	}

	/// <summary>
	/// [NonSerialized] keeps these public fields out of serialization, so their values come from
	/// the constructor rather than from saved data.
	/// </summary>
	[NonSerialized]
	public ActiveSkillTrace.Branch1 branch1;

	/// <summary>
	/// Written by GetBranch2 on every construction, even when branch1 is not Attack.
	/// </summary>
	[NonSerialized]
	public ActiveSkillTrace.Branch2_Attack branch2_attack;

	/// <summary>
	/// Written by GetBranch2 on every construction; only groups 112, 246 and 248 give a value other
	/// than Other.
	/// </summary>
	[NonSerialized]
	public ActiveSkillTrace.Branch2_Recovery branch2_recovery;

	/// <summary>
	/// Filled through GetBranch2's branch2_buff parameter. It is the only second-level field that
	/// can be None as well as Other.
	/// </summary>
	[NonSerialized]
	public ActiveSkillTrace.Branch2_Extra branch2_extra;

	/// <summary>
	/// The constructor does not assign the Momonga-typed fields, so they keep their default value,
	/// None.
	/// </summary>
	[NonSerialized]
	public ActiveSkillTrace.Branch1_Momonga branch1_Momonga;

	[NonSerialized]
	public ActiveSkillTrace.Branch2_Attack_Momonga branch2_attack_Momonga;

	[NonSerialized]
	public ActiveSkillTrace.Branch2_Recovery_Momonga branch2_recovery_Momonga;

	[NonSerialized]
	public ActiveSkillTrace.Branch2_Extra_Momonga branch2_extra_Momonga;

	/// <summary>
	/// The two steps read different parts of param and do not depend on each other. param.skillType
	/// sets branch1 and param.groupID sets the three Branch2 fields. All three Branch2 fields are
	/// written whatever branch1 turns out to be.
	/// </summary>
	public ActiveSkillTrace(bool isMomonga, SkillMaster.Param param)
	{
		this.InitBranch1(isMomonga, param);
		// The fields are passed as out arguments, so GetBranch2 overwrites all three together. For
		// example, groupID 22 yields Group22_Normal, Other and Other.
		ActiveSkillTrace.GetBranch2(param.groupID, out this.branch2_attack, out this.branch2_recovery, out this.branch2_extra);
	}

	/// <summary>
	/// Maps the master data's skillType onto Branch1. Any value other than Attack and Recovery
	/// falls to Extra, so branch1 is never None after construction.
	/// </summary>
	private void InitBranch1(bool isMomonga, SkillMaster.Param param)
	{
		switch (param.skillType)
		{
		case SkillMaster.SkillType.Attack:
			this.branch1 = ActiveSkillTrace.Branch1.Attack;
			break;
		case SkillMaster.SkillType.Recovery:
			this.branch1 = ActiveSkillTrace.Branch1.Recovery;
			break;
		// The catch-all means every other skill type is treated as Extra, whatever that type is.
		default:
			this.branch1 = ActiveSkillTrace.Branch1.Extra;
			break;
		}
	}

	/// <summary>
	/// Looks up a master-data groupID and writes one value to each of the three out parameters;
	/// branch2_buff is the Branch2_Extra output. Valid groups run from 0 to 250. In most cases at
	/// most one output moves off its fallback: groups 22, 160 and 178 set an attack category,
	/// groups 112, 246 and 248 set a recovery category, and the rest can only set an extra
	/// category. Example: groupID 64 gives Other, Other and Extra29_NoDamage.
	/// </summary>
	public static void GetBranch2(int groupID, out ActiveSkillTrace.Branch2_Attack branch2_attack, out ActiveSkillTrace.Branch2_Recovery branch2_recovery, out ActiveSkillTrace.Branch2_Extra branch2_buff)
	{
		// The defaults are written first so that cases ending in a bare break, and the default
		// case, still assign every out parameter as C# requires. Those cases leave Other in all
		// three.
		branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
		branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
		branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
		switch (groupID)
		{
		// Group 0 sets the extra output to None rather than Other, as groups 167 and 247 also do.
		case 0:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.None;
			break;
		// Groups 1 and 2 give the same result. Other sets of groups also share a result: 14 and 15
		// give Extra11, 11, 180 and 182 give Extra10, and 21 and 200 give Extra15.
		case 1:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra1_Remove_EnemySkillEffect_ReduceDamage;
			break;
		case 2:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra1_Remove_EnemySkillEffect_ReduceDamage;
			break;
		case 3:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra2_Remove_FieldCard_OneRow;
			break;
		case 4:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra3_Find_DummyFieldCard;
			break;
		case 5:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra4_Remove_DummyFieldCard;
			break;
		case 6:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra5_Remove_TrapCard;
			break;
		case 7:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra6_Remove_RandomNumberFieldCard;
			break;
		// A case that assigns Other to all three outputs gives the same result as the bare-break
		// ranges below; the two differ only in how they are written.
		case 8:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 9:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra7_Sleep_Enemy;
			break;
		case 10:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 11:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra10_Remove_EnemyBuff;
			break;
		case 12:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 13:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 14:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra11_Extend_Time;
			break;
		case 15:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra11_Extend_Time;
			break;
		case 16:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra12_Open_Stock;
			break;
		case 17:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra14_Remove_BothSidesCard_When_Get_FieldCard;
			break;
		case 18:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 19:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 20:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 21:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra15_Extend_Enemy_Turn;
			break;
		// Group 22 is the first group whose result is in the attack branch; its recovery and extra
		// outputs stay Other.
		case 22:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Group22_Normal;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		// Groups 23 to 41 reach a bare break and keep the defaults. For example, groupID 30 gives
		// Other for all three outputs.
		case 23:
		case 24:
		case 25:
		case 26:
		case 27:
		case 28:
		case 29:
		case 30:
		case 31:
		case 32:
		case 33:
		case 34:
		case 35:
		case 36:
		case 37:
		case 38:
		case 39:
		case 40:
		case 41:
			break;
		// Groups 42 and 43 share one case body and both give Extra16_Poison_Enemy_All.
		case 42:
		case 43:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra16_Poison_Enemy_All;
			break;
		case 44:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra51_UP_Attack_And_UP_Critical_Only_FireUnit;
			break;
		case 45:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra23_UP_Attack;
			break;
		case 46:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra20_UP_Attack;
			break;
		case 47:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra22_UP_Attack;
			break;
		// Group 48 keeps the Other defaults, unlike its neighbours 45 to 47, which give attack-up
		// extras.
		case 48:
			break;
		case 49:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 50:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 51:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 52:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 53:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 54:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 55:
		case 56:
		case 57:
		case 58:
		case 59:
		case 60:
		case 61:
		case 62:
		case 63:
			break;
		case 64:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra29_NoDamage;
			break;
		case 65:
		case 66:
		case 67:
		case 68:
		case 69:
			break;
		case 70:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra28_DamageCut;
			break;
		case 71:
		case 72:
		case 73:
		case 74:
		case 75:
		case 76:
		case 77:
		case 78:
		case 79:
		case 80:
		case 81:
		case 82:
		case 83:
		case 84:
		case 85:
		case 86:
			break;
		case 87:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.ChangeEnemyStatus;
			break;
		case 88:
		case 89:
		case 90:
		case 91:
		case 92:
		case 93:
		case 94:
		case 95:
		case 96:
		case 97:
		case 98:
		case 99:
		case 100:
		case 101:
		case 102:
		case 103:
		case 104:
		case 105:
		case 106:
		case 107:
		case 108:
		case 109:
		case 110:
		case 111:
			break;
		// Group 112 is one of only three recovery groups; the other two are 246 and 248.
		case 112:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Group112_Normal;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 113:
		case 114:
		case 115:
		case 116:
			break;
		case 117:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra35_UP_NumberBonus;
			break;
		case 118:
		case 119:
		case 120:
		case 121:
		case 122:
		case 123:
		case 124:
		case 125:
		case 126:
		case 127:
		case 128:
		case 129:
		case 130:
		case 131:
		case 132:
		case 133:
		case 134:
		case 135:
		case 136:
		case 137:
		case 138:
		case 139:
		case 140:
		case 141:
			break;
		case 142:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 143:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra50;
			break;
		case 144:
		case 145:
		case 146:
		case 147:
		case 148:
		case 149:
		case 150:
			break;
		case 151:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 152:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 153:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 154:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 155:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 156:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 157:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 158:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 159:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		// Group 160 sets only the attack output. The extra output stays Other, so the
		// ChangeEnemyStatus member is not chosen here.
		case 160:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Group160_Attack_And_ChangeEnemyStatus;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 161:
		case 162:
		case 163:
		case 164:
		case 165:
			break;
		case 166:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra42_Recovery_On_PhaseFirst;
			break;
		case 167:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.None;
			break;
		case 168:
		case 169:
		case 170:
		case 171:
		case 172:
		case 173:
		case 174:
		case 175:
		case 176:
		case 177:
			break;
		// Group 178 is the last group that sets an attack category.
		case 178:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Group178_Attack_at_Beggining_of_NextTurn;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 179:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra8_Remove_EnemyBuff_AttackUP;
			break;
		case 180:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra10_Remove_EnemyBuff;
			break;
		case 181:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra9_Remove_EnemyBuff_DefenseUP;
			break;
		case 182:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra10_Remove_EnemyBuff;
			break;
		case 183:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 184:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 185:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra52_DOWN_DEFENSE_AND_ADD_TURN;
			break;
		case 186:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra17_Paralyze_Enemy_All;
			break;
		case 187:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 188:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 189:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra53_Invincible_And_UP_Recovery;
			break;
		case 190:
			break;
		case 191:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra43_Convert_EnemyDamage_To_PlayerRecovery;
			break;
		case 192:
		case 193:
		case 194:
			break;
		case 195:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra27_DamageCut;
			break;
		case 196:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.DamageCut_And_Convert_PlayerDamage_To_PlayerRecovery;
			break;
		case 197:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 198:
		case 199:
			break;
		case 200:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra15_Extend_Enemy_Turn;
			break;
		case 201:
			break;
		case 202:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra18_DrawConnectNumber;
			break;
		case 203:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra19_MixJoker;
			break;
		case 204:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra48_Increase_DarkCompatibility_AgainstLight;
			break;
		case 205:
		case 206:
		case 207:
		case 208:
		case 209:
			break;
		case 210:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 211:
		case 212:
		case 213:
		case 214:
		case 215:
		case 216:
		case 217:
		case 218:
		case 219:
		case 220:
		case 221:
		case 222:
		case 223:
		case 224:
		case 225:
		case 226:
		case 227:
		case 228:
		case 229:
		case 230:
		case 231:
		case 232:
		case 233:
		case 234:
		case 235:
		case 236:
		case 237:
		case 238:
		case 239:
		case 240:
		case 241:
			break;
		case 242:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 243:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 244:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Extra55_SelfCritical_And_BothSidesCritical;
			break;
		case 245:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 246:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Group246_DynamicRecovery_UnitElement;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 247:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Other;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.None;
			break;
		case 248:
			branch2_attack = ActiveSkillTrace.Branch2_Attack.Other;
			branch2_recovery = ActiveSkillTrace.Branch2_Recovery.Group248_DynamicRecovery_UnitTribe;
			branch2_buff = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		case 249:
		case 250:
			break;
		// Any groupID below 0 or above 250 ends here. Unity logs an error that includes the value,
		// and all three outputs stay Other. For example, groupID 251 or -1 gives Other, Other and
		// Other plus one console error.
		default:
			Debug.LogError("予期せぬgroupID : groupID = " + groupID);
			break;
		}
	}

	/// <summary>
	/// Keyed by a skill ID cast to SkillManager.SkillType, not by groupID. The cast accepts any
	/// int, and a value with no matching case returns Other. The twenty types SKILL22 through
	/// SKILL41 all give Group22_Normal, so SKILL30_Attack gives Group22_Normal even though groupID
	/// 30 gives Other in GetBranch2.
	/// </summary>
	public static ActiveSkillTrace.Branch2_Attack GetBranch2_Attack(int activeSkillID)
	{
		switch ((SkillManager.SkillType)activeSkillID)
		{
		case SkillManager.SkillType.SKILL22_Attack:
		case SkillManager.SkillType.SKILL23_Attack:
		case SkillManager.SkillType.SKILL24_Attack:
		case SkillManager.SkillType.SKILL25_Attack:
		case SkillManager.SkillType.SKILL26_Attack:
		case SkillManager.SkillType.SKILL27_Attack:
		case SkillManager.SkillType.SKILL28_Attack:
		case SkillManager.SkillType.SKILL29_Attack:
		case SkillManager.SkillType.SKILL30_Attack:
		case SkillManager.SkillType.SKILL31_Attack:
		case SkillManager.SkillType.SKILL32_Attack:
		case SkillManager.SkillType.SKILL33_Attack:
		case SkillManager.SkillType.SKILL34_Attack:
		case SkillManager.SkillType.SKILL35_Attack:
		case SkillManager.SkillType.SKILL36_Attack:
		case SkillManager.SkillType.SKILL37_Attack:
		case SkillManager.SkillType.SKILL38_Attack:
		case SkillManager.SkillType.SKILL39_Attack:
		case SkillManager.SkillType.SKILL40_Attack:
		case SkillManager.SkillType.SKILL41_Attack:
			return ActiveSkillTrace.Branch2_Attack.Group22_Normal;
		// SKILL304 gives the member named after group 160, so the number in a Branch2 name cannot
		// be used as a skill ID.
		case SkillManager.SkillType.SKILL304_AttackEnemy_ChangeEnemyStatus:
			return ActiveSkillTrace.Branch2_Attack.Group160_Attack_And_ChangeEnemyStatus;
		case SkillManager.SkillType.SKILL178_Attack_at_Beggining_of_NextTurn:
			return ActiveSkillTrace.Branch2_Attack.Group178_Attack_at_Beggining_of_NextTurn;
		}
		// Returned for every skill type not listed above, including integers that match no
		// SkillManager.SkillType member.
		return ActiveSkillTrace.Branch2_Attack.Other;
	}

	/// <summary>
	/// Same idea for the Momonga skill ID space: INDEX_1 and INDEX_8 both count as a normal attack,
	/// and every other value, defined or not, gives Other. The result is a plain Branch2_Attack,
	/// not a Branch2_Attack_Momonga.
	/// </summary>
	public static ActiveSkillTrace.Branch2_Attack GetBranch2_Attack_Momonga(int activeSkillID)
	{
		SkillManager.SkillType_Momonga skillType_Momonga = (SkillManager.SkillType_Momonga)activeSkillID;
		if (skillType_Momonga == SkillManager.SkillType_Momonga.INDEX_1)
		{
			return ActiveSkillTrace.Branch2_Attack.Group22_Normal;
		}
		if (skillType_Momonga == SkillManager.SkillType_Momonga.INDEX_8)
		{
			return ActiveSkillTrace.Branch2_Attack.Group22_Normal;
		}
		return ActiveSkillTrace.Branch2_Attack.Other;
	}

	/// <summary>
	/// In the Momonga ID space only INDEX_4 is a recovery. It returns the same Group112_Normal used
	/// by the plain static recovery skills.
	/// </summary>
	public static ActiveSkillTrace.Branch2_Recovery GetBranch2_Recovery_Momonga(int activeSkillID)
	{
		SkillManager.SkillType_Momonga skillType_Momonga = (SkillManager.SkillType_Momonga)activeSkillID;
		if (skillType_Momonga == SkillManager.SkillType_Momonga.INDEX_4)
		{
			return ActiveSkillTrace.Branch2_Recovery.Group112_Normal;
		}
		return ActiveSkillTrace.Branch2_Recovery.Other;
	}

	/// <summary>
	/// SKILL112, SKILL113, SKILL114 and SKILL234 all count as static recovery under
	/// Group112_Normal. SKILL261 gives the member named after group 248, which again shows that the
	/// name's number is a group ID, not a skill ID.
	/// </summary>
	public static ActiveSkillTrace.Branch2_Recovery GetBranch2_Recovery(int activeSkillID)
	{
		switch ((SkillManager.SkillType)activeSkillID)
		{
		case SkillManager.SkillType.SKILL112_StaticRecovery:
		case SkillManager.SkillType.SKILL113_StaticRecovery:
		case SkillManager.SkillType.SKILL114_StaticRecovery:
		case SkillManager.SkillType.SKILL234_StaticRecovery:
			return ActiveSkillTrace.Branch2_Recovery.Group112_Normal;
		case SkillManager.SkillType.SKILL246_DynamicRecovery_UnitElement:
			return ActiveSkillTrace.Branch2_Recovery.Group246_DynamicRecovery_UnitElement;
		case SkillManager.SkillType.SKILL261_DynamicRecovery_UnitTribe:
			return ActiveSkillTrace.Branch2_Recovery.Group248_DynamicRecovery_UnitTribe;
		default:
			return ActiveSkillTrace.Branch2_Recovery.Other;
		}
	}

	/// <summary>
	/// The largest skill-ID lookup, in which many skill types fold into each category. NONE gives
	/// None and anything unlisted gives Other, the same split between "no effect" and "not listed"
	/// that GetBranch2 makes. Extra56 to Extra59, ChangeUnitStatus and
	/// DamageCut_And_Convert_EnemyDamage_To_PlayerRecovery are not produced here.
	/// </summary>
	public static ActiveSkillTrace.Branch2_Extra GetBranch2_Extra(int activeSkillID)
	{
		SkillManager.SkillType skillType = (SkillManager.SkillType)activeSkillID;
		// Every case, including the default, assigns result, so the single return below always has
		// a value.
		ActiveSkillTrace.Branch2_Extra result;
		switch (skillType)
		{
		case SkillManager.SkillType.NONE:
			result = ActiveSkillTrace.Branch2_Extra.None;
			break;
		// Two skill types share Extra1, just as groups 1 and 2 both give Extra1 in GetBranch2.
		case SkillManager.SkillType.DISABLE_ENEMY_LESS_DAMAGE:
		case SkillManager.SkillType.DISABLE_ENEMY_DEC_DAMAGE:
			result = ActiveSkillTrace.Branch2_Extra.Extra1_Remove_EnemySkillEffect_ReduceDamage;
			break;
		case SkillManager.SkillType.REMOVE_FIELD_ONEROW:
			result = ActiveSkillTrace.Branch2_Extra.Extra2_Remove_FieldCard_OneRow;
			break;
		case SkillManager.SkillType.DISTINCT_DUMMY_CARD:
			result = ActiveSkillTrace.Branch2_Extra.Extra3_Find_DummyFieldCard;
			break;
		case SkillManager.SkillType.DELETE_DUMMY_CARD:
			result = ActiveSkillTrace.Branch2_Extra.Extra4_Remove_DummyFieldCard;
			break;
		case SkillManager.SkillType.DELETE_TRAP_CARD:
			result = ActiveSkillTrace.Branch2_Extra.Extra5_Remove_TrapCard;
			break;
		case SkillManager.SkillType.DELETE_FIELD_RANDOM_NUMBER:
			result = ActiveSkillTrace.Branch2_Extra.Extra6_Remove_RandomNumberFieldCard;
			break;
		case SkillManager.SkillType.LULLABY:
			result = ActiveSkillTrace.Branch2_Extra.Extra7_Sleep_Enemy;
			break;
		case SkillManager.SkillType.DRAGON_WAVE:
			result = ActiveSkillTrace.Branch2_Extra.Extra8_Remove_EnemyBuff_AttackUP;
			break;
		case SkillManager.SkillType.DEMON_WAVE:
			result = ActiveSkillTrace.Branch2_Extra.Extra9_Remove_EnemyBuff_DefenseUP;
			break;
		// Three skill types, including both WAVE variants, give the general
		// Extra10_Remove_EnemyBuff. DRAGON_WAVE and DEMON_WAVE above give the narrower Extra8 and
		// Extra9.
		case SkillManager.SkillType.UNSET_ALL_STATUS:
		case SkillManager.SkillType.TRUE_DRAGON_WAVE:
		case SkillManager.SkillType.DEVIL_KING_WAVE:
			result = ActiveSkillTrace.Branch2_Extra.Extra10_Remove_EnemyBuff;
			break;
		case SkillManager.SkillType.OPERATIONTIME_EXTENSION:
			result = ActiveSkillTrace.Branch2_Extra.Extra11_Extend_Time;
			break;
		case SkillManager.SkillType.STOCK_OPEN:
			result = ActiveSkillTrace.Branch2_Extra.Extra12_Open_Stock;
			break;
		case SkillManager.SkillType.FEVER_FIELD:
			result = ActiveSkillTrace.Branch2_Extra.Extra13_Field_Serial;
			break;
		case SkillManager.SkillType.FIELD_DRAW_REMOVE_BOTH_SIDES:
			result = ActiveSkillTrace.Branch2_Extra.Extra14_Remove_BothSidesCard_When_Get_FieldCard;
			break;
		// Three skill types share Extra15_Extend_Enemy_Turn; Momonga INDEX_9 gives the same member
		// in GetBranch2_Extra_Momonga.
		case SkillManager.SkillType.TURN_EXTENSION:
		case SkillManager.SkillType.UNICORN_PRAYING:
		case SkillManager.SkillType.UNICORN_MIRACLE:
			result = ActiveSkillTrace.Branch2_Extra.Extra15_Extend_Enemy_Turn;
			break;
		case SkillManager.SkillType.POISON_FOG1:
		case SkillManager.SkillType.POISON_FOG2:
			result = ActiveSkillTrace.Branch2_Extra.Extra16_Poison_Enemy_All;
			break;
		case SkillManager.SkillType.PARAIZE_PRESS:
			result = ActiveSkillTrace.Branch2_Extra.Extra17_Paralyze_Enemy_All;
			break;
		case SkillManager.SkillType.CARD_CONTROL:
			result = ActiveSkillTrace.Branch2_Extra.Extra18_DrawConnectNumber;
			break;
		case SkillManager.SkillType.STATUS_FIELD_MIX_JOKER:
			result = ActiveSkillTrace.Branch2_Extra.Extra19_MixJoker;
			break;
		// Attack-up skills are split by tier and kind. Elemental UP1 gives Extra20 and elemental
		// UP2 gives Extra21. Type-based UP1 gives Extra22, and type-based UP2 together with the
		// plain ATK_UP1 and ATK_UP2 gives Extra23. For example, WATER_ATK_UP2 gives
		// Extra21_UP_Attack.
		case SkillManager.SkillType.FIRE_ATK_UP1:
		case SkillManager.SkillType.WATER_ATK_UP1:
		case SkillManager.SkillType.FOREST_ATK_UP1:
		case SkillManager.SkillType.LIGHT_ATK_UP1:
		case SkillManager.SkillType.DARK_ATK_UP1:
			result = ActiveSkillTrace.Branch2_Extra.Extra20_UP_Attack;
			break;
		case SkillManager.SkillType.FIRE_ATK_UP2:
		case SkillManager.SkillType.WATER_ATK_UP2:
		case SkillManager.SkillType.FOREST_ATK_UP2:
		case SkillManager.SkillType.LIGHT_ATK_UP2:
		case SkillManager.SkillType.DARK_ATK_UP2:
			result = ActiveSkillTrace.Branch2_Extra.Extra21_UP_Attack;
			break;
		case SkillManager.SkillType.TYPE_HP_ATK_UP1:
		case SkillManager.SkillType.TYPE_ATTACK_ATK_UP1:
		case SkillManager.SkillType.TYPE_RECOVERY_ATK_UP1:
		case SkillManager.SkillType.TYPE_SKILL_ATK_UP1:
		case SkillManager.SkillType.TYPE_SUPPORT_ATK_UP1:
			result = ActiveSkillTrace.Branch2_Extra.Extra22_UP_Attack;
			break;
		case SkillManager.SkillType.TYPE_HP_ATK_UP2:
		case SkillManager.SkillType.TYPE_ATTACK_ATK_UP2:
		case SkillManager.SkillType.TYPE_RECOVERY_ATK_UP2:
		case SkillManager.SkillType.TYPE_SKILL_ATK_UP2:
		case SkillManager.SkillType.TYPE_SUPPORT_ATK_UP2:
		case SkillManager.SkillType.ATK_UP1:
		case SkillManager.SkillType.ATK_UP2:
			result = ActiveSkillTrace.Branch2_Extra.Extra23_UP_Attack;
			break;
		// Skill-power ups split elemental UP1 into Extra24 and elemental UP2 into Extra25.
		// Type-based UP1 and UP2 and the plain SP_UP1 and SP_UP2 all go to Extra26, so skill power
		// has no separate bucket for type-based UP1.
		case SkillManager.SkillType.FIRE_SP_UP1:
		case SkillManager.SkillType.WATER_SP_UP1:
		case SkillManager.SkillType.FOREST_SP_UP1:
		case SkillManager.SkillType.LIGHT_SP_UP1:
		case SkillManager.SkillType.DARK_SP_UP1:
			result = ActiveSkillTrace.Branch2_Extra.Extra24_UP_SkillPower;
			break;
		case SkillManager.SkillType.FIRE_SP_UP2:
		case SkillManager.SkillType.WATER_SP_UP2:
		case SkillManager.SkillType.FOREST_SP_UP2:
		case SkillManager.SkillType.LIGHT_SP_UP2:
		case SkillManager.SkillType.DARK_SP_UP2:
			result = ActiveSkillTrace.Branch2_Extra.Extra25_UP_SkillPower;
			break;
		case SkillManager.SkillType.TYPE_HP_SP_UP1:
		case SkillManager.SkillType.TYPE_ATTACK_SP_UP1:
		case SkillManager.SkillType.TYPE_RECOVERY_SP_UP1:
		case SkillManager.SkillType.TYPE_SKILL_SP_UP1:
		case SkillManager.SkillType.TYPE_SUPPORT_SP_UP1:
		case SkillManager.SkillType.TYPE_HP_SP_UP2:
		case SkillManager.SkillType.TYPE_ATTACK_SP_UP2:
		case SkillManager.SkillType.TYPE_RECOVERY_SP_UP2:
		case SkillManager.SkillType.TYPE_SKILL_SP_UP2:
		case SkillManager.SkillType.TYPE_SUPPORT_SP_UP2:
		case SkillManager.SkillType.SP_UP1:
		case SkillManager.SkillType.SP_UP2:
			result = ActiveSkillTrace.Branch2_Extra.Extra26_UP_SkillPower;
			break;
		// Both tiers of elemental defense down give the generic ChangeEnemyStatus instead of an
		// Extra-numbered member.
		case SkillManager.SkillType.FIRE_DEFENSE_DOWN2:
		case SkillManager.SkillType.WATER_DEFENSE_DOWN2:
		case SkillManager.SkillType.FOREST_DEFENSE_DOWN2:
		case SkillManager.SkillType.LIGHT_DEFENSE_DOWN2:
		case SkillManager.SkillType.DARK_DEFENSE_DOWN2:
		case SkillManager.SkillType.FIRE_DEFENSE_DOWN1:
		case SkillManager.SkillType.WATER_DEFENSE_DOWN1:
		case SkillManager.SkillType.FOREST_DEFENSE_DOWN1:
		case SkillManager.SkillType.LIGHT_DEFENSE_DOWN1:
		case SkillManager.SkillType.DARK_DEFENSE_DOWN1:
			result = ActiveSkillTrace.Branch2_Extra.ChangeEnemyStatus;
			break;
		// Tier 1 damage cuts, for each listed element and the plain one, share Extra27 together
		// with INVINCIBLE; the tier 2 cuts below give Extra28.
		case SkillManager.SkillType.DAMAGE_CUT1:
		case SkillManager.SkillType.FIRE_DAMAGE_CUT1:
		case SkillManager.SkillType.WATER_DAMAGE_CUT1:
		case SkillManager.SkillType.WIND_DAMAGE_CUT1:
		case SkillManager.SkillType.LIGHT_DAMAGE_CUT1:
		case SkillManager.SkillType.DARK_DAMAGE_CUT1:
		case SkillManager.SkillType.INVINCIBLE:
			result = ActiveSkillTrace.Branch2_Extra.Extra27_DamageCut;
			break;
		case SkillManager.SkillType.DAMAGE_CUT2:
		case SkillManager.SkillType.FIRE_DAMAGE_CUT2:
		case SkillManager.SkillType.WATER_DAMAGE_CUT2:
		case SkillManager.SkillType.WIND_DAMAGE_CUT2:
		case SkillManager.SkillType.LIGHT_DAMAGE_CUT2:
		case SkillManager.SkillType.DARK_DAMAGE_CUT2:
			result = ActiveSkillTrace.Branch2_Extra.Extra28_DamageCut;
			break;
		// Unlike the grouped cases above, each STATUS_INVALID variant has its own member, one per
		// element, plus Extra29 for the variant without an element.
		case SkillManager.SkillType.STATUS_INVALID:
			result = ActiveSkillTrace.Branch2_Extra.Extra29_NoDamage;
			break;
		case SkillManager.SkillType.STATUS_INVALID_FIRE:
			result = ActiveSkillTrace.Branch2_Extra.Extra30_NoDamage_Fire;
			break;
		case SkillManager.SkillType.STATUS_INVALID_WATER:
			result = ActiveSkillTrace.Branch2_Extra.Extra31_NoDamage_Water;
			break;
		case SkillManager.SkillType.STATUS_INVALID_FOREST:
			result = ActiveSkillTrace.Branch2_Extra.Extra32_NoDamage_Wood;
			break;
		case SkillManager.SkillType.STATUS_INVALID_LIGHT:
			result = ActiveSkillTrace.Branch2_Extra.Extra33_NoDamage_Light;
			break;
		case SkillManager.SkillType.STATUS_INVALID_DARK:
			result = ActiveSkillTrace.Branch2_Extra.Extra34_NoDamage_Dark;
			break;
		// Only the tier 1 number bonus skill is listed, so any other number-bonus type would give
		// Other.
		case SkillManager.SkillType.NUMBER_BONUS_UP1:
			result = ActiveSkillTrace.Branch2_Extra.Extra35_UP_NumberBonus;
			break;
		// Each element's defense-invalid skill maps one to one onto its own member, Extra36 to
		// Extra40.
		case SkillManager.SkillType.FIRE_DEFENSE_INVALID:
			result = ActiveSkillTrace.Branch2_Extra.Extra36_NoDefense_Fire;
			break;
		case SkillManager.SkillType.WATER_DEFENSE_INVALID:
			result = ActiveSkillTrace.Branch2_Extra.Extra37_NoDefense_Water;
			break;
		case SkillManager.SkillType.FOREST_DEFENSE_INVALID:
			result = ActiveSkillTrace.Branch2_Extra.Extra38_NoDefense_Wood;
			break;
		case SkillManager.SkillType.LIGHT_DEFENSE_INVALID:
			result = ActiveSkillTrace.Branch2_Extra.Extra39_NoDefense_Light;
			break;
		case SkillManager.SkillType.DARK_DEFENSE_INVALID:
			result = ActiveSkillTrace.Branch2_Extra.Extra40_NoDefense_Dark;
			break;
		// The two regenerate tiers share Extra41, while REBITH_FLAME alone gives Extra42.
		case SkillManager.SkillType.REGENERATE1:
		case SkillManager.SkillType.REGENERATE2:
			result = ActiveSkillTrace.Branch2_Extra.Extra41_Recovery_On_PhaseFirst;
			break;
		case SkillManager.SkillType.REBITH_FLAME:
			result = ActiveSkillTrace.Branch2_Extra.Extra42_Recovery_On_PhaseFirst;
			break;
		case SkillManager.SkillType.HEALING_CLOTHING:
			result = ActiveSkillTrace.Branch2_Extra.Extra43_Convert_EnemyDamage_To_PlayerRecovery;
			break;
		case SkillManager.SkillType.PETIT_INTIMIDATION:
			result = ActiveSkillTrace.Branch2_Extra.Extra44_Remove_Compatibility_ReduceDamageEffect;
			break;
		// Each intimidation pair, one weaker and one stronger skill of the same element, shares
		// one member; PETIT_INTIMIDATION, with no element, gives Extra44.
		case SkillManager.SkillType.FIRE_INTIMIDATION:
		case SkillManager.SkillType.FLAME_INTIMIDATION:
			result = ActiveSkillTrace.Branch2_Extra.Extra45_Remove_WaterCompatibility_ReduceDamageEffect_AgainstFire;
			break;
		case SkillManager.SkillType.ICE_INTIMIDATION:
		case SkillManager.SkillType.FREEZE_INTIMIDATION:
			result = ActiveSkillTrace.Branch2_Extra.Extra46_Remove_WoodCompatibility_ReduceDamageEffect_AgainstWater;
			break;
		case SkillManager.SkillType.WIND_INTIMIDATION:
		case SkillManager.SkillType.STORM_INTIMIDATION:
			result = ActiveSkillTrace.Branch2_Extra.Extra47_Remove_FireCompatibility_ReduceDamageEffect_AgainstWood;
			break;
		// Each element's three concentration skills share one member: the light ones give Extra48
		// and the dark ones give Extra49.
		case SkillManager.SkillType.LIGHT_CONCENTRATION:
		case SkillManager.SkillType.SHINE_CONCENTRATION:
		case SkillManager.SkillType.FLASH_CONCENTRATION:
			result = ActiveSkillTrace.Branch2_Extra.Extra48_Increase_DarkCompatibility_AgainstLight;
			break;
		case SkillManager.SkillType.DARK_CONCENTRATION:
		case SkillManager.SkillType.SHADE_CONCENTRATION:
		case SkillManager.SkillType.GLOOM_CONCENTRATION:
			result = ActiveSkillTrace.Branch2_Extra.Extra49_Increase_LightCompatibility_AgainstDark;
			break;
		case SkillManager.SkillType.SLEEP:
			result = ActiveSkillTrace.Branch2_Extra.Extra50;
			break;
		case SkillManager.SkillType.FLAME_DEER_DIGNITY:
			result = ActiveSkillTrace.Branch2_Extra.Extra51_UP_Attack_And_UP_Critical_Only_FireUnit;
			break;
		case SkillManager.SkillType.MUGURAMOCHI_INTIMIDATION:
			result = ActiveSkillTrace.Branch2_Extra.Extra52_DOWN_DEFENSE_AND_ADD_TURN;
			break;
		// Both power skills share Extra53_Invincible_And_UP_Recovery, the same member groupID 189
		// gives.
		case SkillManager.SkillType.STONE_POWER:
		case SkillManager.SkillType.ROCK_POWER:
			result = ActiveSkillTrace.Branch2_Extra.Extra53_Invincible_And_UP_Recovery;
			break;
		case SkillManager.SkillType.VALKYRIE_PROTECT:
			result = ActiveSkillTrace.Branch2_Extra.DamageCut_And_Convert_PlayerDamage_To_PlayerRecovery;
			break;
		case SkillManager.SkillType.TRINITY_ATTACK:
			result = ActiveSkillTrace.Branch2_Extra.Extra55_SelfCritical_And_BothSidesCritical;
			break;
		// Returned for any skill type without an extra category, including attack and recovery
		// skills and integers outside SkillManager.SkillType.
		default:
			result = ActiveSkillTrace.Branch2_Extra.Other;
			break;
		}
		return result;
	}

	/// <summary>
	/// Five Momonga skill indexes have extra categories. INDEX_2 gives Extra56, INDEX_3 gives
	/// Extra58, INDEX_5 gives ChangeEnemyStatus, INDEX_6 gives Extra57 and INDEX_9 gives Extra15;
	/// any other value gives Other.
	/// </summary>
	public static ActiveSkillTrace.Branch2_Extra GetBranch2_Extra_Momonga(int activeSkillID)
	{
		SkillManager.SkillType_Momonga skillType_Momonga = (SkillManager.SkillType_Momonga)activeSkillID;
		if (skillType_Momonga == SkillManager.SkillType_Momonga.INDEX_2)
		{
			return ActiveSkillTrace.Branch2_Extra.Extra56_UP_AttackAll;
		}
		if (skillType_Momonga == SkillManager.SkillType_Momonga.INDEX_3)
		{
			return ActiveSkillTrace.Branch2_Extra.Extra58_UP_SkillPowerAll;
		}
		// The negated test sends INDEX_5 to the else branch. Every value except INDEX_5 is checked
		// against INDEX_6 and then INDEX_9 before it falls to Other.
		if (skillType_Momonga != SkillManager.SkillType_Momonga.INDEX_5)
		{
			if (skillType_Momonga == SkillManager.SkillType_Momonga.INDEX_6)
			{
				return ActiveSkillTrace.Branch2_Extra.Extra57_UP_AttackAll;
			}
			if (skillType_Momonga == SkillManager.SkillType_Momonga.INDEX_9)
			{
				return ActiveSkillTrace.Branch2_Extra.Extra15_Extend_Enemy_Turn;
			}
			return ActiveSkillTrace.Branch2_Extra.Other;
		}
		else
		{
			return ActiveSkillTrace.Branch2_Extra.ChangeEnemyStatus;
		}
	}

	/// <summary>
	/// Chooses the Momonga or the plain recovery lookup by the flag and stores the result in
	/// branch2_recovery. The lookup is keyed by param.id, not by the param.groupID that the
	/// constructor passes to GetBranch2, so calling this replaces the group-based value with a
	/// skill-ID-based one. Both lookups return Branch2_Recovery, so either result fits the field.
	/// </summary>
	private void InitBranch2_Recovery(SkillMaster.Param param, bool isMomonga)
	{
		if (isMomonga)
		{
			this.branch2_recovery = ActiveSkillTrace.GetBranch2_Recovery_Momonga(param.id);
		}
		else
		{
			this.branch2_recovery = ActiveSkillTrace.GetBranch2_Recovery(param.id);
		}
	}

	/// <summary>
	/// Same pattern for the extra branch. With isMomonga true, param.id is read as a
	/// SkillType_Momonga value, so an id equal to INDEX_9 gives Extra15_Extend_Enemy_Turn. With the
	/// flag false, the same id is read as a SkillManager.SkillType and can give a different member.
	/// </summary>
	private void InitBranch2_Extra(SkillMaster.Param param, bool isMomonga)
	{
		if (isMomonga)
		{
			this.branch2_extra = ActiveSkillTrace.GetBranch2_Extra_Momonga(param.id);
		}
		else
		{
			this.branch2_extra = ActiveSkillTrace.GetBranch2_Extra(param.id);
		}
	}
}
