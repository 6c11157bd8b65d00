/*
 * Keeps, for each correction kind, a list of factors whose product is the effective correction,
 * with 1 as the result when the list is empty. Each single-kind change (RegisterValue,
 * UnRegisterValue, ResetValue(type), Network_SetValue, AddValue) reads GetValue before and after
 * and passes both to CheckChange, which calls the subclass hook for that kind only when the
 * product moved. AddValue first drops the change when the parent is an EnemyData with the relevant
 * skill kind disabled, the kind being chosen by the subclass's IsActiveSkill. Subclasses also
 * supply ValueConvert for network values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Card, Enemy, Deckのアクティブスキルｽﾀﾝﾊﾞｲｽｷﾙ補正用値クラス
/// </summary>
public abstract class ActiveSkillStandbySkillCorrectionParamBase
{
	// 補正値パラメータ列挙型
	public enum ParamType
	{
		None,
		Attack, 		// ﾀﾞﾒｰｼﾞ計算時に使用
		SkillPower, 	// 回復計算時に使用
		Defense,		// ﾀﾞﾒｰｼﾞ計算時に使用
		Skill,			// ｽｷﾙ計算時に使用
		DamageSelf,		// 被ダメージ (0.0f ～ 1.0f)
		DamageTarget,	// 与ダメージ (1.0f ～ 2.0f)
		Critical,		// ｸﾘﾃｨｶﾙ確率 (0.0f ～ 1.0f) ※Boss系の補正値のみ
		RecoverySelf,	// 味方回復用回復値にかける係数
		RecoveryTarget,	// 敵回復用回復値にかける係数
		//--------------
		MAX
	}

	// 既定値
	public const float DEFAULT_VALUE = 1f;

	// 親(CardData, EnemyData, DeckData)
	protected object parent;

	// 値配列
	protected List<float>[] values;

	//================================================================
	// comtructor
	//================================================================
	public ActiveSkillStandbySkillCorrectionParamBase(object parent)
	{
		this.parent = parent;

		// 値配列生成
		//------------	
		values = new List<float>[ParamType.MAX.GetHashCode()];
		// Enum GetHashCode yields the underlying int here, so MAX gives 10 lists, one per kind
		// from None to RecoveryTarget; every list starts empty, which reads as factor 1.
		for (int i = 0; i < values.Length; ++i) 
		{
			values[i] = new List<float>();
		}
	}

	/// <summary>
	/// スキル効果補正取得
	/// </summary>
	public static ParamType GetParamType(SkillMaster.CorrectionType correctionType)
	{
		// Only Attack, Defense, SkillPower and None map across; any other correction type is
		// logged and comes back as None.
		ParamType paramType = ParamType.None;
		switch(correctionType)
		{
		case SkillMaster.CorrectionType.Attack    : paramType = ParamType.Attack      ; break;
		case SkillMaster.CorrectionType.Defense   : paramType = ParamType.Defense     ; break;
		case SkillMaster.CorrectionType.SkillPower: paramType = ParamType.SkillPower  ; break;
		case SkillMaster.CorrectionType.None      : paramType = ParamType.None        ; break;
		default                                   :
			Debug.LogError("不正な correctionType : correctionType=" + correctionType.ToString());
			break;
		}
		return paramType;
	}

	// upか
	public bool isUP_Attack 	{ get { return IsUP(ParamType.Attack); } }
	public bool isUP_SkillPower { get { return IsUP(ParamType.SkillPower); } }
	public bool isUP_Defense 	{ get { return IsUP(ParamType.Defense); } }
	public bool isUP_Skill 		{ get { return IsUP(ParamType.Skill); } }

	// downか
	public bool isDown_Attack 	 { get { return IsDown(ParamType.Attack); } }
	public bool isDown_SkillPower{ get { return IsDown(ParamType.SkillPower); } }
	public bool isDown_Defense 	 { get { return IsDown(ParamType.Defense); } }
	public bool isDown_Skill 	 { get { return IsDown(ParamType.Skill); } }

	// up(1.0f以上)か
	public bool IsUP(ParamType type)
	{ 
		// Exactly 1.0 counts as neither up nor down; factors 1.2 and 0.5 give 0.6, so IsDown is
		// true and IsUP false.
		return GetValue(type) > DEFAULT_VALUE;
	}
		
	// down(1.0f未満)か
	public bool IsDown(ParamType type)	
	{
		return GetValue(type) < DEFAULT_VALUE; 
	}
		
	// 値リセット
	public void ResetValue(ParamType type)
	{
		// The hook sees the old product against 1.0, the value of an emptied list; if the product
		// was already 1, no hook fires.
		float before = GetValue(type);
		values[type.GetHashCode()].Clear();
		float after = GetValue(type);	
		CheckChange(type, before, after);
	}

	// 値リセット
	public void ResetValue()
	{
		for (int i = 0; i < values.Length; ++i) 
		{
			// Clears every kind at once without going through CheckChange, so no hook is told of
			// these changes.
			values[i].Clear();
		}
	}
	public void ResetATK()	   { ResetValue(ParamType.Attack); }
	public void ResetSP()	   { ResetValue(ParamType.SkillPower); }
	public void ResetDEF()	   { ResetValue(ParamType.Defense); }
	public void ResetSKILL()   { ResetValue(ParamType.Skill); }
	public void ResetDMG_SELF() { ResetValue(ParamType.DamageSelf); }
	public void ResetDMG_TARGET() { ResetValue(ParamType.DamageTarget); }

	//------------------------------------------------
	// 取得 get ( X = 0.0 ～ X = 1.0:弱体化, 1:現状, X > 1.0f:強化 ) (public)
	//------------------------------------------------
	public float GetValue(CardData.DamageSrcType damageSrc)
	{
		// An unknown source is logged and yields 0, not the default 1.
		float value = 0;
		switch(damageSrc)
		{
		case CardData.DamageSrcType.ATTACKPOWER : value = GetValue(ParamType.Attack);	    break;
		case CardData.DamageSrcType.SKILLPOWER  : value = GetValue(ParamType.SkillPower);   break;
		default       		                    : 
			Debug.LogError("不正な damageSrc : damageSrc =" + damageSrc.ToString());   
			break;						                 		
		}
		return value;
	}

	//------------------------------------------------
	// 取得 get ( X = 0.0 ～ X = 1.0:弱体化, 1:現状, X > 1.0f:強化 ) (public)
	//------------------------------------------------
	public float GetValue(ParamType type)
	{ 
		int index = type.GetHashCode();
		// No factors means no correction, so 1 is returned.
		if (values[index].Count == 0) { return DEFAULT_VALUE; }
		float value = DEFAULT_VALUE;
		for (int i = 0; i < values[index].Count; ++i)
		{
			// Factors combine by multiplication: [1.5, 0.8] gives 1.0 × 1.5 × 0.8 = 1.2.
			value *= values [index] [i];
		}
		return value;
	}

	//------------------------------------------------
	// 取得 get ( X = 0.0 ～ X = 1.0:弱体化, 1:現状, X > 1.0f:強化 ) (public)
	//------------------------------------------------
	public float GetATK()		{ return GetValue(ParamType.Attack);		}
	public float GetSP()		{ return GetValue(ParamType.SkillPower);	}
	public float GetDEF()		{ return GetValue(ParamType.Defense);		}
	public float GetSKILL()		{ return GetValue(ParamType.Skill);			}
	public float GetDMG_SELF()	{ return GetValue(ParamType.DamageSelf);	}
	public float GetDMG_TARGET(){ return GetValue(ParamType.DamageTarget);	}

	//------------------------------------------------
	// 設定 Network ( 暗号化された値を設定 ) (public)
	//------------------------------------------------
	public void Network_SetValue(ParamType type, float value)
	{
		 // The incoming value passes through the subclass's ValueConvert and then replaces all
		 // existing factors of that kind.
		 Network_SetValue(type, ValueConvert(value), true);
	}

	//------------------------------------------------
	// 設定 ( X = 0.0 ～ X = 1.0:弱体化, 1:現状, X > 1.0f:強化 ) (private)
	//------------------------------------------------
	private void Network_SetValue(ParamType type, float value, bool isReset)
	{
		LHDebug.Log("Network_SetValue type = " + type + " value=" + value + "isReset : " + isReset);
		float before = GetValue(type);
		// The reset fires its own CheckChange first, and the one below still compares against the
		// value read before the reset; with [1.2] and a converted 0.8, the hook runs with (1.2,
		// 1.0) and then (1.2, 0.8).
		if (isReset) { ResetValue (type); }
		values[type.GetHashCode()].Add(value);
		float after = GetValue(type);	
		CheckChange(type, before, after);
	}

	// 変化チェック
	private void CheckChange(ParamType type, float before, float after)
	{
		// The float comparison is exact, so adding a factor of 1, or any change that leaves the
		// product equal, fires nothing.
		if (before != after)
		{
			// None, Critical and MAX have no case, so changes to them reach no hook.
			switch(type)
			{
			case ParamType.Attack      	: OnCorrectionValueChanged_ATK	   (before, after); break;
			case ParamType.DamageSelf  	: OnCorrectionValueChanged_DMG_SELF(before, after); break;
			case ParamType.DamageTarget	: OnCorrectionValueChanged_DMG_TARGET(before, after); break;
			case ParamType.Defense     	: OnCorrectionValueChanged_DEF	   (before, after); break;
			case ParamType.Skill       	: OnCorrectionValueChanged_SKILL   (before, after); break;
			case ParamType.SkillPower  	: OnCorrectionValueChanged_SP	   (before, after); break;
			case ParamType.RecoverySelf	: OnCorrectionValueChanged_RecoverySelf	(before, after); break;
			case ParamType.RecoveryTarget: OnCorrectionValueChanged_RecoveryTarget(before, after); break;
			}
		}
	}

	// 変化チェック
	protected abstract void OnCorrectionValueChanged_ATK	    (float before, float after);
	protected abstract void OnCorrectionValueChanged_SP	        (float before, float after);
	protected abstract void OnCorrectionValueChanged_DEF	    (float before, float after);
	protected abstract void OnCorrectionValueChanged_SKILL  	(float before, float after);
	protected abstract void OnCorrectionValueChanged_DMG_SELF   (float before, float after);
	protected abstract void OnCorrectionValueChanged_DMG_TARGET (float before, float after);
	protected abstract void OnCorrectionValueChanged_RecoverySelf (float before, float after);
	protected abstract void OnCorrectionValueChanged_RecoveryTarget(float before, float after);
	protected abstract bool IsActiveSkill();

	//------------------------------------------------
	// 変換 Convert (オーバーライド用)
	//------------------------------------------------
	protected abstract float ValueConvert(float value);
		
	//------------------------------------------------
	// 加算 Add ( X > 0:強化, X < 0:弱体化 ) (public)
	//------------------------------------------------
	public void AddValue(ParamType type, float value)
	{
		// Captured before the disable check so that the CheckChange below compares across the
		// whole call.
		float before = GetValue(type);
		//------------------------------------------------
		// 【 無効化チェック 】エネミー用
		//------------------------------------------------
		if( parent.GetType() == typeof(EnemyData))
		{
			// Reached only when the parent's runtime type is exactly EnemyData; an instance of a
			// subclass skips the disable checks.
			EnemyData enemy = parent as EnemyData;
			// The subclass's IsActiveSkill decides which of the enemy's disable flags applies;
			// when it is set, the value is dropped after logging and no hook fires.
			if( IsActiveSkill() )
			{
				// アクティブスキル無効チェック
				LHDebug.Log("アクティブスキル無効チェック");
				if( enemy.IsInvalidActiveSkill() )
				{
					Debug.LogError("アクティブスキル無効");
					return;
				}
			}
			else
			{
				// スタンバイスキル無効チェック
				LHDebug.Log("スタンバイスキル無効チェック");
				if( enemy.IsInvalidStandbySkill() )
				{
					Debug.LogError("スタンバイスキル無効");
					return;
				}
			}
		}
			
		// 値を加算
		RegisterValue(type, value);
		// RegisterValue has already run CheckChange with the same before and after, so a changing
		// AddValue calls the hook twice; from an empty list, AddValue(Attack, 1.5) calls the
		// Attack hook with (1, 1.5) both times.
		float after = GetValue(type);	
		CheckChange(type, before, after);
	}
		
	//------------------------------------------------
	// 加算 Add ( X > 0:強化, X < 0:弱体化 ) (public)
	//------------------------------------------------
	public void AddValue(StandBySkillMaster.MainSource src, float value)
	{
		// Only the Attack, SkillPower and Skill sources are routed; any other source is logged and
		// ignored.
		switch(src)
		{
		case StandBySkillMaster.MainSource.Attack     : AddValue(ParamType.Attack     , value); break;
		case StandBySkillMaster.MainSource.SkillPower : AddValue(ParamType.SkillPower , value); break;
		case StandBySkillMaster.MainSource.Skill      : AddValue(ParamType.Skill      , value); break;
		default                                       : Debug.LogError("予期せぬsrc : src = " + src.ToString()); break;
		}
	}

	//------------------------------------------------
	// 設定 ( X > 0:強化, X < 0:弱体化 ) (public)
	//------------------------------------------------
	public void RegisterValue(ParamType type, float value)
	{
		float before = GetValue(type);
		// Appended without any disable check; duplicates are kept, and each one multiplies in
		// again.
		values[type.GetHashCode()].Add(value);
		float after = GetValue(type);	
		CheckChange(type, before, after);
	}
	
	//------------------------------------------------
	// 解除 ( X > 0:強化, X < 0:弱体化 ) (public)
	//------------------------------------------------
	public void UnRegisterValue(ParamType type, float value)
	{
		float before = GetValue(type);
		// List.Remove drops only the first equal factor, so one of two identical registrations is
		// undone; a value not in the list changes nothing and fires no hook.
		values[type.GetHashCode()].Remove(value);
		float after = GetValue(type);	
		CheckChange(type, before, after);
	}

	//------------------------------------------------
	// Shortcut (UP) ( X > 0:強化, X < 0:弱体化 ) (public)
	//------------------------------------------------
	public void AddATK(float value)		{ AddValue(ParamType.Attack, 		value); }
	public void AddSP(float value)		{ AddValue(ParamType.SkillPower, 	value); }
	public void AddDEF(float value)		{ AddValue(ParamType.Defense, 		value); }
	public void AddSKILL(float value)	{ AddValue(ParamType.Skill,  		value); }
	public void AddDMG_SELF(float value){ AddValue(ParamType.DamageSelf,  	value); }
	public void AddDMG_TARGET(float value){AddValue(ParamType.DamageTarget, value); }

	//------------------------------------------------
	// 取得 (public)
	//------------------------------------------------
	public float[] GetRawValues(ParamType type)
	{
		// ToArray returns new arrays, so callers can read the factors but not alter the stored
		// lists.
		return values[(int)type].ToArray();
	}
	
	//------------------------------------------------
	// 取得 (public)
	//------------------------------------------------
	public float[][] GetRawValues()
	{
		// The outer array is indexed by ParamType's numeric value, with one entry per kind, None
		// included.
		float[][] result = new float[values.Length][];
		for (int i = 0; i < result.Length; ++i)
		{
			result[i] = values[i].ToArray();
		}
		return result;
	}

	// 親を取得(エネミーとカードを取得)する
	public LeaderSkillCorrectionParam GetParentLeaderSkillCorrectionParam()
	{
		LeaderSkillCorrectionParam correction = null;

		// Matching is by exact runtime type; any other parent, including a subclass of these
		// three, is logged and yields null.
		if (parent.GetType() == typeof(CardData))
		{
			correction = (parent as CardData).leaderSkillCorrectionParam;
		}
		else if (parent.GetType() == typeof(EnemyData))
		{
			correction = (parent as EnemyData).leaderSkillCorrectionParam;
		}
		else if (parent.GetType() == typeof(DeckData))
		{
			correction = (parent as DeckData).leaderSkillCorrectionParam;
		}
		else
		{
			Debug.LogError("不正な型のparentです : parent.GetType() = " + parent.GetType().ToString());
		}

		return correction;
	}
}
