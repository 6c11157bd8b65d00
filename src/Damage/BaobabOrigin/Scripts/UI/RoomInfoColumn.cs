/*
 * One row of the multiplayer room list. setData stores the room name and RoomInfo and fills the
 * labels and icons. A tap calls pushItem, which passes those two stored values to the delegate
 * given through setPushITemDel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マルチプレイ　ルーム一覧の1行
/// ホスト名・クエスト名・リーダー・モモンガ・空き人数を表示し、押されたらルームを通知する
/// </summary>
public class RoomInfoColumn : MonoBehaviour
{
	public delegate void PushItemDel(string roomId, RoomInfo roomInfo);

	public UILabel m_HostName;			// ホスト名
	public UILabel m_QuestName;			// クエスト名
	public UILabel m_FreeNum;			// 空き人数
	public ListIcon2 m_LeaderIcon;		// ホストのリーダー
	public ListIconMomo m_MomongaIcon;	// ホストのモモンガ

	private PushItemDel m_PushItemDel = null;
	private string m_RoomName = string.Empty;
	private RoomInfo m_RoomInfo = null;

	/// <summary>
	/// 押された時に呼ぶデリゲートを設定
	/// </summary>
	public void setPushITemDel(PushItemDel del)
	{
		m_PushItemDel = del;
	}

	/// <summary>
	/// ルーム情報を設定
	/// </summary>
	public void setData(string hostName, string questId, string leaderId, string momongaId, string roomName, int freeNum, RoomInfo roomInfo)
	{
		m_RoomName = roomName;
		m_RoomInfo = roomInfo;

		m_HostName.text = hostName;
		m_FreeNum.text = freeNum.ToString();

		// クエスト名（ステージIDから検索）
		List<NwDataMultiStageInfo> list = new List<NwDataMultiStageInfo>(CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA);
		// The quest is found by comparing each stage's _00 value, converted to a string, with
		// questId. If no stage matches, the quest label is left blank.
		NwDataMultiStageInfo stage = list.Find(n => n._00.ToString() == questId);
		m_QuestName.text = stage != null ? stage._03 : string.Empty;

		int id;
		// An icon is updated only when its ID parses as an integer, so an ID that is not a number
		// leaves the previous icon showing.
		if (int.TryParse(leaderId, out id))
		{
			m_LeaderIcon.SetCharaParam_No_ID(0, id);
		}
		if (int.TryParse(momongaId, out id))
		{
			m_MomongaIcon.SetMomongaId(id);
		}
	}

	/// <summary>
	/// 行が押された
	/// </summary>
	public void pushItem()
	{
		// If no delegate has been set, a tap does nothing.
		if (m_PushItemDel != null)
		{
			m_PushItemDel(m_RoomName, m_RoomInfo);
		}
	}
}
