/*
 * Keeps the player party's battle state in a singleton that persists across scenes. Init sums HP
 * and attack from the five selected deck cards plus an optional friend card, then fills total,
 * current and pending HP, and a resumed battle may overwrite these afterwards. ReceiveDamage
 * handles both HP loss and HP gain, because ReceiveRecovery forwards negated values into it. It
 * also updates the turn flags, the HP display, effects and the multiplayer host sync. Leader-skill
 * recovery is accumulated per trigger condition, and the HpCorrection methods rescale total HP
 * from card stats.
 */
using UnityEngine;

public class DeckData : SingletonMonoBehaviour<DeckData>
{
	public const int DEFAULT_RECOVERY = 0;
	const int DEFAULT_TOTALDAMAGE = 0;

	public LeaderSkillCorrectionParam leaderSkillCorrectionParam;
	public ActiveSkillCorrectionParam activeSkillCorrectionParam;


	#region Valueが足されるリーダースキルデータ

	/// <summary>
	/// リーダースキルで足されている回復量
	/// 
	/// player攻撃時発動　と　player被ダメージ時リーダースキル発動は、
	///  重複発動しないリーダースキルは「リーダースキルAND倍率」or「リーダースキルを倍率(マックス優先)」であり、
	/// これらのリーダースキルはSkillAltercationクラスを使用している。
	/// プレイヤー攻撃時発動リーダースキルのSkillAltercationをF、プレイヤー被ダメージ時発動リーダースキルのSkillAltercationをG、とする。
	///     F n G == NULL&&無し効果　：　片方のみ適用　　・・・　どちらか大きい方
	///     F n G == NULL&&有り効果　：　両方を適用　　・・・　和を取る
	///
	/// 重複発動するリーダースキルは「リーダースキルAND回復量」であり上記とは違うため、それぞれに適用処理
	/// </summary>
	private int valueRecoveryLeaderSkillOnPlayerAttack = 0;
	private int valueRecoveryLeaderSkillOnPlayerDamage = 0;

	/// <summary>
	/// Recovery from wave-start and turn-start conditions. Unlike the two fields above, it is
	/// summed, and the valueRecoveryLeaderSkill getter does not include it.
	/// </summary>
	private int valueRecoveryLeaderSkillOther = 0;

	public int valueRecoveryLeaderSkill
	{
		get
		{
			return valueRecoveryLeaderSkillOnPlayerAttack + valueRecoveryLeaderSkillOnPlayerDamage;
		}
	}

	/// <summary>
	/// Routes a leader-skill condition to its recovery bucket. Enemy damage, enemy kill and their
	/// variants go to EnemyDamage, player damage goes to PlayerDamage, and wave-start and
	/// turn-start conditions go to Other. None is ignored, and any other value only logs an error.
	/// </summary>
	public void UpdateValueRecoveryLeaderSkill(LeaderSkillMaster.AdditiveAction_Condition condition, int recovery)
	{
		switch (condition)
		{
		case LeaderSkillMaster.AdditiveAction_Condition.None:
			break;

		case LeaderSkillMaster.AdditiveAction_Condition.OnEnemyDamage:
		case LeaderSkillMaster.AdditiveAction_Condition.OnEnemyDamage_WeakElement:
		case LeaderSkillMaster.AdditiveAction_Condition.OnEnemyDamage_SkillUser:
		case LeaderSkillMaster.AdditiveAction_Condition.OnEnemyKill:
			UpdateValueRecoveryLeaderSkill(RecoveryType.EnemyDamage, recovery);
			break;
			
		case LeaderSkillMaster.AdditiveAction_Condition.OnPlayerDamage:
			UpdateValueRecoveryLeaderSkill(RecoveryType.PlayerDamage, recovery);
			break;
			
		case LeaderSkillMaster.AdditiveAction_Condition.OnWaveStart:
		case LeaderSkillMaster.AdditiveAction_Condition.OnTurnStart:
		case LeaderSkillMaster.AdditiveAction_Condition.OnTurnStart_PreviousTurnEnemyDamage:
		case LeaderSkillMaster.AdditiveAction_Condition.OnTurnStart_PreviousTurnPlayerDamage:
		case LeaderSkillMaster.AdditiveAction_Condition.OnTurnStart_PreviousTurnEnemyKill:
			UpdateValueRecoveryLeaderSkill(RecoveryType.Other, recovery);
			break;
			
		default:
			Debug.LogError("不正なcondition : condition = " + condition.ToString());
			break;
		}
	}

	public enum RecoveryType
	{
		PlayerDamage,
		EnemyDamage,
		Other,
	}

	/// <summary>
	/// Corrects the recovery player attack leader skill.
	/// </summary>
	public void UpdateValueRecoveryLeaderSkill(RecoveryType type, int recovery)
	{
		// EnemyDamage and PlayerDamage keep the larger of the stored and new values, so 300 then
		// 500 gives 500, and a later 200 leaves it at 500. Other adds, so 300 then 200 gives 500.
		// All values stay until ResetValueRecoveryLeaderSkill.
		int a, b;
		switch (type)
		{
		case RecoveryType.EnemyDamage:
			a = valueRecoveryLeaderSkillOnPlayerAttack;
			b = recovery;
			valueRecoveryLeaderSkillOnPlayerAttack = Mathf.Max(a, b);
			break;
		case RecoveryType.PlayerDamage:
			a = valueRecoveryLeaderSkillOnPlayerDamage;
			b = recovery;
			valueRecoveryLeaderSkillOnPlayerDamage = Mathf.Max(a, b);
			break;
		case RecoveryType.Other:
			valueRecoveryLeaderSkillOther += recovery;
			break;

		default :
			Debug.LogError("不正なtype : " + type.ToString());
			break;
		}
	}

	public void ResetValueRecoveryLeaderSkill()
	{
		valueRecoveryLeaderSkillOnPlayerAttack = 0;
		valueRecoveryLeaderSkillOnPlayerDamage = 0;
		valueRecoveryLeaderSkillOther = 0;
	}

	#endregion


	/// <summary>
	/// Set true by Init and HpAllRecovery, and set false once ReceiveDamage leaves HP at 0.
	/// </summary>
	public bool isAlive;


	private int totalAtk;
	private int attackUnitNum;

	/// <summary>
	/// Init resets this to 0 and then adds the friend card's recovery to it.
	/// </summary>
	public int totalRecovery = DEFAULT_RECOVERY;

	public int AttackUnitNum
	{
		get{ return attackUnitNum;}
		set{ attackUnitNum = value;}
	}

	private int lastAttackUnitId;
	public int LastAttackUnitId
	{
		get { return lastAttackUnitId; }
		set { lastAttackUnitId = value; }
	}

	private TweenData tweenData;
	public int totalDamage_CurTurn;	// ターン中全体に受けた「ダメージの総計」

	/// <summary>
	/// Set by positive damage in ReceiveDamage, and moved into the previous-turn flag by
	/// UpdateDamageFlag.
	/// </summary>
	public bool isDamage_CurTurn { get; private set; }
	public bool isDamage_PreviousTurn { get; private set; }

	public bool isEnemyKill_CurTurn { get; private set; }
	public bool isEnemyKill_PreviousTurn { get; private set; }

	/// <summary>
	/// HP values are stored in SecureInt wrappers and read and written through the totalHp, curHp
	/// and afterHp properties. afterHp is the settled value after a hit, and curHp is the value
	/// that UpdateHp tweens toward a target.
	/// </summary>
	[SerializeField]
	private MemoryPatch.SecureInt totalHp_ = new MemoryPatch.SecureInt();
	[SerializeField]
	private MemoryPatch.SecureInt curHp_ = new MemoryPatch.SecureInt();
	[SerializeField]
	private MemoryPatch.SecureInt afterHp_ = new MemoryPatch.SecureInt();

	/// <summary>
	/// Current HP divided by total HP as a float, so 750 of 1000 gives 0.75.
	/// </summary>
	public float HpRate { get { return (float)curHp / (float)totalHp; } }

	public int totalHp
	{
		get { return totalHp_.Get(); }
		set { totalHp_.Set(value); }
	}

	public int curHp
	{
		get { return curHp_.Get(); }
		set { curHp_.Set(value); }
	}

	public int afterHp
	{
		get { return afterHp_.Get(); }
		set { afterHp_.Set(value); }
	}

	/// <summary>
	/// Seconds that UpdateHp's tween takes to move curHp to its target.
	/// </summary>
	float changeHpTime = 0.3f; //HP変更アニメーション時間　仮


	/// <summary>
	/// Marks a kill this turn. UpdateEnemyKillFlag later moves it into the previous-turn flag.
	/// </summary>
	public void OnEnemyKill()
	{
		isEnemyKill_CurTurn = true;
	}

	/// <summary>
	/// Shifts the flags at a turn boundary: the current flag becomes the previous one and is then
	/// cleared. A hit during turn 3 therefore reads as isDamage_PreviousTurn during turn 4, and
	/// calling this twice at one boundary loses it.
	/// </summary>
	public void UpdateDamageFlag()
	{
		isDamage_PreviousTurn = isDamage_CurTurn;
		isDamage_CurTurn = false;
	}
	public void UpdateEnemyKillFlag()
	{
		isEnemyKill_PreviousTurn = isEnemyKill_CurTurn;
		isEnemyKill_CurTurn = false;
	}

	//==========================================================================
	//	マルチプレイ状態取得処理
	//==========================================================================
bool IsMulti()
	{		// マルチプレイヤー状態で
		return InGameNetWorkManager.IsMulti();			
	}

	/// <summary>
	/// Keeps this object across scene loads so that deck state survives into later scenes.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	void Start ()
	{
	
	}
	
	/// <summary>
	/// Rebuilds battle state. The correction param objects are recreated and bound to this
	/// instance, so any earlier skill corrections are dropped.
	/// </summary>
	public void Init( CardData friendCard = null)
	{
		isDamage_CurTurn = false;
		isDamage_PreviousTurn = false;
		isAlive = true;
		leaderSkillCorrectionParam = new LeaderSkillCorrectionParam(this);
		activeSkillCorrectionParam = new ActiveSkillCorrectionParam(this);

		int hp = 0;
		totalAtk = 0;
		totalRecovery = 0;

		int deckIdx = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		// Reads exactly five deck slots from the selected deck, looking up each card by its use
		// number.
		for (int i = 0; i < 5; i++)
		{
			string useNo = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards(deckIdx, i);
			CommonDataManager.cls_OneCardData cardData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(useNo);
			hp += cardData.M_HP;
			totalAtk += cardData.M_ATK;
			
			LanveVio.Log("******************************* card OneCardData");
			LanveVio.Log(" Hp " + cardData.M_HP  + " Atk " + cardData.M_ATK );
		}

		LanveVio.Log("******************************* card this.total");
		LanveVio.Log(" totalHp " + totalHp  + " totalAtk " + totalAtk + " totalRec " + totalRecovery);

		// フレンドカード反映
		if (friendCard != null)
		{
			// The friend's attack comes from the ATTACKPOWER entry of DamageSrc rather than from a
			// plain field.
			hp += friendCard.HP;
			totalAtk += friendCard.DamageSrc[( int )CardData.DamageSrcType.ATTACKPOWER].Get();
			totalRecovery += friendCard.recovery;
			
			LanveVio.Log("******************************* Fr CardData");
			LanveVio.Log(" Hp " + friendCard.HP  + " Atk " + friendCard.DamageSrc[( int )CardData.DamageSrcType.ATTACKPOWER] + " Rec " + friendCard.recovery );			

		}

		totalHp = hp;

		LanveVio.Log("******************************* Fr this.total");

		// The battle starts at full HP, with both current and pending values equal to the summed
		// total.
		curHp = afterHp = totalHp;

		//リジューム
		if (ResumeDataManager.isResume && ResumeDataManager.isOverwritePlayer)
		{
			// Runs after the fresh totals are set, so restored player data takes precedence over
			// them.
			ResumeDataManager.ResumeRestoreManager.RestorePlayerData();
		}

		LanveVio.Log(" totalHp " + totalHp  + " totalAtk " + totalAtk + " totalRec " + totalRecovery + " this.curHp " + curHp );
	}

	public int ReceiveRecovery(int recovery, Vector3 pos_damageSprite, int sortingOrder_damageSprite, float waitTime_damageSprite = 0, bool checkConvertRecovery = false)
	{
		LanveVio.LogWarning("回復補正スキップ");
		// A dead party gets no healing, and 0 is returned instead of the remaining HP.
		if (!isAlive)
		{
			return 0;
		}

		// The amount is forced negative, so 200 and -200 both heal 200 through ReceiveDamage, with
		// isEnemy false and isMinHP1 left off.
		return ReceiveDamage(-Mathf.Abs(recovery), pos_damageSprite, sortingOrder_damageSprite, waitTime_damageSprite, false, checkConvertRecovery: checkConvertRecovery);
	}

	/// <summary>
	/// 味方がダメージを受ける
	/// </summary>
	/// <param name="isMinHP1">残りHPがダメージより小さければ、ダメージが変わる</param>
	public int ReceiveDamage(int damage, Vector3 pos_damageSprite, int sortingOrder_damageSprite, float waitTime_damageSprite, bool isEnemy, bool isMinHP1 = false, bool checkConvertRecovery = false)
	{
		// With isMinHP1 set, a hit that would take curHp to 0 or below is cut to afterHp - 1. At
		// 50 HP, 80 damage becomes 49 and 1 HP remains.
		if (isMinHP1 && curHp - damage <= 0)
		{
			damage = afterHp - 1;
		}

		// KPI用に受けたダメージを積んでおく
		if (damage > 0)
		{
			KpiWave.AddPlayerDamage(damage);
		}

		// Only positive damage counts toward KPI and the damage flag. Healing passes negative
		// values and sets neither.
		if (damage > 0)
		{
			isDamage_CurTurn = true;
		}

		bool isMulti = false;
		if (IsMulti())
		{		//　マルチであれば
			isMulti = true;
		}

		// debug用
		if (SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isInfinitePlayerHP)
		{
			// Debug infinite HP returns after the KPI and flag updates but before any HP, display
			// or network change.
			return afterHp;
		}


		/////////////////////////////////////////////////
		// ゲージの増減処理

		int receiveValue = Mathf.Clamp(afterHp - damage, 0, totalHp);

		// The clamp above keeps HP within 0 to totalHp: 300 HP taking 500 damage gives 0, and 800
		// of 1000 healed by 500 gives 1000. The turn total adds the raw value, so healing lowers
		// it.
		totalDamage_CurTurn += damage;

		// Both branches mark the party dead once HP reaches 0.
		if (receiveValue == 0)
		{
			if (isMulti)
			{
				isAlive = false;
			}
			else
			{
				isAlive = false;
			}
		}

		// Pending and current HP are set together here, with no tween.
		afterHp = receiveValue;

		curHp = afterHp;
		
		// Refreshes the HP number. The fade-in runs from the fade-out's completion callback, and
		// both calls pass 0 as the time argument.
		SingletonMonoBehaviour<PlayerHpNum>.Instance.Play_FadeOut(0.0f, () =>
		{
			SingletonMonoBehaviour<PlayerHpNum>.Instance.Play_FadeIn(0.0f);
		});

		if (damage > 0)
		{
			// The HP bar hit effect plays on the HP bar's transform, and only for positive damage.
			SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.playerHPBarDamage
				, InGameManager.Instance.HpBarObj.transform);
		}

		/////////////////////////////////////////////////

		/////////////////////////////////////////////////
		// ダメージ数字表示
		if (damage != 0)
		{
			// A floating number is spawned for any non-zero change. Damage uses the Enemy
			// compatibility style and healing uses Normal.
			DamageSprite damageSprite = Instantiate(SingletonMonoBehaviour<EffectController>.Instance.damageSprite) as DamageSprite;
			Vector3 pos = pos_damageSprite;
			int sortingOrder = 0;
			if (damage > 0)
			{
				damageSprite.Play(pos, new DamageSprite.DamageClass(damage), sortingOrder, BattleLogic.Compatibility.Enemy);
			}
			else
			{
				damageSprite.Play(pos, new DamageSprite.DamageClass(damage), sortingOrder, BattleLogic.Compatibility.Normal);
			}
		}
		/////////////////////////////////////////////////

		if (IsMulti() && SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
		{
			// In multiplayer, only the master sends the new curHp and alive state.
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendHostPlayerHp(curHp, isAlive);
		}

		//ダメージ返却のチョット使い方がきたな感じはあるが
		//しょうがないだろ！　早く帰りたいんだ！！
		if (checkConvertRecovery)
		{
			//体力を吸収する嫌なスキル用の特殊処理字
			SingletonMonoBehaviour<EffectController>.Instance.ChangePlayerDamageToHeal(-damage);
			LanveVio.LogWarning("#### checkConvertRecovery " + checkConvertRecovery);
		}

		// Returns the remaining HP, not the amount applied.
		return afterHp;
	}

	/// <summary>
	/// Clears totalDamage_CurTurn, which otherwise keeps adding up across calls.
	/// </summary>
	public void ResetDamage()
	{
		totalDamage_CurTurn = 0;
	}

	/// <summary>
	/// Stops any running tween, then eases curHp from its present value to the given one over
	/// changeHpTime, truncating each step to int. afterHp is untouched, and tweenData is cleared
	/// when the tween completes.
	/// </summary>
	public void UpdateHp(int afterHp)
	{
		LanveVio.Log("####### UpdateHp afterHp " + afterHp);
	
		if (tweenData != null) tweenData.Stop();


		tweenData = new TweenData(gameObject, TweenType.EaseOutExpo, changeHpTime,
			(float)curHp, (float)afterHp, val =>
			{
				curHp = (int)val;
			});

		tweenData.Play(d =>
		{
			tweenData = null;
		});

	}

	/// <summary>
	/// Refills both HP values to the total and revives the party.
	/// </summary>
	public void HpAllRecovery()
	{
		LanveVio.Log("########## HpAllRecovery  this.curHp " + curHp + " this.afterHp " + afterHp + " this.totalHp " + totalHp);
		curHp = afterHp = totalHp;
		isAlive = true;
	}

	/// <summary>
	/// Scales total HP by a multiplier with flooring, so 1000 times 1.25 gives 1250. It then sets
	/// current and pending HP to the new total, which means the UpdateHp tween has no distance to
	/// cover.
	/// </summary>
	public void HpCorrection(float value)
	{
		LanveVio.Log("####### HpCorrection value " + value);
		int hp = Mathf.FloorToInt((float)totalHp * value);
		totalHp = hp;
		hp = hp;
		afterHp = hp;
		curHp = hp;
		UpdateHp(totalHp);
	}

	/// <summary>
	/// Adds a flat amount to total HP and refills current and pending HP to the new total.
	/// </summary>
	public void HpCorrection_Add(int value)
	{
		LanveVio.Log("####### HpCorrection_Add value " + value);
		int hp = totalHp + value;
		totalHp = hp;
		hp = hp;
		afterHp = hp;
		curHp = hp;
		UpdateHp(totalHp);
	}

	/// <summary>
	/// For each deck card whose element and type match (null matches any), the card's HP in the
	/// total is replaced by its scaled value. A 200 HP card at 1.5 adds floor(300) - 200 = 100. HP
	/// is refilled to the new total after each match.
	/// </summary>
	public void HpCorrection(float value, LeaderSkillMaster.Element? element, LeaderSkillMaster.Type? type)
	{
		LanveVio.Log("####### HpCorrectionElement value " + value);

		int deckIdx = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		for (int i = 0; i < 5; i++)
		{
			string useNo = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards(deckIdx, i);
			CommonDataManager.cls_OneCardData cardData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(useNo);
			bool elementFlag = !element.HasValue || element == (LeaderSkillMaster.Element)cardData.M_element && element.HasValue;
			bool typeFlag = !type.HasValue || type == (LeaderSkillMaster.Type)cardData.M_Type && type.HasValue;

			if (elementFlag && typeFlag)
			{
				int hp = totalHp + Mathf.FloorToInt(cardData.M_HP * value) - cardData.M_HP;
				totalHp =  hp;
				hp = hp;
				afterHp = hp;
				curHp = hp;
				UpdateHp(totalHp);
			}
		}

		// フレンドカード反映
		CharaMaster _CharaMaster = DataLoader.GetMasterData<CharaMaster>();
		CommonDataManager.cls_FriendData fd = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData;
		int FriendUnitMasterID = fd.FriendUnitMasterID();
		// The friend card is rebuilt from master data through FriendUnitMasterID, not taken from
		// the card passed to Init.
		CardData friendCard = new CardData( null, _CharaMaster.sheets[0].list[FriendUnitMasterID], -1, CardData.USECARDTYPE.DECK_UNIT, SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserID);

		if (friendCard != null)
		{
			bool elementFlag = !element.HasValue || element == (LeaderSkillMaster.Element)friendCard.CharaParam.element && element.HasValue;
			bool typeFlag = !type.HasValue || type == (LeaderSkillMaster.Type)friendCard.CharaParam.type && type.HasValue;

			if (elementFlag && typeFlag)
			{
				int hp = totalHp + Mathf.FloorToInt(friendCard.HP * value) - friendCard.HP;
				totalHp = hp;
				hp = hp;
				afterHp = hp;
				curHp = hp;
				UpdateHp(totalHp);
			}
		}
	}

	/// <summary>
	/// Same per-card scaling as above, limited to cards of the given element.
	/// </summary>
	public void HpCorrectionElement(float value, LeaderSkillMaster.Element element)
	{
		LanveVio.Log("####### HpCorrectionElement value " + value);

		int deckIdx = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		for (int i = 0; i < 5; i++)
		{
			string useNo = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards(deckIdx, i);
			CommonDataManager.cls_OneCardData cardData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(useNo);

			if (element == (LeaderSkillMaster.Element)cardData.M_element)
			{
				int hp = totalHp + Mathf.FloorToInt(cardData.M_HP * value) - cardData.M_HP;
				totalHp = hp;
				hp = hp;
				afterHp = hp;
				curHp = hp;
				UpdateHp(totalHp);
			}
		}

		// フレンドカード反映
		CharaMaster _CharaMaster = DataLoader.GetMasterData<CharaMaster>();
		CommonDataManager.cls_FriendData fd = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData;
		int FriendUnitMasterID = fd.FriendUnitMasterID();
		CardData friendCard = new CardData( null, _CharaMaster.sheets[0].list[FriendUnitMasterID], -1, CardData.USECARDTYPE.DECK_UNIT, SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserID);

		if (friendCard != null && element == (LeaderSkillMaster.Element)friendCard.CharaParam.element)
		{
			int hp = totalHp + Mathf.FloorToInt(friendCard.HP * value) - friendCard.HP;
			totalHp = hp;
			hp = hp;
			afterHp = hp;
			curHp = hp;
			UpdateHp(totalHp);
		}
	}


	/// <summary>
	/// Type-only variant. Here Type.All matches no card, whereas a null type in the combined
	/// overload matches every card.
	/// </summary>
	public void HpCorrectionType(float value, LeaderSkillMaster.Type type)
	{
		LanveVio.Log("####### HpCorrectionType value " + value);

		int deckIdx = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		for (int i = 0; i < 5; i++)
		{
			string useNo = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards(deckIdx, i);
			CommonDataManager.cls_OneCardData cardData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(useNo);

			if (type != LeaderSkillMaster.Type.All && type == (LeaderSkillMaster.Type)cardData.M_Type)
			{
				int hp = totalHp + Mathf.FloorToInt(cardData.M_HP * value) - cardData.M_HP;
				totalHp = hp;
				hp = hp;
				afterHp = hp;
				curHp = hp;
				UpdateHp(totalHp);
			}
		}

		// フレンドカード反映
		CharaMaster _CharaMaster = DataLoader.GetMasterData<CharaMaster>();
		CommonDataManager.cls_FriendData fd = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData;
		int FriendUnitMasterID = fd.FriendUnitMasterID();
		CardData friendCard = new CardData( null, _CharaMaster.sheets[0].list[FriendUnitMasterID], -1, CardData.USECARDTYPE.DECK_UNIT, SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserID);

		if (friendCard != null && type != LeaderSkillMaster.Type.All && type == (LeaderSkillMaster.Type)friendCard.CharaParam.type)
		{
			int hp = totalHp + Mathf.FloorToInt(friendCard.HP * value) - friendCard.HP;
			totalHp = hp;
			hp = hp;
			afterHp = hp;
			curHp = hp;
			UpdateHp(totalHp);
		}
	}
	/// <summary>
	/// This method and SetMultiPlayHP have empty bodies, so calling either changes nothing.
	/// </summary>
	public void SendMultiPlayHP()
	{

	}
	public void SetMultiPlayHP()
	{

	}	


}
