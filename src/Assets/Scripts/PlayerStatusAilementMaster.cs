/*
 * Serializable table of status-ailment definitions in named sheets; each row ties a master ID and
 * enum name to a PlayerStatusAilement.STATUS value, a description, a Bad or Good category and the
 * point where its countdown advances.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerStatusAilementMaster : ScriptableObject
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
		public string enumName;
		public PlayerStatusAilement.STATUS status;
		public string description;
        public Category category;
        public CountDownTiming countDownTiming;
	}

    /// <summary>
    /// Bad is 0, so a row whose category is never set reads as Bad.
    /// </summary>
    public enum Category
    {
        Bad,
        Good
    }

    public enum CountDownTiming{
        START_PLAYER_TURN,
        SOLITAIRE_PLAY_START,
        SOLITAIRE_PLAY_END
    }
}
