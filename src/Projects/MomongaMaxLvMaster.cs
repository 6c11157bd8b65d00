/*
 * Holds a per-level table of maximum levels for Momonga stats as a ScriptableObject, kept as named
 * sheets of rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MomongaMaxLvMaster : ScriptableObject
{
    //スプレットシートの構造体クラス/////////////////////////////////////////////////////////////////////

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }
    /// <summary>
    /// Each row is one level and gives the cap for HP, ATK, SP and the active skill.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public int Lv ;
        public int HP_MAX_LV ;
        public int	ATK_MAX_LV ;
        public int SP_MAX_LV ;
        public int A_SKILL_MAX_LV ;
    }
    //変数/////////////////////////////////////////////////////////////////////

    public List<Sheet> sheets = new List<Sheet>();
}
