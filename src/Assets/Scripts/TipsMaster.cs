/*
 * Holds a flat list of tips, each with an id, a subtitle and the tip text.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TipsMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	/// <summary>
	/// sheet
	/// </summary>	
	[System.Serializable]
	public class Param
	{
		public int id;
		public string subTitle;
		public string tips;
	}
}
