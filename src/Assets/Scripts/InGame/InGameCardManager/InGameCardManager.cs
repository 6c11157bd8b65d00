/*
 * Holds the state shared across the card manager: the pool of CARD_MAX cards, stock lists, field
 * lines, skill icons, enemy positions, touch mode, multiplayer flags and timing settings that
 * GetFieldCard and the touch handlers read. Setting SelectCard or lastDrawCard also updates
 * lastGetCard, which the rank rule for taking field cards compares against. lastDrawCard also
 * records a capped draw history. Awake builds the card pool and the per-unit boost arrays before
 * anything uses them. Start launches PhaseStart unless tutorial progress is at 5 or 10, and
 * AutoGetCard can play by itself under a debug toggle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CybeVex;
using DebugMethods;

/// <summary>
/// インゲームのカード全般をつかさどる
/// ・場札
/// ・ストック
/// ・山札のドロー
/// </summary>
public partial class InGameCardManager : SingletonMonoBehaviour<InGameCardManager>
{
	//カードを引いた時に、次に選択されるカードの座標保持
	public Transform[] DrawCardPosition = new Transform[DRAW_CARD_MAX];

	/// <summary>
	/// One slot, because DRAW_CARD_MAX is 1.
	/// </summary>
	protected InGameCardManager.CardInfo[] _ActiveDrawCard = new InGameCardManager.CardInfo[DRAW_CARD_MAX];
	/// <summary>
	/// Filled only by the lastDrawCard setter, which keeps at most LIMIT_HISTORY entries.
	/// </summary>
	public List<InGameCardManager.CardInfo> drawCardHistory = new List<InGameCardManager.CardInfo>();

	public float SelectCardMoveTime = 0.2f;

	public static InGameCardManager.E_REDROW DrawMode = InGameCardManager.E_REDROW.E_REDROW_WAVE;

	/*-------------------------クラスメンバ-------------------------------*/
	protected bool IsPlayCardMove = false;

	protected float GamePlayTime = 0.0f;        //カードを引いた時のゲーム開始時間

	/// <summary>
	/// GetFieldCard adds m_RecoveryTime to this value on every successful take.
	/// </summary>
	[SerializeField]
	protected float GamePlayTime_ = 0.0f;

	[CustomName("時間情報のTextMesh", false)]
	public TextMesh text_timeInfo;

	public SoundData SkillTap = null;   //スキルタップ
	public SoundData CardPut = null;	//カードの設置
	public SoundData MenuTap = null;    //メニュータップ
	public SoundData m_AttackStartSound;	//攻撃が始まる音(自動停止)

	public GameObject CardPrefab = null;
	[NonSerialized]
	public bool IsCardTopDown = false;

	protected bool IsTouchEnemy = false;

	/// <summary>
	/// スキルアイコン情報
	/// スキルアイコンの数は６つで初期化する(固定)
	/// </summary>
	public SkillIconObject[] SkillIcon;

	// アクティブスキルのカード情報
	public CardData[] SkillCardData;


	//----場札・カード出現座標
	[Header("場札位置")]
	public Transform[] CardPosition;
	public Transform[] CardPosition_six;

	//----エネミー出現座標
	[Header("エネミー座標")]
	public Transform[] EnemyFrontPosition_num1;
	public Transform[] EnemyFrontPosition_num2;
	public Transform[] EnemyFrontPosition_num3;
	public Transform[] EnemyFrontPosition_num4;
	public Transform[] EnemyFrontPosition_num5;

	//エネミーアイコン
	[Space(8)]
	public GameObject EnemyIconPrefab;
	public Vector3 EnemyIconOffset;
	public Transform[] EnemyIconPosition;

	/// <summary>
	/// Y spacing between stacked cards, used by CardLocalPosition.
	/// </summary>
	[NonSerialized]
	public Vector3 CardOffset = new Vector3(0, -49, 0);

	protected GameObject[] Enemies;

	//----ストック描画情報
	private MaterialPropertyBlock LayoutStock_MPB;
	public SpriteRenderer LayoutStock_Texture;
	public GameObject MenuButton;
	public FastForwardButton m_FastForwardButton;

	public Transform DrawEnterCardPosition;

	public NumberObject DrawCountObject;

	public AnimationCurveCustom curveDrawCountObject;

	public AnimationCurveCustom curve_DrawCountNumber;

	// カード情報 58枚
	public InGameCardManager.CardInfo[] Cards
	{
		get
		{
			return _Cards;
		}
	}

	public const int CardLineNum = 4;
	/// <summary>
	/// Sizes the draw-card arrays.
	/// </summary>
	private const int DRAW_CARD_MAX = 1;		// ドローカード最大
	private const int LIMIT_HISTORY = 10;	// 履歴数
	public const int NUM_UNIT = 6;		// ユニットてつだえるひと、たたかえるひと
	public const int CARD_SET = 52;		// カードセット数（ジョーカーを除く）
	/// <summary>
	/// Size of _Cards and CardIndexes; SetCardIndexes copies exactly this many entries.
	/// </summary>
	public const int CARD_MAX = 58;		// カード数
	public const int SHUFFLE_MAX = 2;		// スロットシャッフル数

	private const int CHARA_TEX_MAX = 10;   // ゲーム中の戦士キャラクターの最大テクスチャ数
	private const int SORT_PRIORTY_OFFSET = 50;   // ソートオフセット
	private const int FIELDCARD_POSOFFSET = -20;  // 場札下げる量
	private const int FIELDCARD_FADEPOS = 0;  // フェイドのポジションがこの値を超えたら終わる

	// スキル値
	public const int ID_SKILLICON_NONE = -1; // なし
	/// <summary>
	/// The slot that TouchAvailableSkill tests in multiplayer.
	/// </summary>
	public const int ID_SKILLICON_FRIEND = 5; // じょうしゅにん

	[NonSerialized]
	public InGameCardManager.CardInfo nextCard;

	[SerializeField]
	protected InGameCardManager.CardInfo _SelectCard;
	public InGameCardManager.CardInfo SelectCard
	{
		get
		{
			return _SelectCard;
		}
		// Assigning null clears only the selection and leaves lastGetCard alone, so after
		// ResetSelectCard the rank rule still compares against the last taken card.
		protected set
		{
			_SelectCard = value;
			if (_SelectCard == null)
			{
				return;
			}
			lastGetCard = _SelectCard;
		}
	}

	public void ResetSelectCard()
	{
		SelectCard = null;
	}

	public InGameCardManager.CardInfo[] ActiveDrawCard
	{
		get
		{
			return _ActiveDrawCard;
		}
		private set
		{
			_ActiveDrawCard = value;
		}
	}

	[SerializeField]
	private InGameCardManager.CardInfo _lastDrawCard;
	private InGameCardManager.CardInfo lastDrawCard
	{
		get
		{
			return _lastDrawCard;
		}
		// Each assignment also becomes lastGetCard and is appended to drawCardHistory. When the
		// 11th entry arrives, the oldest one is dropped, leaving the last 10.
		set
		{
			_lastDrawCard = value;
			lastGetCard = value;

			drawCardHistory.Add(value);

			if (drawCardHistory.Count > LIMIT_HISTORY)
			{
				drawCardHistory.Remove(drawCardHistory[0]);
			}
		}
	}

	[SerializeField]
	private InGameCardManager.CardInfo _lastGetCard;
	public InGameCardManager.CardInfo lastGetCard
	{
		get
		{
			return _lastGetCard;
		}
		private set
		{
			_lastGetCard = value;
		}
	}

	/// <summary>
	/// Rank of lastGetCard, read by GetFieldCard's DRAW_FIELD_SAME_CARD condition.
	/// </summary>
	public int lastGetCardNumber
	{
		get
		{
			return lastGetCard.Number;
		}
	}

	/// <summary>
	/// 山札を引く時に引いた山札があった時に実行する処理
	/// </summary>
	protected int CurrentCardIndex;

	/// <summary>
	/// ストック座標(ドロー枚数増えるカード獲得時スタート)
	/// リザルト受け取りに進む場合はそっちで処理終える
	/// 進まない場合はここだけで格納する
	/// </summary>
	public Transform posTo_LayoutStock_IncreaseDrawCount;

	/// <summary>
	/// カーブ(ドロー枚数増えるカード獲得時)
	/// </summary>
	public AnimationCurveCustom curve_StockMoveIncreaseDrawCount;

	/// <summary>
	/// ドロー発動フラグ
	/// これが発動するとスワイプ、フリックを受け付ける
	/// </summary>
	public bool isDrawActive = false;

	/// <summary>
	/// アクティブスキルの発動中フラグ
	/// </summary>
	public bool isActiveSkill = false;

	/// <summary>
	///ストック移動中
	/// </summary>
	private bool isStockSwap = false;

	/// <summary>
	/// シャッフルボタン押したのでリクエスト待ち
	/// </summary>
	protected bool IsRequestDraw = false;

	protected bool IsFeverForceEnd = false;

	/// <summary>
	/// スキルアイコンを対象選択してるかどうか...
	/// </summary>
	/// <value><c>true</c> if is select icon info; otherwise, <c>false</c>.</value>
	protected bool IsTouchSkill = false;
	protected bool IsTouchSkill_Prepare = false;

	protected CharaMaster CharaMasterData;

	/// <summary>
	///フェイド情報
	/// </summary>
	protected InGameCardManager.E_FADE FadeState;

	/// <summary>
	/// カード選択UIを非表示にしたいときにたたく
	/// </summary>
	protected bool IsNotSelectable;

	public NumberObject FeverNumber;

	public NumberObject GameCountNumber;

	public StatusFrame m_StatusFrame;
	public GameMenu m_GameMenu;
	public SkillWindow m_SkillWindow;

	//アクティブスキル・カード取得演出用に座標を保持しておく
	Vector2 m_SkillReleasePos;

	/// <summary>
	/// リミットUI
	/// </summary>
	public GameObject m_LimitObjct;

	public GameObject m_CardPlace;

	public GameObject m_CardSign;

	/// <summary>
	/// エネミーターゲット用
	/// </summary>
	[Header("エネミーターゲット")]
	public GameObject m_EnemyTarget;
	public Animator m_Animator_EnemyTarget;

	[Space(8)]
	/// <summary>
	/// 暗黒のカード種類毎の枚数
	/// </summary>
	protected int[] DynamicCardNum;

	private bool isComplete = false;

	private Vector2 m_ReleasePos;

	/// <summary>
	/// マルチプレイデータ
	/// </summary>
	bool m_MultiStartCountDown = false;
	bool m_MultiActiveSkill = false;
	bool m_MultiCardInit = false;
	bool m_MultiStartButton = true;
	bool m_MultiSolitaireStart = false;
	float m_MultiSolitaireStartTimer = 0.0f;
	bool m_MultiIsSendSolitaireStartTimer = false;
	bool m_TimerGaugeFlag = false;

	[SerializeField]
	[Range(1.0f, 1.5f)]
	private float timeScaleCombo = 1.317f;	// コンボの訪問(UI用)

	public AnimationCurve curve_ComboUp;

	[CustomName("アイコン拡散カーブ", true)]
	public AnimationCurve curveSkillIconSpread;

	[CustomName("必殺カード拡散カーブ(大きさ)", false)]
	public AnimationCurve curveSpecialSpread = AnimationCurve.Linear(0f, 0f, 1f, 0f);
	[CustomName("必殺カード拡散カーブ(透明度)", false)]
	public AnimationCurve curveSpecialSpread_Alpha = AnimationCurve.Linear(0f, 0f, 1f, 0f);
	[CustomName("振幅スケール(必殺カード拡散)", false)]
	public float scale_amp_curveSpecialSpread = 1.0f;
	[CustomName("時間スケール(必殺カード拡散)", false)]
	public float scale_time_curveSpecialSpread = 1.0f;

	public bool isActiveTouch = true;

	public DebugSetting debugSetting;

	/// <summary>
	/// スキルアイコン描画位置
	/// </summary>
	[Header("スキルアイコン位置")]
	public Transform[] pos_skillIcon_Under = new Transform[NUM_UNIT];
	public Transform[] pos_skillIcon_Upper = new Transform[NUM_UNIT];

	/// <summary>
	/// カードを引いた直後にめくるカードの更新に使用されるカーブ
	/// 厳密にいえばカードの引く処理部分の更新ではなくカードを引いた直後の弱い共用エフェクト大きさの更新
	/// </summary>
	[Header("山札・手札 スケール変化のカーブ")]
	[SerializeField]
	private AnimationCurve curve_CenterUIScaleDown;

	/// <summary>
	/// ドロー時の不可視化カード以外のカードを引ける確率(1=100%)
	/// </summary>
	public float probability_cheatOnDraw;

	/// <summary>
	/// 連続ドロー回数ラベル
	/// </summary>
	[CustomName("連続ドロー回数ラベル", true)]
	public UILabel label_repeatDraw;
	/// <summary>
	/// 場から取れない札を連続で引いた回数
	/// </summary>
	[CustomName("場から取れない札を連続で引いた回数", true)]
	private int _cnt_repeatDraw;

	public AnimationCurve curve_GetFieldCard_Rot;

	public AnimationCurve curve_GetStockCard_Rot;

	public AnimationCurve curve_GetFieldCard_Pos;

	public AnimationCurve curve_GetStockCard_Pos;

	/// <summary>
	/// エリア移動時のスケールカーブ
	/// </summary>
	[Header("場札")]
	public AnimationCurve curve_AreaSize;
	public AnimationCurve curve_AreaMove;

	/// <summary>
	/// One entry per field line. card_now is the line's takeable card and card_next the one beneath
	/// it.
	/// </summary>
	public FieldCardLineInfo[] FieldCardInfos { get; protected set; }

	[NonSerialized]
	private bool isEndFieldCardGet = false;

	/// <summary>
	/// 取れない場札を触った際の、左右揺れ具合に変化を与えるカーブ
	/// </summary>
	[CustomName("左右振動カーブ(取れないカードを触ったときに再生する)", false)]
	public AnimationCurve curve_FieldCard_CannotGet;
	
	[CustomName("攻撃軌跡X", false)]
	public AnimationCurve curve_AttackEffect_X;
	[CustomName("攻撃軌跡Y", false)]
	public AnimationCurve curve_AttackEffect_Y;

	[CustomName("アクティブスキルカーブX", false)]
	public AnimationCurve activeSkillCurveX;
	[CustomName("アクティブスキルカーブY", false)]
	public AnimationCurve activeSkillCurveY;

	/// <summary>
	/// 終了時に呼ばれるアクション
	/// </summary>
	public event Action event_FieldCardCreate;

	/// <summary>
	/// Jagged per unit: NUM_UNIT outer entries, each holding the balls that
	/// CreateBoostBall_ToSkillIcon regroups.
	/// </summary>
	public GameObject[][] boostBall;
	public GameObject[] boostBallParent;
	public Animator[] animator_BoostBall;

	public const float TIME_FIELDCARDFADEOUT_ONTIMERCOUNTZERO = 0.25f;

	public const float TIME_FIELDCARDGETEND_ONFIELDCARDFADEOUT = 0.5f;

	public const float TIME_WAIT_AFTER_END_PLAY = 0f;

	public const float TIME_WAIT_BEFORE_SKILLICON_LIFTUP = 0f;

	public const float TIME_MOVE_BOOSTBALL = 0.1f;

	/// <summary>
	/// Position in the get_unit sound list. _OnGetCharacterAttackCard advances it and
	/// Reset_IndexSEGetUnitCard sets it back to 0.
	/// </summary>
	private int index_SE_GetUnitCard = 0;   // ゲーム設定「ユニットカード取得音」ユニットカードを取得できたときの音

	private const int DEFAULT_INDEX_SE_GETUNITCARD = 0;

	/// <summary>
	/// Per line, the boost-card effect objects. Null until SetHideBoostCardEffects first builds
	/// them, and null again after DestroyBoostCardAll.
	/// </summary>
	private GameObject[][] effectBoostCard;

	private Vector3[] base_point;

	private bool isShuffle;

	/// <summary>
	/// Added to GamePlayTime_ for every field card taken.
	/// </summary>
	private float m_RecoveryTime = 1f;
	
	public bool IsMulti()
	{
		return InGameNetWorkManager.IsMulti();
	}

	/// <summary>
	/// 対象敵選択中 
	/// </summary>
	private bool isSelectingOneEnemy = false;

	/// <summary>
	/// 対象敵選択キャンセル待ち
	/// </summary>
	private bool isWaitCancelEnemy = false;

	/// <summary>
	/// 現在の戦場で選択されている敵
	/// </summary>
	public EnemyData SelectEnemy { get; protected set; }

	/// <summary>
	/// 現在の戦場で生きている敵で最も左のものを返します
	/// </summary>
	/// <returns>生きている敵</returns>
	public EnemyData GetLeftEnemy()
	{
		// Returns the first live enemy in CurEnemyDatas order, or null when all are dead or the
		// list is empty.
		for(int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
		{
			EnemyData enemy = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i];
			if(enemy.isAlive)
			{
				return enemy;
			}
		}

		return null;
	}
	/// <summary>
	/// マルチプレイの時だけ使えます。今選択されている敵情報を取得する関数
	/// </summary>
	public EnemyData MultiSelectEnemy
	{
		// Outside multiplayer this is the local SelectEnemy. In multiplayer, the target index of
		// the current AttackUser wins unless it is -1; an index that matches no enemy gives null.
		get
		{
			EnemyData enemy = SingletonMonoBehaviour<InGameCardManager>.Instance.SelectEnemy;
			if(IsMulti())
			{
				int index = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_TargetEnemyIndex;
				if(index != -1)
				{
					EnemyData data = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Find(
					x =>
					{
						return (x.index == index);
					}
					);

					enemy = data;
				}
			}
			return enemy;
		}
	}


	[SerializeField]
	protected CurrentGetCardWrapper CurrentGetCard = new CurrentGetCardWrapper();

	/// <summary>
	/// このフレームで非選択可能なフィールドカード
	/// nullならなにもしない
	/// </summary>
	protected int FieldSelectCardIndex = -1;

	public IEnumerator AutoGetCard()
	{
		int line_index = 0;
		while(true)
		{
			if(IsRequestDraw)
			{
				yield return null;
				continue;
			}

			if(EnemySkillCheck_Window.Instance != null
			  && EnemySkillCheck_Window.Instance.toggle_AutoPlay.value
			  && SingletonMonoBehaviour<InGameManager>.Instance.NowPhase == InGameManager.E_PHASE.PLAY
			  && !this.isEndFieldCardGet
			  )
			{
				if(CurrentGetFieldCardNum == 0)
				{
					GetFieldCard(0);
				}
				else
				{
					bool isTapStock = (UserRandom.value < 0.35f);
					if(isTapStock)
					{
						UITouchManager.DoClick_GamePosition(LayoutStock.transform.position);
					}
					else
					{
						line_index++;
						if(line_index >= FieldCardInfos.Length)
						{
							line_index -= FieldCardInfos.Length;
						}
						this.GetFieldCard(line_index);
					}
				}

			}
			yield return new WaitForSeconds(0.12f);
		}
	}

	/// <summary>
	/// Clears the flag on every card, then deals num_romanNumberCard true values at random among
	/// the field number cards by drawing from a shuffled pool without replacement. For example, 3
	/// with 10 eligible cards marks exactly 3. If the argument is at least the eligible count, all
	/// of them are marked.
	/// </summary>
	public void SetFieldCardTextureRoman(int num_romanNumberCard)
	{
		var fcards = new List<InGameCardManager.CardInfo>();
		for(int i = 0; i < Cards.Length; i++)
		{
			Cards[i].isRomanTexture = false;
			if(Cards[i].IsFieldCard && !Cards[i].isCharacter)
			{
				fcards.Add(Cards[i]);
			}
		}
		// ローマンカードの個数分だけtrue、それ以外は falseをぶち込む
		var boolList = new List<bool>();
		for(int i = 0; i < num_romanNumberCard; i++)
		{
			boolList.Add(true);
		}
		for(int i = num_romanNumberCard; i < fcards.Count; i++)
		{
			boolList.Add(false);
		}

		for(int i = 0; i < fcards.Count; i++)
		{
			var index = UnityEngine.Random.Range(0, boolList.Count);
			var isRomanTexture = boolList[index];
			boolList.RemoveAt(index);
			fcards[i].isRomanTexture = isRomanTexture;
			fcards[i].SetCardInfo(fcards[i].Number);
		}
	}

	/// <summary>
	/// Valid for 1 to 5 enemies; any other count logs an error and returns null.
	/// </summary>
	public Transform[] GetEnemyPositions(int num_enemy)
	{
		switch(num_enemy)
		{
		case 1:
			return EnemyFrontPosition_num1;
		case 2:
			return EnemyFrontPosition_num2;
		case 3:
			return EnemyFrontPosition_num3;
		case 4:
			return EnemyFrontPosition_num4;
		case 5:
			return EnemyFrontPosition_num5;
		default:
			Debug.LogError("不正なnum_enemy");
			break;
		}
		return null;
	}

	public GameObject LayoutStock
	{
		get
		{
			return SingletonMonoBehaviour<InGameLayoutStock>.Instance.gameObject;
		}
	}

	/// <summary>
	/// The stock card at the first position of index_stock.
	/// </summary>
	public InGameCardManager.CardInfo TopStockCard
	{
		get
		{
			return StockCards[index_stock[0]];
		}
	}

	/// <summary>
	/// While isStockSwap is set, readers get the backup list instead of the live one.
	/// </summary>
	public List<InGameCardManager.CardInfo> StockCards
	{
		get
		{
			if(isStockSwap)
			{
				return _StockCardsBackUp;
			}
			return _StockCards;
		}
	}

	/// <summary>
	/// StockCardsからインデックス情報をもとに回転情報も含めて作った配列をエクスポートする.
	///
	/// 具体的には,StockCardsが保有しているカードたちの具体的\順番,シャッフル状態,回転
	/// 情報が帰ってくると考えていただければ幸いでございます
	/// </summary>
	/// <returns>The stock cards array.</returns>
	public InGameCardManager.CardInfo[] GetStockCardsArray()
	{
		// The stock cards in index_stock order, one entry per index, so the result has
		// index_stock.Count entries.
		var lst = new List<InGameCardManager.CardInfo>();
		for(int i = 0; i < this.index_stock.Count; i++)
		{
			lst.Add(this.StockCards[this.index_stock[i]]);
		}
		return lst.ToArray();
	}

	public int[] GetCardIndexes()
	{
		return CardIndexes;
	}

	/// <summary>
	/// cardIndexes must hold at least CARD_MAX (58) entries; only the first 58 are copied.
	/// </summary>
	public void SetCardIndexes(int[] cardIndexes)
	{
		for(int i = 0; i < CARD_MAX; i++)
		{
			CardIndexes[i] = cardIndexes[i];
		}
	}

	/// <summary>
	/// 1ラインにひとつしかアクティブなカードはないので、ラインインデックスだけ渡してもらえればアクティブカードが帰ってきます
	/// </summary>
	/// <returns>The active card.</returns>
	/// <param name="line_index">Line index.</param>
	public InGameCardManager.CardInfo GetActiveCard(int line_index)
	{
		// The line's card_now; null when the line has nothing left to take.
		return FieldCardInfos[line_index].card_now;
	}

	public void Resume_Restore_GetFieldCardNum(int numGetFieldCard)
	{
		this.CurrentGetCard.Resume_Restore_GetFieldCard(numGetFieldCard);
	}

	public void Resume_Restore_GetStockCardNum(int numGetStockCard)
	{
		this.CurrentGetCard.Resume_Restore_GetStockCard(numGetStockCard);
	}

	/// <summary>
	/// すでに取った場札の枚数を返す.
	/// スタートコルーチンで別途取ったストック札はこれには含まれていません
	/// </summary>
	/// <value>The current get field card number.</value>
	public int CurrentGetFieldCardNum
	{
		// Zero means nothing has been taken this run yet, and GetFieldCard then accepts any rank.
		get
		{
			return this.CurrentGetCard.num_FieldCard;
		}
	}

	/// <summary>
	/// 開始時にすでに引いたストック札枚数を返します.
	/// </summary>
	/// <value>The current get stock card number.</value>
	public int CurrentGetStockCardNum
	{
		get
		{
			return this.CurrentGetCard.num_StockCard;
		}
	}

	/// <summary>
	///	開始時にデッキにいれていたブーストカードの合計枚数
	/// </summary>
	/// <value>The current get boost card number.</value>
	public int CurrentGetBoostCardNum
	{
		// Counts the IsSpecial flags on SkillManager's current card data at the time of the call,
		// including flags set by OnGetBoostCard.
		get
		{
			var res = 0;
			foreach(var card in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false))
			{
				if(card.IsSpecial)
				{
					res++;
				}
			}
			return res;
		}
	}

	/// <summary>
	/// すでに取った場札の枚数を返す.
	/// </summary>
	/// <value>The current get field card number.</value>
	public int CurrentGetFieldCardNumMulti
	{
		// Sum of m_GetFieldCardNum over every player reported by InGameNetWorkManager.
		get
		{
			int GetFieldCardNum = 0;
			foreach(MultiPlay_PlayerInfo player in SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo())
			{
				GetFieldCardNum += player.m_GetFieldCardNum;
			}
			return GetFieldCardNum;
		}
	}

	/// <summary>
	/// 1ラインの攻撃で発揮されるダメージの合計値を返します
	/// </summary>
	/// <returns>The enemy damage cur turn.</returns>
	public int TotalEnemyDamageCurTurn
	{
		get
		{
			return SingletonMonoBehaviour<EffectController>.Instance.TotalDamage_CurTurn;
		}
	}

	/// <summary>
	/// スキルアイコンがゆれているか
	/// 揺れている間は他の操作を受け付けない
	/// しかし、アニメーションしたいのでUI有効にして操作はtouchmanagerで受け付けれないように制御
	/// </summary>
	/// <value><c>true</c> if this instance is skill icon move; otherwise, <c>false</c>.</value>
	public bool isSkillIconMove
	{
		// True when any icon has isMove set, which _OnGetCharacterAttackCard does while an icon
		// flies in.
		get
		{
			foreach(SkillIconObject skillIcon in SkillIcon)
			{
				if(skillIcon.isMove)
				{
					return true;
				}
			}
			return false;
		}
	}

	public void ClearCurrentGetFieldCard()
	{
		CurrentGetCard.Clear();
	}

	/// <summary>
	/// The resume point is saved before the first card is added, while the count is still 0.
	/// </summary>
	public void AddCurrentGetFieldCard(InGameCardManager.CardInfo card)
	{
		if(CurrentGetFieldCardNum == 0)
		{
			ResumeDataManager.Save(ResumeDataManager.SavePoint.START_SOLITAIRE);
		}
		this.CurrentGetCard.Add(card);
		KpiWave.AddCard();
	}

	public InGameCardManager.CardInfo[] GetCurrentGetFieldCardArray()
	{
		return this.CurrentGetCard.GetFieldCardArray();
	}

	/* //------------
    //カード情報パーツ
    //---------------	*/
	private const int AREA_NUM = 2;
	/// <summary>
	/// Two areas, indexed by AREA_L and AREA_R.
	/// </summary>
	protected InGameCardManager.FieldCardArea[] FieldCardAreaLR = new InGameCardManager.FieldCardArea[InGameCardManager.AREA_NUM];
	private const int AREA_L = 0, AREA_R = 1;

	/// <summary>
	/// ドロー演出のカード移動終了時間
	/// </summary>
	private const float ENDTIME_SCALE_FADEIN = 0.3f;

	/// <summary>
	/// ドロー演出のカードフェードアウト終了時間
	/// </summary>
	private const float ENDTIME_SCALE_FADEOUT = 0.15f;

	/// <summary>
	/// エリア移動開始位置
	/// 現在地からスタート
	/// </summary>
	[NonSerialized]
	private Vector3 areaMovePoint_L_In = new Vector3(0f, 0f, 0f);

	[NonSerialized]
	private Vector3 areaMovePoint_R_In = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// エリア移動退場位置
	/// </summary>
	[NonSerialized]
	private Vector3 areaMovePoint_L_Out = new Vector3(-530, 0, 0);

	[NonSerialized]
	private Vector3 areaMovePoint_R_Out = new Vector3(530, 0, 0);


	/// <summary>
	/// Read from InGameSettingsManager on each access.
	/// </summary>
	public float areaMoveTime
	{
		get
		{
			return InGameSettingsManager.GetInstance().time_move_FieldCardArea;
		}
	}

	/* ------------
    //カード情報パーツ
    //---------------*/

	// カード全部で58枚
	private InGameCardManager.CardInfo[] _Cards = new InGameCardManager.CardInfo[CARD_MAX];

	/// <summary>
	/// CARD_MAX entries, read and written through GetCardIndexes and SetCardIndexes.
	/// </summary>
	protected int[] CardIndexes = new int[CARD_MAX];

	/*------------------
    //引いたストック枚数保持
    //---------------------*/
	private List<InGameCardManager.CardInfo> _StockCards = new List<InGameCardManager.CardInfo>();
	/// <summary>
	/// Returned by StockCards instead of _StockCards while isStockSwap is set.
	/// </summary>
	private List<InGameCardManager.CardInfo> _StockCardsBackUp = new List<InGameCardManager.CardInfo>();

	/// <summary>
	/// スロットに何枚入っているか
	/// </summary>
	private List<int> index_stock = new List<int>();

	/// <summary>
	/// ウェーブ情報
	/// </summary>
	public List<EnemyData> EnemyWave = new List<EnemyData>();

	/// <summary>
	/// 発動中のアクティブスキルのID
	/// </summary>
	public int TouchSkillId = -1;

	[SerializeField]
	public float time_WaitCardSign = 2.5f;

	public int NextCardNumber = 1;

	public int index_unit_stun = -1;

	[CustomName("振幅スケール(左右振動カーブ)", false)]
	public float scale_amp_curve_FieldCard_CannotGet = 12f;
	[CustomName("時間スケール(左右振動カーブ)", false)]
	public float scale_time_curve_FieldCard_CannotGet = 3.5f;

	private List<int> cardIndex_CreateStock = new List<int>();

	public InGameCardManager.E_TOUCH_MODE TouchMode { get; protected set; }

	public InGameCardManager.E_TOUCH_MODE OldTouchMode { get; protected set; }

	/// <summary>
	/// Keeps the previous mode in OldTouchMode before switching.
	/// </summary>
	public void SetTouchMode(E_TOUCH_MODE mode)
	{
		OldTouchMode = TouchMode;
		TouchMode = mode;
	}

	public InGameCardManager.E_PLAY_END_STAT GamePlayEndState { get; protected set; }

	/// <summary>
	/// Base countdown length; GAME_PLAY_TIME adjusts it and GAME_PLAY_TIME_EXTEND extends it.
	/// </summary>
	private float _GAME_PLAY_TIME = 15f;

	/// <summary>
	/// Base time plus 2.999 under EXTEND_TIME and minus 2.999 under REDUCE_TIME, so both together
	/// cancel out. For example, 15 becomes 17.999 with EXTEND_TIME alone. The values before and
	/// after the adjustment are logged to ValueChangeViewerManager.
	/// </summary>
	public float GAME_PLAY_TIME
	{
		get
		{
			float res = _GAME_PLAY_TIME;
			const string className = "property GAME_PLAY_TIME";
			var info = new DebugMethods.ValueChangeViewerManager.GUIInfo(className, new string[] { this.GetType().ToString() });
			ValueChangeViewerManager.Add(res, ValueChangeViewerManager.ValueType.Before, info);
			// スキルでアレして
			if(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.EXTEND_TIME))
			{
				res += 2.999f;
			}
			if(SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.REDUCE_TIME))
			{
				res -= 2.999f;
			}
			ValueChangeViewerManager.Add(res, ValueChangeViewerManager.ValueType.After, info);
			return res;
		}
		set
		{
			_GAME_PLAY_TIME = value;
		}
	}

	/// <summary>
	/// Always base + 2.999, whatever ailments are active.
	/// </summary>
	public float GAME_PLAY_TIME_EXTEND
	{
		get
		{
			return _GAME_PLAY_TIME + 2.999f;
		}
	}

	public DeckData DeckDataComp { get; private set; }

	public bool MultiStartCountDown
	{
		get
		{
			return m_MultiStartCountDown;
		}
		set
		{
			m_MultiStartCountDown = value;
		}
	}

	public bool MultiStartButton
	{
		get
		{
			return m_MultiStartButton;
		}
		set
		{
			m_MultiStartButton = value;
		}
	}

	public bool MultiActiveSkill
	{
		get
		{
			return m_MultiActiveSkill;
		}
		set
		{
			m_MultiActiveSkill = value;
		}
	}

	public bool MultiCardInit
	{
		get
		{
			return m_MultiCardInit;
		}
		set
		{
			m_MultiCardInit = value;
		}
	}

	public bool MultiSolitaireStart
	{
		get
		{
			return m_MultiSolitaireStart;
		}
		set
		{
			m_MultiSolitaireStart = value;
		}
	}

	public float MultiSolitaireStartTimer
	{
		get
		{
			return m_MultiSolitaireStartTimer;
		}
		set
		{
			m_MultiSolitaireStartTimer = value;
		}
	}

	public bool MultiIsSendSolitaireStartTimer
	{
		get
		{
			return m_MultiIsSendSolitaireStartTimer;
		}
		set
		{
			m_MultiIsSendSolitaireStartTimer = value;
		}
	}

	[Obsolete("この関数はデバッグ用です", true)]
	[ContextMenu("左利き")]
	private void LeftHandSetting()
	{
		LeftRightHandSetting(true);
	}

	[Obsolete("この関数はデバッグ用です", true)]
	[ContextMenu("右利き")]
	private void RightHandSetting()
	{
		LeftRightHandSetting(false);
	}

	/// <summary>
	/// 利き手に合わせて場札とストックの位置を入れ替える
	/// </summary>
	public void LeftRightHandSetting(bool isLeftHand = true)
	{
		// Acts only in the PLAY phase. The card place is centred at y = -323.1 and the stock goes
		// to x = -147.49 for left hand or +147.49 for right hand, on the same y.
		float pos_y = -323.1f;
		if(SingletonMonoBehaviour<InGameManager>.Instance.NowPhase != InGameManager.E_PHASE.PLAY)
		{
			return;
		}
		m_CardPlace.transform.position = new Vector3(0f, pos_y, 0f);

		if(isLeftHand)
		{
			LayoutStock.transform.position = new Vector3(-147.49f, pos_y, 0f);
		}
		else
		{
			LayoutStock.transform.position = new Vector3(147.49f, pos_y, 0f);
		}
	}

	/// <summary>
	/// In a tutorial the menu button is disabled and moved far off screen. The card pool is filled
	/// here so Cards holds no nulls before any other method runs.
	/// </summary>
	private void Awake()
	{
		if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
		{
			MenuButton.SetActive(false);
			MenuButton.transform.position = new Vector3(99999f, 99999f, 99999f);
		}

		for(int i = 0; i < CARD_MAX; i++)
		{
			Cards[i] = new InGameCardManager.CardInfo();
			Cards[i].IsMove = false;
			Cards[i].IsJoker = false;
			Cards[i].IsFieldCard = false;
		}

		m_FastForwardButton.SetButtonActive(false);

		LayoutStock_MPB = new MaterialPropertyBlock();
		SetStockObjectColor(Color.clear);

		// Only the outer arrays are sized to NUM_UNIT here; their entries stay null until set
		// elsewhere.
		boostBall = new GameObject[NUM_UNIT][];
		boostBallParent = new GameObject[NUM_UNIT];
		animator_BoostBall = new Animator[NUM_UNIT];
	}

	private void Start()
	{
		// PhaseStart runs only when tutorial progress is neither 5 nor 10.
		if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress != 5
		   && SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress != 10)
		{
			StartCoroutine(PhaseStart());
		}
	}
}
