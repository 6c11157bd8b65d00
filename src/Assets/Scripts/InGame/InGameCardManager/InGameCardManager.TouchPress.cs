/*
 * Runs the card manager's play-phase mechanics: field card area slide and scale animations, the
 * end-of-play sequence, touch press routing, stock drawing, card flip coroutines, visibility
 * toggles, field card removal by number and next-card hint animations. WaitForPlay chains
 * StartPlay, UpdatePlay and EndPlay, and UpdatePlay is skipped when a resume starts directly at
 * the attack phase. Touch presses are filtered first by isActiveTouch and TouchMode, then by
 * tutorial locks and the game phase, and only then reach skill icons, field cards, the stock and
 * enemies. Several coroutines coordinate through the shared TouchMode, isActiveSkill and
 * isEndFieldCardGet fields and the static ResumeDataManager flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CybeVex;


/* -----------------------------------------
 * ゲーム中のカード管理クラス
 * ----------------------------------------- */
public partial class InGameCardManager : SingletonMonoBehaviour<InGameCardManager> {

	/* ---------------------------------------------------
	 * フィールドカードのフェードイン/アウト関数
	 * --------------------------------------------------- */

	protected IEnumerator FieldCardAreaMove( bool isLeft, bool isMoveOut, bool is_force, System.Action endEvent = null)
	{
		// FieldCardAreaLR[0] is the left area and [1] the right. Moving out goes from the In point
		// to the Out point while the scale shrinks from one to zero. Moving in does the reverse.
		FieldCardArea area;
		if ( isLeft)
		{
			area = FieldCardAreaLR[0];
			// MoveTime is reset so the animation always restarts from the beginning, even if a
			// previous move on this area was interrupted.
			area.MoveTime		= 0;
			area.MoveTimeScale	= TIME_SCALE_FADEIN;

			if ( isMoveOut) {
				area.MovePoint_From	= areaMovePoint_L_In;
				area.MovePoint_To	= areaMovePoint_L_Out;
				area.Scale_From		= Vector3.one;
				area.Scale_To		= Vector3.zero;
			} else {
				area.MovePoint_From	= areaMovePoint_L_Out;
				area.MovePoint_To	= areaMovePoint_L_In;
				area.Scale_From		= Vector3.zero;
				area.Scale_To		= Vector3.one;
			}
			area.IsMove = true;
		}
		else
		{
			area = FieldCardAreaLR[1];
			area.MoveTime		= 0;
			area.MoveTimeScale	= TIME_SCALE_FADEIN;
			if ( isMoveOut) {
				area.MovePoint_From	= areaMovePoint_R_In;
				area.MovePoint_To	= areaMovePoint_R_Out;
				area.Scale_From		= Vector3.one;
				area.Scale_To		= Vector3.zero;
			} else {
				area.MovePoint_From	= areaMovePoint_R_Out;
				area.MovePoint_To	= areaMovePoint_R_In;
				area.Scale_From		= Vector3.zero;
				area.Scale_To		= Vector3.one;
			}
			area.IsMove = true;
		}

		// 移動中じゃなくする
		if ( is_force) area.IsMove = false;
		else area.IsMove = true;

		// is_force only changes the IsMove flag; the animation below still plays. Progress
		// advances by deltaTime * MoveTimeScale, and that scale is always TIME_SCALE_FADEIN. For
		// example, with areaMoveTime 1 and TIME_SCALE_FADEIN 2, moveTime is 0.5 and MoveTime grows
		// 2 per second, so a fade-in lasts 0.25 s.
		float moveTime = isMoveOut ? areaMoveTime / TIME_SCALE_FADEOUT : areaMoveTime / TIME_SCALE_FADEIN;

		// t stays in [0,1) and is shaped by curve_AreaMove. Only the Y scale is animated; X and Z
		// keep their values.
		while (area.MoveTime < moveTime) 
		{
			// 移動開始
			float t = ( area.MoveTime / moveTime);
			area.Object.transform.localPosition = Vector3.Lerp( area.MovePoint_From, area.MovePoint_To, curve_AreaMove.Evaluate(t));
			// エリアの大きさ
			area.Object.transform.SetLocalScaleY( Mathf.Lerp( area.Scale_From.y, area.Scale_To.y, curve_AreaMove.Evaluate(t)));

			// 時間を進める
			area.MoveTime += Time.deltaTime * area.MoveTimeScale;

			yield return null;
		}

		// Snapping to curve value 1 puts the area exactly on its target, even when the last frame
		// stopped short or the loop never ran.
		area.Object.transform.localPosition = Vector3.Lerp( area.MovePoint_From, area.MovePoint_To, curve_AreaMove.Evaluate(1.0f));
		// エリアの大きさ
		area.Object.transform.SetLocalScaleY( Mathf.Lerp( area.Scale_From.y, area.Scale_To.y, curve_AreaMove.Evaluate(1.0f)));

		// Clearing IsMove marks the move as finished for any code that polls the area.
		area.MoveTime += moveTime;
		area.IsMove = false;

		// The callback fires only after the final snap, so it sees the area in its end position.
		if( endEvent != null) endEvent();
	}

	/// <summary>
	/// Every field character card is set to alpha 0 first. It stays hidden until the end callback
	/// restores alpha 1, or stays hidden if the resume early return is taken.
	/// </summary>
	protected void FieldCardFadeIn( bool is_force = false)
	{
		for ( int i = 0; i < FieldCardInfos.Length; ++i) {
			FieldCardInfos[i].card_character.CardObj.spriteRenderer.SetAlpha(0);
		}

		if ( ResumeDataManager.isResume_Before_SolitairePlay)	 {
			ResumeDataManager.isOverwirteCardIndex = false;
		}

		SingletonMonoBehaviour<InGameManager>.Instance.SetLuckyMonster( null);

		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, EffectController.Instance.soundList.fieldCardDeal);

		// The first fade-in of a resumed game only records that it happened and returns, so no
		// area animation or callback runs. Later calls go through normally.
		if ( ResumeDataManager.isResume && !ResumeDataManager.isActive_FieldCardFadeIn) {
			ResumeDataManager.isActive_FieldCardFadeIn = true;
			return;
		}


		// スキルアイコンのソーティングオーダーを場札に合わせる
		for ( int i = 0; i < SkillIcon.Length; ++i) {
			// Skill icons are indexed with the field line index, so this assumes SkillIcon is no
			// longer than FieldCardInfos.
			SkillIcon[i].GetComponent<SpriteRenderer>().sortingOrder = FieldCardInfos[i].card_character.Object.GetComponent<SpriteRenderer>().sortingOrder;
		}

		System.Action endEvent_Skill;
		// In the active-skill case, isActiveSkill is checked again inside the callback, when the
		// animation ends. The icons are shown only if it is still set at that moment. In the other
		// case, the icons are always shown.
		if ( isActiveSkill) {
			endEvent_Skill = () => {
				if ( isActiveSkill) {
					foreach( var skillIcon in SkillIcon) skillIcon.SetVisible(true);
				}
				for ( int i = 0; i < FieldCardInfos.Length; ++i) {
					FieldCardInfos[i].card_character.CardObj.spriteRenderer.SetAlpha(1);
				}
				SingletonMonoBehaviour<InGameCardManager>.Instance.isActiveSkill = false;
			};
		} else {
			endEvent_Skill = () => {
				for ( int i = 0; i < FieldCardInfos.Length; ++i) {
					FieldCardInfos[i].card_character.CardObj.spriteRenderer.SetAlpha(1);
				}
				foreach( var skillIcon in SkillIcon) skillIcon.SetVisible(true);
				SingletonMonoBehaviour<InGameCardManager>.Instance.isActiveSkill = false;
			};
		}

		// Both sides animate concurrently with the same duration, and only the right side carries
		// the callback. FadeState is set at once, not when the animation ends.
		StartCoroutine( FieldCardAreaMove( true, false, is_force));
		StartCoroutine( FieldCardAreaMove( false, false, is_force, endEvent_Skill));
		FadeState = InGameCardManager.E_FADE.E_FADE_IN;
	}

	/* ---------------------------------------------------
	 * 関数
	 * --------------------------------------------------- */

	protected void LineMoveDown( FieldCardLineInfo line)
	{
		// Counts the empty slots in the line and offsets MovePoint by that many CardOffset steps,
		// then shifts it 20 left. For example, 3 nulls with CardOffset (0,-30,0) give (-20,-90,0).
		int nullCount = 0;
		for ( int i = 0; i < line.cards.Count; ++i) {
			if( line.cards[i] == null) nullCount++;
		}
		line.MovePoint = CardOffset * (float)nullCount;
		line.MovePoint.x -= 20.0f;
	}

	// 手持ちのストックの中に次のカードがあるかを調べる
	protected bool IsSelectableFieldCard()
	{
		// Ranks wrap around, so a 13 accepts 12 or 1 and a 1 accepts 13 or 2. The method returns
		// true on the first adjacent active field card and false for an empty stock.
		foreach( var card in StockCards) {
			int plusNum = (card.Number == 13) ? 1 : card.Number + 1;
			int minusNum = (card.Number == 1) ? 13 : card.Number - 1;
			
			for ( int i = 0; i < FieldCardInfos.Length; ++i) {
				 CardInfo num = GetActiveCard(i);
				if ( num == null) continue;

				if ( num.Number == minusNum) {
					return true;
				} else if ( num.Number == plusNum) {
					return true;
				}
			}
		}
		return false;
	}

	/*
	 * その他
	 */

	public bool IsComplete()
	{
		// Returns true when no line has an active card, including when FieldCardInfos is empty.
		for ( int i = 0; i < FieldCardInfos.Length; ++i) {
			if ( GetActiveCard(i) != null) return false;
		}
		return true;
	}

	public IEnumerator EndPlay()
	{
		// In multiplayer, before the shared end sequence, this block computes the chain result,
		// sends this player's card parameters, waits for the RPC, pulls back correction values and
		// hides the opponents' targets.
		if ( IsMulti()) {
			// 場札の連鎖結果を表示とか
			SingletonMonoBehaviour<InGameManager>.Instance.CalcCriticalChain( SingletonMonoBehaviour<InGameManager>.Instance.index_luckyMonster);

			// マルチでアクティブを使ったかを判定する
			if( m_MultiActiveSkill) {
				for( int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length; ++i) {
					SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().ResetSkillCount();
				}
			}

			// カードのパラメータを送信
			NetWorkCardData[] nDatas = new NetWorkCardData[InGameManager.Instance.CardMan.SkillIcon.Length];
			// Both arrays are index-aligned with SkillIcon, so entry i of each describes the same
			// skill card.
			CardData[] cDatas = new CardData[InGameManager.Instance.CardMan.SkillIcon.Length];
			for( int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length; ++i) {
				SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().SetNetWorkCardData();
				nDatas[i] = SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().NetWorkCardData;
				cDatas[i] = SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData();
			}

			// 最後に出したカードのキャラクターデータを送る
			int momongaId = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.M_DeckList[ SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck].m_selectMomongaID;
			CommonDataManager.cls_Data_Momonga Data_Momonga = SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData( momongaId);

			// After sending, the coroutine polls CheckRpcRead once per frame with no timeout, so
			// it will not continue until the read completes.
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_CardData( nDatas, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, cDatas, Data_Momonga, false);

			// 送られるのを待つ
			while( !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.CheckRpcRead()) {
				LHDebug.Log("######## CheckRpcRead() ");
				yield return null;
			}

			// 補正値を入れる
			CardData[] cDatas_ = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas( true);
			// Copies enemySkillCorrectionParam by index. This relies on cDatas_ being at least as
			// long as this player's m_CardDatas.
			for( int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas.Length; ++i) {
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_CardDatas[i].enemySkillCorrectionParam = cDatas_[i].enemySkillCorrectionParam;
			}

			// 対戦相手のターゲットを非表示にする
			for ( int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_MultiOtherPlayerTargets.Count; ++i) {
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_MultiOtherPlayerTargets[i].gameObject.SetActive( false);
			}

			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySetAction();
		}

		// スキルカウントをリセット
		for( int i = 0; i < SkillIcon.Length; ++i) {
			// Skill counts are zeroed in both single and multiplayer games, after any multiplayer
			// data has already been sent.
			SkillIcon[i].SetCount(0);
		}

		// 場札をフェードアウト
		FieldCardFadeOut( false);

		// ゲームのフェーズを遷移
		InGameManager.Instance.SetSequencePhase( InGameManager.E_PHASE.NON);

		// カードを場に出す
		while ( UpdateFieldCard()) {
			// 出し終わるまで待たない設定なら抜ける
			if ( ResumeDataManager.isResume && ResumeDataManager.isStartAtAttackPhase) {
				// A resume that jumps to the attack phase skips waiting for the field cards to
				// finish dealing. The same check ends each wait loop below.
				break;
			}
			yield return null;
		}


		// The timer wait is skipped entirely while a skill is active. It also stops early at the
		// end of a tutorial play.
		if ( !isActiveSkill) {
			// タイマー終了まで待つ
			while(!InGameTimerUI.Instance.isBackCountEnd)
			{
				// チュートリアルのプレイ終了時は待たない
				if ( InGameTutorialManager.Instance.isEndPlay) break;

				// 出し終わるまで待たない設定なら抜ける
				if ( ResumeDataManager.isResume && ResumeDataManager.isStartAtAttackPhase) {
					break;
				}

				yield return null;
			}
		}
			
		// Waits until EndFieldCardGet sets isEndFieldCardGet.
		if ( !isActiveSkill) {
			// 場札を取り終わるまで待つ
			while( !isEndFieldCardGet) {
				// 出し終わるまで待たない設定なら抜ける
				if ( ResumeDataManager.isResume && ResumeDataManager.isStartAtAttackPhase) {
					break;
				}

				yield return null;
			}
		}

		if ( InGameTutorialManager.Instance.isTutorial)
		{
			InGameTutorialManager.Instance.OnPlayEnd();
		}

		// カードを非表示にする
		if ( !isActiveSkill) {
			// Only the sprite renderers are turned off; the card objects stay active.
			foreach( var card in SingletonMonoBehaviour<InGameCardManager>.Instance.Cards)
			{
				card.CardObj.spriteRenderer.enabled = false;
			}
		}

		// 一気に進んだ時、攻撃フェーズにカードを移動させる
		if ( ResumeDataManager.isResume && ResumeDataManager.isOverwriteUnitAttackState) {
			// The flag is cleared right after restoring, so the restore runs once per resume.
			ResumeDataManager.ResumeRestoreManager.RestoreUnitDatas_AttackState();
			ResumeDataManager.isOverwriteUnitAttackState = false;
		}

		// The fast-forward button appears only in single play and starts in fast mode if the saved
		// system setting asks for it.
		if( !IsMulti()) {
			// 倍速ボタンを表示
			m_FastForwardButton.SetButtonActive( true);
			// 倍速モードを設定
			if( CommonDataManager.Instance.m_SystemData.IsFastForwardMode) {
				m_FastForwardButton.SetFastForward( true);
			}
		}

		// タイマーをリセット
		InGameTimerUI.Instance.Reset();

		// 出し終わるまで待たない設定なら抜ける
		if ( ResumeDataManager.isResume && ResumeDataManager.isStartAtAttackPhase) {
			// For the attack-phase resume, the coroutine hides the lucky monster and board and
			// waits for enemy data. It then runs PhaseAttack to completion and starts
			// AttackNextPhase without waiting for it, and only then clears the resume flag.
			SingletonMonoBehaviour<InGameManager>.Instance.LuckyMonster.SetActive(false);
			SingletonMonoBehaviour<InGameManager>.Instance.m_PlayerBoard_Bg.gameObject.SetActive(false);

			// ユニットからステータス取得
			CardData[] units = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas( false);

			// 敵の情報取得を待つ
			while( StageManager.Instance.CurEnemyDatas == null) {
				yield return null;
			}

			// 攻撃フェーズへ遷移する
			yield return StartCoroutine( InGameManager.Instance.PhaseAttack());
			StartCoroutine( InGameManager.Instance.AttackNextPhase());

			ResumeDataManager.isStartAtAttackPhase = false;
		}

	}



	/* ---------------------------------------------------
	 * シーケンス
	 * --------------------------------------------------- */

	public IEnumerator WaitForPlay()
	{
		// ゲーム開始演出を待つ
		yield return StartCoroutine( StartPlay());
		// UpdatePlay is skipped only for a resume that starts at the attack phase. EndPlay always
		// runs.
		if ( ResumeDataManager.isResume) {
			if( ResumeDataManager.isStartAtAttackPhase) {
			} else {
				yield return StartCoroutine( UpdatePlay());
			}
		} else {
			yield return StartCoroutine( UpdatePlay());
		}

		// プレイ終了演出
		yield return StartCoroutine( EndPlay());
	}



	/* ---------------------------------------------------
	 * タッチ処理
	 * --------------------------------------------------- */

	public void OnTouchPressEvent( int id, Vector2 pos)
	{
		// The menu and fast-forward buttons are checked before the mode switch, so they respond
		// even in modes that return below. However, each button has its own multiplayer and mode
		// guards.
		if ( isActiveTouch == false) return;

		// メニューボタンを押したかを確認
		CheckPressMenuButton( id, pos);
		CheckPressFastForwardButton( id, pos);

		switch ( TouchMode)
		{
			// 着手処理
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_DRAW:
			break;
	
			// メニュー表示
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MENU:
			return;

			// 何もしてない
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_NON:
			return;

			// ゲーム中
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_PLAY:
			break;

			// カード選択状態
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_SELECT:
			break;

			// 全体攻撃などのスキル発動中
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_SKILL:
			return;	// 操作不可にする

			// マルチ開始
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_START:
			// The multiplayer start mode handles enemy touches and skill icons and then returns,
			// so the phase-based stock and field card handling never runs in this mode.
			TouchEnemy( id, pos, EnemyTouchType.Press);
			OnTouchPressEvent_Play_Multi( id, pos);
			return;

			// マルチカウントダウン中
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_COUNTDOWN:
			return;

			// マルチ死亡中
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_DEAD:
			return;

			// マルチゲームオーバー選択中
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_COTINUE:
			return;

		default:
			// An unknown mode is logged and then treated like a playable mode instead of
			// returning.
			LHDebug.LogError("無効なTouchModeが指定されました");
			break;
		}

		// タップ禁止中は止める
		if ( InGameTutorialManager.Instance.isLockTouch) return;

		// フェイズを読んでそれぞれの処理をさせる
		switch ( InGameManager.Instance.NowPhase)
		{
		// Both the NON and PLAY phases accept stock and field card touches.
		case InGameManager.E_PHASE.NON:
		case InGameManager.E_PHASE.PLAY:
			// 山札をタッチしたか
			bool isTouchStock = IsTouchStock(LayoutStock, pos);

			// アイコンを操作したかを調べる
			OnTouchPressEvent_Play( id, pos);

			// 山札をタップ
			if( isTouchStock && !SingletonMonoBehaviour<InGameLayoutStock>.Instance.isStockFreeze) {
				// チュートリアルの制御
				// 着手を許可していないか
				bool isLockStock;
				// The local isLockStock being true is the case that starts a draw. A tutorial
				// stock lock forces it to false; otherwise a draw needs both isDrawActive and the
				// layout's isActiveDraw.
				if ( InGameTutorialManager.Instance.isTutorial && InGameTutorialManager.Instance.isLockStock) {
					isLockStock = false;
				} else if ( isDrawActive && SingletonMonoBehaviour<InGameLayoutStock>.Instance.isActiveDraw) {
					isLockStock = true;
				} else {
					isLockStock = false;
				}

				if ( isLockStock) {
					// The draw coroutine and the draw animation start together. A refused tap only
					// plays the can't-draw animation.
					StartCoroutine( OnTouchPressEvent_Stock( id, pos));
					SingletonMonoBehaviour<InGameLayoutStock>.Instance.Play_Draw();
				} else {
					SingletonMonoBehaviour<InGameLayoutStock>.Instance.Play_CanNotDraw();
				}
			}
		
			break;

		default:
			break;
		}

		switch ( TouchMode)
		{
		// 着手処理
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_DRAW:
		// カード選択状態
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_SELECT:
		// ゲーム中
		case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_PLAY:
			// Enemy touches are handled after the phase logic, and only in the draw, select and
			// play modes.
			TouchEnemy( id, pos, EnemyTouchType.Press);
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// isEndFieldCardGet becomes false only after waitTime has passed, so a touch arriving in
	/// between still sees the old value.
	/// </summary>
	public void StartFieldCardGet( float waitTime)
	{
		StartCoroutine( Helper.WaitAction(waitTime, () =>
			{
				isEndFieldCardGet = false;
			}));
	}

	public void EndFieldCardGet()
	{
		isEndFieldCardGet = true;
	}



	/// <summary>
	/// skillIconId is filled through the ref argument only when an icon is hit. While
	/// isEndFieldCardGet is true, neither skill icons nor field cards react.
	/// </summary>
	private void OnTouchPressEvent_Play( int id, Vector2 pos)
	{
		// タッチしたスキルIDを取得
		int skillIconId = -1;

		// 場札のカードを取る演出中は処理しない
		if ( isEndFieldCardGet) {
			return;
		}

		// スキルセットをタッチ
		if ( TouchSkillIcon(id, pos, ref skillIconId)) {
			LHDebug.Log("スキルアイコンタッチ　skillIconId=" + skillIconId);
			m_StatusFrame.SetParam( SkillCardData[skillIconId], skillIconId);

			// チュートリアル以外はOpen/Close
			if ( InGameTutorialManager.Instance.isTutorial)
			{
				// In a tutorial, the window opens only if skill windows are enabled and this icon
				// is not locked. It is then either force-opened for a fixed time or faded in.
				if( !InGameTutorialManager.Instance.isDisabledSkillWindow && !InGameTutorialManager.Instance.IsLockSkillIcon( skillIconId)) {
					if ( InGameTutorialManager.Instance.isForceOpenSkillWindow) {
						m_StatusFrame.ForceOpen( InGameTutorialManager.TIME_FORCEOPEN_SKILLWINDOW);
					} else {
						m_StatusFrame.FadeIn();
					}
				}
			}
			else
			{
				m_StatusFrame.FadeIn();
			}
		}

		// 場札をタッチ
		TouchFieldCard( id, pos);
	}


	/// <summary>
	/// This is the multiplayer counterpart of OnTouchPressEvent_Play. It handles skill icons but
	/// never calls TouchFieldCard.
	/// </summary>
	private void OnTouchPressEvent_Play_Multi( int id, Vector2 pos)
	{
		// タッチしたスキルIDを取得
		int skillIconId = -1;

		// 場札のカードを取る演出中は処理しない
		if ( isEndFieldCardGet) {
			return;
		}

		// スキルセットをタッチ
		if ( TouchSkillIcon(id, pos, ref skillIconId)) {
			LHDebug.Log("スキルアイコンタッチ　skillIconId=" + skillIconId);
			m_StatusFrame.SetParam( SkillCardData[skillIconId], skillIconId);

			// チュートリアル以外はOpen/Close
			if ( InGameTutorialManager.Instance.isTutorial)
			{
				if( !InGameTutorialManager.Instance.isDisabledSkillWindow && !InGameTutorialManager.Instance.IsLockSkillIcon( skillIconId)) {
					if ( InGameTutorialManager.Instance.isForceOpenSkillWindow) {
						m_StatusFrame.ForceOpen( InGameTutorialManager.TIME_FORCEOPEN_SKILLWINDOW);
					} else {
						m_StatusFrame.FadeIn();
					}
				}
			}
			else
			{
				m_StatusFrame.FadeIn();
			}
		}
	}



	/* ---------------------------------------------------
	 * 山札
	 * --------------------------------------------------- */


	private IEnumerator ReDraw()
	{
		// 山札タッチ時の状態異常処理
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_Touch_Stock();

		// Touch is blocked while the stock reshuffles. The coroutine is started by name, so a
		// method called WaitForCardDraw must exist on this component.
		TouchMode = E_TOUCH_MODE.E_TOUCH_MODE_NON;		// 操作させない

		// 山札を積み替えて終わるまで待つ
		if ( SingletonMonoBehaviour<InGameLayoutStock>.Instance.isActiveDraw) {
			yield return StartCoroutine("WaitForCardDraw");

			// The late ailment and leader-skill actions run only after a real redraw has finished.
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_Draw_Stock_Late();
			SingletonMonoBehaviour<LeaderSkillManager>.Instance.ExecAction_Draw_Stock_Late();
		} else {
			yield return null;
		}

		// The mode is set to SELECT whatever it was before the draw.
		TouchMode = E_TOUCH_MODE.E_TOUCH_MODE_SELECT;	// 操作可能状態にする

		yield return null;
	}

	// 山札をめくる
	private IEnumerator OnTouchPressEvent_Stock( int id, Vector2 pos)
	{
		// 敵をタップしている
		if ( IsTouchEnemy) {
			// yield return null only waits one frame and then continues with the checks below; it
			// does not end the coroutine.
			yield return null;
		}

		// The stock hit is tested again with the original press position, one frame after the
		// touch if an enemy was being touched.
		if ( IsTouchStock(LayoutStock, pos))
		{
			// 山札を積み替えて終わるまで待つ
			StartCoroutine( ReDraw());

			// この下には着手を要求するので、フェーズがゲーム中でないとダメ
			if( InGameManager.Instance.GetSequencePhase() == InGameManager.E_PHASE.PLAY) {
				// ReDraw starts in any phase, but the draw request and its sound happen only in
				// the PLAY phase.
				IsRequestDraw = true;
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, EffectController.Instance.soundList.cardDraw);
			}
		}
	}

	/* ---------------------------------------------------
	 * ボタン
	 * --------------------------------------------------- */

	public void CheckPressMenuButton( int id, Vector2 pos) {
		// メニューボタンを押したかを確認
		// マルチの時はメニューボタンを押せない
		if( IsMulti()) {
			// The menu is never opened in multiplayer.
			return;
		}

		if ( MenuButton != null) {
			if ( IsTouchCard( MenuButton, pos, default(Rect)))
			{
				// The menu opens only during play, outside the menu, none and skill modes, and
				// before time is up.
				if ( TouchMode != E_TOUCH_MODE.E_TOUCH_MODE_MENU &&
					TouchMode != E_TOUCH_MODE.E_TOUCH_MODE_NON &&
					TouchMode != E_TOUCH_MODE.E_TOUCH_MODE_SKILL &&
					!InGameTimerUI.Instance.isTimeUp &&
					InGameManager.Instance.GetSequencePhase() == InGameManager.E_PHASE.PLAY)
				{
					SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, MenuTap);

					// OldTouchMode records the mode that was active before the menu took over.
					OldTouchMode = TouchMode;
					TouchMode = E_TOUCH_MODE.E_TOUCH_MODE_MENU;

					m_GameMenu.DispStart();

					// フィールドのタイマー停止
					InGameManager.Instance.m_TimerObject.Pause();
				}
			}
		}
	}

	public void CheckPressFastForwardButton( int id, Vector2 pos) {
		// 倍速ボタンを押したかを確認
		// マルチの時は倍速ボタンを押せない
		if( IsMulti()) {
			return;
		}

		if ( m_FastForwardButton != null) {
			if ( IsTouchCard( m_FastForwardButton.gameObject, pos, default(Rect))) {
				SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, MenuTap);

				// Passes the opposite of the saved fast-forward setting, so each tap toggles the
				// mode.
				if( CommonDataManager.Instance.m_SystemData.IsFastForwardMode) {
					m_FastForwardButton.SetButton( false);
				} else {
					m_FastForwardButton.SetButton( true);
				}
			}
		}
	}

	// 非表示にする
	private void DisShowCard( CardInfo card)
	{
		// Cards without an Object are skipped. Only the renderer is turned off, so the object
		// stays active.
		if ( card.Object == null) return;

		card.Object.renderer.enabled = false;
	}
	// 表示にする
	private void ShowCard( CardInfo card)
	{
		if ( card.Object == null) return;

		card.Object.renderer.enabled = true;
	}

	// カードをめくる
	public IEnumerator TurnUpCard( CardInfo card, float waitTime = 0.2f, float time = 0.5f)
	{
		// The reversed flag flips as soon as the wait ends, before the rotation starts. The card
		// then turns 180 degrees on Y from its current angle, and X and Z are forced to 0. For
		// example, with time 0.5, after 0.25 s the angle is deg_first + 90.
		yield return new WaitForSeconds( waitTime);

		card.reversed = !card.reversed;

		float deg_first = card.Object.transform.eulerAngles.y;

		float t = 0;
		while( t < time) {
			t += Time.deltaTime;
			card.Object.transform.eulerAngles = new Vector3(0, deg_first + Mathf.Lerp( 0, 180, t / time), 0);
			yield return null;
		}
		card.Object.transform.eulerAngles = new Vector3(0, deg_first + 180, 0);

		// 表替えす
		card.CardObj.SetFaceCard( null, false, 0);
	}


	/// <summary>
	/// 上からn枚を残して裏面にする
	/// </summary>
	/// <param name="n">残す枚数</param>
	public void TurnUpFieldCards_toReversed( int n)
	{
		// In each line, the non-null, face-up cards at indices 0 to Count - n - 1 are flipped. For
		// example, with 5 cards and n = 2, indices 0, 1 and 2 turn. Lines are not null-checked
		// here.
		foreach ( var lineInfo in FieldCardInfos)
		{
			int start = 0;
			int end = lineInfo.cards.Count - n;
			// 0以下なら何もしない
			if ( end <= 0) continue;

			for ( int i = start; i < end; ++i)
			{
				if ( lineInfo.cards[i] != null && !lineInfo.cards[i].reversed)
				{
					StartCoroutine( TurnUpCard( lineInfo.cards[i], 0.2f, 0.5f));
				}
			}

		}
	}

	// 場札を表にする
	public void TurnUpFieldCards_toNotReversed()
	{
		// Every reversed card in every non-null line is flipped; cards that are already face up
		// are left alone.
		foreach ( var lineInfo in FieldCardInfos)
		{
			if( lineInfo == null) continue;
			foreach ( var card in lineInfo.cards) {
				if ( card == null) continue;
				if ( card.reversed) StartCoroutine( TurnUpCard( card, 0.2f, 0.5f));
			}
		}
	}

	// 全てのブーストカードをめくる
	public void TurnUp_AllBoostCard()
	{
		for( int i = 0; i < FieldCardInfos.Length; ++i) {
			if ( FieldCardInfos[i] == null) continue;
			CardInfo card = FieldCardInfos[i].card_boost;
			if ( card != null) {
				// Boost cards flip with no delay and take TIME_MOVE_BOOSTBALL seconds. Only boost
				// cards that are not already reversed are started.
				if ( !card.reversed) StartCoroutine( TurnUpCard( card, 0.0f, TIME_MOVE_BOOSTBALL));
			}
		}
	}

	// 全てのカードを非表示にする
	public void DisShowAllCard()
	{
		LHDebug.Log("DisShowAllCard");
		// These loops index Cards from 0 to CARD_MAX - 1, so Cards must hold at least CARD_MAX
		// entries.
		for ( int i = 0; i < CARD_MAX; ++i)
		{
			DisShowCard( Cards[i]);
		}
	}
	// 全てのカードを非アクティブにする
	public void DisActivateAllCard()
	{
		LHDebug.Log("DisShowAllCard");
		for ( int i = 0; i < CARD_MAX; ++i)
		{
			Cards[i].Object.SetActive( false);
		}
	}

	// 全てのカードをアクティブにする
	public void ActivateAllCard()
	{
		LHDebug.Log("DisShowAllCard");
		for ( int i = 0; i < CARD_MAX; ++i)
		{
			Cards[i].Object.SetActive( true);
		}
	}
	// 全ての場札カードを非アクティブにする
	public void DisActivateAllFieldCard()
	{
		LHDebug.Log("DisShowAllCard");
		for ( int i = 0; i < CARD_MAX; ++i)
		{
			// Only cards of the field type are deactivated; other card types keep their active
			// state.
			if( Cards[i].Type == E_CARD_TYPE.E_CARD_TYPE_FIELD) Cards[i].Object.SetActive( false);

		}
	}

	// 全ての場札カードをアクティブにする
	public void ActivateAllFieldCard()
	{
		LHDebug.Log("DisShowAllCard");
		for ( int i = 0; i < CARD_MAX; ++i)
		{
			if( Cards[i].Type == E_CARD_TYPE.E_CARD_TYPE_FIELD) Cards[i].Object.SetActive( true);
		}
	}



	/* ---------------------------------------------------
	 * インゲーム中のカード画像の移動関数
	 * --------------------------------------------------- */

	// カードを移動する
	private void MoveTouchCard( CardInfo card, float time, bool isFieldCard)
	{
		// Only the card's move state is set here, with the target being m_CardPlace's world
		// position; the transform is not changed in this method.
		card.MoveTime = 0;
		card.MoveTimeLength = time;
		card.IsFieldCard = isFieldCard;

		card.MovePoint = m_CardPlace.transform.position;
		card.IsMove = true;
	}


	// 同じ数値のカードを出す
	[System.Obsolete("デバッグ用関数", true)]
	[ContextMenu("場札　全部4")]
	private void SameNumberTest()
	{
		// The Obsolete error flag makes any call from code a compile error, while ContextMenu
		// still lists the method in the inspector. The counter includes character cards, so only
		// the first four entries of Cards are visited.
		int test = 0;
		foreach ( var card in Cards)
		{
			if ( !card.isCharacter )	card.SetNumber(4);

			test++;
			if ( test > 3) break;
		} 
	}

	[ContextMenu("場札　4をすべて消す")]
	[System.Obsolete("デバッグ用関数", true)]
	private void RemoveTest()
	{
		RemoveFieldCard_TargetNumber( 4);
	}

	public void RemoveFieldCard_TargetNumber( int number)
	{
		// Matches are collected first and removed after the foreach loop, since removing from a
		// list while enumerating it throws. The list is cleared for each line.
		var removeIndex = new List<CardInfo>();

		for ( int i = 0; i < FieldCardInfos.Length; ++i) {
			FieldCardLineInfo lineCards = FieldCardInfos[i];

			// ターゲットの番号のカードを探す
			foreach ( var card in lineCards.cards) {
				if ( card != null && !card.isCharacter && card.Number == number) {
					removeIndex.Add( card);
				}
			}

			// スキルで消されたものは消す
			foreach ( var card in removeIndex) {
				card.Object.SetActive( false);
				lineCards.cards.Remove( card);
			}
			removeIndex.Clear();

			// 最後のカードがキャラクターカードならアタックに遷移させる
			if ( lineCards.card_now != null && lineCards.card_now.isCharacter) {
				// After removal, a line whose current card is a character goes straight to that
				// character's attack handling.
				OnGetCharacterAttackCard( lineCards.card_now, i);
			}
		}
	}

	// カードのサインを調べる
	public void CheckCardSign()
	{
		// 自動でサインだすかどうか
		if ( !SingletonMonoBehaviour<InGameTutorialManager>.Instance.isAutoFieldCardSign) return;

		// 表示中のサインを止める
		StopFieldCardSignAll();
		SingletonMonoBehaviour<InGameLayoutStock>.Instance.Stop_PlayAnimator_YamafudaSign();

		// Stays true only when no line's current card follows lastGetCardNumber. In that case the
		// stock hint plays instead of a card hint.
		bool isSelectableCards = true;

		foreach( var info in FieldCardInfos) {
			if ( info.card_now == null) continue;

			int beforeNum = lastGetCardNumber;
			int nextNum = info.card_now.Number;

			if ( IsNext( beforeNum, nextNum)) {
				info.card_now.CardObj.WaitFor_PlayAnimator();
				isSelectableCards = false;
			} else {
				info.card_now.CardObj.StopAnimator_CardSign();
			}
		}

		// 表示してる山札があればチェックする
		if ( InGameTutorialManager.Instance.isShowStockObject) {
			if ( isSelectableCards) {
				SingletonMonoBehaviour<InGameLayoutStock>.Instance.WaitFor_PlayAnimator_YamafudaSign();
			} else {
				SingletonMonoBehaviour<InGameLayoutStock>.Instance.Stop_PlayAnimator_YamafudaSign();
			}
		}
	}


	/// <summary>
	/// These static helpers always act through the instance's CardObj and do not null-check
	/// entries.
	/// </summary>
	public static void StartFieldCardSign( CardInfo[] cards)
	{
		for ( int i = 0; i < cards.Length; ++i) {
			StartFieldCardSign( cards[i]);
		}
	}
	public static void StartFieldCardSign( CardInfo card)
	{
		card.CardObj.PlayAnimator_CardSign();
	}

	public static void StopFieldCardSign( CardInfo[] cards)
	{
		for ( int i = 0; i < cards.Length; ++i) {
			cards[i].CardObj.StopAnimator_CardSign();
		}
	}
	public static void StopFieldCardSignAll()
	{
		// Stops the hint on every entry of Cards, including cards that are not field cards.
		StopFieldCardSign( SingletonMonoBehaviour<InGameCardManager>.Instance.Cards);
	}
}
