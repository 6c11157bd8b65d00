/*
 * Holds map layout data as a ScriptableObject: each map, identified by ID, lists its areas with a
 * 2D position, a windmill ID and a list of route points.
 */
using System.Collections.Generic;
//自動生成のため編集しないでください
using UnityEngine;
using System;

public class MapCreateMaster : ScriptableObject
{

	public List<MapData>	Maps = new List<MapData>();	// master data

	[System.Serializable]
	public class	MapData
	{
        public int					m_MapID;//マップID
		public List<AreaData>		m_Areas = new List<AreaData>();//シーンのリスト
	}

	[System.Serializable]
	public class 	AreaData
	{
		public int 					m_AreaID;							// ID
		public Vector2				m_AreaPos;							// Position
		public int					m_WindmillID;						// Windmill ID
		public List<Vector2>		m_RoutePos = new List<Vector2>();	// route
	}
}
