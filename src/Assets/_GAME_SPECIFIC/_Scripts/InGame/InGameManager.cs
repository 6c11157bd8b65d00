/*
 * Runs an in-game battle as a chain of coroutines that start one another. Start launches
 * PhaseStart, which may play an opening scenario and then PhaseEnemyWave. Each wave then loops
 * PhaseFirst, PhasePlay, an attack or skill, and the enemy turn, and goes back to PhaseFirst or on
 * to the next wave; PhaseContinue and PhaseEnd take over when the player dies or no waves remain.
 * The current phase sits in m_NowPhase and changes only through SetSequencePhase, which also does
 * per-phase setup. Effect callbacks write IsPlayerDead and IsEnemyDead, and the next coroutine
 * reads them to choose a branch. Multiplayer paths add waits for network custom-property states
 * between steps, and ResumeDataManager flags let a restored session skip steps or restore them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CybeVex;

/// <summary>
/// インゲームマネージャーのコンポーネント
/// 逐次ゲーム処理はこのクラスを参照すること
/// </summary>
[RequireComponent(typeof(DungeonManager))]
[RequireComponent(typeof(InGameCardManager))]
[RequireComponent(typeof(StageManager))]
[RequireComponent(typeof(SkillManager))]
[RequireComponent(typeof(StandBySkillManager))]
[RequireComponent(typeof(LeaderSkillManager))]
[RequireComponent(typeof(CoroutineManager))]
public class InGameManager : SingletonMonoBehaviour<InGameManager>
{

/// <summary>
/// Chooses which BGM channel BalanceBGM brings up: Play fades the normal channel in and the back
/// channel out, and Attack does the reverse.
/// </summary>
public enum BGMType
{
	Play = 0,
	Attack,
}

/// <summary>
/// Values stored in m_NowPhase. Only FIRST, PLAY (when left for NON), GAME_END and NON get extra
/// work in SetSequencePhase; the others only record where the coroutine chain currently is.
/// </summary>
public enum E_PHASE
{
	NON = 0,
	GAME_START,
	ENEMY_WAVE,
	FIRST,
	PLAY,
	ATTACK,
	SKILL,
	ENEMY,
	CLEAR,
	GAMEOVER,
	GAME_END,
	CONTINUE,
	OPENING_SCENARIO,
	HALFWAY_SCENARIO,
	ENDING_SCENARIO,
	SHOW_ATTACKUNIT,
	SHOW_STANDBYSKILL,
}
/// <summary>
/// Pool of tip ids for the game-over screen; GetTipsID_GameOver returns one entry per call.
/// </summary>
static readonly int[] tipsID_GameOver =
{
	1,
	7,
	8,
	17,
	18,
};

	public int GetTipsID_GameOver()
	{
		// The draw uses the array length as its upper bound, so the result is always one of the
		// listed ids, and adding an id to the table widens the pool without touching this method.
		return tipsID_GameOver[ UserRandom.Range( 0 , tipsID_GameOver.Length) ];
	}

	/// <summary>
	/// ニュージェネレーションソリティアの役
	/// </summary>
	public enum SolitaireFinishType
	{
		Normal = 0,

		Beautiful = 1,

		Excellent = 2,

		Perfect = 3,
	}

	/// <summary>
	/// Channel indexes handed to the sound player's FadeSound in BalanceBGM: the Normal channel
	/// carries the play theme and the Back channel the attack theme.
	/// </summary>
	public const int CHANNEL_BGM_Normal = 0;
	public const int CHANNEL_BGM_Back = 1;
	public const int CHANNEL_BGM_RESULT = 2;
	/// <summary>
	/// Threshold for isShowRandomAttackNumber: with AttackUnitNum 4, 5 or 6 the property is true,
	/// and with 3 it is false.
	/// </summary>
	public const int NUM_ATTACKUNIT_SHOW_RANDOMATTACKNUMBER = 4;

	public Camera	camera_NGUI;    // NGUI用カメラ

	[Header("画面上部のアイコン")]
	public SpriteRenderer	renderer_iconDropMonster;

	public SpriteRenderer	renderer_iconDropMoney;

	public SpriteRenderer	renderer_iconDropMomonga;

	public GameObject		nextWaveButton;

	[CustomName("リトライ回数(デバッグ)", true), SerializeField, Space(8)]
	int Debug_retryCount = 0;
	static int _Debug_retryCount = 0;

	/// <summary>
	/// Set true in PhaseEnd just before the game-over effect plays, and only when the failure
	/// report succeeded (solo) or the network state was not GameOver_NG (multi).
	/// </summary>
	[System.NonSerialized]
	public bool isGameOver;

	/// <summary>
	/// 現在のシーケンスフェーズ
	/// </summary>
	[SerializeField, Tooltip("現在のシーケンスフェーズ")]
	private E_PHASE m_NowPhase = E_PHASE.NON;
	/// <summary>
	/// Manager references come from the inspector or, when left empty, from Start. Start fills them
	/// with GetComponent on this object, where the RequireComponent attributes guarantee every
	/// manager except ScenarioManager.
	/// </summary>
	public InGameCardManager CardMan;
	public StageManager		StageMan;
	public NumberObject		WaveNumObj=null;

	public HpBarObject		HpBarObj=null;
	public ScenarioManager	ScenarioMan;
	public DungeonManager	DungeonMan;
	public NextAreaOpen		NextArea;
	/// <summary>
	/// Rebuilt from StageMan.GetNextWave by CreateEnemyWave at every new wave, then handed to
	/// CardMan as an array.
	/// </summary>
	protected List<EnemyData>	EnemyWave	= new List<EnemyData>();

	/// <summary>
	/// Written by the enemy-attack callback, by WaitForSKill, CheckPlayerDead and ForcePlayerDead,
	/// and cleared by continue or resurrection; AttackNextPhase, PhaseContinue and PhaseEnd branch
	/// on it, so it must be current before they run.
	/// </summary>
	[SerializeField]
	protected bool				IsPlayerDead;
	/// <summary>
	/// Set by the attack and skill effect callbacks and by the multiplayer battle sequences;
	/// AttackNextPhase, PhasePlay and CheckSkillFase read it to choose between a new wave and
	/// another turn.
	/// </summary>
	protected bool				IsEnemyDead;

	/// <summary>
	/// CreateEnemyWave pre-increments this counter, so PhaseStart sets it to 0 and the first wave
	/// is then numbered 1.
	/// </summary>
	[SerializeField]
	protected int				WaveCount;

	/// <summary>
	/// Both are reset every turn by Reset_AtFirstPhase, which destroys every object still listed;
	/// PhaseMultiAttack plays the item collection effect while the flag is set.
	/// </summary>
	public bool					item_dropped	= false;
	public List<GameObject>		obj_droppedItem = new List<GameObject>();
	public CoroutineManager		CoroutineMan;
	public ContinueMenu			m_Continue = null;
	public GameObject			m_UILayout=null;
	public GameObject			m_BufIconPre = null;
	public GameObject			m_BufAttackIconPre = null;
	public GameObject			m_BufSkillSpIconPre = null;
	public GameObject			m_BufIconEfPre = null;
	private List<GameObject>	m_BufIconObjects = new List<GameObject>();

	/// <summary>
	/// Null means no first normal attack has been recorded yet; it is cleared at each turn start
	/// and before each player's attack in multiplayer.
	/// </summary>
	public System.Nullable<int> id_NormalAttackFirst = null;

	[Header("タイマー")]
	public TimerGauge m_TimerObject;
	public PlayerBoardBgPanel m_PlayerBoard_Bg = null;
	public GameObject m_TimerCount;

	public OtherPlayerWaitSprite m_OtherPlayerWaitSprite = null;
	public CybeVex.CompositeEffect m_MultiCountDown;
	public GameStartButton_Battle m_GameStartButton;

	public CybeVex.CompositeEffect m_MultiActiveSkillEffect = null;		//マルチアクティブスキルエフェクト

	public GameObject[] m_BattleLayout;
	public GameObject[] m_HpBarLayout;

	/// <summary>
	/// One BattleSequence per player, created at the start of PhaseMultiAttack at
	/// m_BattleLayout[i]. Index i matches GetPlayerInfo()[i]. The next PhaseFirst waits for each
	/// one's move, destroys it and clears the list.
	/// </summary>
	public List<BattleSequence> m_MultiBattleSeq = new List<BattleSequence>();
	public BattleSequence	m_MultiBattle = null;
	public MultiPlayer_HpObject m_MultiHpBar_ = null;
	/// <summary>
	/// Filled once on the first multiplayer PhaseFirst with one bar per player; bar i is parented
	/// under m_MultiHpBarInfos[i], which has four slots.
	/// </summary>
	public List<MultiPlayer_HpObject> m_MultiHpBar = new List<MultiPlayer_HpObject>();
	public GameObject m_UnitLayout = null;
	public GameObject m_MultiHpBarInfoWindow = null;
	private Animator m_MultiHpBarInfoWindowAnim = null;
	public SkillNameCutin m_MultiSkillNameCutinPrefab;
	public ActiveSkillName m_MultiActiveSkillNamePrefab;
	public UILabel[] m_MultiSkillLabels = new UILabel[24];

	public GameObject[] m_MultiHpBarInfos = new GameObject[4];

	/// <summary>
	/// False until the first multiplayer PhaseFirst has built the HP bars, leader skill data and
	/// background panel. After that the one-time setup is skipped and Update starts refreshing the
	/// HP bar material.
	/// </summary>
	private bool m_IsFirt;
	public Animator m_BgPanelPre;
	private Animator m_BgPanelAnim;
	/// <summary>
	/// Animator bool id for the background panel; PhaseMultiAttack sets it true, and
	/// AttackNextPhase sets it false when the wave ends or the turn resolves.
	/// </summary>
	private int m_InTriggerId;
	/// <summary>
	/// Animator bool id for the HP info window; MultiPlayerInfo is the only writer.
	/// </summary>
	private int m_MultiInfoOpen;
	/// <summary>
	/// Becomes true once the clear has been reported (PhaseEnd's clear branch or a successful
	/// retry). After that EndConnectRetryWarning opens no window and PhaseEndConnectRetry sends no
	/// more requests.
	/// </summary>
	private bool m_Cleared;

	[SerializeField]
	private GameObject m_BattleWinPrefs;
	[SerializeField]
	private Animation m_Icon_Unit_Combo_Aura;

	/// <summary>
	/// Reset to 0 by PhaseEnemyWave and incremented once per PhaseFirst, so the first turn of each
	/// wave reads 1 and isFirstTurnWave holds only then.
	/// </summary>
	public int curTurnWave;

	[Space(8)]
	public StandBySkillManager m_StandbySkillMan;
	public LeaderSkillManager m_LeaderSkillMan;

	[CustomName("フィニッシュ表示")]
	public GameObject m_FinishObject;
	public GameObject m_FinishObjectPrefab;
	public SpriteRenderer m_FinishRenderer_Rating;
	public Sprite[] m_Sprite_Finish = new Sprite[4];
	public float scale_time_FinishObject = 4.44f;
	[CustomName("時間切れカーブ")]
	public AnimationCurve curve_TimeUP;
	/// <summary>
	/// Latch that lets AppearFinishObject spawn the finish effect only once per turn; PhaseFirst
	/// clears it.
	/// </summary>
	private bool isFinishObjectAppered;

	[Header("スタンバイスキル　テキスト")]
	public UILabel[] label_StandbySkill = new UILabel[6];

	public bool isWaitForMirrorCard;

	/// <summary>
	/// Copy of the random seed. Solo PhaseFirst stores the seed it creates; in multiplayer the
	/// value can be replaced through RandNum, and SetRandSeed copies it back into UserRandom.seed
	/// after the Solitaire_Fin wait.
	/// </summary>
	private int m_RandNum = 1;

	public string AttackUser{
		get{ return m_AttackUser; }
	}
	/// <summary>
	/// Empty until Start sets it to the local user in multiplayer; PhaseMultiAttack points it at
	/// each acting player's id and sets it back to the local id when attacks finish.
	/// </summary>
	private string m_AttackUser = string.Empty;

	public int RandNum
	{
		get { return m_RandNum; }
		set { m_RandNum = value; }
	}

	#region Properties
	/// <summary>
	///	現在のゲームシーケンスフェーズ
	/// 直接フェーズ遷移させないこと
	/// </summary>
	public E_PHASE	NowPhase
	{
		get 
		{ 
			return m_NowPhase; 
		}
		// The setter is private. Outside code changes the phase through SetSequencePhase so the
		// per-phase setup runs; inside this class, SetSequencePhase writes m_NowPhase directly.
		private set { m_NowPhase = value; }
		
	}

	public bool isFirstTurnWave
	{
		// True only on the first PhaseFirst of a wave, because curTurnWave goes 0 → 1 there.
		get { return curTurnWave == 1; }
	}

	public bool isFirstWave
	{
		// Reads the stage's own wave id, which PhaseEnemyWave advances with AddWaveID; it is not
		// WaveCount.
		get { return StageMan.CurWaveId == 0; }
	}

	public bool isShowRandomAttackNumber
	{
		// Reads the attack count that PhaseAttack or PhaseMultiAttack stores in DeckData: 4 or
		// more attackers gives true.
		get { return SingletonMonoBehaviour<DeckData>.Instance.AttackUnitNum >= NUM_ATTACKUNIT_SHOW_RANDOMATTACKNUMBER; }
	}

	public bool isLeftHand
	{
		get { return SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsLeftHand; }
	}
	#endregion

	const bool m_IsScenario = true;

	#region 3.反撃
	/// <summary>
	/// Read from InGameSettingsManager on every access and not cached, so a value tuned there is
	/// used on the next read.
	/// </summary>
	public float TIME_WAIT_ENEMY_COUNTERATTACK_AFTER_ACTIVESKILL
	{
		get
		{
			return InGameSettingsManager.GetInstance().time_wait_enemyCounterAttack_AfterActiveSkill;
		}
	}
	#endregion

	#region ゲームオーバー
	/// <summary>
	/// Seconds PhaseContinue waits after the death before opening the continue window; fetched from
	/// the settings on each access.
	/// </summary>
	float TIME_WAIT_BEFORE_OPEN_CONTINUE_WINDOW
	{
		get
		{
			return InGameSettingsManager.GetInstance().time_wait_BeforeOpenContinueWindow;
		}
	}
	#endregion

	const float	TIME_WAIT_CRITICAL_CHAIN	= 0.48f;	// クリティカル発動まで待つ時間

	const float	TIME_DELAY_CRITICAL_CHAIN	= 0.026f;	// クリティカルチェーンが発生し，次のスキルアイコンが選択されるまでの時間

	/// <summary>
	/// Each step outward from the lucky unit must pass this roll, so with 0.5 a neighbour one step
	/// away turns critical half the time, and one two steps away a quarter of the time.
	/// </summary>
	const float	PROBABILITY_CRITICAL_CHAIN	= 0.5f;		// チェーンが発生する確率

	/// <summary>
	/// Delay in WaitForShowAttackUnit between the last icon flash and the jump of the attack
	/// numbers; read from settings on each access.
	/// </summary>
	public float	TIME_WAIT_AFTER_QUICKICONFLASH
	{
		get
		{
			return InGameSettingsManager.GetInstance().time_wait_AttackNumberJump_AfterQuickIconFlash;
		}
	}

	/// <summary>
	/// シーケンスフェーズの遷移
	/// </summary>
	public void SetSequencePhase(E_PHASE phase_next)
	{
		// A request for the current phase returns here, so the setup below runs once per real
		// transition and not on repeated calls.
		if (NowPhase == phase_next)
		{
			return;
		}

		switch (phase_next)
		{
			case E_PHASE.GAME_START:
				break;
			case E_PHASE.ENEMY_WAVE:
				break;
			case E_PHASE.FIRST:
				// Entering FIRST: every current enemy counts down once, enemy buff icons refresh,
				// the draw and multi-countdown flags clear, and all boost cards are destroyed
				// before the new turn deals cards.
				foreach (EnemyData enemy in SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas)
				{
					enemy.e_data.CountDown();
				}
				EnemyBufIconUpdate();
				CardMan.isDrawActive = false;
				CardMan.MultiStartCountDown = false;
				SingletonMonoBehaviour<InGameCardManager>.Instance.DestroyBoostCardAll();
				break;
			case E_PHASE.PLAY:
				// Entering PLAY clears any card selection left from the previous turn.
				CardMan.ResetSelectCard();
				break;
			case E_PHASE.ATTACK:
				break;
			case E_PHASE.GAME_END:
				CardMan.text_timeInfo.gameObject.SetActive(false);
				break;
			case E_PHASE.NON:
				// The NON case tests the phase being left, which is still in m_NowPhase: leaving
				// PLAY stops the card-draw wait, hides non-attacking skill icons and fades out the
				// center UI.
				if (NowPhase == E_PHASE.PLAY)
				{
					CardMan.StopCoroutine_WaitForCardDraw();
					foreach (SkillIconObject icon in SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon)
					{
						if (!icon.GetCardData().IsAttack)
						{
							icon.SetVisible(false);
						}
					}
					StartCoroutine(SingletonMonoBehaviour<InGameCardManager>.Instance.FadeOutCenterUI());
				}
				break;
			default:
				break;
		}
		// Written last so the switch above can still see the previous phase.
		m_NowPhase = phase_next;
	}

	public E_PHASE GetSequencePhase()
	{
		return m_NowPhase;
	}

	/// <summary>
	/// 時間切れ表示
	/// </summary>
	[ContextMenu("Show time up")]
	public void AppearFinishObject()
	{
		// Both branches hide the timer window and spawn the finish effect once per turn; only solo
		// play also schedules ShowSortieBonus after the configured delay.
		if (IsMulti())
		{
			SingletonMonoBehaviour<InGameTimerUI>.Instance.HideTimerWindow();
			SingletonMonoBehaviour<InGameTimerUI>.Instance.PlayAnimator_TimeClose();
			if (!isFinishObjectAppered)
			{
				isFinishObjectAppered = true;
				// Destroy with a delay removes the spawned finish effect one second later, so no
				// handle needs to be kept.
				Destroy(Instantiate(m_FinishObjectPrefab), 1.0f);
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.finish);
			}
		}
		else
		{
			float wait = InGameSettingsManager.GetInstance().time_wait_ShowAttackUnitNumber_AfterShowFinishObject;
			SingletonMonoBehaviour<InGameTimerUI>.Instance.HideTimerWindow();
			SingletonMonoBehaviour<InGameTimerUI>.Instance.PlayAnimator_TimeClose();
			if (!isFinishObjectAppered)
			{
				isFinishObjectAppered = true;
				Destroy(Instantiate(m_FinishObjectPrefab), 1.0f);
				// Helper.WaitAction runs ShowSortieBonus after the delay; that method starts the
				// combo effect that WaitForShowAttackUnit later waits to be destroyed.
				StartCoroutine(Helper.WaitAction(wait, ShowSortieBonus));
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.finish);
			}
		}
	}

	/// <summary>
	/// Unity entry point. It clears resume data on a fresh game, fills missing manager references,
	/// loads master data, applies the sound settings and starts the PhaseStart chain. It then
	/// creates the lucky-monster mark, applies resume restorations and finally saves the GAME_START
	/// point.
	/// </summary>
	void Start()
	{
		// A fresh game wipes any stored resume data and flags before the first Save below writes
		// new data.
		if( !ResumeDataManager.isResume)
		{
			ResumeDataManager.Clean();
			ResumeDataManager.ResetBool();
		}
		if( CardMan == null )
		{
			CardMan = GetComponent<InGameCardManager>();
		}
		if( StageMan == null )
		{
			StageMan = GetComponent<StageManager>();
		}
		if( DungeonMan == null )
		{
			DungeonMan = GetComponent<DungeonManager>();
		}
		if( m_StandbySkillMan == null )
		{
			m_StandbySkillMan = GetComponent<StandBySkillManager>();
		}
		if( m_LeaderSkillMan == null )
		{
			m_LeaderSkillMan = GetComponent<LeaderSkillManager>();
		}
		if( ScenarioMan == null )
		{
			ScenarioMan = GetComponent<ScenarioManager>();
		}
		if( CoroutineMan == null )
		{
			CoroutineMan = GetComponent<CoroutineManager>();
		}
		// Standby master data is assigned here, before PhaseStart and the attack phases read
		// standby skill parameters.
		m_StandbySkillMan.Master = DataLoader.GetMasterData<StandBySkillMaster>();
		
		//Multiの場合はメンバー変数を上書きする
		if( IsMulti() )
		{
			// In multiplayer the attacking user starts as the local user, and the extra Momonga
			// standby master is loaded for the network standby damage calculation.
			m_AttackUser = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;
			//Momongaセリフ情報取得
			m_StandbySkillMan.MomongaSkill_S_Master = DataLoader.GetMasterData<MomongaSkill_S_Master>();
		}

		//サウンドセッティング
		SetSound();

		//フェーズの開始
		StartCoroutine(PhaseStart());

		// ラッキーモンスターマーク生成
		if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
		{
			// The tutorial uses its own mark prefab. The instance starts inactive, and
			// SetLuckyMonster positions and activates it each turn.
			obj_luckyMonster		= Instantiate(prefab_luckyIconTutorial) as GameObject;
		}
		else
		{
			obj_luckyMonster		= Instantiate(prefab_luckyIcon) as GameObject;
		}
		animator_luckyIcon		= obj_luckyMonster.GetComponent<Animator>();
		obj_luckyMonster.SetActive(false);

		// On resume the saved skill icon visibility is applied once. isDisableRefreshSkillIconShow
		// then stays set until PhaseAttack clears it.
		if( ResumeDataManager.isResume && ResumeDataManager.isOverwriteSkillIconShow)
		{
			ResumeDataManager.ResumeRestoreManager.RestoreSkillIconShow();
			ResumeDataManager.isOverwriteSkillIconShow = false;
			ResumeDataManager.isDisableRefreshSkillIconShow = true;
		}

		// On resume the saved unit stun state is applied once, and the flag is cleared so it does
		// not apply again.
		if( ResumeDataManager.isResume && ResumeDataManager.isOverwriteUnitStun)
		{
			ResumeDataManager.ResumeRestoreManager.RestoreUnitStun();
			ResumeDataManager.isOverwriteUnitStun = false;
		}

		// Saved after the resume restorations above so the stored state includes them.
		ResumeDataManager.Save(ResumeDataManager.SavePoint.GAME_START);
	}

	/// <summary>
	/// Per-frame refresh of the HP bar, handedness layout and player status icons. Frames are
	/// skipped while tutorial progress is 5, 6, 10 or 11.
	/// </summary>
	void Update()
	{
		// チュートリアルの特定段階では更新しない
		if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 5 ||
		   SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 6 ||
		   SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 10 ||
		   SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 11)
		{
		}
		else
		{
			if( IsMulti() )
			{
				// In multiplayer the HP bar waits until the first PhaseFirst has set m_IsFirt and
				// is not refreshed while the phase is ATTACK.
				if( m_IsFirt && SingletonMonoBehaviour<InGameManager>.Instance.NowPhase != E_PHASE.ATTACK)
				{
					if( HpBarObj != null)
						HpBarObj.SetHpMaterialParam(CardMan.DeckDataComp.HpRate);
				}
			}
			else
			{
				// Solo refreshes the HP bar every frame from DeckData's HP rate.
				HpBarObj.SetHpMaterialParam(CardMan.DeckDataComp.HpRate);
			}

			// Handedness is applied every frame, so a change in the system setting shows up at
			// once.
			SingletonMonoBehaviour<InGameCardManager>.Instance.LeftRightHandSetting( isLeftHand );

			Update_PlayerBuffIcon();

		}
	}

	/// <summary>
	/// バフの表示
	/// </summary>
	[System.Obsolete("デバッグ用関数", true)]
	[ContextMenu("バフ表示")]
	void Bahuhyouzi()
	{
	}

	#region フェーズ処理

	/// <summary>
	/// Waits until the network player list reaches the room's player count, then until m_IsBattle
	/// is set.
	/// </summary>
	IEnumerator MultiStartWait()
	{
		bool end = false;

		while (!end)
		{
			if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo() != null)
			{
				int cnt = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count;
				if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count >= SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomPlayerNum() )
				{
					end = true;
				}
				else
				{
					LHDebug.Log( "####### PhaseStart PlayerWait " + cnt);
					yield return null; 
				}
			}
		}
		end = false;
		while( end == false)
		{
			if( !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_IsBattle)
			{
				yield return null;
			}
			else
			{
				end = true;
			}
		}

	}

	/// <summary>
	/// First coroutine in the chain. In multiplayer it waits frame by frame for the network Play
	/// phase, a full room, the battle flag and card initialization. It then sets up the board,
	/// stage and timer, runs the tutorial and opening scenario steps, and either ends at once
	/// (tutorial progress 5 or 10) or starts the first wave.
	/// </summary>
	IEnumerator PhaseStart()
	{
		// HPバーを表示しない
		m_PlayerBoard_Bg.gameObject.SetActive(false);

		// Standby skills are restored from resume data before anything below reads them.
		if( ResumeDataManager.isResume) {
			ResumeDataManager.ResumeRestoreManager.RestoreStandbySkill();
		}

		LHDebug.LogWarning("######## PhaseStart 1");
		if( IsMulti() )
		{
			bool end = false;

			while (!end)
			{
				// This loop yields every frame; it leaves only when the player list is non-null
				// and its count has reached RoomPlayerNum.
				if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.Phase_ != InGameNetWorkManager.Phase.Play)
				{
					yield return null; 
				}

				if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo() != null)
				{
					int cnt = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count;
					if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count >= SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomPlayerNum() )
					{
						end = true;
					}
					else
					{
						yield return null;
					}
				}
				yield return null;
			}
			end = false;
			while( end == false)
			{
				if( !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_IsBattle)
				{
					yield return null;
				}
				else
				{
					end = true;
				}
				yield return null;
			}
			end = false;
			// The card manager must finish its multiplayer card setup before the seed is captured
			// and the battle state is reported.
			while( CardMan.MultiCardInit == false)
			{
				LHDebug.Log("######## !CardMan.MultiCardInit ");
				yield return null;
			}
			end = true;

			// Stores the current seed as m_RandNum once cards are set up, then tells the network
			// this player has started the solitaire step.
			m_RandNum = UserRandom.seed;
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.Solitaire_Start, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
		}

		SingletonMonoBehaviour<EffectController>.Instance.FadeInBoard( 0.3f, null);
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.Init();
		buffIcon_poison.SetAlpha(0.0f);
		buffIcon_paralyze.SetAlpha(0.0f);

		//ゲームスタートフェーズ
		LHDebug.Log( "PhaseStart");
		SetSequencePhase(E_PHASE.GAME_START);
		StageMan.Init ();
		CardMan.TimerInit();
		LHDebug.Log( "PhaseStart END");

		bool Tut_end = false;

		// チュートリアル開始
		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 2 )
		{
			// EnableRetry stays on for the whole request. The loops below wait first for the
			// callback and then for the network manager's retry to finish, before retry is turned
			// off.
			SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = true;
			NwCmdTutorialUpdate cmd2 = new NwCmdTutorialUpdate(NwCmdTutorialUpdate.PROGRES._2_OPNING_SCENARIO_START);
			SingletonMonoBehaviour<NetworkManager>.Instance.Request((NwCmdBase)cmd2, (NetworkManager.Result result) => 
			{
				Tut_end = true;
				if(result.Error == NetworkError.NoError)
				{
					// The opening scenario id becomes 1 only on success, and that nonzero id is
					// what lets the opening scenario branch below run.
					SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_OP_Senario_ID = 1;
				}
			});

			while (!Tut_end)
			{
				yield return 0;
			}
			while(SingletonMonoBehaviour<NetworkManager>.Instance.IsRetry)
			{
				yield return null;
			}
			SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = false;
			Tut_end = false;
		}

		// The opening scenario plays when its id is nonzero, unless this is a resume with
		// isSkipOpeningScenario set: a fresh game plays it, a resume with the skip flag does not.
		if (SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_OP_Senario_ID != 0
			&& (!ResumeDataManager.isResume || !ResumeDataManager.isSkipOpeningScenario))
		{
			// Fades the screen out immediately and waits half a second before the scenario takes
			// over.
			SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0f, null);
			yield return new WaitForSeconds(0.5f);
			{
				yield return StartCoroutine(PhaseOpeningScenario());
			}

			//チュートリアル主人公戦闘開始
			if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 3 )
			{
				SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = true;
				NwCmdTutorialUpdate cmd2 = new NwCmdTutorialUpdate(NwCmdTutorialUpdate.PROGRES._3_IN_BATTALE);
				SingletonMonoBehaviour<NetworkManager>.Instance.Request((NwCmdBase)cmd2, (NetworkManager.Result result) => 
				{
					Tut_end = true;
					if(result.Error == NetworkError.NoError)
					{
						// On success the id is reset to 0, so later runs of this stage skip the
						// opening scenario.
						SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_OP_Senario_ID = 0;
					}
				});

				while (!Tut_end)
				{
					yield return 0;
				}
				while(SingletonMonoBehaviour<NetworkManager>.Instance.IsRetry)
				{
					yield return null;
				}
				SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = false;
			}
			// The scenario start effect is started but not awaited, unlike the plain start effect
			// in the other branch.
			StartCoroutine(WaitForStartEffect(true));
		}
		else
		{
			// Tutorial progress 5 and 10 skip the start effect because the code below sends them
			// straight to PhaseEnd.
			if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 5 ||
			   SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 10 )
			{
				//何もしない
			}
			else
			{
				yield return StartCoroutine(WaitForStartEffect());
			}
		}
		LHDebug.LogWarning("######## PhaseStart 2");
		if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 5 ||
			SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 10 )
		{
			// For tutorial progress 5 or 10 the screen and board fade in and the battle goes
			// directly to PhaseEnd, which plays the tutorial ending scenario.
			SingletonMonoBehaviour<TransitionManager>.Instance.FadeIn(0f, null);
			SingletonMonoBehaviour<EffectController>.Instance.FadeInBoard( 0.3f, null);
			LHDebug.LogWarning("######## PhaseStart 3");
			yield return StartCoroutine(PhaseEnd());
			LHDebug.LogWarning("######## PhaseStart 4");
		}
		else
		{
			// Starts at 0 because CreateEnemyWave pre-increments, so the first wave is numbered 1.
			WaveCount = 0;
			// PhaseEnemyWave is started without waiting. It runs to its first yield, and then the
			// skill count reset and resume restore below finish in the same frame.
			StartCoroutine(PhaseEnemyWave());
			//カウントリセット
			foreach (SkillIconObject icon in SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon)
			{
				// Every skill count is reset first, so the per-unit resume restore below can
				// overwrite the counts with saved values.
				icon.GetCardData().ResetSkillCount();
			}

			foreach ( CardData unit in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas( false))
			{
				if( ResumeDataManager.isResume)
				{
					if( ResumeDataManager.isOverwriteUnitSkillCount)
					{
						ResumeDataManager.ResumeRestoreManager.RestoreUnitData_SkillCount( unit);
					}
				}
			}
			
			// Builds the per-skill limit table; IsReachLimit depends on it and fails for ids that
			// are not in it.
			InitSkillOverlaid();
		}
	}

	/// <summary>
	/// The flag chooses the scenario variant of the start effect; both variants wait for the
	/// effect's completion callback.
	/// </summary>
	IEnumerator WaitForStartEffect(bool flag=false)
	{
		if( flag == false )
		{
			bool is_end = false;
			SingletonMonoBehaviour<EffectController>.Instance.GameStart( () => { is_end = true; });
			while (is_end == false) { yield return null; }
		}
		else
		{
			bool is_end = false;
			SingletonMonoBehaviour<EffectController>.Instance.GameStart_Scenario( () => { is_end = true; });
			while (is_end == false) { yield return null; }
		}
	}

	[ContextMenu("最初のウェーブへ")]
	public void GoToFirstWave()
	{
		StartCoroutine( GoToWave( wave: 0));
	}

	IEnumerator GoToWave( int wave)
	{
		// Set one below the target because CreateEnemyWave increments before use: wave 0 gives -1
		// here and 0 after the increment.
		WaveCount = wave-1;
		StageMan.SetCurWaveID( wave);

		yield return StartCoroutine( PhaseEnemyWave());
	}

	void CreateEnemyWave()
	{
		// Cleared first so enemies from the previous wave never remain in the list.
		EnemyWave.Clear();

		//エネミーの出現リスト生成
		EnemyData[] temp = StageMan.GetNextWave().ToArray();
		foreach (EnemyData value in temp)
		{
			EnemyWave.Add( value);
		}

		// The pre-increment gives the new wave's number, which goes to StageManager and KpiWave
		// before CardMan receives the enemies.
		SingletonMonoBehaviour<StageManager>.Instance.SetWaveCount(++WaveCount);
		KpiWave.StartWave(WaveCount);
		CardMan.SetEnemyWave( EnemyWave.ToArray());
	}

	IEnumerator PhaseEnemyWave()
	{
		// エネミーウェーブIDを１上げる
		if( ResumeDataManager.isResume && ResumeDataManager.isOverwirteWaveID)
		{
		}
		else
		{
			// On resume with the wave-id flag, the normal advance is skipped and the saved wave id
			// is restored just below instead, once, with the flag cleared.
			SingletonMonoBehaviour<StageManager>.Instance.AddWaveID();
		}
		
		// リトライ保存
		{
			if( ResumeDataManager.isResume && ResumeDataManager.isOverwirteWaveID)
			{
				ResumeDataManager.ResumeRestoreManager.RestoreWaveID();
				ResumeDataManager.isOverwirteWaveID = false;
			}
		}

		// Leader skill entries are cleared and next-wave status effects run at every wave change,
		// including the one that ends the stage.
		SingletonMonoBehaviour<LeaderSkillManager>.Instance.ClearList();
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_NextWave();

		LHDebug.Log("PhaseEnemyWave");
		if(SingletonMonoBehaviour<StageManager>.Instance.IsNextWave())
		{
			// Reached only when IsNextWave is true, so the BGM fade uses the normal setting and
			// not the last-battle one.
			StartCoroutine( BalanceBGM(BGMType.Play, !StageMan.IsNextWave()) );
		}
		SetSequencePhase(E_PHASE.ENEMY_WAVE);
		// Reset to 0 so the first PhaseFirst of the new wave makes it 1.
		curTurnWave = 0;
		CardMan.ClearCurrentGetFieldCard();

		if(StageMan.IsNextWave())
		{
			// チュートリアルのウェーブ処理
			if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
			{
				SingletonMonoBehaviour<InGameTutorialManager>.Instance.OnNextWave();
			}

			// Building the wave and starting PhaseFirst happen inside the NextWave effect
			// callback, so enemies appear only after the wave transition effect.
			SingletonMonoBehaviour<EffectController>.Instance.NextWave(()=>
				{
					CreateEnemyWave();

					LHDebug.Log("PhaseEnemyWave End");
					StartCoroutine(PhaseFirst());
					LHDebug.Log("WAVE開始");
					// Leader skills with the wave-start condition fire as each new wave begins, in
					// parallel with PhaseFirst.
					StartCoroutine(SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillProcess_Battle_AdditiveAction(LeaderSkillMaster.AdditiveAction_Condition.OnWaveStart, null, null));
				}
			);
			yield return null;
		}
		else
		{
			LHDebug.Log("PhaseEnemyWave End -> GameEnd");
			// No waves remain: in multiplayer this player reports Clear, waits until all players
			// have done so, reports ClearedDead and clears IsPlayerDead.
			if( IsMulti() )
			{
				yield return StartCoroutine( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutWarning_Wait());
				SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OnDisp();

				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.Clear, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait(InGameNetWorkManager.GameState.Clear));

				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.ClearedDead, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);

				// IsPlayerDead is cleared so PhaseContinue goes to PhaseEnd's clear branch and not
				// to the continue window.
				IsPlayerDead = false;
				SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OffDisp();
			}
			// With IsPlayerDead false, PhaseContinue only starts PhaseEnd.
			StartCoroutine(PhaseContinue());
		}
	}

	public bool IsMulti()
	{
		// Delegates to InGameNetWorkManager.IsMulti, which decides for the whole match whether
		// multiplayer paths run.
		return InGameNetWorkManager.IsMulti();
	}

	/// <summary>
	/// 役編 敵ウェーブ前
	/// 毎ウェーブごとの法則を作る
	/// </summary>
	IEnumerator PhaseFirst()
	{
		// 進行しているスキル攻撃を止める
		if( CoroutineMan != null) CoroutineMan.Stop_();

		// Damage records from the previous turn are cleared at the start of every turn.
		SingletonMonoBehaviour<DeckData>.Instance.ResetDamage();

		// On resume every skill icon renderer is enabled before cards are dealt.
		if( ResumeDataManager.isResume)
		{
			for( int i = 0; i < SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon.Length; i++)
			{
				SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[i].SetRendererEnable( true);
			}
		}
		
		// ユーザーランダムシード生成
		UserRandom.seed = (int)System.DateTime.Now.Ticks;

		// ランダムシードを保持する
		m_RandNum = UserRandom.seed;

		// Refresh draws the lucky, sealed-unit and sealed-boost indexes from the seed just set,
		// then saves the SET_RANDOM point.
		randomValues.Refresh();

		// ダメージフラグ更新
		SingletonMonoBehaviour<DeckData>.Instance.UpdateDamageFlag();

		//全敵撃破フラグ更新
		SingletonMonoBehaviour<DeckData>.Instance.UpdateEnemyKillFlag();

		//ターントータルダメージ更新
		SingletonMonoBehaviour<EffectController>.Instance.UpdateTurnTotalDamage();

		//初期化
		Reset_AtFirstPhase();

		//スキルのターン操作
		PlayerStatusAilementMaster.CountDownTiming timing;
		// The status countdown timing is chosen here and used later by ReduceTurn, after the cards
		// are dealt.
		timing = PlayerStatusAilementMaster.CountDownTiming.START_PLAYER_TURN;

		// リーダースキルが発動するかどうか
		SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillProcess_Battle_CheckLeaderSkillProbability();

		// リーダースキル・フレンドスキル更新
		SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillProcess_Update_OnPhaseFirst(IsMulti(), string.Empty);

		// ユニットカード取得効果音更新
		SingletonMonoBehaviour<InGameCardManager>.Instance.Reset_IndexSEGetUnitCard();

		//マルチの場合はここでバーの生成
		if( IsMulti() && m_IsFirt == false )
		{
			// One-time multiplayer setup, guarded by m_IsFirt: animator ids, one HP bar per
			// player, leader skill data and the background panel.
			m_MultiInfoOpen = Animator.StringToHash("InfoOpen");
			m_MultiHpBarInfoWindowAnim = m_MultiHpBarInfoWindow.GetComponent<Animator>();

			//バーの表示数
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				// One bar per entry in the player list; bar i is initialized from player i below.
				m_MultiHpBar.Add((MultiPlayer_HpObject)Instantiate(m_MultiHpBar_, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity));
			}

			//バーの初期化
			for (int i = 0; i < m_MultiHpBar.Count; i++)
			{
				MultiPlay_PlayerInfo info = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i];
				m_MultiHpBar[i].Init(info.m_PlayerId, info.m_UserId, info.m_PhotonId, info.m_Type);
				// Each bar is parented under its info slot and given a zero local offset, so it
				// sits exactly at the slot.
				m_MultiHpBar[i].gameObject.transform.parent = m_MultiHpBarInfos[i].transform;
				m_MultiHpBar[i].gameObject.transform.localPosition = new Vector3(0.0f,0.0f, 0.0f);
			}
			
			//リーダースキルのセット
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				// Leader skill data for each player is built from the CharaParam of that player's
				// first card (slot 0).
				LeaderSkillManager.NetWorkLeaderSkillData sdata = new LeaderSkillManager.NetWorkLeaderSkillData(
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_UserId,
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[0].CharaParam
				);
				SingletonMonoBehaviour<InGameManager>.Instance.m_LeaderSkillMan.m_NetWorkLeaderSkillDatas.Add(sdata);
				LHDebug.Log( "########### m_NetWorkLeaderSkillDatas Add " + sdata + " i " + i);
			}

			//背景生成
			m_BgPanelAnim = Instantiate(m_BgPanelPre) as Animator;
			m_InTriggerId = Animator.StringToHash("MultiBgInFlag");

			// Set last so none of this block runs again in later turns.
			m_IsFirt = true;
		}

		//スキルの移動アニメーション
		for( int i = 0; i < SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon.Length ; i++ )
		{
			SkillIconObject icon = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[ i];
			// Every skill icon snaps back to its lower resting position at turn start.
			icon.gameObject.transform.position = SingletonMonoBehaviour<InGameCardManager>.Instance.pos_skillIcon_Under[ i].position;
		}

		// 追加攻撃スコアを初期化する
		{
			CardData[] units = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas( false);
			for( int i = 0; i < units.Length; ++i)
			{
				// Additive attack data is reset on every current unit so scores from the previous
				// turn do not carry over.
				units[i].additiveAttackData.Reset();
			}
		}

		//バフメモリの生成
		for (int i = 0; i < SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon.Length; i++)
		{
			// Clearing m_IsBufEffect means the buff hit effect plays only when this turn sets the
			// flag again.
			SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[i].GetCardData().m_IsBufEffect = false;
		}

		if( IsMulti() )
		{
			for (int i = 0; i < m_MultiBattleSeq.Count; i++)
			{
				for (int j = 0; j < m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas.Length; j++)
				{
					m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[j].m_IsBufEffect = false;
				}
			}

			// Status ailments are sent to the other players after the per-card buff flags are
			// cleared.
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendStatusAilment();
		}

		if( IsMulti() )
		{
			for (int i = 0; i < m_MultiBattleSeq.Count; i++)
			{
				if (m_MultiBattleSeq[i] != null)
				{
					// Every battle sequence from the last attack is told to end its move. Each
					// MoveWait is then awaited in order, and only then are the sequences
					// destroyed.
					m_MultiBattleSeq[i].EndMove();
				}
			}

			for (int i = 0; i < m_MultiBattleSeq.Count; i++)
			{
				yield return StartCoroutine(m_MultiBattleSeq[i].MoveWait()); 
			}

			for( int i = 0; i < m_MultiBattleSeq.Count; i++)
			{
				//バトルスタックを破棄
				if (m_MultiBattleSeq[i] != null)
				{
					Destroy(m_MultiBattleSeq[i].gameObject);
				}
			}
			// HP is synced from the multiplayer data after the sequences are gone.
			SingletonMonoBehaviour<DeckData>.Instance.SetMultiPlayHP();
			//自プレイヤー情報
			m_UnitLayout.transform.position = new Vector3(0.0f, 100.0f, 0.0f);
			HpBarObj.transform.localPosition = new Vector3(0.0f, HpBarObj.transform.localPosition.y, HpBarObj.transform.localPosition.z);

			m_MultiBattleSeq.Clear();

		}

		CardMan.ResetSelectCard();
		CardMan.ClearCurrentGetFieldCard();

		isFinishObjectAppered = false;
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_First();

		// Counts turns within the wave; PhaseEnemyWave reset it to 0.
		curTurnWave++;
		KpiWave.AddTurn();
		SingletonMonoBehaviour<InGameManager>.Instance.id_NormalAttackFirst = null;

		foreach (EnemyData e_data in StageMan.CurEnemyDatas)
		{
			// Each enemy's per-turn damage record is cleared.
			e_data.damagedInfo.Reset();
		}

		//スキルカード配置中はタイマーをストップしておく
		SingletonMonoBehaviour<InGameTimerUI>.Instance.isWaitForStartCountDown = true;

		// 最初のフェーズ
		LHDebug.Log("PhaseFirst");
		// Entering FIRST runs the enemy countdowns, buff icon refresh and boost card cleanup in
		// SetSequencePhase.
		SetSequencePhase(E_PHASE.FIRST);

		//エフェクトが終了するのを待つ
		yield return StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.IsActionEnd());

		//スキルカードカード生成
		if( !ResumeDataManager.isResume)
		{
			// Cards are dealt on a fresh game, or on resume unless
			// isChange_CardSetting_ToGameBeginning is set: fresh → dealt, resume with flag false →
			// dealt, resume with flag true → skipped.
			yield return StartCoroutine(CardMan.StartCardSetting());
		}
		else if( !ResumeDataManager.isChange_CardSetting_ToGameBeginning)
		{
			yield return StartCoroutine(CardMan.StartCardSetting());
		}

		if( ResumeDataManager.isResume)
		{
			for( int i = 0; i < SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon.Length; i++)
			{
				SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[i].SetRendererEnable( true);
			}
		}
		else
		{
			for( int i = 0; i < SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon.Length; i++)
			{
				SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[i].SetRendererEnable( true);
			}
		}

		// チュートリアル優先フェーズのチュートリアル処理
		SingletonMonoBehaviour<InGameTutorialManager>.Instance.TutorialProcess_FirstPhase();

		//スキルのターン操作
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ReduceTurn(timing);
		// Status ailment turns are reduced before unit skill countdowns advance.
		SingletonMonoBehaviour<SkillManager>.Instance.CountDown ();


		// ブーストスキルカードの回転
		SingletonMonoBehaviour<InGameCardManager>.Instance.TurnUp_AllBoostCard();

		LHDebug.Log("PhaseFirst End");

		// 状態異常ターン減少
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_AtEndFirstPhase();

		// リーダースキルの発動ターン管理
		yield return StartCoroutine(SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillProcess_CheckTurnStart());

		//次ターンスキル処理
		if (SingletonMonoBehaviour<SkillManager>.Instance.IsNextTurnSkill)
		{
			// Skills queued for the next turn run here. If they destroy every enemy, the code
			// waits 0.7 s, starts the next wave and ends this coroutine so PhasePlay never starts.
			yield return StartCoroutine( SingletonMonoBehaviour<SkillManager>.Instance.NextTurnSkill());

			//スキル全滅で次ウェーブチェック
			if (SingletonMonoBehaviour<StageManager>.Instance.IsDestruction())
			{
				yield return new WaitForSeconds(0.7f);
				StartCoroutine(PhaseEnemyWave());
				yield break;
			}
		}

		// プレイフェーズへ
		StartCoroutine(PhasePlay());

		// エネミースキル決定
		if( ResumeDataManager.isResume && ResumeDataManager.isOverwriteEnemySkillID)
		{
			// This step runs after PhasePlay was started and reached its first yield, so enemy
			// skills are chosen, or restored on resume, while the play phase is already active.
			ResumeDataManager.isOverwriteEnemySkillID = false;
			ResumeDataManager.ResumeRestoreManager.RestoreEnemySkillID();
		}
		else
		{
			foreach (EnemyData ed in StageMan.CurEnemyDatas)
			{
				ed.InitSkill();
			}
		}
		// The chosen enemy skills are saved so a resume can restore them.
		ResumeDataManager.Save(ResumeDataManager.SavePoint.SELECT_ENEMYSKILL);

		// ターンタイマーの上部ウィンドウ表示
		if( ResumeDataManager.isResume)
		{
			// タイマー表示するかどうか
			if( ResumeDataManager.isShowTimer)
			{
				// On resume the timer window is skipped once when isShowTimer is false, and the
				// flag is set true again so later turns show it.
				SingletonMonoBehaviour<InGameTimerUI>.Instance.SetTimerWindow_Upper();
			}
			// 初期化
			else
			{
				ResumeDataManager.isShowTimer = true;
			}
		}
		else
		{
			SingletonMonoBehaviour<InGameTimerUI>.Instance.SetTimerWindow_Upper();
		}

		yield return new WaitForSeconds(0.5f);

		// クリティカル表示
		int index_lucky;
		// Lucky index source: the saved value on resume with the flag set, a fixed tutorial slot,
		// or otherwise a random draw between 0 and 6, matching the six skill icons.
		if( ResumeDataManager.isResume && ResumeDataManager.isOverwriteLuckyIndex)
		{
			ResumeDataManager.ResumeRestoreManager.RestoreLuckyIndex( out index_lucky);
			ResumeDataManager.isOverwriteLuckyIndex = false;
		}
		else
		{
			// チュートリアル時は指定位置
			if( SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
			{
				index_lucky = SingletonMonoBehaviour<InGameTutorialManager>.Instance.GetLuckyMonsterIndex();
			}
			else
			{
				index_lucky = UserRandom.Range(0, 6);
			}
		}

		// The mark is placed, then the SET_LUCKY point is saved.
		SetLuckyMonster( index_lucky);
		ResumeDataManager.Save(ResumeDataManager.SavePoint.SET_LUCKY);

		yield return new WaitForSeconds( 0.3f);
		SingletonMonoBehaviour<InGameCardManager>.Instance.Highlight_ReadySkillIcons();

		if( SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial && SingletonMonoBehaviour<InGameTutorialManager>.Instance.isAutoFieldCardSign)
		{
			// In tutorial auto-sign mode every field card plays its sign animation 40 ms later.
			StartCoroutine( Helper.WaitAction( 40f/1000.0f, () => {
				foreach( InGameCardManager.FieldCardLineInfo fieldLine in SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos)
				{
					fieldLine.card_now.CardObj.PlayAnimator_CardSign(0.0f);
				}
			}));
		}

		// チュートリアルのフィールドカード処理
		if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
		{
			SingletonMonoBehaviour<InGameTutorialManager>.Instance.OnSetFieldCard();
		}

		// リーダースキルの停止状態確認・リーダースキルボタンの色更新
		SingletonMonoBehaviour<LeaderSkillManager>.Instance.EntryPoint_LeaderSkill_Refresh( LeaderSkillManager.CorrectionPhase.FIRST);
	}

	/// <summary>
	/// ターン開始時に呼び出される初期化処理
	/// </summary>
	public void Reset_AtFirstPhase()
	{
		// Cleared here and set again only by SetLuckyMonster. PhaseFirst and KillAllEnemy both
		// call this method.
		isLuckyMonsterActive = false;

		SingletonMonoBehaviour<InGameManager>.Instance.item_dropped = false;
		if (SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem.Count > 0)
		{
			for( int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem.Count ; ++i)
			{
				// The double negation uses UnityEngine.Object's implicit bool conversion, so
				// entries that are null or already destroyed are skipped.
				if( !!SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem[ i])
				{
					Destroy( SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem[ i]);
				}

			}
			SingletonMonoBehaviour<InGameManager>.Instance.obj_droppedItem.Clear();
		}

		CardMan.ClearCurrentGetFieldCard();

		CardData[] cards = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas( false);
		for (int i=0; i < cards.Length; i++)
		{
			// Attack data on every current unit is reset for the new turn.
			cards[ i].ResetAttackDatas();
		}


		if( ResumeDataManager.isResume)
		{
			// On resume the unit skill count override applies only to the first turn, so its flag
			// is dropped here.
			ResumeDataManager.isOverwriteUnitSkillCount = false;
		}
	}

	IEnumerator PhaseDrawCard()
	{
		// Waits one frame and then starts a new turn.
		yield return null;
		StartCoroutine(PhaseFirst());
	}

	public void ForcePlayerDead()
	{
		// Marks the player dead and hands control to PhaseContinue, bypassing the enemy turn.
		IsPlayerDead = true;
		StartCoroutine(PhaseContinue());
	}

	/// <summary>
	/// プレイヤー死亡チェック
	/// </summary>
	public IEnumerator CheckPlayerDead()
	{
		// In both modes, an afterHp of zero or less marks the player dead and runs PhaseContinue
		// to its end before returning.
		if( IsMulti() )
		{
			if (SingletonMonoBehaviour<DeckData>.Instance.afterHp <= 0)
			{
				IsPlayerDead = true;
				yield return StartCoroutine(PhaseContinue());
			}
		}
		else
		{
			if (SingletonMonoBehaviour<DeckData>.Instance.afterHp <= 0 )
			{
				IsPlayerDead = true;
				yield return StartCoroutine(PhaseContinue());
			}
		}
		yield return null;
	}

	private IEnumerator PhasePlay()
	{
		// エネミースキルの発動チェック
		if( SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance != null && SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance.isWaitActiveSkillIncrement)
		{
			// The pending enemy active skill increment is consumed once, here at the start of
			// play.
			SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance.isWaitActiveSkillIncrement = false;
			SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance.Increment_ActiveSkillID();
		}

		// カード取得演出
		SingletonMonoBehaviour<InGameCardManager>.Instance.StartFieldCardGet( 0.8f);

		// BGM
		StartCoroutine( BalanceBGM(BGMType.Play, !StageMan.IsNextWave()));

		//ゲームプレイフェーズ
		SetSequencePhase(E_PHASE.PLAY);

		// Multiplayer: copies slot 5's skill count from the network data and sends battle-start
		// false. It then hides the stock until every player reaches Solitaire_Start, reports the
		// state and opens the HP info window.
		if( IsMulti() )
		{
			CardMan.SkillIcon[ 5].GetCardData().skillCount = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[5].skillCount;
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_IsBattleStart( false);
			SingletonMonoBehaviour<InGameCardManager>.Instance.LayoutStock.SetActive(false);
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.Solitaire_Start
																						, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			yield return StartCoroutine( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait( InGameNetWorkManager.GameState.Solitaire_Start));
			SingletonMonoBehaviour<InGameCardManager>.Instance.LayoutStock.SetActive(true);
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.Solitaire_Start, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			SingletonMonoBehaviour<InGameManager>.Instance.MultiPlayerInfo(true);

		}

		// Standby support is reset each turn before the player acts.
		m_StandbySkillMan.ResetSupport();

		// プレイヤーHPバーの表示
		m_PlayerBoard_Bg.gameObject.SetActive(true);

		CardMan.ResetTimerGaugeFlag();
		m_TimerObject.gameObject.SetActive(false);

		//HPを見せるパネルイン
		m_PlayerBoard_Bg.SetInPanel();

		//タイマー表示
		m_TimerCount.SetActive(true);

		//先に全ての状態をリセットする
		ActiveSkillBufIconAnimationReset();
		
		// The whole player input turn happens inside WaitForPlay; GamePlayEndState, read below,
		// records how it ended.
		yield return StartCoroutine(CardMan.WaitForPlay());

		//行動指針パネルアウト
		m_PlayerBoard_Bg.SetOutPanel();
		m_TimerObject.gameObject.SetActive(false);

		// The poison icon is faded out once no poison stock turns remain.
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetTurnLeft(PlayerStatusAilement.STATUS.POISON_STOCK) == 0)
		{
			buffIcon_poison.SetAlpha(0.0f);
		}

		Debug.Log( "PhasePlay End");

		//スキル使用直後の一部状態異常を減らす
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_PlayEnd();

		// The lucky mark is hidden once input ends, whether or not it was collected.
		HideLuckyMonsterMark();

		//マルチの場合はここで通信を待つ
		if( IsMulti() )
		{
			// The master draws a value between 1 and 10000 and sends it as the seed. Everyone then
			// waits for Solitaire_Fin, and SetRandSeed copies RandNum into UserRandom.seed.
			if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
			{
				int rand = UserRandom.Range( 1, 10000);
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendRandomSeed( rand);
			}

			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_IsBattleStart(true);
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.Solitaire_Fin, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait(InGameNetWorkManager.GameState.Solitaire_Fin));

			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.Solitaire_Fin, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);

			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				// Read flags are cleared on every player before the damage RPC exchange, which
				// CheckRpcRead waits on later.
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_Read = false;
			}

			// ランダムシードを取得する
			SetRandSeed();
		}

		//どのプレイ終了状態か調べて分岐させる
		switch (CardMan.GamePlayEndState)
		{
			//通常の攻撃
			case InGameCardManager.E_PLAY_END_STAT.E_PLAY_END_STAT_ATTACK:

				// A normal attack: the attack runs to the end, then AttackNextPhase decides
				// between enemy turn, next wave or continue.
				if( IsMulti() )
				{
					yield return StartCoroutine( PhaseMultiAttack());
					StartCoroutine(AttackNextPhase());
				}
				else
				{
					LHDebug.Log("####### PhaseAttack 1");
					yield return StartCoroutine( PhaseAttack());
					StartCoroutine(AttackNextPhase());
				}
				break;
			//攻撃してドロー可能
			case InGameCardManager.E_PLAY_END_STAT.E_PLAY_END_STAT_ATTACK_REFRESH:

				if( IsMulti() )
				{
					yield return StartCoroutine( PhaseMultiAttack());
				}
				else
				{
					yield return StartCoroutine( PhaseAttack());
				}
				StartCoroutine(AttackNextPhase());
				break;
			//攻撃してゲームクリア
			case InGameCardManager.E_PLAY_END_STAT.E_PLAY_END_STAT_COMPLETE:

				if( IsMulti() )
				{
					yield return StartCoroutine( PhaseMultiAttack());
				}
				else
				{
					yield return StartCoroutine( PhaseAttack());
				}

				// When the play ended as COMPLETE, AttackNextPhase starts only if every enemy died
				// during the attack; otherwise no further phase is started from here.
				if (IsEnemyDead)
				{
					// 全てのエネミーが倒れた
					StartCoroutine(AttackNextPhase());
				}
				break;
			//使用したらスキルターンを使い切った
			case InGameCardManager.E_PLAY_END_STAT.E_PLAY_END_STAT_SKILL:
				// Both skill outcomes go to PhaseSkill, which picks the next phase itself through
				// CheckSkillFase.
				yield return StartCoroutine(PhaseSkill());
				break;
			//使えるスキルカードがなくなった
			case InGameCardManager.E_PLAY_END_STAT.E_PLAY_END_STAT_SKILL_REFRESH:
				yield return StartCoroutine(PhaseSkill());
				break;
		}
	}

	private IEnumerator PhaseMultiAttack()
	{
		// Cleared at the start; set below only when some player's sequence reports every enemy
		// dead.
		IsEnemyDead = false;
		SingletonMonoBehaviour<LeaderSkillManager>.Instance.EntryPoint_LeaderSkill_Refresh( LeaderSkillManager.CorrectionPhase.ATTACK);
		
		m_BgPanelAnim.SetBool(m_InTriggerId,true);

		//スタンバイスキルを先にセットしておく
		for (int i = 0; i < InGameManager.Instance.CardMan.SkillIcon.Length; i++)
		{

			// Standby skills are assigned from every skill icon before the attack runs.
			SingletonMonoBehaviour<InGameManager>.Instance.m_StandbySkillMan.SetStandBySkill(
				SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData(),
				i);
		}

		StartCoroutine( BalanceBGM(BGMType.Attack, !StageMan.IsNextWave()) );

		LHDebug.Log("PhaseAttack");
		// In multiplayer ATTACK is set before any effects play, while PhaseAttack sets it only
		// after the unit and standby shows.
		SetSequencePhase(E_PHASE.ATTACK);

		foreach (InGameCardManager.CardInfo info in CardMan.Cards)
		{
			info.SetSortingLayerName("Default");
		}

		SingletonMonoBehaviour<EffectController>.Instance.CleraBatttleParam();

		//オーラエフェクトの再生
		SingletonMonoBehaviour<EffectController>.Instance.AuraEffectInit();

		//マルチ対象プレイヤーのバトルスタック生成
		for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
		{
			// One sequence per player at that player's layout position; m_BattleLayout needs at
			// least as many entries as there are players.
			m_MultiBattleSeq.Add((BattleSequence)Instantiate(m_MultiBattle, m_BattleLayout[i].transform.position, Quaternion.identity));
		}
		// Moves the local unit layout and HP bar offscreen (x 1000 and -1000) while the sequences
		// play; PhaseFirst moves them back to x 0.
		m_UnitLayout.transform.position = new Vector3(1000.0f, 100.0f, 0.0f);
		HpBarObj.transform.localPosition = new Vector3(-1000.0f, HpBarObj.transform.localPosition.y, HpBarObj.transform.localPosition.z);

		//バトルスタックの初期化
		LHDebug.Log("####### m_MultiBattleSeq.Count " + m_MultiBattleSeq.Count);
		for (int i = 0; i < m_MultiBattleSeq.Count; i++)
		{
			MultiPlay_PlayerInfo info = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i];
			// Sequence i is initialized from player i's attack count, active skill flag and ids.
			m_MultiBattleSeq[i].Init(info.m_PlayerId, info.m_AttackCount, info.m_IsActiveSkill, 0,info.m_UserId, info.m_PhotonId);
		}

		for (int i = 0; i < m_MultiBattleSeq.Count; i++)
		{
			for (int j = 0; j < m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas.Length; j++)
			{
				m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[j].m_IsBufEffect = false;
			}
		}

		//全てのバトルデータをセットしている状態であることをここで待つ
		yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait(InGameNetWorkManager.GameState.PlayerAttack_Start));

		// After all players reach PlayerAttack_Start, each sequence's move, icon move and sortie
		// bonus effect are awaited one sequence at a time, in player order.
		for (int i = 0; i < m_MultiBattleSeq.Count; i++)
		{
			yield return StartCoroutine(m_MultiBattleSeq[i].MoveWait()); 
		}

		for (int i = 0; i < m_MultiBattleSeq.Count; i++)
		{
			yield return StartCoroutine(m_MultiBattleSeq[i].StartIconMoveWait()); 
		}

		for (int i = 0; i < m_MultiBattleSeq.Count; i++)
		{
			yield return StartCoroutine(m_MultiBattleSeq[i].SortieBonusesEffectWait()); 
		}
		
		// Buff icon states from the network data are applied to every sequence's icons before
		// damage is shown.
		BufIconAnimation_Multi();

		bool enemyDead = false;
		//アクティブスキルを送信
		BattleLogic.AttackInfo[] infos_Active = null;
		int[] damage_Active = null;
		int recover_Active = 0;
		//マルチの場合はもんがパレットは5に固定
		int momongaIdIcon = 5;

		// Only when this player used an active skill: damage comes from slot 5, one value per
		// attack info, and recovery is added only for a Recovery element skill.
		if( CardMan.MultiActiveSkill )
		{
			infos_Active = SingletonMonoBehaviour<BattleLogic>.Instance.SkillAttackMulti(momongaIdIcon , SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			damage_Active = new int[infos_Active.Length];
			for (int i = 0; i < infos_Active.Length; i++)
			{
				damage_Active[i] = infos_Active[i].damageC.damage_last;
			}
			SkillMaster.Param param = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[momongaIdIcon].SkillParam;
			if (param.element == SkillMaster.Element.Recovery)
			{
				recover_Active = SingletonMonoBehaviour<BattleLogic>.Instance.MultiActiveSkillRecoveryCalc( momongaIdIcon, param, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			}
		}
		// Sent in every case; without an active skill the damage is null and recovery 0, so every
		// client still answers the exchange.
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendActiveSkillAttackDamage(momongaIdIcon, damage_Active, recover_Active);

		// Waits until the network manager reports that all damage RPCs were read, then syncs on
		// ActiveSkill_Calc.
		while (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.CheckRpcRead())
		{
			LHDebug.Log("######## CheckRpcRead() SendActiveSkillAttackDamage");
			yield return null;
		}

		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.ActiveSkill_Calc
																						, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);

		yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait(InGameNetWorkManager.GameState.ActiveSkill_Calc));

		// Each player's active skill plays in order; the loop stops at the first one that kills
		// every enemy and records it in IsEnemyDead.
		for( int i = 0; i < m_MultiBattleSeq.Count; i++)
		{
			m_AttackUser = m_MultiBattleSeq[i].UserId;
			SingletonMonoBehaviour<EffectController>.Instance.m_AttackerPos = m_MultiBattleSeq[i].m_Icon;
			yield return StartCoroutine(m_MultiBattleSeq[i].ActiveSkillAttack());

			if (m_MultiBattleSeq[i].IsEnemyDead)
			{
				IsEnemyDead = enemyDead = m_MultiBattleSeq[i].IsEnemyDead;
				break;
			}
		}

		// Standby support and normal attacks happen only if active skills left enemies alive.
		if (!enemyDead)
		{
			for (int i = 0; i < m_MultiBattleSeq.Count; i++)
			{
				m_AttackUser = m_MultiBattleSeq[i].UserId;
				yield return StartCoroutine(m_MultiBattleSeq[i].WaitingStandbySkillSupport());
			}

			//発生したスキルダメージを送る
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
			{
				// Only the master runs the automatic damage calculation.
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlayDamageCalc();
			}

			int skillIconNum = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas.Length;
			for (int j = 0; j < skillIconNum; j++)
			{
				//とりあえずスタンバイスキル時は単体攻撃ある前提で作成
				BattleLogic.AttackInfo[] sinfos = null;
				BattleLogic.AttackInfo[] infos = null;
				int[] damage = null;
				int[] standbydamage = null;
				int recover = 0;

				// Standby damage is computed only for special slots; for a Momonga slot the
				// parameter is replaced by the Momonga master row indexed by StandBySkillId.
				if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[j].IsSpecial )
				{
					StandBySkillMaster.Param param = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[j].StandBySkillParam;

					if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[j].m_IsMomonga)
					{
						int id = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[j].StandBySkillId;
						param = SingletonMonoBehaviour<StandBySkillManager>.Instance.MomongaSkill_S_Master.sheets[0].list[id];
					}

					sinfos = SingletonMonoBehaviour<BattleLogic>.Instance.MultiStandBySkillAttackCalcDamage(
						param,
						j,
						SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray(),
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId
					);
					standbydamage = new int[sinfos.Length];
					for (int i = 0; i < sinfos.Length; i++)
					{
						standbydamage[i] = sinfos[i].damageC.damage_last;
					}

					// Standby recovery is added only when the standby parameter reports
					// IsRecovery.
					if (param.IsRecovery())
					{
						recover = SingletonMonoBehaviour<BattleLogic>.Instance.MultiStandBySkillRecoveryCalc(j, param,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
					}
				}

				// Normal attack damage for slot j against all current enemies, one value per
				// attack info.
				CharaMaster.Param cparam = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[j].CharaParam;
				infos = SingletonMonoBehaviour<BattleLogic>.Instance.MultiAttackCalcDamage(
					j,
					SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray(),
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId,
					cparam
				);

				damage = new int[infos.Length];
				for(int i=0; i < infos.Length; i++)
				{
					damage [i] = infos[i].damageC.damage_last;
				}

				// Sends slot j's normal damage, standby damage (null when not special) and
				// recovery.
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendAttackDamage(j,damage,standbydamage,recover,true);
			}

			//計算データが送られて来るのを待つ
			while (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.CheckRpcRead())
			{
				LHDebug.Log("######## CheckRpcRead() SendAttackDamage");
				yield return null;
			}
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.PlayerAttack_Calc
																							, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait(InGameNetWorkManager.GameState.PlayerAttack_Calc));

			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.PlayerAttack_Calc, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);

			// Each player's normal attack plays in order. The attack count and last attacker are
			// set in DeckData first, and the loop stops at the first sequence that kills every
			// enemy.
			for (int i = 0; i < m_MultiBattleSeq.Count; i++)
			{
				m_AttackUser = m_MultiBattleSeq[i].UserId;

				//アタックナンバー
				SingletonMonoBehaviour<InGameManager>.Instance.id_NormalAttackFirst = null;
				SingletonMonoBehaviour<DeckData>.Instance.AttackUnitNum = m_MultiBattleSeq[i].AttackCount;

				// 最後に攻撃するユニットを探す
				int ret = -1;
				// Scans slots from last to first for the last attacker: attack flags [T,F,T,F,F,F]
				// give 2, and no attacker gives -1.
				for( int j = m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas.Length-1; j >= 0; --j)
				{
					CardData attacker = m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[j];
					if( attacker.IsAttack)
					{
						ret = j;
						break;
					}
				}
				SingletonMonoBehaviour<DeckData>.Instance.LastAttackUnitId = ret;


				SingletonMonoBehaviour<EffectController>.Instance.m_AttackerPos = m_MultiBattleSeq[i].m_Icon;
				yield return StartCoroutine(m_MultiBattleSeq[i].Attack());

				if (m_MultiBattleSeq[i].IsEnemyDead)
				{
					IsEnemyDead = enemyDead = m_MultiBattleSeq[i].IsEnemyDead;
					break;
				}
			}
			// Restored to the local user after all sequences have acted.
			m_AttackUser = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;
		}
		LHDebug.Log("####### IsEnemyDead  " + IsEnemyDead + " enemyDead " + enemyDead);

		// After PlayerAttack_Fin the master sends the enemy states, and everyone waits for
		// EnemyStateSend before dead enemies are animated.
		yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait(InGameNetWorkManager.GameState.PlayerAttack_Fin));

		
		HostSendEnemyData();

		yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait(InGameNetWorkManager.GameState.EnemyStateSend));

		for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
		{
			if (SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].obj != null && !SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].isAlive)
			{
				// Each enemy that has an object but is no longer alive plays its death, one at a
				// time.
				yield return StartCoroutine(SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].obj.PlayDead(true));
			}
		}

		// アイテムドロップ演出＆取得
		if (SingletonMonoBehaviour<InGameManager>.Instance.item_dropped)
		{
			// A one-second pause comes before the item collection effect when something dropped.
			yield return new WaitForSeconds(1f);
			yield return StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.PlayItemCollection());
		}

		m_AttackUser = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;

		SingletonMonoBehaviour<DeckData>.Instance.SetMultiPlayHP();


	}

	public IEnumerator AttackNextPhase()
	{
		// Once an attack finishes, these resume overrides no longer apply to later turns.
		if( ResumeDataManager.isResume)
		{
			ResumeDataManager.isChange_CardSetting_ToGameBeginning = false;
			ResumeDataManager.isActive_BgAnimation = true;
			ResumeDataManager.isSetFieldCardAreaIn = false;
		}
		// Every enemy is dead: the wave ends in KPI, and after 0.5 s every icon goes back to its
		// lower position, becomes visible, and the next wave starts.
		if (IsEnemyDead)
		{
			if( IsMulti() )
			{
				m_BgPanelAnim.SetBool(m_InTriggerId,false);
			}
			KpiWave.EndWave();

			// 全てのエネミーが倒れた
			yield return new WaitForSeconds(0.5f);


			// スキルアイコンを元の位置に戻す
			for (int i = 0; i < SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon.Length; i++)
			{
				SkillIconObject icon = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[i];
				icon.gameObject.transform.position = SingletonMonoBehaviour<InGameCardManager>.Instance.pos_skillIcon_Under[ i].position;

				icon.SetVisible( true);
			}
			StartCoroutine(PhaseEnemyWave());
		}
		else
		{
			// The enemy turn runs first; its callback sets IsPlayerDead.
			yield return StartCoroutine(PhaseEnemy());

			if( IsMulti() )
			{
				for (int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.m_MultiBattleSeq.Count; i++)
				{
					//HP情報が古く見えてしまうから一度ここで情報を更新しておく
					SingletonMonoBehaviour<InGameManager>.Instance.m_MultiBattleSeq[i].UpdateHp();
				}
				//プレイヤーの生存を判定する
				if (IsPlayerDead)
				{
					IsPlayerDead = true;
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.Continue_Check, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
					// A dead player reports Continue_Check. The master runs PhaseContinue here and
					// waits for it, and a non-master reports Continue_Check_Fin at once.
					if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster() )
					{
						yield return StartCoroutine(PhaseContinue());
					}
					else
					{
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.Continue_Check_Fin, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
					}
				}
				else
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.Continue_Check_Fin, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				}

				// After the continue step, dead checks run, every HP bar updates and hides its
				// skill display, and all players wait for Continue_Check_Fin.
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlayDeadCheck();
				for( int i = 0; i < m_MultiHpBar.Count; ++i)
				{
					m_MultiHpBar[ i].UpdateHp();
					m_MultiHpBar[ i].SkillDisplayOff();
				}
				yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait(InGameNetWorkManager.GameState.Continue_Check_Fin));

				SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OffDisp();

				m_BgPanelAnim.SetBool(m_InTriggerId,false);

				// Still dead after the continue step: Dead is reported, all players are awaited,
				// and PhaseEnd starts.
				if (IsPlayerDead)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.Dead, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
					yield return SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerCustomPropertiesUpDateWait(InGameNetWorkManager.GameState.Dead);

					IsPlayerDead = true;
					StartCoroutine(PhaseEnd());
					LHDebug.Log("MultiPlay_PlayerInfo.BattleState.Dead  2");
				}
				else if (IsEnemyDead = StageMan.IsDestruction())
				{
					// The condition above also stores IsDestruction's result in IsEnemyDead. A
					// wave wiped out during the enemy turn therefore waits 0.5 s and goes to the
					// next wave; otherwise a new turn begins.
					yield return new WaitForSeconds(0.5f);
					StartCoroutine(PhaseEnemyWave());
				}
				else
				{
					StartCoroutine(PhaseFirst());
				}
			}
			else
			{
				if (IsPlayerDead)
				{
					// Solo: death goes to the continue window, a destroyed wave to the next wave,
					// anything else to a new turn.
					StartCoroutine(PhaseContinue());
				}
				else if (IsEnemyDead = StageMan.IsDestruction())
				{
					yield return new WaitForSeconds(0.5f);
					StartCoroutine(PhaseEnemyWave());
				}
				else
				{
					StartCoroutine(PhaseFirst());
				}
			}
		}
	}


	/// <summary>
	/// 攻撃フェーズ
	/// </summary>
	/// <returns></returns>
	public IEnumerator PhaseAttack()
	{
		// The resume flag protecting restored icon visibility is dropped at the first attack.
		if( ResumeDataManager.isResume && ResumeDataManager.isDisableRefreshSkillIconShow)
		{
			ResumeDataManager.isDisableRefreshSkillIconShow = false;
		}
		//アタックナンバー
		SingletonMonoBehaviour<DeckData>.Instance.AttackUnitNum = SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount();

		// The last attacking slot index goes into DeckData for use during the attack.
		SingletonMonoBehaviour<DeckData>.Instance.LastAttackUnitId = SingletonMonoBehaviour<InGameCardManager>.Instance.GetLastAttackUnitIndex();
		
		// A zero-second wait still yields, so the code below runs on a later frame.
		yield return new WaitForSeconds(0.0f);

		//オーラエフェクトの再生
		SingletonMonoBehaviour<EffectController>.Instance.AuraEffectInit();

		// リーダースキルの停止状態確認・リーダースキルボタンの色更新
		SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillProcess_Update_OnPhaseAttack( false, string.Empty);
		SingletonMonoBehaviour<LeaderSkillManager>.Instance.EntryPoint_LeaderSkill_Refresh( LeaderSkillManager.CorrectionPhase.ATTACK );

		//スタンバイスキルを先にセットしておく
		for (int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length; i++)
		{
			// Every slot's standby skill is assigned before the shows and the attack.
			SingletonMonoBehaviour<InGameManager>.Instance.m_StandbySkillMan.SetStandBySkill(
				SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData(),
				i);
		}

		// 攻撃ユニットがなければ演出はスキップする
		if (SingletonMonoBehaviour<DeckData>.Instance.AttackUnitNum > 0)
		{
			// With no attacking units, the attack BGM, the attack-unit show and the standby show
			// are all skipped.
			StartCoroutine( BalanceBGM(BGMType.Attack, !StageMan.IsNextWave()) );

			// 通知演出
			yield return new WaitForSeconds(0.000f);

			yield return StartCoroutine(PhaseShowAttackUnit());

			yield return StartCoroutine(PhaseShowStandbySkill());
		}

		LHDebug.Log("PhaseAttack");
		// Set after the shows. SetSequencePhase does nothing for ATTACK beyond recording it.
		SetSequencePhase(E_PHASE.ATTACK);

		foreach (InGameCardManager.CardInfo info in CardMan.Cards)
		{
			info.SetSortingLayerName("Default");
		}

		// Runs the attack effects and waits for their completion callback.
		yield return StartCoroutine(WaitForAttack());

		LHDebug.Log("PhaseAttack End");
	}

	IEnumerator WaitForAttack()
	{
		bool is_end = false;
		// Cleared first; the attack effect's callback reports whether every enemy died.
		IsEnemyDead = false;
		System.Action<bool> E = (f) =>
		{
			is_end = true;
			IsEnemyDead = f;
		};
		// Attacks the selected enemy with the field card object; 0 is passed as the last argument.
		SingletonMonoBehaviour<EffectController>.Instance.AttackPlayer(CardMan.GetGetFieldCardObject(), CardMan.SelectEnemy, E,0);
		while (is_end == false) { yield return null; }

		// Queued next-turn skills set the flag that PhaseFirst checks to run NextTurnSkill.
		if(SingletonMonoBehaviour<SkillManager>.Instance.nextTurnSkills.Count > 0 )
		{
			SingletonMonoBehaviour<SkillManager>.Instance.IsNextTurnSkill = true;
		}
	}

	IEnumerator PhaseShowAttackUnit()
	{
		LHDebug.Log("PhaseShowAttackUnit");
		// Records SHOW_ATTACKUNIT while the attack power show runs.
		SetSequencePhase(E_PHASE.SHOW_ATTACKUNIT);
		yield return StartCoroutine(WaitForShowAttackUnit());
		LHDebug.Log("PhaseShowAttackUnit End");
	}

	IEnumerator PhaseShowStandbySkill()
	{
		LHDebug.Log("PhaseShowStandbySkill");
		SetSequencePhase(E_PHASE.SHOW_STANDBYSKILL);

		// The effect controller's attack counter is reset before the standby show starts.
		SingletonMonoBehaviour<EffectController>.Instance.AttackCount = 0;

		yield return StartCoroutine(WaitForShowStandbySkill());
		LHDebug.Log("PhaseShowStandbySkill End");
	}

	/// <summary>
	/// Raises the leader (slot 0) and friend (slot 5) icons by 40 units over 0.05 s with a slow
	/// flash, each only when its skill id is nonzero, its skill is running and the slot attacks.
	/// </summary>
	IEnumerator MoveUP_Friend_Leader_SkillIcon()
	{
		float time = 0.05f;
		float y = 40f;

		SkillIconObject leaderIcon = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[0];
		SkillIconObject friendIcon = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[5];

		if( SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillIDSingle != 0 && SingletonMonoBehaviour<LeaderSkillManager>.Instance.isRun_LeaderSkill && leaderIcon.GetCardData().IsAttack)
		{
			StartCoroutine( leaderIcon.PlayFlash_Slow(4.0f, 1.0f));
			StartCoroutine(leaderIcon.gameObject.transform.MoveToY(leaderIcon.transform.position.y + y, time));
		}

		if( SingletonMonoBehaviour<LeaderSkillManager>.Instance.FriendSkillIDSingle != 0 && SingletonMonoBehaviour<LeaderSkillManager>.Instance.isRun_FriendSkill && friendIcon.GetCardData().IsAttack)
		{
			StartCoroutine( friendIcon.PlayFlash_Slow(4.0f, 1.0f));
			StartCoroutine(friendIcon.gameObject.transform.MoveToY(friendIcon.transform.position.y + y, time));
		}
		yield return new WaitForSeconds(time);
	}

	#region　ラッキーモンスターマーク
	/// <summary>
	/// ラッキーモンスターマーク
	/// </summary>
	public GameObject LuckyMonster
	{
		// Created in Start from the normal or tutorial prefab and reused every turn.
		get { return obj_luckyMonster; }
	}

	[System.NonSerialized]
	GameObject obj_luckyMonster;

	[HeaderAttribute("ラッキーモンスターマーク")]
	[SerializeField]
	GameObject prefab_luckyIcon = null;

	[HeaderAttribute("ラッキーモンスターマーク(チュートリアル)")]
	[SerializeField]
	GameObject prefab_luckyIconTutorial = null;
	#endregion

	#region　ラッキーモンスター
	/// <summary>
	/// ラッキーモンスター取得時エフェクト
	/// </summary>
	[SerializeField]
	[HeaderAttribute("ラッキーモンスター取得エフェクト")]
	GameObject prefab_GetLuckyMonster = null;
	#endregion

	#region ランダム攻撃力数字
	/// <summary>
	/// アニメーション再生用
	/// </summary>
	[SerializeField]
	[HeaderAttribute("ランダム攻撃力数字アニメーション")]
	GameObject prefab_randomAttackNum = null;

	/// <summary>
	/// ランダム攻撃力数字の表示座標
	/// </summary>
	public static readonly Vector3 POSITIONLOCAL_RANDOMNUMBER		= new Vector3( -16.0f, 70.0f, 0.0f);
	#endregion


	/// <summary>
	/// 人数ボーナス上昇時　攻撃力数字　ジャンプ　速さ
	/// </summary>
	#region 人数ボーナス上昇時　攻撃力数字　ジャンプ　速さ
	[HeaderAttribute("人数ボーナス上昇時　攻撃力数字　ジャンプ　速さ")]
	[SerializeField]
	float time_scale_AttackPowerNumberJump			= 20.0f;

	#endregion

	/// <summary>
	/// 人数ボーナス上昇時　攻撃力数字　ジャンプ　カーブ
	/// </summary>
	#region 人数ボーナス上昇時　攻撃力数字　ジャンプ　カーブ
	[HeaderAttribute("人数ボーナス上昇時　攻撃力数字　ジャンプ　カーブ")]
	[HeaderAttribute("位置")]
	[SerializeField]
	AnimationCurve curve_AttackPowerNumberJump		= null;

	[HeaderAttribute("大きさ")]
	[SerializeField]
	AnimationCurve curveSize_AttackPowerNumberJump	= null;

	#endregion

	/// <summary>
	/// Keeps spawned critical effects in six slots, one per unit index. WaitForShowAttackUnit polls
	/// EndEffects to wait for them to finish.
	/// </summary>
	private class CriticalEffectPool
	{
		GameObject[][] criticalEffects = new GameObject[6][];

		public CriticalEffectPool()
		{
		}

		public void SetEffect(int index, GameObject[] criticalEffect)
		{
			// A slot that already holds effects has them destroyed before the new array replaces
			// them.
			if (criticalEffects[index] != null)
			{
				Destroy(index);
			}
			criticalEffects[index] = criticalEffect;
		}

		public GameObject[] GetEffect(int index)
		{
			return criticalEffects[index];
		}

		public void Destroy(int index_unit)
		{
			// Passes the slot's array, which may be null, to the effect loader and then empties
			// the slot.
			SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.DestroyEffect(criticalEffects[index_unit]);
			criticalEffects[index_unit] = null;
		}

		public void ClearEffects()
		{
			for (int i = 0; i < criticalEffects.Length; i++)
			{
				Destroy(i);
			}
		}

		/// <summary>
		/// Checks only the first object of each filled slot on Animator layer 0: a normalizedTime
		/// below 1 means still playing. Empty slots and objects without an Animator count as
		/// finished, so six empty slots give true.
		/// </summary>
		public bool EndEffects()
		{
			for (int i = 0; i < criticalEffects.Length; i++)
			{
				if (criticalEffects[i] != null)
				{
					Animator ani = criticalEffects[i][0].GetComponent<Animator>();
					if (ani != null)
					{
						if (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
						{
							return false;
						}
					}
				}
			}
			return true;
		}
	}

	//エフェクト変数
	[System.NonSerialized]
	CriticalEffectPool criticalEffectPool = new CriticalEffectPool();

	public GameObject[] GetCriticalEffectObject(int index_unit)
	{
		return criticalEffectPool.GetEffect(index_unit);
	}

	public void AddCriticalEffectObject(int index_unit,GameObject[] criticalEffect)
	{
		criticalEffectPool.SetEffect(index_unit, criticalEffect);
	}

	public void DestroyCriticalEffectObject(int index_unit)
	{
		criticalEffectPool.Destroy(index_unit);
	}

	public void ClearCriticalEffectObject()
	{
		criticalEffectPool.ClearEffects();
	}

	/// <summary>
	/// クリティカルエフェクトが終了しているかどうか
	/// 
	/// 起動してから再生が終わるまではtrueを返さない
	/// </summary>
	/// <returns></returns>
	public bool EndCriticalEffectAnim()
	{
		return criticalEffectPool.EndEffects();
	}

	/// <summary>
	/// Random indexes for the turn. Each is -1 until the first Refresh, and -1 is what
	/// index_boost_sealed keeps when no slot qualifies.
	/// </summary>
	public class RandomValues
	{
		// ラッキーモンスター出現位置
		public int index_unit_lucky			= -1;
		// ランダム・アルティメットシーリング位置
		public int index_unit_sealed		= -1;
		// ブーストシーリング位置
		public int index_boost_sealed		= -1;

		public RandomValues()
		{
		}

		/// <summary>
		/// Called from PhaseFirst right after the seed is set, so every draw here follows that
		/// seed.
		/// </summary>
		public void Refresh()
		{
			index_unit_lucky	= UserRandom.Range( 0, 6);
			index_unit_sealed	= UserRandom.Range( 0, 6);

			// On resume with the flag, the saved sealed-unit index is restored and the flag
			// cleared; otherwise index_unit_lucky is drawn once more.
			if( ResumeDataManager.isResume && ResumeDataManager.isOverwriteIndexUnitSealed)
			{
				ResumeDataManager.isOverwriteIndexUnitSealed = false;
				ResumeDataManager.ResumeRestoreManager.RestoreSealedUnitIndex();
			}
			else
			{
				index_unit_lucky	= UserRandom.Range( 0, 6);
			}


			if( ResumeDataManager.isResume && ResumeDataManager.isOverwriteIndexBoostSealed)
			{
				ResumeDataManager.isOverwriteIndexBoostSealed = false;
				ResumeDataManager.ResumeRestoreManager.RestoreSealedBoostIndex();
			}
			else
			{
				// Candidates for the boost seal are the slots that have a standby skill. Slots 1
				// and 4 qualifying gives a random pick of 1 or 4, one candidate is taken directly,
				// and none gives -1.
				List<int>	sealableBoosts = new List<int>();

				for (int i=0; i < 6; i++)
				{
					if (SingletonMonoBehaviour<SkillManager>.Instance.GetCardData( i).HasStandbySkill)
					{
						sealableBoosts.Add( i);
					}
				}

				if (sealableBoosts.Count > 1)
				{
					index_boost_sealed	= sealableBoosts[ UserRandom.Range( 0, sealableBoosts.Count)];
				}
				else if (sealableBoosts.Count == 1)
				{
					index_boost_sealed	= sealableBoosts[ 0];
				}
				else
				{
					index_boost_sealed	= -1;
				}

				
			}

			// Saved after every index is settled, including the restored ones.
			ResumeDataManager.Save(ResumeDataManager.SavePoint.SET_RANDOM);
		}
	}
	/// <summary>
	/// Backing store for index_luckyMonster, which reads and writes index_unit_lucky.
	/// </summary>
	public RandomValues	randomValues	= new RandomValues();

	/// <summary>
	/// ラッキーモンスターインスタンスの表示
	/// </summary>
	/// <param name="index_luckyMonster"></param>
	public void SetLuckyMonster( int? index_luckyMonster)
	{
		//リトライ時はラッキーモンスターを表示しない
		if (ResumeDataManager.isStartAtAttackPhase)
		{
			// A resume that starts at the attack phase hides the mark and leaves it inactive for
			// the turn.
			SingletonMonoBehaviour<InGameManager>.Instance.LuckyMonster.SetActive(false);
			return;
		}

		// When the tutorial disables the lucky monster, the method returns with
		// isLuckyMonsterActive still false from Reset_AtFirstPhase.
		if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial && SingletonMonoBehaviour<InGameTutorialManager>.Instance.isLuckyMonsterDisabled)
		{
			return;
		}

		isLuckyMonsterActive		= true;
		// A null argument keeps the index Refresh already drew.
		if( index_luckyMonster.HasValue)
		{
			this.index_luckyMonster		=  index_luckyMonster.Value;
		}

		Vector3		pos_target	= SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[ this.index_luckyMonster].transform.position;
		// The mark takes the target icon's x and a fixed y of 112, with z 0.
		obj_luckyMonster.transform.position = new Vector3( pos_target.x, 112.0f, 0.0f);
		obj_luckyMonster.SetActive( true);
		animator_luckyIcon.Play("LuckyIconAnim");
	}

	/// <summary>
	/// ラッキーモンスター獲得時
	/// </summary>
	public void OnGetLuckyMonster()
	{
		// 取得時演出
		GameObject getEffect = Instantiate( prefab_GetLuckyMonster) as GameObject;
		// The pickup effect spawns where the mark stands, and then the mark is hidden.
		getEffect.transform.position = obj_luckyMonster.transform.position;

		HideLuckyMonsterMark();
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.get_lucky);
	}

	public void HideLuckyMonsterMark()
	{
		obj_luckyMonster.SetActive( false);
	}

	[System.NonSerialized]
	Animator animator_luckyIcon;

	[System.NonSerialized]
	bool _isLuckyMonsterActive;
	/// <summary>
	/// True from SetLuckyMonster until the next Reset_AtFirstPhase; IsGetLuckyMonster requires it.
	/// </summary>
	public bool isLuckyMonsterActive
	{
		get { return _isLuckyMonsterActive; }
		private set { _isLuckyMonsterActive = value; }
	}

	public int index_luckyMonster
	{
		get
		{
			// Reads and writes go straight to randomValues.index_unit_lucky, so Refresh and
			// SetLuckyMonster change the same value.
			return randomValues.index_unit_lucky;
		}
	
		set
		{
			randomValues.index_unit_lucky = value;
		}
	}

	public bool IsLuckyMonster( int index_unit)
	{
		return index_unit == index_luckyMonster;
	}

	#region　クリティカル関連

	/// <summary>
	/// clear -> luckyMonsterで設定 -> thisで伝搬させる
	/// </summary>
	public void CalcCriticalChain(int index_unit)
	{
		// まずクリア
		CardData[]	cards = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false);
		// Every unit's critical flag is reset first, so a turn without the lucky monster ends with
		// no criticals.
		int cnt = cards.Length;

		for (int i=0; i < cards.Length; i++)
		{
			cards[ i].ResetCritical();
		}

		// The chain starts only when the mark is active and the lucky slot is attacking.
		if( !IsGetLuckyMonster())
		{
			return;
		}

		// 中央だけ処理
		cards[ index_unit].SetCritical ( true);

		// チュートリアル処理
		if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial && SingletonMonoBehaviour<InGameTutorialManager>.Instance.isDisabledCriticalChain)
		{
			// In the tutorial the chain can be limited to the lucky unit alone.
			return;
		}

		// この中央から左右を判定
		for (int i=index_unit -1; i >= 0; --i)
		{
			// Walks left and stops at the first non-attacking unit or the first failed 0.5 roll.
			// For lucky 2 with all attacking, slot 1 passing and slot 0 failing makes slots 1 and
			// 2 critical on this side.
			if( !cards[ i].IsAttack)
			{
				break;
			}

			if (UserRandom.value <= PROBABILITY_CRITICAL_CHAIN)
			{
				cards[ i].SetCritical ( true);
			}
			else
			{
				break;
			}
		}

		// Mirrors the left walk toward higher indexes, up to the card count.
		for (int i=index_unit +1; i < cnt; ++i)
		{
			if( !cards[ i].IsAttack)
			{
				break;
			}

			if (UserRandom.value <= PROBABILITY_CRITICAL_CHAIN)
			{
				cards[ i].SetCritical ( true);
			}
			else
			{
				break;
			}
		}
	}

	public bool IsGetLuckyMonster()
	{
		if( isLuckyMonsterActive)
		{
			// The lucky monster counts as collected only when the unit in the lucky slot attacks.
			return SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(index_luckyMonster).IsAttack;
		}
		return false;
	}

	/// <summary>
	/// クリティカル演出
	/// </summary>
	IEnumerator PhaseCriticalEffect()
	{
		// The icon count bounds the right side of the outward walk.
		int		num_unit	= CardMan.SkillIcon.Length;
		CardData[] units	= SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false);

		SkillIconObject	skillIcon	= null;

		if( IsGetLuckyMonster())
		{
			bool isEnd = false;
			// Both cursors start at the lucky slot and move one step outward each loop.
			int left = index_luckyMonster;
			int right = index_luckyMonster;

			skillIcon = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[left];

			// The lucky unit's own effect plays first, followed by the longer chain wait.
			if( skillIcon.GetCardData().IsCritical())
			{
				SetCriticalEffect( left);
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.showCritical);
			}

			yield return new WaitForSeconds(TIME_WAIT_CRITICAL_CHAIN);

			int cnt = 0;

			// Steps outward every 0.026 s while at least one side found a critical. With criticals
			// at 1, 2 and 3 and lucky 2, the first step shows 1 and 3 with one sound, and the
			// second step finds nothing and ends.
			while( !isEnd)
			{
				yield return new WaitForSeconds(TIME_DELAY_CRITICAL_CHAIN);

				isEnd = true;
				--left;
				++right;
				cnt++;

				bool isPlaySE = false;
				if( 0 <= left && units[ left].IsCritical())
				{
					isPlaySE	= true;
					
					isEnd		= false;
					SetCriticalEffect( left);
					// Only the first outward step plays the sound, and at most once even when both
					// sides light up.
					if( cnt == 1)
					{
						SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.showCritical);
					}
				}

				if( right < num_unit && units[ right].IsCritical())
				{
					isEnd		= false;
					SetCriticalEffect( right);
					if( cnt == 1 && !isPlaySE)
					{
						SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.showCritical);
					}
				}
			}
			// A short pause after the chain before returning.
			yield return new WaitForSeconds( 0.1f);
		}
	}

	/// <summary>
	/// クリティカルエフェクトの表示
	/// </summary>
	/// <param name="index_skillIcon"></param>
	void SetCriticalEffect( int index_skillIcon)
	{
		SkillIconObject skillIcon = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index_skillIcon];

		Vector3 local = skillIcon.gameObject.transform.position;
		// The effect spawns 50 units below the icon.
		local -= new Vector3(0, 50, 0);

		GameObject[] effect = SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.PositionEffect(
			SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call( SingletonMonoBehaviour<EffectController>.Instance.effectList.criticalMaster),
			local
		);
		// Stored in the pool slot, replacing any earlier effect there, so EndCriticalEffectAnim
		// can wait on it.
		AddCriticalEffectObject( index_skillIcon, effect);

		// エフェクト連動
		foreach( GameObject e in effect)
		{
			// Parented to the icon so the effect follows later icon moves.
			e.transform.parent = skillIcon.transform;
		}
	}
	#endregion

	//コンボ演出の表示
	[System.NonSerialized]
	public GameObject[] showingComboEffect = null;
   

	#region ゲーム結果
	public GameResultFrame gameResultFrame;
	#endregion

	#region カードに表示される攻撃力数字の表示切り替え
	public void DisAppearATKNumbers_Normal()
	{
		// Hides each normal attack number cut-in, skipping empty slots.
		for (int i = 0; i < cutIn.Length; i++)
		{
			if (cutIn[i] != null && cutIn[i].gameObject != null)
			{
				cutIn[i].gameObject.SetActive(false);
			}
		}
	}

	public void AppearATKNumbers_Normal()
	{
		for (int i = 0; i < cutIn.Length; i++)
		{
			if (cutIn[i] != null && cutIn[i].gameObject != null)
			{
				cutIn[i].gameObject.SetActive(true);
			}
		}
	}

	public void DisAppearATKNumbers_Random()
	{
		for (int i = 0; i < atkNumber_Random.Length; i++)
		{
			// Destroys the random number objects created by AppearATKNumbers_Random.
			if (atkNumber_Random[i].gameObject != null)
			{
				Destroy(atkNumber_Random[i].gameObject);
			}
		}
	}

	private void AppearATKNumbers_Random()
	{
		for (int i = 0; i < atkNumber_Random.Length; i++)
		{
			// Creates one random number object per slot at the icon position plus
			// POSITIONLOCAL_RANDOMNUMBER, that is 16 units left and 70 units up.
			GameObject obj = Instantiate( prefab_randomAttackNum) as GameObject;
			obj.transform.position = CardMan.SkillIcon[ i].transform.position + POSITIONLOCAL_RANDOMNUMBER;
			atkNumber_Random[ i] = obj.transform;
		}
	}
	
	//スキル攻撃時のみ表示される群に使われる
	private void BeginShowRandomAttackNumber()
	{
		// Swaps the normal numbers for random ones; EndShowRandomAttackNumber swaps them back.
		DisAppearATKNumbers_Normal();
		AppearATKNumbers_Random();
	}
	
	private void EndShowRandomAttackNumber()
	{
		DisAppearATKNumbers_Random();
		AppearATKNumbers_Normal();
	}
	#endregion

	#region 人数ボーナス上昇時　攻撃力数字　ジャンプ
	/// <summary>
	/// Plays the bonus scale animation on the cut-in of every attacking slot, then one shared
	/// sound.
	/// </summary>
	private void JumpAttackNumber_All()
	{
		for (int i = 0; i < CardMan.SkillIcon.Length; i++)
		{
			if (CardMan.SkillIcon[i].GetCardData().IsAttack)
			{
				cutIn[i].PlayAttackBonusNumScaleAnim();
			}
		}

		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.atkNumber_Jump);
	}

	private	IEnumerator	JumpAttackNumber_One(Transform target)
	{
		float	y			= 0.0f;
		float	y_base		= target.position.y;
		Vector3 scale_base	= target.localScale;
		float	t			= 0.0f;
		// The animation length is the time of the curve's last key: a last key at 0.5 gives about
		// half a second.
		float	tlen		= curve_AttackPowerNumberJump[curve_AttackPowerNumberJump.length -1].time;
		while (t < tlen)
		{
			// The target can be destroyed mid-animation; the loop then stops and the code below
			// skips the reset.
			if( target == null)
			{
				break;
			}

			t += Time.deltaTime;
			// Each frame adds the position curve value to the starting y and multiplies the
			// starting scale by the size curve value.
			y = y_base + curve_AttackPowerNumberJump.Evaluate( t);
			target.SetPosY( y);
			target.localScale = scale_base * curveSize_AttackPowerNumberJump.Evaluate( t);

			yield return null;
		}

		if( target == null)
		{
			yield break;
		}

		// Restores the original height and scale so the next jump starts from the same values.
		target.SetPosY( y_base);
		target.localScale = scale_base;
	}
	#endregion

	private void ShowBaseUnitAttackNumber()
	{
		
	}

	private void ResultBaseUnitAttackNumber()
	{
		
	}

	[CustomName("黒い板", true)]
	public GameObject attackPlayerPlace;
	
	[CustomName("攻撃時の敵の高さ")]
	public Transform enemylayout_onAttack;
	
	[CustomName("攻撃時の自キャラの高さ")]
	public Transform unitlayout_onAttack;
	
	[CustomName("攻撃時のHPバーの高さ")]
	public Transform hpbarlayout_onAttack;
	
	[CustomName("通常時の黒い板の位置")]
	public Transform layout_playerAttackPlace;
	[CustomName("攻撃時の黒い板の高さ")]
	public Transform layout_playerAttackPlace_onAttack;

	public Transform layout_hpBarObject;

	[CustomName("通常時の背景位置")]
	public Transform backgroundLayout_onPlay;
	[CustomName("攻撃時の背景位置")]
	public Transform backgroundLayout_onAttack;
	[CustomName("ウェーブ移動時の背景位置")]
	public Transform backgroundLayout_onWave;

	/// <summary>
	/// Six slots, one per skill icon index; the attack number code reads them by that index.
	/// </summary>
	[System.NonSerialized]
	public InGameCutIN[]	cutIn = new InGameCutIN[ 6];
	[System.NonSerialized]
	public Transform[]		atkNumber_Random = new Transform[ 6];

	// UI
	public InGameBuffIcon		buffIcon_poison;
	public InGameBuffIcon		buffIcon_paralyze;

	IEnumerator WaitForShowAttackUnit()
	{
		// The bonus rate for the number of attackers is computed once and passed to the standby
		// manager before any effect plays.
		float numberBonusRate = BattleLogic.GetNumberBonusCorrectionRate(SingletonMonoBehaviour<DeckData>.Instance.AttackUnitNum);
		SingletonMonoBehaviour<StandBySkillManager>.Instance.SetMultiATK(numberBonusRate);
		yield return new WaitForSeconds(0.25f);

		//チュートリアル優先フェーズのチュートリアル処理
		if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
		{
			SingletonMonoBehaviour<InGameTutorialManager>.Instance.OnPhaseAttackPhaseFirst();
		}

		GameObject[] combo_effects = null;

		// Skill corrections to the normal attack apply before the critical chain is computed from
		// the current lucky index.
		SingletonMonoBehaviour<SkillManager>.Instance.NormalAttackCorrectionBySkill();

		// クリティカルチェーンの計算
		SingletonMonoBehaviour<InGameManager>.Instance.CalcCriticalChain( SingletonMonoBehaviour<InGameManager>.Instance.index_luckyMonster);


		for (int i = 0; i < CardMan.SkillIcon.Length; i++)
		{
			bool is_end = false;
			System.Action E = () =>
			{
				is_end = true;
			};

			// Each attacking slot shows its attack power. The returned effects are parented to the
			// icon so the hand animation does not move them, and the cut-in starts its ATK
			// display.
			if (CardMan.SkillIcon[i].GetCardData().IsAttack)
			{
				foreach( GameObject obj in SingletonMonoBehaviour<EffectController>.Instance.ShowAttackUnitPower(i, CardMan.GetAttackUnitCount(), E)) 
				{
					// 手の演出の影響を受けないようにする
					obj.transform.parent = CardMan.SkillIcon [i].transform;
				}

				StartCoroutine(cutIn[i].ShowATK());
			}
		}

        // CutInCountUP演出時
        SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<StandBySkillManager>.Instance.m_CutinCountUp);

        // CutInCountUP演出時
        for (int i = 0; i < CardMan.SkillIcon.Length; i++)
		{
			// Attacking icons flash one after another, 52 ms apart: four attackers take about 0.21
			// s.
			if (CardMan.SkillIcon[i].GetCardData().IsAttack)
			{
				StartCoroutine( CardMan.SkillIcon[ i].PlayFlash_Slow(7.0f, 1.0f));
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.atk_CountUP);
				yield return new WaitForSeconds(52.0f / 1000.0f);
			}
		}

		yield return new WaitForSeconds(TIME_WAIT_AFTER_QUICKICONFLASH);

		JumpAttackNumber_All();

		// アタックナンバー更新
		GameObject	iconUnitComboAuraObj	= null;

		for (int i = 0; i < CardMan.SkillIcon.Length; i++)
		{
			CardData	unit = CardMan.SkillIcon[ i].GetCardData();
			if( unit.IsAttack)
			{
				// The shown rate is the count bonus, multiplied by 1.5 for critical units: a bonus
				// of 1.2 becomes 1.8.
				float atk_rate = numberBonusRate;
				if (unit.IsCritical())
				{
					//クリティカル時は1.5倍
					atk_rate *= 1.5f;
				}

				cutIn[i].SetResultATK(atk_rate);

				// With four or more attackers, each attacking icon gets a combo aura. Six
				// attackers play the second aura clip, four or five the first.
				if(SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount() >= 4)
				{
					var obj = Instantiate( m_Icon_Unit_Combo_Aura) as Animation;
					obj.transform.parent = CardMan.SkillIcon[ i].transform;
					iconUnitComboAuraObj	= obj.gameObject;
					obj.transform.localPosition = new Vector3(0,0,0);

					//5or6使い分け
					if(SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount() >= 6)
					{
						obj.Play("Img_Unit_Aura_02");
					}
					else if(SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount() >= 4)
					{
						obj.Play("Img_Unit_Aura_01");
					}
				}
			}


		}

		// 攻撃人数に応じた効果音
		switch( SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount())
		{
			case 4:
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.skillIconMatch_4UnitAttack);
				break;
			case 5:
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.skillIconMatch_5UnitAttack);
				break;
			case 6:
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.skillIconMatch_6UnitAttack);
				break;
			default:
				break;
		};

		// コンボエフェクトが終了しているかどうか調べる
		while (!SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.IsDestroy(showingComboEffect))
		{
			yield return null;
		}

		//オーラ演出完了まで待つ
		while (iconUnitComboAuraObj != null)
		{
			yield return 0;
		}

		// クリティカル演出
		yield return StartCoroutine( PhaseCriticalEffect());
		// クリティカル演出が終了しているかどうか調べる
		while (!EndCriticalEffectAnim())
		{
			yield return 0;
		}

		// フレンド・リーダー上昇演出
		yield return StartCoroutine( MoveUP_Friend_Leader_SkillIcon());

		SingletonMonoBehaviour<EffectController>.Instance.CutinTitleInvalid();
	}

	/// <summary>
	/// Goes through attacking slots in order. A slot whose standby skill count is above zero
	/// flashes and, for buff or debuff skills, plays the single-target standby effect. The loop
	/// then waits 0.3 s and for the show callback.
	/// </summary>
	IEnumerator WaitForShowStandbySkill()
	{
		bool is_end;
		for (int i = 0; i < CardMan.SkillIcon.Length; i++)
		{
			is_end = false;
			System.Action E = () =>
			{
				is_end = true;
			};

			CardData cardData = CardMan.SkillIcon[i].GetCardData();
			if (!cardData.IsAttack)
			{
				continue;
			}

			float skillCount = SingletonMonoBehaviour<EffectController>.Instance.ShowStandbySkill(i, cardData, E);
			if (skillCount > 0.0f)
			{
				// The callback E is awaited below only for slots that showed a skill; otherwise
				// is_end is set directly.
				StartCoroutine(CardMan.SkillIcon[i].PlayFlash_Slow(3.0f, 1.0f));
				StandBySkillMaster.Type skillType = SingletonMonoBehaviour<StandBySkillManager>.Instance.GetStandbySkillParam(cardData.StandBySkillId, cardData.m_IsMomonga).type;
				bool isBuffSkill = skillType == StandBySkillMaster.Type.Buff || skillType == StandBySkillMaster.Type.DeBuff;
				if (isBuffSkill)
				{
					// A temporary object at the icon position serves as the effect anchor and is
					// destroyed once the effect coroutine finishes.
					GameObject obj_new = new GameObject();
					obj_new.transform.position = CardMan.SkillIcon[i].gameObject.transform.position;
					yield return StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.EntryPoint_StandbySkill_Single(i, skillType, obj_new));
					Destroy(obj_new);
					StandbySkillBufIconAnimation(cardData);
				}
				yield return new WaitForSeconds(0.3f);
			}
			else
			{
				is_end = true;
			}

			while (is_end == false) { yield return null; }
		}
	}

	public void StandbySkillBufIconAnimationReset()
	{
		for (int i = 0; i < CardMan.SkillIcon.Length; i++)
		{
			// Animation state 0 is the neutral buff icon state, matching the case with neither
			// flag set in ActiveSkillBufIconAnimationReset.
			CardMan.SkillIcon[i].m_BufIconObject.AnimChange(0);
			Debug.Log("### WaitForShowStandbySkill "+i);
		}
	}

	public void StandbySkillBufIconAnimation(CardData cardData)
	{
		for (int i = 0; i < CardMan.SkillIcon.Length; i++)
		{
			if (CardMan.SkillIcon[i].GetCardData().IsAttack)
			{
				GameObject obj = null;
				bool setEf = CardMan.SkillIcon[i].GetCardData().m_IsBufEffect;
				LHDebug.LogWarning("###### setEf "+setEf );
				// Icon state mapping: any up flag together with any down flag gives 3, up only 1,
				// down only 2. Slots with neither keep their current state.
				if ((CardMan.SkillIcon[i].GetCardData().isUP_Attack || CardMan.SkillIcon[i].GetCardData().isUP_SkillPower || CardMan.SkillIcon[i].GetCardData().isUP_Skill || CardMan.SkillIcon[i].GetCardData().isUP_DamageToPlayer)
					&& (CardMan.SkillIcon[i].GetCardData().isDown_Attack || CardMan.SkillIcon[i].GetCardData().isDown_SkillPower || CardMan.SkillIcon[i].GetCardData().isDown_Skill || CardMan.SkillIcon[i].GetCardData().isDown_DamageToPlayer))
				{
					LHDebug.LogWarning("###### StandbySkillBufIconAnimation1 ");
					CardMan.SkillIcon[i].m_BufIconObject.AnimChange(3);
				}
				else if (CardMan.SkillIcon[i].GetCardData().isUP_Attack || CardMan.SkillIcon[i].GetCardData().isUP_SkillPower || CardMan.SkillIcon[i].GetCardData().isUP_Skill || CardMan.SkillIcon[i].GetCardData().isUP_DamageToPlayer)
				{
					LHDebug.LogWarning("###### StandbySkillBufIconAnimation2 ");
					CardMan.SkillIcon[i].m_BufIconObject.AnimChange(1);
				}

				else if (CardMan.SkillIcon[i].GetCardData().isDown_Attack || CardMan.SkillIcon[i].GetCardData().isDown_SkillPower || CardMan.SkillIcon[i].GetCardData().isDown_Skill || CardMan.SkillIcon[i].GetCardData().isDown_DamageToPlayer)
				{
					LHDebug.LogWarning("###### StandbySkillBufIconAnimation3 ");
					
					CardMan.SkillIcon[i].m_BufIconObject.AnimChange(2);
				}
				Vector3 pos = CardMan.SkillIcon[i].gameObject.transform.localPosition;
				// The hit effect spawns only for slots flagged m_IsBufEffect, and the flag is then
				// cleared so it plays once.
				if (setEf)
				{

					GameObject ef = null;
					
					ef =  SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<GameObject>("GameSkillEffect", "EF_hit_intensify01_p");

					obj = Instantiate(ef) as GameObject;
					obj.transform.localPosition = new Vector3(pos.x, pos.y, 0.0f);

				}
				CardMan.SkillIcon[i].GetCardData().m_IsBufEffect = false;

				LHDebug.Log("### WaitForShowStandbySkill "+i);
			}
		}
	}

	/// <summary>
	/// Applies the same up/down state mapping to every slot of every battle sequence; a slot with
	/// neither flag keeps its state.
	/// </summary>
	public void BufIconAnimation_Multi()
	{
		for (int i = 0; i < m_MultiBattleSeq.Count; i++)
		{
			for (int z = 0; z < m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas.Length; z++)
			{
				if (m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_Attack || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_SkillPower || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_Skill || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_DamageToPlayer )
				{
					if (m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_Attack || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_SkillPower || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_Skill || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_DamageToPlayer)
					{
						m_MultiBattleSeq[i].m_Icon[z].m_BufIconObject.AnimChange(3);
						// Both up and down take state 3, and continue skips the single-direction
						// checks below.
						continue;
					}
				}
				if (m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_Attack || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_SkillPower || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_Skill || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_DamageToPlayer)
				{
					m_MultiBattleSeq[i].m_Icon[z].m_BufIconObject.AnimChange(1);

				}
				else if (m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_Attack || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_SkillPower || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_Skill || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_DamageToPlayer)
				{
					m_MultiBattleSeq[i].m_Icon[z].m_BufIconObject.AnimChange(2);
				}
			}
		}
	}

	/// <summary>
	/// Multiplayer version of StandbySkillBufIconAnimation that works on the battle sequences. The
	/// hit effect is parented to the sequence at unit scale.
	/// </summary>
	public void StandbySkillBufIconAnimation_Multi(CardData cardData)
	{
		for (int i = 0; i < m_MultiBattleSeq.Count; i++)
		{
			for (int z = 0; z < m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas.Length; z++)
			{
				if (m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].IsAttack)
				{
					GameObject obj = null;
					bool setEf = m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].m_IsBufEffect;
					LHDebug.LogWarning("###### setEf " + setEf);
					LHDebug.LogWarning("##### StandbySkillBufIconAnimation_Multi isUP_Attack " + m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_Attack + " isUP_SkillPower " + m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_SkillPower + " isUP_DamageToPlayer " + m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_DamageToPlayer + " isDown_Attack " + m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_Attack + " isDown_SkillPower " + m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_SkillPower + " isDown_DamageToPlayer " + m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_DamageToPlayer);
					if ((m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_Attack || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_SkillPower || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_Skill || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_DamageToPlayer)
						&& (m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_Attack || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_SkillPower || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_Skill || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_DamageToPlayer))
					{
						m_MultiBattleSeq[i].m_Icon[z].m_BufIconObject.AnimChange(3);
					}
					else if (m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_Attack || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_SkillPower || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_Skill || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isUP_DamageToPlayer)
					{
						m_MultiBattleSeq[i].m_Icon[z].m_BufIconObject.AnimChange(1);

					}

					else if (m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_Attack || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_SkillPower || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_Skill || m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].isDown_DamageToPlayer )
					{
						m_MultiBattleSeq[i].m_Icon[z].m_BufIconObject.AnimChange(2);
					}
					Vector3 pos = m_MultiBattleSeq[i].m_Icon[z].gameObject.transform.localPosition;
					if (setEf)
					{

						GameObject ef = null;

						ef = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<GameObject>("GameSkillEffect", "EF_hit_intensify01_p");

						obj = Instantiate(ef) as GameObject;
						obj.transform.parent = m_MultiBattleSeq[i].transform;
						obj.transform.localPosition = new Vector3(pos.x, pos.y, 0.0f);
						obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

					}
					m_MultiBattleSeq[i].GetPlyaerInfo().m_CardDatas[z].m_IsBufEffect = false;

					Debug.Log("### WaitForShowStandbySkill " + z);
	
				}
			}
		}
	}

	IEnumerator PhaseSkill()
	{
		// スキルアイコンアニメーション
		if( ResumeDataManager.isResume && ResumeDataManager.isOverwriteIndexTouchSkillIcon)
		{
			ResumeDataManager.isOverwriteIndexTouchSkillIcon = false;
			ResumeDataManager.ResumeRestoreManager.RestoreTouchSkillIconID();
		}

		SetSequencePhase(E_PHASE.SKILL);

		yield return StartCoroutine(WaitForSKill());

		LHDebug.Log("PhaseSkill End");

		// コンティニューフェーズへ移行した場合は以降の処理を行わない
		if (!IsMulti() && NowPhase != E_PHASE.SKILL)
		{
			// In solo, a phase other than SKILL here means WaitForSKill sent the game to the
			// continue phase, so the skill follow-up is skipped.
			yield break;
		}

		// The next phase is chosen from the selected skill's type before the highlights below are
		// drawn.
		CheckSkillFase();

		SingletonMonoBehaviour<InGameCardManager>.Instance.m_EnemyTarget.SetActive(false);

		int i=0;
		// Usable skill icons are highlighted again; i counts positions in card order to match the
		// icon indexes.
		foreach (CardData cardData in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas( false))
		{
			if( cardData.IsUseSkill)
			{
				InGameCardManager.Effects_SkillIconHighlight.Set( i, CardMan.Highlight_Card( i));
			}
			++i;
		}
	}

	/// <summary>
	/// Sets each icon's buff state from its current flags, reading the network player data in
	/// multiplayer. Slots without data are skipped, and slots with no flags return to state 0.
	/// </summary>
	public void ActiveSkillBufIconAnimationReset()
	{
		for (int i = 0; i < CardMan.SkillIcon.Length; i++)
		{
			CardData data = null;
			if (IsMulti())
			{
				data = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[i];
			}
			else
			{
				data = CardMan.SkillIcon[i].GetCardData();
			}

			if (data == null) continue;

			LHDebug.LogWarning("########### ActiveSkillBufIconAnimationReset  data.isDown_Attack " + data.isDown_Attack + " isDown_SkillPower " + data.isDown_SkillPower + " isDown_DamageToPlayer " + data.isDown_DamageToPlayer);
			if (data.isUP_Attack || data.isUP_SkillPower || data.isUP_Skill || data.isUP_DamageToPlayer)
			{
				if (data.isDown_Attack || data.isDown_SkillPower || data.isDown_Skill || data.isDown_DamageToPlayer)
				{
					CardMan.SkillIcon[i].m_BufIconObject.AnimChange(3);
					continue;
				}
			}
			if (data.isUP_Attack || data.isUP_SkillPower || data.isUP_Skill || data.isUP_DamageToPlayer)
			{
				CardMan.SkillIcon[i].m_BufIconObject.AnimChange(1);

			}

			else if (data.isDown_Attack || data.isDown_SkillPower || data.isDown_Skill || data.isDown_DamageToPlayer)
			{
				
				CardMan.SkillIcon[i].m_BufIconObject.AnimChange(2);
			}
			else
			{
				CardMan.SkillIcon[i].m_BufIconObject.AnimChange(0);

			}
		}
	}
	public IEnumerator ActiveSkillBufIconAnimation()
	{
		// Runs only when a skill icon was touched and the selected skill has a correction type.
		if (CardMan.TouchSkillId != -1 && CardMan.GetSelectSkillCardData().SkillParam.correctionType != SkillMaster.CorrectionType.None)
		{
			for (int i = 0; i < CardMan.SkillIcon.Length; i++)
			{
				GameObject obj = null;
				bool setEf = CardMan.SkillIcon[i].GetCardData().m_IsBufEffect;
				CardData data = null;
				if (IsMulti())
				{
					data = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[i];
				}
				else
				{
					data = CardMan.SkillIcon[i].GetCardData();
				}
				if ((data.isUP_Attack || data.isUP_SkillPower || data.isUP_Skill || data.isUP_DamageToPlayer)
					&& (data.isDown_Attack || data.isDown_SkillPower || data.isDown_Skill || data.isDown_DamageToPlayer))
				{
					CardMan.SkillIcon[i].m_BufIconObject.AnimChange(3);
				}
				else if (data.isUP_Attack || data.isUP_SkillPower || data.isUP_Skill || data.isUP_DamageToPlayer)
				{
					CardMan.SkillIcon[i].m_BufIconObject.AnimChange(1);

				}

				else if (data.isDown_Attack || data.isDown_SkillPower || data.isDown_Skill || data.isDown_DamageToPlayer)
				{
					CardMan.SkillIcon[i].m_BufIconObject.AnimChange(2);
				}
				Vector3 pos = CardMan.SkillIcon[i].gameObject.transform.localPosition;
				if (setEf)
				{
					

					GameObject ef = null;

					ef = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<GameObject>("GameSkillEffect", "EF_hit_intensify01_p");

					obj = Instantiate(ef) as GameObject;
					// The hit effect goes on the Effect layer and spawns 200 units above the
					// icon's local position.
					obj.layer = LayerMask.NameToLayer ("Effect");

					obj.transform.localPosition = new Vector3(pos.x, pos.y+200.0f, 0.0f);

				}
				CardMan.SkillIcon[i].GetCardData().m_IsBufEffect = false;
				
			}
		}
		yield return null;
	}


	/// <summary>
	/// スキルカードごとに，次のフェイズ処理に対する分岐
	/// </summary>
	private void CheckSkillFase()
	{
		switch (CardMan.GetSelectSkillType())
		{
			case SkillMaster.SkillType.Attack:

				// An attack skill that killed every enemy goes to the next wave; every other
				// skill, and an attack with enemies left, returns to PhasePlay.
				if (IsEnemyDead)
				{
					// 全てのエネミーが倒れた
					StartCoroutine(PhaseEnemyWave());
				}
				else
				{
					StartCoroutine(PhasePlay());
				}
				break;
			case SkillMaster.SkillType.Recovery:
				StartCoroutine(PhasePlay());
				break;
			default:
				StartCoroutine(PhasePlay());
				break;
		}
	}

	/// <summary>
	/// スキル効果待ち
	/// </summary>
	/// <returns></returns>
	IEnumerator WaitForSKill()
	{
		bool is_end = false;
		// Cleared before the skill runs; it is set again below when the skill leaves HP at zero or
		// less.
		IsPlayerDead = false;
		System.Action<bool> E = (f) =>
		{
			is_end = true;
			IsEnemyDead = f;
		};

		// The touched icon's highlight is removed before its skill runs.
		InGameCardManager.Effects_SkillIconHighlight.Destroy(CardMan.TouchSkillId);

		// The touched skill id is recorded for KPI.
		KpiBattle.ActiveSkillId = CardMan.TouchSkillId;

		SingletonMonoBehaviour<SkillManager>.Instance.EntryPoint_ActiveSkill
		(
			CardMan.GetSelectSkillCardData(),
			E
		);


		while (is_end == false) { yield return null; }
		// Zero or negative HP after the skill opens the continue phase; PhaseSkill then sees the
		// phase change and stops.
		if (SingletonMonoBehaviour<DeckData>.Instance.curHp <= 0)
		{
			IsPlayerDead = true;
			yield return StartCoroutine(SingletonMonoBehaviour<InGameManager>.Instance.PhaseContinue());
		}
	}

	IEnumerator WaitForSKill(CardData data)
	{
		bool is_end = false;
		IsPlayerDead = false;
		System.Action<bool> E = (f) =>
		{
			is_end = true;
			IsEnemyDead = f;
		};
		Debug.LogError("B");
		// Runs a given card's active skill and waits for its callback, which sets IsEnemyDead; no
		// HP check follows.
		SingletonMonoBehaviour<SkillManager>.Instance.EntryPoint_ActiveSkill(data, E);
		while (is_end == false) { yield return null; }

	}

	/// <summary>
	/// エネミーフェーズ
	/// </summary>
	/// <returns></returns>
	IEnumerator PhaseEnemy()
	{
		LHDebug.Log("PhaseEnemy");
		// Records ENEMY while the enemy attacks run.
		SetSequencePhase(E_PHASE.ENEMY);

		yield return StartCoroutine(WaitForEnemy());

		LHDebug.Log("PhaseEnemy End");
	}

	IEnumerator WaitForEnemy()
	{
		bool is_end = false;
		IsPlayerDead = false;
		// The enemy attack callback reports whether the player died; both modes store it the same
		// way.
		System.Action<bool> E = (f) =>
		{
			is_end = true;
			if( IsMulti())
			{
				IsPlayerDead = f;
			}
			else
			{
				IsPlayerDead = f;
			}
		};

		SingletonMonoBehaviour<EffectController>.Instance.AttackEnemy(E);

		while (is_end == false) { yield return null; }

	}

	IEnumerator ShowResult()
	{
		// Starts the result frame animation with fixed argument values and returns without waiting
		// for it.
		StartCoroutine(gameResultFrame.Appear(
			100,
			1000,
			100000,
			1000
			));
		yield return null;
	}

	[ContextMenu("ダンジョン強制クリア")]
	public void DungeonClear()
	{
		StartCoroutine(_DungeonClear());
	}
	/// <summary>
	/// Menu-driven forced clear: reports the clear, plays the clear effect on success and loads the
	/// main menu in every case.
	/// </summary>
	public IEnumerator _DungeonClear()
	{
		SingletonMonoBehaviour<InGameManager>.Instance.CardMan.m_FastForwardButton.SetButtonActive(false);
		SingletonMonoBehaviour<InGameManager>.Instance.CardMan.m_FastForwardButton.SetFastForward(false);

		//スタンバイスキルのセリフラベルを消す
		for (int i = 0; i < label_StandbySkill.Length; i++)
		{
			// Standby speech labels are moved far offscreen and made transparent so none stay
			// visible on the result screen.
			label_StandbySkill[i].gameObject.transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
			label_StandbySkill[i].color = Color.clear;
		}

		SetSequencePhase(E_PHASE.GAME_END);
		bool is_end = false;
		bool ok = true;
		bool resulSkip = false;
		DungeonNetWork connect = new DungeonNetWork();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
		gameResultFrame.m_Difficulty = DungeonNetWork.OpenMaxDifID;
		// The area type is sent with the clear request; the callback stores the clear data on
		// success.
		connect.StartNwCmdDungeonClear((int)SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType, (NetworkManager.Result result) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
			is_end = true;
			if (result.Error == NetworkError.NoError)
			{
				gameResultFrame.ClearData = connect.GetDungeonClear_DATA;
			}
			else
			{
				ok = false;
				Debug.Log("############### PhaseEnd  result.Error " + result.Error);
			}
		}
		);

		while (!is_end)
		{
			yield return 0;
		}

		if (ok)
		{
			Debug.Log("############### ok  ");
			is_end = false;
			// The first callback ends the wait; the second shows the result frame unless resulSkip
			// is set.
			SingletonMonoBehaviour<EffectController>.Instance.GameClear(resulSkip,
				() =>
				{
					is_end = true;
				},
				() =>
				{
					if(resulSkip)
					{
						LHDebug.Log("############### resulSkip");
					}
					else
					{
						StartCoroutine(ShowResult());
					}
				}
			);
			while (!is_end)
			{
				yield return null;
			}
		}

		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop( CybeVex.SoundPlayerType.Bgm);
		yield return new WaitForSeconds(0.5f);

		// Reached after a failure too, so the scene changes whether or not the clear was reported.
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// 終了待ち
	/// </summary>
	/// <returns></returns>
	IEnumerator PhaseEnd()
	{
		// Fast forward is switched off and its button disabled before the ending sequences.
		SingletonMonoBehaviour<InGameManager>.Instance.CardMan.m_FastForwardButton.SetButtonActive(false);
		SingletonMonoBehaviour<InGameManager>.Instance.CardMan.m_FastForwardButton.SetFastForward(false);

		//スタンバイスキルのセリフラベルを消す
		for (int i = 0; i < label_StandbySkill.Length; i++)
		{
			label_StandbySkill[i].gameObject.transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
			label_StandbySkill[i].color = Color.clear;
		}

		if (IsMulti())
		{
			// Every other player's target marker still present is hidden.
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_MultiOtherPlayerTargets.Count; i++)
			{
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_MultiOtherPlayerTargets[i] != null)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_MultiOtherPlayerTargets[i].gameObject.SetActive(false);
				}
			}
		}

		LHDebug.Log("PhaseEnd");
		SetSequencePhase(E_PHASE.GAME_END);
		bool is_end = false;
		bool isResult = true;
		bool isMulti = IsMulti();
		InGameNetWorkManager.GameState state;

		if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 5 ||
			SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 10)
		{
			// Tutorial progress 5 selects ending scenario 1 and progress 10 selects 2; the
			// scenario plays with no result screen.
			if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 5)
			{
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_ED_Senario_ID = 1;
			}
			else if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 10)
			{
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_ED_Senario_ID = 2;
			}
			yield return StartCoroutine(PhaseEndingScenario());
		}
		else if (IsPlayerDead)
		{
			is_end = false;
			DungeonNetWork connect = new DungeonNetWork();
			// Multiplayer failure: the master starts GameFail_, and everyone polls the player
			// state until it is GameOver_NG or later in the enum; GameOver_NG means no result.
			if( isMulti)
			{
				if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
				{
					StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GameFail_());
				}
				state = InGameNetWorkManager.GameState.None;
				while (state < InGameNetWorkManager.GameState.GameOver_NG)
				{
					state = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCustomProperties();
					Debug.Log("############### stater " + state);
					yield return 0;
				}
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCustomProperties() == InGameNetWorkManager.GameState.GameOver_NG)
				{
					isResult = false;
				}

				is_end = true;
			}
			else
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
				// Solo failure report; any error sets isResult false, which skips the game-over
				// effect and the scene change below.
				connect.StartNwCmdDungeonFail((int)SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType, (NetworkManager.Result result) =>
					{
						SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
						is_end = true;
						if (result.Error != NetworkError.NoError)
						{
							isResult = false;
							Debug.Log("############### PhaseEnd  result.Error " + result.Error);
						}
					}
				);
			}

			while (!is_end)
			{
				yield return 0;
			}

			is_end = false;
			if (isResult)
			{
				// isGameOver is set only on this path, just before the game-over effect.
				isGameOver = true;
				SingletonMonoBehaviour<EffectController>.Instance.GameOver(() =>
					{
						is_end = true;
					}
				);

				while (!is_end)
				{
					yield return null;
				}
			}
		}
		else
		{
			// リザルトに行く前に次の攻撃ウェーブボタンを消しておく
			nextWaveButton.SetActive(false);

			// In multiplayer a player whose state is ClearedDead skips the result screen.
			bool resulSkip = false;
			DungeonNetWork connect = new DungeonNetWork();
			if (isMulti)
			{
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_BattleState == MultiPlay_PlayerInfo.BattleState.ClearedDead)
				{
					resulSkip = true;
				}

				if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
				{
					StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GameClear_());
				}
				state = InGameNetWorkManager.GameState.None;
				// Polls until the state reaches Result_NG or later; missing own player info counts
				// as Result_NG, which ends the loop with no result.
				while (state < InGameNetWorkManager.GameState.Result_NG)
				{
					if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId) != null)
					{
						state = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCustomProperties();
					}
					else
					{
						state = InGameNetWorkManager.GameState.Result_NG;
					}
					Debug.Log("############### stater " + state);
					yield return 0;
				}
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCustomProperties() == InGameNetWorkManager.GameState.Result_NG)
				{
					isResult = false;
				}
				is_end = true;
			}
			else
			{
				// Solo clear: the error manager is told not to return to the title or show its own
				// window while this request and its retries run.
				SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack = false;
				SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = true;
				gameResultFrame.m_Difficulty = DungeonNetWork.OpenMaxDifID;
				
				SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
				connect.StartNwCmdDungeonClear((int)SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType, (NetworkManager.Result result) =>
																								{
																									SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack = false;
																									SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
																									if (result.Error == NetworkError.NoError)
																									{
																										gameResultFrame.ClearData = connect.GetDungeonClear_DATA;
																										is_end = true;
																									}
																									else
																									{
																										System.Action<bool> end = (f) =>
																										{
																											is_end = true;
																											SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack = true;
																											SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = false;
																											isResult = f;
																										};
																										// Errors that IsEndConnectRetry accepts go to
																										// PhaseEndConnectRetry, whose end callback sets
																										// isResult; other errors fail at once.
																										if (IsEndConnectRetry(result.Error))
																										{
																											StartCoroutine(PhaseEndConnectRetry(connect, end));
																										}
																										else
																										{
																											isResult = false;
																											SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack = true;
																											SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = false;
																											is_end = true;
																										}

																										Debug.Log("############### PhaseEnd  result.Error " + result.Error);
																									}
																								}
																							);
			}

			while (!is_end)
			{
				yield return 0;
			}
			// The error manager's normal behaviour is restored after the clear exchange, whatever
			// its outcome.
			SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack = true;
			SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = false;

			if (isResult)
			{
				// Tutorial progress 5 or less sends the end-scenario update and selects ending
				// scenario 1 on success.
				if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 5)
				{
					is_end = false;
					//チュートリアル終了
					SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = true;
					NwCmdTutorialUpdate cmd = new NwCmdTutorialUpdate(NwCmdTutorialUpdate.PROGRES._5_END_SCENARIO_START);
					SingletonMonoBehaviour<NetworkManager>.Instance.Request((NwCmdBase)cmd, (NetworkManager.Result result) => 
					{
						is_end = true;
						if(result.Error == NetworkError.NoError)
						{
							SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_ED_Senario_ID = 1;
						}
					});
					while(is_end == false)
					{
						yield return 0;
					}
					while(SingletonMonoBehaviour<NetworkManager>.Instance.IsRetry)
					{
						yield return null;
					}
					SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = false;
				}
				else if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress >= 10 || SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 5)
				{
					//何もしない
				}
				else
				{
					// Reached only for progress 6 to 9, since the branches above take 5 or less
					// and 10 or more; it sends the battle-end update and selects scenario 2 on
					// success.
					is_end = false;
					//チュートリアル終了
					SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = true;
					NwCmdTutorialUpdate cmd = new NwCmdTutorialUpdate(NwCmdTutorialUpdate.PROGRES._10_BATTLE_END);
					SingletonMonoBehaviour<NetworkManager>.Instance.Request((NwCmdBase)cmd, (NetworkManager.Result result) => 
					{
						is_end = true;
						if(result.Error == NetworkError.NoError)
						{
							SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_ED_Senario_ID = 2;
						}
					});
					while(is_end == false)
					{
						yield return 0;
					}
					while(SingletonMonoBehaviour<NetworkManager>.Instance.IsRetry)
					{
						yield return null;
					}
					SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = false;
				}

				// Set here so retry warnings and retry requests stop after a reported clear.
				m_Cleared = true;

				Debug.Log("############### ok  ");
				is_end = false;
				// The clear effect plays, optionally followed by the result frame, and then the
				// ending scenario, which also loads reserved asset bundles.
				SingletonMonoBehaviour<EffectController>.Instance.GameClear(resulSkip,
					() =>
					{
						is_end = true;
					},
					() =>
					{
						if(resulSkip)
						{
							LHDebug.Log("############### resulSkip");
						}
						else
						{
							StartCoroutine(ShowResult());
						}
					}
				);
				while (!is_end)
				{
					yield return null;
				}
				yield return StartCoroutine(PhaseEndingScenario());
			}
		}


		LHDebug.Log("PhaseEnd End");
		// メモリキャッシュをクリアする
		ResourceManager.Clear ();

		if (isResult)
		{
			if( IsMulti() )
			{
				// Multiplayer returns to the lobby after a successful result.
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LobbyStart();
			}
			else
			{
				switch (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress)
				{
					// Solo tutorial progress 7 to 11 sends the gacha-start update, waits for it
					// and any retry, then opens the main menu on the shop.
					case 7:
					case 8:
					case 9:
					case 10:
					case 11:
						SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = true;
						bool cmd_is = false;
						NwCmdTutorialUpdate.TutorialUpdate(NwCmdTutorialUpdate.PROGRES._11_GACHA_START, () =>
						{
							cmd_is = true;
						}
						, null);
						while (cmd_is == false)
						{
							yield return null;
						}
						while (SingletonMonoBehaviour<NetworkManager>.Instance.IsRetry)
						{
							yield return null;
						}
						SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = false;
						yield return new WaitForSeconds(1.0f);
						SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop( CybeVex.SoundPlayerType.Bgm);
						yield return new WaitForSeconds(0.5f);
						MainMenu.NextMenu = MainMenu.MenuMode.Shop;
						Application.LoadLevel("MainMenu");
						break;
					default:
						// Every other solo result stops the BGM, waits half a second and loads the
						// quest scene.
						SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop( CybeVex.SoundPlayerType.Bgm);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("Quest");
						break;
				}
			}
		}

		// The GAME_END point is saved in every case, including when no scene change happened.
		ResumeDataManager.Save(ResumeDataManager.SavePoint.GAME_END);
	}

	private bool IsEndConnectRetry(NetworkError error)
	{
		// Only these four errors end the retry loop; every other error is treated as retryable.
		bool ret = true;
		if (error == NetworkError.InvalidClientVersion ||
			 error == NetworkError.InvalidClock ||
			 error == NetworkError.NotPlayingClear ||
			 error == NetworkError.Maintenance)
		{
			ret = false;
		}
		return ret;
	}

	IEnumerator PhaseEndConnectRetry(DungeonNetWork connect, System.Action<bool> endEvent)
	{
		bool isEnd = false;
		bool isConnectEnd = false;
		bool isConnecting = false;
		bool isButton = false;
		SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack = false;
		SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = true;
		
		// Each round shows the warning, waits for its button, waits 0.5 s and resends the clear.
		// Success stores the data, sets m_Cleared and reports true; a retryable failure resets
		// isButton so the warning shows again; any other failure reports false.
		while (!isEnd)
		{
			if (isConnecting)
			{
				yield return 0;
			}
			if (!m_Cleared)
			{
				if (!isButton)
				{
					EndConnectRetryWarning(() =>
					{
						// The warning button turns card touch back on and lets the retry proceed.
						SingletonMonoBehaviour<InGameManager>.Instance.CardMan.isActiveTouch = true;
						isButton = true;
					});
					while (!isButton)
					{
						yield return 0;
					}
				}
				SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
				yield return new WaitForSeconds(0.5f);
				isConnecting = true;
				connect.StartNwCmdDungeonClear((int)SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType, (NetworkManager.Result result) =>
				{
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
					isConnecting = false;
					if (result.Error == NetworkError.NoError)
					{
						gameResultFrame.ClearData = connect.GetDungeonClear_DATA;
						isEnd = true;
						isConnectEnd = true;
						m_Cleared = true;
						endEvent(true);
					}
					else
					{
						Debug.Log("############### PhaseEndConnectRetry  result.Error " + result.Error);
						isConnectEnd = true;
						// Clearing isButton makes the next round open the warning window again
						// before resending.
						isButton = false;
						if (!IsEndConnectRetry(result.Error))
						{
							endEvent(false);
							SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack = true;
							isEnd = true;
						}
					}
				}
				);

				while (!isConnectEnd)
				{
					yield return 0;
				}
				isConnectEnd = false;
			}
			yield return 0;
		}
	}

	/// <summary>
	/// コンティニューフェーズ
	/// </summary>
	/// <returns></returns>
	IEnumerator PhaseContinue()
	{
		SingletonMonoBehaviour<InGameManager>.Instance.CardMan.m_FastForwardButton.SetButtonActive(false);
		SingletonMonoBehaviour<InGameManager>.Instance.CardMan.m_FastForwardButton.SetFastForward(false);

		//スタンバイスキルのセリフラベルを消す
		for (int i = 0; i < label_StandbySkill.Length; i++)
		{
			// Speech labels are moved offscreen; unlike PhaseEnd, their colour is left unchanged.
			label_StandbySkill[i].gameObject.transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
		}

		// With the player alive this step only starts PhaseEnd, which then takes the clear branch.
		if (IsPlayerDead)
		{
			// The PLAYER_DEAD point is saved before the window opens, so a resume can return to
			// this choice.
			ResumeDataManager.Save(ResumeDataManager.SavePoint.PLAYER_DEAD);
			LHDebug.Log("PhaseContinue");
			SetSequencePhase(E_PHASE.CONTINUE);
			
			// コンティニューウィンドウ表示待ち
			yield return new WaitForSeconds(TIME_WAIT_BEFORE_OPEN_CONTINUE_WINDOW);

			yield return StartCoroutine(m_Continue.Continue());
			LHDebug.Log("PhaseContinue End");
			// On continue, solo clears IsPlayerDead and starts a new turn. Multiplayer sends the
			// resurrection and Continue_Check_Fin and leaves the next step to AttackNextPhase,
			// which waits for that state.
			if (m_Continue.IsToContinue())
			{
				KpiBattle.IsContinued = true;
				ResumeDataManager.Save(ResumeDataManager.SavePoint.CONTINUE);
				if( IsMulti())
				{
					//復活の宝珠を消費(クライアントの分も)
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendSetPlayerResurrection();
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.Continue_Check_Fin, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				}
				else
				{
					IsPlayerDead = false;
					StartCoroutine(PhaseFirst());
				}
			}
			else
			{
				// Declining: multiplayer only reports Continue_Check_Fin, and solo starts PhaseEnd
				// with IsPlayerDead still true, which takes the failure branch.
				if (IsMulti())
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.Continue_Check_Fin, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
					LHDebug.Log("MultiPlay_PlayerInfo.BattleState.Dead  1");
				}
				else
				{
					StartCoroutine(PhaseEnd());
				}
			}
		}
		else
		{
			StartCoroutine(PhaseEnd());
		}

	}
	#endregion
	
	/// <summary>
	/// サウンド設定を読み込み、該当の音をミュートする
	/// </summary>
	private void SetSound()
	{
		// The BGM setting mutes the BGM player; the SE setting mutes the Se, Jingle and Voice
		// players together.
		bool bgmEnable = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.m_BgmEnable;
		bool seEnable = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.m_SeEnable;

		if (bgmEnable)
		{
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.MutePlayer(CybeVex.SoundPlayerType.Bgm, false);
		}
		else
		{
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.MutePlayer(CybeVex.SoundPlayerType.Bgm, true);
		}
		if (seEnable)
		{
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.MutePlayer(CybeVex.SoundPlayerType.Se, false);
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.MutePlayer(CybeVex.SoundPlayerType.Jingle, false);
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.MutePlayer(CybeVex.SoundPlayerType.Voice, false);
		}
		else
		{
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.MutePlayer(CybeVex.SoundPlayerType.Se, true);
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.MutePlayer(CybeVex.SoundPlayerType.Jingle, true);
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.MutePlayer(CybeVex.SoundPlayerType.Voice, true);
		}
	}
	
	/// <summary>
	/// サウンド音量を設定する
	/// </summary>
	/// <param name="volume_bgm"></param>
	/// <param name="volume_se"></param>
	public void SetSoundVolume(float volume_bgm, float volume_se)
	{
		// Only changed values are written. BGM volume also sets the Jingle player and SE volume
		// also sets Voice, which differs from the muting groups in SetSound.
		if (SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume != volume_bgm)
		{
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume = volume_bgm;
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Bgm, volume_bgm);
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Jingle, volume_bgm);
		}

		if (SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.SeVolume != volume_se)
		{
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.SeVolume = volume_se;
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Se, volume_se);
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Voice, volume_se);
		}
	}


	IEnumerator PhaseOpeningScenario()
	{

		// The whole UI is moved to x 2000 during the scenario and back to the origin afterward.
		m_UILayout.transform.position = new Vector3(2000.0f, 0.0f, 0.0f);

		SingletonMonoBehaviour<EffectController>.Instance.FadeInBoard( 0.3f,null);

		LHDebug.Log("PhaseOpeningScenario");
		SetSequencePhase(E_PHASE.OPENING_SCENARIO);

		ScenarioMan.gameObject.SetActive(true);
		ScenarioMan.Init(ScenarioMaster.INSERT.START,SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_OP_Senario_ID);
		yield return StartCoroutine(ScenarioMan.ScenarioStart());
		// The scenario object is parked at 3000, 3000 instead of being deactivated;
		// PhaseEndingScenario moves it back to the origin.
		ScenarioMan.gameObject.transform.localPosition = new Vector3(3000.0f,3000.0f,0.0f);

		m_UILayout.transform.position = new Vector3(0.0f, 0.0f, 0.0f);

		LHDebug.Log("PhaseOpeningScenario END");
	}

	IEnumerator PhaseHalfwayScenario()
	{
		LHDebug.Log("PhaseHalfwayScenario");
		SetSequencePhase(E_PHASE.HALFWAY_SCENARIO);
		ScenarioMan.gameObject.SetActive(true);
		// Plays middle-insertion scenario 1 and deactivates the scenario object afterward.
		ScenarioMan.Init(ScenarioMaster.INSERT.MIDDLE,1);
		yield return StartCoroutine(ScenarioMan.ScenarioStart());
		ScenarioMan.gameObject.SetActive(false);

		LHDebug.Log("PhaseHalfwayScenario END");
	}

	IEnumerator PhaseEndingScenario()
	{		
		bool Tut_end = false;

		// メインメニュー用のアセットバンドルを先に予約しておく
		SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle(AssetBundleManager.LoadTiming.MainMenuTop);

		// With an ending scenario id, the scenario plays and reserved bundles load afterward; with
		// none, reserved bundles load between a fade in and a fade out, followed by a one-second
		// wait.
		if (SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_ED_Senario_ID != 0)
		{

			m_UILayout.transform.position = new Vector3(2000.0f, 0.0f, 0.0f);
			LHDebug.Log("PhaseEndingScenario");
			SetSequencePhase(E_PHASE.ENDING_SCENARIO);
			gameResultFrame.gameObject.SetActive(false);

			ScenarioMan.gameObject.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			ScenarioMan.gameObject.SetActive(true);
			SingletonMonoBehaviour<TransitionManager>.Instance.FadeIn(0.3f, null);
			ScenarioMan.Init(ScenarioMaster.INSERT.END,SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_ED_Senario_ID);
			yield return StartCoroutine(ScenarioMan.ScenarioStart());

			if (SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveCount > 0)
			{
				yield return StartCoroutine(LoadAssetBundle());
			}

			LHDebug.Log("PhaseEndingScenario END");
		}
		else
		{
			gameResultFrame.gameObject.SetActive(false);
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startLoading();
			if (SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveCount > 0)
			{
				SingletonMonoBehaviour<TransitionManager>.Instance.FadeIn(0.3f, null);
				yield return StartCoroutine(LoadAssetBundle());
				SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0.3f, null);
				yield return new WaitForSeconds(1.0f);
			}
			
		}

		// Tutorial progress 6 or less sends the stage-select update. Success resets the ending id
		// to 0; a failure only ends the wait.
		if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 6)
		{
			SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = true;
			NwCmdTutorialUpdate.TutorialUpdate(NwCmdTutorialUpdate.PROGRES._6_STAGE_SELECT_1, () => 
				{
					Tut_end = true;
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA.m_ED_Senario_ID = 0; 
			}, () => { Tut_end = true; });
			while (!Tut_end)
			{
				yield return 0;
			}
			while(SingletonMonoBehaviour<NetworkManager>.Instance.IsRetry)
			{
				yield return null;
			}
			SingletonMonoBehaviour<NetworkManager>.Instance.EnableRetry = false;
			Tut_end = false;
		}
	}

	IEnumerator LoadAssetBundle()
	{
		bool ab_end = false;
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
		// The callback ends the wait for any error value, so a failed load still lets the caller
		// continue.
		SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle((NetworkError error) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
			ab_end = true;
		});
		while (!ab_end)
		{
			yield return 0;
		}
	}

	IEnumerator ShowNextAreaOpen()
	{
		yield return null;
	}

	public void SendStartCountDown()
	{
		// Closes the multiplayer skill window, marks the start button pressed, sends
		// solitaire-start and shows the waiting sprite.
		SingletonMonoBehaviour<InGameManager>.Instance.CardMan.MultiSkillWindowClose();
		SingletonMonoBehaviour<InGameManager>.Instance.CardMan.MultiStartButton = true;
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_SolitaireStart(true);
		SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OnDisp();
	}

	/// <summary>
	/// 復活に成功したかどうか
	/// </summary>
	public void SetIsPlayerResurrection()
	{
		// Clears the death flag; AttackNextPhase reads it after the continue check to decide
		// whether this player is still dead.
		IsPlayerDead = false;
	}

	#region ミラーデバッグ
	// ミラーデバッグ
	[ContextMenu("カード左右反転")]
	public void MirrorAllCard(bool? isMirror = null)
	{
		// Applies MirrorCard with the same argument to every card.
		foreach( InGameCardManager.CardInfo data in CardMan.Cards)
		{
			MirrorCard( data, isMirror);
		}
	}

	public void MirrorCard( InGameCardManager.CardInfo card, bool? isMirror = null)
	{
		GameObject	child = null;
		if( card.Object == null)
		{
			return;
		}

		// The first child is detached before the rotation and reattached after it, so it keeps its
		// own world orientation.
		if( card.Object.transform.childCount > 0)
		{
			child = card.Object.transform.GetChild(0).gameObject;
			child.transform.parent = null;
		}

		// Null toggles the current state; true sets a local Y rotation of -180, false sets 0.
		if (isMirror == null)
		{
			card.isMirror = !card.isMirror;
		}
		else
		{
			card.isMirror = isMirror.Value;
		}

		if( card.isMirror)
		{
			card.Object.transform.SetLocalRotationY( -180.0f);
		}
		else
		{
			card.Object.transform.SetLocalRotationY( 0.0f);
		}

		if( child != null)
		{
			child.transform.parent = card.Object.transform;
		}
	}
	#endregion

	#region 　敵全滅
	[ContextMenu("敵全滅")]
	public void KillAllEnemy()
	{
		// Returns when the wave is already destroyed or has no enemies.
		if( SingletonMonoBehaviour<StageManager>.Instance.IsDestruction() || StageMan.CurEnemyDatas.Count == 0)
		{
			return;
		}

		// Stops every coroutine on this object, including the running phase chain, before
		// resetting the turn and clearing every icon's attack flag.
		StopAllCoroutines();

		Reset_AtFirstPhase();
		foreach (SkillIconObject icon in CardMan.SkillIcon)
		{
			icon.GetCardData().IsAttack = false;
			icon.SetVisible(false);
		}

		StartCoroutine(_KillAllEnemy());
	}

	IEnumerator _KillAllEnemy()
	{
		// Enemies die and AttackNextPhase starts only when the phase is PLAY; in any other phase
		// nothing more happens here.
		if (NowPhase == E_PHASE.PLAY)
		{
			LHDebug.LogWarning("敵全滅実行");

			foreach (EnemyData e_data in CardMan.EnemyWave)
			{
				StartCoroutine(e_data.obj.PlayDead(false));
			}

			// Set so AttackNextPhase takes the wave-cleared branch after the half-second wait.
			IsEnemyDead = true;
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(AttackNextPhase());
		}
	}

	#endregion
	
	#region プレイヤーバフ更新

	#region　状態異常バフアイコン表示
	/// <summary>
	/// 状態異常バフアイコン更新
	/// </summary>
	private void Update_PlayerBuffIcon()
	{
		// 火傷／毒の表示
		// ターン一致判定
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetTurnLeft(PlayerStatusAilement.STATUS.POISON_STOCK) != buffIcon_poison.number)
		{
			// The poison icon changes only when the remaining stock turns differ from the shown
			// number. It shows for field or stock poison and fades out when neither is active.
			if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_FIELD)
			||  SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_STOCK)
			)
			{
				buffIcon_poison.SetNumber(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetTurnLeft(PlayerStatusAilement.STATUS.POISON_STOCK));
				buffIcon_poison.SetAlpha(1.0f);
			}
			else
			{
				buffIcon_poison.SetAlpha(0.0f);
			}
		}

		// 麻痺の表示
		if ( SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.FIELD_PARALYZE)
		|| 	 SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.STOCK_PARALYZE)
		)
		{
			// Paralysis, field or stock, is checked every frame, and the icon alpha follows it
			// directly.
			buffIcon_paralyze.SetAlpha(1.0f);
		}
		else
		{
			buffIcon_paralyze.SetAlpha(0.0f);
		}
	}
	#endregion
	#endregion

	#region　BGM

	/// <summary>
	/// Defaults to Play, the enum's zero value, so a first BalanceBGM call asking for Play does
	/// nothing.
	/// </summary>
	[System.NonSerialized]
	public BGMType	curBGM;

	[SerializeField]
	CybeVex.SoundSettings soundSettings;

	IEnumerator BalanceBGM(BGMType type, bool isLastBattle)
	{
		BattleBGMFadeSetting fadeSetting = null;
		// The last battle uses its own fade curves and volumes; other waves use the normal
		// setting.
		if(isLastBattle)
		{
			fadeSetting = soundSettings.fadeSetting_bgmLast;
		}
		else
		{
			fadeSetting = soundSettings.fadeSetting_bgmNormal;
		}

		// A request for the theme already playing returns without fading.
		if ( curBGM != type)
		{
			curBGM		= type;
			switch( curBGM)
			{
			case BGMType.Play:
				// Both fades start together; the coroutine waits only for the back channel fade.
				StartCoroutine( SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.FadeSound( CybeVex.SoundPlayerType.Bgm, CHANNEL_BGM_Normal, fadeSetting.curveSoundNormal_FadeIn, fadeSetting.volume_SoundNormal, null));
				yield return StartCoroutine( SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.FadeSound( CybeVex.SoundPlayerType.Bgm, CHANNEL_BGM_Back, fadeSetting.curveSoundBack_FadeOut , fadeSetting.volume_SoundBack, null));
				break;

			case BGMType.Attack:
				StartCoroutine( SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.FadeSound( CybeVex.SoundPlayerType.Bgm, CHANNEL_BGM_Normal, fadeSetting.curveSoundNormal_FadeOut, fadeSetting.volume_SoundNormal, null));
				yield return StartCoroutine( SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.FadeSound( CybeVex.SoundPlayerType.Bgm, CHANNEL_BGM_Back, fadeSetting.curveSoundBack_FadeIn, fadeSetting.volume_SoundBack, null));
				break;

			default:
				break;
			};
		}
	}

	#endregion

	#region 　リーダースキル
	public int val_recovery_Leaderskill
	{
		get
		{
			// The raw leader skill recovery value; PlayerHPRecoveryAuto uses its absolute value.
			return SingletonMonoBehaviour<DeckData>.Instance.valueRecoveryLeaderSkill;
		}
	}

	/// <summary>
	/// プレイヤーの回復全般
	/// </summary>
	public void PlayerHPRecoveryAuto()
	{
		// Sums the floored regenerate and rebirth amounts with the absolute leader value. Regen
		// 12.7, rebirth 5.2 and leader -30 give 12 + 5 + 30 = 47.
		int	recovery	= 0;

		if(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.REGENERATE))
		{
			recovery += Mathf.FloorToInt(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetAilementValue(PlayerStatusAilement.STATUS.REGENERATE));
		}
		
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.REBIRTH_FLAME))
		{
			recovery += Mathf.FloorToInt(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetAilementValue(PlayerStatusAilement.STATUS.REBIRTH_FLAME));
		}


		// リーダースキル回復
		recovery	+=  Mathf.Abs( val_recovery_Leaderskill);
		// The leader value is consumed on every call, even when the total is zero.
		SingletonMonoBehaviour<DeckData>.Instance.ResetValueRecoveryLeaderSkill();

		// A total of zero or less plays no effect and applies no recovery.
		if( recovery > 0)
		{
			// ここに回復演出
			SingletonMonoBehaviour<EffectController>.Instance.PlaySE_LeaderSkill( false, SoundEffectController.SETiming.Recovery);
			SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call( SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_LeaderSkill( false, EffectController.EffectTiming.Recovery),
				SingletonMonoBehaviour<InGameManager>.Instance.HpBarObj.transform
			);
			SingletonMonoBehaviour<DeckData>.Instance.ReceiveRecovery( recovery, SingletonMonoBehaviour<EffectController>.Instance.healPos, 0, 0, false);
		}
	}

	#endregion

	#region ユニットのスキル同士のカウントダウン制限
	public void InitSkillOverlaid()
	{
		SkillMaster SkillData = DataLoader.GetMasterData<SkillMaster>();

		limit_cnt_skillUse = new Dictionary<int, int>();
		for (int i = 0; i < 6; i++)
		{
			// Each of the six slots' SkillID hash is both the dictionary key and the row index
			// into sheet 0.
			int id_skillUse     = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(i).SkillID.GetHashCode();
			int overlaidNum     = SkillData.sheets[0].list[id_skillUse].overlaidNum;

			// スキルIDごとに１つ保管する
			if (limit_cnt_skillUse.ContainsKey(id_skillUse))
			{
				continue;
			}

			limit_cnt_skillUse.Add(id_skillUse, overlaidNum);
		}
	}

	private Dictionary<int, int> limit_cnt_skillUse;	// スキルごとに設定しているカウントダウン制限

	/// <summary>
	/// スキルの共通カウントダウン制限に達したかどうか
	/// </summary>
	/// <param name="id_skill"></param>
	/// <param name="cnt_skill"></param>
	/// <returns></returns>
	public bool IsReachLimit(int id_skill, int cnt_skill)
	{
		// Reached at count equal to the limit: limit 3 with count 3 gives true. An id missing from
		// the table throws KeyNotFoundException.
		if (cnt_skill >= limit_cnt_skillUse[id_skill])
		{
			return true;
		}
		return false;
	}
	#endregion

	#region　マルチ展開関連
	public void MultiPlayerInfo(bool set)
	{
		// Drives the HP info window's open bool; the id comes from the first multiplayer
		// PhaseFirst.
		m_MultiHpBarInfoWindowAnim.SetBool(m_MultiInfoOpen, set);
	}

	/// <summary>
	/// 通信失敗時の再試行ウィンドウ表示
	/// </summary>
	public void EndConnectRetryWarning(ShopResultPopupWindow.PushActBtnDel del = null)
	{
		// After a reported clear no failure window opens, and the button callback never runs.
		if (m_Cleared)
		{
			return;
		}

		string title = "!通信に失敗しました!";
		string message = "通信に失敗しました\n";
		message += "通信環境の良いところで\n";
		message += "再度お試しください";

		// The popup is added under the first UIRoot found, at depth 10010, with a single button
		// wired to del.
		GameObject windowObj = NGUITools.AddChild(findWindowParent(), m_BattleWinPrefs);
		ShopResultPopupWindow window = windowObj.GetComponent<ShopResultPopupWindow>();
		window.Depth = 10010;
		window.showWindow(title, message, string.Empty, true);
		window.setActBtnDel(del);
	}

	private GameObject findWindowParent()
	{
		// Takes whichever UIRoot FindObjectOfType returns first.
		UIRoot root = FindObjectOfType(typeof(UIRoot)) as UIRoot;
		return root.gameObject;
	}

	/// <summary>
	/// ホストが敵の状態を送信する
	/// </summary>
	public void HostSendEnemyData()
	{
		// Only the master sends. Enemy i's HP, skill id and alive state fill network slot i, so
		// that array needs a slot for every current enemy.
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
		{
			for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_NetWorkEnemyData[i].m_Hp = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].afterHp;
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_NetWorkEnemyData[i].m_SkillId = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].curSkillID;
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_NetWorkEnemyData[i].m_IsAlive = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].isAlive;
			}
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendEnemyData(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_NetWorkEnemyData);
		}
	}

	public void SetRandSeed()
	{
		if (IsMulti())
		{
			// Multiplayer only: UserRandom.seed is reloaded from RandNum.
			UserRandom.seed = SingletonMonoBehaviour<InGameManager>.Instance.RandNum;
		}
	}
	#endregion

	public void EnemyBufIconUpdate()
	{
		for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
		{
			// Only living enemies with an object refresh their buff icons.
			if (SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].obj != null && SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].isAlive)
			{
				SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].obj.UpdateBuffIcons();
			}
		}
	}

	void ShowSortieBonus()
	{
	       // Every attacking icon rises 150 units over 0.1 s.
	       for (int i = 0; i < CardMan.SkillIcon.Length; i++)
	       {
	           if (CardMan.SkillIcon[i].GetCardData().IsAttack)
	           {
	               StartCoroutine(
	                   CardMan.SkillIcon[i].gameObject.transform.MoveToY(
	                       CardMan.SkillIcon[i].transform.position.y + 150.0f, 0.1f
	                   )
	               );
	           }
	       }

		// エフェクトの読み込み
		int num_attackUnit	= SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount();
		// The combo effect is taken from sortieBonuses by count minus one: three attackers use
		// index 2. With no attackers nothing spawns and showingComboEffect keeps its previous
		// value.
		if( 1 <= num_attackUnit)
		{
			showingComboEffect = SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call( SingletonMonoBehaviour<EffectController>.Instance.effectList.sortieBonuses[ num_attackUnit - 1]);
			// The start-move sound plays now and the stop-move sound after the configured delay,
			// both only with four or more attackers.
			if( 4 <= num_attackUnit)
			{
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.showAttacUnitNumber_StartMove);
			}

			StartCoroutine( Helper.WaitAction(
				TIME_WAIT_PLAY_SE_ENDSHOW_ATTACK_UNIT_NUMBER,
				() => {
					if( 4 <= num_attackUnit)
					{
						SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.showAttacUnitNumber_StopMove);
					}
				}
			));
		}
	}

	/// <summary>
	/// Delay between the start and stop sounds in ShowSortieBonus, read from settings on each
	/// access.
	/// </summary>
	float TIME_WAIT_PLAY_SE_ENDSHOW_ATTACK_UNIT_NUMBER
	{
		get
		{
			return InGameSettingsManager.GetInstance().time_wait_PlaySE_AttackUnitNumberObjectMotionStop_AttackUnitNumberObjectMotionStart;
		}
	}
}
