/*
 * Runs the on-screen side of a battle. It loads the effect catalogue from the effect master sheet.
 * It then plays sounds, composite effects and paced coroutines for each phase: the start jingle
 * and music, wave changes, the player's unit attacks, enemy turns, skills, recovery, item
 * collection, clear and game over. Most public entry points take a completion callback and start a
 * coroutine that spaces effects with waits before calling it, often after a delayed board fade.
 * Damage and recovery numbers come from BattleLogic, the skill managers and DeckData; this class
 * applies them and keeps shared per-phase counters (m_AttackCount, m_IsAttacsMax, m_IsAttacsCount,
 * m_TotalDamage). Effect lookups turn skill rows into effect master IDs, where ID 0 always yields
 * no effect, and they only find assets once InitMasterEffectsAsync has loaded them. Single-player
 * and multiplayer paths share most steps but read card data from different sources and place
 * effects from different anchors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using CybeVex;

/// <summary>
/// Both required components live on this GameObject: Awake fetches BattleLogic with GetComponent,
/// and the EffectLoader singleton is the object every effect call below goes through.
/// </summary>
[RequireComponent(typeof(BattleLogic))]
[RequireComponent(typeof(EffectLoader))]
public class EffectController : SingletonMonoBehaviour<EffectController>
{
    /// <summary>
    /// Effect assets set in the inspector, grouped by battle event. Several arrays are indexed by a
    /// computed value rather than by name: boostBall by ball colour (0 attack, 1 other, 2
    /// recovery), stanbySkillReadyEffect by an element's integer value, ActLevel by action level
    /// minus 2, comboEffectStart and comboEffectLightning by 0 or 1, and comboEffectLoop by the
    /// ready-icon count minus one.
    /// </summary>
    [System.Serializable]
    public class EffectList
    {
        [Header("ボス登場エフェクト")]
        public CompositeEffect bossWarning;
        [Header("WAVE遷移時エフェクト")]
        public CompositeEffect waveClear;
        public CompositeEffect gameClear;
        public CompositeEffect gameOver;
        [Header("通常攻撃開始エフェクト")]
        public CompositeEffect normalAttackStart;
        [Header("通常攻撃着弾エフェクト")]
        public CompositeEffect hitEffect;
        [Header("スタンバイスキル")]
        public CompositeEffect[] stanbySkillReadyEffect;
        /// <summary>
        /// Read by PlayIconActionLevel at index level - 2, so the first entry serves action level 2
        /// and higher levels beyond the array reuse the last entry.
        /// </summary>
        public CompositeEffect[] ActLevel;
        public CompositeEffect attackUnitEffects;
        public CompositeEffect attackUnitSkillNameEffects;
        [Header("ブーストエフェクト")]
        public CompositeEffect boostCard;
        [Header("スキルチャージ完了時エフェクト")]
        public CompositeEffect skillCharge;
    
        /// <summary>
        /// Three slots matching the colour index that SetBoostCardEffect picks from the standby
        /// skill type.
        /// </summary>
        public CompositeEffect[] boostBall = new CompositeEffect[3];
        [Space(8)]
        public CompositeEffect[] boostAuraEffect;
        public CompositeEffect[] boostEndEffect;
        public CompositeEffect damageBonusCard;
        public CompositeEffect stockPoison_Active;
        public CompositeEffect stockPoison_Remove;

        [Header("スキルアイコン　ワープ")]
        public CompositeEffect[] charaWarp_IN = new CompositeEffect[5];
        public CompositeEffect[] charaWarp_OUT = new CompositeEffect[5];
        public CompositeEffect[] cardGet_Character = new CompositeEffect[5];
        public CompositeEffect skillIconGlow;
        
        [Header("クリティカル")]
        public CompositeEffect criticalSpread;
        public CompositeEffect criticalMaster;

        [Header("ユニット　攻撃")]
        public CompositeEffect[] att_magic_trajectory;
        public CompositeEffect[] att_magic_react;

        [Header("カード取得エフェクト")]
        public CompositeEffect cardGet_Number;
        public CompositeEffect cardGet_Boost;

        [Space(8)]
        [Header("オーラエフェクト")]
        public CompositeEffect comboEffectAura;
        /// <summary>
        /// Indexed 0 for one to three aura-ready icons and 1 for four or more, as worked out in
        /// PlayCharacterCardAuraEffect.
        /// </summary>
        public CompositeEffect[] comboEffectStart;
        /// <summary>
        /// Indexed by ready-icon count minus one, so it needs one entry per possible count of
        /// aura-ready icons.
        /// </summary>
        public CompositeEffect[] comboEffectLoop;
        /// <summary>
        /// Only used when five or more icons are aura-ready: index 0 for five, 1 for six.
        /// </summary>
        public CompositeEffect[] comboEffectLightning;

        [Header("人数ボーナス")]
        public CompositeEffect sortieBonus;
        public CompositeEffect sortieBonus_kirakira;
        public CompositeEffect numberBonusCountUp;

        [Header("人数ボーナス(新)")]
        public CompositeEffect[] sortieBonuses = new CompositeEffect[12];

        [Header("プレイヤーHPバー　ダメージ")]
        public CompositeEffect playerHPBarDamage;

        /// <summary>
        /// Replaced at startup by an array with one slot per effect master row; slot 0 is never
        /// loaded because master ID 0 means no effect.
        /// </summary>
        public CompositeEffect[] masterEffects;

		public CompositeEffect m_Buff_RockCrashEffect;
		public CompositeEffect m_Buff_TimeSlowEffect;
		public CompositeEffect m_Buff_Curse;
		public CompositeEffect m_YamafudaArtificial;
		
        public CompositeEffect m_EnemyBuffIcon_EF;
        
		[Header("具現化軌跡エフェクト")]
        public CompositeEffect m_RealizeTrajectory;
    }


    /// <summary>
    /// Clips played through Helper.PlayAnimation. damagePlayer is used both on an enemy's renderer
    /// when it is hit and on the main camera when the player takes enemy skill damage.
    /// </summary>
    [System.Serializable]
    public class AnimationList
    {
        public AnimationClip fadeIn;
        public AnimationClip fadeOut;
        public AnimationClip damagePlayer;
        public AnimationClip damageEnemy;
    }


    /// <summary>
    /// Sound data for fixed battle cues, played through SoundManager on the Se, Bgm or Jingle
    /// channel. The normal and boss music come in pairs because PlayDoubleBGM starts a main track
    /// and a back track together.
    /// </summary>
    [System.Serializable]
    public class SoundList
    {
        [Header("戦闘中BGM")]
        [SoundVolume]
        public SoundData battle_normalBgm;
        [SoundVolume]
        public SoundData battle_normalBgm_back;
        [Header("ボス戦BGM")]
        [SoundVolume]
        public SoundData battle_lastBgm;
        [SoundVolume]
        public SoundData battle_lastBgm_back;
        [SoundVolume][Header("リザルト画面BGM")]
        public SoundData resultBgm;
        [Header("ボス出現SE")]
        [SoundVolume]
        public SoundData boss_appearance;
        [SoundVolume][Header("ブーストカード取得SE")]
        public SoundData get_boost;
        [Header("スキルチャージ完了時SE")]
        [SoundVolume]
        public SoundData skillCharge;
        [Header("ウェーブ遷移時SE")]
        [SoundVolume]
        public SoundData waveClear;
        [SoundVolume][Header("コンティニューが開いたときのSE")]
        public SoundData continueOpen;
        [Header("ゲームオーバーSE")]
        [SoundVolume]
        public SoundData gameOver;
        [SoundVolume][Header("通常攻撃 着弾SE")]
        public SoundData normalAttack;
        [Header("場札配布SE")]
        [SoundVolume]
        public SoundData fieldCardDeal;
        [Header("場札取得SE")]
        [SoundVolume]
        public SoundData fieldCardGet;
        [SoundVolume][Header("場札取得ミスSE")]
        public SoundData fieldCardMiss; // 場札取得失敗
        [Header("山札ドローSE")]
        [SoundVolume]
        public SoundData cardDraw;
        [Header("タイマーカウントダウンSE")]
        [SoundVolume]
        public SoundData timerCountDown;
        [SoundVolume][Header("攻撃力数字　数値上昇SE")]
        public SoundData atk_CountUP;
        [SoundVolume][Header("攻撃力数字　ジャンプするときのSE")]
        public SoundData atkNumber_Jump;
        [SoundVolume][Header("ラッキーモンスター取得時SE")]
        public SoundData get_lucky;
        [SoundVolume][Header("ラッキーモンスターマーク表示時SE")]
        public SoundData show_luckyMark;
        [Header("ブーストの玉SE")]
        [SoundVolume]
        public SoundData boostBallPaste;

        [SoundVolume][Header("4体ユニットを取っている時の光るときのSE")]
        public SoundData skillIconMatch_4UnitAttack;
        [Header("5体ユニットを取っている時の光るときのSE")]
        [SoundVolume]
        public SoundData skillIconMatch_5UnitAttack;
        [SoundVolume][Header("6体ユニットを取っている時の光るときのSE")]
        public SoundData skillIconMatch_6UnitAttack;
        [SoundVolume][Header("出撃ユニット数を表示し始めるタイミングで鳴るSE")]
        public SoundData showAttacUnitNumber_StartMove;
        [SoundVolume][Header("出撃ユニット数の表示の移動がとまるタイミングで鳴るSE")]
        public SoundData showAttacUnitNumber_StopMove;
        [SoundVolume][Header("攻撃時にユニットが具現化するSE")]
        public SoundData battleUnitRealize;
        [SoundVolume][Header("クリティカル表示時SE")]
        public SoundData showCritical;
        [SoundVolume][Header("バトル開始時SE")]
        public SoundData m_BattleStartJingle;
        /// <summary>
        /// Six entries, one per unit slot on the field.
        /// </summary>
        [SoundVolume][Header("ユニットカード取得SE")]
        public SoundData[] get_unit = new SoundData[6];
        [SoundVolume][Header("フィニッシュSE")]
        public SoundData finish;
        [Header("エネミー死亡SE")]
        [SoundVolume]
        public SoundData enemyDeath;
        [Header("アイテムドロップSE")]
        [SoundVolume]
        public SoundData itemDrop;
    }

    /// <summary>
    /// Reset value for the three total-damage counters; UpdateTurnTotalDamage and both attack
    /// coroutines write it back.
    /// </summary>
    const int DEFAULT_TOTALDAMAGE = 0;


    /// <summary>
    ///  敵に与えるダメージに変える位置補正
    /// </summary>
    public const float POSITIONLOCAL_X_NUMBERATTACK			= -30;
	/// <summary>
	///  敵に与えるダメージに変える位置補正
	/// </summary>
	public const float POSITIONLOCAL_Y_NUMBERATTACK			= 70;
    /// <summary>
    /// SE鳴らしてからスキルアニメーションに入るまで待つSEC
    /// </summary>
    public const float TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL = 0.3f;
    /// <summary>
    /// Base pacing for unit attacks. AttackPlayer waits moveTime and then 1.5 × moveTime (0.15 s
    /// and 0.225 s by default) before each unit acts, and RealizeSprite.SetData receives it.
    /// NonSerialized keeps the inspector from overriding the value set here.
    /// </summary>
    [NonSerialized]
    public float moveTime = 0.15f;
    /// <summary>
    /// Seconds that RefreshCard keeps its message window open before closing it and calling back.
    /// </summary>
    [NonSerialized]
    public float refreshBoardTime = 1.5f;
    /// <summary>
    /// Not initialised here, so it stays 0 unless other code assigns it. AttackPlayer waits this
    /// long after all units have acted, and each RealizeSprite.PlayAttack receives it.
    /// </summary>
    [NonSerialized]
    public float atkTime;
	
	

    public float boardFadeOutTime;

    /// <summary>
    /// Delay before the player attack phase and the enemy phase report completion while the battle
    /// continues; the enemy sorting reset and endEvent run inside that delayed action.
    /// </summary>
    public float boardFadeInTime;
    public RealizeSprite realizeSprite;
    /// <summary>
    /// Rebuilt as an empty list at the start of each single-player attack; IsActionEnd waits on
    /// every sprite in it, in list order.
    /// </summary>
    List<RealizeSprite> cloneRealizes;
    public DamageSprite damageSprite;
    public Vector3 damageSpritePos;
    /// <summary>
    /// Parent that NextWave moves wave-number effects under when they carry WaveSprite2 components.
    /// </summary>
    public GameObject NGUI_Root;
    public EffectList effectList;
    public AnimationList animeList;
    public SoundList soundList;
    /// <summary>
    /// Receives every skill-related SE request; the PlaySE_* wrappers below forward to it
    /// unchanged.
    /// </summary>
    [SerializeField]
    private SoundEffectController seController;

    /// <summary>
    /// Full-screen dimmer whose colour the Fade*Board methods tween; only its alpha ends up
    /// nonzero, because black has zero RGB.
    /// </summary>
    public SpriteRenderer blackBoard;
    /// <summary>
    /// Length of the pre-skill tint tween in EntryPoint_EnemySkill. The enemy phase also waits this
    /// time plus 0.3 s after each enemy skill before the next one.
    /// </summary>
    public float enemyBlinkTime;

    /// <summary>
    /// Maps tween progress to a strength mul. The enemy material colour becomes (mul, 0, 0.7 × mul,
    /// 0), so a curve value of 1 gives full red with 0.7 blue.
    /// </summary>
    public AnimationCurve enemyBlinkCurve;

    public ComboSprite combo;
    private int comboNum;
    /// <summary>
    /// 回復表記の位置
    /// </summary>
    public Vector3 healPos;

    /// <summary>
    /// Anchor for player damage numbers: the HP bar position raised 50 units. It is computed on
    /// every read, so it follows the bar if the bar moves.
    /// </summary>
    public Vector3 damageSpritePos2 {
        get {
            return SingletonMonoBehaviour<InGameManager>.Instance.HpBarObj.transform.position + new Vector3(0f, 50f, 0f);
        }
    }


    /// <summary>
    /// dataのレイアウトを直接変更したい時はSoundSettings.assetを差し替える
    /// </summary>
    [SerializeField]
    public SoundSettings soundSettings;

    /// <summary>
    /// 戦闘中バトルロジック
    /// </summary>
    private BattleLogic logic;

    /// <summary>
    /// フィーバーボーナス用フラグ (コンテニューで一度破棄するのでリザルト変数とは区別しておくこと)
    /// </summary>
    private bool isFeverEffect;


	/// <summary>
	/// GameClear_ blocks while this frame reports the result screen as open.
	/// </summary>
	[Header("リザルト画面")]
	/// <summary>
	/// リザルト
	/// </summary>
	public GameResultFrame m_Result;


    [Header("ブーストの玉")]
    public Sprite[] sprite_boostBall = new Sprite[3];
	[Header("ブーストカードの裏のカード")]
    public Sprite[] sprite_backCard = new Sprite[3];


    /// <summary>
    /// Realized unit sprites by unit slot 0–5. AttackPlayer fills it through its local alias rs;
    /// the multiplayer standby and active skill paths fill it themselves. Single-player AttackLogic
    /// and StandbySkillAttack read a slot's transform as the attack origin, so a slot must be
    /// filled before that unit attacks.
    /// </summary>
    private RealizeSprite[] rs_Attacker = new RealizeSprite[6];

	/// <summary>
	/// チップスウィンドウ
	/// </summary>
	public TipsWindow m_TipsWindow;

	/// <summary>
	/// 攻撃ID
	/// </summary>
	[SerializeField]
	private int  m_AttackCount;

	/// <summary>
	/// 攻撃カードの枚数
	/// </summary>
	[SerializeField]
	private int m_CardCount;
	
	/// <summary>
	/// 出撃ユニット
	/// </summary>
	[SerializeField]
	private int  m_IsAttacsMax;
	
	/// <summary>
	/// 出撃している枚数
	/// </summary>
	[SerializeField]
	private int m_IsAttacsCount;


    /// <summary>
    /// 出撃ユニットの顕現位置
    /// </summary>
    [System.NonSerialized]
    private Vector3[] pos_realizeSprite = new Vector3[] { new Vector3(-239, -304, 0),
														  new Vector3(-143, -304, 0),
														  new Vector3(-62,  -304, 0),
														  new Vector3(62,  -304, 0),
														  new Vector3(143,  -304, 0),
													      new Vector3(239,-304, 0) };


    /// <summary>
    /// Start positions for the six standby skill labels in PlayMotion_StandbySkillText; each label
    /// slides from its entry here to the matching position_label_2 entry in 0.15 s.
    /// </summary>
    private Vector3[] position_label_1 = new Vector3[] { new Vector3(-554, -700, 0),
                                                       new Vector3(-451, -700, 0),
                                                       new Vector3(-336, -700, 0),
													   new Vector3(-264, -700, 0),
													   new Vector3(-149, -700, 0),
													   new Vector3(-46, -700, 0)};

    /// <summary>
    /// スタンバイスキル名_位置
    /// </summary>
    [SerializeField]
    [Header("スタンバイスキル ラベル位置")]
    private Vector3[] position_label_2 = new Vector3[] { new Vector3(-216, -213, 0),
                                                        new Vector3(-133, -213, 0),
                                                        new Vector3(-60, -213, 0),
                                                        new Vector3(60, -213, 0),
                                                        new Vector3(133, -213, 0),
                                                        new Vector3(216, -213, 0) };

	/// <summary>
	/// 出撃ユニット
	/// </summary>
	[SerializeField]
	private bool[] m_IsAttacks = new bool[6];

    /// <summary>
    /// 出撃ユニットレイアウト
    /// </summary>
    public Transform[] m_AttackUnitLayout;

	/// <summary>
	/// 出撃ユニット
	/// </summary>
	public GameObject[] m_AttackUnit = new GameObject[6];
    
	/// <summary>
	/// Only the controller of entry 2 is used, by ShowAttackUnitBackChange.
	/// </summary>
	public Animator[] m_CutInObjectPrefab = new Animator[3];
								
	/// <summary>
	/// 出撃ユニットレイアウト
	/// </summary>
	public Transform[] m_WindowLayout = new Transform[6];
	
    /// <summary>
    /// スタンバイスキルアイコン
    /// </summary>
    public StandbySkillIcon m_StandbySkillIcon;

    /// <summary>
    /// Shown by SetCutinTitle with a sprite loaded by name and hidden by CutinTitleInvalid.
    /// </summary>
    public SpriteRenderer m_CutinTitle;

    /// <summary>
    /// 攻撃座標
    /// </summary>
    public SkillIconObject[] m_AttackerPos = new SkillIconObject[6];

    /// <summary>
    /// 敵が倒された
    /// </summary>
    private bool m_EnemyDead = false;

    /// <summary>
    /// ダメージ
    /// </summary>
    public TotalDamageSprite m_TotalDamageSprite = null;

    /// <summary>
    /// Previous turn's damage; UpdateTurnTotalDamage copies the current turn's value here and then
    /// zeroes the current one.
    /// </summary>
    private int m_TotalDamage_PreviousTurn  = DEFAULT_TOTALDAMAGE;

    private int m_TotalDamage_CurTurn  = DEFAULT_TOTALDAMAGE;

    /// <summary>
    /// Reset at the start of AttackPlayer and MultAttack. In multiplayer StandbySkillAttack adds
    /// each hit's damage_last, and MultAttack shows the sum once all slots have attacked.
    /// </summary>
    private int m_TotalDamage  = DEFAULT_TOTALDAMAGE;

    /// <summary>
    /// マルチ用のスタンバイスキル開始位置
    /// </summary>
    public GameObject m_Multi_UnitSkillStartPre;

    /// <summary>
    /// Shared prefab for money and monster drops; the sprite on its first child is swapped to match
    /// the drop type.
    /// </summary>
    [HeaderAttribute("ドロップアイテム")]
    [SerializeField]
    GameObject prefab_itemDropObject = null;

    /// <summary>
    /// Prefab for drop type 3; its first child's sprite is set to the Momonga drop sprite.
    /// </summary>
    [SerializeField]
    GameObject prefab_itemDropMomonga = null;

    /// <summary>
    /// Prefab for drop type 1, spawned without changes.
    /// </summary>
    [SerializeField]
    [Header("宝箱")]
    GameObject prefab_coinbox = null;

    /// <summary>
    /// エフェクトが発生中かどうかのフラグ
    /// </summary>
    [NonSerialized]
    private bool isGameOverPlay;
    
    /// <summary>
    /// Every GameObject array spawned by PlayCharacterCardAuraEffect, kept so that
    /// AuraEffectListReset and AuraEffectInit can destroy them all before new auras appear.
    /// </summary>
    List<GameObject[]> auraEffectList = new List<GameObject[]>();


    /// <summary>
    /// エフェクトマスターが保持できるエフェクト件数を返す
    /// </summary>
    public int NUM_MASTEREFFECT {
        // After initialisation this equals the effect master row count, which includes the empty
        // slot 0.
        get { return effectList.masterEffects.Length; }
    }



    public void PlaySE_NormalAttack()
    {
        // Normal attack impact SE, played once per target in AttackLogic.
        CybeVex.SoundManager.Instance.Play(CybeVex.SoundPlayerType.Se, soundList.normalAttack);
    }

    // SE
    public void PlaySE_ActiveSkill(int skillId, SoundEffectController.SETiming timing, bool isMomoga)
    {
        // Forwards to SoundEffectController. The timing picks which sound of the skill plays, and
        // the flag selects the Momonga skill tables.
        seController.PlaySE_ActiveSkill(skillId, timing, isMomoga);
    }

    public void PlaySE_StandbySkill(int skillId, SoundEffectController.SETiming timing, bool isMomoga)
    {
        seController.PlaySE_StandbySkill(skillId, timing, isMomoga);
    }

    public void PlaySE_EnemySkill(int skillId, SoundEffectController.SETiming timing)
    {
        seController.PlaySE_EnemySkill(skillId, timing);
    }

    /// <summary>
    /// Plays a sound by master ID; standby attack and support use the skill row's seId_Hit through
    /// this.
    /// </summary>
    public void PlayMasterSE(int seId)
    {
        seController.PlayMasterSE(seId);
    }

    public void PlaySE_LeaderSkill(bool isFriend, SoundEffectController.SETiming timing)
    {
        seController.PlaySE_LeaderSkill(isFriend, timing);
    }

    /// <summary>
    /// Assigned by both initialisers and kept so that other code can read the effect master rows
    /// after loading.
    /// </summary>
    [NonSerialized]
    public EffectMaster effectMaster;

    /// <summary>
    /// 全エフェクトの初期化
    /// </summary>
    public void InitMasterEffects()
    {
        // Synchronous loader. The array gets one slot per effect master row, and loading starts at
        // index 1 so slot 0 stays null, in line with GetMasterEffect's rule that ID 0 means no
        // effect. A path that does not resolve to a CompositeEffect leaves its slot null and logs
        // the ID, right-aligned to three characters, with the path.
        effectMaster = DataLoader.GetMasterData<EffectMaster>();
        effectList.masterEffects = new CompositeEffect[effectMaster.sheets[0].list.Count];
        for (int i = 1; i < effectList.masterEffects.Length; i++) {
            string path = effectMaster.sheets[0].list[i].path;
            Debug.Log("path=" + path);

            //エフェクト橋渡し
            effectList.masterEffects[i] = Resources.Load(path) as CompositeEffect;

            if (effectList.masterEffects[i] == null) {
                Debug.LogError( string.Format("エフェクトがありません EffectMaster  ID={0,3}   path=\"{1}\"",i, path));
            }
        }
    }

    public IEnumerator InitMasterEffectsAsync()
    {
        // Runs from Start. The array is assigned before the first yield, so lookups made during
        // loading find null in slots that have not loaded yet. Assets load one at a time, each
        // polled every frame until done. They come from the GameSkillEffect asset bundle when the
        // network config allows bundles, and from Resources otherwise.
        effectMaster = DataLoader.GetMasterData<EffectMaster>();
        effectList.masterEffects = new CompositeEffect[effectMaster.sheets[0].list.Count];
        if (NetworkManager.Instance.Config.IsAvailableAB)
        {
            for (int i = 1; i < effectList.masterEffects.Length; i++) {
                var path = effectMaster.sheets[0].list[i].path;
                var req = AssetBundleHelper.Instance.LoadAsync<CompositeEffect>("GameSkillEffect", path);
                while (!req.isDone)
                {
                    yield return 0;
                }
                effectList.masterEffects[i] = req.asset as CompositeEffect;

                if (effectList.masterEffects[i] == null) {
                    Debug.LogError(string.Format("assetbundle エフェクトがありません EffectMaster  ID={0,3}   path=\"{1}\"",i, path));
                }
            }
        }
        else
        {
            for (int i = 1; i < effectList.masterEffects.Length; i++) {
                var path = effectMaster.sheets[0].list[i].path;
                var req = Resources.LoadAsync(path);
                while (!req.isDone)
                {
                    yield return 0;
                }
                effectList.masterEffects[i] = req.asset as CompositeEffect;

                if (effectList.masterEffects[i] == null) {
                    Debug.LogError(string.Format("エフェクトがありません EffectMaster  ID={0,3}   path=\"{1}\"",i, path));
                }
            }
        }
    }

    /// <summary>
    /// マスターデータからエフェクトを取得
    /// </summary>
    /// <param name="masterID"></param>
    /// <returns></returns>
    CompositeEffect GetMasterEffect(int masterID)
    {
        // ID 0 returns null without logging; callers use this as an explicit no-effect. Any other
        // ID whose slot is null logs an error and still returns null. The ID is not range-checked,
        // so one at or beyond the array length throws IndexOutOfRangeException.
        if (masterID == 0) { return null; }
        CompositeEffect eff = effectList.masterEffects[masterID];
        if (eff == null) {
            Debug.LogError(string.Format("エフェクトがありません masterID={0,3}", masterID));
        }
        return eff;
    }
    
    /// <summary>
    /// EffectMasterのIDを指定してエフェクトを発生させます。
    /// </summary>
    /// <param name="masterID"></param>
    public void CallMasterEffect(int masterID)
    {
        // The effect may be null here when the ID is 0 or its asset failed to load; it is passed
        // to EffectLoader.Call unchanged.
        SingletonMonoBehaviour<EffectLoader>.Instance.Call(GetMasterEffect(masterID));
    }
    
    /// <summary>
    /// SoundMasterのIDを指定してSEを再生できるようにして返します。
    /// </summary>
    /// <param name="masterID"></param>
    public SoundData GetMasterSE(int masterID)
    {
        // Sound lookups go to SoundEffectManager, not to this class's sound lists.
        return SoundEffectManager.Instance.GetSoundData(masterID);
    }

	
    /// <summary>
    /// Attack phase used to pick an effect: Start before the attack, Ballstic while a projectile
    /// travels, Hit on impact, and Recovery and AttackBuff for secondary results. Each
    /// GetMasterEffect_* method maps these phases to its own master columns.
    /// </summary>
    public enum EffectTiming
    {
        Start = 0,
        Ballstic,
        Hit,
        Recovery,
        AttackBuff,
    }

    /// <summary>
    /// 通常攻撃エフェクト取得関数
    /// </summary>
    /// <param name="timing">エフェクト発生タイミング</param>
    /// <returns></returns>
    public CompositeEffect GetEffect_NormalAttack(EffectTiming timing, CharaMaster.Element cElement = CharaMaster.Element.None)
    {
        // Normal attacks use fixed inspector effects rather than master IDs. Ballstic picks a
        // trajectory by the element's integer value, and Recovery and AttackBuff return null
        // through ID 0.
        switch (timing) {
            case EffectTiming.Start:    return effectList.normalAttackStart;
            case EffectTiming.Ballstic: return effectList.att_magic_trajectory[(int)cElement];
            case EffectTiming.Hit:      return effectList.hitEffect;
            case EffectTiming.Recovery: return GetMasterEffect(0);
            case EffectTiming.AttackBuff: return GetMasterEffect(0);
        }
        Debug.LogError("不正なtiming");

        return GetMasterEffect(0);
    }


    /// <summary>
    /// アクティブスキルエフェクト取得関数
    /// </summary>
    /// <param name="id_skill">アクティブスキルの番号</param>
    /// <param name="timing">エフェクト発生タイミング</param>
    /// <param name="data">アクティブスキルを使ったキャラカードデータ</param>
    /// <returns></returns>
    public CompositeEffect GetMasterEffect_ActiveSkill(int id_skill, EffectTiming timing, CardData data)
    {
        int id_effect_master = 0;
        // Rows come from the Momonga A master when the card's m_IsMomonga is set and from
        // SkillMaster otherwise; the initial load is overwritten in both branches. id_skill
        // indexes the sheet row directly, and Start always resolves to ID 0, which means no start
        // effect.
        var master = DataLoader.GetMasterData<SkillMaster>();
        
        if ( data.m_IsMomonga ) {
            master = DataLoader.GetMasterData<MomongaSkill_A_Master>();
        } else {
            master = DataLoader.GetMasterData<SkillMaster>();
        }
        switch (timing) {
            case EffectTiming.Start:
                id_effect_master = 0;
                break;
            case EffectTiming.Ballstic:
                id_effect_master = master.sheets[0].list[id_skill].beforeEffectId;
                break;
            case EffectTiming.Hit:
                id_effect_master = master.sheets[0].list[id_skill].effectId;
                break;
            case EffectTiming.Recovery:
                id_effect_master = master.sheets[0].list[id_skill].effectId_Recovery;
                break;
            case EffectTiming.AttackBuff:
                id_effect_master = master.sheets[0].list[id_skill].effectId_AttackBuff;
                break;
            default:
                Debug.LogError("不正なtiming");
                return GetMasterEffect(0);
        }

        return GetMasterEffect(id_effect_master);
    }


    /// <summary>
    /// アクティブスキルエフェクト取得関数
    /// </summary>
    /// <param name="effectId">エフェクトの番号</param>
    public CompositeEffect GetMasterEffect_ActiveSkill_Recovery(int effectId)
    {
        return GetMasterEffect(effectId);
    }



    /// <summary>
    ///  スタンバイスキルエフェクト取得関数
    /// </summary>
    /// <param name="id_skill">スタンバイスキルの番号</param>
    /// <param name="timing">エフェクト発生タイミング</param>
    /// <param name="data">スタンバイスキルを使ったキャラカードデータ</param>
    /// <param name="cElement">スタンバイスキルを使ったキャラカードデータの属性</param>
    /// <returns></returns>
    public CompositeEffect GetMasterEffect_StandbySkill(int id_skill, EffectTiming timing, CardData data, CharaMaster.Element cElement = CharaMaster.Element.None)
    {
        StandBySkillMaster master = DataLoader.GetMasterData<StandBySkillMaster>();
        
        if ( data.m_IsMomonga ) {
            master = DataLoader.GetMasterData<MomongaSkill_S_Master>();
        } else {
            master = DataLoader.GetMasterData<StandBySkillMaster>();
        }

        // In multiplayer, Attack-type standby skills reuse the normal attack start, trajectory and
        // hit effects, with the trajectory chosen by cElement. Recovery and AttackBuff still fall
        // through to the skill row below.
        if (InGameNetWorkManager.IsMulti() && master.sheets[0].list[id_skill].type == StandBySkillMaster.Type.Attack) {
            if (timing == EffectTiming.Start || timing == EffectTiming.Ballstic || timing == EffectTiming.Hit) {
                return GetEffect_NormalAttack(timing, cElement);
            }
        }
        int id_effect_master = 0;
        switch (timing) {
            case EffectTiming.Start:
                // Start ignores the skill row and maps the element to master IDs 1 through 5; any
                // other element, including the default None, leaves 0 and so no effect.
                switch (cElement) {
                    case CharaMaster.Element.Fire:  id_effect_master = 1; break;
                    case CharaMaster.Element.Water: id_effect_master = 2; break;
                    case CharaMaster.Element.Wind:  id_effect_master = 3; break;
                    case CharaMaster.Element.Light: id_effect_master = 4; break;
                    case CharaMaster.Element.Dark:  id_effect_master = 5; break;
                }
                break;
            case EffectTiming.Ballstic:
                id_effect_master = master.sheets[0].list[id_skill].effectID_Ballstic;
                break;
            case EffectTiming.Hit:
                id_effect_master = master.sheets[0].list[id_skill].effectID_Hit;
                break;
            case EffectTiming.Recovery:
                id_effect_master = master.sheets[0].list[id_skill].effectID_Recovery;
                break;
            case EffectTiming.AttackBuff:
                id_effect_master = master.sheets[0].list[id_skill].effectID_AttackBuff;
                break;
            default:
                Debug.LogError("不正なtiming");
                return GetMasterEffect(0);
        }
        return GetMasterEffect(id_effect_master);
    }


    /// <summary>
    ///  エネミースキルエフェクト取得関数
    /// </summary>
    /// <param name="id_skill">エネミースキルの番号</param>
    /// <param name="timing">エフェクト発生タイミング</param>
    /// <returns></returns>
    public CompositeEffect GetMasterEffect_EnemySkill(int id_skill, EffectTiming timing)
    {
        int id_effect_master = 0;
        // Enemy skill rows come from EnemySkillManager. Recovery maps to 0, and AttackBuff reaches
        // the default branch, logs an error and returns null.
        var skillData = SingletonMonoBehaviour<EnemySkillManager>.Instance.GetMasterData(id_skill);

        switch (timing) {
            case EffectTiming.Start:
                id_effect_master = skillData.effectId_Start;
                break;
            case EffectTiming.Ballstic:
                id_effect_master = skillData.effectId_Ballstic;
                break;
            case EffectTiming.Hit:
                id_effect_master = skillData.effectId_Hit;
                break;
            case EffectTiming.Recovery:
                id_effect_master = 0;
                break;
            default:
                Debug.LogError("不正なtiming");
                return GetMasterEffect(0);
        }
        return GetMasterEffect(id_effect_master);
    }


    /// <summary>
    /// リーダースキルエフェクト取得関数
    /// </summary>
    /// <param name="isFriend">TRUE 味方攻撃 FALSE 敵攻撃</param>
    /// <param name="timing">エフェクト発生タイミング</param>
    public CompositeEffect GetMasterEffect_LeaderSkill(bool isFriend, EffectTiming timing)
    {
        // Only Recovery can produce an effect, with its ID taken from LeaderSkillManager for the
        // friendly or enemy side; every other phase resolves to null.
        int id_effect_master = 0;
        switch (timing) {
            case EffectTiming.Start:    id_effect_master = 0;    break;
            case EffectTiming.Ballstic: id_effect_master = 0;    break;
            case EffectTiming.Hit:      id_effect_master = 0;    break;
            case EffectTiming.Recovery: id_effect_master = SingletonMonoBehaviour<LeaderSkillManager>.Instance.GetEffectID_Recovery(isFriend); break;
            case EffectTiming.AttackBuff: id_effect_master = 0;    break;
            default:
                Debug.LogError("不正なtiming");
                return GetMasterEffect(0);
        }
        return GetMasterEffect(id_effect_master);
    }
    


	/// <summary>
	/// Plays a recovery SE chosen directly by sound ID.
	/// </summary>
	public void PlaySE_OptionalRecovery(int soundID)
    {
        seController.PlaySE_ActiveSkillRecovery(soundID);
    }
    /// <summary>
    /// Uses the active skill ID stored on PlayerStatusAilement for attack-to-heal recovery, so its
    /// SE follows whichever skill set that status.
    /// </summary>
    public void PlaySE_OptionalRecovery(bool isMomonga)
    {
        PlaySE_ActiveSkill(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.id_activeSkill_AttackOptionalRecovery, SoundEffectController.SETiming.Recovery, isMomonga);
    }

    /// <summary>
    /// Takes the recovery effect from the same stored skill ID, reading the Momonga or normal table
    /// according to the card passed in.
    /// </summary>
    public CompositeEffect GetEffect_OptionalRecovery(CardData data)
    {
        return GetMasterEffect_ActiveSkill(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.id_activeSkill_AttackOptionalRecovery, EffectTiming.Recovery, data);
    }
    private InGameManager InGameManager
    {
        // Shorthand for the InGameManager singleton. Inside this class, expressions such as
        // InGameManager.CardMan reach that instance through this property.
        get { return SingletonMonoBehaviour<InGameManager>.Instance; }
    }

    /// <summary>
    /// 敵の生死判定
    /// </summary>
    public bool EnemyDead 
    {
        get {
            return m_EnemyDead;
        }
        set {
            m_EnemyDead = value;
        }
    }

    /// <summary>
    /// 出撃ユニット 完了
    /// </summary>
    public int  AttackCount 
    {
        get {
            return m_AttackCount;
        }
        set {
            m_AttackCount = value;
        }
    }

    /// <summary>
    /// 出撃ユニット
    /// </summary>
    public int  GetAttacksCount
    {
        // Attacks counted so far this phase. AttackLogic adds one per call, additive attacks
        // included, and the standby entry points add one for each Attack-type standby skill that
        // runs, so it can be compared with GetAttackMax.
        get {
            return m_IsAttacsCount;
        }
    }

    /// <summary>
    /// 出撃ユニット
    /// </summary>
    public int  GetAttackMax
    {
        // Set by AttackPlayer from the attacking units and their Attack-type standby skills before
        // any unit acts.
        get {
            return m_IsAttacsMax;
        }
        set {
            m_IsAttacsMax = value;
        }
    }

    /// <summary>
    /// 出撃カードの枚数
    /// </summary>
    public int  GetCardCount
    {
        get {
            return m_CardCount;
        }
    }
    

    /// <summary>
    /// 前ターンのトータルダメージ
    /// </summary>
    public int TotalDamage_PreviousTurn 
    {
        get {
            return m_TotalDamage_PreviousTurn;
        }
        set {
            m_TotalDamage_PreviousTurn = value;
        }
    }

    /// <summary>
    /// 現ターンのトータルダメージ
    /// </summary>
    public int TotalDamage_CurTurn
    {
        get {
            return m_TotalDamage_CurTurn;
        }
        set {
            m_TotalDamage_CurTurn = value;
        }
    }


    /// <summary>
    /// ターン毎のトータルダメージの更新
    /// </summary>
    public void UpdateTurnTotalDamage() {
        // For example, after a turn whose current total was 500, the previous total becomes 500
        // and the current total returns to 0.
        m_TotalDamage_PreviousTurn = m_TotalDamage_CurTurn;
        m_TotalDamage_CurTurn = DEFAULT_TOTALDAMAGE;
    }
    
    /// <summary>
    /// トータルダメージ
    /// </summary>
    public int TotalDamage 
    {
        get {
            return m_TotalDamage;
        }
        set {
            m_TotalDamage = value;
        }
    }


    // Use this for initialization
    void Awake()
    {
        // The RequireComponent attribute guarantees BattleLogic is present on this object.
        logic = gameObject.GetComponent<BattleLogic>();
        // If no StageManager singleton exists yet, one is added to this object with stage data
        // loaded from Resources under the name StageData, so later StageManager calls find data.
        if (!SingletonMonoBehaviour<StageManager>.Instance) {
            //ステージデータがない場合追加する
            gameObject.AddComponent<StageManager>().stageDatas = Resources.Load<StageData>("StageData");
        }
		// The tips window starts hidden; only the clear and game over sequences show it.
		m_TipsWindow.gameObject.SetActive(false);
    }
    
    void Start()
    {
        // Loading starts here rather than in Awake, and spreads over frames.
        StartCoroutine (InitMasterEffectsAsync ());
    }

    /// <summary>
    /// バトル開始ジングル再生
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartJinglePlay(System.Action endEvent) {
        // ロード時はバトル開始ジングルをスキップする
        if (ResumeDataManager.isResume) { }
        else {
            // The jingle plays on the Jingle channel, separate from the music, so StartJinglePlay
            // can wait on that channel alone.
            SoundManager.Instance.Play(SoundPlayerType.Jingle, SingletonMonoBehaviour<EffectController>.Instance.soundList.m_BattleStartJingle);
        }
        
        // ジングルが終わるまで処理終わらない
        bool end = false;
        // Polls once per frame until the Jingle channel is silent. When resuming nothing was
        // started, so the loop ends on the first check unless some other jingle is still playing.
        while(!end)
        {
            if ( SoundManager.Instance.IsPlaying(SoundPlayerType.Jingle) == false) { 
                end = true;
             }
            yield return null;
        }

        // ジングルが終わったのでイベント発火
        endEvent();
    }

    public void GameStart(System.Action endEvent)
    {
        // The jingle coroutine starts the paired normal music when the jingle ends. The fade-in
        // runs in parallel over TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL (0.3 s), and endEvent
        // fires after the fade, not after the jingle.
        Action Play_BGM = () =>
            {
                PlayDoubleBGM_NormalBattle();
        };
        StartCoroutine(StartJinglePlay(Play_BGM));
        SingletonMonoBehaviour<TransitionManager>.Instance.FadeIn(TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL, () => {
            endEvent();
        });
    }

    public void PlayDoubleBGM(SoundData bgm_default, SoundData bgm_back, AnimationCurve bgmVolumeCurve, float volume_BgmDefault)
    {
        // Starts the back track on music channel 1 and mutes that channel at volume 0. It then
        // starts the main track on channel 0 and fades it in with the curve up to
        // volume_BgmDefault, so both tracks keep playing together with channel 1 silent.
        SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Bgm, bgm_back, 1);
        SingletonMonoBehaviour<SoundManager>.Instance.VolumeChannel(SoundPlayerType.Bgm, 0f, 1);

        SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Bgm, bgm_default, 0);
        StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.FadeSound(SoundPlayerType.Bgm, 0, bgmVolumeCurve, volume_BgmDefault));
    }

    public void PlayDoubleBGM_NormalBattle()
    {
        PlayDoubleBGM(soundList.battle_normalBgm, soundList.battle_normalBgm_back, this.soundSettings.fadeSetting_bgmNormal.curveSound_BgmStart, this.soundSettings.fadeSetting_bgmNormal.volume_SoundNormal);
    }

    public void PlayDoubleBGM_LastBattle()
    {
        PlayDoubleBGM(soundList.battle_lastBgm, soundList.battle_lastBgm_back, this.soundSettings.fadeSetting_bgmLast.curveSound_BgmStart, this.soundSettings.fadeSetting_bgmLast.volume_SoundNormal);
    }


    public void StopDoubleBGM()
    {
        // Stops both music channels at once, with no fade.
        SingletonMonoBehaviour<SoundManager>.Instance.Stop(SoundPlayerType.Bgm, 0);
        SingletonMonoBehaviour<SoundManager>.Instance.Stop(SoundPlayerType.Bgm, 1);
    }

    public void StopBGM()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.Stop(SoundPlayerType.Bgm);
    }
    
    public void StopDoubleBGM(AnimationCurve bgmVolumeCurve)
    {
        // The fade runs as a coroutine, so this returns at once; callers that need to wait use
        // _StopDoubleBGM directly.
        StartCoroutine(_StopDoubleBGM(bgmVolumeCurve));
	}

	/// <summary>
	/// Fades channel 0 without waiting and waits only on channel 1's fade; when that fade
	/// completes, the whole music player is stopped. GameClear_ yields on this so the result music
	/// starts after the fade.
	/// </summary>
	public IEnumerator _StopDoubleBGM(AnimationCurve bgmVolumeCurve) {
		// 同時にかける
        StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.FadeSound(SoundPlayerType.Bgm, 0, bgmVolumeCurve, 1.0f,null));

		// 終わるのは壱の背景音が終わったとき
        yield return StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.FadeSound(SoundPlayerType.Bgm, 1, bgmVolumeCurve, 1.0f, () =>
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Stop(SoundPlayerType.Bgm);
        }));

	}



    public void GameStart_Scenario(System.Action endEvent)
    {
        // Same music start as GameStart, but endEvent fires at once with no screen fade.
        Action Play_BGM = () =>
        {
            PlayDoubleBGM_NormalBattle();
        };
        StartCoroutine(StartJinglePlay(Play_BGM));

        endEvent();
    }


    /// <summary>
    /// カードをタップした時のイベント
    /// </summary>
    /// <param name="card">CardObject</param>
    /// <param name="isEnabled">場札かどうか</param>
    public void TapCard(CardObject card, bool isEnabled)
    {
    }

    private float TIME_WAIT_BOSSAPPEARANCE {
        get {
            // Read from InGameSettingsManager on every access, so a changed setting applies to the
            // next boss wave.
            return InGameSettingsManager.GetInstance().time_wait_BossAppear_after_AppearanceEffect;
        }
    }

    /// <summary>
    /// ウェーブ切り替わりイベント
    /// </summary>
    public void NextWave(System.Action endEvent)
    {
        // The wave jingle plays on every path. Three branches follow. When IsNextNextWave is false
        // the boss entrance runs. A resume that suppresses the wave display ends at once.
        // Otherwise the waveClear effect runs and completes the wave change when it finishes.
        SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Jingle, soundList.waveClear);
        GameObject[] res = null;

        if (!SingletonMonoBehaviour<StageManager>.Instance.IsNextNextWave()) {
            //ボス
            if(SingletonMonoBehaviour<SoundManager>.Instance.IsPlaying(SoundPlayerType.Bgm)){
                // Normal music fades with its end curve only if some music is playing, so a wave
                // entered without music skips the fade.
                StopDoubleBGM(this.soundSettings.fadeSetting_bgmNormal.curveSound_BgmEnd);
            }

            // After TIME_WAIT_BOSSAPPEARANCE, the boss SE and warning effect play. endEvent runs
            // only when the warning finishes, followed by the last-battle music pair.
            StartCoroutine(Helper.WaitAction(TIME_WAIT_BOSSAPPEARANCE, () => {
                SoundManager.Instance.Play(SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.boss_appearance);
                SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.bossWarning, () => {
                    //ダメージリザルト
                    endEvent();
                    //ラストボスBGM再生
                    PlayDoubleBGM_LastBattle();
                });
            }));
        } else if ( ResumeDataManager.isResume && ResumeDataManager.isDisableShowWaveID ) {
            // Clearing the flag limits the skipped wave display to the first wave after a resume.
            ResumeDataManager.isDisableShowWaveID = false;
            endEvent();
        } else {
            // ウェーブ切り替え
            res = SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.waveClear, () => {
                endEvent();
            });
        }

        // The background animation plays on a fresh run and on a resume without the field-card
        // flag; a resume with isSetFieldCardAreaIn starts the field card area coroutine instead. A
        // WAVE resume point is saved on every path.
        if ( !ResumeDataManager.isResume ) {
            SingletonMonoBehaviour<StageManager>.Instance.PlayBgAnimation();
        }
        else if( ResumeDataManager.isSetFieldCardAreaIn ) {
            StartCoroutine(SingletonMonoBehaviour<InGameCardManager>.Instance.SetFieldCardAreaIn());
        }
        else {
            SingletonMonoBehaviour<StageManager>.Instance.PlayBgAnimation();
        }
        ResumeDataManager.Save(ResumeDataManager.SavePoint.WAVE);


        // WAVE2以降のWAVEの3D表現の数字が正常に表示できないので、
        // エフェクトで生成される数字に関してはスクリプトによって現在のWAVEを埋め込む
        if (res != null) {
            // res is only set on the ordinary wave path, so only waveClear effects get here. Every
            // spawned object has the current wave ID written into its WaveSprite children. Objects
            // with WaveSprite2 children are first moved under NGUI_Root, then those children get
            // the ID too.
            foreach (var go in res) {
                // WaveSprite
                WaveSprite[] wv1 = go.GetComponentsInChildren<WaveSprite>();
                foreach (var wv in wv1)
                    wv.SetWaveNum( SingletonMonoBehaviour<StageManager>.Instance.CurWaveId );

                // WaveSprite2
                WaveSprite2[] wv2 = go.GetComponentsInChildren<WaveSprite2>();
                if (wv2.Length > 0) {
                    NGUITools.MoveChild(NGUI_Root, go);
                    foreach (var wv in wv2)
                        wv.SetWaveNum( SingletonMonoBehaviour<StageManager>.Instance.CurWaveId );
                }
            }
        }
    }
        

    /// <summary>
    /// クリアした
    /// </summary>
    private IEnumerator GameClear_(bool resulSkip, System.Action endEvent,System.Action eventShowResult = null)
    {
        // Waits until the boss music pair has faded out with the last-battle end curve, so the
        // result music on channel 2 does not overlap it.
        yield return StartCoroutine(_StopDoubleBGM(SingletonMonoBehaviour<EffectController>.Instance.soundSettings.fadeSetting_bgmLast.curveSound_BgmEnd));

        // ゲームクリアBGM
        CybeVex.SoundManager.Instance.Play(CybeVex.SoundPlayerType.Bgm, soundList.resultBgm, 2);


        GameObject[] obj;
        obj = SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(effectList.gameClear);
        
        // Keeps the clear effect on screen until the first touch. When the enemy skill check
        // window exists with auto play on, it waits 0.1 s and continues without a touch.
        while (!UITouchManager.GetMouseButton(0)) {
            if ( SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance != null
              && SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance.toggle_AutoPlay.value) {
                yield return new WaitForSeconds(0.1f);
                break;
            }
            yield return null;
        }
        // 終了画面を出す
		m_TipsWindow.gameObject.SetActive(true);
		
        // 画面を開く
        m_TipsWindow.Open(TipsWindow.BUTTOMODE.BUTTONMODE_BACK);
        TipsWindow.BUTTONSTATE state_ = TipsWindow.BUTTONSTATE.BUTTON_NONE;

        // Polls the tips window every frame until its state is anything other than BUTTON_NONE,
        // then waits for its animation to finish.
        while (state_ == TipsWindow.BUTTONSTATE.BUTTON_NONE) {
            state_ = m_TipsWindow.retButtonState();
            yield return null;
        }
        while(m_TipsWindow.IsAnimationPlaying())
            yield return 0;

		// The result appears only when not skipped and a callback was given. After a 1 s pause,
		// control stays in this loop for as long as m_Result reports the result as open.
		if( ! resulSkip && eventShowResult != null ) {
			
			//リザルトを表示します
			eventShowResult();
			
			//アイテムドロップがあるので表示まで1秒待ちます
			yield return new WaitForSeconds(1);
			
			//リザルトが開いている場合は操作を止める
			while( m_Result.IsResult() )
				yield return null;
			
		}

        // 終了演出の要素を削除してから終了する
        for (int i = 0; i < obj.Length; i++) {
            // The clear effect objects stay alive through the tips window and the result, and are
            // destroyed just before endEvent.
            Destroy(obj[i]);
        }
        
        endEvent();
        yield return null;
    }
    public void GameClear(bool resulSkip, System.Action endEvent, System.Action eventShowResult = null)
    {
        StartCoroutine(GameClear_(resulSkip, endEvent, eventShowResult));
    }

    /// <summary>
    /// ゲームオーバー
    /// </summary>
    public void GameOver(System.Action endEvent)
    {
        // Started through CoroutineManager rather than this component's StartCoroutine.
        CoroutineManager.Start(_GameOver(endEvent));
    }

    /// <summary>
    /// ゲームオーバー
    /// </summary>
    IEnumerator _GameOver(System.Action endEvent)
    {
        // isGameOverPlay is set here and cleared by the game-over effect's completion callback, so
        // the tips window opens only after that effect ends. The jingle starts and the music stops
        // 0.5 s in, in parallel. After any button press, the screen fades out over 0.3 s with
        // endEvent handed to the fade.
        isGameOverPlay = true;
        StartCoroutine(Helper.WaitAction(0.5f, () => {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Jingle, soundList.gameOver);
            SingletonMonoBehaviour<SoundManager>.Instance.Stop(SoundPlayerType.Bgm);
        }));
        SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.gameOver, () => {
            isGameOverPlay = false;
        });

        while (isGameOverPlay) {
            yield return null;
        }

		m_TipsWindow.gameObject.SetActive(true);
		
        // 画面を開く
        m_TipsWindow.Open(TipsWindow.BUTTOMODE.BUTTONMODE_BACK);

        TipsWindow.BUTTONSTATE state_ = TipsWindow.BUTTONSTATE.BUTTON_NONE;

        while (state_ == TipsWindow.BUTTONSTATE.BUTTON_NONE) {
            state_ = m_TipsWindow.retButtonState();
            yield return null;
        }

        SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL, endEvent);
    }
    
    public void DrawCard()
    {
    }
    
    public void AttackPlayer(CardObject[] cards, EnemyData target, System.Action<bool> endEvent, int Player = 0)
    {
		
		// Resets the per-phase counters and then computes m_IsAttacsMax before starting the attack
		// coroutine. Each attacking skill icon counts once, plus once for each of its three
		// standby slots whose ID is above 0 and whose type is Attack. For example, two attacking
		// units, one holding two Attack standby skills, give 4.
		m_AttackCount   = 0;
		m_CardCount     = 0;
		m_IsAttacsMax   = 0;
		m_IsAttacsCount = 0;
        
	    for( int i = 0 ; i < m_IsAttacks.Length ; i++ )
		    m_IsAttacks[i] = false;

        for (int i = 0; i < InGameManager.CardMan.SkillIcon.Length; i++){
            var card = InGameManager.CardMan.SkillIcon[i].GetCardData();
            if ( card==null || !card.IsAttack ) continue;
            
            //出撃ユニットカウント
            m_IsAttacsMax += 1;
            
            for (int j = 0; j < 3; j++) {
                Debug.Log("----------AttackPlayer i : " + i + "  j : " + j + " GetStandbySkillID()[] " + InGameManager.m_StandbySkillMan.GetStandbySkillID().Length);
                // Each unit has exactly three standby slots in the ID table, indexed [unit, slot].
                if (InGameManager.m_StandbySkillMan.GetStandbySkillID()[i, j] > 0) {
                    if ( InGameManager.m_StandbySkillMan.IsSkillType(i,j,StandBySkillMaster.Type.Attack,card.m_IsMomonga )) {
						
                        //出撃ユニットカウント
                        m_IsAttacsMax += 1;
                    }
                }
            }
        }
        StartCoroutine(AttackPlayer(endEvent));
    }

    /// <summary>
    /// With the default moveTime of 0.15 these are 0.15 s and 0.225 s.
    /// </summary>
    float time_WaitOnAttack1 { get { return this.moveTime; }}
    float time_WaitOnAttack2 { get { return this.moveTime * 1.5f; } }

    /// <summary>
    /// Runs one unit's full turn and reports completion through the card's isAttackEnd, which
    /// AttackPlayer polls. The realized sprite's attack animation starts, and the normal attack
    /// (with any additive attacks) runs once the realize effect ends. For a boost card whose
    /// standby skill is neither Buff nor DeBuff, the boost ball animation, skill label, ready
    /// effect and the standby skill itself follow. m_AttackCount rises by one per finished unit.
    /// </summary>
    IEnumerator AttackPlayer_One(RealizeSprite rs, int cardIndex, CardData attacker) {
        attacker.isAttackEnd = false;
        
        StartCoroutine(rs.PlayAttack(atkTime, 0.2f));

        StandBySkillMaster.Type skillType = SingletonMonoBehaviour<StandBySkillManager>.Instance.GetStandbySkillParam(attacker.StandBySkillId, attacker.m_IsMomonga).type;
        // Buff and DeBuff standby skills do not run here; only the other types get the stand-by
        // motion and the skill entry below.
        bool isBuffSkill = skillType == StandBySkillMaster.Type.Buff || skillType == StandBySkillMaster.Type.DeBuff;
        
        // ブーストカードならバフ以外はスタンバイするモーションを再生する
        if (attacker.IsSpecial && !isBuffSkill)
        {
            SingletonMonoBehaviour<InGameCardManager>.Instance.PlayAnimator_BoostBall(InGameCardManager.StateAnimatorBoostBall.BoostCardAtk_standby, cardIndex);
        }
        
        yield return StartCoroutine(rs.RealizeEffectEndWait());

        yield return StartCoroutine(Attack(attacker.CharaParam, cardIndex, 0, null));
        
        // ブーストカードならバフ以外はスタンバイする
        if (attacker.IsSpecial && !isBuffSkill) {
			SingletonMonoBehaviour<InGameCardManager>.Instance.PlayAnimator_BoostBall(InGameCardManager.StateAnimatorBoostBall.BoostCardAtk_standbyAct, cardIndex);
            
            StartCoroutine(SetStandbySkillTextUnderRealizedUnitSprite(cardIndex));
            var effect =  ShowStandbyReadyEffect(attacker, rs.transform.position);
            // The pause before the standby skill equals the ready effect's own effectTime.
            yield return new WaitForSeconds (effect.effectTime);
            yield return StartCoroutine(EntryPoint_StandbySkill_Single(cardIndex, skillType, rs.gameObject));
        }

        // Called after the standby skill, whether or not one ran, so the realized sprite always
        // gets its end step.
        rs.SetSkillEnd();

        m_AttackCount  = m_AttackCount + 1;
        attacker.isAttackEnd = true;
    }

    private float TIME_WAIT_BEFORE_COLLECT_ITEM {
        get {
            return InGameSettingsManager.GetInstance().time_wait_playItemCollection_AfterUnitAttackEnd;
        }
    }
    IEnumerator AttackPlayer(System.Action<bool> endEvent)
    {
        // Handles skill icons in slot order, one unit at a time. Each attacking unit's coroutine
        // is started and then polled until its isAttackEnd flag is set, so the next unit waits its
        // turn. rs is the same array as the realized-sprite field, so sprites created here are the
        // origins that AttackLogic reads.
        m_TotalDamage = DEFAULT_TOTALDAMAGE;

        cloneRealizes = new List<RealizeSprite>();
        for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++) {
            LHDebug.Log("StageManager.Instance.CurEnemyDatas[i].isAlive " + SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].isAlive);
        }

        // Skill corrections to normal attacks are applied once, before any unit acts.
        SingletonMonoBehaviour<SkillManager>.Instance.NormalAttackCorrectionBySkill();

        RealizeSprite[] rs = rs_Attacker;
        int skillIconNum = InGameManager.CardMan.SkillIcon.Length;

        for (int i = 0; i < skillIconNum; i++) {
            var cardChartacter = InGameManager.CardMan.SkillIcon[i];
            if (cardChartacter.GetCardData().IsAttack) {
                // Tells BattleLogic which slot is acting now, before the unit's sprite is created.
                SingletonMonoBehaviour<BattleLogic>.Instance.id_NowAttacker = i;
                // pos_realizeSprite has six entries, one per slot, so this assumes at most six
                // skill icons.
                Vector3 pos = pos_realizeSprite[i];
                
                // 具現化
                rs[i] = Instantiate(realizeSprite) as RealizeSprite;
                rs[i].StopAnimator();

                var cardData = cardChartacter.GetCardData();

                BattleLogic.AttackInfo info = new BattleLogic.AttackInfo(cardData, BattleLogic.Compatibility.Normal);

                rs[i].SetData(info, DeckData.Instance, moveTime, 0, i, pos);
                // 作る前に出撃ユニットから取る
                ShowAttackUnitDelete(i);

                //クリティカルの場合は破棄する
                if( cardData.IsCritical() ) {
					
                    // A critical unit's critical effect object is removed before its sprite
                    // appears.
                    InGameManager.DestroyCriticalEffectObject(i);
                }
				
                // The boost ball is detached after the first wait and the icon hidden before the
                // second, so the two pauses separate those steps.
                yield return new WaitForSeconds(this.time_WaitOnAttack1);

                // バフボール発動！
                if (SingletonMonoBehaviour<InGameCardManager>.Instance.boostBallParent[i] != null){
					
                    // enchanterスキルのみここを通る
                    // バフのエフェクトと連動してるからバフのタイミングをちょっと遅くしたほうがかっこいいかも
                    // 場に残ったバフボールにバフの効果が反映されているので場から無くす。InGameCardManager.BallDestroyに繋がってるエフェクトは回復してエンチャントしている時に演出として再生される
                    SingletonMonoBehaviour<InGameCardManager>.Instance.boostBallParent[i].transform.parent = null;
                }

                // The icon is hidden only after its boost ball has been detached from it.
                cardChartacter.SetVisible(false);

                yield return new WaitForSeconds(this.time_WaitOnAttack2);

                // Started rather than yielded; the loop below polls the card's flag instead.
                StartCoroutine(AttackPlayer_One(rs[i], i, cardData));

                while (!cardData.isAttackEnd) {
                    yield return null;
                }
            }
			// Called for every icon, attacking or not, once per attack phase.
			cardChartacter.GetCardData().UpdateIncapacitedTurn();
        }

        // Counters and critical effects are reset only after every unit has finished.
        m_AttackCount = 0;
        SingletonMonoBehaviour<InGameManager>.Instance.ClearCriticalEffectObject();

        // 全てのユニットが攻撃してダメージを与えた後にアイテム回収演出を行う
        if (SingletonMonoBehaviour<InGameManager>.Instance.item_dropped) {
            // Item collection waits until all units have attacked, after a configured delay.
            yield return new WaitForSeconds(TIME_WAIT_BEFORE_COLLECT_ITEM);
            yield return StartCoroutine(PlayItemCollection());
        }
       

        yield return new WaitForSeconds(atkTime);

        // While enemies remain, endEvent(false) is delayed by boardFadeInTime. At that point every
        // enemy slot that is not null goes to the Back layer with order Count - i (3, 2, 1 for
        // three enemies), so earlier slots draw in front. When the stage is destroyed,
        // endEvent(true) fires at once.
        if (!SingletonMonoBehaviour<StageManager>.Instance.IsDestruction()) {
            StartCoroutine(Helper.WaitAction(boardFadeInTime, () => {
                //フェードインの後は場のカードをBackにする
                for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++) {
                    if (SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i] != null) {
                        SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].obj.SetSortingLayer("Back");
                        SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].obj.SetOrder(SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count - i);
                    }
                }
                endEvent(false);
                LHDebug.Log("endEvent(false)");
            }));
        }
        else {
            endEvent(true);
            LHDebug.Log("endEvent(true)");
        }
        
        // These resets run right away, before the delayed endEvent above fires.
        m_AttackCount = 0;

        //回復判定
		m_CardCount   = 0;

    }

    /// <summary>
    /// マルチプレイの攻撃
    /// </summary>
    /// <param name="target"></param>
    /// <param name="endEvent"></param>
    /// <param name="objs"></param>
    /// <param name="Player"></param>
    public void MultiAttackPlayer(EnemyData target, System.Action<bool> endEvent,SkillIconObject[] objs,string Player)
    {
        StartCoroutine(MultAttack(endEvent, objs, Player));
    }

    IEnumerator MultAttack(System.Action<bool> endEvent,SkillIconObject[] objs,string Player)
    {
        // Multiplayer version. The attacking user's card data decides which slots attack, not the
        // local icons, and each slot's attack is awaited directly. The realized-sprite slots are
        // cleared first because standby skills recreate sprites in them. Afterwards a
        // TotalDamageSprite shows m_TotalDamage at (0, 300, 0), and the ending then matches
        // AttackPlayer.
        m_TotalDamage = DEFAULT_TOTALDAMAGE;
        
        // 具現化
        for (int i = 0; i < this.rs_Attacker.Length; i++) {
            this.rs_Attacker[i] = null;
        }

        int skillIconNum = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas.Length;

        for (int i = 0; i < skillIconNum; i++) {
            // The current slot is set for every index, including slots that do not attack.
            SingletonMonoBehaviour<BattleLogic>.Instance.id_NowAttacker = i;
            if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[i].IsAttack) {
                yield return StartCoroutine(Multi_AttackPlayer_One(objs[i].gameObject, i, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[i], Player));
            }
        }

        TotalDamageSprite clone = Instantiate(m_TotalDamageSprite) as TotalDamageSprite;
        Vector3 pos = new Vector3(0, 300, 0);
        clone.Play(pos, m_TotalDamage, 100);

        
        if (!SingletonMonoBehaviour<StageManager>.Instance.IsDestruction()) {
            StartCoroutine(Helper.WaitAction(boardFadeInTime, () => {
                //フェードインの後は場のカードをBackにする
                for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++) {
                    if (SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i] != null) {
                        SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].obj.SetSortingLayer("Back");
                        SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].obj.SetOrder(SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count - i);
                    }
                }
                endEvent(false);
                LHDebug.Log("endEvent(false)");
            }));
        }
        else {
            endEvent(true);
            LHDebug.Log("endEvent(true)");
        }
    }

    IEnumerator Multi_AttackPlayer_One(GameObject rs, int cardIndex, CardData data, string Player)
    {
        // Resets the card's completion flag here as well, although MultAttack waits on the
        // coroutine itself.
        data.isAttackEnd = false;

        StandBySkillMaster.Type skillType = SingletonMonoBehaviour<StandBySkillManager>.Instance.GetStandbySkillParam(data.StandBySkillId, data.m_IsMomonga).type;
        bool isBuffSkill = skillType == StandBySkillMaster.Type.Buff || skillType == StandBySkillMaster.Type.DeBuff;

        // Runs the normal attack and any additive attacks before the boost card check.
        yield return StartCoroutine(Multi_Attack(data.CharaParam, cardIndex, 0, null, Player));

        // ブーストカードならスタンバイスキル
        if (data.IsSpecial && !isBuffSkill) {
            
            // For a boost card with a standby skill that is neither Buff nor DeBuff, the standby
            // skill runs only if it is Recovery or enemies remain. The realized sprites are
            // destroyed either way.
            if (skillType == StandBySkillMaster.Type.Recovery || !SingletonMonoBehaviour<StageManager>.Instance.IsDestruction()) {
                yield return StartCoroutine(EntryPoint_StandbySkill_Multi(cardIndex, skillType, rs,Player));
            }

            RealizationDestroy();
        }

        // The slot's boost ball parent is destroyed whether or not a standby skill ran.
        if (SingletonMonoBehaviour<InGameCardManager>.Instance.boostBallParent[cardIndex] != null) {
            
            // バフボールを順番に消す演出
            GameObject.Destroy(SingletonMonoBehaviour<InGameCardManager>.Instance.boostBallParent[cardIndex]);
        }

        data.isAttackEnd = true;
       
        m_AttackCount = m_AttackCount + 1;

    }

    /// <summary>
    /// マルチスタンバイスキル
    /// </summary>
    public IEnumerator EntryPoint_StandbySkill_Multi(int index, StandBySkillMaster.Type type, GameObject obj,string Player)
    {
	    	
		// Both the card and the player info come from the attacking user. m_PlayerId is 1-based,
		// so m_MultiBattleSeq[m_PlayerId - 1] is that player's sequence. Nothing happens for IDs
		// of 0 or below, or when IsSkillType rejects the type.
		CardData attacker = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo( SingletonMonoBehaviour<InGameManager>.Instance.AttackUser ).m_CardDatas[index];
		MultiPlay_PlayerInfo info = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo( SingletonMonoBehaviour<InGameManager>.Instance.AttackUser );

        int standbySkillId = attacker.StandBySkillId;
        if (standbySkillId <= 0) { yield break; }
        
        LHDebug.Log("standbySkillId " + standbySkillId);
        if (InGameManager.m_StandbySkillMan.IsSkillType(index, standbySkillId, type, attacker.m_IsMomonga )) {
            // The skill state is sent before any animation, so other players get it as the skill
            // starts.
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).SendSkillState_StandbyAdd(standbySkillId, attacker.m_IsMomonga);
                
            // Only these four types get the icon move, the raised boost ball, the start prefab and
            // a realized sprite; other types such as Buff go straight to the skill wait below.
            if(type == StandBySkillMaster.Type.Attack || type == StandBySkillMaster.Type.Recovery || type == StandBySkillMaster.Type.Support || type == StandBySkillMaster.Type.FieldCard) {
                SingletonMonoBehaviour<InGameManager>.Instance.m_MultiBattleSeq[info.m_PlayerId - 1].StandbySkillIconMove(true, index);
                // ブーストボール上に移動
                SingletonMonoBehaviour<InGameManager>.Instance.m_MultiBattleSeq[info.m_PlayerId - 1].BoostBallUp(index);
                Vector3 pos = m_AttackerPos[index].transform.position;
                float offset = 0f;
                // Even player IDs shift the right-hand slots 5, 4 and 3 left by 50, 20 and 10. Odd
                // IDs shift slots 0, 1 and 2 right by 50, 20 and 10. All other slots get 0. For
                // player 2, slot 5 at (x, y) ends at (x - 50, y + 50).
                if(info.m_PlayerId % 2 == 0) {
                    if (index == 5) {
                        offset = -50f;
                    }
                    else if (index == 4) {
                        offset = -20f;
                    }
                    else if (index == 3) {
                        offset = -10f;
                    }
                }
                else {
                    if (index == 0) {
                        offset = 50f;
                    }
                    else if (index == 1) {
                        offset = 20f;
                    }
                    else if (index == 2) {
                        offset = 10f;
                    }
                }
                
                // The start prefab sits at the unshifted icon position; only the realized sprite
                // gets the offset and the 50-unit lift.
                GameObject obj_ = Instantiate(m_Multi_UnitSkillStartPre) as GameObject;
                obj_.transform.localPosition = pos;
                pos += new Vector3(offset, 50f, 0f);

                rs_Attacker[index] = Instantiate(realizeSprite) as RealizeSprite;
                rs_Attacker[index].transform.localPosition = pos;
                rs_Attacker[index].transform.localScale  = new Vector3(1f, 1f, 1f);
                rs_Attacker[index].StopAnimator();
                rs_Attacker[index].SetData(attacker, moveTime, 0, index, pos);
                yield return StartCoroutine(SingletonMonoBehaviour<InGameManager>.Instance.m_MultiBattleSeq[info.m_PlayerId - 1].ShowStandbySkill(index, false, null));
			    yield return new WaitForSeconds(this.time_WaitOnAttack1);
            }

            // Only Attack-type skills count toward m_IsAttacsCount, matching how AttackPlayer
            // counted them into the maximum.
            if(type == StandBySkillMaster.Type.Attack) {
                m_IsAttacsCount++;
                LHDebug.LogWarning("Skill m_IsAttacsCount " + m_IsAttacsCount + " m_IsAttacsMax " + m_IsAttacsMax);
            }

            yield return StartCoroutine(InGameManager.m_StandbySkillMan.WaitForStandbySKill(index, standbySkillId, obj, type, attacker, string.Empty));

            // Buff skills add the icon animation and a fixed 1 s pause before the icon moves back.
            if (type == StandBySkillMaster.Type.Buff) {
                SingletonMonoBehaviour<InGameManager>.Instance.StandbySkillBufIconAnimation_Multi(attacker);
                yield return new WaitForSeconds(1f);
            }

            // バフ効果を反映しているボールを移動を戻す
            SingletonMonoBehaviour<InGameManager>.Instance.m_MultiBattleSeq[info.m_PlayerId - 1].StandbySkillIconMove(false, index);
        }
    }
    

    IEnumerator Multi_Attack(CharaMaster.Param param, int index, int id, System.Action endEvent, string Player)
    {
        // Same flow as Attack, but the additive-attack bits come from the attacking user's network
        // card data, and EnemyDead is left unchanged.
        if (!SingletonMonoBehaviour<InGameManager>.Instance.id_NormalAttackFirst.HasValue){
            SingletonMonoBehaviour<InGameManager>.Instance.id_NormalAttackFirst = param.id;
        }
        
        yield return StartCoroutine(AttackLogic(param, index, id, 0, endEvent));

        var bit = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[index].AddAttack;
        yield return StartCoroutine(Check_AdditiveAttack(bit, param, index, id, endEvent));

        yield return null;
    }
    public IEnumerator MultiActiveSkillRealization(CardData card)
    {
        // Always uses slot 5, so the offset is -50 for an even player ID and 0 for an odd one. All
        // slots are cleared first, the sprite is flagged as an active skill, and the coroutine
        // ends when its realize effect ends.
        for (int i = 0; i < this.rs_Attacker.Length; i++) {
            this.rs_Attacker[i] = null;
        }

        CardData attacker = card;
        int index = 5;

        MultiPlay_PlayerInfo info = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser);
        Vector3 pos = m_AttackerPos[index].transform.position;
        float offset = 0f;
        if (info.m_PlayerId % 2 == 0) {
            if (index == 5) {
                offset = -50f;
            }
            else if (index == 4) {
                offset = -20f;
            }
            else if (index == 3) {
                offset = -10f;
            }
        }
        else {
            if (index == 0) {
                offset = 50f;
            }
            else if (index == 1) {
                offset = 20f;
            }
            else if(index == 2) {
                offset = 10f;
            }
        }

        pos += new Vector3(offset, 50f, 0f);
        rs_Attacker[index] = Instantiate(realizeSprite) as RealizeSprite;
        rs_Attacker[index].transform.localPosition = pos;
        rs_Attacker[index].transform.localScale = new Vector3(1f, 1f, 1f);
        rs_Attacker[index].StopAnimator();
        rs_Attacker[index].IsActiveSkill = true;
        rs_Attacker[index].SetData(attacker, moveTime, 0, index, pos);
        yield return StartCoroutine(rs_Attacker[index].RealizeEffectEndWait());
    }

    public void RealizationDestroy()
    {
	    
            // Calls RearizeDestroy on every occupied slot and empties it, so later attacks start
            // from free slots.
            for(int i = 0 ; i < rs_Attacker.Length ; i++){
                LHDebug.LogWarning("##### RealizationDestroy " + rs_Attacker[i] + "   i  " + i);
                if (rs_Attacker[i] != null) {
                    LHDebug.LogWarning("##### RealizationDestroy!!!");
                    rs_Attacker[i].RearizeDestroy();
                    rs_Attacker[i] = null;
                    }
                }
    }

    /// <summary>
    /// オーラエフェクト再生
    /// </summary>
    public void PlayCharacterCardAuraEffect()
    {
        // Destroys the previous auras, then gives each aura-ready icon an aura, a start effect and
        // a loop effect at its position. count is the ready-icon count minus one. The start effect
        // uses index 0 below four icons and 1 from four, and the loop uses comboEffectLoop[count].
        // For four ready icons count is 3: start index 1, loop index 3, no lightning.
        AuraEffectListReset();

        var showUnits = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon.Where(x => x.GetCardData().IsAuraEffectReady == true);
        var count = showUnits.Count() - 1;

        foreach ( SkillIconObject icon in showUnits) {

            GameObject[] effectAura = SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.comboEffectAura);
            auraEffectList.Add(effectAura);
            SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(effectAura, icon.transform.position);

            int effId = count < 3 ? 0 : 1;
            GameObject[] effectAuraStart = null;

            effectAuraStart = SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.comboEffectStart[effId]);
            auraEffectList.Add(effectAuraStart);
            SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(effectAuraStart, icon.transform.position);


            GameObject[] effectAuraLoop = null;

            effectAuraLoop = SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.comboEffectLoop[count]);
            auraEffectList.Add(effectAuraLoop);
            SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(effectAuraLoop, icon.transform.position);
        }

        // Lightning appears only when count exceeds 3, i.e. five or six ready icons, as a single
        // effect at x 0 placed 100 units below the attack-phase icon row.
        if (3 < count) {
            int id = count < 5 ? 0 : 1;
            GameObject[] effectAuraLightning = null;

            effectAuraLightning = SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.comboEffectLightning[id]);
            auraEffectList.Add(effectAuraLightning);

            var y = InGameCardManager.y_SkillIcon_PhaseAttaack;

            Vector3 posEffect = new Vector3(0, y + new Vector3(0,-100,0).y, 0);
            SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(effectAuraLightning, posEffect);
        }
    }

    private void AuraEffectListReset()
    {
        // Destroys every object of every stored array, then clears the list so the next call
        // starts empty.
        if (auraEffectList.Count() > 0) {
            for (int i = 0; i < auraEffectList.Count(); ++i) {
                var objs = auraEffectList[i];
                foreach (var obj in objs) {
                    Destroy(obj.transform.gameObject);
                }
            }
            auraEffectList.Clear();
        }
    }

    public void AuraEffectInit()
    {
        // Does the same cleanup as AuraEffectListReset and also clears every icon's aura-ready
        // flag, so the next PlayCharacterCardAuraEffect shows nothing until flags are set again.
        if (auraEffectList.Count() > 0) {
            for (int i = 0; i < auraEffectList.Count(); ++i) {
                var objs = auraEffectList[i];
                foreach (var obj in objs) {
                    Destroy(obj.transform.gameObject);
                }
            }
            auraEffectList.Clear();
        }
        foreach (var icon in SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon) {
            icon.GetCardData().IsAuraEffectReady = false;
        }
    }


    /// <summary>
    /// バフボールの色設定
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Sprite GetSpriteBoostBall(StandBySkillMaster.Type type)
    {
        // Attack uses sprite 0, Recovery sprite 2, and every other type sprite 1.
        int id_sprite = 0;
        switch (type) {
            case StandBySkillMaster.Type.Attack:  id_sprite = 0; break;
            case StandBySkillMaster.Type.Recovery: id_sprite = 2; break;
            default:                              id_sprite = 1; break;
        }
        return sprite_boostBall[id_sprite];
    }

    /// <summary>
    /// バフボールの土台の色設定
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Sprite GetSpriteBoostBack(StandBySkillMaster.Type type)
    {
        // Same 0/1/2 mapping as GetSpriteBoostBall, applied to the card backs.
        int id_sprite = 0;
        switch (type) {
            case StandBySkillMaster.Type.Attack: id_sprite = 0; break;
            case StandBySkillMaster.Type.Recovery: id_sprite = 2; break;
            default: id_sprite = 1; break;
        }
        return sprite_backCard[id_sprite];

    }

    /// <summary>
    /// バフボールの色設定
    /// </summary>
    /// <param name="unit"></param>
    /// <param name="index"></param>
    public void SetBoostCardEffect(CardData unit, int index)
    {
        // Uses the same colour index as the sprite getters. The whole spawned array and the first
        // object's Animator are stored on InGameCardManager for the slot before the GET_BOOST
        // state plays, so the effect's first object needs an Animator.
        int id_ballColor = 0;
        switch (unit.StandBySkillParam.type) {
            case StandBySkillMaster.Type.Attack:   id_ballColor = 0; break;
            case StandBySkillMaster.Type.Recovery: id_ballColor = 2; break;
            default:                              id_ballColor = 1; break;
        }

        CompositeEffect eff = effectList.boostBall[id_ballColor];
        var objs = SingletonMonoBehaviour<EffectLoader>.Instance.Call(eff);
        var anim = objs[0].GetComponent<Animator>();

        SingletonMonoBehaviour<InGameCardManager>.Instance.boostBall[index] = objs;
        SingletonMonoBehaviour<InGameCardManager>.Instance.animator_BoostBall[index] = anim;
        SingletonMonoBehaviour<InGameCardManager>.Instance.PlayAnimator_BoostBall(InGameCardManager.StateAnimatorBoostBall.GET_BOOST, index);
    }

    /// <summary>
    /// スタンバイスキルのアニメーション
    /// </summary>
    public IEnumerator EntryPoint_StandbySkill_Single(int index, StandBySkillMaster.Type type, GameObject obj)
    {
        // Runs the skill only when the card has a standby ID above 0 and IsSkillType accepts the
        // given type; an Attack type adds to m_IsAttacsCount before the wait.
        LHDebug.Log("EntryPoint_StandbySkill_Single");
        CardData attacker = InGameManager.CardMan.SkillIcon[index].GetCardData();
        int standbySkillId = attacker.StandBySkillId;
        // スタンバイスキルが無い場合はブーストの効果がない所に来る
        if (standbySkillId > 0 && InGameManager.m_StandbySkillMan.IsSkillType(index, standbySkillId, type, attacker.m_IsMomonga)) {
            if (type == StandBySkillMaster.Type.Attack) {
                m_IsAttacsCount++;
                LHDebug.LogWarning("Skill m_IsAttacsCount " + m_IsAttacsCount + " m_IsAttacsMax " + m_IsAttacsMax);
            }

            yield return StartCoroutine(InGameManager.m_StandbySkillMan.WaitForStandbySKill(index, standbySkillId, obj, type, InGameManager.CardMan.SkillIcon[index].GetCardData(), string.Empty));
        }
    }

    /// <summary>
    /// 通常攻撃
    /// </summary>
    IEnumerator Attack(CharaMaster.Param param, int index, int id, System.Action endEvent)
    {
        // Records the first normal attack's character ID, and only while id_NormalAttackFirst is
        // unset. After the main AttackLogic, any pending additive attack runs and EnemyDead is
        // reset.
        CardData attacker = InGameManager.CardMan.SkillIcon[index].GetCardData();
        if (!SingletonMonoBehaviour<InGameManager>.Instance.id_NormalAttackFirst.HasValue){
            SingletonMonoBehaviour<InGameManager>.Instance.id_NormalAttackFirst = param.id;
        }

        yield return StartCoroutine(AttackLogic(param, index, id, 0, endEvent));

        var bit = attacker.AddAttack;

        yield return StartCoroutine(Check_AdditiveAttack(bit, param, index, id, endEvent));
       
		EnemyDead = false;

        yield return null;
    }
    private IEnumerator Check_AdditiveAttack(int bit, CharaMaster.Param param, int index, int id, System.Action endEvent) {
        
        // Card data comes from the attacking user in multiplayer and from SkillManager otherwise.
        // An additive attack hits with NormalAttackType.ALL and the mul_atk multiplier. It runs
        // twice when isEqual_LeaderFriend is true and once otherwise, then its flag is cleared so
        // it fires only once. The weak variant behaves the same but sets the card's isWeakAttack
        // for its duration. The plain additive attack takes priority when both flags are set.
        CardData attacker = null;
		if( InGameNetWorkManager.IsMulti() ) {
			attacker = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[index];
		}
		else {
			attacker = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas()[index];
		}

		BattleLogic.AttackOption attOption = new BattleLogic.AttackOption( attacker.additiveAttackData.mul_atk );
        if (attacker.additiveAttackData.isAdditiveAttack) {
            if (SingletonMonoBehaviour<LeaderSkillManager>.Instance.isEqual_LeaderFriend) {
                yield return StartCoroutine(AttackLogic(param, index, id, bit, endEvent, attackType : ActiveSkillState.NormalAttackType.ALL, attOption : attOption));
                yield return StartCoroutine(AttackLogic(param, index, id, bit, endEvent, attackType : ActiveSkillState.NormalAttackType.ALL, attOption : attOption));
            }
            else {
                yield return StartCoroutine(AttackLogic(param, index, id, bit, endEvent, attackType : ActiveSkillState.NormalAttackType.ALL, attOption : attOption));
            }
            attacker.additiveAttackData.isAdditiveAttack = false;
        }else if (attacker.additiveAttackData.isAdditiveWeakAttack) {
            attacker.isWeakAttack = true;
            if (SingletonMonoBehaviour<LeaderSkillManager>.Instance.isEqual_LeaderFriend) {
                yield return StartCoroutine(AttackLogic(param, index, id, bit, endEvent, attackType : ActiveSkillState.NormalAttackType.ALL, attOption: attOption));
                yield return StartCoroutine(AttackLogic(param, index, id, bit, endEvent, attackType : ActiveSkillState.NormalAttackType.ALL, attOption: attOption));
            } else {
                yield return StartCoroutine(AttackLogic(param, index, id, bit, endEvent, attackType : ActiveSkillState.NormalAttackType.ALL, attOption: attOption));
            }            
            attacker.additiveAttackData.isAdditiveWeakAttack = false;
            attacker.isWeakAttack = false;
        }
    }


    /// <summary>
    /// 通常攻撃（追加攻撃）軌跡演出
    /// </summary>
    /// <param name="info">通常攻撃の情報</param>
    /// <param name="elementEffect">属性エフェクト</param>
    /// <param name="from">ユニットのローカル座標</param>
    /// <param name="attacker">ユニットTransform</param>
    /// <returns></returns>
    IEnumerator AttackLocusEffect(BattleLogic.AttackInfo info, CompositeEffect elementEffect, Vector3 from, Transform attacker)
    {
        // ユニットとエネミーの座標から実行開始
        float t = 0f;
        // Moves the trajectory effect from the unit to info.pos_target over 0.2 s, easing X and Y
        // separately through InGameCardManager's curves, with Z fixed to the target's Z. The unit
        // shakes at the same time, and the effect is destroyed on arrival.
        float t_len = 0.2f;

        Vector3 to = info.pos_target;
        GameObject[] effect = SingletonMonoBehaviour<EffectLoader>.Instance.Call(elementEffect);

        // 軌跡の方向に合わせて回転する用
        float x = 0;
        float x_pre = 0;
        float y = 0;
        float y_pre = 0;
        // ユニットの揺れ
        StartCoroutine(ExtendTransform.ShakeY(attacker, 10f, 30f, 0.2f));
        
        while (t < t_len) {
            x_pre = x;
            y_pre = y;
            foreach (var e in effect)
            {
                e.transform.SetPosX(Mathf.Lerp(from.x, to.x, SingletonMonoBehaviour<InGameCardManager>.Instance.curve_AttackEffect_X.Evaluate(t / t_len)));
                e.transform.SetPosY(Mathf.Lerp(from.y, to.y, SingletonMonoBehaviour<InGameCardManager>.Instance.curve_AttackEffect_Y.Evaluate(t / t_len)));
                e.transform.SetPosZ(to.z);
            }
            x = effect[0].transform.position.x;
            y = effect[0].transform.position.y;
            t += Time.deltaTime;

            // 移動した量。単位はコンポーネントに依存する
            float dx = x - x_pre;
            float dy = y - y_pre;

            // atan2 で 移動方向の角度を出す( radian なので degree に変換 )、単純に90度加えるだけでは上手く行かないため-90度を行う
            float dir = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg - 90f;
            SingletonMonoBehaviour<EffectLoader>.Instance.SetRotationZ_Effect(effect, dir);
            yield return null;
        }

        // 目標位置まで行ったら削除
        SingletonMonoBehaviour<EffectLoader>.Instance.DestroyEffect(effect, 0f);
    }
    
    /// <summary>
    /// 通常攻撃の処理
    /// </summary>
    /// <param name="param">攻撃するキャラ</param>
    /// <param name="index_unit">ユニット番号</param>
    /// <param name="endEvent">End event.</param>
    IEnumerator AttackLogic(CharaMaster.Param param, int index_unit, int id, int bit, System.Action endEvent
                        , ActiveSkillState.NormalAttackType? attackType = null, BattleLogic.AttackOption attOption = null) 
    {
        // m_IsAttacsCount counts every call, each additive attack included. BattleLogic.Attack
        // returns one AttackInfo per target. The targets then go through four passes. First,
        // effects and SE one by one, with each trajectory awaited. Second, damage numbers, HP and
        // leader skill checks. Third, death animations. Fourth, survivors back to the Back layer.
        // A 0.3 s pause ends the call.
        bool isMulti = false;
		if (InGameNetWorkManager.IsMulti())
        {
			isMulti = true;
		}
        
        BattleLogic.AttackInfo[] infos = null;

        //カウントアップ
        m_IsAttacsCount++;

        infos = logic.Attack(index_unit, SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray(), false, param, attackType, attOption);
        
		foreach( var info in infos )
		{
			Vector3 ofs= new Vector3( 0 , 50, 0);
			// Multiplayer starts from the skill icon anchors and single-player from the realized
			// unit sprite; the start effect is raised 50 units above either.
			Vector3 defaultPos = isMulti ? m_AttackerPos[index_unit].transform.position : rs_Attacker[index_unit].transform.position;
			Transform defaultTrans = isMulti ? m_AttackerPos[index_unit].transform : rs_Attacker[index_unit].transform;
			SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.normalAttackStart), defaultPos + ofs);
			
			// 攻撃軌跡
			yield return StartCoroutine(AttackLocusEffect(info, effectList.att_magic_trajectory[(int)param.element], defaultPos, defaultTrans));

	        //ダメージを与えたエネミーのレイヤーを変える
	        info.target.obj.SetSortingLayer("Default");
	        StartCoroutine(Helper.PlayAnimation(info.target.obj.render.gameObject, animeList.damagePlayer));

	        //攻撃エフェクトを表示します
	        effectList.hitEffect.SetPosition(info.target.LocalTargetPos);
	        LHDebug.Log("param.effectId " + param.effectId);
	        // The shared hitEffect asset is positioned at the target's local target point and then
	        // spawned on the target's transform.
	        SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.hitEffect, info.target.obj.transform);

	        PlaySE_NormalAttack();
	        
	        // 通常攻撃回復スキル判定
	        ChangeAttackToHeal_NormalAttack(info);
			
		}

        
        foreach( var info in infos ) {
            //ダメージを与えます
            DamageSprite clone = Instantiate(damageSprite) as DamageSprite;
            LHDebug.Log("info.compatibility " + info.compatibility);

            if (isMulti) {
                LHDebug.Log("########### StandbySkillAttack m_AttackDamage" + SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[index_unit].m_AttackDamage.Length
                    + " index " + info.target.index + " damagenum " + SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[index_unit].m_AttackDamage[info.target.index]);
            }

            // エネミーの点滅
            StartCoroutine(info.target.obj.PlayFlash());
            clone.Play(info.target.TargetPos, info.damageC, 0, info.compatibility);
            // afterHp was already computed by BattleLogic.Attack; this applies it to the target
            // together with the damage number above.
            info.target.ReduceHp(info.afterHp);

            // Leader skill checks run per target and are awaited, so a leader effect finishes
            // before the next target's damage appears.
            yield return StartCoroutine(SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillProcess_CheckUnitAttack(info.target.isAlive, index_unit, info.compatibility, LeaderSkillManager.UnitAttackIndex.NormalAttack));
        }

        //ダメージリザルト
        foreach( var info in infos ) {
            if (!info.target.isAlive) {
                yield return StartCoroutine(info.target.obj.PlayDead(false));
            }
        }

        foreach (var info in infos) {
            if (info.target.isAlive) {
                info.target.obj.SetSortingLayer("Back");
            }
        }


        yield return new WaitForSeconds(TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL);
    }

    /// <summary>
    /// コインボックスの生成
    /// </summary>
    public GameObject InstantiateCoin() {
        // Reuses the item drop prefab and sets the money sprite on its first child.
        GameObject obj = Instantiate(prefab_itemDropObject) as GameObject;
        obj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SingletonMonoBehaviour<GameResultFrame>.Instance.GetSpriteItemDrop(ItemDropObject.Type.MONEY);
        return obj;
    }

    /// <summary>
    /// アイテムの生成
    /// </summary>
    public GameObject InstantiateItem(int itemType) {
        int listLast = SingletonMonoBehaviour<GameResultFrame>.Instance.list_dropItem.Count - 1;

        GameObject obj = null;

        // Type 1 spawns the coin box prefab unchanged, 2 the drop prefab with the monster sprite,
        // and 3 the Momonga drop prefab with its sprite; any other value returns null.
        switch (itemType) {
            case 2: //モンスターボックス
                obj = Instantiate(prefab_itemDropObject) as GameObject;
                obj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SingletonMonoBehaviour<GameResultFrame>.Instance.GetSpriteItemDrop(ItemDropObject.Type.MONSTER);
                break;

            case 1: //コインボックス
                obj = Instantiate(prefab_coinbox) as GameObject;
                break;
            case 3: //ももんがアイテム
                obj = Instantiate(prefab_itemDropMomonga) as GameObject;
                obj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SingletonMonoBehaviour<GameResultFrame>.Instance.GetSpriteItemDrop(ItemDropObject.Type.MOMONGA);
                break;
        }
        
        return obj;    
    }

    //ドロップアイテム取得処理
    public void EnemyDropCheck(int itemType) {

        // Type 0 means no drop. The newest entry of GameResultFrame.list_dropItem supplies
        // position and drop data, so that entry must be appended first. The object is also tracked
        // in obj_droppedItem for PlayItemCollection.
        if (itemType == 0) {
            return;
        }
        int listLast = SingletonMonoBehaviour<GameResultFrame>.Instance.list_dropItem.Count - 1;
        GameObject itemObj = InstantiateItem(itemType);
        SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem.Add(itemObj);
        itemObj.transform.position = SingletonMonoBehaviour<GameResultFrame>.Instance.list_dropItem[listLast].pos;
        itemObj.GetComponent<ItemDropObject>().dropItem = SingletonMonoBehaviour<GameResultFrame>.Instance.list_dropItem[listLast];

        SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, soundList.itemDrop);
    }

    //アクション終了待ち
    public IEnumerator IsActionEnd() {
        // Waits for each sprite in list order; a null list ends at once.
        if (cloneRealizes != null) {
            foreach (RealizeSprite realize in cloneRealizes) {
                while (realize.IsAction){
                    yield return null;
                }
            }
        }
	}

    /// <summary>
    /// 敵の攻撃を受ける
    /// </summary>
    public void AttackEnemy(System.Action<bool> endEvent)
    {
        // Hands over a snapshot of the current enemies, so enemies added during the phase are not
        // processed.
        StartCoroutine(AttackEnemy(SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray(), endEvent));
    }

    private float TIME_WAIT_ATTACK_AFTER_TURNCOUNTDOWNANIMATION {
        get {
            return InGameSettingsManager.GetInstance().time_wait_enemyAttack_AfterEnemyTurnCountDown;
        }
    }

    IEnumerator AttackEnemy(EnemyData[] enemies, System.Action<bool> endEvent)
    {

        // The enemy phase runs in this order. Counter-attacks come first, from enemies damaged in
        // a way they react to. Then a tutorial hook, regular skills from enemies whose turn has
        // come, poison damage, a second tutorial hook, item collection and automatic player
        // recovery. Last, turn counters are restored, and endEvent receives true when the player
        // has died.
        var enemyDatas = new List<EnemyData>();
        var enemyDatas_CounterAttack = new List<EnemyData>();

        // 反撃スキル発動処理
        //状態異常解除する前にだそうね
        for (var i = 0; i < enemies.Length; i++) {

            if (!enemies[i].isAlive) { continue; }
            
            // 指定した攻撃形態で攻撃されたか（反撃条件適合OKか）を判定する
            enemies[i].counterAttackInfo.Reset();
            
            // 物理で攻撃されたかをチェック
            if ( enemies[i].damagedInfo.isDamaged_Attack
              && enemies[i].e_data.counterAttackInfo.enable_Attack)
            {
                // The four checks run in sequence and each is skipped once isAttack is true; any
                // one kind of damage that the enemy's data enables is enough.
                enemies[i].counterAttackInfo.isAttack = true;
            }

            // 通常攻撃で攻撃されたかをチェック
            if (enemies[i].counterAttackInfo.isAttack == false
              && enemies[i].damagedInfo.isDamaged_NormalAttack
              && enemies[i].e_data.counterAttackInfo.enable_NormalAttack)
            {
                enemies[i].counterAttackInfo.isAttack = true;
            }

            // アクティブスキルで攻撃されたかをチェック
            if (enemies[i].counterAttackInfo.isAttack == false
              && enemies[i].damagedInfo.isDamaged_ActiveSkillAttack
              && enemies[i].e_data.counterAttackInfo.enable_ActiveSkillAttack)
            {
                enemies[i].counterAttackInfo.isAttack = true;
            }      

            // スタンバイスキルで攻撃されたかをチェック      
            if (enemies[i].counterAttackInfo.isAttack == false
              && enemies[i].damagedInfo.isDamaged_StandbySkillAttack
              && enemies[i].e_data.counterAttackInfo.enable_StandbySkillAttack)
            {
                enemies[i].counterAttackInfo.isAttack = true;
            }

            // 物理攻撃・通常攻撃・アクティブスキル・スタンバイスキル攻撃のいずれかで攻撃されている
            if (enemies[i].counterAttackInfo.isAttack) {
 
                var condition = enemies[i].e_data.counterAttackInfo;

                // 与えたダメージの属性と反撃属性が違う場合は反撃が発動できない

                // 反撃属性条件がニュートラル（すべての属性が反撃条件に適合する）場合は攻撃された属性のチェックを行わない
                if ( ! enemies[i].e_data.counterAttackInfo.IsNoCondition_Element() ) {
                    
                    //攻撃属性の判定
                    bool isElementOK = false;
                    foreach (EnemyData.DamagedInfo.DamagedData data in enemies[i].damagedInfo.list) {
                        if ( condition.GetConditionOK((int)data.element) ) {
                            isElementOK = true;
                            break;
                        }
                    }
                    
                    // 攻撃属性条件適合フラグがオンでなければ反撃できないのでフラグを消す
                    if ( !isElementOK ) {
                        enemies[i].counterAttackInfo.isAttack = false;
                    }
                }
            }
        }

        // 反撃可能な敵キャラリストを生成する
        for (var i = 0; i < enemies.Length; i++) {
            if ( enemies[i].counterAttackInfo.isAttack) {
                enemyDatas_CounterAttack.Add(enemies[i]);
            }
        }

        //反撃開始
        if (enemyDatas_CounterAttack.Count > 0) {

            // Counters run as ATTACK_NORMAL with hasSkillAction false. After each one the loop
            // pauses for the blink time plus 0.3 s, or stops at once if the player is dead.
            for(var i = 0; i < enemyDatas_CounterAttack.Count; i++) {
                yield return StartCoroutine(EntryPoint_EnemySkill(enemyDatas_CounterAttack[i], EnemySkillManager.SkillType.ATTACK_NORMAL, false));

                // 反撃で死んだらエネミーのスキル発動を省略してすぐ終わる
                if ( SingletonMonoBehaviour<DeckData>.Instance.isAlive )
                    yield return new WaitForSeconds(enemyBlinkTime + TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL);
                else
                    break;
            }
        }

        //ターンカウントが進んで攻撃するまでの効果を受ける
        if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
        {
            yield return StartCoroutine(SingletonMonoBehaviour<InGameTutorialManager>.Instance.BeforeEnemyCountDown());
        }

        for (var i = 0; i < enemies.Length; i++) {
            // CheckAttack decides whether the enemy acts this turn; only living enemies that pass
            // are queued.
            if ( enemies[i].CheckAttack() && enemies[i].isAlive ) { 
                enemyDatas.Add(enemies[i]);
            }
        }

        //状態異常管理で状態異常の効果を受ける
        if (enemyDatas.Count > 0) {
            
            // 一時停止ターンをなくす
            for ( int i=0; i<enemyDatas.Count; i++ ) {
		        // The turn counter of every queued enemy is set to 0 before the skills; the end of
		        // this method sets it again.
		        enemyDatas[i].SetTurn(0, true);
            }

            for (var i = 0; i < enemies.Length; i++) {
                
                if ( !enemies[i].isAlive ) { continue; }

                //敵の麻痺が解除された場合、ターンを戻す
                if ( enemies[i].statusAilement.IsAilement(EnemyStatusAilement.STATUS.PARALYZE)
                && enemies[i].curSkillID == 0 ) {
                    // Shows the paralysis icon for a paralysed enemy with no current skill.
                    enemies[i].StatusIconEffect(EnemySprite.BuffType.PARALYZE);
                }
            }

            // A configured pause after the turn count-down before the first enemy skill.
            yield return new WaitForSeconds(TIME_WAIT_ATTACK_AFTER_TURNCOUNTDOWNANIMATION);
        

		    for(var i = 0 ; i < enemyDatas.Count ; i++){

			    // Queued enemies act one after another, with the same pause or early stop as the
			    // counter loop.
			    yield return StartCoroutine( EntryPoint_EnemySkill(enemyDatas[i]) );

				if(SingletonMonoBehaviour<DeckData>.Instance.isAlive)
				    yield return new WaitForSeconds(enemyBlinkTime + TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL);
				else
				    break;
		    }
		}

        for (var i = 0; i < enemies.Length; i++) {
         
            if (!enemies[i].isAlive) { continue; }
     
            if (enemies[i].statusAilement.IsAilement(EnemyStatusAilement.STATUS.POISON)) {
                RealizeSprite rs = Instantiate(SingletonMonoBehaviour<EffectController>.Instance.realizeSprite) as RealizeSprite;
                // Poison damage is the floored ailment value, scaled by the standby poison rate
                // only when that rate is above 0. For example 123.7 with rate 1.5 gives 123, then
                // floor(184.5) = 184. Each poisoned enemy's damage is awaited before the next.
                var damage = Mathf.FloorToInt(enemies[i].statusAilement.Datas[EnemyStatusAilement.STATUS.POISON].ailementEffect());
				
				float rate = InGameManager.m_StandbySkillMan.GetStandbySkillPoisonRate();
				damage = rate > 0f ? Mathf.FloorToInt(damage * rate) : damage;
					
                enemies[i].StatusIconEffect(EnemySprite.BuffType.POISON);
                yield return StartCoroutine(rs.DamageEnemySelf(damage, enemies[i]));
            }
        }
        
        //ターンカウントが進んで攻撃するまでの効果を受ける
        if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
        {
            yield return StartCoroutine(SingletonMonoBehaviour<InGameTutorialManager>.Instance.AfterEnemyCountDown());
        }

        // 全てのユニットが攻撃してダメージを与えた後にアイテム回収演出を行う
        if (SingletonMonoBehaviour<InGameManager>.Instance.item_dropped) {
            yield return new WaitForSeconds(TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL);
            yield return StartCoroutine(PlayItemCollection());
        }


        // Automatic recovery only while the player has HP left: the leader skill recovery in
        // multiplayer, otherwise the in-game manager's automatic HP recovery.
        if (SingletonMonoBehaviour<DeckData>.Instance.curHp > 0) {
            if( InGameNetWorkManager.IsMulti() ) {
			    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LeaderSkillReovery();
            }
            else {
                SingletonMonoBehaviour<InGameManager>.Instance.PlayerHPRecoveryAuto();
            }
        }

        // When enemies acted, endEvent is delayed by boardFadeInTime while turn counters are
        // restored right away: 1 when the enemy is in charge motion or the debug enemy-skill check
        // is on, otherwise its Trun value. When no enemy acted, endEvent fires at once.
        if (enemyDatas.Count > 0) {
            StartCoroutine(Helper.WaitAction(boardFadeInTime, () => {
                //死んだらもう攻撃はこない
                endEvent(!SingletonMonoBehaviour<DeckData>.Instance.isAlive);
            }));
            
            for(var i = 0 ; i < enemyDatas.Count; i++){
				 // スキル発動時前ターンで止めているので０にする

				if( enemyDatas[i].obj.isMotionCharge ) {
	                enemyDatas[i].SetTurn(1, true);	
				}
				else if( SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckEnemySkill ) {
					enemyDatas[i].SetTurn(1, true);
				}
				else {
					enemyDatas[i].SetTurn(enemyDatas[i].Trun, true);
				}
					
            }
        } else {
            //ターンが進んでいないときはここに入る
            endEvent(!SingletonMonoBehaviour<DeckData>.Instance.isAlive);
        }
    }
    
    /// <summary>
    /// スキルの割り込み処理
    /// </summary>
    /// <param name="enemy_skill">スキルを発動するエネミー</param>
    IEnumerator EntryPoint_EnemySkill(EnemyData enemy_skill, EnemySkillManager.SkillType? skillCounter = null, bool hasSkillAction = true)
    {
        // SkillEnemy_First picks the skill and fills e_data, and BattleLogic then corrects the
        // player damage by the enemy's element. Nonzero damage first lets a supporting standby
        // skill react and, in multiplayer, marks the attack as received. The skill then runs
        // cnt_attack rounds, each a blink followed by five steps whose returned effect times are
        // awaited in turn, and ends with the leader skill hook.
        LHDebug.Log("EntryPoint_EnemySkill");

        EnemyData[] enemies = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray();

        bool isEndBlink = false;
        
        var e_data = SingletonMonoBehaviour<EnemySkillManager>.Instance.SkillEnemy_First(enemy_skill, skillCounter, hasSkillAction);
        
        // エネミースキルは属性によって与えるダメージ量が変わる
        e_data.damage_player = SingletonMonoBehaviour<BattleLogic>.Instance.DamageCorrection_ToPlayer((EnemyMaster.Element)enemy_skill.m_EnemyMasterDATA.m_Element, enemy_skill.m_EnemyMasterDATA, e_data, e_data.damage_player,enemy_skill);
        if (e_data.damage_player != 0) {
            if (InGameNetWorkManager.IsMulti()) {
                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.ReceivedAttack = true;
            }
				yield return StartCoroutine(InGameManager.m_StandbySkillMan.AttackSupportStandbySKill(enemy_skill.m_EnemyMasterDATA));
        }
        
        enemy_skill.obj.SetSortingLayer("Default");
        
        // スキル開始エフェクト発生
        PlaySE_EnemySkill(e_data.esParam.skill_id, SoundEffectController.SETiming.Start);
        SingletonMonoBehaviour<EffectLoader>.Instance.Call(GetMasterEffect_EnemySkill(e_data.esParam.skill_id, EffectTiming.Start), enemy_skill.obj.transform);
        
        SingletonMonoBehaviour<EffectController>.Instance.ShowStandbyReadyEffect(enemy_skill, enemy_skill.obj.transform.position);

        // スキル開始前の鳴動
        TweenData blinkData = new TweenData(gameObject, TweenType.EaseOutQuad, enemyBlinkTime, val =>
        {
            // enemyBlinkCurve turns tween progress into tint strength; the colour is written
            // straight into the shared material's _Color.
            var mul = enemyBlinkCurve.Evaluate(val);
            Color col = new Color(mul, 0f, mul * 0.7f, 0f);
            enemy_skill.obj.render.sharedMaterial.SetColor("_Color", col);
        });
        
        yield return new WaitForSeconds(0.05f);

        //SEは開始からの時間指定で再生するので事前に定義しておく
        System.Action cbPlaySE_Hit = () =>
        {
            // Shared by the player-hit and self-buff steps, so a skill that both hits the player
            // and buffs itself plays the hit SE twice per round.
            PlaySE_EnemySkill(e_data.esParam.skill_id, SoundEffectController.SETiming.Hit);
        };

        // プレイヤー着弾エフェクトを再生し開始から着弾までの時間を返す
        System.Func<float> cbHitPlayer = () =>
        {
            // Plays the hit SE and effect when the player takes nonzero damage or the skill's buff
            // target includes PLAYER, and returns the effect length so the round waits for it;
            // otherwise returns 0.
            float ret = 0f;

            bool doPlay = false;
            doPlay |= e_data.damage_player != 0;
            if (!doPlay) {
                doPlay |= (e_data.esParam.GetBuffTarget() & EnemySkillMaster.Param.BuffTargetFlag.PLAYER) != 0;
            }

            if (doPlay) {
                LHDebug.Log("エネミースキル着弾エフェクト・着弾SE再生");
                cbPlaySE_Hit();
                CompositeEffect eff = GetMasterEffect_EnemySkill(e_data.esParam.skill_id, EffectTiming.Hit);

                if ( eff != null ) {
                    var objs = SingletonMonoBehaviour<EffectLoader>.Instance.Call(eff);
                    ret = eff.effectTime;
                }
            }
            else {
                LHDebug.Log("エネミースキル着弾エフェクト・着弾SE再生スキップ");
            }
            return ret;
        };
        System.Func<float> cbPlayerDamage = () =>
        {
            float ret = 0;

            // Damage is applied even when it is 0; only nonzero damage plays the camera animation.
            // The step always returns 0, so no wait follows.
            DeckData.Instance.ReceiveDamage(e_data.damage_player, damageSpritePos2, 0, 0f, true);
            
            int afterHp = DeckData.Instance.afterHp;
            DeckData.Instance.UpdateHp(afterHp);

            if (e_data.damage_player != 0) {
                StartCoroutine(Helper.PlayAnimation(Camera.main.gameObject, animeList.damagePlayer));
            }
            return ret;
        };

        System.Func<float> cbHitEnemys = () =>
        {
            // Damages every other enemy with a nonzero entry in damage_enemys, skipping the
            // caster's own index. Dead enemies are skipped unless the skill revives. Damage goes
            // through a fresh RealizeSprite, and the return value is the hit effect's length.
            float retTime = 0f;
            if(e_data.damage_enemys!=null)
            for (int i = 0; i < e_data.damage_enemys.Length; ++i) {

                if (i == e_data.enemy_index) { continue; }
                
                if (e_data.isRevive) {
                    //カースなどの死亡したエネミーを復活させるスキルはここに来る
                }
                else if( ! enemies[i].isAlive) {
                    continue;
                }

                if (e_data.damage_enemys[i] != 0) {
                    RealizeSprite rs = Instantiate(SingletonMonoBehaviour<EffectController>.Instance.realizeSprite) as RealizeSprite;

                    StartCoroutine(rs.DamageEnemySelf(e_data.damage_enemys[i], enemies[i]));
                
                    CompositeEffect eff = GetMasterEffect_EnemySkill(e_data.esParam.skill_id, EffectTiming.Hit);
                    var objs = SingletonMonoBehaviour<EffectLoader>.Instance.Call(eff);
                    if (eff != null) {
                        var objs2 = SingletonMonoBehaviour<EffectLoader>.Instance.Call(eff);
                        retTime = eff.effectTime;
                    }
                }
            }
            return retTime;
        };

        System.Func<float> cbHitSelf = () =>
        {
            // Only nonzero self damage plays the effect at the caster and deals damage through a
            // new RealizeSprite; the effect length is returned for the wait.
            float retTime = 0f;
            if (e_data.damage_self != 0) {
                CompositeEffect eff = GetMasterEffect_EnemySkill(e_data.esParam.skill_id, EffectTiming.Hit);
                if (eff != null) {
                    var objs = SingletonMonoBehaviour<EffectLoader>.Instance.Call(eff);
                    retTime = eff.effectTime;
                    SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(objs, enemy_skill.transform.position);
                }

                RealizeSprite rs = Instantiate(SingletonMonoBehaviour<EffectController>.Instance.realizeSprite) as RealizeSprite;
                StartCoroutine(rs.DamageEnemySelf(e_data.damage_self, enemy_skill));
            }
            return retTime;
        };

        System.Func<float> cbSelfBuffEffect = () =>
        {
            // When the buff target includes SELF, the hit SE plays and the effect spawns at each
            // position from GetEffectPosition, or once at the origin when that returns null. This
            // step always returns 0.
            float ret = 0;

            bool doPlay = (e_data.esParam.GetBuffTarget() & EnemySkillMaster.Param.BuffTargetFlag.SELF) != 0;

            if (doPlay) {
                cbPlaySE_Hit();
                CompositeEffect eff = GetMasterEffect_EnemySkill(e_data.esParam.skill_id, EffectTiming.Hit);

                if ( eff != null ) {
                    var posList = EnemySkillManager.GetEffectPosition(e_data.esParam.types_action, enemy_skill);
                    if ( posList == null ) {
                        var objs = SingletonMonoBehaviour<EffectLoader>.Instance.Call(eff);
                        SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(objs, Vector3.zero);
                    }
                    else {
                        foreach (Vector3 pos in posList) {
                            var objs = SingletonMonoBehaviour<EffectLoader>.Instance.Call(eff);
                            SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(objs, pos);
                        }
                    }
                }
            }

            return ret;
        };
        

        System.Action cbBlink = () =>
        {
            // The completion callback returns the enemy to the Back layer and releases the round's
            // wait on isEndBlink.
            blinkData.Play(d =>
            {
                enemy_skill.obj.SetSortingLayer("Back");
                isEndBlink = true;
            });
        };
        


        // A count of 0 or below is logged and treated as a single round, so the skill still plays
        // once.
        if (e_data.cnt_attack <= 0) {
            Debug.LogError("不正な cnt_attack :  cnt_attack=" + e_data.cnt_attack);
            e_data.cnt_attack = 1;
        }
        
        for (int i = 0; i < e_data.cnt_attack; i++) {
            isEndBlink = false;
            float time_effect = 0f;

            // 敵はフラッシュをここで再生する（発動前の予告的配色）
            cbBlink();
            // Each round starts with a full blink before any effect.
            while (isEndBlink == false) { yield return null; } // フラッシュ完了待ち

            //エフェクト再生
            // プレイヤー
            time_effect = cbHitPlayer();
            yield return new WaitForSeconds(time_effect);
            
            // プレイヤーダメージ
            time_effect = cbPlayerDamage();
            yield return new WaitForSeconds(time_effect);
            
            // 敵
            time_effect = cbHitEnemys();
            yield return new WaitForSeconds(time_effect);
            
            // 敵自身
            time_effect = cbHitSelf();
            yield return new WaitForSeconds(time_effect);
            
            // 敵自身にバフ
            time_effect = cbSelfBuffEffect();
            yield return new WaitForSeconds(time_effect);
            // A fixed 0.5 s gap ends each round.
            yield return new WaitForSeconds(0.5f);
        }


        // In multiplayer the leader hook receives the local user's first card; in single-player it
        // receives null.
        CardData data = null;
        if (InGameNetWorkManager.IsMulti()) {
            data = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[0];
        }
        yield return StartCoroutine(SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillProcess_OnEnemyAttack(e_data, data));
    }
    


    public void RefreshCard(System.Action endEvent)
    {
        // The message window has no buttons and is closed from the delayed action after
        // refreshBoardTime; endEvent may be null.
        SingletonMonoBehaviour<WindowManager>.Instance.Open("てづまりです\n場札をリフレッシュします",
                                                            WindowManager.BUTTOMODE.BUTTONMODE_NONE);
        
        StartCoroutine(Helper.WaitAction(refreshBoardTime, () => {
            SingletonMonoBehaviour<WindowManager>.Instance.Close();
            if (endEvent != null) { endEvent(); }
        }));
    }

	/// <summary>
	/// アクティブスキル発動アニメーション
	/// </summary>
    public void ActiveSkill(CardData card, System.Action endEvent)
    {
        // Only the multiplayer skill state is sent here; endEvent fires at once without any
        // animation.
        if ( InGameNetWorkManager.IsMulti() ) {
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).SendSkillState_ActiveAdd(card.SkillParam.id, card.m_IsMomonga);
        }

        endEvent();
    }

    /// <summary>
    /// アクティブスキルの攻撃エフェクト軌跡
    /// </summary>
    /// <param name="info">通常攻撃の情報</param>
    /// <param name="elementEffect">属性エフェクト</param>
    /// <returns></returns>
    IEnumerator ActiveAttackEffect(BattleLogic.AttackInfo info, CompositeEffect elementEffect)
    {

        // Flies the ballistic effect from (0, -200, 0) to the target through the anchor point from
        // CalcAnchorPoint, over TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL (0.3 s), with the first
        // particle system's lifetime set to that length. timeRatio splits the time into 0.24 s
        // toward the anchor and about 0.06 s from the anchor on; both legs sample the curves at
        // elapsed time over the full 0.3 s.
        Vector3 from = new Vector3(0, -200, 0);
        Vector3 to = info.pos_target;

        Vector3 anchorPoint = CalcAnchorPoint(from, to, 0.1f, 0.9f);
        LHDebug.Log("始点座標" + from);
        LHDebug.Log("終点座標" + to);
        LHDebug.Log("アンカーポイント" + anchorPoint);

        float timeRatio = 0.8f;
        float timeTillAnchor = 0f;
        float timeTillEnd = 0f;

        //エフェクトの時間取得しても帰ってこない
        float time = TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL;
        float tillMiddle = time * timeRatio;
        float tillEndTime = time - tillMiddle;
        GameObject[] effect = SingletonMonoBehaviour<EffectLoader>.Instance.Call(elementEffect);
        ParticleSystem[] particle = elementEffect.GetParticles(effect[0]);
        particle[0].startLifetime = time;
        while ( timeTillAnchor + timeTillEnd < time ) {
            if (timeTillAnchor <= tillMiddle) {
                 foreach (var e in effect) {
                    e.transform.SetPosX(Mathf.Lerp(from.x, anchorPoint.x, SingletonMonoBehaviour<InGameCardManager>.Instance.activeSkillCurveX.Evaluate(timeTillAnchor / time)));
                    e.transform.SetPosY(Mathf.Lerp(from.y, anchorPoint.y, SingletonMonoBehaviour<InGameCardManager>.Instance.activeSkillCurveY.Evaluate(timeTillAnchor / time)));
                    e.transform.SetPosZ(to.z);
                }
            }else if(timeTillEnd <= tillEndTime) {
                foreach (var e in effect) {
                    e.transform.SetPosX(Mathf.Lerp(anchorPoint.x, to.x, SingletonMonoBehaviour<InGameCardManager>.Instance.activeSkillCurveX.Evaluate((timeTillAnchor + timeTillEnd) / time)));
                    e.transform.SetPosY(Mathf.Lerp(anchorPoint.y, to.y, SingletonMonoBehaviour<InGameCardManager>.Instance.activeSkillCurveY.Evaluate((timeTillAnchor + timeTillEnd) / time)));
                    e.transform.SetPosZ(to.z);
                }
            }
            timeTillAnchor += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// ベジェ曲線の計算
    /// </summary>
    /// <param name="s">始点座標</param>
    /// <param name="e">終点座標</param>
    /// <param name="quantile">（0～1）楕円の量 0だと直線に近づき1だとまんまる 多くなると反対側に向かう</param>
    /// <param name="ratio">（0～1）中間点から始点までの割合</param>
    /// <returns></returns>
    private Vector3 CalcAnchorPoint(Vector3 s, Vector3 e, float quantile = 1, float ratio = 0.5f)
    {
        // Takes the vector p from start to end, the point m at ratio along it, and an axis from
        // the cross product of the two normalised endpoints. p is turned 90° about that axis,
        // scaled by quantile and added to m. With s (0, -200, 0), e (200, 100, 0), quantile 0.1
        // and ratio 0.9: p is (200, 300, 0), m is (180, 70, 0), the axis points along -Z, the
        // turned p is (300, -200, 0), and the result is (210, 50, 0).
        Vector3 p = e - s;
        Vector3 m = s + (p * ratio);

        LHDebug.Log("中間点" + m);
        Vector3 v = Vector3.Cross(e.normalized, s.normalized);
        int angle = 90;
        Quaternion q = Quaternion.AngleAxis(angle, v); //始点座標から何度回転するか
        return ((q * p) * quantile) + m;
    }

    /// <summary>
    /// アクティブスキルの攻撃処理(全体攻撃・敵単体攻撃)
    /// </summary>
    /// <param name="card">アクティブスキルを使ったキャラカードデータ</param>
    /// <param name="endEvent">アクティブスキル終了後のイベント処理</param>
    /// <returns></returns>
    public IEnumerator ActiveSkillAttack(CardData card, System.Action<bool> endEvent)
    {
        // Per target: ballistic SE and effect, target highlight, hit effect and wait, damage
        // number and HP change, and the attack-to-heal check. Leader skill checks and status
        // effects follow for all targets, then deaths, items and the sorting reset. endEvent(true)
        // comes after an extra 0.7 s when the stage is destroyed.
        var infos = logic.SkillAttack(card);
        int cnt_loop = 0;
        foreach (var info in infos) {


            // ボールステック発生
            bool doPlayBallstic = false;
            // An all-target attack plays its ballistic effect only on the first target; a
            // single-target attack plays it on every target.
            if (info.isAllAttack) {
                // 全体攻撃は最初の一回だけ
                if (cnt_loop == 0) {
                    doPlayBallstic = true;
                }
            } else {
                doPlayBallstic = true;
            }

            if (doPlayBallstic) { 
                PlaySE_ActiveSkill(card.SkillID.GetHashCode(), SoundEffectController.SETiming.Ballstic, card.m_IsMomonga);

                var effect_ballstic = GetMasterEffect_ActiveSkill(card.SkillID.GetHashCode(), EffectTiming.Ballstic, card);
                if (effect_ballstic != null) {
                    yield return StartCoroutine(ActiveAttackEffect(info, effect_ballstic));
                }
            }


            info.target.obj.SetSortingLayer("Default");
            StartCoroutine(Helper.PlayAnimation(info.target.obj.render.gameObject, animeList.damagePlayer));


            // 着弾エフェクト表示
            bool doPlayHit = false;
            if (info.isAllAttack) {
                // 全体攻撃は最初の一回だけ
                if (cnt_loop == 0) {
                    doPlayHit = true;
                }
            } else {
                doPlayHit = true;
            }
            if (doPlayHit) {
                CompositeEffect effect_hit = GetMasterEffect_ActiveSkill(card.SkillID.GetHashCode(), EffectTiming.Hit, card);
                PlaySE_ActiveSkill(card.SkillID.GetHashCode(), SoundEffectController.SETiming.Hit, card.m_IsMomonga);
                SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(SingletonMonoBehaviour<EffectLoader>.Instance.Call(effect_hit), info.pos_effect_hit);

                // Waits for the hit effect's length, or not at all when there is no hit effect.
                yield return new WaitForSeconds(effect_hit == null ? 0.0f : effect_hit.effectTime);

            }
            // スキルダメージのカットインを表示
            DamageSprite clone = Instantiate(damageSprite) as DamageSprite;
            clone.Play(info.target.TargetPos, info.damageC, 0, info.compatibility);
            info.target.ReduceHp(info.afterHp);


            // スキルアイコン攻撃回復スキル発動判定
            ChangeAttackToHeal_ActiveSkill(info, card.SkillID.GetHashCode());
            cnt_loop++;
        }

        // The resume point is saved once all damage is applied and before leader skills and status
        // effects run.
        ResumeDataManager.Save(ResumeDataManager.SavePoint.ACTIVESKILL_END);    // アクティブスキルアニメ終了した
        // アクティブスキルだとリーダースキルが連続で動作するので
        foreach (var info in infos) { 
            yield return StartCoroutine(SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillProcess_CheckUnitAttack(info.target.isAlive, card.index_chara, info.compatibility, LeaderSkillManager.UnitAttackIndex.ActiveSkillAttack));

	        //状態異常処理
	        Vector3 pos = new Vector3( info.target.TargetPos.x , healPos.y , info.target.TargetPos.z );
	        // Player-side status effects appear at the target's X and Z but at healPos's height.
	        SingletonMonoBehaviour<SkillManager>.Instance.AddEffectToPlayer(info, card.SkillParam, pos);
	        SingletonMonoBehaviour<SkillManager>.Instance.AddEffectToEnemy(info, card.SkillParam);
        }

        //状態異常の処理が終わるまで待つ
        foreach (var info in infos) {
            // Dead targets play their death animation, and survivors get a 0.3 s pause each.
            if (!info.target.isAlive) {
                yield return StartCoroutine(info.target.obj.PlayDead(false));
            } else {
                yield return new WaitForSeconds(TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL);
            }
        }
        
        // 全てのユニットが攻撃してダメージを与えた後にアイテム回収演出を行う
        if (SingletonMonoBehaviour<InGameManager>.Instance.item_dropped) {
            // Item collection waits 0.6 s after the last target.
            yield return new WaitForSeconds(0.6f);
            yield return StartCoroutine(PlayItemCollection());
        }

        foreach( var info in infos )
        {
            if( info.target.isAlive )
                info.target.obj.SetSortingLayer("Back");
        }

        if (!SingletonMonoBehaviour<StageManager>.Instance.IsDestruction()) {
            endEvent(false);
        } else {
            // リザルト前のアイテム回収
            yield return new WaitForSeconds(0.7f);

            //ダメージリザルトで敵が倒れた場合の処理
            endEvent(true);
        }
    }
    
    /// <summary>
    /// アクティブスキルの回復処理
    /// </summary>
    /// <param name="card">アクティブスキルを使ったキャラカードデータ</param>
    /// <param name="endEvent">アクティブスキル終了後のイベント処理</param>
    /// <returns></returns>
    public void ActiveSkillRecovery(CardData card, System.Action endEvent)
    {
        StartCoroutine(_ActiveSkillRecovery(card, endEvent));
    }

    IEnumerator _ActiveSkillRecovery(CardData card, System.Action endEvent)
    {
		// The skill trace's branch chooses the formula. The normal group floors source × value.
		// The element and tribe groups do the same and then, when at least one current unit
		// matches, multiply by subValue2 × (matches - 1) + 1. For example source 1000 and value
		// 1.5 give 1500; with three element matches and subValue2 0.2 the factor is 1.4, giving
		// 2100. Unknown branches log an error and leave 0.
		ActiveSkillTrace.Branch2_Recovery brach2 = SingletonMonoBehaviour<SkillManager>.Instance.skillTrace.branch2_recovery;
		int num_unit = 0;
		int value_recovery = 0;
		
        switch (brach2) {
			case ActiveSkillTrace.Branch2_Recovery.Group112_Normal: 

                Debug.LogError("回復係数 " + card.SkillParam.value);
                string str = string.Empty;
                str = str + "ActiveSkillSource : " + card.GetActiveSkillSource();
                str += "\n"; 
                str = str +  "value : " + card.SkillParam.value; 
                str += "\n";
                Debug.LogError(str);
                value_recovery = Mathf.FloorToInt(card.GetActiveSkillSource() * card.SkillParam.value);
                break;

			case ActiveSkillTrace.Branch2_Recovery.Group246_DynamicRecovery_UnitElement:
				value_recovery = Mathf.FloorToInt(card.GetActiveSkillSource() * card.SkillParam.value);
				SkillMaster.Element sElement = card.SkillParam.element;
				foreach( var unit in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas() ) {
					CharaMaster.Element cElement = unit.GetCharacterElement();
                    if ((int)cElement == (int)sElement) {
                        num_unit++;
                    }
				}
				if( num_unit > 0 ) {
					value_recovery = Mathf.FloorToInt(value_recovery	 * (card.SkillParam.subValue2 * (num_unit-1) + 1.0f) );
				}
                Debug.LogError("after value_recovery = " + value_recovery);

                break;
			
			case ActiveSkillTrace.Branch2_Recovery.Group248_DynamicRecovery_UnitTribe:
				value_recovery = Mathf.FloorToInt(card.GetActiveSkillSource() * card.SkillParam.value);
				SkillMaster.Tribe sTribe = card.SkillParam.tribe;

				foreach( var unit in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas() ) {
					CharaMaster.Tribe cTribe = unit.GetCharacterTribe();
                    if ((int)cTribe == (int)sTribe) {
                        num_unit++;
                    }
				}

				if( num_unit > 0 ) {
					value_recovery = Mathf.FloorToInt(value_recovery * (card.SkillParam.subValue2 * (num_unit-1) + 1.0f));
				}
				break;
			case ActiveSkillTrace.Branch2_Recovery.Other:
				Debug.LogError("存在しない回復スキル groupID = " + card.SkillParam.groupID);
				break;
			default:
				Debug.LogError("不正なbranch2_recovery : branch2_recovery=" + brach2.ToString());			
				break;
        }
		
		// はげます
		value_recovery =  Mathf.FloorToInt( value_recovery * BattleLogic.GetNumberBonusCorrectionRate(SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount()) );

        // リーダースキルによる回復強化
		value_recovery = LeaderSkillManager.RecoveryToPlayer(value_recovery, card);
		
		// 味方カードで判定したコンボ値を反映
		if( InGameNetWorkManager.IsMulti() ) {
			// In multiplayer everything computed above is replaced by the value carried on the
			// card.
			value_recovery = card.m_ActiveSkillRecovery;
		}

        // The recovery is applied and HP updated before the effect plays, so the number appears at
        // healPos at once.
        SingletonMonoBehaviour<DeckData>.Instance.ReceiveRecovery(value_recovery, healPos, 0);
        SingletonMonoBehaviour<DeckData>.Instance.UpdateHp(SingletonMonoBehaviour<DeckData>.Instance.afterHp);


        int id_skill = card.SkillID.GetHashCode();
        
        PlaySE_ActiveSkill(id_skill, SoundEffectController.SETiming.Recovery, card.m_IsMomonga);
        // endEvent is handed to EffectLoader.Call together with the recovery effect on the HP bar.
        SingletonMonoBehaviour<EffectLoader>.Instance.Call(GetMasterEffect_ActiveSkill(id_skill, EffectTiming.Recovery, card), SingletonMonoBehaviour<InGameManager>.Instance.HpBarObj.transform, endEvent);
        yield return null;

        // The resume point is saved one frame after the effect starts.
        ResumeDataManager.Save(ResumeDataManager.SavePoint.ACTIVESKILL_END);    // アクティブスキルアニメ終了した
    }



    /// <summary>
    /// アクティブスキルの特殊処理
    /// </summary>
    /// <param name="card">アクティブスキルを使ったキャラカードデータ</param>
    /// <param name="endEvent">アクティブスキル終了後のイベント処理</param>
    /// <returns></returns>
    public void ActiveSkillExtra(CardData card, System.Action endEvent)
    {
        StartCoroutine(_ActiveSkillExtra(card, endEvent));
    }

    IEnumerator _ActiveSkillExtra(CardData card, System.Action endEvent)
    {

        // Plays only the hit SE, waits 0.3 s and finishes; no effect or state change happens here.
        int id_skill = card.SkillID.GetHashCode();
        PlaySE_ActiveSkill(id_skill, SoundEffectController.SETiming.Hit, card.m_IsMomonga);

        yield return new WaitForSeconds(TIME_WAIT_AFTER_PLAY_SE_HIT_ACTIVE_SKILL);
        endEvent();
    }



    /// <summary>
    /// 回復処理 （通常攻撃回復用）
    /// </summary>
    /// <param name="healPower"></param>
    /// <param name="data"></param>
    /// <param name="skillWait"></param>
    /// <param name="damageWait"></param>
    public IEnumerator NormalAttackOptionalRecovery(int healPower, CardData data, float skillWait = 0.1f, float damageWait = 0.1f)
    {
        // スキル発動
        SingletonMonoBehaviour<EffectLoader>.Instance.Call(GetEffect_OptionalRecovery(data), SingletonMonoBehaviour<InGameManager>.Instance.HpBarObj.transform);
        // The effect and SE start together. The HP change lands damageWait later, and the
        // coroutine ends skillWait after that (0.1 s each by default).
        PlaySE_OptionalRecovery(data.m_IsMomonga);


        yield return new WaitForSeconds(damageWait);
        
		DeckData.Instance.ReceiveRecovery(healPower, healPos, 0);
        DeckData.Instance.UpdateHp(DeckData.Instance.afterHp);

        yield return new WaitForSeconds(skillWait);
    }

   

    /// <summary>
    /// 回復処理 （アクティブスキル回復用）
    /// </summary>
    /// <param name="healPower">回復量</param>
    /// <param name="id_skill">アクティブスキルID</param>
    /// <param name="pos">座標</param>
    /// <param name="skillWait">スキル演出待ち</param>
    /// <param name="damageWait">体力この字待ち</param>
    public IEnumerator ActiveSkillOptionalRecovery(int healPower, int id_skill, Vector3 pos,　CardData data ,float skillWait = 0.1f, float damageWait = 0.1f)
    {
        // スキル発動
        SingletonMonoBehaviour<EffectLoader>.Instance.Call(GetEffect_OptionalRecovery(data), SingletonMonoBehaviour<InGameManager>.Instance.HpBarObj.transform);
        PlaySE_OptionalRecovery(data.m_IsMomonga);
        
        yield return new WaitForSeconds(damageWait);

        // At least 1 HP is restored, so a damage-based value that floors to 0 still produces a
        // recovery.
        healPower = Mathf.Max(1, healPower);
		DeckData.Instance.ReceiveRecovery(healPower, pos, 0);
        DeckData.Instance.UpdateHp(DeckData.Instance.afterHp);

        yield return new WaitForSeconds(skillWait);
    }

   
    /// <summary>
    /// 回復処理 （スタンバイスキル攻撃回復用）
    /// </summary>
    /// <param name="healPower"></param>
    /// <param name="id_skill"></param>
    /// <param name="data"></param>
    /// <param name="skillWait"></param>
    /// <param name="damageWait"></param>
	public IEnumerator StandbySkillOptionalRecovery(int healPower, int id_skill , CardData data ,float skillWait = 0.1f, float damageWait = 0.1f)
    {
        // スキル発動
		SingletonMonoBehaviour<EffectLoader>.Instance.Call(GetEffect_OptionalRecovery(data), SingletonMonoBehaviour<InGameManager>.Instance.HpBarObj.transform);
        // Uses the attack-to-heal effect and SE from PlayerStatusAilement's stored skill, not the
        // standby skill's own recovery effect; id_skill only identifies the caller.
        PlaySE_OptionalRecovery(data.m_IsMomonga);

        yield return new WaitForSeconds(damageWait);
		
		DeckData.Instance.ReceiveRecovery(healPower, healPos, 0);
        DeckData.Instance.UpdateHp(DeckData.Instance.afterHp);

        yield return new WaitForSeconds(skillWait);
    }



    /// <summary>
    /// スキルボタン
    /// </summary>
    public void StandbySkill(GameObject obj)
    {

    }



    /// <summary>
    /// スタンバイスキルの攻撃処理（スタンバイスキルアイコンから発動する攻撃）
    /// </summary>
    /// <param name="param">スタンバイスキル</param>
    /// <param name="index_unit">ユニット番号</param>
    public IEnumerator StandbySkillAttack(StandBySkillMaster.Param param, int index_unit, System.Action endEvent)
    {
        BattleLogic.AttackInfo[] infos = null;
		int elementHash = param.element.GetHashCode();
		elementHash = elementHash < 0 ? 0 : elementHash;

        bool isMulti = false;
	    if (InGameNetWorkManager.IsMulti()) {
			isMulti = true;
		}

        // 攻撃回数を計算
        // count 1の時、stanBySkillMaster.Rangeの「Chain_Second 」が設定される = 2回攻撃
        int count = 1;
        // stanBySkillMaster.Range.Chain_Second ～stanBySkillMaster.Range.Chain_Second_to_Forth
        int rangeCount = count + StandBySkillMaster.Range.Chain_Second_to_Forth.GetHashCode() - StandBySkillMaster.Range.Chain_Second.GetHashCode();
        // The span covers every Range value from Chain_Second through Chain_Second_to_Forth.
        // Chain_Second_to_Forth seeds the shared random state and draws the count with
        // UserRandom.Range(2, 5). Any other value in the span gives its integer value minus one,
        // so a range whose value is 4 runs three passes. Ranges outside the span keep one pass.
        var atkRange = Enumerable.Range(StandBySkillMaster.Range.Chain_Second.GetHashCode(), rangeCount);

        if ( atkRange.Contains(param.range.GetHashCode()) ) {
            if (param.range == StandBySkillMaster.Range.Chain_Second_to_Forth) {
                SingletonMonoBehaviour<InGameManager>.Instance.SetRandSeed();
                count = UserRandom.Range(2, 5);                
                LHDebug.LogWarning("###### StandbySkillAttack  Chain_Second_to_Forth " + count);
            } else {
                count = param.range.GetHashCode() - 1;
            }
        }

        // 攻撃回数分ループ
        for (int i = 0; i < count; i++) {
            // Each pass asks BattleLogic for new targets, so a chain picks its targets again after
            // every pass.
            int cnt_effect = 0;
            infos = logic.StandBySkillAttack(param, index_unit, SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray());

            LHDebug.Log("infos " + infos.Length);
            int j = 0;
            foreach (var info in infos) {

                // The realized sprite's local position is the origin in multiplayer and its world
                // position in single-player; the transform used for the shake is the same in both.
                Vector3 pos = isMulti ? this.rs_Attacker[index_unit].transform.localPosition : this.rs_Attacker[index_unit].transform.position;
                Transform Trans = isMulti ? this.rs_Attacker[index_unit].transform : this.rs_Attacker[index_unit].transform;

                yield return StartCoroutine(AttackLocusEffect(info, effectList.att_magic_trajectory[(int)param.element], pos, Trans));

                //ダメージを与えたエネミーのレイヤーを変える
                info.target.obj.SetSortingLayer("Default");
                StartCoroutine(Helper.PlayAnimation(info.target.obj.render.gameObject, animeList.damagePlayer));

                // 範囲全体攻撃の場合は最初の一回だけエフェクトを再生する
                if (info.isAllAttack) {
                    // On an all-target attack only the first target of each pass spawns the hit
                    // effect, since cnt_effect restarts at 0 every pass.
                    if( cnt_effect == 0 ) {
						CybeVex.CompositeEffect effect = GetMasterEffect_StandbySkill(param.id, EffectTiming.Hit, info.attacker);
						
						// 最初の一回のみ使用
						SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(SingletonMonoBehaviour<EffectLoader>.Instance.Call(effect), info.pos_effect_hit);
                        cnt_effect++;
                    }
                } else {
					CybeVex.CompositeEffect effect = GetMasterEffect_StandbySkill(param.id, EffectTiming.Hit, info.attacker);
					
					SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(SingletonMonoBehaviour<EffectLoader>.Instance.Call(effect), info.pos_effect_hit);	
                    cnt_effect++;
                }
                
                PlayMasterSE(param.seId_Hit);

                // The skill row's damageWait separates each impact from its damage number.
                yield return new WaitForSeconds(param.damageWait);

                // 通常攻撃回復スキル判定
                ChangeAttackToHeal_StandbySkill(info, param.id);

                if(isMulti) {
                    LHDebug.Log("########### StandbySkillAttack m_AttackDamage" + SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[index_unit].m_StandbySkillAttackDamage.Length
                       + " index "+ info.target.index + " damagenum " + SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[index_unit].m_AttackDamage[info.target.index]);
                }
                

                //ダメージを与えます
                DamageSprite clone = Instantiate(damageSprite) as DamageSprite;
                
                LHDebug.Log("info.compatibility " + info.compatibility);

                // エネミーの点滅
                StartCoroutine(info.target.obj.PlayFlash());
                clone.Play(info.target.TargetPos, info.damageC, 0, info.compatibility);
                info.target.ReduceHp(info.afterHp);
				
				if(isMulti) {
					// Only multiplayer accumulates into TotalDamage, which MultAttack displays at
					// the end.
					SingletonMonoBehaviour<EffectController>.Instance.TotalDamage += info.damageC.damage_last;
				}
				
                yield return StartCoroutine(SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillProcess_CheckUnitAttack(info.target.isAlive, index_unit, info.compatibility, LeaderSkillManager.UnitAttackIndex.StandbySkillAttack));

                //追加効果 回復、バフ
                this.InGameManager.m_StandbySkillMan.StandbySkillAttackAdditionalEffect(info.damage, param, info.attacker);

                // After the last target of a pass, chains of two or more pause 0.05 s before the
                // next pass.
                if (j == infos.Length - 1) {
                    if ( 1 < count) {
                        yield return new WaitForSeconds(0.05f);
                    }
                }
                j++;
            }
            // Dead targets play their death animation only while the stage is not destroyed. A
            // target left alive with 0 afterHp is finished on the last pass when
            // DeckData.LastAttackUnitId equals this unit, by clearing isAlive and playing the
            // death.
            foreach (var info in infos) {
                if (!info.target.isAlive) {
                    if (!SingletonMonoBehaviour<StageManager>.Instance.IsDestruction()) {
                        yield return StartCoroutine(info.target.obj.PlayDead(false));

                        //オーダーを戻す
                        info.target.obj.SetSortingLayer("Back");
                    }
                } else if (info.target.afterHp == 0 && (i == (count - 1))) {
                    if (SingletonMonoBehaviour<DeckData>.Instance.LastAttackUnitId == index_unit) {  // ひそやかな復讐スキルにより強制でHP1を残したとき
                        info.target.isAlive = false;
                        yield return StartCoroutine(info.target.obj.PlayDead(false));

                        //オーダーを戻す
                        info.target.obj.SetSortingLayer("Back");
                    }
                }
            }
        }

        // The skill row's skillWait runs once after all passes, before endEvent.
        yield return new WaitForSeconds(param.skillWait);
        endEvent();
    }



    /// <summary>
    ///  スタンバイスキルの回復処理（スタンバイスキルアイコンから発動する回復）
    /// </summary>
    /// <param name="param"></param>
    /// <param name="index_unit"></param>
    /// <param name="endEvent"></param>
    /// <param name="base_recovery">回復力計算方式に基づいて決められた回復量</param>
    /// <returns></returns>
    public IEnumerator StandbySkillRecovery(StandBySkillMaster.Param param, int index_unit, System.Action endEvent, int base_recovery)
    {
        // Base recovery is raised by the leader skill and then by the number-bonus rate for the
        // attacking unit count, floored. In multiplayer it is replaced by the card's
        // m_StandbySkillRecovery. For example base 400, leader unchanged and rate 1.25 give 500.
        // The effect and SE start first, HP changes after damageWait, and endEvent follows
        // skillWait.
        CardData cardData = null;
        if (InGameNetWorkManager.IsMulti()) {
            cardData = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[index_unit];
        }
        else {
            cardData = InGameManager.CardMan.SkillIcon[index_unit].GetCardData();
        }

        int recovery = base_recovery;		// ベース回復量
        LHDebug.LogWarning("###### StandbySkillRecovery1  value_recovery " + recovery + " param.value " + param.value);

		// リーダースキルによる回復強化
        recovery = LeaderSkillManager.RecoveryToPlayer(recovery, cardData);
        LHDebug.LogWarning("###### StandbySkillRecovery2  value_recovery " + recovery);
		
		// はげますによる回復強化
		recovery = Mathf.FloorToInt(BattleLogic.GetNumberBonusCorrectionRate(SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount()) * recovery);
		
		// 味方カードで判定したコンボ値を反映
		if( InGameNetWorkManager.IsMulti() ) {
            recovery = cardData.m_StandbySkillRecovery;
		}
		
        //ここのエフェクト
		CybeVex.CompositeEffect effectRecovery = GetMasterEffect_StandbySkill(param.id, EffectTiming.Recovery, cardData);
        SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectRecovery, SingletonMonoBehaviour<InGameManager>.Instance.HpBarObj.transform);
		
		PlaySE_StandbySkill(param.id, SoundEffectController.SETiming.Recovery, cardData.m_IsMomonga);
		
        yield return new WaitForSeconds(param.damageWait);

		
		DeckData.Instance.ReceiveRecovery(recovery, healPos, 0);
        DeckData.Instance.UpdateHp(DeckData.Instance.afterHp);

        yield return new WaitForSeconds(param.skillWait);
        endEvent();
    }


    /// <summary>
    /// 回復処理 （スタンバイスキル回復用）
    /// </summary>
    /// <param name="skillWait"></param>
    /// <param name="damageWait"></param>
    /// <param name="healPower"></param>
    /// <param name="id_skill"></param>
    /// <param name="data"></param>
    public IEnumerator StandbySkillOptionalRecovery(float skillWait, float damageWait, int healPower, int id_skill, CardData data)
    {
        // Unlike the other StandbySkillOptionalRecovery overload, this one plays the standby
        // skill's own recovery effect and SE from its master row.
        var effectRecovery = GetMasterEffect_StandbySkill(id_skill, EffectTiming.Recovery, data);
        SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectRecovery, SingletonMonoBehaviour<InGameManager>.Instance.HpBarObj.transform);
        PlaySE_StandbySkill(id_skill, SoundEffectController.SETiming.Recovery, data.m_IsMomonga);

        yield return new WaitForSeconds(damageWait);

		DeckData.Instance.ReceiveRecovery(healPower, healPos, 0);
        DeckData.Instance.UpdateHp(DeckData.Instance.afterHp);

        yield return new WaitForSeconds(skillWait);
    }


    /// <summary>
    /// スタンバイスキルのサポート効果処理
    /// </summary>
    /// <param name="param">スタンバイスキル</param>
    /// <param name="index_unit">ユニット番号</param>
    /// <returns></returns>
    public IEnumerator StandbySkillSupport(StandBySkillMaster.Param param, int index_unit, System.Action endEvent)
    {
        // Both branches spawn the skill's Start effect, chosen by the character's element, on the
        // slot's skill icon and play the hit SE. Multiplayer raises the player's boost ball;
        // single-player plays the StayAct boost ball state. endEvent waits for the row's
        // skillWait.
        if( InGameNetWorkManager.IsMulti() ) {
        	
        	CardData attacker = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo( SingletonMonoBehaviour<InGameManager>.Instance.AttackUser ).m_CardDatas[index_unit];
            SingletonMonoBehaviour<EffectLoader>.Instance.Call(GetMasterEffect_StandbySkill( param.id,
                                                                                            EffectTiming.Start,
                                                                                            attacker,
                                                                                            attacker.CharaParam.element),
                                                      SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index_unit].transform);
       
            PlayMasterSE(param.seId_Hit);
            SingletonMonoBehaviour<InGameManager>.Instance.m_MultiBattleSeq[SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo( SingletonMonoBehaviour<InGameManager>.Instance.AttackUser ).m_PlayerId - 1].BoostBallUp(index_unit);
        }
        else {
	        CardData attacker = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData( index_unit );
	        SingletonMonoBehaviour<EffectLoader>.Instance.Call(GetMasterEffect_StandbySkill( param.id,
	                                                                                        EffectTiming.Start,
	                                                                                        attacker,
	                                                                                        attacker.CharaParam.element),
	                                                  SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index_unit].transform);
	   
	        PlayMasterSE(param.seId_Hit);
	        SingletonMonoBehaviour<InGameCardManager>.Instance.PlayAnimator_BoostBall(InGameCardManager.StateAnimatorBoostBall.BoostCardAtk_StayAct, index_unit);
        }
        
        yield return new WaitForSeconds(param.skillWait);
        endEvent();
    }


    /// <summary>
    /// 通常攻撃スキル回復
    /// </summary>
    /// <param name="info"></param>
    private void ChangeAttackToHeal_NormalAttack(BattleLogic.AttackInfo info)
    {
        // Active only while the player has ATTACK_DAMAGE_CHANGE_HEALPOWER. It heals floor(damage ×
        // rate), so 250 damage at rate 0.3 gives 75. The recovery coroutine is started, not
        // awaited, so the attack continues meanwhile.
        if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.ATTACK_DAMAGE_CHANGE_HEALPOWER)) {
            float rate = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetAilementValue(PlayerStatusAilement.STATUS.ATTACK_DAMAGE_CHANGE_HEALPOWER);
            StartCoroutine(NormalAttackOptionalRecovery(Mathf.FloorToInt(info.damage * rate), info.attacker, 0.1f, 0.1f));
        }
    }

    /// <summary>
    /// アクティブスキル回復
    /// </summary>
    /// <param name="info"></param>
    /// <param name="id_skill"></param>
    private void ChangeAttackToHeal_ActiveSkill(BattleLogic.AttackInfo info, int id_skill)
    {
        // Same rule as the normal attack version, but through ActiveSkillOptionalRecovery at
        // healPos, which restores at least 1 HP.
        if ( SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.ATTACK_DAMAGE_CHANGE_HEALPOWER)) {         
            float rate = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetAilementValue(PlayerStatusAilement.STATUS.ATTACK_DAMAGE_CHANGE_HEALPOWER);
            StartCoroutine(ActiveSkillOptionalRecovery(Mathf.FloorToInt(info.damage * rate), id_skill, SingletonMonoBehaviour<EffectController>.Instance.healPos, info.attacker, 0.1f, 0.1f));
        }
    }

    /// <summary>
    /// スタンバイスキル回復
    /// </summary>
    /// <param name="info"></param>
    /// <param name="id_skill"></param>
    private void ChangeAttackToHeal_StandbySkill(BattleLogic.AttackInfo info, int id_skill)
    {
        // Same rule again, routed through the standby optional recovery that plays the stored
        // attack-to-heal effect.
        if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.ATTACK_DAMAGE_CHANGE_HEALPOWER)) {
            float rate = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetAilementValue(PlayerStatusAilement.STATUS.ATTACK_DAMAGE_CHANGE_HEALPOWER);
            
            StartCoroutine(StandbySkillOptionalRecovery(Mathf.FloorToInt(info.damage * rate), id_skill, info.attacker, 0.1f, 0.1f));
        }
    }

    /// <summary>
    /// プレイヤー被弾時のダメージを回復へ反転させる
    /// </summary>
    /// <param name="recovery"></param>
    public void ChangePlayerDamageToHeal(int recovery)
    {
        // Only while the player is alive and has PLAYER_DAMAGE_CHANGE_HEALPOWER. The absolute
        // value is restored, so a damage figure of -120 heals 120. The effect master ID 42 and
        // sound ID 14 are fixed here.
        if (SingletonMonoBehaviour<DeckData>.Instance.isAlive && SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.PLAYER_DAMAGE_CHANGE_HEALPOWER)) {
            SingletonMonoBehaviour<EffectLoader>.Instance.Call(GetMasterEffect_ActiveSkill_Recovery(42), SingletonMonoBehaviour<InGameManager>.Instance.HpBarObj.transform);
            PlaySE_OptionalRecovery(14);

            DeckData.Instance.ReceiveRecovery(Mathf.Abs(recovery), healPos, 0);
        }
    }


    /// <summary>
    /// 戦闘中以外に戦闘中の盤を表示します
    /// </summary>
    public void FadeInBoard(float fadeTime, System.Action endEvent = null, float value_black = 0.8f)
    {
        // Multiplying black by a scalar scales alpha too, so the board's alpha goes from 0 to
        // value_black; at the halfway value 0.5 with the default 0.8 it is 0.4.
        TweenData tweenData = new TweenData(gameObject, TweenType.EaseOutQuad, fadeTime, val => {
                blackBoard.color = Color.black * val * value_black;
        });
        tweenData.Play(d => {
            if (endEvent != null) { endEvent(); }
        });
    }

    /// <summary>
    /// 戦闘中以外に戦闘中の盤を非表示に変更します
    /// </summary>
    public void FadeOutBoard(float fadeTime, System.Action endEvent = null, float value_black = 0.8f)
    {
        TweenData tweenData = new TweenData(gameObject, TweenType.EaseOutQuad, fadeTime, val => {
                // Mirror of FadeInBoard: alpha runs from value_black down to 0.
                blackBoard.color = Color.black * (1.0f - val) * value_black;
        });
        tweenData.Play(d => {
            if (endEvent != null) { endEvent(); }
        });
    }

	// EffectLoaderを利用しないFadeBoard
    public void SetFadeBoard(float value_black = 0.8f) {
       // Sets the dim level at once, without a tween or callback.
       blackBoard.color = Color.black * value_black;
    }


    /// <summary>
    /// 出撃カードカットインの背景をフェードします
    /// </summary>
    public void FadeOutBoard_Cutin(float fadeTime, System.Action endEvent = null, float value_black = 0.8f)
    {
        // Same fade-out as FadeOutBoard but with EaseInQuad, so the board stays dark longer and
        // clears late.
        TweenData tweenData = new TweenData(gameObject, TweenType.EaseInQuad, fadeTime, val => {
                blackBoard.color = Color.black * (1.0f - val) * value_black;
        });
        tweenData.Play(d => {
            if (endEvent != null) { endEvent(); }
        });
    }



    /// <summary>
    /// 出撃カードのレベルによってエフェクトを発展させる
    /// </summary>
    /// <param name="level"></param>
    public GameObject[] PlayIconActionLevel(int level, Transform trans)
    {

        // Level 2 maps to index 0 and lower levels return null. Levels past the array log an error
        // and use the last entry: with three entries, level 7 becomes index 2.
        int levelID = level - 2;
        if (levelID >= effectList.ActLevel.Length) {
            LHDebug.LogError("EffectControllerのActLevelに登録されたエフェクトが少なすぎます");
            levelID = effectList.ActLevel.Length - 1;
        }
        if (levelID < 0) { return null; }
        return SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.ActLevel[levelID],trans);
    }
    



    /// <summary>
    /// 出撃ユニット表示
    /// </summary>
    /// <param name="index">実行IDを送信</param>
    /// <param name="endEvent">処理が終わり次第紐づける</param>
    public GameObject[] ShowAttackUnitPower(int index, int max, System.Action endEvent)
    {

        // Spawns the cut-in effect at the slot's icon with endEvent as its callback. The
        // InGameCutIN from the first spawned object gets layer index × 10 and the card's corrected
        // attack power, and its number sits 70 units above the icon.
        GameObject[] obj = SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.attackUnitEffects, endEvent);
        SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(obj, SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index].gameObject.transform.position);
        SingletonMonoBehaviour<InGameManager>.Instance.cutIn[index] = obj[0].GetComponent<InGameCutIN>();
        SingletonMonoBehaviour<InGameManager>.Instance.cutIn[index].SetLayer(index * 10);
		SingletonMonoBehaviour<InGameManager>.Instance.cutIn[index].SetBaseATK(InGameManager.CardMan.SkillIcon[index].GetCardData().GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER));



		SingletonMonoBehaviour<InGameManager>.Instance.cutIn[index].m_NumberObject.transform.position = InGameManager.CardMan.SkillIcon[index].gameObject.transform.position + new Vector3( 0 , POSITIONLOCAL_Y_NUMBERATTACK , 0);
		
        // Only the last spawned object is kept for the slot; ShowAttackUnitDelete and
        // ShowAttackUnitBackChange use it later.
        foreach (GameObject g in obj) {
            m_AttackUnit[index] = g;
        }
        m_AttackCount = m_AttackCount + 1;

        LHDebug.Log("ShowAttackUnit index " + index);
        return obj;
    }

    /// <summary>
    /// 出撃ユニット表示
    /// </summary>
    /// <param name="index">実行IDを送信</param>
    /// <param name="endEvent">処理が終わり次第紐づける</param>
    public float ShowStandbySkill(int index, CardData cardData, System.Action endEvent)
    {
        // A non-boost card, or a slot with no standby skill, calls endEvent at once and returns 0.
        if (!InGameManager.CardMan.SkillIcon[index].GetCardData().IsSpecial) {
            endEvent();
            return 0;
        }

        if (InGameManager.m_StandbySkillMan.Master == null || !InGameManager.m_StandbySkillMan.IsSkill(index)) {
            endEvent();
            return 0;
        }

        int count = 0;
        int valid = 0;	// ３つのスタンバイスキルのうち有効なものの数
        GameObject[] obj = SingletonMonoBehaviour<EffectLoader>.Instance.Call(effectList.attackUnitSkillNameEffects, endEvent);
        List<StandbySkillName> n_standby_list = new List<StandbySkillName>();

        foreach (GameObject g in obj) {

            //9番はユニット枠
            //5,6,7,8はエフェクトを当てる順番が異なるのでスタンバイスキルスプライトで羅列する
            //スタンバイスキル名を順番通りに出すエフェクトを当てれば簡易的に補正できる
            StandbySkillName[] standby_list = g.GetComponentsInChildren<StandbySkillName>();

            int[] index_skill = new int[3];
            int count_skipframe = 0;
            // Moves the slot's nonzero skill IDs to the front: slot IDs [0, 12, 7] become [12, 7,
            // 0].
            for (int k = 0; k < 3; k++) {
                index_skill[k] = 0; // 有効
                if (InGameManager.m_StandbySkillMan.GetStandbySkillID()[index, k] > 0) {
                    index_skill[count_skipframe] = InGameManager.m_StandbySkillMan.GetStandbySkillID()[index, k];
                    count_skipframe++;
                }
            }

            // Name children matching a nonzero entry are stacked at y = 50 - 50 × valid, so the
            // first two land at 50 and 0. count keeps running across all spawned objects.
            foreach (StandbySkillName n_standby in standby_list) {
                if (index_skill[count] > 0) {

                    n_standby.SetSkillNameAnimtion(g.GetComponentInChildren<Animation>());
                    LHDebug.Log("index2 + " + index);
                    n_standby.gameObject.transform.localPosition = new Vector3(0, (-50 * valid + 50), 0);
                    n_standby_list.Add(n_standby);
                    valid++;

                } else {
                    LHDebug.Log("index1 + " + index);
                }
                count++;
            }
        }


        // 1 frame早くラベルに出さないとアニメーションがおかしくなってた
        foreach (GameObject g in obj) {
            // The name effect objects are destroyed in the same frame, after their children have
            // been arranged.
            if (g != null) {
                Destroy(g.gameObject);
            }
        }

        // ユニットが持つスタンバイスキルに対応する名前を探してラベルに突っ込む
        StandBySkillMaster master = DataLoader.GetMasterData<StandBySkillMaster>();
        int id = cardData.StandBySkillId;
        // The label text comes from StandBySkillMaster by the card's standby ID, and 1 is returned
        // so the caller can wait. ID 0 or below returns 0 and leaves the label unchanged.
        if (id > 0) {
            string name = master.sheets[0].list[id].name;


            // スタンバイスキル名のアニメーション開始

            SingletonMonoBehaviour<InGameManager>.Instance.label_StandbySkill[index].gameObject.GetComponent<SkillLabelColorChange>().SetSkillId(id);
			SingletonMonoBehaviour<InGameManager>.Instance.label_StandbySkill[index].text = name;
			SingletonMonoBehaviour<InGameManager>.Instance.label_StandbySkill[index].gameObject.GetComponent<SkillLabelColorChange>().PlayAnimAppear();

            return 1f;
        } else {
            return 0;
        }
    }

	
	/// <summary>
	/// スキルの名前と縁取りの色
	/// </summary>
	public void SkillCharaColor(ref Color col, ref Color col_out, StandBySkillMaster mastr, int skillId)
	{
		// None and Recovery share one colour pair, and Unit leaves both colours as the caller
		// passed them.
		switch( mastr.sheets[0].list[skillId].element )
		{
		case StandBySkillMaster.Element.Dark:
			col = ToRGB(0xBB4DFFU);
		    col_out = ToRGB(0x440070U);
			break;
		case StandBySkillMaster.Element.Fire:
			col = ToRGB(0xFF5757U);
		    col_out = ToRGB(0x870000U);
			break;
		case StandBySkillMaster.Element.Light:
			col = ToRGB(0xFFC301U);
		    col_out = ToRGB(0x4D3A00U);
			break;
		case StandBySkillMaster.Element.None:
		case StandBySkillMaster.Element.Recovery:
			col = ToRGB(0x49473AU);
		    col_out = ToRGB(0xFFFFFFU);
			break;
		case StandBySkillMaster.Element.Unit:
			break;
		case StandBySkillMaster.Element.Water:
			col = ToRGB(0x00CFFFU);
		    col_out = ToRGB(0x0000AAU);
			break;
		case StandBySkillMaster.Element.Wind:
			col = ToRGB(0x00FF0DU);
		    col_out = ToRGB(0x004D24U);
			break;
		}
	}
	/// <summary>
	///     HEXカラーをC#のColorに変換<br>
	/// </summary>
	/// <returns>変換したColor</returns>
	/// <param name="val">Value.</param>
	public Color ToRGB(uint val)
	{
		// Takes the lowest 24 bits as RGB bytes and scales each by 1/255, with alpha left at 1
		// from black: 0x336699 gives r 0.2, g 0.4, b 0.6.
		const float rate = 1.0f / 255.0f;	// 256段階を [0,1]の範囲に
		Color col = Color.black;
		col.r = rate * ( (val >> 16) & 0xFF);
	    col.g = rate * ( (val >>  8) & 0xFF);
	    col.b = rate * ( (val >>  0) & 0xFF);
		return col;
	}

    /// <summary>
    /// スタンバイスキルの開始準備エフェクトを出し、そのエフェクトを返す
    /// </summary>
    /// <param name="unit"></param>
    /// <param name="pos"></param>
    private CompositeEffect ShowStandbyReadyEffect(CardData unit, Vector3 pos)
    {
        // The unit's element integer picks the ready effect. A null slot logs and returns null;
        // otherwise the effect spawns at pos and its asset is returned for timing.
        CharaMaster.Element element = unit.GetCharacterElement();

        CompositeEffect eff = SingletonMonoBehaviour<EffectController>.Instance.effectList.stanbySkillReadyEffect[element.GetHashCode()];
        if (eff == null) {
            LHDebug.Log("エフェクトが設定されていません。");
            return null;
        }
        SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(SingletonMonoBehaviour<EffectLoader>.Instance.Call(eff), pos);
        return eff;
    }

    private CompositeEffect ShowStandbyReadyEffect(EnemyData enemy, Vector3 pos)
    {
        // The enemy's element integer indexes the same array as the unit version, so both enums
        // share one table.
        EnemyMaster.Element element = enemy.GetElement();

        CompositeEffect eff = SingletonMonoBehaviour<EffectController>.Instance.effectList.stanbySkillReadyEffect[element.GetHashCode()];
        if (eff == null) {
            LHDebug.Log("エフェクトが設定されていません。");
            return null;
        }
        SingletonMonoBehaviour<EffectLoader>.Instance.PositionEffect(SingletonMonoBehaviour<EffectLoader>.Instance.Call(eff), pos);
        return eff;
    }





    public IEnumerator PlayMotion_StandbySkillText(UILabel label, int index)
    {
        // The label slides from position_label_1 to position_label_2 in 0.15 s and holds 0.35 s.
        // It then drifts upward while fading out over 1 s; the coroutine returns as soon as those
        // last two start.
        label.SetAlpha(1.0f);
        float time_scale = 1.0f;

        label.transform.localPosition = position_label_1[index];
        yield return StartCoroutine(ExtensionClass.MoveToLocal(label.transform, position_label_2[index], 0.15f * time_scale));

        yield return new WaitForSeconds(0.35f * time_scale);
        StartCoroutine(ExtendTransform.MoveToY(label.transform, 0.1f, 1.8f * time_scale));
        StartCoroutine(UILabel_Extension.FadeOut(label, 1.0f * time_scale, 1.0f, 0.0f));
    }

    public IEnumerator SetStandbySkillTextUnderRealizedUnitSprite(int index_unit)
    {
        //初期化
        SingletonMonoBehaviour<InGameManager>.Instance.label_StandbySkill[index_unit].gameObject.GetComponent<SkillLabelColorChange>().ResetAnim();

        // Reads the name and colours from StandBySkillMaster using the card's standby ID, then
        // places the label at its final position, waits 0.35 s and starts a 1 s fade.
        CardData unit = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(index_unit);

        int skillID = unit.StandBySkillId;
        StandBySkillMaster master = DataLoader.GetMasterData<StandBySkillMaster>();
        string name = master.sheets[0].list[skillID].name;

        UILabel label = SingletonMonoBehaviour<InGameManager>.Instance.label_StandbySkill[index_unit];
        label.text = name;

        Color col, colOut;
        col = new Color();
        colOut = new Color();
        
        // MasterDataから属性に応じた文字色とスタンバイスキルの色指定用リファレンスを返す
        SkillCharaColor(ref col, ref colOut, master, skillID);

        // 文字に色を指定
        label.color = col;
		// effectColor is the label's outline colour, taken from the second colour SkillCharaColor
		// fills in.
		label.effectColor = colOut;

        label.SetAlpha(1.0f);
        float time_scale = 1.0f;

        // Unlike PlayMotion_StandbySkillText, the label appears in place without sliding.
        label.transform.localPosition = position_label_2[index_unit];


        yield return new WaitForSeconds(0.35f * time_scale);
        StartCoroutine(UILabel_Extension.FadeOut(label, 1.0f * time_scale, 1.0f, 0.0f));
    }
    



    /// <summary>
    /// 出撃ユニット表示を破棄する
    /// </summary>
    /// <param name="index"></param>
   public void ShowAttackUnitDelete(int index)
    {
       // Destroys the slot's cut-in object if one exists; the array slot keeps the destroyed
       // reference.
       if (m_AttackUnit[index] != null) {
            Destroy(m_AttackUnit[index]);
        }
    }

    public void ShowAttackUnitBackChange()
    {
        // Swaps every stored cut-in's Animator controller for the one on m_CutInObjectPrefab[2];
        // count is only used in the log line.
        int count = 0;

        for (int i = 0; i < m_AttackUnit.Length; i++) {

            if ( m_AttackUnit[i] == null ) { continue; }
            LHDebug.Log("ShowAttackUnitBackChange count " + count + " i " + i);
            Animator anim = m_AttackUnit[i].GetComponent<Animator>();
            if (anim != null) {
                anim.runtimeAnimatorController = m_CutInObjectPrefab[2].runtimeAnimatorController;
            }

            count++;
        }
    }

    /// <summary>
	/// カットインの敵名
    /// </summary>
    public void SetCutinTitle(string str)
    {
        // The title sprite is loaded by name through ResourceManager each time.
        m_CutinTitle.sprite = ResourceManager.LoadSprite(str);
        m_CutinTitle.gameObject.SetActive(true);
    }

    /// <summary>
    /// カットインの敵名を消す
    /// </summary>
    public void CutinTitleInvalid()
    {
		m_CutinTitle.gameObject.SetActive(false);
    }


    /// <summary>
    /// アイテム回収
    /// </summary>
    public IEnumerator PlayItemCollection() {
        // Goes through obj_droppedItem in order. Each item except the last starts its motion,
        // waits 0.1 s and then 0.25 s; the last is awaited in full and then followed by 0.25 s.
        // Three items take 0.35 s, 0.35 s, then the last motion plus 0.25 s.
        for (int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem.Count; i++) {
            // The bool cast of a UnityEngine.Object is false for destroyed objects, so items
            // already destroyed are skipped.
            if ((bool)SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem[i]) {

                ItemDropObject item = SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem[i].GetComponent<ItemDropObject>();

                if (i == SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem.Count - 1) {
                    yield return StartCoroutine(item.PlayMotion_ItemDrop(item.dropItem.type, 1f));
                    yield return new WaitForSeconds(0f);
                } else {
                    StartCoroutine(item.PlayMotion_ItemDrop(item.dropItem.type, 1f));
                    yield return new WaitForSeconds(0.1f);
                }
                yield return new WaitForSeconds(0.25f);
            }
        }
        // The flag is cleared only after every item has played, so callers that check item_dropped
        // will not collect twice.
        SingletonMonoBehaviour<InGameManager>.Instance.item_dropped = false;
    }

	public void CleraBatttleParam()
	{
			// Resets the same four counters that AttackPlayer zeroes before counting attacks.
			m_AttackCount         =  0;
		    m_CardCount           =  0;
		    m_IsAttacsMax         =  0;
		    m_IsAttacsCount       =  0;
	}
}
