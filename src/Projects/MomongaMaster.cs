/*
 * Holds the Momonga character table as a ScriptableObject: rows with IDs, EXP and level-table
 * keys, CharaMaster type, tribe and element, texture names, an active skill and six stand-by
 * skills with levels. The helper members build texture paths by plain concatenation and turn type
 * and tribe into display text through CharaMaster.Param and Localization.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MomongaMaster : ScriptableObject
{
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
		public int						MomongaId;
		public string					name;			// 名前
		public string					Exp_Type				  ;		// EXPマスター。PrefabResourcesManager内でEXP計算するときに使用。普通の者を使用した場合は「A」で。
		public string					Lv_Type					  ;		// Levupマスター。PrefabResourcesManager内でMax_Lv取得するときに使用。
		public int						Lv_MaxCount				  ;		// Levupマスター。PrefabResourcesManager内でMax_Lv取得するときに使用。
		public CharaMaster.Type		    m_type;							// type of skill DETAIL
		public CharaMaster.Tribe		Tribe;							// type of skill DETAIL
		public CharaMaster.Element		element;						// type of element
		public string 					TexPath;							// テクスチャーパス。
		public string					iconTexName;		// テクスチャー名
		public string					unitTexName;		// テクスチャー名
		public int						activeSkillID;					// アクティブスキルID
		/// <summary>
		/// Six stand-by skill slots, each followed by its skillLv field with the same number.
		/// </summary>
		public int						standBySkillID_1;				// スタンバイスキルID
		public int						skillLv_1 ;						// 1スキルレベル
		public int						standBySkillID_2;				// スタンバイスキルID
		public int						skillLv_2;						// 2スキルレベル
		public int						standBySkillID_3;				// スタンバイスキルID
		public int						skillLv_3;						// 3スキルレベル
		public int						standBySkillID_4;				// スタンバイスキルID
		public int						skillLv_4;						// 4スキルレベル
		public int						standBySkillID_5;				// スタンバイスキルID
		public int						skillLv_5;						// 5スキルレベル
		public int						standBySkillID_6;				// スタンバイスキルID
		public int						skillLv_6;						// 6スキルレベル
		
        /// <summary>
        /// TexPath is joined directly to the texture name here and in UnitFullPath, so it needs its
        /// own trailing separator.
        /// </summary>
        public string IconFullPath { 
            get 
            {
                return (TexPath + iconTexName);
            } 
        } 
		
        public string UnitFullPath { 
            get 
            {
                return (TexPath + unitTexName);
            } 
		} 
       
        public string GetTypeName()
        {
			return CharaMaster.Param.GetTypeName(m_type);
		}
		
        public string GetDetailTypeName()
        {
			// Uses the localized "Detail_TYPE" entry as a format string with the type name as
			// argument {0}, so the wording and placement come from that entry.
			string str = string.Format(Localization.Get("Detail_TYPE"), GetTypeName()) ;
			
			return str;
		}
		
        public string GetTrideName()
        {
			return CharaMaster.Param.GetTrideName(Tribe);
		}
		
        public string GetDetailTrideName()
        {
			string str = string.Format(GetTrideName()) ;
			
			return str;
		}
	}	
    //変数/////////////////////////////////////////////////////////////////////

    public List<Sheet> sheets = new List<Sheet>();
}
