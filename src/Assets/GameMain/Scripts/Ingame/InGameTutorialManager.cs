/*
 * Runs the single-player in-game tutorial as a per-stage script on top of the card game. Start
 * calls Init, which resets the shared flags and lets InitActions fill, for stages 0 to 2, the
 * per-wave action_start/action_update/action_end delegates and a set of one-shot hooks.
 * TutorialProcess_FirstPhase advances the wave index when NextTutorial has set isWaitNext,
 * rewrites field card numbers from cardNumberSet and runs the wave's start action.
 * TutorialProcess_OnGetFieldCard runs the wave's update action on each field card taken. The
 * game's On* hooks clear each one-shot delegate before calling it, so a handler can install its
 * successor. Text windows come from texts_source through BeginTutorialText and EndTutorialText,
 * which move a running index_text forward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// --- チュートリアルの進行管理 ---
public class InGameTutorialManager : SingletonMonoBehaviour<InGameTutorialManager>
{
    /// <summary>
    /// Reports false in multiplayer whatever the stored flag says. Otherwise it reads the tutorial
    /// flag kept on CommonTutorialManager, so it outlives this component. The private setter writes
    /// back to the same place.
    /// </summary>
    public bool isTutorial
    {
        get {
            if (InGameNetWorkManager.IsMulti()) { return false; }
            return CommonTutorialManager.isGameTutorial;
        }
        private set {
            CommonTutorialManager.isGameTutorial = value;
        }
    }

    /// <summary>
    /// Stage 0's script turns this off when it starts.
    /// </summary>
    public bool isShowTimerWindow = true;    // タイマー

    /// <summary>
    /// Values 1 to 13 with equal weight. GetNextStockCardNumber draws an index with
    /// UserRandom.Range(0, Length) and returns the value stored there.
    /// </summary>
    [NonSerialized]
    private int[] stockCardNumber = new int[]{ 1,2,3,4,5,6,7,8,9,10,11,12,13 };
    public int GetNextStockCardNumber() {
        return stockCardNumber[UserRandom.Range(0, stockCardNumber.Length)];
    }

    /// <summary>
    /// Number of finished plays. OnPlayEnd increments it, Init sets it back to 0, and GetEnemyTurn
    /// reads it.
    /// </summary>
    [NonSerialized]
    public int count_turn = 0;

    /// <summary>
    /// Returns a type value and assigns nothing. The result is 1 for stage 0 on waves 1 and 2, for
    /// stage 1 on wave 2, and for stage 2 on waves 1 and 2. Every other case returns 0: for example
    /// stage 1 wave 1, any wave 3, and multiplayer, where index_stage is -1 and falls to default.
    /// </summary>
    public int SetEnemyData() {
        int i_type = 0;
        switch (index_stage) {
            case 0:
                switch(SingletonMonoBehaviour<StageManager>.Instance.CurWaveId) {
                 case 1:
                    i_type = 1;
                    break;
                 case 2:
                    i_type = 1;
                    break;
                default:
                    break;
                }
                break;
            case 1:
                switch(SingletonMonoBehaviour<StageManager>.Instance.CurWaveId) {
                 case 2:
                    i_type = 1;
                    break;
                default:
                    break;
                }
                break;
            case 2:
                switch(SingletonMonoBehaviour<StageManager>.Instance.CurWaveId) {
                 case 1:
                    i_type = 1;
                    break;
                 case 2:
                    i_type = 1;
                    break;
                default:
                    break;
                }
                break;
            default:
                break;
        }
        return i_type;
    }

    /// <summary>
    /// Returns the enemy count for the current stage and wave. Stage 1 gets 1 on wave 1 and 3 on
    /// any other wave id. Every other stage, including the multiplayer value -1, gets 1.
    /// </summary>
    public int GetEnemyNum() {
        int num = 1;
        switch (index_stage) {
            case 0:
            case 2:
                num = 1;
                break;
            case 1:
                switch(SingletonMonoBehaviour<StageManager>.Instance.CurWaveId) {
                 case 1:
                    num = 1;
                    break;
                default:
                    num = 3;
                    break;
                }
                break;
        default:
            break;
        }
        return num;
    }
    /// <summary>
    /// Only stage 1 varies: 1 while count_turn is still 0, then 3 once OnPlayEnd has run at least
    /// once. All other stages return 1.
    /// </summary>
    public int GetEnemyTurn() {
        int turn = 1;
        switch (index_stage) {
            case 0:
            case 2:
                turn = 1;
                break;
            case 1:
                if( count_turn == 0) {
                    turn = 1;
                }
                else {
                    turn = 3;
                }
                break;
        default:
            break;
        }
        return turn;
    }

    //--------------------
    // スキル

    [NonSerialized]
    private bool[] isLockSkillIcon = new bool[6];
    /// <summary>
    /// Returns the constant 12 whatever the unit.
    /// </summary>
    public int GetUnitSkillCount() {
        return SKILLCOUNT;
    }
    /// <summary>
    /// base_lv is ignored and every call yields 10.
    /// </summary>
    public int GetStockLogicLV(int base_lv) {
        return 10;
    }

    /// <summary>
    /// index_unit must lie in 0..5, the six entries allocated by Init. LockSkillIcon and the _All
    /// helpers set the entries.
    /// </summary>
    public bool IsLockSkillIcon(int index_unit) {
        return isLockSkillIcon[index_unit];
    }

    //--------------------

    public int index_tutorial {
        // The current wave's slot in action_start/action_update/action_end, from 0 to 2. Only
        // TutorialProcess_FirstPhase moves it forward, and at 3 or more the per-wave processing
        // stops.
        get; private set;
    }

    private const int SKILLCOUNT = 12;
    private const int NUM_UNIT = 6;
    public const int NUM_STAGE = 6;
    public const int NUM_TUTORIAL_PHASE = 10;
    public const int NUM_WAVE = 3;

    public const int NUM_CARDROW = 6;
    public const int NUM_CARDLINE = 4;

    public const int NUM_ARROW = 3;

    /// <summary>
    /// These two values act as sentinels in cardNumberSet and are tested in SetCardsNumber's
    /// switch. Because NN is 0, a row written as { 0,0,0,0,0,0 } removes the card at that depth
    /// from every line, while RD rows keep whatever number the card already has.
    /// </summary>
    private const int NN = 0;
    private const int RD = -1;

    private const string TEXT_EMPTY = "";

    /// <summary>
    /// Zero-based wave positions beside one-based wave ids. SetEnemyData and GetEnemyNum compare
    /// StageManager.CurWaveId against the literals 1 and 2, which match the ID_ values.
    /// </summary>
    private const int WAVE1 = 0;
    private const int WAVE2 = 1;
    private const int WAVE3 = 2;
    private const int ID_WAVE1 = 1;
    private const int ID_WAVE2 = 2;
    private const int ID_WAVE3 = 3;

    /// <summary>
    /// The first value is the delay before a wave's first text appears. The second is the delay
    /// used when one text replaces another after EndTutorialText.
    /// </summary>
    private const float time_WaitText_WaveStart = 0.83f;
    private const float time_ChangeTutorialText = 0.42f;

    // 各ステージ、各ウェーブの場札の数字
	// NNの場合はカードを取り除く、RDの場合はランダムのまま変化なし
	// 1ウェーブごとに連続でめくる回数を指定する。その回数、数字配置も指定する
    public class CardNumberSet {
        /// <summary>
        /// Holds the array passed to the constructor itself, not a copy, so the shuffle below
        /// reorders the table's own array.
        /// </summary>
        public int[] num;
        /// <summary>
        /// With rand set, the array is shuffled once with four swaps, at the moment the manager's
        /// field initializers build the table. The partner index b is a plus an offset between 1
        /// and Length-1, taken modulo Length, so it always differs from a. For example, with Length
        /// 6, a = 4 and offset 3, b is (4+3)%6 = 1.
        /// </summary>
        public CardNumberSet(int[] num, bool rand) {
            this.num = num;
            if (rand) {
                for(int i = 0; i < 4; i++) {
                    int a = UserRandom.Range(0, this.num.Length);
                    int b = (a + UserRandom.Range(1, this.num.Length-1)) % this.num.Length;
                    int temp = this.num[a];
                    this.num[a] = this.num[b];
                    this.num[b] = temp;
                }
            }
        }
    }
    /// <summary>
    /// Indexed [stage][wave][row][column]: six stages, three waves, four rows and six columns.
    /// SetCardsNumber sends row 3-i to the card at GetCardsReverse(i). So the last row of each
    /// block lands at depth 0 and the first row at depth 3. In stage 0 wave 1, depth 0 becomes
    /// 1,2,3,4,3,2, depth 1 becomes 3,4,3,2,1,2, depth 2 stays random, and depth 3 is removed.
    /// </summary>
    public CardNumberSet[][][] cardNumberSet = new CardNumberSet[][][] {
        new CardNumberSet[][] {
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ 0,0,0,0,0,0 }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ 3,4,3,2,1,2 }, false),
                new CardNumberSet(new int[]{ 1,2,3,4,3,2 }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ 0,0,0,0,0,0 }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ 9,10,11,13,13,1 }, false),
                new CardNumberSet(new int[]{ 6,5,4,3,2,1 }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ 0,0,0,0,0,0 }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
        },

        new CardNumberSet[][] {
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ 0,0,0,0,0,0 }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ 11,12,13,11,12,13 }, true),
                new CardNumberSet(new int[]{ 1,2,3,4,5,6 }, true),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ 0,13,0,0,0,0 }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ 3,1,3,4,5,6 }, false),
                new CardNumberSet(new int[]{ 8,9,10,11,12,13 }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
        },

        new CardNumberSet[][] {
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ 0,0,0,0,0,0 }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ 7,8,9,10,11,12 }, false),
                new CardNumberSet(new int[]{ 1,2,3,4,5,6 }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ 0,0,0,0,0,0 }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ 7,8,9,10,11,12 }, false),
                new CardNumberSet(new int[]{ 1,2,3,4,5,6 }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
        },

        new CardNumberSet[][] {
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ 10,12,5,7,6,13 }, false),
                new CardNumberSet(new int[]{ 4,1,3,4,9,7 }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
        },

        new CardNumberSet[][] {
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
        },

        new CardNumberSet[][] {
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
            new CardNumberSet[]{
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
                new CardNumberSet(new int[]{ RD,RD,RD,RD,RD,RD }, false),
            },
        },
    };

    /// <summary>
    /// Reset clears this at the start of every phase. EndPlay sets it, and the stage scripts call
    /// EndPlay when a wave's scripted part is over.
    /// </summary>
    public bool isEndPlay { get; private set; }
	/// <summary>
	/// Raises the flag before telling InGameCardManager to end field card taking.
	/// </summary>
	public void EndPlay() {
		isEndPlay = true;
        SingletonMonoBehaviour<InGameCardManager>.Instance.EndFieldCardGet();
    }

    /// <summary>
    /// Set true by stage 0's init, by stage 1 wave 2 and by stage 2's init. Set back to false by
    /// stage 1 wave 3, stage 2 wave 3 and Init.
    /// </summary>
    private bool _isTimerStopped;
    public bool isTimerStopped {
        get {
            return _isTimerStopped;
        }
        private set {
            _isTimerStopped = value;
        }
    }

    /// <summary>
    /// Read from the settings instance on every access, so a changed setting takes effect at once.
    /// </summary>
    public static float TIME_FORCEOPEN_SKILLWINDOW {
        get {
            return InGameSettingsManager.GetInstance().time_ForceOpenSkillWindow;
        }
    }

	// 説明文
	[NonSerialized]
    private int[] id_tips = new int[]{ 8, 5, 6, 7, 1, 2 };
	/// <summary>
	/// Maps index_stage 0..5 to a tip id. For example, stage 0 gives the first entry, 8, and stage
	/// 4 gives 1.
	/// </summary>
	public int GetTipsID() {
		return id_tips[index_stage];
	}

	// チュートリアルのindex（各ステージ、 各ウェーブ）
	// 空文字の項目はテキストを表示しない
    public int index_stage {
        // Returns -1 in multiplayer. Otherwise it returns the stage index kept on
        // CommonTutorialManager. Every table lookup here (cardNumberSet, texts_source, id_tips) is
        // indexed by this value.
        get {
            if (InGameNetWorkManager.IsMulti()) { return -1; }
            return CommonTutorialManager.inGameTutorialStageIndex;
        }
        private set {
            CommonTutorialManager.inGameTutorialStageIndex = value;
        }
    }
    /// <summary>
    /// Inserted into the texts as bracketed hex color tags. The whole text starts in the base
    /// color, [{1}] switches to the highlight color, and [-] goes back to the previous color.
    /// </summary>
    private static readonly string colorcode_base = "000000";
    private static readonly string colorcode_highlight = "ff0000";
    /// <summary>
    /// One tutorial text together with where its window goes and which arrows point at what.
    /// Appear_Arrow reads the arrow type and up to three arrow positions.
    /// </summary>
    private class TutorialData {
        public string text { get; private set; }
        public Vector3? position_window { get; private set; }
        public Vector3?[] position_arrow;
        public enum ArrowType {
            TURN, TIMER, BOOST, ICON, SKILLCOUNT
        }
        public ArrowType? type_arrow;
        public System.Action<bool>[] arrowCheck;
        /// <summary>
        /// Arrow positions are packed into a fixed array of three, matching the three
        /// tutorial_arrow animators. Slots that were not given stay null and get no arrow.
        /// </summary>
        public TutorialData(string text, Vector3? position_window = null, ArrowType? type_arrow = null,
        Vector3? position_arrow1 = null, Vector3? position_arrow2 = null, Vector3? position_arrow3 = null)
        {
            this.text = text;
            this.position_window = position_window;
            position_arrow = new Vector3?[3];
            position_arrow[0] = position_arrow1;
            position_arrow[1] = position_arrow2;
            position_arrow[2] = position_arrow3;
            this.type_arrow = type_arrow;
        }
    }
    /// <summary>
    /// Window positions are applied as localPosition of the text window. The arrow positions are
    /// written to transform.position in Appear_Arrow.
    /// </summary>
    private static readonly Vector3 DEFAULT_POSITION_WINDOW = new Vector3(0,350, 0);
    private static readonly Vector3 DEFAULT_POSITION_ARROW = new Vector3(0,-240, 0);
    private static readonly Vector3 POSITION_ARROW_TIMER = new Vector3(0,-321.6f, 0);
    private static readonly Vector3 DEFAULT_POSITION_BOOST = new Vector3(-178.4f,-9, 0);
    private static readonly Vector3 POSITION_ARROW_ENEMY1_TURN = new Vector3(-188, 516, 0);
    private static readonly Vector3 POSITION_ARROW_ENEMY2_TURN = new Vector3(50, 516, 0);
    private static readonly Vector3 POSITION_ARROW_ENEMY3_TURN = new Vector3(290, 516, 0);
    private static readonly Vector3 POSITION_ARROW_ICON = new Vector3(295.6f, -38, 0);
    private static readonly Vector3 POSITION_ARROW_SKILLCOUNT = new Vector3(2, 282, 0);
    private const float Y_POSITION_ARROW_ENEMY1_TURN = 516;

    /// <summary>
    /// Shown and hidden as a whole by the text methods. Its child label receives the text.
    /// </summary>
    [SerializeField]
    private GameObject tutorialTextWindow = null;
    [SerializeField]
    private UILabel label_Tutorial = null;

    /// <summary>
    /// Arrow 0 serves TIMER and SKILLCOUNT, arrow 1 serves BOOST and ICON, and TURN uses the arrow
    /// with the same index as each enemy slot.
    /// </summary>
    [UnityEngine.HeaderAttribute("チュートリアル矢印")]
    public Animator[] tutorial_arrow = new Animator[3];
    private Vector3 pos_arrow_tutorial = new Vector3(125.0f, 506.0f, 0.0f);

    /// <summary>
    /// Position of the next text to show in texts_source[index_stage]. _BeginTutorialText moves it
    /// forward after each display, a BeginTutorialText or _EndTutorialText that interrupts a
    /// display moves it once more, and stage 2's callbacks assign it directly to repeat or skip
    /// texts. Stage 0 has nine texts, stages 1 and 2 have five, and stage 3 has two.
    /// </summary>
    private int index_text;

    // チュートリアル文章
    /** Stage\Text **/
    private TutorialData[][] texts_source = new TutorialData[][]
    {
        new TutorialData[]{
            new TutorialData(
                string.Format("[{0}]まずは最前列の場札を\nタップして取ってみよう！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
            new TutorialData(
                string.Format("[{0}]取った数字より[{1}]1大きい数字[-]か\n[{1}]1小さい数字[-]を続けて取れるよ！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
            new TutorialData(
                string.Format("[{0}]ユニットの前の場札を取りきると\nそのユニットが出撃するよ！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
            new TutorialData(
                string.Format("[{0}]今度は6から順番に取ってみよう！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
            new TutorialData(
                string.Format("[{0}][{1}]AからK、KからA[-]は、\n連続で取ることができるよ！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
            new TutorialData(
                string.Format("[{0}]取れる札がなくなったときは\n山札をタップしてめくってみよう！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
            new TutorialData(
                string.Format("[{0}]すぐに欲しい札が出なくても大丈夫。\n山札は無限だから何回でもめくれるよ。", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
            new TutorialData(
                string.Format("[{0}]場札に繋がる札が出てくれば\nそのまま場札を取ることができるよ！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
            new TutorialData(
                string.Format("[{0}]今度は自由にプレイしてみよう！！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
        },
        new TutorialData[]{
            new TutorialData(
                string.Format("[{0}]1枚目を取るとタイマーがスタート！\n時間内に場札を取ろう！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW, TutorialData.ArrowType.TIMER, POSITION_ARROW_TIMER
            ),
            new TutorialData(
                string.Format("[{0}]味方の攻撃の後は、敵が攻撃する番。\nこの数字が0になると攻撃してくるよ！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW, TutorialData.ArrowType.TURN, POSITION_ARROW_ENEMY1_TURN, POSITION_ARROW_ENEMY2_TURN, POSITION_ARROW_ENEMY3_TURN
            ),
            new TutorialData(
                string.Format("[{0}]ブーストスキルでHPを回復してみよう。\nまずは、8から順番に取ってみて！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
            new TutorialData(
                string.Format("[{0}]ユニットの後ろにある札を取れれば\nブーストスキルが発動するよ！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW, TutorialData.ArrowType.BOOST, DEFAULT_POSITION_BOOST
            ),
            new TutorialData(
                string.Format("[{0}]敵の攻撃に気をつけて\n自由にプレイしてみよう！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
        },
        new TutorialData[]{
            new TutorialData(
                string.Format("[{0}]味方のユニットを長押しで\n能力を見られるよ！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW, TutorialData.ArrowType.ICON, POSITION_ARROW_ICON
            ),
            new TutorialData(
                string.Format("[{0}]数字の数だけ札を取れれば\n必殺技が使えるようになるよ！", colorcode_base, colorcode_highlight),
                new Vector3(0,90, 0), TutorialData.ArrowType.SKILLCOUNT, POSITION_ARROW_SKILLCOUNT
            ),
            new TutorialData(
                string.Format("[{0}]1から順番に全部とって\n必殺技を使えるようにしよう！", colorcode_base, colorcode_highlight),
                new Vector3(0,146, 0), null
            ),
            new TutorialData(
                string.Format("[{0}]必殺技が使えるようになってるよ！\nユニットをタップしてみよう！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW, TutorialData.ArrowType.ICON, POSITION_ARROW_ICON
            ),
            new TutorialData(
                string.Format("[{0}]必殺技は他にも種類があるよ！\n色々と試してみよう！", colorcode_base, colorcode_highlight),
                DEFAULT_POSITION_WINDOW
            ),
        },
        new TutorialData[]{
            new TutorialData(
                string.Format("[{0}]ラッキーマークが出たユニットの攻撃は\nクリティカル攻撃になるよ", colorcode_base, colorcode_highlight),
                new Vector3(0,-292.15f, 0)
            ),
            new TutorialData(
                string.Format("[{0}]ラッキーユニットをとると\n周りのユニットに連鎖することがあるよ", colorcode_base, colorcode_highlight),
                new Vector3(0,-292.15f, 0)
            ),
        },
        null,
        null,
    };

	/// <summary>
	/// Delay before the text disappears after the first field card is taken in stage 0 wave 3.
	/// </summary>
	private const float TIME_WAIT_TUTORIAL1_WAVE3_DISAPPEAR_TUTORIALTEXT_AFTER_GETFIELDCARD = 2.0f;

    /// <summary>
    /// An empty string leaves the label's previous text in place. GetTutorialTexts returns empty
    /// for an out-of-range index, so the last text then stays on screen. The label color is set to
    /// black each time.
    /// </summary>
    private void SetText_TutorialTextWindow(string text) {
        if (text.Equals(string.Empty)) { return; }
        label_Tutorial.text = text;
        label_Tutorial.color = Color.black;
    }

    private void LockSkillIcon(int index_unit) {
        isLockSkillIcon[index_unit] = true;
    }

    private void UnLockSkillIcon(int index_unit) {
        isLockSkillIcon[index_unit] = false;
    }

    /// <summary>
    /// Covers all six skill icon entries. Stage 2 locks only indices 0 to 4 through LockSkillIcon
    /// directly.
    /// </summary>
    private void LockSkillIcon_All() {
        for(int i = 0; i < isLockSkillIcon.Length; i++) {
            LockSkillIcon(i);
        }
    }

    private void UnLockSkillIcon_All() {
        for(int i = 0; i < isLockSkillIcon.Length; i++) {
            UnLockSkillIcon(i);
        }
    }

    /// <summary>
    /// The defaults are set first and InitActions runs after them, so a stage script can override
    /// them. For example, stages 1 and 2 turn isAutoFieldCardSign back to false. The text window
    /// and arrows are hidden last. list_lockCard is static and is not cleared here.
    /// </summary>
    private void Init() {
        
        isLockSkillIcon = new bool[6];
        UnLockSkillIcon_All();  // スキルアイコンロック解除

        count_turn = 0;
        isTimerStopped = false;

        isEndPlay = false;
        isShowStockObject = true;

        isAutoFieldCardSign = true;

        index_tutorial = 0;

        isLockTouch = false;

        isLuckyMonsterDisabled = true;

        InitActions(index_stage);

        tutorialTextWindow.SetActive(false);
        DisAppear_Arrow_All();
    }
    private void DisAppear_Arrow_All() {
        for (int i = 0; i < tutorial_arrow.Length; i++)
        {
            tutorial_arrow[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Hides all three arrows first, so only the arrows of the current text stay visible. A null
    /// type means the text has no arrow.
    /// </summary>
    private void Appear_Arrow(TutorialData.ArrowType? type, Vector3?[] position_arrow) {
        DisAppear_Arrow_All();
        if (type == null) { return; }
        switch (type.Value)
        {
            // BOOST and ICON both use arrow 1 with the same animation, and neither shows anything
            // unless position_arrow[0] is set.
            case TutorialData.ArrowType.BOOST:
                if(position_arrow[0] != null) {
                    tutorial_arrow[1].gameObject.SetActive(true);
                    tutorial_arrow[1].gameObject.transform.position = position_arrow[0].Value;
                    tutorial_arrow[1].Play("TutorialLook_BoostIcon");
                }
                break;



            case TutorialData.ArrowType.TIMER:
                if(position_arrow[0] != null) {
                    tutorial_arrow[0].gameObject.SetActive(true);
                    tutorial_arrow[0].gameObject.transform.position = position_arrow[0].Value;
                    tutorial_arrow[0].Play("TutorialLook_Timer");
                }
                break;



            // Arrow i appears only when position i is given and StageManager has a living enemy at
            // index i. For example, with one enemy entry alive, only arrow 0 appears even though
            // the TURN text carries three positions.
            case TutorialData.ArrowType.TURN:
                for (int i = 0; i < tutorial_arrow.Length; i++)
                {
                    if(position_arrow[i] != null
                    && i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count
                    && SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i] != null
                    && SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].isAlive) {
                        tutorial_arrow[i].gameObject.SetActive(true);
                        tutorial_arrow[i].gameObject.transform.position = position_arrow[i].Value;
                        tutorial_arrow[i].Play("TutorialLook_CountDown");
                    }
                }
                break;



            case TutorialData.ArrowType.ICON:
                if(position_arrow[0] != null) {
                    tutorial_arrow[1].gameObject.SetActive(true);
                    tutorial_arrow[1].gameObject.transform.position = position_arrow[0].Value;
                    tutorial_arrow[1].Play("TutorialLook_BoostIcon");
                }
                break;



            case TutorialData.ArrowType.SKILLCOUNT:
                if(position_arrow[0] != null) {
                    tutorial_arrow[0].gameObject.SetActive(true);
                    tutorial_arrow[0].gameObject.transform.position = position_arrow[0].Value;
                    tutorial_arrow[0].Play("TutorialLook_SkillCount");
                }
                break;

            // Reached only for a value outside the five declared arrow types.
            default:
                Debug.LogError("不正なtype: type="+type.ToString());
                break;
        }
    }

    /// <summary>
    /// This and the next three getters share one pattern. If CheckArrayIndex accepts the pair, they
    /// return that TutorialData's field. Otherwise they return an empty string or null, which the
    /// callers treat as no text, no window move or no arrow.
    /// </summary>
    private string GetTutorialTexts(int index_stage, int index_text) {
        return (CheckArrayIndex(texts_source, index_stage, index_text)) ? texts_source[index_stage][index_text].text : string.Empty;
    }

    private Vector3? GetPosition_TutorialWindow(int index_stage, int index_text) {
        return (CheckArrayIndex(texts_source, index_stage, index_text)) ? texts_source[index_stage][index_text].position_window : default(Vector3?);
    }

    private Vector3?[] GetPosition_TutorialArrow(int index_stage, int index_text) {
        return (CheckArrayIndex(texts_source, index_stage, index_text)) ? texts_source[index_stage][index_text].position_arrow : default(Vector3?[]);
    }

    private TutorialData.ArrowType? GetType_TutorialArrow(int index_stage, int index_text) {
        return (CheckArrayIndex(texts_source, index_stage, index_text)) ? texts_source[index_stage][index_text].type_arrow : default(TutorialData.ArrowType?);
    }
    /// <summary>
    /// Returns true only when index1 is below the outer length and index2 is below that row's
    /// length. Otherwise it logs the indices and lengths and returns false.
    /// </summary>
    private bool CheckArrayIndex<T>(T[][] array, int index1, int index2) {
        if(index1 < array.Length)
        {
            if(index2 < array[index1].Length)
            {
                return true;
            }
            Debug.LogError(string.Format("配列外アクセス index1 = {0} index2 = {1}  Length1={2}  Length2={3}",index1,index2, array.Length, array[index1].Length));
            return false;
        }
        Debug.LogError(string.Format("配列外アクセス index1 = {0} index2 = {1}  Length1={2}",index1,index2, array.Length));
        return false;
    }

    /// <summary>
    /// Shows an ad hoc text that does not come from texts_source and does not touch index_text. The
    /// window goes to DEFAULT_POSITION_WINDOW when no position is given. A positive time_disappear
    /// starts a hide timer on this component, and that timer hides the window whatever it shows by
    /// then. A value of 0 or less leaves the window up.
    /// </summary>
    public void ShowTutorialText(string text, Vector3? position = null, float time_disappear = 1.0f) {
        if(position == null) { position = DEFAULT_POSITION_WINDOW; }
        tutorialTextWindow.SetActive(true);
        SetText_TutorialTextWindow(string.Format("[{0}]"+text, colorcode_base));
        tutorialTextWindow.transform.localPosition = position.Value;
        if(time_disappear > 0)
        {
            StartCoroutine(Helper.WaitAction(time_disappear, ()=>{ HideTutorialText(); }));
        }
    }
    public void HideTutorialText() {
        tutorialTextWindow.SetActive(false);
    }


    private void TransitTutorialTextNext() {
        index_text++;
    }


    /// <summary>
    /// waitTime and endEvent go through fields because the coroutine is started by name.
    /// isBeginTutorialText is true only during the synchronous stretch after a coroutine's wait, so
    /// this branch runs only when the call comes from inside that stretch, such as from an
    /// endEvent. A call made while an earlier call is still waiting leaves that earlier coroutine
    /// running.
    /// </summary>
    public void BeginTutorialText(float waitTime = 0, System.Action endEvent = null, bool goNextText = true) {
        if(isBeginTutorialText) {
            isBeginTutorialText = false;
            if (goNextText) { TransitTutorialTextNext(); }
            StopCoroutine("_BeginTutorialText");
        }
        _BeginTutorialText_waitTime = waitTime;
        _BeginTutorialText_endEvent = endEvent;
        StartCoroutine("_BeginTutorialText");
    }

    /// <summary>
    /// The fields are copied before the first yield, and StartCoroutine runs the body up to that
    /// yield at once, so a later call cannot overwrite this call's values. For example, in stage 0
    /// with index_text 0, text 0 appears at the default window position and index_text becomes 1.
    /// </summary>
    private IEnumerator _BeginTutorialText() {
        float waitTime = _BeginTutorialText_waitTime;
        System.Action endEvent = _BeginTutorialText_endEvent;

        yield return new WaitForSeconds(waitTime);
        isBeginTutorialText = true;

        Vector3? position_window = GetPosition_TutorialWindow(index_stage, index_text);
        Vector3?[] position_arrow = GetPosition_TutorialArrow(index_stage, index_text);
        TutorialData.ArrowType? arrowType = GetType_TutorialArrow(index_stage, index_text);
        if(position_window != null) {
            tutorialTextWindow.transform.localPosition = position_window.Value;
        }
        Appear_Arrow(arrowType, position_arrow);
        // The window is made visible only for a valid index. index_text still moves forward below
        // even when the index is past the end of the stage's texts.
        if(CheckArrayIndex(texts_source, index_stage, index_text)) {
            tutorialTextWindow.SetActive(true);
        }
        SetText_TutorialTextWindow(GetTutorialTexts(index_stage, index_text));
        TransitTutorialTextNext();
        if(endEvent != null) { endEvent(); }
        isBeginTutorialText = false;
    }
	/// <summary>
	/// Runs on CoroutineManager instead of this component. StopCoroutine or StopAllCoroutines on
	/// this component therefore does not cancel a pending hide.
	/// </summary>
	public void EndTutorialText(float waitTime = 0, System.Action endEvent = null) {
        var task = _EndTutorialText(waitTime, endEvent);
        SingletonMonoBehaviour<CoroutineManager>.Instance.StartCoroutine(task);
    }
    
    /// <summary>
    /// After the wait it always hides the window and every arrow. A text begun during a long wait,
    /// such as EndTutorialText(5.0f), is hidden when the wait ends. EndTutorialText cannot pass
    /// goNextText, so it stays true.
    /// </summary>
    private IEnumerator _EndTutorialText(float waitTime, System.Action endEvent, bool goNextText = true)
    {
        yield return new WaitForSeconds(waitTime);

        // True only if this resumes inside a BeginTutorialText display stretch. In that case the
        // display is cut off and index_text still moves forward.
        if(isBeginTutorialText) {
            Debug.LogError("チュートリアルテキスト 強制終了");
            isBeginTutorialText = false;
            StopCoroutine("_BeginTutorialText");
            if (goNextText) { TransitTutorialTextNext(); }
        }
        HideTutorialTextWindow();
        DisAppear_Arrow_All();

        if(endEvent != null) { endEvent(); }
    }
    private void HideTutorialTextWindow() {
        tutorialTextWindow.SetActive(false);
    }

    /// <summary>
    /// Init sets this to false, and the setter is private.
    /// </summary>
    public bool isLockTouch { get; private set; }

    /// <summary>
    /// Init must run before any tutorial hook, because it fills the action tables. The resume data
    /// manager is stopped only for tutorial play.
    /// </summary>
    private void Start() {
        Init();
        if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial) {
            ResumeDataManager.Stop();
        }
    }

    /// <summary>
    /// Hand-off slots between BeginTutorialText and the coroutine it starts by name. The coroutine
    /// reads them once, at its start.
    /// </summary>
    private float _BeginTutorialText_waitTime;
    private System.Action _BeginTutorialText_endEvent;
    /// <summary>
    /// True only while the coroutine is doing its synchronous display work after its wait.
    /// </summary>
    bool isBeginTutorialText = false;



    //--------------------------------
    // カード情報


    public static void LockCard(InGameCardManager.CardInfo card) {
        // Adds the card without checking for duplicates, so a card locked twice is listed twice.
        // UnLockCard(card) removes only one entry, while UnLockAllCard clears them all.
        card.isLocked_tutorial = true;
        list_lockCard.Add(card);
    }
    /// <summary>
    /// Locks every card InGameCardManager holds, not only the top card of each line.
    /// </summary>
    public static void LockAllCard() {
        foreach(var card in SingletonMonoBehaviour<InGameCardManager>.Instance.Cards) {
            LockCard(card);
        }
    }
    /// <summary>
    /// Locks only the current top card of the given field line.
    /// </summary>
    public static void LockCard(int index_line) {
        LockCard(SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[index_line].card_now);
    }

    public static void UnLockCard(int index_line) {
        List<InGameCardManager.CardInfo> temp_list = new List<InGameCardManager.CardInfo>();  // 変更中にリストが変化してはいけないので、一度一時的な変数に格納
        foreach(var card in list_lockCard) {
            if(card.line_index == index_line) {
                temp_list.Add(card);
            }
        }
        foreach(var card in temp_list) {     // 変更
            UnLockCard(card);
        }
    }
    /// <summary>
    /// Clears the flag and removes one matching entry from the shared list.
    /// </summary>
    public static void UnLockCard(InGameCardManager.CardInfo card) {
        card.isLocked_tutorial = false;
        list_lockCard.Remove(card);
    }
    /// <summary>
    /// Clears each flag by index before emptying the list, so no card keeps isLocked_tutorial set.
    /// </summary>
    public static void UnLockAllCard() {
        for(int i = 0; i < list_lockCard.Count; i++) {
            list_lockCard[i].isLocked_tutorial = false;
        }
        list_lockCard.Clear();
    }

    /// <summary>
    /// Stage 0 wave 1 hides the stock, and every later script sets it back to true.
    /// </summary>
    public bool isShowStockObject { get; private set; }
    /// <summary>
    /// Static, so the locked cards persist across manager instances until UnLockAllCard or the
    /// UnLockCard overloads remove them.
    /// </summary>
    static List<InGameCardManager.CardInfo> list_lockCard = new List<InGameCardManager.CardInfo>();


    //---------------

    public bool isLockStock;

    /// <summary>
    /// Keeps the flag and the stock layout's click state in step. UnLockStockObject reverses both.
    /// </summary>
    public void LockStockObject() {
        isLockStock = true;
        SingletonMonoBehaviour<InGameLayoutStock>.Instance.DisableClick();
    }
    public void UnLockStockObject() {
        isLockStock = false;
        SingletonMonoBehaviour<InGameLayoutStock>.Instance.EnableClick();
    }

	//----------------

    private int[][] GetCardNumberSet(int index_stage, int index_wave) {
        // Returns the table's own row arrays, not copies, for one stage and wave. A stage or wave
        // outside the table throws.
        int[][] ret = new int[4][];
        for(int i = 0; i < 4; i++) {
            ret[i] = cardNumberSet[index_stage][index_wave][i].num;
        }
        return ret;
    }
	
	private void SetCardsNumber(int index_stage, int index_wave) {

		int[][] cardNumberSet = GetCardNumberSet(index_stage, index_wave);
        InGameCardManager.FieldCardLineInfo[] lines = SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos;

        List<InGameCardManager.FieldCardLineInfo> list_Delete_line = new List<InGameCardManager.FieldCardLineInfo>();
        List<InGameCardManager.CardInfo> list_Delete_card = new List<InGameCardManager.CardInfo>();

        for(int i = 0; i < NUM_CARDLINE; i++) {
            for(int j = 0; j < NUM_CARDROW; j++) {
                int index = (isReverseFieldCard) ? NUM_CARDROW - 1 - j : j;
                // Skips depths the line does not have, so a short line leaves the deeper table
                // rows unused.
                if(i >= lines[index].cards.Count) { continue; }
                var card = lines[index].GetCardsReverse(i);
                int num = cardNumberSet[NUM_CARDLINE-1-i][j];
                // Character cards and missing cards keep their state, so a table value at a
                // character's position is ignored.
                if(card == null || card.isCharacter) { continue; }
                switch (num)
                {
                    case RD:
                        break;
                    case NN:
                        list_Delete_line.Add(lines[index]);
                        list_Delete_card.Add(card);
                        break;
                    default:
                        card.SetNumber(num);
                        break;
                }
            }
        }

        for(int i = 0; i < list_Delete_line.Count; i++) {
            list_Delete_card[i].Object.SetActive(false);
            list_Delete_line[i].cards.Remove(list_Delete_card[i]);
        }
    }

    /// <summary>
    /// Flipped on and off by the stage scripts at set moments, and read by InGameTutorialManager's
    /// nested helper.
    /// </summary>
    [NonSerialized]
    public bool isAutoFieldCardSign;    // カードサインを自動的に付ける（切り替えれるように。Stage0-1など）

    [NonSerialized]
    public bool isLuckyMonsterDisabled = true;
    public bool isDisabledCritical = true;
    public bool isDisabledCriticalChain = true;
    [NonSerialized]
    public bool isDisableActiveSkill;
    /// <summary>
    /// Stage 1 sets this to true and stage 2 to false. Nothing in this class resets it.
    /// </summary>
    [NonSerialized]
    public bool isDisabledSkillWindow = true;
    [NonSerialized]
    private bool isReverseFieldCard = false;
    [NonSerialized]
    public bool isForceOpenSkillWindow = false;

    [NonSerialized]
    private int? luckyIndex = null;
    /// <summary>
    /// With no fixed index, a random unit from 0..NUM_UNIT is drawn. A fixed index is mirrored when
    /// the field is reversed, for example 1 becomes 6-1-1 = 4.
    /// </summary>
    public int GetLuckyMonsterIndex() {
        if(luckyIndex == null) { return UserRandom.Range(0,NUM_UNIT); }
        if(isReverseFieldCard) { return NUM_UNIT-1-luckyIndex.Value; }
        return  luckyIndex.Value;
    }

    /// <summary>
    /// Called from TutorialProcess_FirstPhase before each wave's numbers are set. Unity also calls
    /// a method with this name in the editor when the component is added or reset.
    /// </summary>
    private void Reset() {
        // 状態の初期化
        isEndPlay = false;
    }

    /// <summary>
    /// Runs the one-shot action before waiting, then sets the wait back to 0 so later countdowns do
    /// not pause. In stage 1 wave 1, the first countdown shows the next text and then waits 2.5 s.
    /// </summary>
    public System.Collections.IEnumerator BeforeEnemyCountDown() {
        if(action_once_before_enemycountdown != null) {
            var temp = action_once_before_enemycountdown;
            action_once_before_enemycountdown = null;
            temp();
        }

        yield return new WaitForSeconds(timeWait_BeforeEnemyCountDownAction);
        timeWait_BeforeEnemyCountDownAction = 0;
    }

    /// <summary>
    /// Waits first and runs the one-shot action after, the reverse order of BeforeEnemyCountDown.
    /// In stage 1 wave 1 this hides the text after 1.5 s.
    /// </summary>
    public System.Collections.IEnumerator AfterEnemyCountDown() {
        yield return new WaitForSeconds(timeWait_AfterEnemyCountDownAction);
        timeWait_AfterEnemyCountDownAction = 0;
        if(action_once_after_enemycountdown != null) {
            var temp = action_once_after_enemycountdown;
            action_once_after_enemycountdown = null;
            temp();
        }
    }


    /// <summary>
    /// The delegate is cleared before it is called so it can install a new one. Stage 2 relies on
    /// this: the handler for its second wave change sets the handler for the third.
    /// </summary>
    public void OnNextWave() {
        if(action_once_nextwave != null) {
            System.Action temp = action_once_nextwave;
            action_once_nextwave = null;
            temp();
        }
    }

    public void OnSetFieldCard() {
        if(action_once_setfield != null) {
            var temp = action_once_setfield;
            action_once_setfield = null;
            temp();
        }
    }
    public void OnActiveSkillRun() {
        if(action_once_activeskillrun != null) {
            var temp = action_once_activeskillrun;
            action_once_activeskillrun = null;
            temp();
        }
    }
    /// <summary>
    /// The one-shot handler runs before the persistent one. Stage 2 uses this order: setting
    /// index_text = 1 in the one-shot takes effect before the persistent handler begins a text.
    /// </summary>
    public void OnSkillWindowOpen() {
        if(action_once_openskillwindow != null) {
            var temp = action_once_openskillwindow;
            action_once_openskillwindow = null;
            temp();
        }

        if(action_openskillwindow != null) {
            action_openskillwindow();
        }
    }
    public void OnSkillWindowClose() {
        if(action_once_closeskillwindow != null) {
            var temp = action_once_closeskillwindow;
            action_once_closeskillwindow = null;
            temp();
        }
        if(action_closeskillwindow != null) {
            action_closeskillwindow();
        }
    }
    public void OnSkillWindowBeginClose() {
        if(action_once_begincloseskillwindow != null) {
            var temp = action_once_begincloseskillwindow;
            action_once_begincloseskillwindow = null;
            temp();
        }
    }
    public void OnActiveSkillWindowClickOK() {
        if(action_once_activeskillwindowclickOK != null) {
            var temp = action_once_activeskillwindowclickOK;
            action_once_activeskillwindowclickOK = null;
            temp();
        }
    }
    /// <summary>
    /// Persistent, not cleared after use. Stage 2 sets it and later clears it when the active skill
    /// starts.
    /// </summary>
    public void OnActiveSkillWindowClickNo() {
        if(action_activeskillwindowclickCancel != null)
        {
            action_activeskillwindowclickCancel();
        }
    }


    /// <summary>
    /// One slot per wave, indexed by index_tutorial. A null slot means nothing happens at that
    /// point.
    /// </summary>
    System.Action[] action_start = new System.Action[NUM_WAVE];
    System.Action[] action_update = new System.Action[NUM_WAVE];
    System.Action[] action_end = new System.Action[NUM_WAVE];

    // 繰り返し処理
    System.Action action_openskillwindow = null;   // スキルウィンドウを開いたとき
    System.Action action_closeskillwindow = null;   // スキルウィンドウを閉じたとき
    System.Action action_activeskillwindowclickCancel = null;   // 必殺技確認ウィンドウのNoをクリックしたとき

    // 1回限りの処理
    System.Action action_once_attackfirst = null;   // 次のプレイヤーターンに移った時
    System.Action action_once_play_end = null;       // ターン終了時
    System.Action action_once_setfield = null;      // プレイ開始時
    System.Action action_once_activeskillrun = null;    // 必殺技の起動
    System.Action action_once_activeskillwindowclickOK = null;  // 必殺技確認ウィンドウのOKをクリックしたとき
    System.Action action_once_getfield = null;      // フィールドのカードを取ったとき
    System.Action action_once_openskillwindow = null;   // スキルウィンドウを開いたとき
    System.Action action_once_closeskillwindow = null;   // スキルウィンドウを閉じたとき
    System.Action action_once_begincloseskillwindow = null;   // スキルウィンドウを閉じるとき
    System.Action action_once_nextwave = null;      // 次のウェーブに移った時
    System.Action action_once_before_enemycountdown = null;    // 敵のカウントが始まる前
    System.Action action_once_after_enemycountdown = null;    // 敵のカウントが始まった後

    /// <summary>
    /// Each is consumed once by the matching countdown coroutine and then reset to 0.
    /// </summary>
    float timeWait_BeforeEnemyCountDownAction = 0;
    float timeWait_AfterEnemyCountDownAction = 0;


    // 長押しでスキルメニューを開くかの切り替え
    public bool isActiveDragOpenSkillWindow = true;

    // 各ウェーブ、段階ごとのスタートと終了アクション
    private void InitActions(int index_stage) {

        // Multiplayer and non-tutorial games register no actions, so every tutorial hook stays
        // inert.
        if (!isTutorial) { return; }

        SingletonMonoBehaviour<InGameCardManager>.Instance.time_WaitCardSign = 0;

        // Only stages 0 to 2 have scripts. Stages 3 to 5 reach the default branch and log an
        // error.
        if(index_stage >= 6) {  Debug.LogError("index_stageが大きすぎます"); }
        switch(index_stage) {
            // 強く倒せ
            case 0:         InitActions_Stage1_1();         break;
            // 大事に使って倒そう
            case 1:         InitActions_Stage1_2();         break;
            // スキルを使ってみよう1
            case 2:         InitActions_Stage2_1();         break;
            default:        Debug.LogError("不正なindex_stage = "+ index_stage); break;
        }
    }

    /// <summary>
    /// Per-manager state machine for the scripted card order of stage 0 wave 2. Init does not
    /// recreate it.
    /// </summary>
    Tutorial_Stage1_Wave2 tutorial_Stage1_Wave2 = new Tutorial_Stage1_Wave2();

    // タップ後のアクション
    // タップアクションをキューに詰める。InGameCardObjectから呼ばれる。OnTapStockObjectから順に処理を呼ぶ
    private Queue<System.Action> queue_action_tapStockObject = new Queue<System.Action>();
    /// <summary>
    /// Actions run one per stock tap, in the order they were added.
    /// </summary>
    public void AddTapAction(System.Action action) {
        queue_action_tapStockObject.Enqueue(action);
    }
    /// <summary>
    /// Does nothing when the queue is empty. Each tap pops and runs exactly one action, so stage 0
    /// wave 2 needs a first tap to change text and a second to start the check below.
    /// </summary>
    public void OnTapStockObject() {
        if(queue_action_tapStockObject.Count > 0) {
            queue_action_tapStockObject.Dequeue()();
        }
    }
    // タップ後のアクション
    public Queue<int> queue_nextStockCardNumber = new Queue<int>();

    // タップ時にカードの数字の変化あり
    public void Stage1_wave2_finalStockTapAction() {
        // Waits 0.1 s before reading the selected card. If a field card continues from that
        // number, the text moves on. Otherwise the method queues itself again, so each further
        // stock tap repeats the check until a playable card shows.
        StartCoroutine(Helper.WaitAction(0.1f, ()=>{
            int num = SingletonMonoBehaviour<InGameCardManager>.Instance.SelectCard.Number;
            if(SingletonMonoBehaviour<InGameCardManager>.Instance.IsExistNextNumber(num)) {
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.EndTutorialText();
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.BeginTutorialText(time_ChangeTutorialText, null, true);
            }else {
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.AddTapAction(()=>{ Stage1_wave2_finalStockTapAction(); });
            }
        }));
    }

    /// <summary>
    /// Set by NextTutorial and read by TutorialProcess_FirstPhase, so advancing a wave waits for
    /// the next phase start.
    /// </summary>
    bool isWaitNext = false;
    /// <summary>
    /// Counter shared by all stage scripts. Each wave's start action or first update resets it and
    /// reads it for its own purpose.
    /// </summary>
    int cnt = 0;
    /// <summary>
    /// Stage 0 (index_stage 0). The timer is stopped and hidden for all three waves.
    /// </summary>
    private void InitActions_Stage1_1() {
        // ターンの待機時間スキップ
        isTimerStopped = true;
        isShowTimerWindow = false;

        // ----------------------
        // ステージ0-1
        // ----------------------
        // ウェーブ1
        action_start[0] = ()=> {
            // Wave 1 hides and locks the stock, so only field cards can be taken. Text 0 appears
            // after the wave-start delay.
            isDisableActiveSkill = true;
            cnt = 0;
            isAutoFieldCardSign = true;
            SingletonMonoBehaviour<InGameCardManager>.Instance.time_WaitCardSign = 0;
            isShowStockObject = false;
            LockStockObject();
            BeginTutorialText(time_WaitText_WaveStart, null, true);
        };
        
        action_update[0] = ()=> {
            // Each of the first two card gets replaces the text, showing text 1 and then text 2.
            // Later gets leave the text alone.
            if(cnt < 2) {
                cnt ++;
                EndTutorialText();
                BeginTutorialText(time_ChangeTutorialText, null, true);
            }
			
            // Once any unit is attacking, the timer window closes, the play ends, the wave is
            // marked to advance and touch is turned off.
            if(SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount() > 0)
            {
                SingletonMonoBehaviour<InGameTimerUI>.Instance.HideTimerWindow();
                SingletonMonoBehaviour<InGameTimerUI>.Instance.PlayAnimator_TimeClose();

                EndPlay();
                NextTutorial();
                SingletonMonoBehaviour<InGameCardManager>.Instance.SetTouchMode(InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_NON);
            }
        };

        action_end[0] = () => {
            EndTutorialText();
            InGameCardManager.StopFieldCardSignAll();
            isAutoFieldCardSign = false;
        };



        // ウェーブ2
        action_start[1] = () => {
            BeginTutorialText(time_WaitText_WaveStart, null, true);
            isShowStockObject = true;
            LockStockObject();
            InGameCardManager.StopFieldCardSignAll();
            tutorial_Stage1_Wave2.Update();
        };
        action_update[1] = () => {
            isAutoFieldCardSign = true;
            // Each card get moves the scripted order one step, and the wave is marked to advance
            // once Update reports phase 2.
            if(tutorial_Stage1_Wave2.Update()) {
                NextTutorial();
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.EndTutorialText();
            }
        };
        action_end[1] = () => {
            InGameCardManager.StopFieldCardSignAll();
        };

        // ウェーブ3
        action_start[2] = () => {
            // Wave 3 shows the last stage 0 text. Its first card get below schedules the hide 2 s
            // later.
            cnt = 0;
            SingletonMonoBehaviour<InGameTutorialManager>.Instance.BeginTutorialText(time_WaitText_WaveStart, null, true);
        };
        action_update[2] = () => {
            if(cnt == 0) {
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.EndTutorialText(TIME_WAIT_TUTORIAL1_WAVE3_DISAPPEAR_TUTORIALTEXT_AFTER_GETFIELDCARD);
            }
            cnt++;
        };
        action_end[2] = () => {
        };
    }

    // ----------------------
    // ステージ0-2
    // ----------------------
    private void InitActions_Stage1_2() {

        // Stage 1. Card signs start off and are turned on by a timer on this component after 2.3 +
        // 0.83 = 3.13 s.
        isAutoFieldCardSign = false;

        isDisableActiveSkill = true;     // スキルウィンドウ強制オープン禁止
        isDisabledSkillWindow = true;
        SingletonMonoBehaviour<InGameCardManager>.Instance.time_WaitCardSign = 0;
        // めくれたカードのサインを一時的に無効化
        float time_wait_OnFieldCardSignOn = 2.3f;
        StartCoroutine(Helper.WaitAction(time_wait_OnFieldCardSignOn + time_WaitText_WaveStart, ()=>{
            isAutoFieldCardSign = true;
        }));
        // ウェーブ1
        action_start[0] = () => {
            // Shows text 0, then sets up the countdown hooks: before the countdown, text 1 (the
            // TURN arrows) appears after 2.5 s; after the countdown, it is hidden 1.5 s later. The
            // wave advances at the next wave change.
            BeginTutorialText(time_WaitText_WaveStart, null, true);
            timeWait_BeforeEnemyCountDownAction = 2.5f;
            timeWait_AfterEnemyCountDownAction = 1.5f;
            action_once_before_enemycountdown = () => {     // 初期カードサインの後に表示
                BeginTutorialText(0, null, true);
            };
            action_once_after_enemycountdown = () => {     // 初期カードサイン（２回目）の後に表示
                EndTutorialText();
            };
            action_once_nextwave = () => {      // 2枚目をめくったあとに、ターンを次に移す
                isAutoFieldCardSign = false;
                NextTutorial();
            };

            // Clears itself so later phases in the same wave do not run the setup again.
            // TutorialProcess_FirstPhase still rewrites card numbers on every call.
            action_start[0] = null;
            cnt = 0;
		};
        // 最初の判定はStopAllCoroutineされるので、開始直後に1度目を行う
        action_update[0] = () => {
		if(cnt == 0) {
            EndTutorialText(2.8f);
			DisAppear_Arrow_All();
		}
            cnt++;
		};
        action_end[0] = () => {
        };

        // ウェーブ2
        action_start[1] = () => {   // ウェーブ２はスキルウィンドウが開いたらカードを取らないとだめ
            LockStockObject();
            isTimerStopped = true;
            BeginTutorialText(time_WaitText_WaveStart, null, true);
            for (int i = 1; i < SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos.Length; i++) {
                LockCard(SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[i].card_now);
            }
            InGameCardManager.StartFieldCardSign(SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[0].card_now);
            cnt = 0;
        };
        action_update[1] = UpdateAction_Stage1_2_Wave2;

        // ウェーブ3
        action_start[2] = () => {   // フィールドカードのサインをしっかり表示
            // Wave 3 unlocks the stock and restarts the timer. It clears itself after the first
            // run.
            UnLockStockObject();
            isTimerStopped = false;
            cnt = 0;
            BeginTutorialText(time_WaitText_WaveStart, null, true);
            action_start[2] = null;
        };
        action_update[2] = () => {
		if(cnt == 0) {
			EndTutorialText(5.0f);
		}
            cnt++;
		};
	}

    void UpdateAction_Stage1_2_Wave2() {
        switch (cnt) {
            case 0:
                    UnLockAllCard();
                    isAutoFieldCardSign = true;
                    InGameCardManager.StartFieldCardSign(SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[1].card_now);
                    break;
            case 6:
                    EndTutorialText();
                    BeginTutorialText(time_ChangeTutorialText);
                break;
            case 7:
                    for (int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length; i++) {
                        if (SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().IsAttack) {
                            StartCoroutine(ExtendTransform.MoveToY(SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].gameObject.transform, SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].transform.position.y + 150, 0.1f));
                        }
                    }
                    EndTutorialText();
                    EndPlay();
                    NextTutorial();
                break;
        }
        cnt++;
    }

    /// <summary>
    /// Only sets the flag. The end action and the index change happen in the next
    /// TutorialProcess_FirstPhase.
    /// </summary>
    private void NextTutorial() {
        isWaitNext = true;
    }


    /// <summary>
    /// Both delays are read from InGameSettingsManager on each access.
    /// </summary>
    private float TIME_WAIT_APPERTEXT_AFTERSKILLWINDOW_OPEN
    {
        get {
            return InGameSettingsManager.GetInstance().time_wait_Tutorial_2_1_appeartext_after_skillwindowopen;
        }
    }
    private float TIME_WAIT_HIDETEXT_AFTERSKILLWINDOW_CLOSE
    {
        get {
            return InGameSettingsManager.GetInstance().time_wait_Tutorial_2_1_hidetext_after_skillwindowclose;
        }
    }

    // ----------------------
    // ステージ1-1
    // ----------------------
    private void InitActions_Stage2_1() {

        // Stage 2. All cards, the stock and skill icons 0 to 4 are locked, which leaves icon 5
        // usable. Long-press opening of the skill window is turned off until wave 3.
        isDisableActiveSkill = false;

        isTimerStopped = true;
        isShowStockObject = true;

        LockStockObject();

        isAutoFieldCardSign = false;

        isActiveDragOpenSkillWindow = false;
        SingletonMonoBehaviour<InGameCardManager>.Instance.time_WaitCardSign = 0;

        LockAllCard();
        for(int i = 0; i < 5; i++) {
            LockSkillIcon(i);
        }

        isDisabledSkillWindow = false;
        isDisableActiveSkill = false;


        action_once_setfield = () => {
            BeginTutorialText(0, null, true);
            // スキルウィンドウが開く
            action_openskillwindow = () => {
                EndTutorialText();
                BeginTutorialText(TIME_WAIT_APPERTEXT_AFTERSKILLWINDOW_OPEN, null, true);
                action_once_begincloseskillwindow = () => {
                    EndTutorialText();
                    BeginTutorialText(TIME_WAIT_HIDETEXT_AFTERSKILLWINDOW_CLOSE, null, true);

                    UnLockCard(0);
                    isAutoFieldCardSign = true;
                    SingletonMonoBehaviour<InGameCardManager>.Instance.CheckCardSign();
                    // A reopening before a card is taken sets index_text back to 1. That one-shot
                    // runs before the persistent open handler, so text 1 shows again.
                    action_once_openskillwindow = () => {
                        index_text = 1;
                    };
                    // The first card taken stops the per-open handler, frees all cards and jumps
                    // index_text to 3 for the next text.
                    action_once_getfield = () =>{
                        action_openskillwindow = null;
                        UnLockAllCard();
                        index_text = 3;
                        action_once_openskillwindow = null;
                    };

                };
            };
            // On the next wave change the stage marks an advance, relocks every card and changes
            // the open handler to only hide the window. It also arranges for the No button to
            // bring the window back after a delay, and for the next field set to show text 3.
            action_once_nextwave = () => {   // 3枚目
                action_openskillwindow = null;
                NextTutorial();
                isAutoFieldCardSign = false;
                LockAllCard();

                action_openskillwindow = () => {
                    tutorialTextWindow.SetActive(false);
                };

                // 必殺技確認ウィンドウのNoを押したとき
                action_activeskillwindowclickCancel = () => {
                    float TIME = InGameSettingsManager.GetInstance().time_wait_Tutorial_2_1_AppearText_After_Click_ActiveSkillConfirmWindow_NoButton;
                    CoroutineManager.Start(Helper.WaitAction(TIME, ()=> {
                        tutorialTextWindow.SetActive(true);
                    }));
                };

                action_once_setfield = () => {
                    BeginTutorialText();
                };

                // 必殺技がスタートしたとき
                action_once_activeskillrun = () => {
                    action_openskillwindow = null;
                    action_activeskillwindowclickCancel = null;
                    EndTutorialText();
                    UnLockAllCard();
                };

                // The following wave change frees every skill icon and marks the move to wave 3,
                // whose start action runs next.
                action_once_nextwave = () => {   // 4枚目
                    // 解除
                    UnLockSkillIcon_All();
                    NextTutorial();
                };
            };
        };


        // Wave 3 turns the stage into free play: long-press, stock, timer and signs are all back
        // on. The first card taken hides the text 2 s later, on CoroutineManager. The action
        // clears itself after one run.
        action_start[2] = () => {   // 4枚目
            isActiveDragOpenSkillWindow = true;
            UnLockAllCard();
            isShowStockObject = true;
            UnLockStockObject();
            isTimerStopped = false;
            isAutoFieldCardSign = true;
            SingletonMonoBehaviour<InGameCardManager>.Instance.CheckCardSign();

            BeginTutorialText();

            action_once_getfield = () =>{
                CoroutineManager.Start(
                    Helper.WaitAction(2.0f, ()=>{
                        EndTutorialText();
                    })
                );
            };

            action_start[2] = null;

        };

    }

    /// <summary>
    /// Runs the one-shot first-attack action, clearing it before the call like the other hooks.
    /// </summary>
    public void OnPhaseAttackPhaseFirst() {

        // 1回限り
        if(action_once_attackfirst != null) {
            System.Action temp = action_once_attackfirst;
            action_once_attackfirst = null;
            temp();
        }
    }

    /// <summary>
    /// Hides any text at the end of every play, runs the one-shot end action, then counts the play
    /// for GetEnemyTurn.
    /// </summary>
    public void OnPlayEnd() {
        EndTutorialText();
        // 1回限り
        if(action_once_play_end != null) {
            var temp = action_once_play_end;
            action_once_play_end = null;
            temp();
        }
        count_turn++;
    }


    bool isWaitTap_TutorialMessage = false;


    /// <summary>
    /// Order matters here. A pending advance first runs the old wave's end action and moves
    /// index_tutorial on. Once the index reaches the action count nothing more runs. Otherwise the
    /// phase is reset, the wave's card numbers are written and its start action runs. For example,
    /// after stage 0 wave 1 calls NextTutorial, the next call runs action_end[0] and then writes
    /// stage 0 wave 2's numbers and runs action_start[1].
    /// </summary>
    public void TutorialProcess_FirstPhase() {

        if (!isTutorial) { return; }

        if(index_tutorial >= action_start.Length) {
            return;
        }
        if(isWaitNext) {
            isWaitNext = false;
            if(action_end[index_tutorial] != null) {
                action_end[index_tutorial]();
            }
            index_tutorial++;
        }
        if(index_tutorial >= action_start.Length) {
            return;
        }
        Reset();
        SetCardsNumber(index_stage, index_tutorial);
        if(action_start[index_tutorial] != null) {
            action_start[index_tutorial]();
        }
    }
    /// <summary>
    /// The one-shot card-get action runs before the wave bound and selection checks, so it fires
    /// even after the last wave. The wave update runs only while a card is selected and the card
    /// taken is not a character.
    /// </summary>
    public void TutorialProcess_OnGetFieldCard(InGameCardManager.CardInfo card) {
        if (!isTutorial) { return; }

        // 1回限り
        if(action_once_getfield != null) {
            var temp = action_once_getfield;
            action_once_getfield = null;
            temp();
        }
        if(index_tutorial >= action_update.Length) {
            return;
        }

        if(SingletonMonoBehaviour<InGameCardManager>.Instance.SelectCard == null) { return; }
        if(!card.isCharacter) {
            if(action_update[index_tutorial] != null) {
                action_update[index_tutorial]();
            }
        }
    }

    /// <summary>
    /// Walks the player through a fixed order of lines for stage 0 wave 2, then waits for the field
    /// to be cleared. phase 0 is the scripted picks, phase 1 waits for completion and phase 2 is
    /// done.
    /// </summary>
    class Tutorial_Stage1_Wave2 {
        int phase = 0;
        int cnt_cardGet = 0;
        static int[][] lineIndexes = new int[][]
        {
            new int[]{0},
            new int[]{1},
            new int[]{2},
            new int[]{3},
            new int[]{4},
            new int[]{5},
            new int[]{3,4},
            new int[]{5},
            new int[]{3,4},
        };

        static bool IsInclude(int[] arrray, int item) {
            for(int i = 0; i < arrray.Length; i++) {
                if(item == arrray[i]) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true from the moment phase reaches 2 and on every later call.
        /// </summary>
        public bool Update() {
            switch(phase) {
                case 0: Update1(); break;
                case 1: Update2(); break;
            }
            if(phase == 2) {
                return true;
            }
            return false;
        }

        void Update1() {
            // Each call, whether from the wave's start action or from a card get, uses one entry.
            // After all nine, the next call unlocks the cards and the stock and signs the stock.
            // It also queues the number 3 for the next stock card, shows text 5 and queues two
            // stock-tap actions: the first shows text 6, the second starts the playable-number
            // check.
            if(cnt_cardGet == lineIndexes.Length) {
                SingletonMonoBehaviour<InGameCardManager>.Instance.time_WaitCardSign = 0;

                SingletonMonoBehaviour<InGameTutorialManager>.Instance.isAutoFieldCardSign = true;
                InGameTutorialManager.UnLockAllCard();
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.UnLockStockObject();
                SingletonMonoBehaviour<InGameLayoutStock>.Instance.PlayCardSign();
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.queue_nextStockCardNumber.Enqueue(3);

                phase++;
                
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.EndTutorialText();
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.BeginTutorialText(time_ChangeTutorialText, null, true);
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.AddTapAction(
                    () => {
                        SingletonMonoBehaviour<InGameTutorialManager>.Instance.EndTutorialText();
                        SingletonMonoBehaviour<InGameTutorialManager>.Instance.BeginTutorialText(time_ChangeTutorialText, null, true);
                    }
                );
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.AddTapAction(
                    () => {
                        SingletonMonoBehaviour<InGameTutorialManager>.Instance.Stage1_wave2_finalStockTapAction();
                    }
                );
            }else {
                int[] indexes = lineIndexes[cnt_cardGet];
                for(int i = 0; i < NUM_CARDROW; i++) {
                    var card = SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[i].card_now;
                    if(card == null) { continue; }
                    if(IsInclude(indexes, i)) {
                        InGameTutorialManager.UnLockCard(card);
                        card.CardObj.PlayAnimator_CardSign(0f);
                    }else {
                        InGameTutorialManager.LockCard(card);
                        card.CardObj.StopAnimator_CardSign();
                    }
                }
                cnt_cardGet++;
                // After the seventh setup, the text moves from 3 to 4.
                if(cnt_cardGet == 7) {
                    SingletonMonoBehaviour<InGameTutorialManager>.Instance.EndTutorialText();
                    SingletonMonoBehaviour<InGameTutorialManager>.Instance.BeginTutorialText(time_ChangeTutorialText, null, true);
                }
            }
        }
        void Update2() {
            // Ends the scripted wave once InGameCardManager reports the field complete. Update
            // then returns true.
            if(SingletonMonoBehaviour<InGameCardManager>.Instance.IsComplete()) {
                SingletonMonoBehaviour<InGameTutorialManager>.Instance.EndTutorialText();
                phase++;
            }
        }
    }
}
