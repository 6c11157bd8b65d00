/*
 * Holds open-time windows per guerrillaID: each TimeTable owns a list of OpenTime entries whose
 * start and end are plain strings, so any parsing happens outside this class.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲリラ開催時間.
/// </summary>
public class GuerrillaTimeMaster : ScriptableObject 
{
	public List<TimeTable> table = new List<TimeTable>();
	
	[System.Serializable]
	public class TimeTable {
		public int 		guerrillaID;			// Guerrilla_EventMaster の	m_GuerrillaID
		public List<OpenTime>		data = new List<OpenTime>();			// 時間集合
	}
	
	[System.Serializable]
	public class OpenTime {
		public string	startTime;
		public string	endTime;
	}
}
