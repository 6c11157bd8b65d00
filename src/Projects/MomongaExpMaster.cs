/*
 * Holds a per-level growth table for Momonga as a ScriptableObject, kept as named sheets of rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MomongaExpMaster : ScriptableObject
{
    //スプレットシートの構造体クラス/////////////////////////////////////////////////////////////////////

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }
    /// <summary>
    /// Each row is one level; HP, ATK, SP and the active skill each have a NEXT column, an EXP
    /// column and a third column, which for the skill is A_SKILL_LV.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public int Lv ;
        public int HP_NEXT ;
        public int HP_EXP ;
        public int HP_Para ;
        public int	ATK_NEXT ;
        public int ATK_EXP ;
        public int ATK_Param ;
        public int SP_NEXT ;
        public int SP_EXP ;
        public int SP_Param ;
        public int A_SKILL_NEXT ;
        public int A_SKILL_EXP ;
        public int A_SKILL_LV ;
    }
    //変数/////////////////////////////////////////////////////////////////////

    public List<Sheet> sheets = new List<Sheet>();
}
