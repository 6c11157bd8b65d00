/*
 * Serializable table mapping sound-effect master IDs to asset paths; SoundEffectManager reads only
 * the first sheet and addresses rows by position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffectMaster : ScriptableObject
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
		public int masterID;
		public string path;
	}
}
