/// <summary>
/// アクティブスキルの補正値保持クラス
/// ・本クラスの値が変更される事で、カードや敵、プレイヤー(DeckData)の性能値が変わる
/// ・値の登録は PlayerStatusAilement から行われる
/// </summary>
public class ActiveSkillCorrectionParam : ActiveSkillStandbySkillCorrectionParamBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parent">親(CardData, EnemyData, DeckData)</param>
	public ActiveSkillCorrectionParam( object parent ) : base( parent )
	{
	}

	/// <summary>
	/// 攻撃力変化
	/// </summary>
	protected override void OnCorrectionValueChanged_ATK( float before, float after )
	{
		// Each handler sets only its own pair: a raised value sets the up flag, a lowered one the
		// down flag, and an equal one neither; for example, ATK going from 1.0 to 1.2 sends
		// isUp_Attack true and everything else false.
		NotifyParent( after > before, after < before, false, false, false, false );
	}

	/// <summary>
	/// 精神変化
	/// </summary>
	protected override void OnCorrectionValueChanged_SP( float before, float after )
	{
		// SP maps to the skill-power pair.
		NotifyParent( false, false, after > before, after < before, false, false );
	}

	/// <summary>
	/// 防御力変化 (通知の引数に防御は無いので、変化のみ伝える)
	/// </summary>
	protected override void OnCorrectionValueChanged_DEF( float before, float after )
	{
		// Every flag is false whatever before and after are, so the parent is called with no
		// direction.
		NotifyParent( false, false, false, false, false, false );
	}

	/// <summary>
	/// スキル変化
	/// </summary>
	protected override void OnCorrectionValueChanged_SKILL( float before, float after )
	{
		// SKILL maps to the last pair.
		NotifyParent( false, false, false, false, after > before, after < before );
	}

	protected override void OnCorrectionValueChanged_DMG_SELF( float before, float after )
	{
		// Damage and recovery changes only log a warning; no parent is notified.
		LHDebug.LogWarning( "OnCorrectionValueChanged_DMG_SELF" );
	}

	protected override void OnCorrectionValueChanged_DMG_TARGET( float before, float after )
	{
		LHDebug.LogWarning( "OnCorrectionValueChanged_DMG_TARGET" );
	}

	protected override void OnCorrectionValueChanged_RecoverySelf( float before, float after )
	{
		LHDebug.LogWarning( "OnCorrectionValueChanged_RecoverySelf" );
	}

	protected override void OnCorrectionValueChanged_RecoveryTarget( float before, float after )
	{
		LHDebug.LogWarning( "OnCorrectionValueChanged_RecoveryTarget" );
	}

	/// <summary>
	/// アクティブスキルの補正値か
	/// true なので、敵のアクティブスキル無効が効く
	/// </summary>
	protected override bool IsActiveSkill()
	{
		// The base class uses this to tell the active-skill case apart from other corrections.
		return true;
	}

	/// <summary>
	/// 変化値の変換式
	/// </summary>
	protected override float ValueConvert( float value )
	{
		// Identity: stored values pass through unchanged.
		return value;
	}

	/// <summary>
	/// アクティブスキル補正値の変化を親(カード、敵)に伝える
	/// </summary>
	private void NotifyParent( bool isUp_Attack, bool isDown_Attack, bool isUp_SkillPower, bool isDown_SkillPower, bool isUp_Skill, bool isDown_Skill )
	{
		// CardData is tested before EnemyData; any other parent type only writes a log line.
		if ( parent is CardData )
		{
			((CardData) parent).OnCorrectionValueChanged_ActiveSkill( isUp_Attack, isDown_Attack, isUp_SkillPower, isDown_SkillPower, isUp_Skill, isDown_Skill );
		}
		else if ( parent is EnemyData )
		{
			((EnemyData) parent).OnCorrectionValueChanged_ActiveSkill( isUp_Attack, isDown_Attack, isUp_SkillPower, isDown_SkillPower, isUp_Skill, isDown_Skill );
		}
		else
		{
			// プレイヤー(DeckData)は変化時の表示なし
			LHDebug.Log( "アクティブスキル補正値 変化 : parent = " + parent.GetType().ToString() );
		}
	}
}
