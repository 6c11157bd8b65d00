/*
 * Runs enemy skills during battle. SkillEnemy_First is reached through the singleton. It looks up
 * a skill's master row and fills the enemy's own reused SkillExecutionData with damage toward the
 * player, the other enemies and the enemy itself. It may then roll a player status ailment, and
 * finally it queues the skill's timed actions. Each queued skill becomes an
 * EnemySkillActionDataArray of two action slots, and SkillExecutionData.CountDown advances them
 * once per turn. A slot starts when its delay is reached, registering correction values or raising
 * shared counters, and it stops when its duration runs out, undoing what it registered. Static
 * helpers give effect positions and convert element enums between master tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//-----------------------------------------------------------
// 敵のスキル管理
//-----------------------------------------------------------

public class EnemySkillManager : SingletonMonoBehaviour<EnemySkillManager> {
	/// <summary>
	/// Each member's numeric value is used as a skill ID and compared with a master row's skill_id,
	/// as in IsNormalAttack and StopSkill. The explicit assignments keep every value equal to the
	/// number in its trailing comment, so skipped values such as 11, 22 and 41 belong to no member.
	/// MAX sits at 206 with more members after it, so unlike CounterType.MAX it does not bound the
	/// enum.
	/// </summary>
	public enum SkillType {
		NONE,
		STATUS_DRAW_MORE_4CARD_LESS_DAMAGE_ENEMY, //0001
		STATUS_DRAW_MORE_6CARD_NO_DAMAGE_ENEMY, //0002
		STATUS_LIMIT_DRAW, //0003
		STATUS_FIELD_DARKNESS_CARD, //0004 
		STATUS_CONSTRAINT_DRAW_CRADNUMBER_MORE_6_OR_LESS_5, //0005
		STATUS_ADD_FIELD_ONEROW, //0006
		STATUS_SEAL_FIELD_LINE, //0007 未
		STATUS_SEAL_CHARACTER, //0008 未
		STATUS_SEAL_BOOSTCARD, //0009 未
		STATUS_FIELD_MIX_DUMMY, //0010
		/// <summary>
		/// Numbering restarts at 12 after STATUS_FIELD_MIX_DUMMY (10), so the members down to
		/// STATUS_FIELD_SAME_NUMBER run from 12 to 21.
		/// </summary>
		STATUS_MIRRORCARD = 12, //0012 未
		STATUS_DRAW_DECREASE_ENEMYTURN, //0013 未
		STATUS_DRAW_ADD_ENEMY_ATK, //0014
		STATUS_FIELD_LESS_CONNECTION, //0015
		STATUS_FIELD_MIX_TRAP, //0016    
		STATUS_STOCK_PARALYZE, //0017         
		STATUS_FIELD_PARALYZE, //0018       
		STATUS_POISON_STOCK, //0019
		STATUS_POISON_FIELD, //0020
		STATUS_FIELD_SAME_NUMBER, //0021
		
        RUN_AWAY = 23, //0023                 
		DISABLE_SKILL_STANDBY, //0024              
		DISABLE_SKILL_ACTIVE, //0025
		ENABLE_ONLY_SKILL_ACTIVE, //0026
		CHANGE_ELEMENT, //0027
		SPLIT, //0028
		SPLIT_FIRE, //0029
		SPLIT_WATER, //0030
		SPLIT_WOOD, //0031
		SPLIT_LIGHT, //0032
		SPLIT_DARK, //0033
		COUNTER_ELEMENT_FIRE, //0034
		COUNTER_ELEMENT_WATER, //0035
		COUNTER_ELEMENT_WOOD, //0036
		COUNTER_ELEMENT_LIGHT, //0037
		COUNTER_ELEMENT_DARK, //0038
		COUNTER_ATTACK, //0039                
		COUNTER_SKILL, //0040                 
      	 
		HIDE_HP_BAR = 42, //0042                   
		CUT_OFF_DAMAGE, //0043
		RECOVER_OVER_DAMAGE, //0044
		BARRIER_ELEMENT, //0045
		BARRIER_DEFENSE, //0046
		INSTANT_DEATH_ATTACK, //0047
		DEATH_ADJUDGEMENT, //0048
		BOMB, //0049			// AnotherElementSkillTest[049]とは分離
		
		STATUS_DISPERSE = 52,
		
		FAREWELL = 55, //0055			// AnotherElementSkillTest[055]とは分離
		STATUS_DAMAGE_STAGE_FIRE,	// 0056
		STATUS_DAMAGE_STAGE_WATER,	// 0057
		STATUS_DAMAGE_STAGE_WOOD,	// 0058
		STATUS_DAMAGE_STAGE_LIGHT,	// 0059
		STATUS_DAMAGE_STAGE_DARK,	// 0060

		CHARGE_POWER = 63, //063
		CHARGE, //0064
		UNSET_ALL_STATUS, //0065
		DO_NOTHING, //0066
		ABSORB_PLAYER_HP, //0067
		PUNCH_MANY = 69, //0069
		ABSORB_PLAYER_ATTACK_ELEMENT_FIRE, //0070
		ABSORB_PLAYER_ATTACK_ELEMENT_WATER, //0071
		ABSORB_PLAYER_ATTACK_ELEMENT_WOOD, //0072
		ABSORB_PLAYER_ATTACK_ELEMENT_LIGHT, //0073
		ABSORB_PLAYER_ATTACK_ELEMENT_DARK, //0074
		REVERSE_ELEMENT, //0075
		STATUS_CARD_PETRIFY, //0076 未
		STATUS_CARD_TEXTURE_CONFUSION, //0077
		ATTACK_FIRE_LV1, //0078
		ATTACK_WATER_LV1, //0079
		ATTACK_WIND_LV1, //0080
		ATTACK_LIGHT_LV1, //0081
		ATTACK_DARK_LV1, //0082
		ATTACK_FIRE_LV2, //0083
		ATTACK_WATER_LV2, //0084
		ATTACK_WIND_LV2, //0085
		ATTACK_LIGHT_LV2, //0086
		ATTACK_DARK_LV2, //0087
		ATTACK_FIRE_LV3, //0088
		ATTACK_WATER_LV3, //0089
		ATTACK_WOOD_LV3, //0090
		ATTACK_LIGHT_LV3, //0091
		ATTACK_DARK_LV3, //0092
		ATTACK_FIRE_LV4, //0093
		ATTACK_WATER_LV4, //0094
		ATTACK_WOOD_LV4, //0095
		ATTACK_LIGHT_LV4, //0096
		ATTACK_DARK_LV4, //0097
		UP_ATTACK_LV1, //0098
		UP_ATTACK_LV2, //0099
		UP_DEFENSE_LV1, //0100
		UP_DEFENSE_LV2, //0101
		HEAL_ONE_SMALL, //0102
		HEAL_ONE_MEDIUM, //0103
		HEAL_ONE_LARGE, //0104
		HEAL_ONE_FULL, //0105
		HEAL_ALL_SMALL, //0106
		HEAL_ALL_MEDIUM, //0107
		HEAL_ALL_LARGE, //0108
		HEAL_ALL_FULL, //0109
		/// <summary>
		/// This member and the five elemental variants after it have values 110 to 115. These are
		/// the IDs IsNormalAttack treats as normal attacks, which makes GetTiming return
		/// ON_NORMAL_ATTACK.
		/// </summary>
		ATTACK_NORMAL, //0110
		ATTACK_NORMAL_FIRE, //0111
		ATTACK_NORMAL_WATER, //0112
		ATTACK_NORMAL_WOOD, //0113
		ATTACK_NORMAL_LIGHT, //0114
		ATTACK_NORMAL_DARK, //0115
		DO_NOTHING_, //0116                       // 翻訳不要⇒要翻訳
        AYASHIKU_WARAU, //0117
		TUSKU, //0118
		TOSSHIN, //0119
		SHIKKOU, //0120
		HIME_NO_GOUREI, //0121
		FIRE_REKISHI_LV1, //0122
		WATER_REKISHI_LV1, //0123
		WIND_REKISHI_LV1, //0124
		LIGHT_REKISHI_LV1, //0125
		DARK_REKISHI_LV1, //0126
		FIRE_REKISHI_LV2, //0127
		WATER_REKISHI_LV2, //0128
		WIND_REKISHI_LV2, //0129
		LIGHT_REKISHI_LV2, //0130
		DARK_REKISHI_LV2, //0131
		SHELL_ATTACK, //0132
		KAGAYAKU, //0133
		KYUUKEI, //0134
		FIRE_SEED_LV1, //0135
		WATER_SEED_LV1, //0136
		WIND_SEED_LV1, //0137
		LIGHT_SEED_LV1, //0138
		DARK_SEED_LV1, //0139
		FIRE_SEED_LV2, //0140
		WATER_SEED_LV2, //0141
		WIND_SEED_LV2, //0142
		LIGHT_SEED_LV2, //0143
		DARK_SEED_LV2, //0144
		FIRE_BREATH, //0145
		WATER_BREATH, //0146
		WIND_BREATH, //0147
		LIGHT_BREATH, //0148
		DARK_BREATH, //0149
		BAKUHATSU, //0150
		FIRE_KOBUSHI, //0151
		WATER_KOBUSHI, //0152
		WIND_KOBUSHI, //0153
		LIGHT_KOBUSHI, //0154
		DARK_KOBUSHI, //0155
		FIRE_DAMAGE_CUT_LV3, //0156
		WATER_DAMAGE_CUT_LV3, //0157
		WIND_DAMAGE_CUT_LV3, //0158
		LIGHT_DAMAGE_CUT_LV3, //0159
		DARK_DAMAGE_CUT_LV3, //0160
		FIRE_DAMAGE_CUT_LV2, //0161
		WATER_DAMAGE_CUT_LV2, //0162
		WIND_DAMAGE_CUT_LV2, //0163
		LIGHT_DAMAGE_CUT_LV2, //0164
		DARK_DAMAGE_CUT_LV2, //0165
		FIRE_DAMAGE_CUT_LV1, //0166
		WATRER_DAMAGE_CUT_LV1, //0167
		WIND_DAMAGE_CUT_LV1, //0168
		LIGHT_DAMAGE_CUT_LV1, //0169
		DARK_DAMAGE_CUT_LV1, //0170
		
		SKILLPOWER_UP_LV1, //0171
		SKILLPOWER_UP_LV2, //0172
		SKILLPOWER_DOWN_LV1, //0173
		SKILLPOWER_DOWN_LV2, //0174
		
		ATK_DOWN_LV1, //0175
		ATK_DOWN_LV2, //0176
		RECOVERY_STATUSAILEMENT,//0177
		ATTACK_MANY_LV1, //0178
		ATTACK_MANY_LV2, //0179
		TOTSUGEKI, //0180
		GEIBORUGU, //0181
		MIZU_1, //0182
		GEKIRIN, //0183
		GUNGUNIRU, //0184
		YAMI_1, //0185
		HI_2, //0186
		TAIDARU_WAVE, //0187
		KAZE_2, //0188
		HIKARI_2, //0189
		KAOSU_FLAME, //0190
		HI_3, //0191
		KOROGARU, //0192
		KAZE_3, //0193
		HIKARI_3, //0194
		YAMI_3, //0195
		TAIATARI, //0196
		KAMITSUKI, //0197
		WIND_ATTACK, //0198
		HUMITSUKE, //0199
		YAMI_4, //0200
		KYUUKESTU, //0201
		
		SLOW_DRAW, //0202

		MIGAWARI, //0203			// 残機とは分離
        IKARI_NO_ICHIGEKI, //0204
		WILD_ATTACK, //0205
		MAX, //206

		/// <summary>
		/// Numbering carries on past MAX, so this member is 207.
		/// </summary>
		STATUS_SLOW, //0207
		HEAL_ONE, //0208
		HEAL_ALL, //0209
		_, //0210

		STATUS_DRAW_DECREASE_DAMAGE_ENEMY, //0211
		STATUS_DRAW_NO_DAMAGE_ENEMY, //0212
		STATUS_FIELD_DARKNESS_NUMBER, //0213
		STATUS_CONSTRAINT_DRAW_CRADNUMBER, //0214
		STATUS_CARD_TEXTURE_KANJI, //0215

		COUNTER_ELEMENT, //0216
		UNION, //0217
		TIME_SAND, //0218
		GO_BACK_WAVE, //0219
		STATUS_DAMAGE_STAGE, //0220
		
		ABSORB_PLAYER_ATTACK_ELEMENTAL, //0221
		STATUS_DARK, //0222
		
		// 拡張予定
		STATUS_CARD_TEXTURE_ROMA,	// 0223
		STATUS_FIELD_OPEN_BOOST_CARD,	// 0224
		STATUS_EXTEND_TIME,	// 0225
		STATUS_DRAW_CERTAIN_CONNECTION,	// 0226
		STATUS_STOCK_OPEN,	// 0227
		STATUS_FIELD_MIX_JOKER,	// 0228
		STATUS_SUPPORT_GET_FIELD_CARD,	// 0229
		STATUS_FIELD_1_TO_6_ONLY,	// 0230
		STATUS_FIELD_FEVER,	// 0231
		STATUS_REDUCE_TIME,	// 0232
		STATUS_DRAW_LESS_CONNECTION,	// 0233
	}

	/// <summary>
	/// Chooses which stat set CalcDamage_All reads for the *_Target attack sources: the attacker's
	/// own stats, each current enemy's stats in stage order, or the player's deck HP.
	/// </summary>
	enum AttackTargetType {
		Player,
		EnemyGroup,
		MySelf,
	}

	/// <summary>
	/// Chooses which EnemySkillCorrectionParam objects an action registers its values on.
	/// GetEnemySkillCorrectionParam throws NotImplementedException for Player.
	/// </summary>
	public enum CorrectionTarget {
		MySelf,
		Enemy_All,
		Unit_All,
		Player,
	}

	#region プロパティ
	/// <summary>
	/// Backing store for plaMaster, loaded on first access. Because it is static, one copy is
	/// shared across scenes and instances.
	/// </summary>
	private static PlayerStatusAilementMaster _plaMaster;
	
	/// <summary>
	/// Start clears this label, and Update clears it again on every frame of the FIRST and PLAY
	/// phases.
	/// </summary>
	public UILabel label_EnemySkill;
	#endregion

	#region フィールド
	/// <summary>
	/// Holds the damage calculation and the skill start sequence; the public SkillEnemy_First only
	/// forwards to it.
	/// </summary>
	private SkillEnemy_FirstWrapper skillEnemy_FirstWrapper = new SkillEnemy_FirstWrapper();
	#endregion

	#region メソッド

	// スキル効果範囲の取得
	public static Vector3[] GetEffectPosition(EnemySkillMaster.SkillActionType[] types, EnemyData enemy_skill) {
		// Collects one world position per affected object for the given action types, keeping
		// first-seen order and dropping repeats. Self-targeted types add the caster's position,
		// and the enemy-wide correction types add every current enemy's position. NONE and the
		// three listed types add nothing. For example, types {SELF_CORRECT_ATTACK,
		// ENEMY_CORRECT_ATTACK} give three positions, not four, when the caster is one of three
		// current enemies. Unlisted types are logged as errors and skipped, so the result can be
		// empty.
		List<Vector3> ret = new List<Vector3>();

			for (int index = 0; index < types.Length; ++index) {
				// The lambda is rebuilt on each pass but captures the same ret list, so the
				// duplicate check spans all types, not only the current one.
				Action<Vector3> addPos = (pos) => {
					if (!ret.Contains(pos)) {
						ret.Add(pos);
					}
				};
				var type = types[index];
				switch(type) {
				case EnemySkillMaster.SkillActionType.SELF_CORRECT_ATTACK            :
				case EnemySkillMaster.SkillActionType.SELF_CORRECT_DEFENSE           :
				case EnemySkillMaster.SkillActionType.SELF_CORRECT_SKILLPOWER        :
				case EnemySkillMaster.SkillActionType.SELF_CORRECT_ATK_DEF_SP        :
				case EnemySkillMaster.SkillActionType.SELF_CORRECT_DAMAGE_SELF       :
				case EnemySkillMaster.SkillActionType.SELF_CORRECT_DAMAGE_TARGET     :
				case EnemySkillMaster.SkillActionType.SELF_NO_ACTION                 :
				case EnemySkillMaster.SkillActionType.NO_EFFECT_ACTIVESKILL          :
				case EnemySkillMaster.SkillActionType.NO_EFFECT_STANDBYSKILL         :
				case EnemySkillMaster.SkillActionType.UNSET_BADSTATUSAILEMENT        :
				case EnemySkillMaster.SkillActionType.NO_DEAD                        :
				case EnemySkillMaster.SkillActionType.MINHP_1                        :
				case EnemySkillMaster.SkillActionType.LOWDAMAGE_ZERO                 :
				case EnemySkillMaster.SkillActionType.OVERDAMAGE_RECOVERY            : {
					addPos(enemy_skill.transform.position);
					break; }

				case EnemySkillMaster.SkillActionType.ENEMY_CORRECT_ATTACK           :
				case EnemySkillMaster.SkillActionType.ENEMY_CORRECT_SKILLPOWER       :
				case EnemySkillMaster.SkillActionType.ENEMY_CORRECT_DEFENSE          : {
					// Unlike Enemy_All in GetEnemySkillCorrectionParam, this loop does not filter
					// on isAlive. Any enemy still held in CurEnemyDatas therefore contributes a
					// position.
					foreach(var enemy in StageManager.Instance.CurEnemyDatas) {
						addPos(enemy.transform.position);
					}
					break; }

				case EnemySkillMaster.SkillActionType.CHANGE_ACTIVESKILLCHARGE       : // 使ってない
				case EnemySkillMaster.SkillActionType.UNIT_CORRECT_ATTACK            : // 使ってない
				case EnemySkillMaster.SkillActionType.UNIT_CORRECT_SKILLPOWER        : // 使ってない
					break;

				case EnemySkillMaster.SkillActionType.NONE                           : 
					break;

				default: 
					Debug.LogError(string.Format("予期せぬ types_action : (int)types_action[{0}]={1}", index, (int)type));
					break;
				}
			}
		return ret.ToArray();
	}

	// EnemySkilndの集まりよりMasterDataを取得する
	public EnemySkillMaster.Param GetMasterData(int masterID)
	{
		// The array is built before the ID is checked, on every call. esParam calls this method on
		// every access, so each read repeats the copy and the scan.
		DungeonNetWork.DungeonDATA.EnemySkillMasterDATA[] skillDatas = DungeonNetWork.GetDungeonStart_DATA.m_EnemySkillMasterDATA.ToArray();

		// ID 0 is answered from the first row of the locally loaded EnemySkillMaster rather than
		// from the dungeon list, so its skill_id is whatever that row holds.
		if(masterID == 0)
		{
			return DataLoader.GetMasterData<EnemySkillMaster>().param[0];
		}
		else
		{
			EnemySkillMaster.Param param = null;

			// Linear scan that returns the first row whose skill_id matches. A negative skill_id
			// is only logged, and the scan continues past it.
			for(int i = 0; i < skillDatas.Length; i++)
			{
				param = skillDatas[i].param;

				if(param.skill_id < 0) {
					Debug.LogError(string.Format("不正なskill_id : skill_id={0}", param.skill_id));
				}

				if(param.skill_id == masterID) {
					return param;
				}					
			}
		}

		// Reached only when no row matched; the caller receives null after the log.
		LHDebug.LogError("不正なエネミースキルID");
		return null;
	}

	// PlayerStatusAilmentMaster 初回参照で初期化
	public static PlayerStatusAilementMaster plaMaster {
		// Loads the master on first access and reuses it afterwards. A null result from the loader
		// is not cached, so the next access tries again.
		get {
			if(_plaMaster == null) {
				_plaMaster = DataLoader.GetMasterData<PlayerStatusAilementMaster>();
			}
			return _plaMaster;
		}
	}

	/// <summary>
	/// Coroutine that applies poison damage to the player without letting it kill: damage is cut so
	/// HP stays at least 1. With curHp 10 and damage 15, the damage becomes 9 and 1 HP remains.
	/// With curHp 1, the damage becomes 0 and nothing is applied. All the work happens on the first
	/// step; the trailing yield only delays completion by one frame when run through
	/// StartCoroutine.
	/// </summary>
	public static IEnumerator PoisonDamage(int damage) {
		LHDebug.LogWarning("毒ダメージ damage=" + damage);

		if(SingletonMonoBehaviour<DeckData>.Instance.curHp - damage < 1) {
			damage = SingletonMonoBehaviour<DeckData>.Instance.curHp - 1;
		}

		if(damage > 0) {
			SingletonMonoBehaviour<DeckData>.Instance.ReceiveDamage(damage, SingletonMonoBehaviour<EffectController>.Instance.damageSpritePos2, 0, 0f, true, false, false);
			SingletonMonoBehaviour<DeckData>.Instance.UpdateHp(SingletonMonoBehaviour<DeckData>.Instance.afterHp);
		}
		yield return null;
	}

	private void Warn() {}
	#endregion

	#region UnityMethod
	/// <summary>
	/// 初期化
	/// </summary>
	void Start() {
		label_EnemySkill.text = string.Empty;
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update() {
		// Blanks the skill label on every frame while the phase is FIRST or PLAY. Text written to
		// it therefore stays visible only during other phases.
		switch(SingletonMonoBehaviour<InGameManager>.Instance.NowPhase) {
		case InGameManager.E_PHASE.FIRST:
		case InGameManager.E_PHASE.PLAY:
			label_EnemySkill.text = string.Empty;
			break;
		}
	}
	#endregion

	/// <summary>
	/// Chooses the enemy stat that a player status ailment scales with. Attack uses the
	/// timing-dependent ATK, Defense the raw field and SkillPower the current skill power. Any
	/// other value returns 0, which leaves only the additive term in SkillEnemy_First's ailment
	/// formula.
	/// </summary>
	private static float GetParamValue(EnemyData.GetTiming timing, EnemyData enemy, EnemySkillMaster.UseParameter useParam) {
		switch(useParam) {
			case EnemySkillMaster.UseParameter.Attack    : return enemy.GetATK(timing);
			case EnemySkillMaster.UseParameter.Defense   : return enemy.defense;
			case EnemySkillMaster.UseParameter.SkillPower: return enemy.GetSkillPower();
			default         : return 0;
		}
	}

	/// <summary>
	/// Public entry point for starting an enemy skill; SkillEnemy_FirstWrapper.SkillEnemy_First
	/// holds the actual sequence.
	/// </summary>
	public SkillExecutionData SkillEnemy_First(EnemyData enemyData, SkillType? eSkill, bool hasSkillAction = true) {
		return skillEnemy_FirstWrapper.SkillEnemy_First(enemyData, eSkill, hasSkillAction);
	}

	/// <summary>
	/// Per-enemy battle state, reached as EnemyData.e_data. CreateData and SkillEnemy_First fill
	/// and return this same instance rather than a new one, so the damage fields describe the most
	/// recent skill. It also owns the queue of running timed actions and the per-type counters
	/// those actions raise.
	/// </summary>
	public class SkillExecutionData {
		/// <summary>
		/// The constructor replaces this with a fresh list. RunSkillAction adds entries, and
		/// CountDown removes an entry once none of its slots is counting down.
		/// </summary>
		[NonSerialized] public List<EnemySkillActionDataArray> enemySkillActionDatas = new List<EnemySkillActionDataArray>();

		// 値系

		public const int threshold_damage = 30; // エネミースキルの被ダメージに対する消失、回復をもたらすダメージ値

		public int enemy_index;
		/// <summary>
		/// ResetFlags sets this to 1, and SkillEnemy_First then draws it from the master's repeat
		/// range.
		/// </summary>
		public int cnt_attack; // 攻撃回数
		public bool isRevive; // 復活することをカードとデッキに表現するためのフラグ

		/// <summary>
		/// CreateData fills these fields. Recovery skills leave them negative because their
		/// multipliers are negated. damage_enemys holds one entry per current enemy, and it is null
		/// after ResetValues, for AttackCalcType None and for the Exception branch.
		/// </summary>
		public int damage_player;
		public int damage_self;
		public int[] damage_enemys;
		public int? recover_val; // (旧険乱舞のみ)回復(固定値)

		public float? recover_rate; // 回復割合

		// フラグ系
		private bool _isReverseDamage;
		/// <summary>
		/// Six entries each, like isSplit. Both arrays start all false, and ResetFlags clears only
		/// this one.
		/// </summary>
		public bool[] isReverseDamage_Element;
		public bool isReverseElement;
		public bool isCutOffDamage;
		public bool isRecoverOverDamage;
		public bool isHideHPBar;
		public bool isBarrierDefence;
		public bool isBarrierElement;
		public bool isRandomElement;
		public bool isElementChanged;
		/// <summary>
		/// One Counter per CounterType below MAX, indexed by the enum's value through GetCounter.
		/// </summary>
		private Counter[] counters;

		/// <summary>
		/// A starting action sets both values from its floored value, so 30.7 becomes 30. Stop does
		/// not clear them; it only decrements the matching counter.
		/// </summary>
		public int value_ZeroDamage; // 最低ダメージ
		public int value_OverDamageRecovery; // 超過分回復値

		// 主にカウンター系の設定値
		public float rateBarrierDefense = 10;
		public float rateBarrierElement = 10;
		public float rate_atk_charge = 1;
		public float rate_atk_up = 1;
		public float rate_def_up = 1;
		public CounterAttackInfo counterAttackInfo = new CounterAttackInfo();

		public EnemyMaster.Element anotherElement;
		public bool[] isSplit;
		public EnemySkillMaster.Element element; // 魔法の属性

		/// <summary>
		/// Sizes counters from CounterType.MAX, whose value 6 equals the number of counter kinds
		/// declared before it. The split and per-element reverse arrays hold six flags each.
		/// </summary>
		public SkillExecutionData(EnemyData parent) {
			this.parent			 = parent;
			isSplit				 = new bool[6];
			isReverseDamage_Element	 = new bool[6];
			for(int index = 0; index < 6; ++index) {
				isSplit[index]		 = false;
				isReverseDamage_Element[index]  = false;
			}

			enemySkillActionDatas  = new List<EnemySkillActionDataArray>();
			counters			 = new Counter[CounterType.MAX.GetHashCode()];
			for(int index = 0; index < counters.Length; ++index) {
				counters[index] = new Counter();
			}
		}
		/// <summary>
		/// Changed only through SetSkillID. CreateData and SkillEnemy_First both call SetSkillID
		/// before GetTiming or StartCountDown reads the ID.
		/// </summary>
		public int id_skill {get; private set;}
		/// <summary>
		/// Looked up through GetMasterData on every access, which rebuilds the skill array and
		/// scans it. Repeated reads inside loops repeat that search.
		/// </summary>
		public EnemySkillMaster.Param esParam {get { return Instance.GetMasterData(id_skill); } }
		public EnemyData parent {get; private set;}

		public void SetSkillID(int id_skill) {
			this.id_skill = id_skill;
		}

		/// <summary>
		/// Re-queues each saved skill ID through RunSkillAction. Every ID faces the same
		/// probability roll as a fresh activation, so some may not be queued again.
		/// </summary>
		public void Restore_SkillActions(int[] id_skill) {
			for (int index_s = 0; index_s < id_skill.Length; ++index_s) {
				RunSkillAction(id_skill[index_s]);
			}
		}

		/// <summary>スキルが発動したらこれを呼ぶ</summary>
		public void StartCountDown() {
			// Queues the actions of the current id_skill, so this must follow SetSkillID;
			// SkillEnemy_First calls it near its end.
			RunSkillAction(id_skill);
		}

		private void RunSkillAction(int id_skill) {
			var param = Instance.GetMasterData(id_skill);
			// A skill is queued only when the draw is at or below probability_skill_action; with
			// 0.25, a draw of 0.3 queues nothing. This roll is separate from the ailment roll in
			// SkillEnemy_First, which tests the same probability.
			if(UserRandom.Range(0f, 1f) <= param.probability_skill_action) {
				enemySkillActionDatas.Add(new EnemySkillActionDataArray(parent, param));
			}
		}
		private bool IsContains(int id_skill) {
			for(int index = 0; index < enemySkillActionDatas.Count; ++index) {
				if(enemySkillActionDatas[index].esParam.skill_id == id_skill) {
					return true;
				}

			}
			return false;
		}

		/// <summary>
		/// ターンが進んだらこれを呼ぶ
		/// </summary>
		public void CountDown() {
			// Advances every queued skill, then drops those whose slots have all stopped. Removal
			// waits for a second loop because removing inside the first would shift the list and
			// skip the entry after each removed one.
			var delete = new List<EnemySkillActionDataArray>();
			for(int index = 0; index < enemySkillActionDatas.Count; ++index) {
				enemySkillActionDatas[index].CountDown();
				if (!enemySkillActionDatas[index].isCountDown) {
					delete.Add(enemySkillActionDatas[index]);
				}
			}
			for (int index_d = 0; index_d < delete.Count; ++index_d) {
				enemySkillActionDatas.Remove(delete[index_d]);
			}
		}
		
		// ---- ここから逆属性関係 ------
		public bool isReverseDamage_Element_Same {
			// Flag for same-element reversal; ResetFlags clears it together with the per-element
			// flags.
			get {
				return _isReverseDamage;
			}
			set { _isReverseDamage = value; }
		}

		/// <summary>
		/// Indexes counters by the enum value, since GetHashCode of an int-backed enum returns its
		/// value. CounterType.MAX itself is therefore out of range.
		/// </summary>
		public Counter GetCounter(CounterType type) { return counters[type.GetHashCode()]; }
		/// <summary>
		/// True while at least one started action has incremented this counter and has not yet
		/// stopped.
		/// </summary>
		public bool IsCounterActive(CounterType type) { return GetCounter(type).isEnabled; }
		/// <summary>
		/// MAX must stay last, because its value sizes the counters array.
		/// </summary>
		public enum CounterType {
			NO_ACTION,
			INVALID_ACTIVESKILL,
			INVALID_STANDBYSKILL,
			LOWDAMAGE_ZERO,
			HIGEDAMAGE_RECOVERY,
			MINHP_1,

			MAX,
		}

		/// <summary>
		/// Compares id_skill with the six normal-attack IDs, 110 to 115.
		/// </summary>
		private bool IsNormalAttack() {
			bool contains = false;
			contains |= id_skill == (int)SkillType.ATTACK_NORMAL;
			contains |= id_skill == (int)SkillType.ATTACK_NORMAL_FIRE;	
			contains |= id_skill == (int)SkillType.ATTACK_NORMAL_WATER;
			contains |= id_skill == (int)SkillType.ATTACK_NORMAL_WOOD;
			contains |= id_skill == (int)SkillType.ATTACK_NORMAL_LIGHT;
			contains |= id_skill == (int)SkillType.ATTACK_NORMAL_DARK;
			return contains;
		}

		/// <summary>
		/// Activeスキルの発動中に、Standbyスキルをダメージに的確に反映させるための専用のfunction
		/// </summary>
		/// <returns></returns>
		public EnemyData.GetTiming GetTiming() {
			EnemyData.GetTiming timing;
			if(IsNormalAttack()) {
				timing = EnemyData.GetTiming.ON_NORMAL_ATTACK;
			} else {
				timing = EnemyData.GetTiming.ON_SKILL_ATTACK;
			}
			return timing;
		}

		/// <summary>
		/// [シーケンス:決定]戦闘が終了する瞬間 // プレイヤーかエネミー、どちらが先に倒されるか
		/// </summary>
		public void StopAllSkill() {
			// Stops every queued action but leaves the entries in the list. Stop clears
			// isCountDown, so the next CountDown removes them. The parent's correction param is
			// reset afterwards as well.
			foreach (var enemySkillActionData in enemySkillActionDatas) {
				enemySkillActionData.Stop();
			}

			// エネミーの補正のリセットも行う
			parent.enemySkillCorrectionParam.Reset();
		}

		/// <summary>
		/// Stops queued PowerUP skills aimed at attack, skill power, both, or player damage. The
		/// Where clause is evaluated lazily inside StopSkills, and Stop adds or removes no list
		/// entries, so enumeration is not disturbed. Stopped entries stay queued until CountDown
		/// removes them.
		/// </summary>
		public void StopSkillsPowerUP () {
			var skillTargetParams = new EnemySkillMaster.PowerTarget[] {
				EnemySkillMaster.PowerTarget.Attack,
				EnemySkillMaster.PowerTarget.SkillPower,
				EnemySkillMaster.PowerTarget.AttackAndSkillPower,
				EnemySkillMaster.PowerTarget.PlayerDamage,
			};
			var skills = enemySkillActionDatas.Where(x => x.esParam.type == EnemySkillMaster.Type.PowerUP && skillTargetParams.Contains(x.esParam.powerTarget));
			StopSkills(skills);
		}

		/// <summary>
		/// [シーケンス:決定]攻撃開始前に防御力UPを巻き戻し防御力の計算を正常におこなう
		/// </summary>
		public void StopSkillsDeffenceUP() {
			// Defense-side counterpart: stops PowerUP skills aimed at defense or at enemy damage.
			var skillTargetParams = new EnemySkillMaster.PowerTarget[] {
				EnemySkillMaster.PowerTarget.Defense,
				EnemySkillMaster.PowerTarget.EnemyDamage,
			};
			var skills = enemySkillActionDatas.Where(x => x.esParam.type == EnemySkillMaster.Type.PowerUP && skillTargetParams.Contains(x.esParam.powerTarget));
			StopSkills(skills);
		}

		private void StopSkills(IEnumerable<EnemySkillActionDataArray> skills) {
			foreach (var skill in skills) {
				skill.Stop();
			}
		}

		/// <summary>
		/// Stops every queued skill whose master ID equals the enum value, not just the first
		/// match. The entries stay in the list.
		/// </summary>
		private void StopSkill(SkillType type) {
			for(int index = 0; index < enemySkillActionDatas.Count; ++index) {
				if(enemySkillActionDatas[index].esParam.skill_id == type.GetHashCode()) {
					enemySkillActionDatas[index].Stop();
				}
			}
		}

		/// <summary>
		/// ダメージを軽減するスキルの停止
		/// </summary>
		public void StopSkill_DamageDec() {
			// Each of the eleven types is matched by ID against the whole queue in turn, so every
			// queued copy of any of them is stopped. Each pass reads esParam once per entry.
			var skillTypes = new[] {
				SkillType.CUT_OFF_DAMAGE,
				SkillType.RECOVER_OVER_DAMAGE,
				SkillType.STATUS_DRAW_MORE_4CARD_LESS_DAMAGE_ENEMY,
				SkillType.STATUS_DRAW_MORE_6CARD_NO_DAMAGE_ENEMY,
				SkillType.UP_DEFENSE_LV1,
				SkillType.UP_DEFENSE_LV2,
				SkillType.ABSORB_PLAYER_ATTACK_ELEMENT_DARK,
				SkillType.ABSORB_PLAYER_ATTACK_ELEMENT_FIRE,
				SkillType.ABSORB_PLAYER_ATTACK_ELEMENT_LIGHT,
				SkillType.ABSORB_PLAYER_ATTACK_ELEMENT_WATER,
				SkillType.ABSORB_PLAYER_ATTACK_ELEMENT_WOOD,
			};

			foreach (var skillType in skillTypes) {
				StopSkill(skillType);
			}
		}

		/// <summary>
		/// Clears the damage fields at the start of SkillEnemy_First. A skill with AttackCalcType
		/// None then reports 0 and null instead of the previous skill's numbers.
		/// </summary>
		public void ResetValues() {
			damage_player = 0;
			damage_enemys = null;
			damage_self = 0;
		}

		/// <summary>
		/// Clears the per-use flags and sets cnt_attack and rate_atk_charge back to 1. isSplit,
		/// isRandomElement, isElementChanged, the barrier rates, rate_atk_up and rate_def_up keep
		/// their values.
		/// </summary>
		public void ResetFlags() {
			isReverseDamage_Element_Same = false;
			isReverseElement = false;
			isCutOffDamage = false;
			isRecoverOverDamage = false;
			isHideHPBar = false;
			isBarrierElement = false;
			isBarrierDefence = false;
			cnt_attack = 1;
			for(int index = 0; index < isReverseDamage_Element.Length; ++index) {
				isReverseDamage_Element[index] = false;
			}
			rate_atk_charge = 1.0f;
		}

		/// <summary>
		/// スキルの効果は一個につき<br/>
		/// ターン数やらなんやらの固有パラメータは線形に処理<br/>
		/// 複数同時に発生する値(<see cref="EnemySkillCorrectionParam"/>など)は並列処理する
		/// </summary>
		public class EnemySkillActionData {
			/// <summary>
			/// One action slot of a queued skill. Its type, delay, duration, element and value come
			/// from the master row's per-action arrays at index_action. Everything Start registers
			/// is recorded in addedItem and targetCounter, so Stop can undo exactly that. esParam
			/// stays null until StartCountDown sets it.
			/// </summary>
			public EnemySkillMaster.Param esParam;
			
			[NonSerialized] public List<EnemySkillCorrectionParam.CorrectionData> addedItem; // 修正した値が入る場所
			[NonSerialized] private List<Counter> targetCounter;
			[NonSerialized] private EnemyData parent;
			
			/// <summary>
			/// Creates the slot with its turn count at 0. StartCountDown must run before Start or
			/// CountDown, because both read esParam through the properties below.
			/// </summary>
			public EnemySkillActionData(EnemyData parent, int index_action) {
				actionDataWrapper = new ActionDataWrapper(index_action);
				
				this.parent	 = parent;
				addedItem	 = new List<EnemySkillCorrectionParam.CorrectionData>();
				targetCounter = new List<Counter>();
				actionDataWrapper.Reset();
			}

			/// <summary>
			/// Reports this slot's skill ID and elapsed turns, for saving its progress.
			/// </summary>
			public void Resume_GetSkill(out int id_skill, out int turn_elapsed) {
				id_skill = esParam.skill_id;
				turn_elapsed = turnElapsed;
			}

			/// <summary>
			/// True from Start until Stop. Stop checks it, so a second call does not undo anything
			/// twice.
			/// </summary>
			public bool isRun { get; private set;}
			private bool _isCountDown = false;
			/// <summary>
			/// Set by StartCountDown when the slot's type is not NONE, and cleared by Stop. The
			/// owning array stays queued while any of its slots has this set.
			/// </summary>
			public bool isCountDown { get { return _isCountDown; } private set { _isCountDown = value; } }
			
			public bool isLockedTurnElapse { get { return actionDataWrapper.isLockedTurnElapse; } }
			
			private int      index_action      { get { return actionDataWrapper.index_action; } }
			private EnemySkillMaster.SkillActionType type { get { return esParam.types_action[index_action]; } }
			private int		 delayTurn		 { get { return esParam.delayTurns_action	[index_action]; } }
			private int		 continueTurn	 { get { return esParam.continueTurns_action[index_action]; } }
			public  int 	 turnElapsed	 { get { return actionDataWrapper.turnElapsed; } }
			/// <summary>
			/// element and element_action read the same array entry.
			/// </summary>
			private EnemySkillMaster.Element  element		 { get { return esParam.elements_action  [index_action]; } }
			private float	 value			 { get { return esParam.values_action    [index_action]; } }
			private EnemySkillMaster.Element  element_action { get { return esParam.elements_action	 [index_action]; } }
			/// <summary>
			/// Stores the master row and arms the slot. A NONE type leaves isCountDown false, so
			/// the slot never counts as running.
			/// </summary>
			public void StartCountDown(EnemySkillMaster.Param esParam) {
				this.esParam = esParam;
				if(this.esParam.types_action[index_action] == EnemySkillMaster.SkillActionType.NONE) {
					return;
				}

				isCountDown = true;
			}
			private ActionDataWrapper actionDataWrapper;
			
			/// <summary>補正値を登録する</summary>
			/// <param name="flags">BindingFlags</param>
			/// <param name="target">対象を指定する</param>
			/// <param name="elementCondition">属性条件</param>
			private void AddCorrectionParam(EnemySkillCorrectionParam.BindingFlags flags, CorrectionTarget target, EnemySkillMaster.Element elementCondition) {
				var param_fields = EnemySkillCorrectionParam.ConvertBindingFlagsToParam(flags);
				foreach(var tmp in GetEnemySkillCorrectionParam(target)) {

					foreach(var field in param_fields) {
						addedItem.Add(tmp.RegisterParam(field, value, elementCondition));
					}

					if(value > 0) {
						tmp.OnCorrectionValueChanged(flags, null);
					}
					else if(value < 0) {
						tmp.OnCorrectionValueChanged(null, flags);
					}
					else {
						tmp.OnCorrectionValueChanged(null, null);
					}
					
				}
			}

			/// <summary>カウンターを増加させる</summary>
			/// <param name="type">増加させる対象</param>
			private void CounterIncrement(CounterType type) {
				// Increments the enemy's shared counter and keeps a reference, so Stop decrements
				// once per increment. Two running MINHP_1 actions give a count of 2, and the
				// counter stays enabled until both stop.
				targetCounter.Add(parent.e_data.GetCounter(type).Increment());
			}

			/// <summary>
			/// MySelf yields the parent's own object, Unit_All every current card's object, and
			/// Enemy_All only living enemies' objects. An unknown target logs an error and returns
			/// an empty array, so nothing is registered.
			/// </summary>
			private EnemySkillCorrectionParam[] GetEnemySkillCorrectionParam(CorrectionTarget target) {
				List<EnemySkillCorrectionParam> tmp = new List<EnemySkillCorrectionParam>();
				switch(target) {
					case CorrectionTarget.MySelf 	: {
						tmp.Add(parent.enemySkillCorrectionParam);
						break; }

					case CorrectionTarget.Unit_All   : {
						var cardDatas = SkillManager.Instance.GetCurCardDatas(false);
						for(int index = 0; index < cardDatas.Length; ++index) {
							tmp.Add(cardDatas[index].enemySkillCorrectionParam);
						}
						break; }

					case CorrectionTarget.Enemy_All  : {
						var enemyDatas = StageManager.Instance.CurEnemyDatas.ToArray();
						for(int index = 0; index < enemyDatas.Length;  ++index) {
							if(enemyDatas[index].isAlive) {
								tmp.Add(enemyDatas[index].enemySkillCorrectionParam);
							}
						}
						break; }

					case CorrectionTarget.Player	:
						throw new System.NotImplementedException("プレイヤーの補正　未定義");

					default: Debug.LogError("不正なtarget"); break;
				}
				return tmp.ToArray();
			}

			/// <summary>
			/// スキルが複数のステータスに影響を及ぼす可能性があるならば便利
			/// </summary>
			private void Start() {
				// isRun is set before anything else, so a later Stop runs its undo even for types
				// that register nothing. Types that set target register correction values at the
				// end; the other types act directly in the switch.
				isRun = true;
				
				CardData[] cardDatas;
				// 手札系
				CorrectionTarget? target = default(CorrectionTarget?);
				EnemySkillCorrectionParam.BindingFlags flags = EnemySkillCorrectionParam.BindingFlags.NOTHING;

				switch (type) {
					case EnemySkillMaster.SkillActionType.SELF_CORRECT_ATTACK            : target = CorrectionTarget.MySelf;
						flags |= EnemySkillCorrectionParam.BindingFlags.ATTACK; 
						break;
					case EnemySkillMaster.SkillActionType.SELF_CORRECT_DEFENSE           : target = CorrectionTarget.MySelf;
						flags |= EnemySkillCorrectionParam.BindingFlags.DEFENSE; 
						break;
					case EnemySkillMaster.SkillActionType.SELF_CORRECT_SKILLPOWER        : target = CorrectionTarget.MySelf;
						flags |= EnemySkillCorrectionParam.BindingFlags.SKILLPOWER; 
						break;
					case EnemySkillMaster.SkillActionType.SELF_CORRECT_ATK_DEF_SP        : target = CorrectionTarget.MySelf;
						flags |= EnemySkillCorrectionParam.BindingFlags.ATTACK;
						flags |= EnemySkillCorrectionParam.BindingFlags.DEFENSE;
						flags |= EnemySkillCorrectionParam.BindingFlags.SKILLPOWER;
						break;

					case EnemySkillMaster.SkillActionType.CHANGE_ACTIVESKILLCHARGE       :
						cardDatas = SkillManager.Instance.GetCurCardDatas(false);
						foreach(CardData cardData in cardDatas) {
							// Adds a fixed 10 to each current card regardless of the action value.
							// Nothing is recorded, so Stop does not take it back.
							cardData.AddSkillCount(10);
						}
						break;

					case EnemySkillMaster.SkillActionType.SELF_CORRECT_DAMAGE_SELF       : target = CorrectionTarget.MySelf;
						flags |= EnemySkillCorrectionParam.BindingFlags.DAMAGE_SELF;
						break;
					case EnemySkillMaster.SkillActionType.SELF_CORRECT_DAMAGE_TARGET     : target = CorrectionTarget.MySelf;
						flags |= EnemySkillCorrectionParam.BindingFlags.DAMAGE_TARGET;
						break;
					case EnemySkillMaster.SkillActionType.SELF_NO_ACTION                 : CounterIncrement(CounterType.NO_ACTION); break;
					case EnemySkillMaster.SkillActionType.NO_EFFECT_ACTIVESKILL          : CounterIncrement(CounterType.INVALID_ACTIVESKILL); break;
					case EnemySkillMaster.SkillActionType.NO_EFFECT_STANDBYSKILL         : CounterIncrement(CounterType.INVALID_STANDBYSKILL); break;
					// Clears the parent's ailments immediately. Nothing is recorded, so Stop
					// cannot restore them.
					case EnemySkillMaster.SkillActionType.UNSET_BADSTATUSAILEMENT        : parent.statusAilement.UnSetAilement_All(); break;
					case EnemySkillMaster.SkillActionType.MINHP_1                        :CounterIncrement(CounterType.MINHP_1);break;
					case EnemySkillMaster.SkillActionType.LOWDAMAGE_ZERO                 : 
						CounterIncrement(CounterType.LOWDAMAGE_ZERO);
						// A later-starting action overwrites this shared value: 30.7 followed by
						// 12 leaves 12.
						parent.e_data.value_ZeroDamage = Mathf.FloorToInt(value);
						break;
					case EnemySkillMaster.SkillActionType.OVERDAMAGE_RECOVERY            :
						CounterIncrement(CounterType.HIGEDAMAGE_RECOVERY);
						parent.e_data.value_OverDamageRecovery = Mathf.FloorToInt(value);
						break;

					case EnemySkillMaster.SkillActionType.ENEMY_CORRECT_ATTACK           : target = CorrectionTarget.Enemy_All;
						flags |= EnemySkillCorrectionParam.BindingFlags.ATTACK; 
						break;
					case EnemySkillMaster.SkillActionType.ENEMY_CORRECT_SKILLPOWER       : target = CorrectionTarget.Enemy_All; 
						flags |= EnemySkillCorrectionParam.BindingFlags.SKILLPOWER; 
						break;
					case EnemySkillMaster.SkillActionType.ENEMY_CORRECT_DEFENSE          : target = CorrectionTarget.Enemy_All;
						flags |= EnemySkillCorrectionParam.BindingFlags.DEFENSE; 
						break;

					case EnemySkillMaster.SkillActionType.UNIT_CORRECT_ATTACK            : target = CorrectionTarget.Unit_All;
						flags |= EnemySkillCorrectionParam.BindingFlags.ATTACK;
						break;
					case EnemySkillMaster.SkillActionType.UNIT_CORRECT_SKILLPOWER        : target = CorrectionTarget.Unit_All;
						flags |= EnemySkillCorrectionParam.BindingFlags.SKILLPOWER;
						break;

					case EnemySkillMaster.SkillActionType.NO_DEAD                        : {
						throw new System.NotImplementedException("NO_DEAD");
					}

					default: Debug.LogError("不正なtype : " + type.ToString()); break;
				}
				
				// Only the correction types above set target; the counter, card and ailment types
				// skip registration.
				if(target != null) {
					AddCorrectionParam(flags, target.Value, element_action);
				}
				
			}

			/// <summary>
			/// スキルの効果を止める
			/// </summary>
			public void Stop() {
				// isCountDown is cleared even when the slot never started. A slot stopped during
				// its delay therefore never starts, and its array can be dropped on the next
				// CountDown. Registered items are unregistered from the object that owns each one,
				// counters are decremented, and both lists are emptied.
				isCountDown = false;
				if (!isRun){
					return;
				}

				isRun = false;
				for(int index = 0; index < addedItem.Count; ++index) {
					addedItem[index].parent.UnRegisterParam(addedItem[index]);
				}
			
				for(int index = 0; index < targetCounter.Count; ++index) {
					targetCounter[index].Decrement();
				}
				addedItem.Clear();
				targetCounter.Clear();
			}

			/// <summary>
			/// スキルの経過ターンに応じて、スキルの開始と終了を呼ぶ
			/// </summary>
			public void CountDown() {
				// The checks run before the turn count advances. With delay 1 and duration 2, the
				// call at count 0 does nothing and the call at count 1 starts the slot. At count 2
				// the gap is 1 < 2, so it waits; at count 3 the gap is 2 >= 2, so it stops, and
				// the effect lasts through two calls. With delay 0 and duration 0, the slot starts
				// on the first call and stops on the next.
				if(turnElapsed == delayTurn) {
					Start();
				}
				else if((turnElapsed - delayTurn) >= continueTurn) {
					Stop();
				}

				// While resuming with the overwrite flag set, the count is not advanced, so the
				// restored value is kept.
				if(ResumeDataManager.isResume && ResumeDataManager.isOverwriteEnemySkillTurnElapsed) {
				}
				else {
					// A locked slot keeps its count, so the same start or stop check repeats on
					// the next call.
					if(!actionDataWrapper.isLockedTurnElapse) {
						actionDataWrapper.TurnElapse();
					}
				}
			}
			
			
			/// <summary>
			/// Holds a slot's index and its elapsed turns. NUM_ACTION, which is 2, sizes every slot
			/// array.
			/// </summary>
			public class ActionDataWrapper {
				// 変数 ------------------------------------------
				public bool		   isLockedTurnElapse {get; private set;}	// FEVER 他、ターン経過させないようにするブロックに用いる
				public static int  NUM_ACTION			{ get { return 2; } }

				// プロパティ ------------------------------------------
				public int   index_action { get; private set;}
				public int		 turnElapsed { get; private set;}

				// 公開メソッド ------------------------------------------
				public ActionDataWrapper(int index_action) {
					this.index_action		= index_action;
				}

				/// <summary>
				/// When resuming with the overwrite flag set, takes the saved count for this enemy
				/// and slot; otherwise the count starts at 0. esParam is not read here.
				/// </summary>
				public void Set(EnemySkillMaster.Param esParam, int index_enemy, int index_action) {
					if(ResumeDataManager.isResume && ResumeDataManager.isOverwriteEnemySkillTurnElapsed) {
						int restoredTurnElapsed;
						ResumeDataManager.ResumeRestoreManager.RestoreEnemySkillTurnElapsed(index_enemy, index_action, out restoredTurnElapsed);
						turnElapsed = restoredTurnElapsed;
					} else {
						turnElapsed = 0;
					}
				}

				public void Reset() {
					turnElapsed = 0;
				}
				public void TurnElapse() { turnElapsed++; }

			}
		}
		
		// 順番ターンが進んだらそのままterminateせず、次のスキルの準備をさせる{など、条件つきでStartさせることができる
		public class EnemySkillActionDataArray {
			// 変数 ------------------------------------------
			private EnemySkillActionData[] enemySkillActionDatas = new EnemySkillActionData[EnemySkillActionData.ActionDataWrapper.NUM_ACTION];

			// プロパティ ------------------------------------------
			public EnemyData parent {get; private set;}
			public EnemySkillMaster.Param esParam {get; private set;}

			// 公開メソッド ------------------------------------------
			public EnemySkillActionDataArray(EnemyData parent, EnemySkillMaster.Param esParam) {
				this.parent = parent;
				this.esParam = esParam;
				enemySkillActionDatas = new EnemySkillActionData[EnemySkillActionData.ActionDataWrapper.NUM_ACTION];
				// Creates slots only for action types that are not NONE; the other slots stay
				// null, which is why every member below checks for null. types_action is read for
				// both slots, so the master row needs at least NUM_ACTION entries.
				for(int index = 0; index < enemySkillActionDatas.Length; ++index) {
					if(esParam.types_action[index] != EnemySkillMaster.SkillActionType.NONE) {
						enemySkillActionDatas[index] = new EnemySkillActionData(this.parent, index);
						enemySkillActionDatas[index].StartCountDown(esParam);
					}
				}
			}

			public EnemySkillActionData[] Resume_GetActionDatas() {
				return enemySkillActionDatas;
			}

			/// <summary>
			/// Returns the count of the first non-null slot, or 0 when both slots are empty. The
			/// second slot's count is not consulted even if it differs.
			/// </summary>
			public int turnElapsed {
				get {
					int ret = 0;
					foreach(var enemySkillActionData in enemySkillActionDatas) {
						if(enemySkillActionData != null) {
							ret = enemySkillActionData.turnElapsed;
							break;
						}
					}
					return ret;
				}
			}

			/// <summary>
			/// One flag per slot, false for an empty slot.
			/// </summary>
			public bool[] isLockedTurnElapse {
				get {
					bool[] ret = new bool[enemySkillActionDatas.Length];
					for(int index = 0; index < ret.Length; ++index) {
						ret[index] = enemySkillActionDatas[index] != null ? enemySkillActionDatas[index].isLockedTurnElapse : false;
					}
					return ret;
				}					
			}

			/// <summary>
			/// True while any slot is still counting down; SkillExecutionData.CountDown removes the
			/// array once this turns false.
			/// </summary>
			public bool isCountDown {
				get {
					for(int index_sad = 0; index_sad < enemySkillActionDatas.Length; ++index_sad) {
						if(enemySkillActionDatas[index_sad] != null) {
							if(enemySkillActionDatas[index_sad].isCountDown) {
								return true;
							}
						}
					}
					return false;
				}
			}

			public void CountDown() {
				for(int index_sad = 0; index_sad < enemySkillActionDatas.Length; ++index_sad) {
					if(enemySkillActionDatas[index_sad] != null) {
						enemySkillActionDatas[index_sad].CountDown();
					}
				}
			}

			public void Stop() {
				for(int index_sad = 0; index_sad < enemySkillActionDatas.Length; ++index_sad) {
					if(enemySkillActionDatas[index_sad] != null) {
						enemySkillActionDatas[index_sad].Stop();
					}
				}
			}
		}
		

		/// <summary>
		/// Reference count shared by all actions of one enemy for a given CounterType; it is
		/// enabled while the count is positive.
		/// </summary>
		public class Counter {
			[NonSerialized] private int count;
			public Counter() {}
			public bool isEnabled { get { return count > 0; } }
			/// <summary>
			/// Returns itself so CounterIncrement can count and record it in one step.
			/// </summary>
			public Counter Increment() { ++count; return this; }
			public void Decrement() { --count; }
		}

		// カウンダーロジックを利用するときに固める補正データ
		public class CounterAttackInfo {
			private EnemySkillMaster.CounterAttackSource counterAttackSource;
			private float value = 0;
			private EnemySkillMaster.ConditionCounterCategoryAttack category = 0;
			/// <summary>
			/// A value of 0 means no element condition, and GetConditionOK then passes any element.
			/// </summary>
			private EnemySkillMaster.ConditionCounterElementAttack condition_element;

			public CounterAttackInfo() {}


			/// <summary>
			/// 属性条件が無いか
			/// </summary>
			/// <returns></returns>
			public bool IsNoCondition_Element() {
				if(condition_element == 0) { return true; }
				return false;
			}

			/// <summary>
			/// 使用技の属性と比較して、同じか確認する
			/// </summary>
			/// <param name="element">使用技の属性</param>
			/// <returns></returns>
			public bool GetConditionOK(EnemySkillMaster.Element element) {
				return GetConditionOK((int)element);
			}

			/// <summary>
			/// 使用技の属性と比較して、同じか確認する
			/// </summary>
			/// <param name="element">使用技の属性</param>
			/// <returns></returns>
			public bool GetConditionOK(int element) {
				bool ret;
				// Without a condition, every element passes. Otherwise the element's integer value
				// is compared with the condition's, so a match depends on the two enums numbering
				// their elements alike.
				if(condition_element == 0) {
					ret = true;
				}
				else {
					ret = element == ((int) condition_element);
				}
				return ret;
			}

			/// <summary>
			/// Only the Attack category enables this getter. The other three getters accept Attack
			/// plus their own category, so an Attack counter covers every kind and a NormalAttack
			/// counter covers only normal attacks.
			/// </summary>
			public bool enable_Attack {
				get {
					switch(category) {
						case EnemySkillMaster.ConditionCounterCategoryAttack.Attack: return true;
						default: return false;
					}
				}
			}

			public bool enable_NormalAttack {
				get {
					switch(category) {
						case EnemySkillMaster.ConditionCounterCategoryAttack.Attack: return true;
						case EnemySkillMaster.ConditionCounterCategoryAttack.NormalAttack: return true;
						default: return false;
					}
				}
			}

			public bool enable_StandbySkillAttack {
				get {
					switch(category) {
						case EnemySkillMaster.ConditionCounterCategoryAttack.Attack: return true;
						case EnemySkillMaster.ConditionCounterCategoryAttack.StandbySkill: return true;
						default: return false;
					}
				}
			}

			public bool enable_ActiveSkillAttack {
				get {
					switch(category) {
						case EnemySkillMaster.ConditionCounterCategoryAttack.Attack: return true;
						case EnemySkillMaster.ConditionCounterCategoryAttack.ActiveSkill: return true;
						default: return false;
					}
				}
			}

			/// <summary>
			/// Copies the four counter settings from the master row. SkillEnemy_First calls this
			/// only when hasSkillAction is true; otherwise the previous skill's settings remain.
			/// </summary>
			public void Set(EnemySkillMaster.Param esParam) {
				Set(esParam.counterAttackSource, esParam.value_counter, esParam.condition_counter_category_attack, esParam.condition_counter_element_attack);
			}
			private void Set(EnemySkillMaster.CounterAttackSource counterAttackSource, float value, EnemySkillMaster.ConditionCounterCategoryAttack category, EnemySkillMaster.ConditionCounterElementAttack condition_element) {
				this.counterAttackSource = counterAttackSource;
				this.value = value;
				this.category = category;
				this.condition_element = condition_element;
			}
		}
	}

		
	// 攻撃関連
	/// <summary>
	/// 通常攻撃系の攻撃力計算
	/// </summary>
	class SkillEnemy_FirstWrapper {
		/// <summary>
		/// Takes the first entry of the per-enemy array, which is sized by the current enemy count
		/// even for player or self targets. With no enemies on stage, reading index 0 throws
		/// IndexOutOfRangeException.
		/// </summary>
		private int CalcDamage_One(EnemyData.GetTiming timing, EnemyData attacker, float value, EnemySkillMaster.AttackSource attackSource, AttackTargetType targetType) {
			return CalcDamage_All(timing, attacker, value, attackSource, targetType)[0];
		}

		/// <summary>
		/// Builds one damage per current enemy in two stages: a base, then the multiplier. A single
		/// base (self stats, player HP, PlayerDamage or None) is copied to every entry, while an
		/// EnemyGroup target reads each enemy's own stat. Each entry is then multiplied by value
		/// and floored, so base ATK 120 with value 1.5 gives 180 per entry. A Player target with
		/// Atk_Target or SkillPower_Target logs an error, leaves the base null and yields zeros.
		/// </summary>
		private int[] CalcDamage_All(EnemyData.GetTiming timing, EnemyData attacker, float value, EnemySkillMaster.AttackSource attackSource, AttackTargetType targetType) {
			int? damageEnemyBase = default(int?);
			var enemys = StageManager.Instance.CurEnemyDatas.ToArray();
			int[] damageEnemys = new int[enemys.Length];
			int[] damageEnemysRet = new int[enemys.Length];

			var e_data = attacker.e_data;
			switch(attackSource) {
				case EnemySkillMaster.AttackSource.Atk_Self   : damageEnemyBase = attacker.GetATK(timing); 
					break;
				case EnemySkillMaster.AttackSource.SkillPower_Self   : damageEnemyBase = attacker.GetSkillPower();
					break;
				case EnemySkillMaster.AttackSource.NowHP_Self        : damageEnemyBase = attacker.curHp;
					break;
				case EnemySkillMaster.AttackSource.MaxHP_Self        : damageEnemyBase = attacker.maxHp;
					break;
				case EnemySkillMaster.AttackSource.Atk_Target        : {
					switch(targetType) {
						case AttackTargetType.MySelf     :
							damageEnemyBase = attacker.GetATK(timing); break;
						case AttackTargetType.EnemyGroup :
							for(int index = 0; index < damageEnemys.Length; ++index) {
								damageEnemys[index] = enemys[index].GetATK(timing);
							}
							break;
						case AttackTargetType.Player     :
							Debug.LogError("プレイヤーはATKなし"); break;
					}
					break; } 
				case EnemySkillMaster.AttackSource.SkillPower_Target   : {
					switch(targetType) {
						case AttackTargetType.MySelf     :
							damageEnemyBase = attacker.GetSkillPower(); break;
						case AttackTargetType.EnemyGroup : 
							for(int index = 0; index < damageEnemys.Length; ++index) {
								damageEnemys[index] = enemys[index].GetSkillPower();
							}
							break;
						case AttackTargetType.Player     :
							Debug.LogError("プレイヤーはSkillPowerなし"); break;
					}
					break; }
				case EnemySkillMaster.AttackSource.NowHP_Target        : {
					switch(targetType) {
						case AttackTargetType.MySelf     :
							damageEnemyBase = attacker.curHp; break;
						case AttackTargetType.EnemyGroup : 
							for(int index = 0; index < damageEnemys.Length; ++index) {
								damageEnemys[index] = enemys[index].curHp;
							}
							break;
						case AttackTargetType.Player     :
							damageEnemyBase = SingletonMonoBehaviour<DeckData>.Instance.curHp; break; }
					break; }

				case EnemySkillMaster.AttackSource.MaxHP_Target        : {
					switch(targetType) {
						case AttackTargetType.MySelf     : 
							damageEnemyBase = attacker.maxHp; break;
						case AttackTargetType.EnemyGroup : 
							for(int index = 0; index < damageEnemys.Length; ++index) {
								damageEnemys[index] = enemys[index].maxHp;
							}
							break;
						case AttackTargetType.Player     :
							damageEnemyBase = SingletonMonoBehaviour<DeckData>.Instance.totalHp; break; }
					break; }

				// Fixing ignores all stats and returns floor(value) for every entry without
				// multiplying, so 25.9 gives 25.
				case EnemySkillMaster.AttackSource.Fixing       : {
					for(int index = 0; index < damageEnemys.Length; ++index) {
						damageEnemysRet[index] = Mathf.FloorToInt(value);
					}
					return damageEnemysRet; }
				// Reads damage_player from the attacker's own data. CreateData computes the player
				// damage first, so the enemy-group and self results can build on it, while the
				// player result itself reads the 0 left by ResetValues.
				case EnemySkillMaster.AttackSource.PlayerDamage : damageEnemyBase = e_data.damage_player; 
					break;
				case EnemySkillMaster.AttackSource.None  :      damageEnemyBase = 0; 
					break;

			}
			
			// A single base overwrites the array. The base stays null only after per-enemy reads,
			// the Player error cases or an unlisted source, and the last two leave zeros.
			if(damageEnemyBase != null) {
				for(int index = 0; index < damageEnemys.Length; ++index) {
					damageEnemys[index] = (int)damageEnemyBase;
				}
			}
			for(int index = 0; index < damageEnemys.Length; ++index) {
				// FloorToInt rounds down, so negative results move away from zero: 7 × 1.5 = 10.5
				// gives 10, while 7 × -1.5 gives -11.
				damageEnemysRet[index] = Mathf.FloorToInt(damageEnemys[index] * value);
			}

			return damageEnemysRet;
		}

		/// <summary>
		/// ダメージ
		/// </summary>
		/// <param name="attacker"></param>
		/// <param name="skillId"></param>
		/// <returns></returns>
		public SkillExecutionData CreateData_Attack(EnemyData attacker, int skillId) {
			// Keeps the master multipliers unchanged, so damage comes out positive for positive
			// multipliers.
			return CreateData(attacker, skillId, false);
		}

		/// <summary>
		/// 回復
		/// </summary>
		/// <param name="attacker"></param>
		/// <param name="skillId"></param>
		/// <returns></returns>
		public SkillExecutionData CreateData_Recovery(EnemyData attacker, int skillId) {
			// Uses the default isRecovery, so the multipliers are negated and the resulting
			// damages come out negative.
			return CreateData(attacker, skillId);
		}

		/// <summary>
		/// Mutates and returns the attacker's e_data. The element and skill ID are written before
		/// GetTiming, so the timing reflects this skill. Start values at index 0, 1 and 2 are the
		/// multipliers for the player, the enemy group and the attacker itself.
		/// </summary>
		private SkillExecutionData CreateData(EnemyData attacker, int skillId, bool isRecovery = true) {
			EnemySkillMaster.Param esParam = Instance.GetMasterData(skillId);
			SkillExecutionData ret = attacker.e_data;
			ret.element = esParam.element;
			ret.SetSkillID(skillId);
			var timing = ret.GetTiming();

					float value;
					float value_min;
					float value_max;
			float[] values_skillStart = esParam.GetValueArray_SkillStart();
			if(isRecovery) {
				for(int index = 0; index < values_skillStart.Length; ++index) {
					// Negated in place, so 0.5 becomes -0.5 and a base of 100 then yields -50.
					values_skillStart[index] = -values_skillStart[index];
				}
			}
			value = values_skillStart[0];
			value_min = values_skillStart[1];
			value_max = values_skillStart[2];

			switch(esParam.attackCalcType) {
				// None leaves the fields as ResetValues set them when called from
				// SkillEnemy_First: 0 and null.
				case EnemySkillMaster.AttackCalcType.None : break;
				case EnemySkillMaster.AttackCalcType.Normal: {
					ret.damage_player = CalcDamage_One(timing, attacker, value, esParam.attackSourceStart_toPlayer, AttackTargetType.Player);
					ret.damage_enemys = CalcDamage_All(timing, attacker, value_min, esParam.attackSourceStart_toEnemyGroup, AttackTargetType.EnemyGroup);
					ret.damage_self   = CalcDamage_One(timing, attacker, value_max, esParam.attackSourceStart_toMySelf, AttackTargetType.MySelf);
					break; }
				case EnemySkillMaster.AttackCalcType.Exception: {
					LHDebug.LogWarning("例外処理  ハードコーディングでダメージ補正");
					// Everything is zeroed first. Exception IDs without a case below therefore do
					// nothing, and the IDs that have a case set only the player damage.
					ret.damage_player = 0;
					ret.damage_enemys = null;
					ret.damage_self = 0;

					switch(esParam.skill_id) {
						// 荒り狂う感情
						case 232: 
							// The multiplier rises as the attacker's HP ratio falls. The
							// comparisons are strict, so a ratio of exactly 0.7 already lands in
							// the 1.1 tier. With ATK 100 and HpRate 0.2, the last branch gives
							// 150.
							if(attacker.HpRate > 0.7f) {
								ret.damage_player = Mathf.FloorToInt(attacker.GetATK(timing) * 1.0f);
							}
							else if(attacker.HpRate > 0.5f) {
								ret.damage_player = Mathf.FloorToInt(attacker.GetATK(timing) * 1.1f);
							}
							else if(attacker.HpRate > 0.3f) {
								ret.damage_player = Mathf.FloorToInt(attacker.GetATK(timing) * 1.3f);
							}
							else {
								ret.damage_player = Mathf.FloorToInt(attacker.GetATK(timing) * 1.5f);
							}
							break;
						// 狂気
						case 233: 
							// Same pattern with five tiers. With ATK 100, HpRate 0.2 is above 0.1
							// and gives 200, and HpRate 0.05 gives 500.
							if(attacker.HpRate > 0.8f) {
								ret.damage_player = Mathf.FloorToInt(attacker.GetATK(timing) * 1.0f);
							}
							else if(attacker.HpRate > 0.6f) {
								ret.damage_player = Mathf.FloorToInt(attacker.GetATK(timing) * 1.2f);
							}
							else if(attacker.HpRate > 0.3f) {
								ret.damage_player = Mathf.FloorToInt(attacker.GetATK(timing) * 1.3f);
							}
							else if(attacker.HpRate > 0.1f) {
								ret.damage_player = Mathf.FloorToInt(attacker.GetATK(timing) * 2.0f);
							}
							else {
								ret.damage_player = Mathf.FloorToInt(attacker.GetATK(timing) * 5.0f);
							}
							break;



						default : break;
					}
								   
					break; }
			}

			return ret;

		}
		/// <summary>
		/// The order matters. Values are reset, the skill ID is chosen and its master row read,
		/// flags are reset and counter settings copied, and damages are built. The repeat count,
		/// the ailment roll and the action queue follow. The returned object is enemyData.e_data
		/// itself, whichever branch runs.
		/// </summary>
		public SkillExecutionData SkillEnemy_First(EnemyData enemyData,SkillType? eSkill, bool hasSkillAction = true) {
			int id_skill = 0;
			EnemySkillMaster.Param param = null;
			SkillExecutionData ret = enemyData.e_data;

			ret.ResetValues();

			// An explicit skill overrides the enemy's current skill ID.
			if(eSkill == null) {
				id_skill = enemyData.curSkillID;
			}
			else {
				id_skill = (int)eSkill;
			}

			// When the debug check window exists and its setting is on, the ID it returns replaces
			// both of the above.
			if(SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance != null && SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckEnemySkill) {
				id_skill = SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance.GetEnemySkillID();
			}

								param = Instance.GetMasterData(id_skill);
						Debug.LogWarning("エネミースキル発動 id_skill=" + id_skill);

							// Only logged; the skill still runs.
							if(param.isNotUsed == true) {
							Debug.LogWarning("未使用のエネミースキルです　id=" + id_skill);
							}

			// Runs after ResetValues, so cnt_attack is 1 until the repeat count below replaces it.
			ret.ResetFlags();

			if(hasSkillAction) {
				ret.counterAttackInfo.Set(param);
			}

			// Every listed type except Recovery builds damage through CreateData_Attack with
			// unnegated multipliers. An unlisted type logs an error and leaves e_data with the
			// cleared values.
			switch(param.type) {
				case EnemySkillMaster.Type.None      :
					ret = CreateData_Attack(enemyData, id_skill);
					// なぜかここにEnemySkillMaster.Type.Noneが来るので例外対応／ここの確認出来てないから、一旦空白動作で確認する
					// 通常攻撃なので、ここでダメージタイプが通常攻撃で上がることを想定（ハードコーディング）
					break;
				case EnemySkillMaster.Type.Attack    :
					ret = CreateData_Attack(enemyData, id_skill);
					break;
				case EnemySkillMaster.Type.Recovery  :
					ret = CreateData_Recovery(enemyData, id_skill);
					break;
				case EnemySkillMaster.Type.Support   : 
				case EnemySkillMaster.Type.Deck      : 
				case EnemySkillMaster.Type.FieldCard : 
				case EnemySkillMaster.Type.Buff      : 
				case EnemySkillMaster.Type.DeBuff    : 
				case EnemySkillMaster.Type.PowerUP   : 
				case EnemySkillMaster.Type.PowerDown : 
					ret = CreateData_Attack(enemyData, id_skill);
					break;
				default: Debug.LogError("不正なtype : " + param.type.ToString()); break;
			}
	
			ret.enemy_index = enemyData.index;
			// Uses the master row's ID, which differs from id_skill when ID 0 resolved to the
			// local master's first row.
			ret.SetSkillID(param.skill_id);
			// Uses the fixed count when min equals max. Otherwise the count is drawn with max + 1
			// as the upper argument, so min 2 and max 4 call Range(2, 5).
			ret.cnt_attack = param.cnt_atkRepeat_Min == param.cnt_atkRepeat_Max ? param.cnt_atkRepeat_Min : UserRandom.Range(param.cnt_atkRepeat_Min, param.cnt_atkRepeat_Max + 1);



			// Starts true, and each failed roll below clears it; all three rolls must pass for the
			// ailment to be set.
			bool isPlayerStatusAilement = true;




					// 対プレイヤー　スキル使用の為の設定
 			if(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.RESISTANCE_AILEMENT_ENEMYSKILL)) {
				// Writes 0.5 into the singleton's bad-status probability; nothing in this method
				// restores the earlier value.
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_badstatus = 0.5f;
			}

			// Fails when the draw exceeds the skill's probability, for example a draw of 0.85
			// against 0.8.
			if(UserRandom.value > param.probability_skill_action) {
				isPlayerStatusAilement = false;
			}
			if(UserRandom.value > SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_ailement) {
				isPlayerStatusAilement = false;
			}
			// Only bad statuses face this third roll.
			if(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsBadStatus(param.type_playerStatusAilement) && UserRandom.value > SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_badstatus) {
				isPlayerStatusAilement = false;
			}

			if(isPlayerStatusAilement) {
				string info = string.Empty;
				info += param.turnPlayerStatusAilement.ToString();
				LHDebug.LogWarning(info);
				// The ailment strength is the chosen enemy stat times the multiplier plus the
				// addend: ATK 200, multiplier 0.5 and addend 5 give 105. When no stat is chosen,
				// the strength is just the addend.
				float value_PlayerStatusAilement = GetParamValue(ret.GetTiming(), enemyData, param.useParameter_PlayerStatusAilement) * param.valueMul_PlayerStatusAilement + param.valueAdd_PlayerStatusAilement;
				SingletonMonoBehaviour<PlayerStatusAilement>.Instance.Set(
					param.type_playerStatusAilement,
					SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserID,
					param.turnPlayerStatusAilement,
					false,
					value_PlayerStatusAilement,
					param.isPermanent,
					false
				);
			
			}

			SkillEnemy_Continuous(ret);

			// Queues the skill's timed actions after SetSkillID. This step has its own probability
			// roll, independent of the ailment roll above.
			ret.StartCountDown();
			// Shows the master row's name on the enemy's object.
			enemyData.obj.ShowSkillName(param.name);


			LHDebug.Log("SkillEnemy_First End");
			return ret;
		}

		/// <summary>
		/// 連続使用ができるスキルを使用する場合に呼び出す
		/// </summary>
		/// <param name="e_data"></param>
		public void SkillEnemy_Continuous(SkillExecutionData e_data) {}
	}
	
	/// <summary>スキルによって、要素が有利な状況であるか</summary>
	/// <param name="cElement">CharaMaster.Element</param>
	/// <param name="esElement">EnemySkillMaster.Element</param>
	/// <returns></returns>
	public static bool IsEqualElement(CharaMaster.Element cElement, EnemySkillMaster.Element esElement) {
		var ret = false;
		switch(esElement) {
			case EnemySkillMaster.Element.Fire : ret = cElement == CharaMaster.Element.Fire;  break;
			case EnemySkillMaster.Element.Water: ret = cElement == CharaMaster.Element.Water; break;
			case EnemySkillMaster.Element.Wind : ret = cElement == CharaMaster.Element.Wind;  break;
			case EnemySkillMaster.Element.Light: ret = cElement == CharaMaster.Element.Light; break;
			case EnemySkillMaster.Element.Dark : ret = cElement == CharaMaster.Element.Dark;  break;
			default: Debug.LogError("不正なesElement : esElement = " + esElement.ToString()); break;
		}
		return ret;
	}

	/// <summary>エネミーに対して有効な技か</summary>
	/// <param name="eElement">EnemyMaster.Element</param>
	/// <param name="esElement">EnemySkillMaster.Element</param>
	/// <returns></returns>
	public static bool IsEqualElement(EnemyMaster.Element eElement, EnemySkillMaster.Element esElement) {
		var ret = false;
		switch(esElement) {
			case EnemySkillMaster.Element.Fire : ret = eElement == EnemyMaster.Element.Fire;  break;
			case EnemySkillMaster.Element.Water: ret = eElement == EnemyMaster.Element.Water; break;
			case EnemySkillMaster.Element.Wind : ret = eElement == EnemyMaster.Element.Wind;  break;
			case EnemySkillMaster.Element.Light: ret = eElement == EnemyMaster.Element.Light; break;
			case EnemySkillMaster.Element.Dark : ret = eElement == EnemyMaster.Element.Dark;  break;
			default: Debug.LogError("不正なesElement : esElement = " + esElement.ToString()); break;
		}
		return ret;
	}

	/// <summary>変換処理 CharaMaster.Element => EnemySkillMaster.Element</summary>
	public static EnemySkillMaster.Element ConvertElement(CharaMaster.Element cElement) {
		var ret = EnemySkillMaster.Element.None;
		switch(cElement) {
			case CharaMaster.Element.Fire :  ret = EnemySkillMaster.Element.Fire; break;
			case CharaMaster.Element.Water:  ret = EnemySkillMaster.Element.Water; break;
			case CharaMaster.Element.Wind :  ret = EnemySkillMaster.Element.Wind; break;
			case CharaMaster.Element.Light:  ret = EnemySkillMaster.Element.Light; break;
			case CharaMaster.Element.Dark :  ret = EnemySkillMaster.Element.Dark; break;
			default: Debug.LogError("不正なcElement : cElement = " + cElement.ToString()); break;
		}
		return ret;
	}

	/// <summary>変換処理 StandBySkillMaster.Element => EnemySkillMaster.Element</summary>
	public static EnemySkillMaster.Element ConvertElement(StandBySkillMaster.Element ssElement) {
		var ret = EnemySkillMaster.Element.None;
		switch(ssElement) {
			case StandBySkillMaster.Element.Fire :  ret = EnemySkillMaster.Element.Fire; break;
			case StandBySkillMaster.Element.Water:  ret = EnemySkillMaster.Element.Water; break;
			case StandBySkillMaster.Element.Wind :  ret = EnemySkillMaster.Element.Wind; break;
			case StandBySkillMaster.Element.Light:  ret = EnemySkillMaster.Element.Light; break;
			case StandBySkillMaster.Element.Dark :  ret = EnemySkillMaster.Element.Dark; break;
			default: Debug.LogError("不正なssElement : ssElement = " + ssElement.ToString()); break;
		}
		return ret;
	}

	/// <summary>変換処理 SkillMaster.Element => EnemySkillMaster.Element</summary>
	public static EnemySkillMaster.Element ConvertElement(SkillMaster.Element sElement) {
		var ret = EnemySkillMaster.Element.None;
		switch(sElement) {
			case SkillMaster.Element.Fire :  ret = EnemySkillMaster.Element.Fire; break;
			case SkillMaster.Element.Water:  ret = EnemySkillMaster.Element.Water; break;
			case SkillMaster.Element.Wind :  ret = EnemySkillMaster.Element.Wind; break;
			case SkillMaster.Element.Light:  ret = EnemySkillMaster.Element.Light; break;
			case SkillMaster.Element.Dark :  ret = EnemySkillMaster.Element.Dark; break;
			default: Debug.LogError("不正なesElementt : sElement = " + sElement.ToString()); break;
		}
		return ret;
	}
}
