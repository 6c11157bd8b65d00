using UnityEngine;

/// <summary>
/// スタンバイスキルの補正値保持クラス
/// ・本クラスの値が変更される事で、自分やカード、敵などオブジェクトの性能値が変わる
/// ・スキルカスタムを除き、カードのスタンバイスキルのみ顕在化
/// </summary>
public class StandbySkillCorrectionParam : ActiveSkillStandbySkillCorrectionParamBase
{
	/// <summary>
	/// 補正値の数
	/// 現在、攻撃力、精神の2つ
	/// </summary>
	public const int NUM_CORRECTVALUE	= 2;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parent">親</param>
	public StandbySkillCorrectionParam( object parent ) : base( parent )
	{
		// ここは空にしておく
	}


	/// <summary>
	/// 攻撃力変化
	/// </summary>
	/// <param name="before">変化前</param>
	/// <param name="after">変化後</param>
	protected override void OnCorrectionValueChanged_ATK( float before, float after )
	{
		OnCorrectionValueChanged_StandbySkill_ATK( before, after );
	}

	/// <summary>
	/// 精神変化
	/// </summary>
	/// <param name="before">変化前</param>
	/// <param name="after">変化後</param>
	protected override void OnCorrectionValueChanged_SP( float before, float after )
	{
		OnCorrectionValueChanged_StandbySkill_SP( before, after );
	}

	/// <summary>
	/// 防御力変化
	/// </summary>
	/// <param name="before">変化前</param>
	/// <param name="after">変化後</param>
	protected override void OnCorrectionValueChanged_DEF( float before, float after )
	{
		OnCorrectionValueChanged_StandbySkill_DEF( before, after );
	}

	/// <summary>
	/// スキル
	/// </summary>
	/// <param name="before">変化前</param>
	/// <param name="after">変化後</param>
	protected override void OnCorrectionValueChanged_SKILL( float before, float after )
	{
		OnCorrectionValueChanged_StandbySkill_SKILL( before, after );
	}

	/// <summary>
	/// 自身のダメージ変化
	/// </summary>
	/// <param name="before">変化前</param>
	/// <param name="after">変化後</param>
	protected override void OnCorrectionValueChanged_DMG_SELF( float before, float after )
	{
		// Only logs; no card or enemy is told about this value.
		Debug.LogWarning( "OnCorrectionValueChanged_DMG_SELF" );
	}

	/// <summary>
	/// 相手のダメージ変化
	/// </summary>
	/// <param name="before">変化前</param>
	/// <param name="after">変化後</param>
	protected override void OnCorrectionValueChanged_DMG_TARGET( float before, float after )
	{
		// Only logs; no card or enemy is told about this value.
		Debug.LogWarning( "OnCorrectionValueChanged_DMG_TARGET" );
	}

	protected override void OnCorrectionValueChanged_RecoverySelf( float before, float after )
	{
		// Only logs; no card or enemy is told about this value.
		LHDebug.LogWarning( "OnCorrectionValueChanged_RecoverySelf" );
	}

	protected override void OnCorrectionValueChanged_RecoveryTarget( float before, float after )
	{
		// Only logs; no card or enemy is told about this value.
		LHDebug.LogWarning( "OnCorrectionValueChanged_RecoveryTarget" );
	}


	/// <summary>
	/// アクティブスキルの補正値か
	/// false なのでスタンバイスキルの補正値となる
	/// </summary>
	/// <returns><c>true</c> if this instance is active skill; otherwise, <c>false</c>.</returns>
	protected override bool IsActiveSkill()
	{
		return false;
	}


	/// <summary>
	/// 変化値の変換式
	/// </summary>
	/// <param name="value">Value.</param>
	protected override float ValueConvert( float value )
	{
		// Standby skill values are used as given, with no scaling.
		return value;
	}


	public void Network_SetATK( float value )
	{
		Network_SetValue( ParamType.Attack, value );
	}

	public void Network_SetSP( float value )
	{
		Network_SetValue( ParamType.SkillPower, value );
	}

	public void Network_SetDamageCorrect( float value )
	{
		// The damage setter writes DamageTarget, not DamageSelf.
		Network_SetValue( ParamType.DamageTarget, value );
	}

	public void Network_SetSkillCorrect( float value )
	{
		Network_SetValue( ParamType.Skill, value );
	}


	/// <summary>
	/// スタンバイスキル補正値: 攻撃力 変化時イベント
	/// </summary>
	/// <param name="before">Before.</param>
	/// <param name="after">After.</param>
	public void OnCorrectionValueChanged_StandbySkill_ATK( float before, float after )
	{
		Debug.LogWarning("スタンバイスキル 攻撃力補正値 変化");

		// Both flags are false when the value is unchanged. For example, a change from 1.0 to 1.2
		// sets only UPSide.
		bool UPSide		= after > before;
		bool DOWNSide	= after < before;

		// The type must match exactly, so a subclass of CardData or EnemyData falls into the error
		// branch. Attack uses the first pair of flags, spirit the middle pair and skill the last
		// pair.
		if ( parent.GetType() == typeof( CardData ) )
		{
			((CardData) parent).OnCorrectionValueChanged_StandbySkill( UPSide, DOWNSide, false, false, false, false );
		}
		else if ( parent.GetType() == typeof( EnemyData ) )
		{
			((EnemyData) parent).OnCorrectionValueChanged_StandbySkill( UPSide, DOWNSide, false, false, false, false );
		}
		else
		{
			Debug.LogError( "不正な型のparentです : parent.GetType() = " + parent.GetType().ToString() );
		}
	}


	/// <summary>
	/// スタンバイスキル補正値: 精神 変化時イベント
	/// </summary>
	/// <param name="before">Before.</param>
	/// <param name="after">After.</param>
	public void OnCorrectionValueChanged_StandbySkill_SP( float before, float after )
	{
		Debug.LogWarning( "スタンバイスキル 精神補正値 変化" );

		bool UPSide		= after > before;
		bool DOWNSide	= after < before;
		
		if ( parent.GetType() == typeof( CardData ) )
		{
			((CardData) parent).OnCorrectionValueChanged_StandbySkill( false, false, UPSide, DOWNSide, false, false );
		}
		else if ( parent.GetType() == typeof( EnemyData ) )
		{
			((EnemyData) parent).OnCorrectionValueChanged_StandbySkill( false, false, UPSide, DOWNSide, false, false );
		}
		else
		{
			Debug.LogError( "不正な型のparentです : parent.GetType() = " + parent.GetType().ToString() );
		}
	}


	/// <summary>
	/// スタンバイスキル補正値: 防御力 変化時イベント
	/// </summary>
	/// <param name="before">Before.</param>
	/// <param name="after">After.</param>
	public void OnCorrectionValueChanged_StandbySkill_DEF( float before, float after )
	{
		// Only logs; unlike attack, spirit and skill, no parent is notified.
		Debug.LogWarning("スタンバイスキル 防御力補正値 変化");
	}


	/// <summary>
	/// スタンバイスキル補正値: スキル 変化時イベント
	/// </summary>
	/// <param name="before">Before.</param>
	/// <param name="after">After.</param>
	public void OnCorrectionValueChanged_StandbySkill_SKILL( float before, float after )
	{
		Debug.LogWarning("スタンバイスキル スキル補正値 変化");

		bool UPSide		= after > before;
		bool DOWNSide	= after < before;
		
		if ( parent.GetType() == typeof( CardData ) )
		{
			((CardData) parent).OnCorrectionValueChanged_StandbySkill( false, false, false, false, UPSide, DOWNSide );
		}
		else if ( parent.GetType() == typeof( EnemyData ) )
		{
			((EnemyData) parent).OnCorrectionValueChanged_StandbySkill( false, false, false, false, UPSide, DOWNSide );
		}
		else
		{
			Debug.LogError( "不正な型のparentです : parent.GetType() = " + parent.GetType().ToString() );
		}
	}
}
