/*
 * Holds a list of stacked buff and debuff entries for a card or an enemy, each with a Param, a
 * fractional value and an optional element condition. RegisterParam and Resume_AddParam add
 * entries, while UnRegisterParam and Reset remove them. GetCorrectionValue sums values per Param,
 * and the isUP and isDown properties compare that sum with zero. Correction applies the matching
 * entries to a base value as factors. Callers report changed flags through
 * OnCorrectionValueChanged, which forwards per-stat booleans to the owner.
 */
using System;
using System.Collections.Generic;
using System.Linq ;
using UnityEngine;

public class EnemySkillCorrectionParam
{
	public const float DEFAULT_CORRECTVALUE = 0.0f;


	#region enum
	public enum Param
	{
		NONE = -1,

		//自分のバフ・デバフ
		ATTACK_SELF,		//攻撃力
		DEFENSE_SELF,		//防御力
		SKILLPOWER_SELF,	//スキル威力
		DAMAGE_SELF,		//被ダメージ

		//プレイヤーに対するデバフ
		DAMAGE_TARGET,		//相手のパーティの被ダメージ
	};

	/// <summary>
	/// Each flag is 1 shifted by its Param's value, so ATTACK is 1, DEFENSE 2, SKILLPOWER 4,
	/// DAMAGE_SELF 8 and DAMAGE_TARGET 16; EVERYTHING (-1) has every bit set.
	/// </summary>
	[Flags]
	public enum BindingFlags
	{
		EVERYTHING	= -1,				//全て
		NOTHING		= 0,				//何ものでもない
		ATTACK		= 1 << (int)Param.ATTACK_SELF,		//攻撃力
		DEFENSE		= 1 << (int)Param.DEFENSE_SELF,		//防御力
		SKILLPOWER	= 1 << (int)Param.SKILLPOWER_SELF,		//スキル威力
		DAMAGE_SELF	= 1 << (int)Param.DAMAGE_SELF,		//被ダメージ

		DAMAGE_TARGET	= 1 << (int)Param.DAMAGE_TARGET,		//相手のパーティの被ダメージ
	}

	/// <summary>
	/// NONE maps to NOTHING and each other listed Param to its own bit, e.g. DEFENSE_SELF (1) gives
	/// 1 &lt;&lt; 1 = 2, which is DEFENSE; a value outside the enum logs an error and yields
	/// NOTHING.
	/// </summary>
	static public BindingFlags ConvertParamToBindingFlags(Param param)
	{
		BindingFlags flags;
		switch (param)
		{
			case Param.NONE: 			flags = BindingFlags.NOTHING; break;
				
				//自分に対するデバフ
			case Param.ATTACK_SELF:		
			case Param.DEFENSE_SELF:	
			case Param.SKILLPOWER_SELF:	
			case Param.DAMAGE_SELF:	
			
				//プレイヤーに対するデバフ
			case Param.DAMAGE_TARGET:	
				flags = (BindingFlags)(1 << (int)param); 
				break;

			default:
				Debug.LogError("不正なparam");
				flags = BindingFlags.NOTHING;
				break;
		}
		return flags;
	}
	/// <summary>
	/// Returns the Params whose bits are set, in enum order, so EVERYTHING gives all five and
	/// NOTHING gives an empty array; set bits beyond those five are ignored.
	/// </summary>
	static public Param[] ConvertBindingFlagsToParam(BindingFlags flags)
	{
		List<Param> list = new List<Param>();
		if ((flags & BindingFlags.ATTACK) != 0)
			list.Add(Param.ATTACK_SELF);
		if ((flags & BindingFlags.DEFENSE) != 0)
			list.Add(Param.DEFENSE_SELF);
		if ((flags & BindingFlags.SKILLPOWER) != 0)
			list.Add(Param.SKILLPOWER_SELF);
		if ((flags & BindingFlags.DAMAGE_SELF) != 0)
			list.Add(Param.DAMAGE_SELF);
		
		if ((flags & BindingFlags.DAMAGE_TARGET) != 0)
			list.Add(Param.DAMAGE_TARGET);
		return list.ToArray();
	}

	#endregion

	#region プロパティ	
	/// <summary>
	/// 攻撃力がUP状態
	/// </summary>
	public bool isUP_Attack { get { return GetCorrectionValue(Param.ATTACK_SELF) > DEFAULT_CORRECTVALUE; } }
	/// <summary>
	/// 防御力がUP状態
	/// </summary>
	public bool isUP_Defense { get { return GetCorrectionValue(Param.DEFENSE_SELF) > DEFAULT_CORRECTVALUE; } }
	/// <summary>
	/// スキル威力がUP状態
	/// </summary>
	public bool isUP_SkillPower { get { return GetCorrectionValue(Param.SKILLPOWER_SELF) > DEFAULT_CORRECTVALUE; } }

	/// <summary>
	/// 被ダメージが上がった状態
	/// </summary>
	public bool isUP_DamageSelf	{get{ return GetCorrectionValue (Param.DAMAGE_SELF) > DEFAULT_CORRECTVALUE ; }}

	/// <summary>
	/// 相手パーティの被ダメージが上がった状態
	/// </summary>
	public bool isUP_DamageTarget	{get{ return GetCorrectionValue (Param.DAMAGE_TARGET) > DEFAULT_CORRECTVALUE ; }}




	/// <summary>
	/// 攻撃力がDOWN状態
	/// </summary>
	public bool isDown_Attack { get { return GetCorrectionValue(Param.ATTACK_SELF) < DEFAULT_CORRECTVALUE; } }
	/// <summary>
	/// 防御力がDOWN状態
	/// </summary>
	public bool isDown_Defense { get { return GetCorrectionValue(Param.DEFENSE_SELF) < DEFAULT_CORRECTVALUE; } }
	/// <summary>
	/// スキル威力がDOWN状態
	/// </summary>
	public bool isDown_SkillPower { get { return GetCorrectionValue(Param.SKILLPOWER_SELF) < DEFAULT_CORRECTVALUE; } }

	/// <summary>
	/// 被ダメージが下がった状態
	/// </summary>
	public bool isDown_DamageSelf	{get{ return GetCorrectionValue (Param.DAMAGE_SELF) < DEFAULT_CORRECTVALUE ; }}

	/// <summary>
	/// 相手パーティの被ダメージが下がった状態
	/// </summary>
	public bool isDown_DamageTarget	{get{ return GetCorrectionValue (Param.DAMAGE_TARGET) < DEFAULT_CORRECTVALUE ; }}
	#endregion

	/// <summary>
	/// The exact runtime type must be CardData or EnemyData for OnCorrectionValueChanged to forward
	/// notices; any other type only logs an error.
	/// </summary>
	public object parent;
	/// <summary>
	/// One entry: value is a fraction applied as a factor of 1 + value, so 0.2 raises a stat by 20%
	/// and -0.3 lowers it by 30%.
	/// </summary>
	public class CorrectionData
	{
		public class ConditionData
		{
			public EnemySkillMaster.Element element;
		}
		
		public EnemySkillCorrectionParam parent;
		public Param param;
		public float value;
		public ConditionData conditionData;
	}
	private List<CorrectionData> list_correctionData;

	/// <summary>
	/// 呼び出し元でBindingFlagsが使用されたときに
	/// このメソッドを呼び出して差分を通知すること.
	/// </summary>
	public void OnCorrectionValueChanged(BindingFlags? flags_UP,
		BindingFlags? flags_Down)
	{
		// A null argument leaves all five of its booleans false, so only the other direction is
		// reported.
		bool ch_atkUP = false;
		bool ch_defUP = false;
		bool ch_skillUP = false;
		bool ch_damageUP = false;
		bool ch_damageUPTarget = false;
		
		bool ch_atkDown = false;
		bool ch_defDown = false;
		bool ch_skillDown = false;
		bool ch_damageDown = false;
		bool ch_damageDownTarget = false;
		
		//UP
		if (flags_UP.HasValue)
		{
			if ((flags_UP & BindingFlags.ATTACK) != BindingFlags.NOTHING)
				ch_atkUP = true;
			if ((flags_UP & BindingFlags.SKILLPOWER) != BindingFlags.NOTHING)
				ch_skillUP = true;
			if ((flags_UP & BindingFlags.DEFENSE) != BindingFlags.NOTHING)
				ch_defUP = true;
			if ((flags_UP & BindingFlags.DAMAGE_SELF) != BindingFlags.NOTHING)
				ch_damageUP = true;
			if ((flags_UP & BindingFlags.DAMAGE_TARGET) != BindingFlags.NOTHING)
				ch_damageUPTarget = true;
		}

		//Down
		if (flags_Down.HasValue)
		{
			if ((flags_Down & BindingFlags.ATTACK) != BindingFlags.NOTHING)
				ch_atkDown = true;
			if ((flags_Down & BindingFlags.SKILLPOWER) != BindingFlags.NOTHING)
				ch_skillDown = true;
			if ((flags_Down & BindingFlags.DEFENSE) != BindingFlags.NOTHING)
				ch_defDown = true;
			if ((flags_Down & BindingFlags.DAMAGE_SELF) != BindingFlags.NOTHING)
				ch_damageDown = true;
			if ((flags_Down & BindingFlags.DAMAGE_TARGET) != BindingFlags.NOTHING)
				ch_damageDownTarget = true;
		}

		// Both owner types receive the same ten booleans in the same order: five UP flags, then
		// five Down flags.
		if (parent.GetType () == typeof(CardData)) {
			((CardData)parent).OnCorrectionValueChanged_EnemySkill (ch_atkUP,
			                              ch_defUP,
			                              ch_skillUP,
			                              ch_damageUP,
			                              ch_damageUPTarget,
			                              ch_atkDown,
			                              ch_defDown,
			                              ch_skillDown,
			                              ch_damageDown,
			                              ch_damageDownTarget);
		} else if (parent.GetType () == typeof(EnemyData)) {
			((EnemyData)parent).OnCorrectionValueChanged_EnemySkill (ch_atkUP,
			                                ch_defUP,
			                                ch_skillUP,
			                                ch_damageUP,
			                                ch_damageUPTarget,
			                                ch_atkDown,
			                                ch_defDown,
			                                ch_skillDown,
			                                ch_damageDown,
			                                ch_damageDownTarget);
		} else {
			Debug.LogError("予期せぬ型のparent : parent.GetType() = " + parent.GetType().ToString());
		}
	}




	public EnemySkillCorrectionParam(object parent)
	{
		this.parent = parent;
		list_correctionData = new List<CorrectionData>();
		Reset();
	}




	/// <summary>
	/// Adds the value of each matching entry regardless of its element condition, so +0.2 and -0.1
	/// on ATTACK_SELF give 0.1 and isUP_Attack is true; with no entries the sum is 0.
	/// </summary>
	public float GetCorrectionValue(Param type)
	{
		float correctAmount = 0;
		foreach (CorrectionData item in list_correctionData)
		{
			if (item.param == type)
			{
				correctAmount += item.value;
			}
		}
		return correctAmount;
	}




	/// <summary>
	/// Returns a copy, so changes to the array do not touch the stored list.
	/// </summary>
	public CorrectionData[] GetCorrectionDatas()
	{
		return list_correctionData.ToArray();
	}
	/// <summary>
	/// Returns the live list itself; adding or removing through it changes this object's entries
	/// directly.
	/// </summary>
	public List<CorrectionData> Resume_GetCorrectionDatas()
	{
		return list_correctionData;
	}
	/// <summary>
	/// Adds an entry from a raw Param integer with no condition, so Correction applies it for any
	/// element.
	/// </summary>
	public CorrectionData Resume_AddParam(int param, float value)
	{
		CorrectionData cd;
		cd = new CorrectionData();
		cd.param = (Param)param;
		cd.value = value;
		cd.parent = this;
		list_correctionData.Add(cd);

		return cd;
	}
	/// <summary>
	/// Each call adds a new entry even when the Param is already present, so effects stack rather
	/// than replace one another.
	/// </summary>
	public CorrectionData RegisterParam(Param param, float value, EnemySkillMaster.Element elementCondition )
	{
		Debug.Log(string.Format("RegisterParam  param = {0} , value = {1}",param,value));

		CorrectionData cd;
		cd = new CorrectionData()
		{
			param = param,
			value = value,
			parent = this,
			conditionData = new CorrectionData.ConditionData()
			{
				element = elementCondition,
			}
		};
		list_correctionData.Add(cd);
		return cd;
	}
	public void UnRegisterParam(CorrectionData item)
	{
		Debug.LogError(string.Format("UnRegisterParam Param  param = {0} , value = {1}",item.param,item.value));
		// Removes by reference; an entry that is not in the list leaves it unchanged.
		list_correctionData.Remove(item);

	}
	/// <summary>
	/// Entries apply in list order, each multiplying the running result. An entry with an element
	/// condition applies when the caller passes no condition or passes the same element, and an
	/// entry without one always applies. Example: base 100 with entries 0.2 and -0.5 gives 100 ×
	/// 1.2 × 0.5 = 60.
	/// </summary>
	public float Correction( Param param, float value, CorrectionData.ConditionData conditionData = null)
	{
		float resultValue = value;
		for (int i = 0; i < list_correctionData.Count; i++) {
			bool paramOK = false;
			bool conditionOK = false;
			//param
			if (list_correctionData[i].param == param)
			{
				paramOK = true;
			}
			//condition
			if (paramOK)
			{
				if (list_correctionData[i].conditionData != null)
				{
					if (conditionData != null)
					{
						//conditionData
						if (list_correctionData[i].conditionData.element == conditionData.element)
						{
							conditionOK = true;
						}
					}
					else
					{
						conditionOK = true;
					}
				}
				else
				{
					conditionOK = true;
				}
			}


			if (conditionOK)
			{
				resultValue *= 1 + list_correctionData[i].value;
			}
		}

		return resultValue;

	}
	public int Correction_Int(int value, Param param)
	{
		// Floors the corrected result and passes no element condition, so 99 with a -0.5 entry
		// gives 49.5, floored to 49.
		return UnityEngine.Mathf.FloorToInt(Correction(param, value));
	}
	public float Correction_Float(int value, Param param, CorrectionData.ConditionData conditionData = null)
	{
		return Correction(param, value, conditionData );
	}
	public void Reset()
	{
		list_correctionData.Clear();
	}
}
