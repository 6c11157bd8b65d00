/*
 * Defines standby skills as serializable rows grouped into named sheets, with enums for type,
 * range, element, scaling source, target character type, tribe and multi-range condition. Each
 * Param row is plain data, but it can also be cloned through its copy constructor. A row can also
 * report whether it is a recovery skill and give the localized sprite name for its type. Sprite
 * names are looked up through Localization.Get and kept in static fields shared by every Param.
 * Once a non-null name is cached, it stays fixed for the rest of the run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StandBySkillMaster : ScriptableObject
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

	[System.Serializable]
	public enum SheetType {
		MasterData,
		Indexer,
	}

	

	/// <summary>
	/// prapety
	/// </summary>
	[System.Serializable]
	public class Param
	{
		public int id;
		public string effectDescription;
		public string name;
		public string name_or;
		public int groudID;
		public Type type;
		public float value;
		public float subValue1;
		public float subValue2;
		public float subValue3;
		public Range range;
		public Element element;
		public int effectID_Ballstic;
		public int effectID_Hit;
		public int effectID_Recovery;
		public int effectID_AttackBuff;
		public int seId_Ballstic;
		public int seId_Hit;
		public int seId_Recovery;
		public int seId_AttackBuff;
		public Bonus bonus;
		public CharaType charaType;
		public Tribe charaTribe1;	// キャラ種族1
		public Tribe charaTribe2;	// キャラ種族2
		public Tribe charaTribe3;	// キャラ種族3
		public MainSource mainSrc;
		public float damageWait;
		public float skillWait;
		public MultiRange multiRange;

		/// <summary>
		/// Lazy caches for the type sprite names; being static, one lookup serves all Param
		/// instances, and null means not fetched yet.
		/// </summary>
		static string	m_SSkillTypeSpriteName_Attack = null;
		static string	m_SSkillTypeSpriteName_Recovery = null;
		static string	m_SSkillTypeSpriteName_Support = null;
		static string	m_SSkillTypeSpriteName_Buff = null;
		static string	m_SSkillTypeSpriteName_DeBuff = null;
		static string	m_SSkillTypeSpriteName_FieldCard = null;
		static string	m_SSkillTypeSpriteName_Deck = null;
		static string	m_SSkillTypeSpriteName_Special = null;
		static string	m_SSkillTypeSpriteName_None = null;

		/// <summary>
		/// Keeps every field at its default; it must be written out because declaring the copy
		/// constructor removes the implicit parameterless one.
		/// </summary>
		public Param() {

		}
		/// <summary>
		/// Copies every instance field one by one, and a null source throws NullReferenceException.
		/// A field added to Param must also be added here, or copies keep its default value. The
		/// static sprite-name caches are shared and need no copying.
		/// </summary>
		public Param(Param source)
		{
			this.id					= source.id;
			this.effectID_Ballstic	= source.effectID_Ballstic; 
			this.effectID_Hit		= source.effectID_Hit; 
			this.effectDescription	= source.effectDescription;
			this.name				= source.name;
			this.name_or			= source.name_or;
			this.groudID			= source.groudID;
			this.effectID_Recovery	= source.effectID_Recovery;
			this.effectID_AttackBuff	= source.effectID_AttackBuff;
			this.type				= source.type;
			this.value				= source.value;
			this.subValue1			= source.subValue1;
			this.subValue2			= source.subValue2;
			this.subValue3			= source.subValue3;
			this.range				= source.range;
			this.element			= source.element;
			this.seId_Ballstic		= source.seId_Ballstic; 
			this.seId_Hit			= source.seId_Hit;
			this.seId_Recovery		= source.seId_Recovery;
			this.seId_AttackBuff	= source.seId_AttackBuff;
			this.bonus				= source.bonus;
			this.charaType			= source.charaType;
			this.charaTribe1		= source.charaTribe1;
			this.charaTribe2		= source.charaTribe2;
			this.charaTribe3		= source.charaTribe3;
			this.mainSrc			= source.mainSrc; 
			this.damageWait			= source.damageWait;
			this.skillWait			= source.skillWait;
			this.multiRange			= source.multiRange;
		}

		/// <summary>
		/// A skill counts as recovery when its element is Recovery or when StandbySkillTrace
		/// reports its group ID as recovery. Because |= does not short-circuit, the
		/// StandbySkillTrace check runs even when the element already decides the answer.
		/// </summary>
		public bool IsRecovery()
		{
			bool isRecovery = false;
			isRecovery |= this.element == Element.Recovery;
			isRecovery |= StandbySkillTrace.IsRecoveryStandbySkill(this.groudID);
			return isRecovery;
		}

		/// <summary>
		/// Returns the cached sprite name for this row's type; a value outside the listed members,
		/// such as a cast integer, gets the None name.
		/// </summary>
		public string M_TypeDetileSpriteName
		{
			get
			{
				switch ( this.type )
				{
					case Type.None:			return M_SSkillTypeSpriteName_None;
					case Type.Attack:		return M_SSkillTypeSpriteName_Attack;
					case Type.Recovery:		return M_SSkillTypeSpriteName_Recovery;
					case Type.Support:		return M_SSkillTypeSpriteName_Support;
					case Type.Buff:			return M_SSkillTypeSpriteName_Buff;
					case Type.DeBuff:		return M_SSkillTypeSpriteName_DeBuff;
					case Type.FieldCard:	return M_SSkillTypeSpriteName_FieldCard;
					case Type.Deck:			return M_SSkillTypeSpriteName_Deck;
					case Type.Special:		return M_SSkillTypeSpriteName_Special;
					default: 				return M_SSkillTypeSpriteName_None;
				}
			}
		}

		
		/// <summary>
		/// Each getter returns its cached name or fetches it by key and stores it; if
		/// Localization.Get returns null, the next access tries again.
		/// </summary>
		string M_SSkillTypeSpriteName_None { get { return m_SSkillTypeSpriteName_None ?? (m_SSkillTypeSpriteName_None = Localization.Get("Detail_SkillType_SpriteName_None")); } }
		string M_SSkillTypeSpriteName_Attack { get { return m_SSkillTypeSpriteName_Attack ?? (m_SSkillTypeSpriteName_Attack = Localization.Get("Detail_SkillType_SpriteName_Attack")); } }
		string M_SSkillTypeSpriteName_Recovery { get { return m_SSkillTypeSpriteName_Recovery ?? (m_SSkillTypeSpriteName_Recovery = Localization.Get("Detail_SkillType_SpriteName_Recovery")); } }
		string M_SSkillTypeSpriteName_Support { get { return m_SSkillTypeSpriteName_Support ?? (m_SSkillTypeSpriteName_Support = Localization.Get("Detail_SkillType_SpriteName_Support")); } }
		string M_SSkillTypeSpriteName_Buff { get { return m_SSkillTypeSpriteName_Buff ?? (m_SSkillTypeSpriteName_Buff = Localization.Get("Detail_SkillType_SpriteName_Buff")); } }
		string M_SSkillTypeSpriteName_DeBuff { get { return m_SSkillTypeSpriteName_DeBuff ?? (m_SSkillTypeSpriteName_DeBuff = Localization.Get("Detail_SkillType_SpriteName_DeBuff")); } }
		string M_SSkillTypeSpriteName_FieldCard { get { return m_SSkillTypeSpriteName_FieldCard ?? (m_SSkillTypeSpriteName_FieldCard = Localization.Get("Detail_SkillType_SpriteName_FieldCard")); } }
		string M_SSkillTypeSpriteName_Deck { get { return m_SSkillTypeSpriteName_Deck ?? (m_SSkillTypeSpriteName_Deck = Localization.Get("Detail_SkillType_SpriteName_Deck")); } }
		string M_SSkillTypeSpriteName_Special { get { return m_SSkillTypeSpriteName_Special ?? (m_SSkillTypeSpriteName_Special = Localization.Get("Detail_SkillType_SpriteName_Special")); } }
		
	}	

	/// <summary>
	/// スタンバイスキルタイプ
	/// </summary>
	public enum Type
	{
		/// <summary>
		/// Assets store enum fields by integer value, so inserting members anywhere but the end
		/// changes the meaning of rows already saved.
		/// </summary>
		None,
		Attack,
		Recovery,
		Support,
		Buff,
		DeBuff,
		FieldCard,
		Deck,
		Special,
	}
	
	/// <summary>
	/// アイテム枠ボーナスタイプ
	/// </summary>
	public enum Bonus
	{
		None,
		Number,
	}

	/// <summary>
	/// アイテム枠範囲タイプ
	/// </summary>
	public enum Range
	{
		/// <summary>
		/// There is no None member here: One is 0, so a row whose range is never set reads as One.
		/// </summary>
		One,	// 1体
		Line,	// 3体
		All,	// 全体
		Chain_Second,	// 連鎖効果（２つ目）
		Chain_Third,	// 連鎖効果（３つ目）
		Chain_Fourth,	// 連鎖効果（４つ目）
		Chain_Second_to_Forth,	// 連鎖効果（２～４つ目）
		Myself,	// 自分自身
		Fixing_One,	// 固定（1体）
		Fixing_All,	// 固定（全体）
		MyUnique,   // ユニット固有
	}

	/// <summary>
	/// アイテム枠依存値タイプ
	/// </summary>
	public enum MainSource
	{
		/// <summary>
		/// None sits at 0xFF (255) so that Attack can be 0; a field left at the default 0 therefore
		/// means Attack, not None.
		/// </summary>
		None = 0xFF,
		Attack = 0,	// 攻撃力依存
		SkillPower,	// スキル攻撃力依存
		Deffence,	// 防御力依存
		TotalHP,	// 全体HP依存
		CurHP,	// 現在HP依存
		Damage,	// 総ダメージ依存（ターン開始時にリセット）
		Damaged,	// 総被ダメージ（ターン開始時にリセット）
		Skill,	//スキル依存
	}

	/// <summary>
	/// アイテム枠属性タイプ
	/// </summary>
	public enum Element
	{
		None,	// なし
		Fire,	// 火
		Water,	// 水
		Wind,	// 風
		Light,	// 光
		Dark,	// 闇
		Recovery,	// 回復
		Unit,		// ユニット固有
	}

	/// <summary>
	/// アイテム枠適応キャラタイプ
	/// </summary>
	public enum CharaType
	{
		/// <summary>
		/// None is 0xFF and Strength starts at 1, so the default 0 matches no named member.
		/// </summary>
		None = 0xFF,	// なし
		Strength = 1,	// 強さ
		Attack,	// アタック
		Recovery,	// ヒール
		Skill,	// スキル
		Support,	// サポート
		Strengthening,	// 強化
		Evolution,	// 進化
		PlusStrengthening,	// +強化
		SkillStrengthening,	// ～の絆
		Sale,       // 売る
	}

	/// <summary>
	/// 種族
	/// </summary>
	public enum Tribe {
		/// <summary>
		/// MAX follows OldDocuments (14), so it equals 15, the number of values from None through
		/// OldDocuments.
		/// </summary>
		None,
		Plant,	// 植物系
		Insect,	// 虫系
		Dragon,	// ドラゴン
		God,	// 神
		Beast,	// 獣
		Cryptid,//謎生物
		RabidFang,//狂犬
		DemiHuman,//半人
		Magus,		// 魔術師
		Satan,	// サタン
		Demon,
		Devil,	// 悪魔
		Puppet,
		OldDocuments,	// 旧書類
		MAX,
	}

	/// <summary>
	/// 複合条件タイプ
	/// </summary>
	public enum MultiRange
	{
		/// <summary>
		/// SELF is 0, so rows default to the self-limited condition.
		/// </summary>
		SELF,	// 限定条件／自分自身
		All_PLAYER,	// 限定条件／全体
	}	
}
