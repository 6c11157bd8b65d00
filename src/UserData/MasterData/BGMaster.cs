/*
 * Holds named sheets of rows that pair an integer masterID with a path string, kept as a Unity
 * ScriptableObject asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGMaster : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public string           name = string.Empty;
		public List<Param>      list = new List<Param>();
	}

	[System.Serializable]
	public class Param
	{
		public int			masterID;
		public string		path;
	}
}
