using UnityEngine;
using System.Collections.Generic;
using System;

public class SkillMaster : ScriptableObject
{

	/// <summary>
	/// Each sheet holds its own list of rows. Nothing here forces ids to be unique across sheets.
	/// </summary>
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
		public int id;
		public string name;
		public string name_or;
		/// <summary>
		/// The fields below are serialized by name, and their enum types are serialized by integer
		/// value.
		/// </summary>
		public int groupID;
		public SkillType skillType;
		public int count;
		public float value;
		public float subValue1;
		public float subValue2;
		public float subValue3;
		public float probability;
		public int turn;
		public Range range;
		public AttackSource atkSrc;
		public Element element;
		public int effectId;
		public int beforeEffectId; // 発動演出
		public int effectId_Recovery;// 回復演出	
		public int effectId_AttackBuff;// 攻撃UPスキル演出	
		public int seId_Start;// 開始SE	
		public int seId_Ballstic;// 発射SE	
		public int seId_Hit;    // 効果SE
		public int seId_Recovery; // 回復SE	
		public int seId_AttackBuff;// 攻撃バフSE
		public string texName;
		public int level_max;
		public CharaType charaType;
        public Tribe tribe;
		public string explanation;
        public bool isNeglectDeffense; // 防御無視か
        public int overlaidNum;   // 重ね掛け可能回数
        /// <summary>
        /// Picks which stat the skill's multiplier is applied to. See CorrectionType below.
        /// </summary>
        public CorrectionType correctionType; // 発動パラメータ計算種別
	}	

	/// スキル発動武器タイプ
	public enum SkillType
	{
		None,
		Attack,	/// 攻撃スキル
		Recovery,	/// 回復スキル
		Support,	/// 補助スキル
		FieldCard,	/// フィールドカードスキル
		Buff,	/// バフ
		AttackBuff,	/// 攻撃バフ
		DamageBuff,	/// ダメージバフ
		DeBuff,	/// デバフ
		Dot,	/// ダメージ
		Deck,	/// デッキ
		Extra, // エクストラスキル
	}
	/// スキル発動範囲タイプ
	public enum Range
	{
		None,
		One,	/// 1体
		All,	/// 全体
		Fixed_One,	/// 指定1体
		Fixed_All,	/// 指定全体
	}
	/// スキル発動依存値タイプ
	public enum AttackSource
	{
		None,
		Attack,	/// 攻撃力依存
		Defense,	/// 防御力依存
		SkillPower,	/// スキル攻撃力依存
		TotalHp,	/// 全体HP依存
		CurrentHp,	/// 現在HP依存
        TargetAtk,    /// 対象の攻撃依存 
        TargetSkillPow,  /// 対象のスキル攻撃力依存
        TargetTotalHp,   /// 対象の全体HP依存
        TargetCurHp,   /// 対象の現在HP依存 
        FixedDamage,    /// 固定ダメージ
        PlayerDamage,       /// プレイヤーが受けたダメージ
        TargetDamage,       /// 対象が受けたダメージ
	}

	/// スキル発動計算タイプ
	public enum Calc
	{
		None,
		Default,	/// 対象に依存した計算はしない
		Addition,	/// 加算
		Subtraction,	/// 減算
		Multiplication,	/// 乗算
		Division,	/// 除算
	}

	/// スキル発動属性タイプ
	public enum Element
	{
		/// <summary>
		/// The member order matches StandBySkillMaster.Element, so the integer values of the two
		/// enums line up.
		/// </summary>
		None,
		Fire,	/// 火
		Water,	/// 水
		Wind,	/// 風
		Light,	/// 光
		Dark,	/// 闇
		Recovery,		// 回復
		Unit,			// ユニット固有
	}

	/// スキル適応キャラタイプ
	public enum CharaType
	{
		/// <summary>
		/// None is pinned to 0xFF (255) so that 0 is unused. Strength is 1 and the rest count up
		/// from there: Sale is 10 and MAX is 11.
		/// </summary>
		None = 0xFF,
		Strength = 1,	// 強さ
		Attack,	// アタック
		Recovery,	// ヒール
		Skill,	// スキル
		Support,	// サポート
		Strengthening,	// 累計
		Evolution,	// 進化
		PlusStrengthening,	// +累計
		SkillStrengthening, // ～の絆
		Sale,       // 売る
		MAX,
	}

	/// スキル倍率計算タイプ
	public enum CorrectionType
	{
		None = 0,		// なし
		Attack,			// 攻撃数値
		SkillPower,		// スキル攻撃力
		Defense,		// 防御力
		Vague,			// 曖昧系 (補正対象を特定しない)
	}

	/// 種族
	public enum Tribe {
		None,
		Plant,			// 植物系
		Insect,			// 虫系
		Dragon,			// ドラゴン
		God,			// 神
		Beast,			// 獣
		Cryptid,		// 謎生物
		RabidFang,		// 狂犬
		DemiHuman,		// 半人
		Magus,			// 魔術師
		Satan,			// 悪魔
		Demon,
		Devil,
		Puppet,
		OldDocuments,
		/// <summary>
		/// MAX is 15, one past OldDocuments (14). Insert new tribes before MAX so that it stays the
		/// count.
		/// </summary>
		MAX,
	}
}
