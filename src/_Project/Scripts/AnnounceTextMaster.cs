/*
 * Keeps a flat list of announcement texts keyed by integer text_id in a ScriptableObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnnounceTextMaster : ScriptableObject {
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param {
		public int text_id;
		public string AnnounceText;
	}
}
