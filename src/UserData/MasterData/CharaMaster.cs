/*
 * Describes every character as a row of CSV-mapped stats, skill IDs and texture names, grouped in
 * named sheets of a ScriptableObject. Stat growth blends each base and max stat through a
 * multiplier fetched from CharaLvMaster. That multiplier is looked up by how far the level lies
 * between 1 and maxLv, as a percentage. Standby skills come in six slots read as arrays, with a
 * separate ID set for multiplayer. Type and tribe names are pulled from Localization by key on
 * first use and then kept in static fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaMaster : ScriptableObject
{
	/// <summary>
	/// Number of standby skill slots; every slot-array getter below builds an array of this length
	/// and fills indices 0 to 5.
	/// </summary>
	public const int	ACTION_MAX = 6;
		
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public string           name  = string.Empty;
		public List<Param>      list  = new List<Param>();
	}

	[System.Serializable]
	public class Param
	{									//  CSV  データ項目
		public int		id;				//   0  id
		public string	name;			//   1  name
		public Rare		rare;			//   2  rare
		public int		cost;			//   3  cost
		public int		maxLv;			//   4  maxLv

		/// <summary>
		/// Each stat has a triple of growth curve, base value and max value; the _Growth methods
		/// blend base toward max along the chosen curve.
		/// </summary>
		public LvType	m_hp_Type;		//   5  hp_grow
		public int		m_hp;			//   6  hp
		public int		m_hp_Max;		//   7  hp_max

		public LvType	m_Atk_Type;		//   8  attack_grow
		public int		m_atk;			//   9  ATK
		public int		m_Atk_Max;		//  10  attack_max

		public LvType	m_SP_Type;		//   11  skillPower_grow
		public int		m_SP;			//   12  skillPower
		public int		m_SP_Max;		//   13  skillPower_max

		public int		recovery;		//  14  recovery
		public float	critical;		//  15  critical
		public Element	element;		//  16  element
		public Type		type;			//  17  type
		public Tribe    tribe;          //  18  Tribr

		public int		effectId;	    //  19  effect

		public int		id_activeSkill; //  20  activeSkill  
		public int		id_leaderSkill; //  21  leaderSkill  

		public string	unitTexName;	//  22  unitTexName
		public string	iconTexName;	//  23  iconTexName
		public string	explanation;	//  24  explanation

		public int		id_voice;		//  25  voice

		public int		materialBase;	//  26  materialBase
		public int		saleValue;	    //  27  saleValue
		public int		evolutionValue; //  28  evolutionValue
		public int		powerUpValue;	//  29  powerUpValue

		public LvType	lvType;			//  30  lvType

		public ExpType	expType;		//  31  expType
		
		/// <summary>
		/// Six A slots, each a skill ID, an activation probability and a required unit level;
		/// GetStandbyIDArray, GetProbabilityStandbyIDArray and GetSkillLvArray read them in slot
		/// order.
		/// </summary>
		public int		standBySkillID_A1;	//  32  standBySkillID_A1
		public float	probability_A1;		//  33  probability_A1
		public int		skillLv_A1;			//  34  skillLv_A1
		public int		standBySkillID_A2;	//  35  standBySkillID_A2
		public float	probability_A2;		//  36  probability_A2
		public int		skillLv_A2;			//  37  skillLv_A2
		public int		standBySkillID_A3;	//  38  standBySkillID_A3
		public float	probability_A3;		//  39  probability_A3
		public int		skillLv_A3;			//  40  skillLv_A3
		public int		standBySkillID_A4;	//  41  standBySkillID_A4
		public float	probability_A4;		//  42  probability_A4
		public int		skillLv_A4;			//  43  skillLv_A4
		public int		standBySkillID_A5;	//  44  standBySkillID_A5
		public float	probability_A5;		//  45  probability_A5
		public int		skillLv_A5;			//  46  skillLv_A5
		public int		standBySkillID_A6;	//  47  standBySkillID_A6
		public float	probability_A6;		//  48  probability_A6
		public int		skillLv_A6;			//  49  skillLv_A6

		/// <summary>
		/// B slots mirror the A layout, but no method here reads them.
		/// </summary>
		public int		standBySkillID_B1;	//  50  standBySkillID_B1
		public float	probability_B1;		//  51  probability_B1
		public int		skillLv_B1;			//  52  skillLv_B1
		public int		standBySkillID_B2;	//  53  standBySkillID_B2
		public float	probability_B2;		//  54  probability_B2
		public int		skillLv_B2;			//  55  skillLv_B2
		public int		standBySkillID_B3;	//  56  standBySkillID_B3
		public float	probability_B3;		//  57  probability_B3
		public int		skillLv_B3;			//  58  skillLv_B3
		public int		standBySkillID_B4;	//  59  standBySkillID_B4
		public float	probability_B4;		//  60  probability_B4
		public int		skillLv_B4;			//  61  skillLv_B4
		public int		standBySkillID_B5;	//  62  standBySkillID_B5
		public float	probability_B5;		//  63  probability_B5
		public int		skillLv_B5;			//  64  skillLv_B5
		public int		standBySkillID_B6;	//  65  standBySkillID_B6
		public float	probability_B6;		//  66  probability_B6
		public int		skillLv_B6;			//  67  skillLv_B6

		public int		hpPlusPoint;		//	68	Power_Up1
		public int		atkPlusPoint;		//	69	Power_Up2
		public int		skillPowerPlusPoint;//	70	Power_Up3
		public Size		size;				//  71  size
		/// <summary>
		/// The multi* IDs replace the A-slot skill IDs when InGameNetWorkManager reports a
		/// multiplayer game.
		/// </summary>
		public int		multiLeaderSkillId;   // 72 multileaderSkill
		public int		multiStandbySkillId1;  // 73 multiStandbySkillId1
		public int		multiStandbySkillId2;  // 74 multiStandbySkillId2
		public int		multiStandbySkillId3;  // 75 multiStandbySkillId3
		public int		multiStandbySkillId4;  // 76 multiStandbySkillId4
		public int		multiStandbySkillId5;  // 77 multiStandbySkillId5
		public int		multiStandbySkillId6;  // 78 multiStandbySkillId6
		/// <summary>
		/// キャラ毎の成長率定数取得
		/// </summary>
		/// <param name="_LV"></param>
		/// <returns></returns>
		private int Get_Maxlv_parcent( int _LV )
		{
			// Level 1 or below, or a maxLv of 1 or less, gives 0, which also keeps the division
			// below from using a zero divisor.
			if ( _LV <= 1 || maxLv <= 1 )
				return 0;
			
			// Maps level 1..maxLv linearly onto 0..100: with maxLv 50, level 25 gives 24/49*100 =
			// 48.98, rounded to 49; level 50 gives 100; level 60 gives 122, clamped to 100.
			int _max_par = Mathf.RoundToInt( ( _LV - 1f ) / ( (float)maxLv - 1f ) * 100f );
			return Mathf.Clamp( _max_par, 0, 100 );
		}

		public int HP_Growth( int LV )
		{
			// Fetched from DataLoader on each call; the curve row is then picked by the level
			// percentage.
			CharaLvMaster _master = DataLoader.GetMasterData<CharaLvMaster>();

			int _max_par = Get_Maxlv_parcent( LV );

			// Adds the multiplier's share of the gap between base and max: base 1000, max 3000 and
			// multiplier 0.5 give 1000 + floor(2000 * 0.5) = 2000. A multiplier above 1 goes past
			// the max.
			return m_hp + Mathf.FloorToInt( (float)(m_hp_Max - m_hp) * _master.GetLvParam( m_hp_Type, _max_par ).m_Param );
		}

		public int ATK_Growth( int LV )
		{
			CharaLvMaster _master = DataLoader.GetMasterData<CharaLvMaster>();
			
			int _max_par = Get_Maxlv_parcent( LV );

			// Same blend as HP_Growth, using the attack triple.
			return m_atk + Mathf.FloorToInt( (float)(m_Atk_Max-m_atk) * _master.GetLvParam( m_Atk_Type, _max_par ).m_Param );
		}

		public int SKILLPOWER_Growth( int LV )
		{
			CharaLvMaster _master = DataLoader.GetMasterData<CharaLvMaster>();
			
			int _max_par = Get_Maxlv_parcent( LV );

			// Same blend as HP_Growth, using the skill-power triple.
			return m_SP + Mathf.FloorToInt( (float)(m_SP_Max -m_SP) * _master.GetLvParam( m_SP_Type, _max_par ).m_Param );
		}

		public string GetTypeName()
		{
			return GetTypeName(type);
		}
		public static string GetTypeName(Type _type)
		{
			string text;

			// Maps each Type to its cached localized text; None, MAX and any undefined value fall
			// to the default, Detail_TYPE_0.
			switch (_type)
			{
				default:
					text = Detail_TYPE_0;
					break;

				case Type.Strength:
					text = Detail_TYPE_1;
					break;

				case Type.Attack:
					text = Detail_TYPE_2;
					break;

				case Type.Recovery:
					text = Detail_TYPE_3;
					break;

				case Type.Skill:
					text = Detail_TYPE_4;
					break;

				case Type.Support:
					text = Detail_TYPE_5;
					break;

				case Type.Strengthening:
					text = Detail_TYPE_6;
					break;

				case Type.Evolution:
					text = Detail_TYPE_7;
					break;

				case Type.PlusStrengthening:
					text = Detail_TYPE_8;
					break;

				case Type.SkillStrengthening:
					text = Detail_TYPE_9;
					break;

				case Type.Sale:
					text = Detail_TYPE_10;
					break;
			}

			return text;
		}

		/// <summary>
		/// Inserts the type name into the localized "Detail_TYPE" format string.
		/// </summary>
		public string GetDetailTypeName() { return string.Format(Localization.Get("Detail_TYPE"), GetTypeName()); }

		public string GetTrideName()
		{
			return GetTrideName( tribe );
		}

		public static string GetTrideName(Tribe _tribe)
		{
			string text;

			// Tribe counterpart of GetTypeName: fourteen named tribes each get their own key, and
			// None, MAX or an undefined value get Detail_TRIDE_0.
			switch (_tribe)
			{
				default:
					text = Detail_TRIDE_0;
					break;

				case Tribe.Plant:
					text = Detail_TRIDE_1;
					break;

				case Tribe.Insect:
					text = Detail_TRIDE_2;
					break;

				case Tribe.Dragon:
					text = Detail_TRIDE_3;
					break;

				case Tribe.God:
					text = Detail_TRIDE_4;
					break;

				case Tribe.Beast:
					text = Detail_TRIDE_5;
					break;

				case Tribe.Cryptid:
					text = Detail_TRIDE_6;
					break;

				case Tribe.RabidFang:
					text = Detail_TRIDE_7;
					break;

				case Tribe.DemiHuman:
					text = Detail_TRIDE_8;
					break;

				case Tribe.Magus:
					text = Detail_TRIDE_9;
					break;

				case Tribe.Satan:
					text = Detail_TRIDE_10;
					break;

				case Tribe.Demon:
					text = Detail_TRIDE_11;
					break;

				case Tribe.Devil:
					text = Detail_TRIDE_12;
					break;

				case Tribe.Puppet:
					text = Detail_TRIDE_13;
					break;
				case Tribe.OldDocuments:
					text = Detail_TRIDE_14;
					break;
			}

			return text;
		}

		/// <summary>
		/// Passes the tribe name to string.Format as the format text itself, with no arguments to
		/// insert.
		/// </summary>
		public string GetDetailTrideName() { return string.Format(GetTrideName()); }

		public int[] GetStandbyIDArray()
		{
			// Slot order follows A1..A6, so index i matches the same index in GetSkillLvArray and
			// GetProbabilityStandbyIDArray.
			int[] setIDArray = new int[ CharaMaster.ACTION_MAX ];

			setIDArray[0]	= this.standBySkillID_A1;
			setIDArray[1]	= this.standBySkillID_A2;
			setIDArray[2]	= this.standBySkillID_A3;
			setIDArray[3]	= this.standBySkillID_A4;
			setIDArray[4]	= this.standBySkillID_A5;
			setIDArray[5]	= this.standBySkillID_A6;

			return setIDArray;
		}

		public int[] GetStandbyIDArrayMulti()
		{
			int[] setIDArray = new int[ CharaMaster.ACTION_MAX ];

			setIDArray[0]	= this.multiStandbySkillId1;
			setIDArray[1]	= this.multiStandbySkillId2;
			setIDArray[2]	= this.multiStandbySkillId3;
			setIDArray[3]	= this.multiStandbySkillId4;
			setIDArray[4]	= this.multiStandbySkillId5;
			setIDArray[5]	= this.multiStandbySkillId6;

			return setIDArray;
		}

		// スタンバイスキルを持っているか確かめる
		public bool HasStandbySkill(int lv_unit)
		{
			// True when some slot unlocks at this level; in multiplayer the multi IDs are the ones
			// checked.
			return (GetStandbySkill_1(lv_unit) != 0);
		}

		// １番目に優先度の高いスタンバイスキルを取得する
		public int GetStandbySkill_1(int lv_unit)
		{
			int[] allstandby = GetStandbyIDArray();
			// The ID source switches with multiplayer mode, but the level thresholds below always
			// come from skillLv_A1..A6.
			if( InGameNetWorkManager.IsMulti() )	 allstandby = GetStandbyIDArrayMulti();
			else									 allstandby = GetStandbyIDArray();

			int[] alllevel = GetSkillLvArray();
			int val = 0;

			// Later slots overwrite earlier ones, so the result is the highest-index slot with a
			// nonzero ID whose level is reached, or 0 if none is. With levels {1,10,20,…}, IDs
			// {101,0,103,…} and lv_unit 15, slot 0 gives 101, slot 1 is skipped for ID 0, and slot
			// 2 needs 20, so 101 is returned.
			for (int i = 0; i < allstandby.Length; i++)
			{
				if (lv_unit >= alllevel[i] && allstandby[i] != 0)
				{
					val = allstandby[i];
				}
			}

			return val;
		}

		/// <summary>
		/// キャラのスタンバイスキルの発動確率を取得。
		/// </summary>
		/// <returns>The probability standby I Darray.</returns>
		public float[] GetProbabilityStandbyIDArray()
		{
			float[] setIDArray = new float[ CharaMaster.ACTION_MAX ];

			setIDArray[0] = this.probability_A1;
			setIDArray[1] = this.probability_A2;
			setIDArray[2] = this.probability_A3;
			setIDArray[3] = this.probability_A4;
			setIDArray[4] = this.probability_A5;
			setIDArray[5] = this.probability_A6;

			return setIDArray;
		}

		public int[] GetSkillLvArray()
		{
			int[] setIDArray = new int[ CharaMaster.ACTION_MAX ];

			setIDArray[0] = this.skillLv_A1;
			setIDArray[1] = this.skillLv_A2;
			setIDArray[2] = this.skillLv_A3;
			setIDArray[3] = this.skillLv_A4;
			setIDArray[4] = this.skillLv_A5;
			setIDArray[5] = this.skillLv_A6;

			return setIDArray;
		}

	}

	/// <summary>
	/// Numbering starts at 1, so a zero value matches no named rarity.
	/// </summary>
	public enum Rare
	{
		Rare_1 = 1,
		Rare_2,
		Rare_3,
		Rare_4,
		Rare_5,
		Rare_6,
		Rare_7,
		Rare_8,
		Rare_9,
		MAX,
	}

	/// <summary>
	/// The names double as sheet names in CharaLvMaster; there is no value 4, and a value with no
	/// matching sheet falls back to the _00_Ave sheet there.
	/// </summary>
	public enum LvType
	{
		_00_Ave = 0,
		_01_Normal = 1,
		_02_Fast,
		_03_Slow,

		_05_Fast_2 = 5,
		_06_Slow_2,
		MAX,

	}

	public enum ExpType
	{
		None = 0,
		Type1 = 1,
		Type2 = 2,
		Type3 = 3,
		Type4 = 4,
		Type5 = 5,
		MAX,
	}

	/// <summary>
	/// WITHOUTACTION comes after MAX, so any loop bounded by MAX leaves it out.
	/// </summary>
	public enum Range
	{
		Recovery = 0,
		Short,
		Middle,
		Long,
		MAX,
		WITHOUTACTION,	// 行動しないカード (属性なしのタイプ画像)
	}

	public enum Element
	{
		None = 0,
		Fire,
		Water,
		Wind,
		Light,
		Dark,
		Recovery,
		MAX,
	}

	public enum Type
	{
		None = 0,
		Strength,
		Attack,
		Recovery,
		Skill,
		Support,
		Strengthening,
		Evolution,
		PlusStrengthening,
		SkillStrengthening,
		Sale,			// 売却専用
		MAX,
	}

	public enum Tribe {
		None = 0,
		Plant,
		Insect,
		Dragon,
		God,
		Beast,
		Cryptid,
		RabidFang,
		DemiHuman,
		Magus,
		Satan,
		Demon,
		Devil,
        Puppet,
        OldDocuments,
		MAX
	}

	/// <summary>
	/// Starts at 1, so a default zero value is not a named size.
	/// </summary>
	public enum Size
	{
		Small = 1,
		Medium,
		Large,
	}

	private static string m_detail_TYPE_0 = null;
	private static string m_detail_TYPE_1 = null;
	private static string m_detail_TYPE_2 = null;
	private static string m_detail_TYPE_3 = null;
	private static string m_detail_TYPE_4 = null;
	private static string m_detail_TYPE_5 = null;
	private static string m_detail_TYPE_6 = null;
	private static string m_detail_TYPE_7 = null;
	private static string m_detail_TYPE_8 = null;
	private static string m_detail_TYPE_9 = null;
	private static string m_detail_TYPE_10 = null;
	/// <summary>
	/// Each getter calls Localization.Get on first access and keeps the result; once non-null, the
	/// stored text is reused for the rest of the run, while a null result is fetched again on the
	/// next access.
	/// </summary>
	private static string Detail_TYPE_0 { get { return	m_detail_TYPE_0	?? (m_detail_TYPE_0	= Localization.Get("Detail_TYPE_0")); } }
	private static string Detail_TYPE_1 { get { return	m_detail_TYPE_1	?? (m_detail_TYPE_1	= Localization.Get("Detail_TYPE_1")); } }
	private static string Detail_TYPE_2 { get { return	m_detail_TYPE_2	?? (m_detail_TYPE_2	= Localization.Get("Detail_TYPE_2")); } }
	private static string Detail_TYPE_3 { get { return	m_detail_TYPE_3	?? (m_detail_TYPE_3	= Localization.Get("Detail_TYPE_3")); } }
	private static string Detail_TYPE_4 { get { return	m_detail_TYPE_4	?? (m_detail_TYPE_4	= Localization.Get("Detail_TYPE_4")); } }
	private static string Detail_TYPE_5 { get { return	m_detail_TYPE_5	?? (m_detail_TYPE_5	= Localization.Get("Detail_TYPE_5")); } }
	private static string Detail_TYPE_6 { get { return	m_detail_TYPE_6	?? (m_detail_TYPE_6	= Localization.Get("Detail_TYPE_6")); } }
	private static string Detail_TYPE_7 { get { return	m_detail_TYPE_7	?? (m_detail_TYPE_7	= Localization.Get("Detail_TYPE_7")); } }
	private static string Detail_TYPE_8 { get { return	m_detail_TYPE_8	?? (m_detail_TYPE_8	= Localization.Get("Detail_TYPE_8")); } }
	private static string Detail_TYPE_9 { get { return	m_detail_TYPE_9	?? (m_detail_TYPE_9	= Localization.Get("Detail_TYPE_9")); } }
	private static string Detail_TYPE_10 { get { return	m_detail_TYPE_10	?? (m_detail_TYPE_10	= Localization.Get("Detail_TYPE_10")); } }

	private static string m_detail_TRIDE_0 = null;
	private static string m_detail_TRIDE_1 = null;
	private static string m_detail_TRIDE_2 = null;
	private static string m_detail_TRIDE_3 = null;
	private static string m_detail_TRIDE_4 = null;
	private static string m_detail_TRIDE_5 = null;
	private static string m_detail_TRIDE_6 = null;
	private static string m_detail_TRIDE_7 = null;
	private static string m_detail_TRIDE_8 = null;
	private static string m_detail_TRIDE_9 = null;
	private static string m_detail_TRIDE_10 = null;
	private static string m_detail_TRIDE_11 = null;
	private static string m_detail_TRIDE_12 = null;
	private static string m_detail_TRIDE_13 = null;
	private static string m_detail_TRIDE_14 = null;
	/// <summary>
	/// Same lazy caching as the type names, one key per Tribe case in GetTrideName.
	/// </summary>
	private static string Detail_TRIDE_0 { get { return	m_detail_TRIDE_0	?? (m_detail_TRIDE_0	= Localization.Get("Detail_TRIDE_0")); } }
	private static string Detail_TRIDE_1 { get { return	m_detail_TRIDE_1	?? (m_detail_TRIDE_1	= Localization.Get("Detail_TRIDE_1")); } }
	private static string Detail_TRIDE_2 { get { return	m_detail_TRIDE_2	?? (m_detail_TRIDE_2	= Localization.Get("Detail_TRIDE_2")); } }
	private static string Detail_TRIDE_3 { get { return	m_detail_TRIDE_3	?? (m_detail_TRIDE_3	= Localization.Get("Detail_TRIDE_3")); } }
	private static string Detail_TRIDE_4 { get { return	m_detail_TRIDE_4	?? (m_detail_TRIDE_4	= Localization.Get("Detail_TRIDE_4")); } }
	private static string Detail_TRIDE_5 { get { return	m_detail_TRIDE_5	?? (m_detail_TRIDE_5	= Localization.Get("Detail_TRIDE_5")); } }
	private static string Detail_TRIDE_6 { get { return	m_detail_TRIDE_6	?? (m_detail_TRIDE_6	= Localization.Get("Detail_TRIDE_6")); } }
	private static string Detail_TRIDE_7 { get { return	m_detail_TRIDE_7	?? (m_detail_TRIDE_7	= Localization.Get("Detail_TRIDE_7")); } }
	private static string Detail_TRIDE_8 { get { return	m_detail_TRIDE_8	?? (m_detail_TRIDE_8	= Localization.Get("Detail_TRIDE_8")); } }
	private static string Detail_TRIDE_9 { get { return	m_detail_TRIDE_9	?? (m_detail_TRIDE_9	= Localization.Get("Detail_TRIDE_9")); } }
	private static string Detail_TRIDE_10 { get { return	m_detail_TRIDE_10	?? (m_detail_TRIDE_10	= Localization.Get("Detail_TRIDE_10")); } }
	private static string Detail_TRIDE_11 { get { return	m_detail_TRIDE_11	?? (m_detail_TRIDE_11	= Localization.Get("Detail_TRIDE_11")); } }
	private static string Detail_TRIDE_12 { get { return	m_detail_TRIDE_12	?? (m_detail_TRIDE_12	= Localization.Get("Detail_TRIDE_12")); } }
	private static string Detail_TRIDE_13 { get { return	m_detail_TRIDE_13	?? (m_detail_TRIDE_13	= Localization.Get("Detail_TRIDE_13")); } }
	private static string Detail_TRIDE_14 { get { return	m_detail_TRIDE_14	?? (m_detail_TRIDE_14	= Localization.Get("Detail_TRIDE_14")); } }
}
