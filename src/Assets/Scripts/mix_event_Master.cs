/*
 * Holds timed events as rows whose open and close times are stored as text, and finds the event
 * running now.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class mix_event_Master : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	/// <summary>
	/// sheet
	/// </summary>	
	[System.Serializable]
	public class Sheet
	{
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}

	/// <summary>
	/// prapety
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// ParseExact with this pattern throws FormatException for any stored text that does not
		/// match it exactly.
		/// </summary>
		private const string format = @"yyyy_MM_dd_HH:mm:ss";

		public int	m_id;	// ID
		public string	m_EventName;	// 名称
		public string	m_open_time;	// 開始日時
		public string	m_close_time;	// 終了日時
		public DateTime M_open_dt {
			get{
				return System.DateTime.ParseExact(m_open_time, format, null);
			}
		}
		public DateTime M_close_dt {
			get{
				return System.DateTime.ParseExact(m_close_time, format, null);
			}
		}
	}

	/// <summary>
	/// Returns the first row, in list order, whose window contains local now, with both ends
	/// inclusive. When none matches it falls back to row 0, and an empty list throws. Both strings
	/// are parsed again on every check.
	/// </summary>
	public static Param GetNowEvent()
	{
		var eventList = DataLoader.GetMasterData<mix_event_Master>().sheets[0].list;
		DateTime now = System.DateTime.Now;

		for( int i = 0; i < eventList.Count; i ++ ) {
			if( eventList[i].M_open_dt <= now && now <= eventList[i].M_close_dt ) {
				return eventList[i];
			}
		}

		return eventList[0];
	}
}
