/*
 * Serializes a flat list of event rows: id, integer eventType, name and a float value.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventTypeMaster : ScriptableObject 
{
	public List<EventType> list = new List<EventType>();
	
	[System.Serializable]
	public class EventType
	{
		public int id;
		public int eventType;
		public string name;
		public float value;
	}
}
