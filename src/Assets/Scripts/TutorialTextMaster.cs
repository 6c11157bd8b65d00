/*
 * Holds tutorial step rows, each with a tag, a frame position, two text lines, a touch area and up
 * to three cursors with their directions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TutorialTextMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	public enum ROTATION
	{
		TOP,
		DOWN,
		LEFT,
		RIGHT,
		NON
	};

	/// <summary>
	/// sheet
	/// </summary>	
	[System.Serializable]
	public class Param
	{
		public int id;
		public string Tag;
		public float PosX;
		public float PosY;
		public string Text1;
		public string Text2;
		/// <summary>
		/// The first cursor sits at the centre of TouchRect, with z at 0.
		/// </summary>
		public Vector3 Cursor1_Pos { get { return new Vector3(TouchRect.center.x, TouchRect.center.y); } }
		public bool TouchGuard;
		public bool GuardColor;
		public Rect TouchRect;
		public ROTATION Cursor1_R;
		public ROTATION Cursor2_R;
		public Vector3 Cursor2_Pos;
		/// <summary>
		/// Joins the two lines with a newline only when Text2 is not empty; a null Text2 still
		/// passes the test and adds a trailing newline.
		/// </summary>
		public string Text { get {return Text1 + (Text2 != string.Empty ? "\n" + Text2 : string.Empty); } }
		public ROTATION Cursor3_R;
		public Vector3 Cursor3_Pos;
		public Vector3 FramePos{ get { return new Vector3(PosX,PosY,0); } }		
	}

	
}
