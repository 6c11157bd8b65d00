/*
 * Status bar for one player. Init stores the IDs, shows this player's number marker, fills in the
 * name and type, hides the skill name and refreshes the HP gauge and ailment icons. The name and
 * ailments are looked up by user ID from InGameNetWorkManager at each call, while HP is read from
 * DeckData. UpdateHp, UpdateStateIcon and the skill display methods can be called again later to
 * refresh the bar.
 */
using UnityEngine;

/// <summary>
/// マルチプレイ　プレイヤー情報バー
/// プレイヤー1人につき1つ。番号・名前・タイプ・HP・発動スキル名・状態異常アイコンを表示する
/// </summary>
public class MultiPlayer_HpObject : MonoBehaviour
{
	public GameObject[]	m_PlayerNums;		// プレイヤー番号（1～4）
	public UILabel		m_PlayerName;		// プレイヤー名
	public UILabel		m_TypeLabel;		// タイプ
	public UISlider		m_HpGauge;			// HPゲージ
	public GameObject	m_SkillDisp;		// スキル名表示
	public UILabel		m_SkillName;		// スキル名
	public GameObject[]	m_StateIcons;		// 状態異常アイコン（MultiPlay_PlayerInfo.m_StatusAilement と同じ並び）

	private int m_PlayerId;						// PlayerId
	private string m_UserId = string.Empty;		// ユーザーID
	private int m_PhotonId;						// PhotonID
	private CharaMaster.Type m_Type;			// タイプ

	public string UserId
	{
		get { return m_UserId; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int playerId, string userId, int photonId, CharaMaster.Type type)
	{
		m_PlayerId = playerId;
		m_UserId = userId;
		m_PhotonId = photonId;
		m_Type = type;

		for (int i = 0; i < m_PlayerNums.Length; i++)
		{
			// playerId starts at 1: a playerId of 2 shows only marker index 1. A value outside 1
			// to the array length shows no marker.
			m_PlayerNums[i].SetActive(i == m_PlayerId - 1);
		}
		MultiPlay_PlayerInfo info = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(m_UserId);
		// If no player info is found, the name label keeps whatever text it already had.
		if (info != null)
		{
			m_PlayerName.text = info.m_PlayerName;
		}
		m_TypeLabel.text = CharaMaster.Param.GetTypeName(m_Type);

		LHDebug.Log("MultiPlayer_HpObject Init playerId " + m_PlayerId + " userId " + m_UserId + " photonId " + m_PhotonId + " type " + m_Type);

		SkillDisplayOff();
		UpdateHp();
		UpdateStateIcon();
	}

	/// <summary>
	/// HP更新（マルチはHP共有）
	/// </summary>
	public void UpdateHp()
	{
		// Every bar reads the same shared HpRate, so all bars show the same gauge value.
		m_HpGauge.value = SingletonMonoBehaviour<DeckData>.Instance.HpRate;
	}

	/// <summary>
	/// 発動スキル名を表示
	/// </summary>
	public void SkillDisplayOn(string skillName)
	{
		m_SkillName.text = skillName;
		m_SkillDisp.SetActive(true);
	}

	/// <summary>
	/// 発動スキル名を消す
	/// </summary>
	public void SkillDisplayOff()
	{
		m_SkillDisp.SetActive(false);
	}

	/// <summary>
	/// 状態異常アイコン更新（残りターンがあるものを表示）
	/// </summary>
	public void UpdateStateIcon()
	{
		MultiPlay_PlayerInfo info = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(m_UserId);
		if (info == null)
		{
			return;
		}
		// The loop stops at the shorter of the two arrays so neither is indexed past its end. An
		// entry above zero, meaning turns remain, shows its icon.
		for (int i = 0; i < m_StateIcons.Length && i < info.m_StatusAilement.Length; i++)
		{
			m_StateIcons[i].SetActive(info.m_StatusAilement[i] > 0);
		}
	}
}
