/*
 * Gives access to one experience table per CharaMaster.ExpType.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpTableData : ScriptableObject
{
	public List<ExpMaster> tables;

	public int TableNum
	{
		get { return tables.Count;}
	}

	/// <summary>
	/// ExpType is a 1-based index into tables, so Type3 reads tables[2]. None (0) or a value past
	/// the list's end is logged and returns null. On success the rows are copied into a new array.
	/// </summary>
	public ExpMaster.Param[] GetTableDatas( CharaMaster.ExpType expType )
	{
		int CharaType = (int)expType;

		ExpMaster.Param[]	setmaster = null;

		if( CharaType >= 1 && tables.Count >= CharaType )
		{
			setmaster	= tables[ CharaType - 1].param.ToArray();
		}
		else
		{
			LHDebug.Log( string.Format( "Out of range...chapterId:{0}" , CharaType ) );	
		}
		return setmaster;
	}
}
