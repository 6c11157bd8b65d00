/*
 * Holds the Momonga item table as a ScriptableObject: named sheets of rows, each giving an item's
 * IDs, which stat it strengthens, its icon texture and three explanation texts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class MomongaItemMaster : ScriptableObject
{
    public enum MOMONGA_ITEM_POWER
    {
        POWER_NON,      //なし
        POWER_HP,       //HP
        POWER_ATK,      //攻撃力
        POWER_SP,       //テクニック
        POWER_SKILL,    //必殺経験値
        POWER_5,        //未実装
        POWER_6,        //未実装
        POWER_ALL,      //全部のパラメータ
    }

    //スプレットシートの構造体クラス/////////////////////////////////////////////////////////////////////
    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }
    [System.Serializable]
    public class Param
    {
        public int Id;                          // ID
        public string MomongaName;              // Momonga Name
        public int MomongaID;                   // Momonga ID
        public MOMONGA_ITEM_POWER ItemPower;    // 何が強くなるか
        public string iconTexPath;     // Texture Path
        public string iconTexName;     // Texture Name
        public string explanation1;    // gatya tostの説明
        public string explanation2;    // 所持アイテム一覧の説明
        public string explanation3;    // 合体の説明

        /// <summary>
        /// Joins path and name with no separator, so iconTexPath must end with one: "Tex/Item/"
        /// plus "icon01" gives "Tex/Item/icon01"; string concatenation treats a null part as empty.
        /// </summary>
        public string IconFullPath { 
            get 
            {
                return (iconTexPath + iconTexName);
            } 
        } 
    }

    //変数/////////////////////////////////////////////////////////////////////

    public List<Sheet> sheets = new List<Sheet>();
}
