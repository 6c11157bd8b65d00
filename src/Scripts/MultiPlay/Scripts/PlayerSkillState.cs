/*
 * Holds one user's triggered standby skills and active skills. Each entry starts at turn 0, and
 * each TurnEnd call adds one to the turn count of every entry in both lists.
 */
using System.Collections.Generic;

/// <summary>
/// マルチプレイ　プレイヤーごとのスキル状態
/// 発動した控えスキル・アクティブスキルと、発動してからのターン数を持つ
/// </summary>
public class PlayerSkillState
{
	/// <summary>
	/// 発動したスキル1つ分
	/// </summary>
	private class SkillInfo
	{
		public int m_Id;			// スキルID
		public bool m_IsMomonga;	// モモンガのスキルか
		public int m_Turn;			// 発動してからのターン数
	}

	private string m_UserId;												// ユーザーID
	private List<SkillInfo> m_StandbySkills = new List<SkillInfo>();		// 控えスキル
	private List<SkillInfo> m_ActiveSkills = new List<SkillInfo>();		// アクティブスキル

	public PlayerSkillState(string userId)
	{
		m_UserId = userId;
	}

	/// <summary>
	/// 控えスキル追加
	/// </summary>
	public void InitStandbySkill(int id, bool isMomonga)
	{
		// Adding the same id twice creates two separate entries, each with its own turn count.
		m_StandbySkills.Add(new SkillInfo() { m_Id = id, m_IsMomonga = isMomonga, m_Turn = 0 });
		LHDebug.Log("PlayerSkillState InitStandbySkill userId " + m_UserId + " id " + id + " isMomonga " + isMomonga);
	}

	/// <summary>
	/// アクティブスキル追加
	/// </summary>
	public void InitActiveSkill(int id, bool isMomonga)
	{
		m_ActiveSkills.Add(new SkillInfo() { m_Id = id, m_IsMomonga = isMomonga, m_Turn = 0 });
		LHDebug.Log("PlayerSkillState InitActiveSkill userId " + m_UserId + " id " + id + " isMomonga " + isMomonga);
	}

	/// <summary>
	/// ターン終了　発動中スキルのターン数を進める
	/// </summary>
	public void TurnEnd()
	{
		// Example: a skill that is added and then followed by three TurnEnd calls ends up with
		// m_Turn equal to 3.
		m_StandbySkills.ForEach(x => x.m_Turn++);
		m_ActiveSkills.ForEach(x => x.m_Turn++);
	}
}
