/*
 * A ScriptableObject asset holding level table rows. TableNum is the row count.
 */
using UnityEngine;
using System.Collections.Generic;

public class LvTableData : ScriptableObject {
	public List<CharaLvMaster.Param> tables;

	public int TableNum
	{
		get { return tables.Count; }
	}
}
