/*
 * Fills a quest event confirmation panel from a dungeon area record. The event type index selects
 * a master entry whose name is shown. A date string becomes a countdown in days, hours or minutes,
 * with a matching localized unit label.
 */
using UnityEngine;
using System;

public class AdvConfirmEventInfo : MonoBehaviour {

	[SerializeField] UILabel m_EventType;
	[SerializeField] UILabel m_EventValue;
	[SerializeField] UILabel m_TimeValue;
	[SerializeField] UILabel m_TimeLimit;
	[SerializeField] UILabel m_TimeCredit;

	public void setData(NwDataDungeonNormalArea data) {
		setEventTypeText (data._09);
		setEventTimeText (data._11);
	}

	void setEventTypeText(int type) {
		EventTypeMaster.EventType master = DataLoader.GetMasterData<EventTypeMaster>().list[type];
		m_EventType.text = master.name;
		m_EventValue.text = string.Empty;
	}
	void setEventTimeText(string time_str) {
		DateTime time = DateTime.Parse(time_str);

		TimeSpan time_diff = time - DateTime.Now;
		// When the deadline has already passed, the time labels are left as they were.
		if (0.0 <= time_diff.TotalSeconds) {
			if (0 < time_diff.Days) { 
				m_TimeValue.text = calcLimit(time_diff.Days, time_diff.Hours).ToString();
				m_TimeCredit.text = Localization.Get("Present_Receive_Limit_D");
			}
			else if (0 < time_diff.Hours) {
				m_TimeValue.text = calcLimit(time_diff.Hours, time_diff.Minutes).ToString();
				m_TimeCredit.text = Localization.Get("Present_Receive_Limit_H");
			}
			else {
				m_TimeValue.text = calcLimit(time_diff.Minutes, time_diff.Seconds).ToString();
				m_TimeCredit.text = Localization.Get("Present_Receive_Limit_M");
			}

		}
	}

	/// <summary>
	/// Rounds up whenever the smaller unit is nonzero. For example, 2 days 5 hours shows 3, while
	/// exactly 2 days shows 2.
	/// </summary>
	int calcLimit(int main, int sub) {
		if (0 < sub) {
			main += 1;
		}
		return main;
	}

}
