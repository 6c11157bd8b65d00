/*
 * Sets up and runs the card-battle scene for both single and multiplayer play. PhaseStart builds
 * the field lines, the left and right areas and the skill icons. In multiplayer it waits for the
 * network, swaps card data, folds the other players' HP into the deck, and then starts
 * AutoGetCard. StartCardSetting deals a round: it shuffles CardIndexes, creates the field cards,
 * then turns the cards listed in cardIndex_CreateStock into the stock, which ResetStockIndex
 * orders and shuffles. Update starts Update_ as a coroutine every frame; Update_ reads the skill
 * and menu windows and ends play when the timer runs out or the field is complete.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using CybeVex;
using static SpriteRenderer_Extension;

public partial class InGameCardManager : SingletonMonoBehaviour<InGameCardManager>
{

	/// <summary>
	/// Coroutine that runs the setup in a fixed order. Field lines must exist before their
	/// LineObjects are parented to the areas. DeckData is initialised with the friend card before
	/// the skill icons use it. In multiplayer, card data is sent only after the room is full and
	/// m_IsBattle is set, and HP is corrected only after CheckRpcRead reports the peers' data.
	/// AutoGetCard starts only after all of this.
	/// </summary>
	private IEnumerator PhaseStart( )
	{
		//マルチの場合はメニューボタン非表示
		if (IsMulti()) {
			// In multiplayer the menu and fast-forward buttons are hidden here, and Update never
			// shows the menu button again, because its menu branch runs only when IsMulti is
			// false.
			MenuButton.SetActive(false);
            m_FastForwardButton.SetButtonActive(false); 
        }

		CardPosition	= CardPosition_six;
		// Creates one FieldCardLineInfo per position in CardPosition_six, each with an empty card
		// list. Cards are added to these lists later.
		FieldCardInfos	= new FieldCardLineInfo[CardPosition.Length];
		for(int i=0; i<CardPosition.Length; i++) {
			//各カードの情報を保持するクラスnewしてるだけ(中身は入れてない)
			FieldCardInfos[i]			= new FieldCardLineInfo();
			FieldCardInfos[i].cards		= new List<CardInfo>();
		}
		// DeckDataComp is cached here and is initialised with the friend card before any skill
		// icon is filled in.
		DeckDataComp = SingletonMonoBehaviour<DeckData>.Instance;

		CardData		friendCard = GetFriendCardData();
		DeckDataComp.Init(friendCard);

		//各紐のカードを、まとめてぬるぬる動かすようの親オブジェクト？
		FieldCardAreaLR[0]			= new FieldCardArea();
		// Two parent objects, LeftArea and RightArea, let every line on one side move as a single
		// unit. Both start with IsMove false.
		FieldCardAreaLR[0].Object	= new GameObject("LeftArea");
		FieldCardAreaLR[0].Object.transform.parent = this.gameObject.transform;
		FieldCardAreaLR[0].IsMove	= false;

		FieldCardAreaLR[1]			= new FieldCardArea();
		FieldCardAreaLR[1].Object	= new GameObject("RightArea");
		FieldCardAreaLR[1].Object.transform.parent = this.gameObject.transform;
		FieldCardAreaLR[1].IsMove	= false;

		//在庫のカードの画面側親オブジェクトを出してるだけ
		//Awakeの時点じゃこのシーンではInGameLayoutStockはないので、ここでやります。
		InGameLayoutStock.Instance.gameObject.transform.parent = m_CardPlace.transform;
		// STOCK_TYPE.COUNT is passed for the first draw of the stock graphic, the same value
		// StartCardSetting uses after it builds the stock.
		SetStockCard_Texture(STOCK_TYPE.COUNT);

		for(int i=0; i<CardPosition.Length; i++)
		{
			FieldCardInfos[i].LineObject	= new GameObject(CardPosition[i].name);
			// The first half of the lines goes under the left area and the rest under the right.
			// With 6 positions, indices 0 to 2 go left (i < 3) and 3 to 5 go right.
			int lr = (i < (CardPosition.Length / 2) ? 0 : 1);
			FieldCardInfos[i].LineObject.transform.parent = FieldCardAreaLR[lr].Object.transform;
		}
		// Both areas start at their off-screen points, so the lines can later slide in from
		// outside.
		FieldCardAreaLR[0].Object.transform.position = areaMovePoint_L_Out;	//カードの位置設定
		FieldCardAreaLR[1].Object.transform.position = areaMovePoint_R_Out;

		//デッキ中央4個の親のスキルカードデータか
		SkillCardData		= new CardData[SkillIcon.Length];
		CharaMasterData		= DataLoader.GetMasterData<CharaMaster>();
		// The last skill slot is kept for the friend card. A slot whose deck character ID is 0
		// also falls back to the friend card.
		int				sf_num = SkillIcon.Length - 1;
		LHDebug.Log("SkillIcon.Length=" + SkillIcon.Length);
		for(int i=0; i<SkillIcon.Length; i++)
		{
			//ここでデッキからキャラ４体を取ってくる
			int 	deckNum	= CommonDataManager.Instance.M_SelectDeck;
			int		chraID	= CommonDataManager.Instance.GetCharacterID_5Cards(deckNum, i);

			//フレンドorもちっち
			if(i == sf_num || chraID == 0) {
				// str only collects text here; nothing in this method reads it afterwards.
				string			str = string.Empty;
				if(friendCard == null) {
					str	+= "friendCard == null";
				}
				if(friendCard.CharaParam == null) {
					str	+= "friendCard.MasterParam == null";
				}
				SkillCardData[i]	= friendCard;
				SkillIcon[i].SetParam( friendCard.CharaParam, friendCard, true, false );
			}
			else {
				// Master data is read from sheets[0].list, indexed directly by the character ID.
				var param	= CharaMasterData.sheets[0].list[chraID];
				SkillCardData[i] = GetCardDataFromCharaId(chraID, i);
				SkillIcon[i].SetParam( param, SkillCardData[i], true, false );				
			}
		}
		// SkillManager receives the same array, so both sides hold references to the same CardData
		// objects.
		SingletonMonoBehaviour< SkillManager >.Instance.SetCardData(SkillCardData);

		//デッキに値でSkill回数を設定
		for(int i=0; i<5; i++)
		{
			// The skill use limit is set for the first five icons from the selected deck's item
			// data. It is written into the CardData that each icon already holds.
			string		use_No		= CommonDataManager.Instance.GetUseNo_5cards(CommonDataManager.Instance.M_SelectDeck, i);
			var			cardData	= CommonDataManager.Instance.m_AllItemData.GetOneCardData(use_No);

			// ※新MasterData実装(レベルの概念はなくなりました。)
			SkillIcon[i].GetCardData().skillCountMax = cardData.M_Skill_Cnt;
		}
		if(IsMulti())
		{
			//最初、必要なオブジェクトがもうバトル始まってるのに動いてないときがあるんで相手のオブジェクトの作成を待つ。
			bool end = false;
			// First wait. While the network phase is not Play, each pass yields one frame and sets
			// debug count 1. The loop ends once GetPlayerInfo has at least RoomPlayerNum entries.
			while (!end)
			{
				//みんな揃うまでは別にいい
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.Phase_ != InGameNetWorkManager.Phase.Play) {
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_DebugCount = 1;
					yield return null;
				}
				//いままでいた人達からのデータが集まるまで待機
				//プレイヤー情報が取れるまで待機
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo() != null)
				{
					int count = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count;
					if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count >= SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomPlayerNum())
					{
						end = true;
					}
					else {
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_DebugCount = 2;
						yield return null;
					}
				}
			}


			//################################
			//バトル開始　も一回待つ
			//################################

			end = false;
			// Second wait: polls one frame at a time until the network manager sets m_IsBattle.
			while (!end)
			{
				if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_IsBattle)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_DebugCount = 3;
					yield return null;
				}
				else {
					end = true;
				}
			}


			//################################
			//ここから実質ゲーム開始

			//カード情報送信
			//送信用のカード情報の作成
			NetWorkCardData[] nDatas = new NetWorkCardData[SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length];
			// The arrays are sized from InGameManager's CardMan.SkillIcon, while the loop body
			// fills each slot from that same array. nDatas and cDatas stay index-aligned.
			CardData[] cDatas = new CardData[SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length];
			for (int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length; i++)
			{
				// SetNetWorkCardData has to run before NetWorkCardData is read, so that the value
				// sent reflects the current card.
				SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().SetNetWorkCardData();
				nDatas[i] = SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().NetWorkCardData;
				cDatas[i] = SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData();
			}

			int momongaId = CommonDataManager.Instance.m_AllItemData.M_DeckList[CommonDataManager.Instance.M_SelectDeck].m_selectMomongaID;
			CommonDataManager.cls_Data_Momonga Data_Momonga = CommonDataManager.Instance.GetMomongaData(momongaId);
			// Sends this player's cards, user ID and selected momonga data in one call through
			// this player's own player info.
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_CardData(nDatas, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, cDatas, Data_Momonga);


			end = false;
			// Blocks the setup until CheckRpcRead is true, which is the point at which the other
			// players' data, including m_TotalHp, is read below.
			while (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.CheckRpcRead())
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_DebugCount = 4;
				LHDebug.Log("######## CheckRpcRead() ");
				yield return null;
			}
			end = true;

			//相手のプレイヤー情報にある自分の条件接待当て人のhpをこっちに足し込んでからスタート
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				// Only entries whose m_UserId differs from our own are added to the deck HP, so
				// our own total is not counted twice.
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_UserId != SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId)
				{
					DeckData.Instance.HpCorrection_Add(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_TotalHp);
				}
			}

			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_DebugCount = 5;
			//カードのSkillカウントはローカル側で決める
			for(int i=0; i<SkillIcon.Length; i++)
			{
				// Resets the skill count on our own networked card data, one entry per skill icon.
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[i].ResetSkillCount();
			}
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_DebugCount = 6;
			//ここでＨＰを回復させる
			SingletonMonoBehaviour<DeckData>.Instance.HpAllRecovery();

			//敵ターゲットカード生成開始
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.CreateTargetEnemyObject();

			// Marks the multiplayer card setup as finished.
			m_MultiCardInit = true;
		}

		// staticにアクセスしておく。
		foreach (var element in SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo())
		{
			LHDebug.LogWarning("userID " + element.m_UserId);
		}

		// Leader skills are set up for both modes. The multiplayer flag is passed in so the skill
		// manager can branch on it.
		SingletonMonoBehaviour<LeaderSkillManager>.Instance.EntryPoint_LeaderSkill_Init(InGameNetWorkManager.IsMulti());
		
		TouchMode		= E_TOUCH_MODE.E_TOUCH_MODE_NON;
        // -1 means no skill has been touched yet.
        TouchSkillId    = (-1);
		
		// 1枚ずつ引いていくように変更
		StartCoroutine(AutoGetCard ());
	}

	/// <summary>
	/// Reads the stage's battle timer and shows it in seconds. For example, a timer of 60 shows "60
	/// sec".
	/// </summary>
	public void TimerInit(){
		
		int dungeonId 	= DungeonManager.DungeonId;
		
		GAME_PLAY_TIME	= CommonDataManager.Instance.m_StageData.m_BattleTimer;
		text_timeInfo.text	= GAME_PLAY_TIME.ToString() + " sec";

		// ボスのみ別の計算で行っているので例外は無視
		if(dungeonId != 1) {
			// For dungeon ID 1, m_RecoveryTime and GamePlayTime_ are left unchanged; only the
			// label above is updated.
			m_RecoveryTime	= 0f;
			GamePlayTime_ = GAME_PLAY_TIME;                             //時間制限を取得
		}
	}
	
	/// <summary>
	/// These subscriptions are paired with the removals in OnDisable. Because of the pairing, a
	/// disabled manager gets no touch callbacks and is never subscribed twice after re-enabling.
	/// </summary>
	private void OnEnable()
	{
		UITouchManager.pressEvent += OnTouchPressEvent;
		UITouchManager.dragEvent += OnTouchDragEvent;
		UITouchManager.releaseEvent += OnTouchReleaseEvent;
	}
	
	private void OnDisable()
	{
		UITouchManager.pressEvent -= OnTouchPressEvent;
		UITouchManager.dragEvent -= OnTouchDragEvent;
		UITouchManager.releaseEvent -= OnTouchReleaseEvent;
	}
	
	/// <summary>
	/// Logs one warning per debug flag that is switched on. The flags are read through the
	/// singleton instance, not through this component directly.
	/// </summary>
	private void Check_DebugSetting()
	{
		if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isRandomTouch) 		UnityEngine.Debug.LogWarning("isRandomTouchが有効になっています");
		if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isInfiniteTime)		UnityEngine.Debug.LogWarning("isInfiniteTimeが有効になっています");
		if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isInfiniteCard)		UnityEngine.Debug.LogWarning("isInfiniteCardが有効になっています");
		if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isInfiniteActiveSkill)	UnityEngine.Debug.LogWarning("isInfiniteActiveSkillが有効になっています");
		if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isInfinitePlayerHP)	UnityEngine.Debug.LogWarning("isInfinitePlayerHPが有効になっています");
		if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isInfiniteEnemyHP)	UnityEngine.Debug.LogWarning("isInfiniteEnemyHPが有効になっています");
		if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isForceCriticalOff)	UnityEngine.Debug.LogWarning("isForceCriticalOffが有効になっています");
	}


	/// <summary>
	/// Re-read from InGameSettingsManager on every access, so a change to the settings takes effect
	/// without restarting.
	/// </summary>
	public float TIME_WAIT_FIELDCARDAREA_FADEOUT_AFTER_APPER_FINISHOBJECT
	{
		get
		{
			return InGameSettingsManager.GetInstance().time_wait_FieldCardAreaFadeOut_AfterAppearFinishObject;
		}
	}
	
	/// <summary>
	/// In single play, the menu button is shown only while the phase is PLAY, the timer has not run
	/// out, and neither the menu nor the skill window is open.
	/// </summary>
	protected void		Update()
	{
		if(!IsMulti())
		{
			if(	TouchMode != E_TOUCH_MODE.E_TOUCH_MODE_MENU
				&& TouchMode != E_TOUCH_MODE.E_TOUCH_MODE_SKILL
				&& !SingletonMonoBehaviour<InGameTimerUI>.Instance.isTimeUp	//タイマー終了時はメニューボタンを押せないようにする
				&& SingletonMonoBehaviour<InGameManager>.Instance.GetSequencePhase() == InGameManager.E_PHASE.PLAY )
			{
				MenuButton.SetActive(true);
			}
			else
			{
				MenuButton.SetActive(false);
			}
		}
		// A new Update_ coroutine is started every frame. Everything in it before a yield runs
		// within this same frame; only the end-of-play branch actually waits.
		StartCoroutine(Update_());
	}
	
	protected IEnumerator Update_()
	{
		// Once the menu window closes, the touch mode saved before opening it is restored and the
		// timer is resumed.
		if(TouchMode == E_TOUCH_MODE.E_TOUCH_MODE_MENU
		   && m_GameMenu.isMenu() == false) {
			TouchMode = OldTouchMode;
			SingletonMonoBehaviour<InGameManager>.Instance.m_TimerObject.Resume();
		}

		//マルチのメニュー表示
		if (IsMulti())
		{
			//スキル発動ボタン押した後の場合分け(confirmにしたビュー立ち上げのアレ)
			if (TouchMode == E_TOUCH_MODE.E_TOUCH_MODE_MULTI_START)
			{
				//スキル準備中の場合　Yes/Noボタンの立ち上げはDragCardにおいて実行中
				if (IsTouchSkill_Prepare)
				{		
					// In multiplayer, the Yes/No result of the confirm window is read every frame
					// until one of the buttons is pressed.
					SkillWindow.BUTTONSTATE state = SkillWindow.BUTTONSTATE.BUTTON_NONE;
					state = m_SkillWindow.retButtonState();
					//スキル発動
					if (state == SkillWindow.BUTTONSTATE.BUTTON_YES) {
						IsTouchSkill_Prepare = false;
						// m_MultiActiveSkill is sent to the other players to signal that the
						// countdown is starting.
						m_MultiActiveSkill = true;
						string UserId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;
						//カウントダウンが始まることを通知する
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(UserId).SendParam_ActiveSkill(m_MultiActiveSkill);

						//スキル発動画面送信
						string skillName = SkillIcon[5].Skill.name;
						int index = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId;
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(UserId).SendSkillDisp(skillName, UserId, index);

						//スキルリセット
						Reset_SkillCardHighlight();

					}
					//スキル発動キャンセル
					else if (state == SkillWindow.BUTTONSTATE.BUTTON_NO) {
						IsTouchSkill_Prepare = false;
					}
				}
			}
			//スキルを発動させると、カウントダウンにはいるのでここにくる、受け取ってカウントダウンするように変更
			else if (TouchMode == E_TOUCH_MODE.E_TOUCH_MODE_MULTI_COUNTDOWN)
			{
				// ウィンドウを消すタイミングを調整
				MultiSkillWindowClose();
			}
		}
		
		if(TouchMode == E_TOUCH_MODE.E_TOUCH_MODE_SKILL)
		{
			// Single-player skill confirmation. Yes sets IsTouchSkill and No clears it. Both
			// choices return the touch mode to PLAY and notify the tutorial if one is running.
			SkillWindow.BUTTONSTATE		state			= SkillWindow.BUTTONSTATE.BUTTON_NONE;
			state		= m_SkillWindow.retButtonState();
			if(state == SkillWindow.BUTTONSTATE.BUTTON_YES) {
				LHDebug.LogWarning("スキルウィンドウ　はい");
				IsTouchSkill			= true;
				IsTouchSkill_Prepare	= false;
				TouchMode				= E_TOUCH_MODE.E_TOUCH_MODE_PLAY;
				if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
				{
					SingletonMonoBehaviour<InGameTutorialManager>.Instance.OnActiveSkillWindowClickOK();
				}
				// Only when the check window exists and isCheckActiveSkill is on does this advance
				// the checked active skill ID.
				if(SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance != null && SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckActiveSkill)
				{
					SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance.WaitForIncrement_ActiveSkillID();
				}
				Reset_SkillCardHighlight();
			}
			else if(state == SkillWindow.BUTTONSTATE.BUTTON_NO) {
				LHDebug.LogWarning("スキルウィンドウ　いいえ");
				IsTouchSkill			= false;
				IsTouchSkill_Prepare	= false;
				TouchMode				= E_TOUCH_MODE.E_TOUCH_MODE_PLAY;
				if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
				{
					SingletonMonoBehaviour<InGameTutorialManager>.Instance.OnActiveSkillWindowClickNo();
				}
			}
		}
		
		if(	TouchMode != E_TOUCH_MODE.E_TOUCH_MODE_MENU
		   && TouchMode != E_TOUCH_MODE.E_TOUCH_MODE_SKILL)
		{
			// The timer and end checks run only while drawing is active or the multiplayer start
			// countdown is running, and never while the menu or skill window is open.
			if(isDrawActive || m_MultiStartCountDown)
			{
				if(!debugSetting.isInfiniteTime)	{
				}
				
				// CeilToInt means the warning starts once fewer than 6 whole seconds remain. For
				// example, 6.2 rounds up to 7 and does not trigger, while 5.9 rounds up to 6 and
				// does. m_TimerGaugeFlag makes the red board and the timer object switch on only
				// once.
				if(Mathf.CeilToInt(InGameTimerUI.Instance.GetTime()) < 7 && !m_TimerGaugeFlag ) {
					SingletonMonoBehaviour<InGameManager>.Instance.m_PlayerBoard_Bg.SetRed ();
					SingletonMonoBehaviour<InGameManager>.Instance.m_TimerObject.gameObject.SetActive (true);
					m_TimerGaugeFlag	= true;
                }

                // 時間がたつとおわる
                if (SingletonMonoBehaviour<InGameTimerUI>.Instance.isBackCountEnd || isComplete || (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial && SingletonMonoBehaviour<InGameTutorialManager>.Instance.isEndPlay))
                {
					// The end condition is any one of: the back count has ended, isComplete is
					// set, or the tutorial reports the end of play.
					StopFieldCardSignAll();
					if (this.IsComplete())
					{
						// The finish object and EndFieldCardGet happen only when the field is
						// actually complete. A time-up ending skips them.
						EndFieldCardGet();
						
						SingletonMonoBehaviour<InGameManager>.Instance.AppearFinishObject();
					}
					// The phase becomes NON and the resume point is saved, so this branch does not
					// run again on later frames.
					isComplete	= false;
					SingletonMonoBehaviour<InGameManager>.Instance.SetSequencePhase(InGameManager.E_PHASE.NON);
					ResumeDataManager.Save(ResumeDataManager.SavePoint.END_SOLITAIRE);

					// The wait before attacking applies only when there are enemies, so the finish
					// object has time to show.
					if(Enemies.Length > 0) {
						//敵にダメージを与える待機中
						yield return new WaitForSeconds(this.TIME_WAIT_FIELDCARDAREA_FADEOUT_AFTER_APPER_FINISHOBJECT);
					}

					foreach(GameObject enemy in Enemies) {
						EnemySprite 	sprite		= enemy.GetComponent<EnemySprite>();
						EnemyData		data 		= sprite.Data;
						
						// Only the first living enemy passes this test, because IsTouchEnemy is
						// set true inside. If no target was chosen, BattleLogic picks the next one
						// starting from that enemy, and multiplayer sends its index to the other
						// players.
						if(data.isAlive && !IsTouchEnemy) {
							if(SelectEnemy == null)
							{
								// EnemyDataを使用しているのは前の設定した敵情報を拾われないようにするため
								SelectEnemy		= SingletonMonoBehaviour<BattleLogic>.Instance.GetNextEnemy(data, SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray());

								if(IsMulti())
								{
									SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendSelectTargetEnemy(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, data.index);
								}
							}
							IsTouchEnemy	= true;
							
							// The attack start sound is skipped while the timer's own sound effect
							// is playing.
							if( !SingletonMonoBehaviour<InGameTimerUI>.Instance.M_IsPlaySe ) {
								SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, m_AttackStartSound);
							}
						}
					}
				}
   			}
		}
		
	}

	
	/* カードがつながっているかの判定 */
	public static bool IsNext(int x, int y)
	{
		// Ranks wrap between 1 and 13. IsNext(1,13) and IsNext(13,1) are true; otherwise the ranks
		// must differ by exactly 1, so IsNext(5,6) is true and IsNext(5,7) is false.
		if(x == 1) {
			return (y == 13 || y == 2);
		}
		else if(x == 13) {
			return (y == 1 || y == 12);
		}
		return (Mathf.Abs(x - y) == 1 );
	}
	
	//- カードの種類値を返す
	//1~13 ※カードの種類値　1:A 11:j 12:Q 13:K
	private		int				CardNumber(int cardIndex)
	{
		// Maps a 0-based card index to a rank, e.g. 0 gives 1 (A), 12 gives 13 (K) and 25 gives 25
		// % 13 + 1 = 13.
		return cardIndex % 13 + 1;
	}

	public		bool			IsExistNextNumber(int key_number)
	{
		return (FindFieldCardNextNumber(key_number) != -1);
	}

	private		int				FindFieldCardNextNumber(int key_number)
	{
		// Scans the lines in order and returns the first line whose active card connects to
		// key_number. Lines with no active card are skipped, and -1 is returned when nothing
		// matches.
		for(int i=0; i<FieldCardInfos.Length; i++)
		{
			CardInfo			info		= GetActiveCard(i);
			if(info == null) {
				continue;
            }
			if(IsNext( key_number, info.Number) ) {
				return i;
			}
		}
		return -1;
	}

	[ContextMenu("オートプレイ")]
	public void					StartAutoPlay()
	{
		// Started by name, so the coroutine is looked up at runtime and can be stopped with the
		// same string.
		StartCoroutine("AutoPlay");
	}

	public void					ToggleHighSpeed()
	{
		CToggleHighSpeed.ToggleHighSpeed();
	}

	public void					ToggleLowSpeed()
	{
		CToggleLowSpeed.ToggleLowSpeed();
	}

	/// <summary>
	/// Does nothing during the tutorial. Otherwise it collects the current card of every other line
	/// plus lastGetCardNumber, finds stock cards one rank above or below any of them, and swaps a
	/// random hit's number with this line's boost card.
	/// </summary>
	public void					CheatOnBoostCard(int line_index)
	{
		if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
			return;

		//- 次のカードの番号を持っているか
		//あるようなら、そのカードと、ブーストのカードを入れ替える
		//0:ブーストのカード
		//1:引いたら勝てるカード

		CardInfo		boost_card		= FieldCardInfos[line_index].card_boost;
		List< int >		number_list		= new List<int>();
		for(int i=0; i<FieldCardInfos.Length; i++) {
			if(i == line_index) {
				continue;
			}
			CardInfo		field_card		= SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[i].card_now;
			if(field_card != null) {
				number_list.Add(field_card.Number);
			}
		}
		// lastGetCardNumber is always added, so number_list is never empty here.
		number_list.Add(lastGetCardNumber);
		
		List< CardInfo >	hit_list		= new List<CardInfo>();
		if(number_list.Count > 0) {
			foreach(int val in number_list) {
				// Next rank up, wrapping 13 to 1. num_next_2 is the next rank down, wrapping 1 to
				// 13. For example, val 13 gives 1 and 12; val 1 gives 2 and 13; val 5 gives 6 and
				// 4.
				int			num_next_1		= val % 13 + 1;
				int			num_next_2		= (val + 11) % 13 + 1;
				
				//- ストックを探しに行く
				CardInfo		stock_card1	= FindStockCard(num_next_1);
				if(stock_card1 != null) {
					// Only the first stock card per rank is found. The same card can be added more
					// than once, which raises its chance of being picked.
					hit_list.Add(stock_card1);
				}

				CardInfo		stock_card2	= FindStockCard(num_next_2);
				if(stock_card2 != null) {
					hit_list.Add(stock_card2);
				}
			}
		}
		

		//- ヒットしたカードがRETURNの場合は、ランダムかつ入れ替えを行う
		//だいぶ同じ処理をやってると思う
		if(hit_list.Count > 0) {
			CardInfo		stock_card		= hit_list[UserRandom.Range(0, hit_list.Count)];
			
			//stock_cardのNumberを、ダイレクトに使ったらめんどくさい
			int				bak_number							= stock_card.Number;
			// Only the numbers are exchanged; both CardInfo objects keep their positions in the
			// stock and on the field.
			stock_card.SetNumber(boost_card.Number);
			boost_card.SetNumber(bak_number);
		}
		//- ヒットしない場合は何もしない
		else {
			
		}
	}
	
	/// <summary>
	/// Restores every card's look for a new round: full alpha, unit scale and visible sprite. Back
	/// cards are shown only for special cards. The damage bonus is cleared to -1 and every effect
	/// object is destroyed.
	/// </summary>
	public void					ResetCards()
	{
		isStockSwap		= false;

		foreach(CardInfo info in Cards) {
			if(info.CardObj != null) {
				if(info.CardObj.spriteRenderer != null) {
					info.CardObj.spriteRenderer.SetAlpha(1.0f);
				}
				info.CardObj.transform.localScale	= Vector3.one;
				info.CardObj.spriteRenderer.enabled	= true;
			}
			if(info.isSpecial) {
                info.AppearBackCard();
            }
            else {
                info.DisAppearBackCard();
            }

			//追加効果なし
			info.index_damageBonus	= -1;

			//演出中に表示していたエフェクトを全削除
			foreach(GameObject obj in info.list_effect) {
                Destroy(obj);
            }
		}
    }

	public IEnumerator			StartCardSetting()
	{
		//レジューム時、変数の復元を行う
		if(!ResumeDataManager.isResume){
			
		}else if(ResumeDataManager.isSetFieldCardAreaIn){
			// When resuming with the field area already in, the previously taken cards are hidden
			// before the current list is cleared.
			for (int i = 0; i < CurrentGetCard.Count; i++) 
			{
				CurrentGetCard[i].Object.SetActive(false);
			}
		}
		ClearCurrentGetFieldCard();

		//各値のセット
		if (ResumeDataManager.isResume) {
			// Each resume overwrite flag is cleared when its stored value is restored, so the
			// restore happens at most once.
			if(ResumeDataManager.isOverwriteGetFieldCardNum) 
			{ 
				ResumeDataManager.isOverwriteGetFieldCardNum = false; 
				ResumeDataManager.ResumeRestoreManager.RestoreGetFieldCardNum(); 
			} 
			if(ResumeDataManager.isOverwriteGetStockCardNum) 
			{ 
				ResumeDataManager.isOverwriteGetStockCardNum = false; 
				ResumeDataManager.ResumeRestoreManager.RestoreGetStockCardNum(); 
			}
		}

		if(ResumeDataManager.isResume && ResumeDataManager.isOverwriteNumberDropItem) {
			ResumeDataManager.ResumeRestoreManager.RestoreDropItemNumber();
			ResumeDataManager.isOverwriteNumberDropItem = false;
		}

		TouchMode				= E_TOUCH_MODE.E_TOUCH_MODE_NON;
		SelectCard				= null;
		CurrentCardIndex		= 0;
		// CardIndexes starts as the identity permutation 0 to CARD_MAX-1. Cards from CARD_SET up
		// have their number zeroed.
		for(int i=0; i<CARD_MAX; i++) {
			CardIndexes[i]		= i;
		}
		for(int i=CARD_SET; i<CARD_MAX; i++) {
			Cards[i].Number		= 0;
		}
		
		// Card objects are created only where missing, so they are reused across rounds.
		for(int i=0; i<CARD_MAX; i++) {
			if(Cards[i].Object == null) {
                Cards[i].Object	= (GameObject)Instantiate(CardPrefab) as GameObject;
				Cards[i].CardObj = Cards[i].Object.GetComponent<CardObject>();
				Cards[i].Object.transform.parent = this.gameObject.transform;
				Cards[i].backCard =  Cards[i].CardObj.backCard.gameObject;
				Cards[i].renderer_backCard = Cards[i].CardObj.backCard;
            }
        }

		//シャッフル
		for(int i=0; i<2; i++) {
            // Two passes swap each of the first CARD_SET positions with a random position from
            // UserRandom.Range(0, 51).
            for (int j = 0; j < CARD_SET; j++) {
                int k			= UserRandom.Range(0, 51);
                int tmp			= CardIndexes[j];
                CardIndexes[j]	= CardIndexes[k];
                CardIndexes[k]	= tmp;
            }
        }
		
		//レジューム時、開始場では次回の為にIndexを元に戻す
		if(ResumeDataManager.isResume && ResumeDataManager.isOverwirteCardIndex) {
			// On resume, the saved indexes replace the shuffle result, so the restored round deals
			// the same cards.
			ResumeDataManager.ResumeRestoreManager.RestoreCardIndexes();
		}
		
		//カードを配る

		SingletonMonoBehaviour< PlayerStatusAilement >.Instance.ExecAction_BeforeCreateField();
		// Dealing the field is wrapped by the status ailment hooks, with a frame yielded after it
		// and after the second hook.
		CurrentCardIndex		= CreateFieldCard();
		yield return null;

		SingletonMonoBehaviour< PlayerStatusAilement >.Instance.ExecAction_AfterCreateField();
		yield return null;


		this.ResetCards();

		// The field-created event is a one-shot: it is invoked once and then cleared, so listeners
		// must re-register for each round.
		if (event_FieldCardCreate != null)
		{
			event_FieldCardCreate();
			event_FieldCardCreate = null;
		}

		CreateStock();
		SetStockCard_Texture(STOCK_TYPE.COUNT);

		SetStockObjectColor(Color.white);

		// Cleared so that WaitDraw waits for a fresh draw request from this round.
		IsRequestDraw	= false;
		
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, CardPut);

		// If the field is already complete right after dealing, the stock is hidden and all cards
		// are deactivated.
		if (this.IsComplete())
		{
			DisShowStockObject();
			DisActivateAllCard();
		}
		yield return null;
		
	}

	private void SetStockObjectColor(Color c){
		// Tints every SpriteRenderer under LayoutStock, including inactive-state visuals, with the
		// given color.
		SpriteRenderer[] objects = LayoutStock.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer item in objects) {
			item.color = c;
		}
	}

	public void DisShowStockObject()
	{
		SpriteRenderer[]	objects		= LayoutStock.GetComponentsInChildren<SpriteRenderer> ();
		foreach(SpriteRenderer obj in objects) {
			//- 残ったストックを強制的に非表示
			obj.renderer.enabled		= false;
            obj.SetAlpha(0.0f);
        }
	}

	public void ShowStockObject() {
		// The scale is reset first to undo FadeOutCenterUI, which shrinks m_CardPlace and
		// deactivates it.
		m_CardPlace.transform.localScale	= Vector3.one;
		m_CardPlace.SetActive (true);
		SingletonMonoBehaviour<InGameLayoutStock>.Instance.SetVisible (true);
		SpriteRenderer[]	objects		= LayoutStock.GetComponentsInChildren<SpriteRenderer> ();
		foreach(SpriteRenderer obj in objects) {
			//- 残ったストックを表示
			obj.renderer.enabled		= true;
			obj.SetAlpha(1.0f);
		}
	}

	/// <summary>
	/// 中央のUI(山札・手札)をカーブで縮めて消す (ShowStockObject で戻る)
	/// </summary>
	public IEnumerator FadeOutCenterUI()
	{
		Vector3 scale	= m_CardPlace.transform.localScale;
		// The duration is the time of the curve's last key. For a null or empty curve it is 0, the
		// loop is skipped, and the place is deactivated at once.
		float time		= curve_CenterUIScaleDown != null && curve_CenterUIScaleDown.length > 0 ? curve_CenterUIScaleDown[curve_CenterUIScaleDown.length - 1].time : 0f;
		for (float t = 0f; t < time; t += Time.deltaTime) {
			// The starting scale is multiplied by the curve value at t. For example, a curve going
			// from 1 at 0s to 0 at 0.3s shrinks the UI to nothing in 0.3s.
			m_CardPlace.transform.localScale = scale * curve_CenterUIScaleDown.Evaluate(t);
			yield return null;
		}
		m_CardPlace.SetActive (false);
	}

	protected void SetCardTexture(CardInfo card)
	{
		//ダミー？なんじゃろ、使ってなさげ
		if(card.isDummy) {
		}
		//ジョーカー
		if(card.IsJoker) {
			// A joker takes precedence over a character card. Any other card gets its normal face
			// from Number.
			card.CardObj.SetCardInfo_Joker();
		}
		else if(card.isCharacter) {
			card.CardObj.SetCardInfo_Character(card);
		}else{
			card.SetCardInfo(card.Number);	
		}
		
	}
	
	protected IEnumerator		WaitDraw()
	{
		// If the cards cannot be selected, the coroutine first waits for the refresh effect, which
		// clears IsNotSelectable.
		if(IsNotSelectable)		// クリック所得不可
		{
			yield return StartCoroutine(this.WaitForRefresh());
		}

		// グローの更新が終了するまで待機
		while(UpdateFieldCard())
		{
			yield return null;
		}
		
		// DRAW mode lets input raise IsRequestDraw. The mode is reset to NON and the request
		// cleared once it arrives, so each call consumes exactly one request.
		TouchMode				= E_TOUCH_MODE.E_TOUCH_MODE_DRAW;

		while(!IsRequestDraw) {
			yield return null;
		}
		
		TouchMode				= E_TOUCH_MODE.E_TOUCH_MODE_NON;
		IsRequestDraw			= false;
	}

	private IEnumerator WaitForRefresh()
	{
		bool		is_end			= false;
		// The effect controller calls the callback when it finishes; the local flag set there ends
		// the wait loop.
		SingletonMonoBehaviour< EffectController >.Instance.RefreshCard(
				() => {is_end = true;}
			  );
		while(!is_end)
		{
			yield return null;
		}
		IsNotSelectable			= false;
	}
	
	public bool ProbabirityTest(float p, System.Action e)
	{
		// A p outside 0 to 1 is logged and clamped, e.g. 1.5 becomes 1. The action runs and true
		// is returned when the random value is below p, so p = 0.3 succeeds for rolls under 0.3.
		if(p < 0.0f || p > 1.0f) {
			LHDebug.LogError("invalid value p");
			p	= Mathf.Clamp(p, 0.0f, 1.0f);
		}
		
		if(UserRandom.Range(0f, 1f) < p) {
			e();
			return true;
		}
		return false;
	}
	
	public void CheatOnDraw()
	{
		bool foundHit 	= false;

		// Starts at stock position 1 and moves the first card that connects to any field line into
		// position 0 with SwapStock. Nothing changes if no card connects.
		for(int i=1; i<index_stock.Count; i++)
		{
			if(IsExistNextNumber(StockCards[index_stock[i]].Number) ) {
				SwapStock(0, i);
				foundHit	= true;
				break;
			}
		}
		
		if(!foundHit)
		{
		}
	}

	//番号で検索、1つもなかったらnull
	public CardInfo FindStockCard(int cardNumber)
	{
		// Searches in current stock order and returns the first card with the rank, or null if
		// none has it.
		for(int i=0; i<index_stock.Count; i++)
		{
			if(StockCards[index_stock[i]].Number == cardNumber)
			{
				return StockCards[index_stock[i]];
			}
		}
		return null;
	}

	
	public int					cnt_repeatDraw
	{
		get
		{
			return _cnt_repeatDraw;
		}
		set
		{
			// The setter also refreshes label_repeatDraw, so the shown count stays in step with
			// the value.
			_cnt_repeatDraw		= value;
			label_repeatDraw.text	= _cnt_repeatDraw.ToString();
		}
	}
	
	//よその人は　CreateStock_Multi_Dummy使える感じに見える
	private void CreateStock()
	{
		// Each index in cardIndex_CreateStock becomes a hidden stock card. Its rank is taken from
		// the shuffled CardIndexes, e.g. a value of 40 gives 40 % 13 + 1 = 2. CurrentCardIndex
		// advances once per card.
		for(int i=0; i<cardIndex_CreateStock.Count; i++)
		{
			int cardIndex = cardIndex_CreateStock[i];
			
			if(Cards[cardIndex].Object == null) {
				Cards[cardIndex].Object	= (GameObject)Instantiate(CardPrefab) as GameObject;
				Cards[cardIndex].CardObj = Cards[cardIndex].Object.GetComponent<CardObject>();
				Cards[cardIndex].Object.transform.parent = this.gameObject.transform;
			}
			
			Cards[cardIndex].Object.renderer.sortingOrder	= SORT_PRIORTY_OFFSET;
			Cards[cardIndex].Type										= E_CARD_TYPE.E_CARD_TYPE_STOCK;
			Cards[cardIndex].Index										= cardIndex;
			Cards[cardIndex].Number										= (CardIndexes[cardIndex] % 13 + 1);
			Cards[cardIndex].Object.SetActive(false);
			Cards[cardIndex].IsFieldCard								= false;
			// Cards are appended to StockCards; this method does not clear the list first.
			StockCards.Add(Cards[cardIndex]);
			Cards[cardIndex].ResetBackCard();
			
			CurrentCardIndex++;
		}
		
		ResetStockIndex();
		
		SingletonMonoBehaviour< PlayerStatusAilement >.Instance.ExecAction_StockCardReset();
	}

    public void ResetStockIndex()
    {
        // index_stock is rebuilt as 0 to StockCards.Count-1 and then shuffled by ShuffleStock(25),
        // so the draw order is a permutation of the stock list.
        index_stock.Clear();
        for (int j = 0; j < StockCards.Count; j++)
        {
            index_stock.Add(j);
        }
        ShuffleStock(25);
    }

}
