/*
 * Plain data holder for one character's values sent over the network: status figures such as HP,
 * attack, skill power and counts, motion and attack-type state, kept skill IDs, and correction
 * multipliers. It has no methods; every field is public and set by outside code.
 */
using System.Collections.Generic;
using UnityEngine;

// ネットワーク通信に送る基本キャラクタのデータ 
public class NetWorkCardData{

	public int m_id_chara = -1;
	public CharaMaster.Param m_Param = null;
	public SkillMaster.Param m_Skill = null;

	//CharacterStatus用 
	public int m_hp_ = 0;
	public float m_atk_LeaderSkill = 0;
	public float m_atk_Correction = 0;
	public int m_atk = 0;
	public float m_skillPower_LeaderSkill = 0;	//スキルに掛かる（内部処理）
	public float m_skillPower_Correction;	//スキルに掛かる（有利不利のみ）
	public int m_skillPower = 0;			//表記されてる値//内部処理用 
	public int m_recovery = 0;
	public int m_skillCount = 0;
	public int m_UserId = 0;
	
	public bool m_IsAttack = false;
	public bool m_IsSpecial = false;
	
	//ドラグラン用 
	public int m_turnleft_Dragoram = 0;
	
	public bool m_isDragoram;
	
	public bool m_IsAttackUp = false;//渡されたデータの番号が-1以下なら立たせずに飛ばす 
	public int m_AddAttack = 0;
	
	public int m_SkillState = 0;				//今のモーション状態 
	public int m_cnt_skill = 0;					//スキルのモーション状態 
	public int m_SkillTypeId;					//次の攻撃種類 
	public bool m_isCritical = false;			//クリティカルフラグ 
	
	
	public int m_Lv = 0;						//タマジじゃないキャラクターが使う 
	public int m_StandbySkillId = 0;			//スタンバイスキルのID 

	public int m_skillCountMax = 0;				//スキルを打つためのカウント 

	public bool m_isAuraEffectReady = false;	//オーラエフェクトスキルのリジェネ演出状態を必要とするかどうか 

	public bool m_IsMomonga = false;
	public bool m_IsATTACK_UP_ABNORMAL_UP = false; // 攻撃力アップ系がかかっていたら true
	public MomongaMaster.Param m_momongaMaster = null;	//マスターデータ(主に獲得経験値の参照用)

	//通常攻撃関連情報 
	public ActiveSkillState.NormalAttackType m_normalAttackType;
	public bool m_isAdditiveAttack = false;
	public bool m_isAdditiveWeakAttack = false;

	//保持しているスキル 
	public List<int> m_keepSkills = new List<int>();


	//スキル・ダメージ補正値対応 
	public MemoryPatch.SecureInt[] m_damageSrc = new MemoryPatch.SecureInt[] {
		new MemoryPatch.SecureInt(),	// 折り返す前
		new MemoryPatch.SecureInt()		// 折り返した後
	};

	/// <summary>
	/// These two slots pair by index with the two m_damageSrc slots and start at 1.0, so an unused
	/// correction leaves a value unchanged when multiplied.
	/// </summary>
	public float[] m_correctValue = new float[] {
		1.0f,	// 折り返す前
		1.0f	// 折り返した後
	};

	/// <summary>
	/// Both correction factors default to 1.0, the neutral multiplier.
	/// </summary>
	public float m_damageCorrect = 1.0f;	// ダメージの補正値
	public float m_skillCorrect = 1.0f;		// スキルの補正値
	/**
	 *  @brief          モンスター(味方)にかかっているダメージに対する倍率。
	 *
	 */
	public float m_mul_atk = 1.0f;			// ダメージにかかる乗算値(モンスター(味方))

	/// <summary>
	/// A string user ID kept beside the integer m_UserId; the two start as empty and zero.
	/// </summary>
	public string m_PlayerUserId = string.Empty;	// ユーザーId

}
