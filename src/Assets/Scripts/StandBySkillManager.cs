/*
 * Runs standby skills during battle and keeps the shared correction state they leave behind.
 * SetStandBySkill rolls which standby skills each card holds into a 6x6 id table. When a skill
 * fires, WaitForStandbySKill runs StandbySkillAction, which plays the start effects and the name
 * label, then calls PlayEffect. PlayEffect classifies the skill with a StandbySkillTrace and sends
 * it to the attack, recovery or support handler. Support handlers add multipliers and bitmasks
 * into one UnitCommonParam, which DamageToPlayer and DamageToEnemy_Attack later read to scale
 * damage. ResetSupport clears that state, the card and enemy corrections, and in multiplayer sends
 * the cleared values.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CybeVex;




/// <summary>
/// Derives from SingletonMonoBehaviour, the same base used for the other managers this class
/// reaches through SingletonMonoBehaviour&lt;T&gt;.Instance.
/// </summary>
public class StandBySkillManager : SingletonMonoBehaviour<StandBySkillManager>
{

	// 外部データ
	StandBySkillMaster master = null;
	

	/// <summary>
	/// スキル補正値、スキル発動判定値での参照で使用されるスキル
	/// </summary>
	MomongaSkill_S_Master m_MomongaSkill_S_Master;


	/// <summary>
    /// 許容ダメージ判定を使用する際のダメージ軽減回数
	/// </summary>
	int	m_DamageCutCount = 0;

	/// <summary>
	/// StandbySkillAction instantiates this prefab into m_SkillName only when no label exists. The
	/// end callback in WaitForStandbySKill destroys that label and nulls the field, so at most one
	/// label lives at a time.
	/// </summary>
	public StandbySkillIcon 	m_SkillNamePrefab;
	StandbySkillIcon			m_SkillName;
	
	public CybeVex.SoundData	m_CutinAppeal;		// し～くれっと～ちゃんねりんぐ！
	public CybeVex.SoundData	m_CutinCountUp;		// ちぇんじんぐうぇぽん
	public CybeVex.SoundData	m_CutinSkill;		// おーばーどらいぶ

	/// <summary>
	/// Classification of the skill fired most recently. PlayEffect rebuilds it on every call, and
	/// the branch handlers and StandbySkillAttackAdditionalEffect read its branch fields, so they
	/// always see the last PlayEffect's skill.
	/// </summary>
	[System.NonSerialized]
	private StandbySkillTrace	skillTrace;
	
	/// <summary>
	/// Indexed [unit, slot]. Each row belongs to one unit index and each column to one standby
	/// slot, and 0 means the slot has no skill. SetStandBySkill fills one row per card.
	/// </summary>
	int[,] standbySkillID_A = new int[6, 6];

	[System.NonSerialized]
	private	StandBySkillManager.UnitCommonParam	commonParam = new StandBySkillManager.UnitCommonParam();

	/// <summary>
	/// Skill ids already accepted by IsDamageCut, so the same id applies its cut only once until
	/// ResetSupport clears the list.
	/// </summary>
	List<int> m_KeepSkillId	= new List<int>();						// 保存用 スキルIdで判断

	/// <summary>
	/// In multiplayer, ResetSupport fills this with the cleared correction values and passes it to
	/// SendParam_StandbySkillData.
	/// </summary>
	public NetWorkStandbySkillData m_NetWorkSkillData = new NetWorkStandbySkillData();			// 送信用、スキルの補正などの情報
	
	
	// -----------------------------------------
	
	public StandBySkillMaster Master
	{
		get{ return master; }
		set{ master = value;}
	}

	/// <summary>
	/// スキル補正値 、判定値での参照で使用されるスキル
	/// </summary>
	public MomongaSkill_S_Master MomongaSkill_S_Master
	{
		get{ return m_MomongaSkill_S_Master; }
		set{ m_MomongaSkill_S_Master = value;}
	}
	
	// 補正用データ
	public StandBySkillManager.UnitCommonParam GetCorrectionParam_UnitCommon(){
		return commonParam;
	}
	
	public void SetCorrectionParam_UnitCommon(StandBySkillManager.UnitCommonParam value){
		// A null value leaves the properties below unusable until ResetSupport runs, since that
		// method re-creates the object when it finds null.
		commonParam = value;
	}

	
	#region スキル補正値のpropaty

	/// <summary>
	/// The element arrays hold 6 entries indexed by the element enum's int value. The type arrays
	/// further down hold 12 entries indexed by the chara type's int value. The private setters only
	/// block reassignment; callers can still change the array contents.
	/// </summary>
	public float[] m_SupportElementDownValue
	{
		get{ return commonParam.m_SupportElementDownValue; }
		private set{ commonParam.m_SupportElementDownValue = value; }
	}
	public float[] m_SupportElementUpValue
	{
		get{ return commonParam.m_SupportElementUpValue; }
		private set{ commonParam.m_SupportElementUpValue = value; }
	}
	public float[] m_SupportTypeDownValue
	{
		get{ return commonParam.m_SupportTypeDownValue; }
		private set{ commonParam.m_SupportTypeDownValue = value; }
	}
	public float[] m_SupportTypeUpValue
	{
		get{ return commonParam.m_SupportTypeUpValue; }
		private set{ commonParam.m_SupportTypeUpValue = value; }
	}
	public float m_SupportDownValue
	{
		get{ return commonParam.m_SupportDownValue; }
		private set{ commonParam.m_SupportDownValue = value; }
	}
	public float m_SupportUpValue
	{
		get{ return commonParam.m_SupportUpValue; }
		private set{ commonParam.m_SupportUpValue = value; }
	}
	/// <summary>
	/// Bitmask properties. A set bit, placed by ElementBitConvert or TypeBitConvert, tells the
	/// damage methods that the matching array entry is active, so a value added without its bit is
	/// ignored.
	/// </summary>
	public int SupportElementDownBit
	{
		get{ return commonParam.SupportElementDownBit; }
		private set{ commonParam.SupportElementDownBit = value; }
	}
	public int SupportElementUpBit
	{
		get{ return commonParam.SupportElementUpBit; }
		private set{ commonParam.SupportElementUpBit = value; }
	}
	public int SupportTypeDownBit
	{
		get{ return commonParam.SupportTypeDownBit; }
		private set{ commonParam.SupportTypeDownBit = value; }
	}
	public int SupportTypeUpBit
	{
		get{ return commonParam.SupportTypeUpBit; }
		private set{ commonParam.SupportTypeUpBit = value; }
	}
	/// <summary>
	/// Only ResetSupport writes this here, setting it to 0; GetStandbySkillRateMonster exposes it.
	/// </summary>
	public float m_SupportRateMonster
	{
		get{ return commonParam.m_SupportRateMonster; }
		private set{ commonParam.m_SupportRateMonster = value; }
	}
	public bool m_SupportInvincible
	{
		get{ return commonParam.m_SupportInvincible; }
		private set{ commonParam.m_SupportInvincible = value; }
	}
	public bool m_SupportDefenseZero
	{
		get{ return commonParam.m_SupportDefenseZero; }
		private set{ commonParam.m_SupportDefenseZero = value; }
	}
	public float m_SupportPoisonUpValue
	{
		get{ return commonParam.m_SupportPoisonUpValue; }
		private set{ commonParam.m_SupportPoisonUpValue = value; }
	}

	/// <summary>
	/// Buff17 adds to this rate and ResetSupport zeroes it. In multiplayer the reset value is
	/// copied into m_NetWorkSkillData.
	/// </summary>
	public float NormalAttackCutRate
	{
		get{ return commonParam.normalAttackCutRate; }
		private set{ commonParam.normalAttackCutRate = value; }
	}
	public float SkillAttackCutRate
	{
		get{ return commonParam.skillAttackCutRate; }
		private set{ commonParam.skillAttackCutRate = value; }
	}
	/// <summary>
	/// Multiplier for Number-bonus standby attacks in single play. UnitCommonParam starts it at
	/// -1f, so SetMultiATK must run before DamageToEnemy_StandbySkillAttack takes that path.
	/// ResetSupport does not reset it.
	/// </summary>
	public float multi_atk
	{
		get{ return commonParam.multi_atk; }
		private set{ commonParam.multi_atk = value; }
	}

	#endregion
	

	
	public void SetMultiATK(float multi_atk)
	{
		// Writes through the private setter into commonParam, so replacing commonParam afterwards
		// drops this value.
		this.multi_atk = multi_atk;
	}
	
	
	public bool IsMulti()
	{
		// Every multiplayer branch in this class depends on this static check.
		return InGameNetWorkManager.IsMulti();
	}
	
	/// <summary>
	/// プレイヤーが受けるダメージをスタンバイスキルで補正
	/// </summary>
	/// <returns>補正後のダメージ</returns>
	/// <param name="damage">Damage.</param>
	public int DamageToPlayer(DungeonNetWork.DungeonDATA.EnemyMasterDATA param, int damage)
	{
		// Passes a damage factor through the leader-skill correction of type
		// Skill_CorrectionDamageSelf. It is applied to the element and type cuts only, not to the
		// flat m_SupportDownValue cut.
		System.Func<float, float> cardBonus	= ( val => SingletonMonoBehaviour<DeckData>.Instance.leaderSkillCorrectionParam.Correction_Float(val, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionDamageSelf));
	
		// Zero damage skips every reduction below. The invincibility check after this block still
		// runs.
		if(damage != 0)
		{
			int element = (int)param.m_Element;
			
			LHDebug.Log("DamageToEnemy damage = " + damage + " param.element " + param.m_Element + " SupportElementDownBit " + SupportElementDownBit +
				" element_ " + element + " ElementBitConvert((int)param.element) " + ElementBitConvert((int)param.m_Element) );
			// The enemy element's int becomes a bit through ElementBitConvert. Element 0 converts
			// to 0, so it never matches any set bit.
			if((SupportElementDownBit & ElementBitConvert((int)param.m_Element)) != 0)
			{
				// A cut of 1 or more becomes factor -1. Unless the leader correction turns it
				// positive, the else branch then gives 1 damage instead of 0. Example: cut 0.3
				// gives factor 0.7, so 1000 becomes 700 before leader correction.
				float value	= 1f - m_SupportElementDownValue[element] <= 0f ? -1f : 1f - m_SupportElementDownValue[element];
				value		= cardBonus(value);
				if( value > 0f )
				{
					// バフの軽減量からの計算
					damage = Mathf.FloorToInt(damage * value);
				}
				else
				{
					// Damage floor of 1 for a full element cut.
					damage = 1;
				}
			}
			
			int type = (int)param.m_Type;
			
			LHDebug.Log("DamageToEnemy damage = " + damage + " param.type " + param.m_Type + " SupportTypeDownBit " + SupportTypeDownBit +
				" type_ " + type + " TypeBitConvert((int)param.type) " + TypeBitConvert((int)param.m_Type) );
			// TypeBitConvert maps type n (0 to 8) to 1 << (n + 1). For example, type 2 tests bit
			// value 8, the same bit Buff21 sets for charaType 2.
			if((SupportTypeDownBit & TypeBitConvert((int)param.m_Type)) != 0)
			{
				// Same rule as the element cut: 1 minus the accumulated type cut, with -1 marking
				// a cut of 1 or more.
				float value	= 1f - m_SupportTypeDownValue[type] <= 0f ? -1f : 1f - m_SupportTypeDownValue[type];
				value		= cardBonus(value);
				if( value > 0f )
				{
					// バフの軽減量からの計算
					damage = Mathf.FloorToInt(damage * value);
				}
				else
				{
					// Damage floor of 1 for a full type cut.
					damage = 1;
				}
			}
			
			// The flat cut is applied last and multiplies onto the earlier results. With no leader
			// correction, 1000 with element cut 0.3 gives 700, type cut 0.2 gives 560, and flat
			// 0.1 gives 504. Unlike the branches above, this step has no floor of 1.
			if(m_SupportDownValue > 0)
			{
				damage = Mathf.FloorToInt (damage * (1.0f - m_SupportDownValue));
			}
		}
		
		// Invincibility overrides every step above, including zero input.
		if(m_SupportInvincible){
			damage = 0;
		}
		LHDebug.Log("DamageToPlayer element " + param.m_Element + " damage " + damage );
		return damage;
	}
	
	
	/// <summary>
	/// 	DamageToEnemyのカード攻撃バージョンのOverload
	/// </summary>
	/// <returns>The to enemy.</returns>
	/// <param name="damage">Damage.</param>
	public int DamageToEnemy_Attack(CardData cardData, CharaMaster.Param pParam, DungeonNetWork.DungeonDATA.EnemyMasterDATA eParam, EnemyData eData,int damage)
	{
		// 無効化発動判定
		if( eData.e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.INVALID_STANDBYSKILL) )
		{
			// When the enemy's INVALID_STANDBYSKILL counter is active, the raw damage comes back
			// untouched. Even the PlayerStatusAilement bonus at the end is skipped.
			return damage;
		}

		// Zero damage skips the multipliers but still reaches the final status bonus, where it
		// stays 0.
		if(damage != 0)
		{
			// A card flagged by Buff25 deals 3x damage to a poisoned enemy and 2x otherwise. This
			// runs first, so the later multipliers scale the raised value.
			if( cardData.IsATTACK_UP_ABNORMAL_UP)
			{
				if( eData.statusAilement.IsAilement( EnemyStatusAilement.STATUS.POISON) ) {
					damage = Mathf.FloorToInt(damage * 3);
				}else{
					damage = Mathf.FloorToInt(damage * 2);
				}
				
			}
			
			int element = (int)eParam.m_Element;
			LHDebug.Log("DamageToEnemy damage = " + damage + " eParam.element " + eParam.m_Element + " SupportElementUpBit " + SupportElementUpBit +
				" element_ " + element + " ElementBitConvert((int)eParam.element) " + ElementBitConvert((int)eParam.m_Element) );
			// The element-up bit is set by Buff19 through ElementBitConvert, the same mapping used
			// here.
			if((SupportElementUpBit & ElementBitConvert((int)eParam.m_Element)) != 0)
			{
				// The accumulated value is the multiplier itself, not 1 plus the value. Example:
				// value 1.5 turns 400 into 600.
				float value = m_SupportElementUpValue[element];
				
				damage = Mathf.FloorToInt(damage * value);
			}
			
			int type = (int)eParam.m_Type;
			LHDebug.Log("DamageToEnemy damage = " + damage + " eParam.type " + eParam.m_Type + " SupportTypeUpBit " + SupportTypeUpBit +
				" type_ " + type + " TypeBitConvert((int)eParam.type) " + TypeBitConvert((int)eParam.m_Type) );
			if((SupportTypeUpBit & TypeBitConvert((int)eParam.m_Type)) != 0)
			{	
				// The type-up value is likewise used directly as the multiplier; Buff22
				// accumulates it.
				float value = m_SupportTypeUpValue[type];
				damage = Mathf.FloorToInt(damage * value);
			}
			
			if(m_SupportUpValue > 0)
			{
				// Only the extra part, floor(damage * m_SupportUpValue) - damage, goes through the
				// leader correction before it is added. Example: 600 with 1.2 gives a diff of 120,
				// which is then corrected and added to 600.
				int diff = Mathf.FloorToInt (damage * m_SupportUpValue) - damage;
				diff = cardData.leaderSkillCorrectionParam.Correction_Int((float)diff, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionNormalDamageTarget);
				
				damage += diff;
			}
		}

		// The final multiplier comes from the player's status ailments and is applied on every
		// path that reaches here.
		float res = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.NumberBonusCorrection();		// プレイヤーステータス異常関連での全体補正
		return Mathf.FloorToInt(damage * res);
	}

	
	public void AttackSourceCorrect( StandBySkillMaster.Param param, CardData attacker, EnemyData targetEnemy )
	{
		// Only STATE_ABNORMAL_SUICIDE is handled. It overwrites param.value with subValue1 when
		// the target has any ailment. Param is a class, so every holder of this object sees the
		// changed value.
		SkillIndex index	= (SkillIndex)param.id;
		switch( index )
		{
			case SkillIndex.STATE_ABNORMAL_SUICIDE:
			{
				if( targetEnemy.statusAilement.IsAnyAilement )
				{
					param.value	= param.subValue1;
				}
				break;
			}
		}
	}

	/// <summary>
	/// 	DamageToEnemyのStandbySkill攻撃バージョンのOverload
	/// </summary>
	/// <returns>The to enemy.</returns>
	/// <param name="damage">Damage.</param>
	public int DamageToEnemy_StandbySkillAttack(StandBySkillMaster.Param pParam, CardData cardData, int damage)
	{
		if(damage != 0)
		{
			// Only RESUSCITATION changes the damage in this switch. Every other id keeps the
			// damage and moves on to the bonus step.
			SkillIndex index	= (SkillIndex)pParam.id;
			switch( index )
			{
				case SkillIndex.RESUSCITATION:
					// The HP-rate tiers are tested from lowest to highest, and the first match
					// wins: up to 0.09 gives x2, up to 0.30 x1.75, up to 0.50 x1.5, up to 0.80
					// x1.2, and above 0.80 no change. Example: rate 0.25 turns 1000 into 1750.
					if(SingletonMonoBehaviour<DeckData>.Instance.HpRate <= 0.09f){
						damage = Mathf.FloorToInt(damage * 2.00f);
					}else if(SingletonMonoBehaviour<DeckData>.Instance.HpRate <= 0.30f){
						damage = Mathf.FloorToInt(damage * 1.75f);
					}else if(SingletonMonoBehaviour<DeckData>.Instance.HpRate <= 0.50f){
						damage = Mathf.FloorToInt(damage * 1.50f);
					}else if(SingletonMonoBehaviour<DeckData>.Instance.HpRate <= 0.80f){
						damage = Mathf.FloorToInt(damage * 1.20f);
					}
					break;
					
				default:
					// nop
					break;
			}
		}

		// Only Number-bonus skills are scaled here. Any other bonus type returns the floored
		// damage unchanged.
		if (pParam.bonus == StandBySkillMaster.Bonus.Number)
		{
			//マルチであるか？でユニットカウントを変える
			if( IsMulti() )
			{
				int member = 1;
				// Counts this user's attacking units with no element filter. The starting value of
				// 1 is overwritten at once.
				member = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.MultiGetAttackUnitCount( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, CharaMaster.Element.None );

				// BattleLogic converts the unit count into the rate that the damage is multiplied
				// by.
				float rate = BattleLogic.GetNumberBonusCorrectionRate( member );
				return Mathf.FloorToInt( damage * rate);
			}
			else
			{
				// Single play uses the stored multi_atk instead of a live unit count.
				return Mathf.FloorToInt(damage * multi_atk);
			}
		}
		return Mathf.FloorToInt((float)damage);
	}
	
	
	// 以下　サーバから来たデータを
	// 専用、もしくは、共通理正値に変換する関数群

	
	public int[,] GetStandbySkillID()
	{
		// Returns the live table, so changes made by the caller land in this manager.
		return standbySkillID_A;
	}	
	
	public void SetStandbySkillID(int[,] ids)
	{
		 // Replaces the table by reference. Later reads assume its rows and columns still cover
		 // every index callers pass.
		 standbySkillID_A = ids;
	}

	public int[] GetStandbySkillID( int id_unit )
	{
		// The result length comes from GetLength(0), the row count, yet the loop walks columns.
		// This relies on the table being square, as the 6x6 default is.
		int[] res = new int[standbySkillID_A.GetLength(0)];
		for (int i = 0; i < res.Length; ++i)
		{
			res[i] = standbySkillID_A[id_unit,i];
		}
		
		return res;
	}

	// スタンバイ取得
	public StandBySkillMaster.Param GetStandbySkillParam(int standBySkillId, bool isMomonga)
	{
		// The isMomonga flag picks which master to read. The skill id is used directly as the list
		// position, so it must be a valid index into that sheet.
		if( ! isMomonga )
		{
			return Master.sheets[(int) StandBySkillMaster.SheetType.MasterData].list[standBySkillId];
		}
		
		return MomongaSkill_S_Master.sheets[(int) StandBySkillMaster.SheetType.MasterData].list[standBySkillId];
	}

	// スタンバイidを持っているか
	public bool IsSkill( int index )
	{
		// Only the first 3 slots of the row are checked, although the table has 6 columns. Any
		// non-zero id in them gives true.
		bool isSkill	= false;
		for( int i = 0; i < 3; ++i )
		{
			if( standbySkillID_A[index,i] != 0)
			{
				isSkill = true;
			}
		}
 		return isSkill;
	}

	
	// スタンバイType持っているか
	public bool IsSkillType(int index, int skillId, StandBySkillMaster.Type type, bool isMomonga)
	{
		bool res = false;

		StandBySkillMaster.Param pParam = null;
		if( isMomonga )
		{
			// Reads sheet 0 directly, where GetStandbySkillParam reads the MasterData sheet type.
			pParam = MomongaSkill_S_Master.sheets[ 0 ].list[skillId];
		}
		else
		{
			pParam = Master.sheets[ 0 ].list[skillId];
		}
		
		// A non-Support request needs an exact type match.
		if(type != StandBySkillMaster.Type.Support)
		{
			if(pParam.type == type)
			{
				res = true;
			}
		}else{
			// A Support request matches any of six types: Support, Buff, DeBuff, Deck, FieldCard
			// and Special.
			if(pParam.type ==  StandBySkillMaster.Type.Support || 
				pParam.type ==  StandBySkillMaster.Type.Buff || 
				pParam.type ==  StandBySkillMaster.Type.DeBuff ||
				pParam.type ==  StandBySkillMaster.Type.Deck ||
				pParam.type ==  StandBySkillMaster.Type.FieldCard ||
				pParam.type ==  StandBySkillMaster.Type.Special
				)
			{
				res = true;
			}
		}
		return res;
	}
	
	// マスターからデータ作成来たスタンバイ作成
	public void SetStandBySkill(CardData cardData, int index)
	{
		// The character master supplies three parallel arrays: skill ids, roll probabilities and
		// required levels. They must be the same length, and that length may not exceed the
		// table's 6 columns.
		CharaMaster.Param pParam = cardData.CharaParam;
		
			
		bool isSpecialCard = cardData.IsSpecial;
		bool create = false;
		int[] standbyIds = pParam.GetStandbyIDArray();
		float[] standbyProbabilitys = pParam.GetProbabilityStandbyIDArray();
		int[] standby_lvs = pParam.GetSkillLvArray();
			
		// Only the first standbyIds.Length slots of the row are written; any other slots keep
		// their previous ids.
		for(int i = 0; i < standbyIds.Length ; i++)
		{
			// A negative id marks an empty slot and stores 0.
			if(standbyIds[i] < 0)
			{
				standbySkillID_A[index, i] = 0;
				continue;
			}
			
			if(isSpecialCard)
			{
				// A special card gets at most one skill: the first slot, in order, whose level
				// requirement is met and whose UserRandom roll falls below its probability.
				// Example: with probabilities 0.5 and 1.0 and both levels met, slot 0 wins half
				// the time and slot 1 otherwise.
				if(cardData.Lv >= standby_lvs[i] && UserRandom.Range (0f,1f) < standbyProbabilitys[i] && !create)
				{
					create = true;
					// Stores the id field of the master row, not the list position used to reach
					// it.
					standbySkillID_A[index, i] = Master.sheets[0].list[standbyIds[i]].id;
				}else{
					standbySkillID_A[index, i] = 0;
				}
			}
			else
			{
				// Non-special cards get no standby skills at all.
				standbySkillID_A[index, i] = 0;
			}
		}
	}


	public IEnumerator WaitForStandbySKill(int index,int skillId, GameObject obj, StandBySkillMaster.Type type, CardData cardData,string userId = "")
	{
		bool is_end = false;
		// End callback, passed down as endEvent. It marks completion and destroys the name label
		// created by StandbySkillAction, so it expects that label to still exist when it runs.
		System.Action E = () => 
		{
			is_end = true;
			Destroy(m_SkillName.gameObject);
			m_SkillName = null;

			LHDebug.Log("WaitForStandbySKill End");
		};

		LHDebug.Log("index " + index + " skillId " + skillId);

		// Runs the start effects and the dispatch. userId is not forwarded; an empty string is
		// passed instead.
		yield return StartCoroutine( StandbySkillAction(index,skillId,obj,cardData,E,string.Empty) );

		// Refreshes enemy buff icons once dispatch has started, which may be before the effect
		// coroutines it launched have finished.
		SingletonMonoBehaviour<InGameManager>.Instance.EnemyBufIconUpdate();
		
		// Keeps this coroutine alive until the end callback runs, so a caller yielding on it
		// resumes only after the skill's effect completes.
		while(!is_end)
		{
			yield return null; 
		}
	}
	
	public IEnumerator StandbySkillAction(int index_unit,int skillId, GameObject obj, CardData cardData, System.Action endEvent,string userId = "")
	{
		// Start-timing effects, SE and the master effect play at the unit's skill icon, so
		// index_unit must be a valid SkillIcon index.
		SingletonMonoBehaviour<EffectController>.Instance.StandbySkill(obj);
		SingletonMonoBehaviour<EffectController>.Instance.PlaySE_StandbySkill(skillId,SoundEffectController.SETiming.Start,cardData.m_IsMomonga);
		SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_StandbySkill(skillId,EffectController.EffectTiming.Start,cardData,CharaMaster.Element.None),SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index_unit].transform);
		if(m_SkillName == null) 
		{
			// A label is created only when none exists, and its name always comes from Master,
			// even for momonga cards.
			m_SkillName = Instantiate( m_SkillNamePrefab ) as StandbySkillIcon;
			m_SkillName.SetName( Master.sheets[0].list[skillId].name );
		}
		// Waits 0.1 seconds between the start effects and the skill's actual effect.
		yield return new WaitForSeconds( 0.1f );
		
		// Starts the handler coroutines and hands endEvent on to them; this method returns one
		// frame later without waiting for them.
		PlayEffect( index_unit, skillId, cardData, endEvent, string.Empty );
		yield return null; 
	}
	
	
	
	
	
	// スキルの系統（攻撃、回復、バフ）を判断して、発動
	private void PlayEffect(int index, int skillId, CardData cardData, System.Action endEvent, string userId = "")
	{	
		// The trace is built from the card's own StandBySkillParam. It must exist before the
		// handlers run, because they branch on its branch2 fields.
		StandBySkillMaster.Param param = cardData.StandBySkillParam;

		// このカードのスタンバイスキルの作成
		skillTrace = new StandbySkillTrace( cardData.m_IsMomonga,param );

		if( !cardData.m_IsMomonga )
		{
			LHDebug.LogWarning("スタンバイスキル発動  type=" + Master.sheets[0].list[skillId].type + " skillId=" + skillId);
			// Non-momonga handlers receive the card's StandBySkillParam. skillId is used here only
			// for logging.
			switch(skillTrace.branch1)
			{
				case StandbySkillTrace.Branch1.Attack:
					PlayEffect_Attack(cardData.StandBySkillParam, index, skillId, endEvent, cardData.CharaParam.element);
					break;
				case StandbySkillTrace.Branch1.Recovery:
					PlayEffect_Recovery(cardData.StandBySkillParam, index, endEvent);
					break;
				case StandbySkillTrace.Branch1.Buff:
					PlayEffect_Support(cardData.StandBySkillParam, index, cardData, endEvent, string.Empty);
					break;	
				default:
					Debug.Log("不正なbranch1 : branch1 = " + skillTrace.branch1);
					break;
			}
		}
		else
		{
			LHDebug.LogWarning("スタンバイスキル発動 momonga  type=" + MomongaSkill_S_Master.sheets[0].list[skillId].type);
			// Momonga handlers receive the momonga master row found by skillId, while the
			// branching still comes from the trace built from the card's param.
			switch(skillTrace.branch1)
			{
				case StandbySkillTrace.Branch1.Attack:
					PlayEffect_AttackMomonga(MomongaSkill_S_Master.sheets[0].list[skillId], index, skillId, endEvent, cardData.CharaParam.element);
					break;
				case StandbySkillTrace.Branch1.Recovery:
					PlayEffect_RecoveryMomonga(MomongaSkill_S_Master.sheets[0].list[skillId], index, endEvent);
					break;
				case StandbySkillTrace.Branch1.Buff:
					PlayEffect_SupportMomonga(MomongaSkill_S_Master.sheets[0].list[skillId], index, cardData, endEvent, string.Empty);
					break;	
				default:
					Debug.Log("不正なbranch1 : branch1 = " + skillTrace.branch1);
					break;
			}
		}
	}
	
	
	// もんがスタンバイスキル攻撃
	private void PlayEffect_AttackMomonga(StandBySkillMaster.Param param,  int index, int skillId, System.Action endEvent , CharaMaster.Element pElement)
	{
		// Momonga attacks share the normal attack path; only the source of the param differs.
		PlayEffect_Attack(param,  index, skillId, endEvent , pElement );
	}
	
	// スタンバイスキル攻撃
	private void PlayEffect_Attack(StandBySkillMaster.Param param,  int index, int skillId, System.Action endEvent , CharaMaster.Element pElement)
	{
		// Works on a copy, so replacing the element does not change the caller's param object.
		StandBySkillMaster.Param new_param = new StandBySkillMaster.Param(param);
		new_param.element	= param.element;
		if(new_param.element	== StandBySkillMaster.Element.Unit)
		{
			// Element.Unit is replaced by the attacking character's element through an enum cast,
			// which relies on the two enums sharing numeric values.
			new_param.element= (StandBySkillMaster.Element)pElement;
		}
		
		SkillIndex skill_index	= (SkillIndex)new_param.id;
		// 攻撃と同時に自分のHPを減らすスキルなら、攻撃前にHPを減らしておく
		switch( skillTrace.branch2_attack )
		{
			case StandbySkillTrace.Branch2_Attack.ATTACK_THEN_SET_HP_TO_1:
			{
				// For ATTACK_THEN_SET_HP_TO_1, the shown damage is curHp - 1, and then current and
				// after HP both become 1. Example: curHp 5000 shows 4999. This happens before the
				// attack coroutine starts.
				DamageSprite dmgSpr = Instantiate( SingletonMonoBehaviour<EffectController>.Instance.damageSprite ) as DamageSprite;
		
				// ターゲットとなった味方にダメージを発行
				dmgSpr.Play(
					SingletonMonoBehaviour<EffectController>.Instance.damageSpritePos,
					new DamageSprite.DamageClass(SingletonMonoBehaviour<DeckData>.Instance.curHp - 1),
					0,
					BattleLogic.Compatibility.Enemy
				);
				
				SingletonMonoBehaviour<DeckData>.Instance.curHp = 1;
				SingletonMonoBehaviour<DeckData>.Instance.afterHp = 1;
				SingletonMonoBehaviour<DeckData>.Instance.UpdateHp(SingletonMonoBehaviour<DeckData>.Instance.curHp);
				break;
			}
			case StandbySkillTrace.Branch2_Attack.ATTACK_THEN_DECREASE_HP_10_PRECENT:
			{
				DamageSprite dmgSpr = Instantiate( SingletonMonoBehaviour<EffectController>.Instance.damageSprite ) as DamageSprite;
				
				// Integer division gives the 10% loss: curHp 5000 loses 500, and a curHp of 9 or
				// less loses 0.
				DamageSprite.DamageClass dmg = new DamageSprite.DamageClass(SingletonMonoBehaviour<DeckData>.Instance.curHp / 10);
		
				// ターゲットとなった味方にダメージを発行
				dmgSpr.Play(
					SingletonMonoBehaviour<EffectController>.Instance.damageSpritePos,
					dmg,
					0,
					BattleLogic.Compatibility.Enemy
				);
				
				// Subtracts damage_last, the amount the DamageClass reports, rather than the raw
				// tenth.
				SingletonMonoBehaviour<DeckData>.Instance.curHp -= dmg.damage_last;
				SingletonMonoBehaviour<DeckData>.Instance.afterHp = SingletonMonoBehaviour<DeckData>.Instance.curHp;
				SingletonMonoBehaviour<DeckData>.Instance.UpdateHp(SingletonMonoBehaviour<DeckData>.Instance.curHp);
				break;
			}

			// This attack branch changes no HP here.
			case StandbySkillTrace.Branch2_Attack.ATTACK_LESS_HP_THEN_HIGHER_ATTACK:
				break;
			default:
				break;
		}
		// Started after any HP change above, so the HP cost is applied before the attack plays.
		StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.StandbySkillAttack(new_param,index,endEvent));
	}
	
	// もんがスタンバイスキル回復
	private void PlayEffect_RecoveryMomonga(StandBySkillMaster.Param param,  int index, System.Action endEvent)
	{	
		// Momonga recovery is floor(source * value) with no further correction. Example: source
		// 2000 and value 0.25 give 500.
		CardData cardData = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(index);
		int recovery = Mathf.FloorToInt( cardData.GetStandBySkillSource() * param.value );
		
		StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.StandbySkillRecovery(param,index, endEvent, recovery));
	}
	
	// スタンバイスキル回復
	private void PlayEffect_Recovery(StandBySkillMaster.Param param,  int index, System.Action endEvent)
	{	
		CardData cardData = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(index);
		// Same base as the momonga path, but it then passes through the recovery correction for
		// the current trace's branch2_recovery.
		int recovery = Mathf.FloorToInt( cardData.GetStandBySkillSource() * param.value );
		
		int val = recovery;

		val = StandbySkillRecoveryCorrection(param, skillTrace.branch2_recovery, recovery);
		
		StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.StandbySkillRecovery(param,index, endEvent, val));
	}

	/// <summary>
	/// スタンバイスキルの回復基準値によって増加。
	/// </summary>
	/// <returns>The recovery correction by skillI.</returns>
	/// <param name="param">Param.</param>
	/// <param name="base_recovery">Base recovery.</param>
	public static int StandbySkillRecoveryCorrection_BySkillID(StandBySkillMaster.Param param, int base_recovery)
	{
		// Derives the recovery branch from the param's groudID instead of skillTrace, so it works
		// without a prior PlayEffect.
		StandBySkillMaster.Param pParam			= param;
		
		// スキルの系統
		StandbySkillTrace.Branch2_Recovery recovery_type =
					StandbySkillTrace.GetBranch2_Recovery_ByGroupID( pParam.groudID );
		
		return
			StandbySkillRecoveryCorrection(
				pParam,
				recovery_type,
				base_recovery
				);
	}

	/// <summary>
	/// スタンバイスキルの回復基準値によって増加。特性から。
	/// </summary>
	/// <returns>The recovery correction.</returns>
	/// <param name="ssParam">Ss param.</param>
	/// <param name="base_recovery">Base recovery.</param>
	public static int StandbySkillRecoveryCorrection(StandBySkillMaster.Param ssParam, StandbySkillTrace.Branch2_Recovery branch2_recovery, int base_recovery)
	{
		int res = base_recovery;
		
		// RECOVERY keeps the base, and OTHER logs an error and keeps it. Any branch not listed
		// also returns the base unchanged.
		switch( branch2_recovery )
		{
			case StandbySkillTrace.Branch2_Recovery.RECOVERY:
				break;
				
			case StandbySkillTrace.Branch2_Recovery.OTHER:
				Debug.LogError("回復スキルが見つかりませんでした。");
				break;
				
			case StandbySkillTrace.Branch2_Recovery.MOREUNIT_MORERECOVERY:
			{
				int count = 0;
				// A unit matches when it meets any one of the criteria set on the skill, so the
				// criteria are ORed together. Criteria equal to None are skipped, so if all are
				// None no unit counts and the result equals the base.
				System.Func<CardData, bool> filter	= ( unitData =>
				{
					bool	isChecked	= false;
					if( ssParam.element != StandBySkillMaster.Element.None )
					{
						isChecked	|= IsEqualElement(unitData.GetCharacterElement(), ssParam.element );
					}

					if( ssParam.charaType != StandBySkillMaster.CharaType.None )
					{
						isChecked	|= IsEqualType( unitData.GetCharacterType(), ssParam.charaType );
					}

					if( ssParam.charaTribe1 != StandBySkillMaster.Tribe.None )
					{
						isChecked	|= IsEqualTribe( unitData.GetCharacterTribe(), ssParam.charaTribe1 );
					}

					if( ssParam.charaTribe2 != StandBySkillMaster.Tribe.None )
					{
						isChecked	|= IsEqualTribe( unitData.GetCharacterTribe(), ssParam.charaTribe2 );
					}

					if( ssParam.charaTribe3 != StandBySkillMaster.Tribe.None )
					{
						isChecked	|= IsEqualTribe( unitData.GetCharacterTribe(), ssParam.charaTribe3 );
					}

					return isChecked;	
				}
				);

				// Counts across the current cards, including the caster if it matches.
				foreach( CardData unitData in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false) )
				{
					if( filter(unitData) )
					{
						count ++;
					}
				}
				LHDebug.Log("case MOREUNIT_MORERECOVERY : 回復増加率subValue1 = " + ssParam.subValue1);

				// Computes base * (1 + count * subValue1). Example: base 1000, 3 matching units
				// and subValue1 0.1 give 1300.
				res = Mathf.FloorToInt(base_recovery * ( 1.0f + count * ssParam.subValue1 )) ;
				break;
			}
		}
		
		// 結果を返却
		return res;
	}


	
	
	// もんがスタンバイスキルバフ
	private void PlayEffect_SupportMomonga(StandBySkillMaster.Param param, int index, CardData attacker, System.Action endEvent, string userId = "")
	{
		// Momonga support shares the normal support path; only the param source differs.
		PlayEffect_Support(param , index, attacker ,endEvent , userId );
	}
	// スタンバイスキルバフ
	private void PlayEffect_Support(StandBySkillMaster.Param param, int index, CardData attacker, System.Action endEvent, string userId = "")
	{
		// skill_index is not consulted below; the branching uses skillTrace.branch2_buff.
		SkillIndex skill_index	= (SkillIndex)param.id;
		bool isFlip = true;
		Transform[] effectPosTransforms = null;
		
		// スタンバイスキルバフ
		StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.StandbySkillSupport(param, index, endEvent));
		// 特定のキャラ対象スキルは本人だけ
		bool is_myOnryStandbyskill = param.multiRange == StandBySkillMaster.MultiRange.SELF ? true : false;
		
		//スキルを発生させた本人のデータを取ってくる
		userId = attacker.PlayerUserId;
		
		//マルチで動作しているか？
		if(IsMulti() )
		{
			//マルチであっても具体的なスキルの内容によっては無視してくれても構いません
			bool isIGNORED = false;
			// In multiplayer, DeBuff skills and Damage-source Buffs are exempt from the SELF
			// check. Any other SELF-range skill returns early when its caster is not
			// InGameManager.Instance.AttackUser. The support effect coroutine has already started
			// by then.
			if( param.type == StandBySkillMaster.Type.DeBuff )
			{
				//デバフ
				isIGNORED = true;
			}
			if(param.type == StandBySkillMaster.Type.Buff && param.mainSrc == StandBySkillMaster.MainSource.Damage)
			{
				//ダメージ増加
				isIGNORED = true;
			}
			
			//自分のみ判定
			if(!isIGNORED && is_myOnryStandbyskill)
			{
				//自分のデータしか受け付けない
				if( userId != InGameManager.Instance.AttackUser)
				{
					//サーバーから受け取ったのは自分のデータじゃないので無視
					return ;
				}
			}
		}
		
		
		// Branches on the trace built in PlayEffect, so PlayEffect must have run for this same
		// skill.
		switch(skillTrace.branch2_buff)
		{
			case StandbySkillTrace.Branch2_Buff.Buff1:
				break;
				// ●　状態異常　回復
			case StandbySkillTrace.Branch2_Buff.Buff2_Remove_Dark:
				// Removing darkness clears three statuses together.
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(PlayerStatusAilement.STATUS.DARK);
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(PlayerStatusAilement.STATUS.FIELD_DARKNESS_CARD);
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(PlayerStatusAilement.STATUS.FIELD_DARKNESS_NUMBER);
				break;
				// ●　状態異常　回復
			case StandbySkillTrace.Branch2_Buff.Buff3_Remove_Seal:
				// Removing seal clears the field-line, character and boost-card seals.
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(PlayerStatusAilement.STATUS.SEAL_FIELD_LINE);
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(PlayerStatusAilement.STATUS.SEAL_CHARACTER);
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(PlayerStatusAilement.STATUS.SEAL_BOOSTCARD);
				break;
				// ●　状態異常　回復
			case StandbySkillTrace.Branch2_Buff.Buff4_Remove_Paralyze_Stock:
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(PlayerStatusAilement.STATUS.STOCK_PARALYZE);
				break;
				// ●　状態異常　回復
			case StandbySkillTrace.Branch2_Buff.Buff5_Remove_Poison_Field:
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(PlayerStatusAilement.STATUS.POISON_FIELD);
				break;
				// ●　状態異常　軽減
			case StandbySkillTrace.Branch2_Buff.Buff6_Reduce_Poison_Field:
				// No state is changed here for this branch.
				break;
				// ●　状態異常　回復
			case StandbySkillTrace.Branch2_Buff.Buff7_Remove_Poison_Stock:
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(PlayerStatusAilement.STATUS.POISON_STOCK);
				break;
				// ●　状態異常　軽減
			case StandbySkillTrace.Branch2_Buff.Buff8_Reduce_Poison_Stock:
				// No state is changed here for this branch either.
				break;
				// ●不壊の障壁
			case StandbySkillTrace.Branch2_Buff.Buff9_Invincible:
				// DamageToPlayer reads this flag and returns 0 damage until ResetSupport clears
				// it.
				m_SupportInvincible = true;
				break;
				// ●ボードオープン
			case StandbySkillTrace.Branch2_Buff.Buff10_Open_Boost:
				// Applies the status through PlayerStatusAilement, tagged with the caster's
				// userId.
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.Set(PlayerStatusAilement.STATUS.FIELD_OPEN_BOOST_CARD, userId, 1, false, 1f, null, isFlip);
				break;
				// ミックスジョーカー
			case StandbySkillTrace.Branch2_Buff.Buff11_Mix_Joker:
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.Set(PlayerStatusAilement.STATUS.FIELD_MIX_JOKER, userId, 1, false, 1f, null, isFlip);
				break;
			case StandbySkillTrace.Branch2_Buff.Buff12:
				// Same call pattern as the other status buffs, with 3 as the third argument where
				// the others pass 1.
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.Set(PlayerStatusAilement.STATUS.DRAW_CERTAIN_CONNECTION, userId, 3, false, 1f, null, isFlip);
				break;
				// ●1から6のみ出現
			case StandbySkillTrace.Branch2_Buff.Buff13:
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.Set(PlayerStatusAilement.STATUS.CARDNUMBER_1_TO_6_ONLY, userId, 1, false, 1f, null, isFlip);
				break;
				// ●カード引き寄せ
			case StandbySkillTrace.Branch2_Buff.Buff14:
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.Set(PlayerStatusAilement.STATUS.DRAW_FIELD_SAME_CARD, userId, 1, false, 1f, null, isFlip);
				break;
				// ●自属性ダメージUP
			case StandbySkillTrace.Branch2_Buff.Buff15:
				// Finds the field-card slot at the attacker's index_chara. If none matches,
				// nothing is subscribed.
				for(int i = 0; i < InGameCardManager.Instance.FieldCardInfos.Length;i ++)
				{
					if(attacker.index_chara == i)
					{
						// The handler stays subscribed, so it runs on every later field-card
						// creation. It captures the loop variable i, but the break right after
						// subscribing leaves i at the matched slot.
						InGameCardManager.Instance.event_FieldCardCreate += () =>
						{
							// Picks the slot's current or next card with equal chance each time
							// the event fires.
							InGameCardManager.CardInfo cardInfo = UserRandom.Range (0,2) == 0 ? InGameCardManager.Instance.FieldCardInfos[i].card_now : InGameCardManager.Instance.FieldCardInfos[i].card_next;
							
							cardInfo.index_damageBonus = i;
							
							//エフェクト表示
							foreach(GameObject g in SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.damageBonusCard,cardInfo.Object.transform))
							{
								// Effects are reset to unit scale and stored in the card's
								// list_effect.
								g.transform.localScale = Vector3.one;
								
								cardInfo.list_effect.Add(g);
							}
						};
						break;
					}
				}
				break;
				// ●物理、魔法の攻撃力をが変化
			case StandbySkillTrace.Branch2_Buff.Buff16:
				// Switches the attacker's normal attack type to ALL.
				attacker.activeSkillState.normalAttackType = ActiveSkillState.NormalAttackType.ALL;
				break;
				// ●　防御力：バフ
			case StandbySkillTrace.Branch2_Buff.Buff17:
				// The four damage-cut buffs (17, 18, 20, 21) share IsDamageCut, which means at
				// most two accepted cuts and one per skill id. A third cut, or a repeated id,
				// changes nothing.
				if(IsDamageCut(param, attacker)){
					NormalAttackCutRate += param.value;
				}
				break;
				// ●　防御力：バフ　（属性）
			case StandbySkillTrace.Branch2_Buff.Buff18:
				if(IsDamageCut(param, attacker)){
					// Accumulates into the slot for the param's element and sets its bit so
					// DamageToPlayer reads it. Example: cuts of 0.2 and 0.15 from different ids
					// give 0.35, so the factor is 0.65.
					m_SupportElementDownValue[(int)param.element] += param.value;
					SupportElementDownBit |= ElementBitConvert((int)param.element);
					LHDebug.LogWarning("SupportElementDownBit " + SupportElementDownBit);
				}
				break;
				// ●　属性ダメージアップ
			case StandbySkillTrace.Branch2_Buff.Buff19:
				Debug.LogError("Damage up");
				// Not gated by IsDamageCut, so repeats keep adding. DamageToEnemy_Attack uses the
				// sum directly as the multiplier.
				m_SupportElementUpValue[(int)param.element] += param.value;
				LHDebug.LogWarning("m_SupportElementUpValue " + param.value + " param.element " + param.element + " SupportElementUpBit " + SupportElementUpBit);
				SupportElementUpBit |= ElementBitConvert((int)param.element);
				LHDebug.LogWarning("SupportElementUpBit " + SupportElementUpBit);
				break;
				// ●　防御力：バフ　（全体）
			case StandbySkillTrace.Branch2_Buff.Buff20:
				if(IsDamageCut(param, attacker)){
					// Adds to the flat cut that DamageToPlayer applies last.
					m_SupportDownValue += param.value;
				}
				break;
				// ●　防御力：バフ　（攻撃種別）
			case StandbySkillTrace.Branch2_Buff.Buff21:
				if(IsDamageCut(param, attacker)){
					// The slot index is the param's charaType int, and the bit comes from
					// TypeBitConvert of the same value.
					m_SupportTypeDownValue[(int)param.charaType] += param.value;
					SupportTypeDownBit |= TypeBitConvert((int)param.charaType);
					LHDebug.LogWarning("SupportTypeDownBit " + SupportTypeDownBit);
				}
				break;
				// ●　攻撃力バフ
			case StandbySkillTrace.Branch2_Buff.Buff22:
				// Type attack-up is not gated and stacks on every firing.
				m_SupportTypeUpValue[(int)param.charaType] += param.value;
				SupportTypeUpBit |= TypeBitConvert((int)param.charaType);
				LHDebug.LogWarning("SupportTypeUpBit " + SupportTypeUpBit);
				break;
				// ●　状態異常：毒補正アップ
			case StandbySkillTrace.Branch2_Buff.Buff23_Change_Damage_Poison:
				// GetStandbySkillPoisonRate exposes this accumulated rate.
				m_SupportPoisonUpValue += param.value;
				break;
			case StandbySkillTrace.Branch2_Buff.Buff24:
				SingletonMonoBehaviour<SkillManager>.Instance.BeDragon_Extend();
				break;
				//一部の状態異常になると相手にあたえるダメージが倍増する
			case StandbySkillTrace.Branch2_Buff.Buff25:
				// DamageToEnemy_Attack reads this card flag, and ResetSupport clears it.
				attacker.IsATTACK_UP_ABNORMAL_UP = true;
				break;
			case StandbySkillTrace.Branch2_Buff.Buff26_AttackCorrection:
				// Multiplayer corrects every card of the attack user through the keep-skill check.
				// Single play corrects every skill-icon card.
				if(IsMulti())
				{
					AttackCorrection_Multi(param, attacker, true);
				}
				else
				{
					AttackCorrection_All(param);
				}
				break;
				// 両隣が攻撃する場合に自身を補正
			case StandbySkillTrace.Branch2_Buff.Buff27:
			{
				if(IsMulti())
				{
					// Neighbours are index +/- 1, and an out-of-range neighbour falls back to the
					// unit itself. At index 0, prev becomes 0, so cards 0 and 1 must both be
					// attacking.
					int next = index + 1;
					int prev = index - 1;
					if(next >= SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas.Count())
					{
						next = index;
					}
					if(prev < 0)
					{
						prev = index;
					}
					if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[next].IsAttack &&
					   SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[prev].IsAttack)
					{
						// In multiplayer only the caster is corrected, through the keep-skill
						// path.
						AttackCorrectionSiple_Multi(param, attacker);
					}
				}
				else
				{
					int next = index + 1;
					int prev = index - 1;
					if(next >= SingletonMonoBehaviour<InGameCardManager>.Instance.SkillCardData.Count())
					{
						next = index;
					}
					if(prev < 0)
					{
						prev = index;
					}
					if(SingletonMonoBehaviour<InGameCardManager>.Instance.SkillCardData[next].IsAttack &&
					   SingletonMonoBehaviour<InGameCardManager>.Instance.SkillCardData[prev].IsAttack)
					{
						// In single play only the caster is corrected, with no keep-skill check.
						AttackCorrection_One(param, attacker);
					}
				}
				break;
			}
				// 両隣のユニットを補正
			case StandbySkillTrace.Branch2_Buff.Buff28:
				// Corrects the caster's side neighbours; SideUpSkill decides which.
				SideUpSkill(param, attacker);
				break;
			case StandbySkillTrace.Branch2_Buff.Buff29:
				// Alive enemies' normal attack is corrected, and their transforms become the
				// hit-effect positions below.
				effectPosTransforms = EnemyAttackCorrection(param, true);			//通常攻撃用
				break;
			case StandbySkillTrace.Branch2_Buff.Buff30:
				effectPosTransforms = EnemyAttackCorrection(param, false);			// スキルパワー用
				break;
			case StandbySkillTrace.Branch2_Buff.Buff_29_And_30:
			{
				// The switch reads this local None, not param.mainSrc, so neither case runs and
				// effectPosTransforms stays null.
				StandBySkillMaster.MainSource mainSrc = StandBySkillMaster.MainSource.None;
				switch(mainSrc)
				{
					case StandBySkillMaster.MainSource.Attack:
						effectPosTransforms = EnemyAttackCorrection(param, true);			//通常攻撃用
						break;
					case StandBySkillMaster.MainSource.SkillPower:
						effectPosTransforms = EnemyAttackCorrection(param, false);			// スキルパワー用
						break;
				}
				break;
			}
			case StandbySkillTrace.Branch2_Buff.Group39_ChangeEnemyStatus:
				// Corrects enemy defense and collects alive-enemy transforms for the effects.
				effectPosTransforms = EnemyDefenseCorrection(param);
				break;
			case StandbySkillTrace.Branch2_Buff.Group52_Recovery_MoreUnit_MoreRecovery:
				break;
			case StandbySkillTrace.Branch2_Buff.Other:
				break;
			default:
				Debug.LogError("不正なbranch2_buff : branch2_buff=" + skillTrace.branch2_buff);
				break;
		}
		
		// This id keys the hit SE and the master effect lookups.
		int id = (int)param.id;
		// スタンバイスキルエフェクト表示
		if( effectPosTransforms != null )
		{
			// With positions, the hit SE plays once and the effect plays at each position. An
			// empty array still plays the SE but shows no effect, and it skips the general effect
			// in the else branch.
			SingletonMonoBehaviour<EffectController>.Instance.PlaySE_StandbySkill(id,SoundEffectController.SETiming.Hit,attacker.m_IsMomonga);
			for(int i = 0; i < effectPosTransforms.Length; i ++)
			{
				SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_StandbySkill(id,EffectController.EffectTiming.Hit,attacker,CharaMaster.Element.None),effectPosTransforms[i]);
			}
		}
		else
		{
			// 攻撃力・スキル関連のバフ以外はここで演出を出す
			if( ! ( param.type == StandBySkillMaster.Type.Buff
			&& ( param.mainSrc == StandBySkillMaster.MainSource.None || param.mainSrc == StandBySkillMaster.MainSource.SkillPower || param.mainSrc == StandBySkillMaster.MainSource.Skill ) ) )
			{
				// Without positions, the general hit effect plays unless the skill is a Buff whose
				// main source is None, SkillPower or Skill.
				SingletonMonoBehaviour<EffectController>.Instance.PlaySE_StandbySkill(id,SoundEffectController.SETiming.Hit,attacker.m_IsMomonga);
				SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_StandbySkill(id,EffectController.EffectTiming.Hit,attacker,CharaMaster.Element.None));
			}
		}
	}

	
	private Transform[] EnemyStatusCorrection(StandBySkillMaster.Param param)
	{
		Transform[] val = null;
		// Only Attack, SkillPower and Deffence return transforms. The other sources log an error
		// and return null.
		switch (param.mainSrc)
		{
		case StandBySkillMaster.MainSource.None:
			break;
		case StandBySkillMaster.MainSource.Attack:
			val = EnemyAttackCorrection(param, true);			//通常攻撃用
			break;
		case StandBySkillMaster.MainSource.SkillPower:
			val = EnemyAttackCorrection(param, false);			// スキルパワー用
			break;
		case StandBySkillMaster.MainSource.Deffence:
			val = EnemyDefenseCorrection(param);
			break;
		case StandBySkillMaster.MainSource.TotalHP:
			Debug.LogError("スタンバイスキル　エネミーHP補正未実装");
			break;
		case StandBySkillMaster.MainSource.CurHP:
			Debug.LogError("スタンバイスキル　エネミーHP補正未実装");
			break;
		case StandBySkillMaster.MainSource.Damage:
			Debug.LogError("スタンバイスキル　エネミーがプレイヤーに与えるダメージ補正未実装");
			break;
		case StandBySkillMaster.MainSource.Damaged:
			Debug.LogError("スタンバイスキル　エネミーが受けるダメージ補正未実装");
			break;
		case StandBySkillMaster.MainSource.Skill:
			Debug.LogError("スタンバイスキル　エネミーのスキル補正未実装");
			break;
		default:
			Debug.LogError("不正なparam : param = " + param);
			break;
		}
		return val;
	}

	private Transform[] EnemyDefenseCorrection(StandBySkillMaster.Param param)
	{
		List<Transform> list = new List<Transform>();
		// Walks every current enemy but corrects and collects only alive ones, so the result can
		// be empty but never null.
		for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
		{
			float val;
			val = param.value;

			if (SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].isAlive)
			{
				// With no element, type or tribe criteria, every alive enemy is corrected.
				// Otherwise the filters go to the enemy as ints, and the transform is collected
				// either way.
				if( param.element == StandBySkillMaster.Element.None &&
				    param.charaType == StandBySkillMaster.CharaType.None &&
				    param.charaTribe1 == StandBySkillMaster.Tribe.None &&
				    param.charaTribe2 == StandBySkillMaster.Tribe.None &&
				    param.charaTribe3 == StandBySkillMaster.Tribe.None )
				{
					// 全てに対して補正
					SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].DefenseCorrection(val);
				}
				else
				{
					SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].DefenseCorrections(	val,
					                                                     (int)param.element,
					                                                     (int)param.charaType,
					                                                     (int)param.charaTribe1,(int)param.charaTribe2,(int)param.charaTribe3 );
				}
				list.Add(SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].transform);
			}
		}
		return list.ToArray();
	}

	private Transform[] EnemyAttackCorrection(StandBySkillMaster.Param param, bool atk)
	{
		List<Transform> list = new List<Transform>();
		// Same walk as the defense version. atk true corrects normal attack and false corrects
		// skill power.
		for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
		{
			if (SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].isAlive)
			{
				float val;
				val = param.value;

				// With no criteria, every alive enemy is corrected. Otherwise the enemy's filtered
				// variant gets the criteria as ints.
				if( param.element == StandBySkillMaster.Element.None &&
				    param.charaType == StandBySkillMaster.CharaType.None &&
				    param.charaTribe1 == StandBySkillMaster.Tribe.None &&
				    param.charaTribe2 == StandBySkillMaster.Tribe.None &&
				    param.charaTribe3 == StandBySkillMaster.Tribe.None )
				{
					SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].AttackCorrection(val, atk);
				}
				else
				{
					SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].AttackCorrections(	val,
					                                                     (int)param.element,
					                                                     (int)param.charaType,
					                                                     (int)param.charaTribe1,(int)param.charaTribe2,(int)param.charaTribe3, atk );
				}
				list.Add(SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].transform);
			}
		}
		return list.ToArray();
	}
	
	private void AttackCorrection_All(StandBySkillMaster.Param param)
	{
		// UI側が　ユーザーテリトリ
		SkillIconObject[] icons = SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon;
		
		// Applies the correction to every skill-icon card, with no keep-skill deduplication.
		for( int i = 0; i < icons.Length; ++ i )
		{
			AttackCorrection_One(param, icons[i].GetCardData());
		}
	}

	/// <summary>
	/// A card's correction.
	/// </summary>
	/// <param name="param">Parameter.</param>
	/// <param name="target">Target.</param>
	private void AttackCorrection_One( StandBySkillMaster.Param param, CardData target )
	{
		float val;
			
		val = param.value;

		// With no criteria set, the plain correction applies. Otherwise the card's filtered
		// variant receives the enum criteria and the main source.
		if( param.charaType == StandBySkillMaster.CharaType.None &&
		    param.element == StandBySkillMaster.Element.None &&
		    param.charaTribe1 == StandBySkillMaster.Tribe.None &&
		    param.charaTribe2 == StandBySkillMaster.Tribe.None &&
		    param.charaTribe3 == StandBySkillMaster.Tribe.None )
		{
			target.AttackCorrection(val,param.mainSrc);
		}
		else
		{
			target.AttackCorrections(	val,
			                         param.element,
			                         param.charaType,
			                         param.charaTribe1,
			                         param.charaTribe2,
			                         param.charaTribe3,
			                         param.mainSrc
				);
		}
	}
	
	// マルチ用
	private void AttackCorrection_Multi( StandBySkillMaster.Param param, CardData data, bool all  )
	{
		// Does nothing outside multiplayer.
		if( IsMulti() )
		{
			//自分専用のスキルは他人からはいらない
			bool is_myOnryStandbyskill = param.multiRange == StandBySkillMaster.MultiRange.SELF ? true : false;
			
			//はいってない視点であるなら
			if( is_myOnryStandbyskill && data.PlayerUserId != InGameManager.Instance.AttackUser)
			{
				return;
			}
			
			
			// all chooses between correcting every card of the attack user and correcting only
			// data.
			bool is_All = all;
			
			// ※　個人持ちじゃないステータス関連は全体維持が必要
			if( is_All )
			{
				AttackCorrectionAll_Multi(param);
			}
			else
			{
				AttackCorrectionSiple_Multi(param,data);
			}
		}
	}
	
	// マルチ用
	private void AttackCorrectionSiple_Multi( StandBySkillMaster.Param param, CardData data )
	{
		if( IsMulti() )
		{
			// When data.InputKeepSkill rejects the id, the card is not corrected again.
			// ResetSupport calls InitKeepSkillsList on the local icon cards.
			if( ! data.InputKeepSkill( param.id ) )
			{
				return ;
			}

			float val;
			val = param.value;


			// Same criteria rule as AttackCorrection_One, applied after the keep-skill check.
			if( param.charaType == StandBySkillMaster.CharaType.None &&
			   param.element == StandBySkillMaster.Element.None &&
			   param.charaTribe1 == StandBySkillMaster.Tribe.None &&
			   param.charaTribe2 == StandBySkillMaster.Tribe.None &&
			   param.charaTribe3 == StandBySkillMaster.Tribe.None )
			{
				data.AttackCorrection(val, param.mainSrc);
			}
			else
			{
				data.AttackCorrections(	val,
				                       param.element,
				                       param.charaType,
				                       param.charaTribe1,
				                       param.charaTribe2,
				                       param.charaTribe3,
				                       param.mainSrc
					);
			}
		}
	}
	
	// マルチ用
	private void AttackCorrectionAll_Multi( StandBySkillMaster.Param param )
	{
		if( IsMulti() )
		{
			// UI側が　ユーザーテリトリ
			for(int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas.Length; i ++)
			{
				AttackCorrectionSiple_Multi(param,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[i]);
			}
		}
	}
	
	public void ResetSupport()
	{
		// Re-creates a missing commonParam so the property writes below work.
		if(commonParam == null)
		{
			Debug.LogError("commonParam is null");
			commonParam = new StandBySkillManager.UnitCommonParam();
		}
		

		// multi_atk and SkillAttackCutRate are not touched here.
		m_SupportRateMonster = 0;
		m_SupportInvincible = false;
		m_SupportDownValue = 0;
		m_SupportUpValue = 0;
		SupportTypeUpBit = 0;
		SupportTypeDownBit = 0;
		SupportElementUpBit = 0;
		SupportElementDownBit = 0;
		m_SupportPoisonUpValue = 0;
		m_SupportDefenseZero = false;

		// Fresh zeroed arrays, with 12 type slots and 6 element slots, the same sizes
		// UnitCommonParam starts with.
		m_SupportTypeDownValue = Enumerable.Repeat( 0f, 12 ).ToArray();
		m_SupportTypeUpValue = Enumerable.Repeat(0f, 12).ToArray();
		m_SupportElementUpValue = Enumerable.Repeat( 0f, 6 ).ToArray();
		m_SupportElementDownValue = Enumerable.Repeat( 0f, 6 ).ToArray();
		// Resets the damage-cut cap and the per-id list used by IsDamageCut.
		m_DamageCutCount = 0;
		m_KeepSkillId.Clear();

		NormalAttackCutRate = 0;
		// In multiplayer, every player's cards lose the Buff25 flag and their corrections.
		if( IsMulti() )
		{
			for(int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i ++)
			{
				for(int j = 0; j < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas.Length; j ++)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].IsATTACK_UP_ABNORMAL_UP = false;
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].CorrectionResete();
				}
			}
			
			
			// Copies the cleared values into the network data after the fields are cleared, so the
			// sent data carries the reset state.
			m_NetWorkSkillData.m_normalAttackCutRate					= NormalAttackCutRate;
			m_NetWorkSkillData.m_SupportDownValue						= m_SupportDownValue;
			m_NetWorkSkillData.m_SupportElementDownValue				= m_SupportElementDownValue;
			m_NetWorkSkillData.m_SupportElementUpValue					= m_SupportElementUpValue;
			m_NetWorkSkillData.m_SupportTypeDownValue					= m_SupportTypeDownValue;
			m_NetWorkSkillData.m_SupportTypeUpValue						= m_SupportTypeUpValue;
			m_NetWorkSkillData.m_SupportUpValue							= m_SupportUpValue;
			m_NetWorkSkillData.m_SupportElementDownBit					= SupportElementDownBit;
			m_NetWorkSkillData.m_SupportElementUpBit					= SupportElementUpBit;
			m_NetWorkSkillData.m_SupportTypeDownBit						= SupportTypeDownBit;
			m_NetWorkSkillData.m_SupportTypeUpBit						= SupportTypeUpBit;

			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_StandbySkillData(m_NetWorkSkillData);

			// Only the master also sends the same data for players whose m_IsAuto is true.
			if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
			{
				for(int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i ++)
				{
					if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsAuto)
					{
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendParam_StandbySkillData(m_NetWorkSkillData);
					}
				}
			}
		}
			

		// The local icon cards are reset in both modes, including their keep-skill lists.
		for(int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length; i ++)
		{
			SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().IsATTACK_UP_ABNORMAL_UP = false;
			SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().CorrectionResete();
			SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().InitKeepSkillsList();
		}
		
		//全ての敵に対して防御力、攻撃力を元に戻す
		for(int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i ++)
		{		
			// Only alive enemies get their defense and attack corrections reset.
			if(SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].isAlive)
			{
				SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].DefenseCorrectionReset();
				SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].AttackCorrectionReset();
			}
		}
	}
	
	public IEnumerator AttackSupportStandbySKill( DungeonNetWork.DungeonDATA.EnemyMasterDATA eParam )
	{ 
		// Yields one frame and does nothing else.
		yield return null;
	}
	
	
	public void StandbySkillAttackAdditionalEffect(int value,StandBySkillMaster.Param param, CardData data)
	{
		SkillIndex skill_index	= (SkillIndex)param.id;
		// Reads the trace from the last PlayEffect, so it must follow that call for the same
		// skill.
		switch( skillTrace.branch2_attack_extra )
		{
			case StandbySkillTrace.Branch2_Attack_ExtraEffect.NONE:
				// nop
				break;
				
			// Only this extra effect acts, healing from the damage dealt.
			case StandbySkillTrace.Branch2_Attack_ExtraEffect.RECOVERY_HP_ON_VALUE_DAMAGE:
				AbsorptionHP(value ,param,data);
				break;
				
			default:
				Debug.LogError("不正な branch2_attack_extra : branch2_attack_extra = " + skillTrace.branch2_attack_extra );
				break;
		}
	}

	// 与えたダメージに応じてHP回復
	private void AbsorptionHP(int damage, StandBySkillMaster.Param param, CardData data)
	{
		// Heals floor(damage * subValue1). Example: 800 damage with 0.25 heals 200. The skill's
		// waits and id go to the recovery coroutine.
		int recovery = Mathf.FloorToInt(damage * param.subValue1);
		StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.StandbySkillOptionalRecovery(param.skillWait, param.damageWait, recovery, param.id, data));
	}
	
	public float GetStandbySkillRateMonster()
	{
		return m_SupportRateMonster;
	}
	
	public bool IsDefenseZero()
	{
		return m_SupportDefenseZero;
	}
	
	public float GetStandbySkillPoisonRate()
	{
		return m_SupportPoisonUpValue;
	}
	
	//ビットに変換
	int ElementBitConvert(int element)
	{
		// Elements 1 to 5 map to 1 << n, giving 2, 4, 8, 16 and 32. Any other value, including 0,
		// is returned unchanged, so element 0 yields no bit.
		int val = element;
		int one = 1;
		switch(element)
		{
			case 1:
				val = one << 1;
				break;
			case 2:
				val = one << 2;
				break;
			case 3:
				val = one << 3;
				break;
			case 4:
				val = one << 4;
				break;
			case 5:
				val = one << 5;
				break;
			default :
				break;
		}
		return val;
		
	}
	
	int TypeBitConvert(int type)
	{
		// Types 0 to 8 map to 1 << (n + 1), giving 2 up to 512. Values outside that range are
		// returned unchanged and act as raw masks.
		int val = type;
		int one = 1;
		switch(type)
		{
			case 0 : val = one << 1;       
				break;
			case 1 :val = one << 2;       
				break;
			case 2 :val = one << 3;       
				break;
			case 3 :val = one << 4;       
				break;
			case 4 :val = one << 5;       
				break;
			case 5 :val = one << 6;       
				break;
			case 6 :val = one << 7;       
				break;
			case 7 :val = one << 8;       
				break;
			case 8 :val = one << 9;       
				break;
			default :
				break;
		}
		return val;
	}
	
	/// <summary>
	/// SIDE_UP_POWER(232)用の関数
	/// </summary>
	private void SideUpSkill(StandBySkillMaster.Param param,CardData data)
	{
		// Uses the card's index_chara and assumes units 0 to 5. Index 0 corrects only its right
		// neighbour, 5 only its left, and any other index both.
		int index = data.index_chara;
		
		if(IsMulti())
		{
			if(index == 0)
			{
				// In multiplayer, neighbours come from the attack user's card data and go through
				// the keep-skill check.
				AttackCorrectionSiple_Multi(param,InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index + 1]);
			}
			else if(index == 5)
			{
				AttackCorrectionSiple_Multi(param,InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index - 1]);
			}
			else
			{
				AttackCorrectionSiple_Multi(param,InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index - 1]);
				AttackCorrectionSiple_Multi(param,InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index + 1]);
			}
		}
		else
		{
			if(index == 0)
			{
				// In single play, neighbours come from InGameCardManager's skill icons and are
				// corrected directly.
				AttackCorrection_One(param,SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index + 1].GetCardData());
			}
			else if(index == 5)
			{
				AttackCorrection_One(param,SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index - 1].GetCardData());
			}
			else
			{
				AttackCorrection_One(param,SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index - 1].GetCardData());
				AttackCorrection_One(param,SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index + 1].GetCardData());
			}
		}
	}
	
	private bool IsDamageCut(StandBySkillMaster.Param param , CardData data)
	{
		//ダメージ軽減は2回まで
		if(m_DamageCutCount >= 2)
		{
			return false;
		}
        
        //同じidのスタンバイスキルが発動したら何もしない
		if(m_KeepSkillId.Contains(param.id))
		{
			return false;
		}else{
			m_KeepSkillId.Add(param.id);
		}
		
		m_DamageCutCount ++;
        
		return true;
	}
	

	// デバッグ
	[ContextMenu("スタンバイスキル所持キャラ　列挙")]
	public void ShowChara()
	{
		// Debug menu action that lists, as error logs, the characters holding the fixed id below.
		int standbySkillId = 36;
		
		CharaMaster.Param[] masters= FindCharaMaster( standbySkillId );
		
		foreach( CharaMaster.Param p in masters )
		{
			Debug.LogError("p.name=" + p.name );
		}
	}

	public static CharaMaster.Param[] FindCharaMaster( int standbySkillID )
	{
		List<CharaMaster.Param> res = new List<CharaMaster.Param>();
		// Loads the character master through DataLoader and scans sheet 0. The result is empty
		// when no entry holds the id.
		CharaMaster master			= DataLoader.GetMasterData<CharaMaster>();
		
		foreach( CharaMaster.Param data in master.sheets[0].list )
		{
			if( data.GetStandbyIDArray().Contains( standbySkillID ) )
			{
				res.Add( data );
			}
		}
		return res.ToArray();
	}

	public static bool IsEqualElement( CharaMaster.Element cElement, StandBySkillMaster.Element sElement )
	{
		// Matches by same-named members. A character element outside the five listed logs an error
		// and returns false.
		switch( cElement )
		{
		case CharaMaster.Element.Fire:
			return sElement == StandBySkillMaster.Element.Fire;
		case CharaMaster.Element.Water:
			return sElement == StandBySkillMaster.Element.Water;
		case CharaMaster.Element.Wind:
			return sElement == StandBySkillMaster.Element.Wind;
		case CharaMaster.Element.Light:
			return sElement == StandBySkillMaster.Element.Light;
		case CharaMaster.Element.Dark:
			return sElement == StandBySkillMaster.Element.Dark;
		default:
			Debug.LogError( "不正な cElement : cElement = " + cElement );
			return false;
		}
	}

	public static bool IsEqualTribe( CharaMaster.Tribe cTribe, StandBySkillMaster.Tribe sTribe )
	{
		// None matches only None. An unlisted tribe logs an error and returns false.
		switch( cTribe )
		{
			case CharaMaster.Tribe.None:
				return sTribe == StandBySkillMaster.Tribe.None;
			case CharaMaster.Tribe.Plant:
				return sTribe == StandBySkillMaster.Tribe.Plant;
			case CharaMaster.Tribe.Insect:
				return sTribe == StandBySkillMaster.Tribe.Insect;
			case CharaMaster.Tribe.Dragon:
				return sTribe == StandBySkillMaster.Tribe.Dragon;
			case CharaMaster.Tribe.God:
				return sTribe == StandBySkillMaster.Tribe.God;
			case CharaMaster.Tribe.Beast:
				return sTribe == StandBySkillMaster.Tribe.Beast;
			case CharaMaster.Tribe.Cryptid:
				return sTribe == StandBySkillMaster.Tribe.Cryptid;
			case CharaMaster.Tribe.RabidFang:
				return sTribe == StandBySkillMaster.Tribe.RabidFang;
			case CharaMaster.Tribe.DemiHuman:
				return sTribe == StandBySkillMaster.Tribe.DemiHuman;
			case CharaMaster.Tribe.Magus:
				return sTribe == StandBySkillMaster.Tribe.Magus;
			case CharaMaster.Tribe.Satan:
				return sTribe == StandBySkillMaster.Tribe.Satan;
			case CharaMaster.Tribe.Demon:
				return sTribe == StandBySkillMaster.Tribe.Demon;
			case CharaMaster.Tribe.Devil:
				return sTribe == StandBySkillMaster.Tribe.Devil;
			case CharaMaster.Tribe.Puppet:
				return sTribe == StandBySkillMaster.Tribe.Puppet;
			case CharaMaster.Tribe.OldDocuments:
				return sTribe == StandBySkillMaster.Tribe.OldDocuments;
			default:
				Debug.LogError( "不正な cTribe: cTribe = " + cTribe );
				return false;

		}
	}

	public static bool IsEqualType( CharaMaster.Type eType, StandBySkillMaster.CharaType sType )
	{
		// None matches only None. An unlisted type logs an error and returns false.
		switch( eType )
		{
			case CharaMaster.Type.None:
				return sType == StandBySkillMaster.CharaType.None;
			case CharaMaster.Type.Strength:
				return sType == StandBySkillMaster.CharaType.Strength;
			case CharaMaster.Type.Attack:
				return sType == StandBySkillMaster.CharaType.Attack;
			case CharaMaster.Type.Recovery:
				return sType == StandBySkillMaster.CharaType.Recovery;
			case CharaMaster.Type.Skill:
				return sType == StandBySkillMaster.CharaType.Skill;
			case CharaMaster.Type.Support:
				return sType == StandBySkillMaster.CharaType.Support;
			case CharaMaster.Type.Strengthening:
				return sType == StandBySkillMaster.CharaType.Strengthening;
			case CharaMaster.Type.Evolution:
				return sType == StandBySkillMaster.CharaType.Evolution;
			case CharaMaster.Type.PlusStrengthening:
				return sType == StandBySkillMaster.CharaType.PlusStrengthening;
			case CharaMaster.Type.SkillStrengthening:
				return sType == StandBySkillMaster.CharaType.SkillStrengthening;
			case CharaMaster.Type.Sale:
				return sType == StandBySkillMaster.CharaType.Sale;
			default:
				Debug.LogError( "不正な eType : eType =" + eType );
				return false;
		}
	}

	/// <summary>
	/// スタンバイスキルのマスタdataのidのenum。これ使うなら、こっち使っていいよ
	/// </summary>
	public enum SkillIndex
	{
		/// <summary>
		/// Members count up from 0, so each name's int is the master id it is compared with when
		/// param.id is cast to SkillIndex.
		/// </summary>
		NONE,

		NUMBERLIMIT_REMOVE,

		BLACKCURTAIN_REMOVE,

		SEAL_REMOVE,

		FIELDCARD_RESETE,

		TRAP_DISCRIMINATION,

		PARALYZED_REMOVE,

		FIELD_POISON_REMOVE,

		FIELD_POISON_HALF,

		DECK_POISON_REMOVE,

		DECK_POISON_HALF,

		ATTRIBUTE_SHIELD,

		OVER_WEIGHT,

		DAMAGE_CUT1,

		FIRE_DAMAGE_CUT1,

		WATER_DAMAGE_CUT1,

		FOREST_DAMAGE_CUT1,

		LIGHT_DAMAGE_CUT1,

		DARK_DAMAGE_CUT1,

		STRENGTH_DAMAGE_CUT1,

		ATTACK_DAMAGE_CUT1,

		RECOVERY_DAMAGE_CUT1,

		SKILL_DAMAGE_CUT1,

		SUPPORT_DAMAGE_CUT1,

		DAMAGE_CUT2,

		FIRE_DAMAGE_CUT2,

		WATER_DAMAGE_CUT2,

		FOREST_DAMAGE_CUT2,

		LIGHT_DAMAGE_CUT2,

		DARK_DAMAGE_CUT2,

		STRENGTH_DAMAGE_CUT2,

		ATTACK_DAMAGE_CUT2,

		RECOVERY_DAMAGE_CUT2,

		SKILL_DAMAGE_CUT2,

		SUPPORT_DAMAGE_CUT2,

		DEFENSE_DOWN1,

		FIRE_DEFENSE_DOWN1,

		WATER_DEFENSE_DOWN1,

		FOREST_DEFENSE_DOWN1,

		LIGHT_DEFENSE_DOWN1,

		DARK_DEFENSE_DOWN1,

		DEFENSE_DOWN2,

		FIRE_DEFENSE_DOWN2,

		WATER_DEFENSE_DOWN2,

		FOREST_DEFENSE_DOWN2,

		LIGHT_DEFENSE_DOWN2,

		DARK_DEFENSE_DOWN2,

		STRENGTH_DEFENSE_DOWN1,

		ATTACK_DEFENSE_DOWN1,

		RECOVERY_DEFENSE_DOWN1,

		SKILL_DEFENSE_DOWN1,

		SUPPORT_DEFENSE_DOWN1,

		STRENGTH_DEFENSE_DOWN2,

		ATTACK_DEFENSE_DOWN2,

		RECOVERY_DEFENSE_DOWN2,

		SKILL_DEFENSE_DOWN2,

		SUPPORT_DEFENSE_DOWN2,

		ID57_RECOVERY,

		ID58_RECOVERY,

		ATK_UP1,

		FIRE_ATK_UP1,

		WATER_ATK_UP1,

		FOREST_ATK_UP1,

		LIGHT_ATK_UP1,

		DARK_ATK_UP1,

		STRENGTH_ATK_UP1,

		ATTACK_ATK_UP1,

		RECOVERY_ATK_UP1,

		SKILL_ATK_UP1,

		SUPPORT_ATK_UP1,

		BOOSTCARD_OPEN,

		CARD_CONTROL,

		DAMAGE_BONUS_CARD,

		IN_JOKER,

		NUMBER_LIMIT,

		SAMECARD,

		ROBBERY,

		INVINCIBLE,

		BEDRAGON_EXTENSION,

		RANDOM_ATTACK,

		CONTINUITY_ATTACK,

		POISON_UP1,

		SELF_SACRIFICE,

		RESUSCITATION,

		FIRE_FIXED_ATTACK1,

		WATER_FIXED_ATTACK1,

		FOREST_FIXED_ATTACK1,

		LIGHT_FIXED_ATTACK1,

		DARK_FIXED_ATTACK1,

		SKILL_ATTACK_BUILD1,

		ATTACK_BUILD,

		ATTACK_UP_ABNORMAL_UP,

		NUMBER_BONUS_UP1,

		FIRE_DAMAGE_UP1,

		WATER_DAMAGE_UP1,

		FOREST_DAMAGE_UP1,

		LIGHT_DAMAGE_UP1,

		DARK_DAMAGE_UP1,

		FIRE_DAMAGE_UP2,

		WATER_DAMAGE_UP2,

		FOREST_DAMAGE_UP2,

		LIGHT_DAMAGE_UP2,

		DARK_DAMAGE_UP2,

		STRENGTH_DAMAGE_UP1,

		ATTACK_DAMAGE_UP1,

		RECOVERY_DAMAGE_UP1,

		SKILL_DAMAGE_UP1,

		SUPPORT_DAMAGE_UP1,

		STRENGTH_DAMAGE_UP2,

		ATTACK_DAMAGE_UP2,

		RECOVERY_DAMAGE_UP2,

		SKILL_DAMAGE_UP2,

		SUPPORT_DAMAGE_UP2,

		FIRE_ATK_UP2,

		WATER_ATK_UP2,

		FOREST_ATK_UP2,

		LIGHT_ATK_UP2,

		DARK_ATK_UP2,

		STRENGTH_ATK_UP2,

		ATTACK_ATK_UP2,

		RECOVERY_ATK_UP2,

		SKILL_ATK_UP2,

		SUPPORT_ATK_UP2,

		FIRE_FIXED_ATTACK2,

		WATER_FIXED_ATTACK2,

		FOREST_FIXED_ATTACK2,

		LIGHT_FIXED_ATTACK2,

		DARK_FIXED_ATTACK2,

		FIRE_FIXED_ATTACK3,

		WATER_FIXED_ATTACK3,

		FOREST_FIXED_ATTACK3,

		LIGHT_FIXED_ATTACK3,

		DARK_FIXED_ATTACK3,

		ATTACK_DOWN1,

		FIRE_ATTACK_DOWN1,

		WATER_ATTACK_DOWN1,

		FOREST_ATTACK_DOWN1,

		LIGHT_ATTACK_DOWN1,

		DARK_ATTACK_DOWN1,

		ATTACK_DOWN2,

		FIRE_ATTACK_DOWN2,

		WATER_ATTACK_DOWN2,

		FOREST_ATTACK_DOWN2,

		LIGHT_ATTACK_DOWN2,

		DARK_ATTACK_DOWN2,

		STRENGTH_ATTACK_DOWN1,

		/// <summary>
		/// Pinned to 147; the members after it count up from there.
		/// </summary>
		ATTACK_ATTACK_DOWN1 = 147,

		RECOVERY_ATTACK_DOWN1,

		SKILL_ATTACK_DOWN1,

		SUPPORT_ATTACK_DOWN1,

		STRENGTH_ATTACK_DOWN2,

		ATTACK_ATTACK_DOWN2,

		RECOVERY_ATTACK_DOWN2,

		SKILL_ATTACK_DOWN2,

		SUPPORT_ATTACK_DOWN2,

		SKILLPOWER_DOWN1,

		FIRE_SKILLPOWER_DOWN1,

		WATER_SKILLPOWER_DOWN1,

		FOREST_SKILLPOWER_DOWN1,

		LIGHT_SKILLPOWER_DOWN1,

		DARK_SKILLPOWER_DOWN1,

		SKILLPOWER_DOWN2,

		FIRE_SKILLPOWER_DOWN2,

		WATER_SKILLPOWER_DOWN2,

		FOREST_SKILLPOWER_DOWN2,

		LIGHT_SKILLPOWER_DOWN2,

		DARK_SKILLPOWER_DOWN2,

		STRENGTH_SKILLPOWER_DOWN1,

		ATTACK_SKILLPOWER_DOWN1,

		RECOVERY_SKILLPOWER_DOWN1,

		SKILL_SKILLPOWER_DOWN1,

		SUPPORT_SKILLPOWER_DOWN1,

		STRENGTH_SKILLPOWER_DOWN2,

		ATTACK_SKILLPOWER_DOWN2,

		RECOVERY_SKILLPOWER_DOWN2,

		SKILL_SKILLPOWER_DOWN2,

		SUPPORT_SKILLPOWER_DOWN2,

		DESPERATE_ATTACK,

		FIRE_DEPENDENT_ATTACK,

		WATER_DEPENDENT_ATTACK,

		FOREST_DEPENDENT_ATTACK,

		LIGHT_DEPENDENT_ATTACK,

		DARK_DEPENDENT_ATTACK,

		FIRE_MAGICALPOWER_ATTACK1,

		WATER_MAGICALPOWER_ATTACK1,

		FOREST_MAGICALPOWER_ATTACK1,

		LIGHT_MAGICALPOWER_ATTACK1,

		DARK_MAGICALPOWER_ATTACK1,

		FIRE_MAGICALPOWER_ATTACK2,

		WATER_MAGICALPOWER_ATTACK2,

		FOREST_MAGICALPOWER_ATTACK2,

		LIGHT_MAGICALPOWER_ATTACK2,

		DARK_MAGICALPOWER_ATTACK2,

		NORMAL_ATTACKPOWER_CUT1,

		NORMAL_ATTACKPOWER_CUT2,

		CYCLONE_BREATH,

		LIGHT_ARROW,

		TIDAL_WAVE,

		CYCLONE_FLARE,

		LIGHTNING_ARROW,

		DARKNESS,

		SUCKING_BLOOD,

		BLOODY_NIGHT,

		STATE_ABNORMAL_SUICIDE,

		FANG_BITE,

		CYCLONE_FANG,

		TORNADO_FANG,

		FIRE_MAGICALPOWER_UP1,

		WATER_MAGICALPOWER_UP1,

		FOREST_MAGICALPOWER_UP1,

		LIGHT_MAGICALPOWER_UP1,

		DARK_MAGICALPOWER_UP1,

		STRENGTH_MAGICALPOWER_UP1,

		ATTACK_MAGICALPOWER_UP1,

		RECOVERY_MAGICALPOWER_UP1,

		SKILL_MAGICALPOWER_UP1,

		SUPPORT_MAGICALPOWER_UP1,

		FIRE_MAGICALPOWER_UP2,

		WATER_MAGICALPOWER_UP2,

		FOREST_MAGICALPOWER_UP2,

		LIGHT_MAGICALPOWER_UP2,

		DARK_MAGICALPOWER_UP2,

		STRENGTH_MAGICALPOWER_UP2,

		ATTACK_MAGICALPOWER_UP2,

		RECOVERY_MAGICALPOWER_UP2,

		SKILL_MAGICALPOWER_UP2,

		SUPPORT_MAGICALPOWER_UP2,

		SIDE_MAGIC_ONE,

		SIDE_MAGIC_TWO,

		ITTO_RYODAN,

		EINHERIYARU_SPEAR,

		SIDE_UP_POWER,

		SIDE_UP_SKILLPOWER,

		RECOVERY_MOREUNIT_MORERECOVERY,

		/// <summary>
		/// Marks the end of the sequential ids.
		/// </summary>
		MAX,

		/// <summary>
		/// Explicitly set to 1000, outside the sequential range.
		/// </summary>
		MIMING = 1000
	}
	
	
	/// モンガスタンバイスキルのマスタdataのidのenum。これ使うなら、こっち使っていいよ
	public enum SkillIndex_Momonga
	{
		/// <summary>
		/// NONE is 0, INDEX_1 to INDEX_9 are 1 to 9, and MAX is 10.
		/// </summary>
		NONE,
		INDEX_1,
		INDEX_2,
		INDEX_3,
		INDEX_4,
		INDEX_5,
		INDEX_6,
		INDEX_7,
		INDEX_8,
		INDEX_9,

		MAX
	}

	/// <summary>
	/// Shared correction values read by the damage methods. The array sizes match those
	/// ResetSupport allocates.
	/// </summary>
	public class UnitCommonParam
	{
		public float m_SupportDownValue = 0;
		
		public float m_SupportUpValue = 0;

		/// <summary>
		/// Six element slots, indexed by the element enum's int value.
		/// </summary>
		public float[] m_SupportElementDownValue = new float[6];

		public float[] m_SupportElementUpValue = new float[6];

		/// <summary>
		/// Twelve type slots, indexed by the chara type's int value.
		/// </summary>
		public float[] m_SupportTypeDownValue = new float[12];

		public float[] m_SupportTypeUpValue = new float[12];

		/// <summary>
		/// Bit masks built by ElementBitConvert and TypeBitConvert.
		/// </summary>
		public int SupportElementDownBit = 0;

		public int SupportElementUpBit = 0;

		public int SupportTypeDownBit = 0;

		public int SupportTypeUpBit = 0;

		public float m_SupportRateMonster = 0;

		// ☆フラグ
		public bool m_SupportInvincible = false;

		// ☆フラグ
		public bool m_SupportDefenseZero = false;

		public float m_SupportPoisonUpValue = 0;

		/// <summary>
		/// NonSerialized excludes these three fields from serializers that honor the attribute.
		/// </summary>
		[System.NonSerialized]
		public float normalAttackCutRate = 0;
		[System.NonSerialized]
		public float skillAttackCutRate = 0;
		
		/// <summary>
		/// Starts at -1f until SetMultiATK assigns a real multiplier.
		/// </summary>
		[System.NonSerialized]
		public float multi_atk = -1f;
		
	}
}
