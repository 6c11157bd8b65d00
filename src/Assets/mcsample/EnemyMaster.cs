using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵マスタ.
/// 1ファイル1シート分のデータしか扱わない.
/// </summary>
public class EnemyMaster : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet {
		public string			name = string.Empty;
		public List<Param>		list = new List<Param>();
	}

	[System.Serializable]
	public class Param {
		/// <summary>
		/// Unity stores these fields by name in the asset, so renaming a field loses its saved
		/// value.
		/// </summary>
		public int			id;								// ID
		public string		name;							// モンスター名
		public int			hp;								// 敵HP
		public int			atk;							// 攻撃力
		public int			skillPower;						// スキル力
		public int			defense;						// 防御力
		public Size			size;							// サイズ
		public Element		element;						// 属性
		public Type			type;							// キャラタイプ
		public Tribe		tribe;							// 種族
		public int			skillId_1;						// スキルID1
		public int			skillId_2;						// スキルID2（未使用）
		public int			skillId_3;						// 逃げるスキル不要予定
		public int			turn;							// 消すまでのターン数
		public string		unitTexName;					// モンスター絵文字
		public int			exp;							// 獲得経験値
		public int			drop_unit_id;					// ドロップモンスターID
		public int			money;							// 獲得資金
		public float		rate_monster;					// モンスター出現確率
		public int			add_money;						// ガードゲージによる加算資金
		public float		rate_add_money;					// ガードゲージによる加算資金の比率
		public LvType		lvType;							// レベルタイプ
	}

	public enum Element								// 属性
	{
		None = 0,									// 属性なし
		Fire,										// 赤
		Water,										// 青
		Wind,										// 緑
		Light,										// 黄
		Dark,										// 紫
		/// <summary>
		/// MAX comes after Dark (5), so it equals 6. New elements must go before it to keep it a
		/// valid count.
		/// </summary>
		MAX,
	}
	public enum Size
	{
		/// <summary>
		/// Size starts at 1, so an unset field (0) holds no named size.
		/// </summary>
		Small = 1,
		Medium,
		Large,
	}
	public enum LvType
	{
		/// <summary>
		/// Several values are set by hand, which leaves 7, 14, 15, 17, 24, 25 and 27 unused. Assets
		/// store the number, so don't renumber existing entries.
		/// </summary>
		Type_R1_B = 1,			Type_R2_B,			Type_R3_B,			Type_R4_B,			Type_R5_B,			// 特殊ガチャランクのバトルダンジョン用
		Type_nn_1,										Type_nh_1 = 8,		Type_nh_2,								// 以下、ダンジョン用
		Type_na_1,			Type_na_2,				Type_nm_1,			Type_nm_2,
		Type_pn_1 = 16,									Type_ph_1 = 18,		Type_ph_2,								// 以下、ダンジョン用 (パラメータUpだけど、Lvは上がらない : 消す予定)
		Type_pa_1,			Type_pa_2,				Type_pm_1,			Type_pm_2,
		Type_bn_1 = 26,									Type_bh_1 = 28,		Type_bh_2,								// 以下、ダンジョン用 (Lv60限定 : 消す予定)
		Type_ba_1,			Type_ba_2,				Type_bm_1,			Type_bm_2,
		MAX,
	}
	public enum Type							// タイプ
	{
		None = 0,
		Strength,								// 強化
		Attack,									// 攻撃
		Recovery,								// 回復
		Skill,									// スキル
		Support,								// サポート
		Strengthening,							// 最大レベル加算
		Evolution,								// 進化
		PlusStrengthening,						// +強化
		SkillStrengthening,						// スキル強化
		Sale,									// 売却
		MAX,
	}
	public enum Tribe							// 種族
	{
		None = 0,								// なし
		Plant,									// 植物型
		Insect,									// 昆虫型
		Dragon,									// 竜型
		God,									// 神型
		Beast,									// 魔獣型
		Cryptid,								// 幻獣型
		RabidFang,								// 妖魔型
		DemiHuman,								// 半人型
		Magus,									// 魔人型
		Satan,									// 魔王型
		Demon,									// 魔族型
		Devil,									// 悪魔型
		Puppet,									// 人形型
		OldDocuments,							// 古書型
		MAX,
	}
}
