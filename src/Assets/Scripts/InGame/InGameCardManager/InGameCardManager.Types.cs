/*
 * Gathers the card manager's nested types and small helpers. They build the friend card for single
 * and multi play, react to enemy deaths and network errors, and define the enums and data classes
 * the rest of the manager passes around. CardInfo wraps one spawned card object and reads its card
 * data and row through the manager singleton by line_index, so those lookups need SkillIcon and
 * FieldCardInfos to hold that index. FieldCardLineInfo treats its list as a stack whose last
 * element is the current card. CurrentGetCardWrapper records acquired cards, gives each a sort
 * order from acquisition order and keeps field and stock counts beside the lists. The static
 * helper classes keep their flags and slots in static fields, so every caller shares that state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CybeVex;
using System.Linq;

/// <summary>
/// カードの管理を行うクラス
/// インゲームシーンのProcessに依存しない形で作る
/// </summary>
public partial class InGameCardManager : SingletonMonoBehaviour<InGameCardManager> {

	/// <summary>
	/// フレンドのカードデータを取得する
	/// マルチ時は選択中デッキのモモンガから作る
	/// </summary>
	public CardData GetFriendCardData_Normal(){
		// In multi play the card comes from the momonga chosen in the selected deck and needs both
		// the master row and the user's own momonga data. If either lookup fails, the reasons are
		// joined into one log line and null is returned, so callers must handle null.
		CommonDataManager cdm = SingletonMonoBehaviour<CommonDataManager>.Instance;
		if( IsMulti() ){
			int deckIndex = cdm.M_SelectDeck;
			int momongaId = cdm.m_AllItemData.M_DeckList[deckIndex].m_selectMomongaID;
			MomongaMaster master = DataLoader.GetMasterData<MomongaMaster>();
			MomongaMaster.Param param = master.sheets[0].list.Find( n => n.MomongaId == momongaId );
			CommonDataManager.cls_Data_Momonga momonga = cdm.GetMomongaData( momongaId );
			if( param == null || momonga == null ){
				string reason = string.Empty;
				if( param == null ){
					reason += "c_param == null";
				}
				if( momonga == null ){
					reason += "m_Data_Momonga == null";
				}
				LHDebug.Log( (object)("############### GetFriendCardData " + reason) );
				return null;
			}
			return new CardData( param, -1, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, false, momonga );
		}
		// Outside multi play the friend's unit master ID is used directly as a list index into the
		// first sheet, not searched for, so it must be within that list's bounds.
		CharaMaster charaMaster = DataLoader.GetMasterData<CharaMaster>();
		int friendUnitId = cdm.m_FriendData.FriendUnitMasterID();
		return new CardData( (CharaData.Param)null, charaMaster.sheets[0].list[friendUnitId], -1, CardData.USECARDTYPE.DECK_UNIT, cdm.m_UserID );
	}

	/// <summary>
	/// フレンドのカードデータを取得する（ローカルデバック用）
	/// </summary>
	public CardData GetFriendCardData_LocalDebug(){
		// Builds the card the same way as the non-multi branch of GetFriendCardData_Normal but
		// never checks IsMulti, so it always returns the single-play friend card.
		CharaMaster charaMaster = DataLoader.GetMasterData<CharaMaster>();
		int friendUnitId = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.FriendUnitMasterID();
		return new CardData( (CharaData.Param)null, charaMaster.sheets[0].list[friendUnitId], -1, CardData.USECARDTYPE.DECK_UNIT, SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserID );
	}

	/// <summary>
	/// マルチ時に開いているスキルウィンドウを閉じる
	/// </summary>
	public void MultiSkillWindowClose(){
		// Closes only while a skill touch is being prepared. Clearing the flag afterwards makes a
		// second call do nothing.
		if( IsTouchSkill_Prepare ){
			m_SkillWindow.Close();
			IsTouchSkill_Prepare = false;
		}
	}

	/// <summary>
	/// 通信切断の警告を順に表示する
	/// </summary>
	private IEnumerator NetWorkOutWarning(){
		// The two waits run one after the other: the player warning starts only after the first
		// warning wait has finished. In single play the coroutine ends at once.
		if( IsMulti() ){
			yield return SingletonMonoBehaviour<CoroutineManager>.Instance.Start_( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutWarning_Wait() );
			yield return SingletonMonoBehaviour<CoroutineManager>.Instance.Start_( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutPlayerWarning_Wait() );
		}
	}

	/// <summary>
	/// 敵が倒れた時の処理
	/// </summary>
	public void OnPlayEnemyDead( bool isMulti, EnemyData enemy ){
		// Dispatches on the caller's flag, not on IsMulti. Single and multi play keep the selected
		// enemy in separate fields, SelectEnemy and MultiSelectEnemy.
		if( isMulti ){
			OnPlayEnemyDeadMulti( enemy );
		} else {
			OnPlayEnemyDeadSingle( enemy );
		}
	}

	public void OnPlayEnemyDeadSingle( EnemyData enemy ){
		// 選択中の敵が倒れたらターゲット表示を消す
		if( SelectEnemy != null && SelectEnemy.index == enemy.index ){
			m_EnemyTarget.SetActive( false );
		}
	}

	public void OnPlayEnemyDeadMulti( EnemyData enemy ){
		// 選択中の敵が倒れたらターゲット表示を消す
		if( MultiSelectEnemy != null && MultiSelectEnemy.index == enemy.index ){
			m_EnemyTarget.SetActive( false );
		}
	}

	/// <summary>
	/// 通信エラーウィンドウが開いた時の処理
	/// </summary>
	public void OnNwErrorWindowOpen( NetworkManager.Result result ){
		// While the error window is shown, touch input is blocked and the countdown timer is
		// stopped, with false passed to StopCountDown.
		isActiveTouch = false;
		SingletonMonoBehaviour<InGameTimerUI>.Instance.StopCountDown( false );
	}


	/// <summary>
	/// Holds up to six effect groups, one per index 0 to 5; any other index throws
	/// IndexOutOfRangeException. Set first destroys whatever group was stored at that index and
	/// then stores the new array.
	/// </summary>
	public static class Effects_SkillIconHighlight {
		static GameObject[][] effects = new GameObject[6][];

		public static void Set( int index, GameObject[] effect ){
			Destroy( index );
			effects[index] = effect;
		}

		public static void Destroy( int index ){
			// An empty slot only logs and returns. After a destroy the slot still holds the same
			// array reference until Set replaces it.
			if( effects[index] == null ){
				Debug.Log("!!!!!!!!! Destroy :" + index);
				return;
			}
			EffectLoader_Extension.DestroyEffect(SingletonMonoBehaviour<EffectLoader>.Instance, effects[index], 0)  ;
		}

		public static void DestroyAll(){
			// GetLength(0) is the outer length, six, so every slot is visited; empty ones only
			// log.
			for( int i = 0 ; i < effects.GetLength(0); i++ ){
				Destroy( i );
			}
		}
	}


	/// <summary>
	/// フェードの状態を管理するEnum
	/// </summary>
	public enum E_FADE
	{
		E_FADE_END,		// 終了
		E_FADE_OUT,		// 落ち中
		E_FADE_IN,		// 上昇中
	}
	/// <summary>
	/// カードのタッチ状況を管理するEnum
	/// タッチした結果がコンボになるか
	/// </summary>
	public enum E_CARD_TOUCH
	{
		E_CARD_TOUCH_NON,			// 処理無し
		E_CARD_TOUCH_MISS,			// 誤った
		E_CARD_TOUCH_SUCCESS,		// 正解
	}


	public enum LogicOperator
	{
		AND,
		OR,
		XOR,
		NAND,
		NOR,
		XNOR,
	}
	/// <summary>
	/// ストックがカウント表記かマル表記か
	/// </summary>
	public enum STOCK_TYPE 
	{
		/// <summary>
		/// Numbering starts at 1, so a field left at its default value of 0 matches no named
		/// member.
		/// </summary>
		COUNT = 1,		// カウント制
		NONE = 2,
	}

	/// <summary>
	/// 所持カードの種類
	/// </summary>
	public enum E_CARD_TYPE
	{
		/// <summary>
		/// This member is 0, so a new CardInfo's Type starts as E_CARD_TYPE_NON until it is
		/// assigned.
		/// </summary>
		E_CARD_TYPE_NON,			// 無し
		E_CARD_TYPE_FIELD,			// フィールドエリア後継
		E_CARD_TYPE_STOCK,			// ストックエリア移動済
		E_CARD_TYPE_HEAD,			// フィールドエリア移動済

		E_CARD_TYPE_FIELD_USED,		// フィールドエリア既使用
		E_CARD_TYPE_STOCK_USED,		// ストックエリア既使用
		E_CARD_TYPE_HEAD_USED,		// ヘッドエリア既使用

		E_CARD_TYPE_KEEP,			// 保持されたカード
	}

	public enum StateAnimatorBoostBall
	{
		GET_BOOST							= 0,
		ATTACK								= 1,
		BoostCardAtk_StayAct				= 2,
		BoostCardAtk_standby				= 3,
		BoostCardAtk_standbyStay			= 4,
		BoostCardAtk_standbyAct				= 5,
	}

	public enum E_REDROW
	{
		E_REDROW_NON,		// 無し
		E_REDROW_QUEST,		// クエスト
		E_REDROW_WAVE,		// ウェーブ
		E_REDROW_TURN,		// ターン
	}

	public enum E_TOUCH_MODE
	{
		E_TOUCH_MODE_NON = 0,
		E_TOUCH_MODE_DRAW,
		E_TOUCH_MODE_SELECT,
		E_TOUCH_MODE_PLAY,
		E_TOUCH_MODE_MENU,
		E_TOUCH_MODE_SKILL,
		E_TOUCH_MODE_MULTI_START,
		E_TOUCH_MODE_MULTI_COUNTDOWN,
		E_TOUCH_MODE_MULTI_COTINUE,
		E_TOUCH_MODE_MULTI_DEAD,
	}

	public enum E_PLAY_END_STAT
	{
		E_PLAY_END_STAT_ATTACK,	// 攻撃完了
		E_PLAY_END_STAT_ATTACK_REFRESH,	// 攻撃完了、引き直し
		E_PLAY_END_STAT_COMPLETE,	// スキル効果を打ち消しするカード完了
		E_PLAY_END_STAT_SKILL,		// 	通常の方のスキル
		E_PLAY_END_STAT_SKILL_REFRESH,	// スキル後、引き直し
		E_PLAY_END_STAT_MENU,		// 中断ボタン
		E_PLAY_END_STAT_NON,
	}

	public enum EnemyTouchType{
		Press = 0,
		Drag,
		Release,
	}

	/// <summary>
	/// カードオブジェクト情報
	/// 側だけを格納したクラス
	/// </summary>
	[System.Serializable]
	public class CardInfo {
		/// <summary>
		/// Pairs one spawned card GameObject with its CardObject component and the per-card play
		/// flags. Init must run before the methods that use Object or CardObj; SetNumber is the
		/// only one that checks CardObj for null.
		/// </summary>
		public int Index;			// 配列のキー
		public GameObject Object;	// オブジェクト
		public CardObject CardObj;	// 情報部分
		public E_CARD_TYPE Type;	// タイプ
		public int Number;			// 数値
		public Vector3 MovePoint;	// 移動先座標
		public bool IsMove;			// 移動中フラグ
		public float MoveTime;				// 移動経過時間
		public float MoveTimeLength;		// 移動予定時間
		public GameObject backCard;          // これ自身がスキルカードだった場合、自分の裏面カードを格納する
		public SpriteRenderer renderer_backCard;
		public bool IsFieldCard;				// フィールドカードか
		public int sortingOrder;				// z軸の代わりのソート値　ジュリエット対応用
		public bool reversed;
		public bool isMirror;
		public int line_index;		//planeC.lineIndex deckでの列情報
		public int child_index;		//planeC.lineIndex plane列でのCardInfoが什器を持つ場所

		public int index_damageBonus = -1;	// ダメージ増加効果の格納場所、効果情報はInGameCardManager.Effects_DamageBonusListにいっている
		[NonSerialized] public List<GameObject> list_effect = new List<GameObject>();
		bool _IsJoker;
		public bool isSpecial;			// ブーストカードか否か
		public bool isCharacter;		// 必殺か否か
		public bool isDummy ;			// ダミーか否か
		public int id_chara;
		public bool isSealed;    // 封印されるか
		public bool isStun;    // スタンされるか
		public bool isPetrified{ get; private set;} // 石化されるか(get setはSetPetrife関数で)
		[NonSerialized] public bool isRomanTexture;
		[NonSerialized] public bool isKanjiTexture;
		public int count_petrify_tap;   // タップした回数
		public bool isTrapCard ;	// 攻撃カードの場合true間違えて特技とやると失敗する
		public bool isRemoved;
		public int cnt_paralyze;    // 麻痺の回数
		public bool isLocked_tutorial;
		public bool anim;	// アニメーション中かどうか

		/// <summary>
		/// このインスタンスのカードの実データか実デックの場合の数値を返す
		/// </summary>
		public CardData LCParam{
			get{
				// Looked up through the manager singleton by line_index on every access. It
				// therefore reflects whatever card data the skill icon for that row holds at the
				// moment, and it fails if line_index is out of range.
				return SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[line_index].GetCardData() ;	// 150630 attention
			}
		}
		/// <summary>
		/// 上記LCParamの行インスタンス
		/// </summary>
		public FieldCardLineInfo lineInfo{
			get{
				// Returns the row this card belongs to, indexed by the same line_index as LCParam.
				return SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[line_index];
			}
		}

		public bool IsJoker {
			get{
				return _IsJoker;
			}
			set{
				_IsJoker = value;
			}
		}

		public void SetPetrify(){
			// Petrifying resets the tap counter to 0, so each petrification counts taps from zero.
			// UnSetPetrify leaves the counter unchanged.
			isPetrified = true;
			count_petrify_tap = 0;
		}

		public void UnSetPetrify(){
			isPetrified = false;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init( GameObject CardPrefab, Vector3 position, Vector3 localScale , int sortingOrder = 50){

            Object = Instantiate(CardPrefab) as GameObject;
			Object.transform.position = position;
			Object.transform.localScale = localScale;
			CardObj = Object.GetComponent<CardObject>();

			// カードの数値を適当に決める
			int RandomNumber = UnityEngine.Random.Range(1, 14);

			SetCardInfo(RandomNumber);
			CardObj.SetSortingOrder(sortingOrder);
			// ResetBackCard reads LCParam when backCard is set, so line_index must already point
			// at a valid skill icon for such cards.
			ResetBackCard();
        }

		/// <summary>
		/// カードの情報を格納する
		/// </summary>
		/// <param name="number">Number.</param>
		public void SetCardInfo(int number)
		{
			Number = number;
			CardObj.SetCardInfo(number, GetCardTextureType());
		}
		public CardObject.TextureType GetCardTextureType(){
			// Roman numerals take priority over kanji. With neither flag set, Arabic numerals are
			// used.
			if( isRomanTexture ){
				return CardObject.TextureType.RomanNumber;
			}
			if( isKanjiTexture){
				return CardObject.TextureType.Kanji;
			}
			return CardObject.TextureType.ArabicNumber;
		}

		public IEnumerator MoveTo( Vector3 pos, bool active_on_end = true, float time = 0.11f ){
			// The velocity is computed once, from the start distance divided by the duration. Each
			// frame adds velocity times deltaTime until the time runs out, then the card snaps to
			// the exact target. Example: moving 1.1 units in 0.11 s gives 10 units per second.
			// With a time of 0 the loop never runs and the card jumps straight to pos.
			Vector3 vel = (pos - Object.transform.position) / time;
			while( time > 0 ){
				Object.transform.position += vel * Time.deltaTime;
				time -= Time.deltaTime;
				yield return null;
			}
			Object.transform.position = pos;
			// The object ends deactivated unless active_on_end is true.
			Object.SetActive(active_on_end);
		}

		/// <summary>
		/// カードに数値だけ再設定する
		/// </summary>
		/// <param name="number">Number.</param>
		public void SetNumber(int number)
		{
			// Number is stored even when CardObj is null; in that case only an error is logged.
			// Boost cards render through SetCardInfo_Boost with the row's card data from LCParam.
			// All other cards go through SetCardInfo with their texture style.
			Number = number;
			if( CardObj != null ){
				if( isSpecial ){
					CardObj.SetCardInfo_Boost( Number, LCParam);
				}
				else{
					SetCardInfo(Number);
				}
			} else {
				Debug.LogError( "SetNumber null  number=" + number );
			}
		}

		/// <summary>
		/// カードのレイヤー名を編集する
		/// </summary>
		/// <param name="name">Name.</param>
		public void SetSortingLayerName(string name)
		{
			if (Object == null) return;

			Object.renderer.sortingLayerName = name;

			if (Object.transform.childCount > 0)
			{
				// 子要素（裏面）を含めて一緒に変更
				Object.transform.GetChild(0).renderer.sortingLayerName = name;
			}
		}

		/// <summary>
		/// カードの裏面を「表示」する！
		/// </summary>
		public void AppearBackCard(){
			if( backCard == null ){
				// 特技アイコンにはない
				return;
			}
			backCard.SetActive( true );
		}
		/// <summary>
		/// カードの裏面を「非表示」にする！
		/// </summary>
		public void DisAppearBackCard(){
			if( backCard == null ){
				// 特技アイコンにはない
				return;
			}
			backCard.SetActive( false );
		}
		/// <summary>
		/// カードの裏面を「特定の状態」にリセットする！
		/// </summary>
		public void ResetBackCard(){
			if( backCard == null ){
				// 特技アイコンにはない
				return;
			}

			// The back face starts visible only for field cards that are not isCharacter cards;
			// all other cards start with it hidden.
			if( IsFieldCard && !isCharacter ){
				backCard.SetActive( true );
			}else{
				backCard.SetActive( false );
			}
			backCard.transform.localPosition = CardObject.DEFAULT_POSITION_BACKCARD;
			// The back sprite depends on the standby skill type of the row's card data, so LCParam
			// must resolve whenever backCard is set.
			renderer_backCard.sprite = EffectController.Instance.GetSpriteBoostBack( LCParam.StandBySkillParam.type );
			// Alpha and scale are reset last so that an earlier fade or shrink does not carry
			// over.
			ResetBackCard_Alpha();
			ResetBackCard_Scale();
		}

		/// <summary>
		/// カードのバックカードの大きさをリセットする！
		/// </summary>
		public void ResetBackCard_Scale(){
			if( backCard == null ){
				// 特技アイコンにはない
				return;
			}

			backCard.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// カードのバックカードのアルファをリセットする！
		/// </summary>
		public void ResetBackCard_Alpha(){
			if( backCard == null ){
				// 特技アイコンにはない
				return;
			}
			renderer_backCard.SetAlpha( 1 );
		}

		/// <summary>
		/// バックカードをフェードアウトさせる
		/// </summary>
		/// <param name="fadeTime">Fade time.</param>
		public void BackCardFadeOut( float fadeTime ){
			if( renderer_backCard != null ){
				// The fade goes from alpha 1 to 0 over fadeTime. It runs on the shared
				// CoroutineManager rather than on this card. Without a back renderer nothing
				// happens.
				CoroutineManager.Start(SpriteRenderer_Extension.FadeOut( renderer_backCard, fadeTime, 1.0f, 0.0f));
			}else {
				// 裏面カードがブーストカード場合はけして良い
			}
		}
	}

	public class FieldCardLineInfo{
		public List<CardInfo> cards ;
		public GameObject LineObject;
		public Vector3 MovePoint;

		public CardInfo GetCardsReverse( int index ){
			// Counts from the end of the list: index 0 is the last card (card_now) and 1 is the
			// one before it. Example: with 3 cards, index 0 maps to 2, while index 3 maps to -1,
			// which logs an error and returns null.
			int idx = cards.Count - 1 - index;
			if( idx >= 0 && idx < cards.Count ){
				return cards[idx];
			} else {
				Debug.LogError( "不正なidx : " + idx);
				return null;
			}
		}

		public CardInfo card_now{
			get{
				if( cards.Count > 0 ){
					return cards[cards.Count - 1];
				} else {
					return null;
				}
			}
		}
		public CardInfo card_next{
			get{
				// The card just below the current one, or null when the row holds fewer than two
				// cards.
				if (cards.Count > 1) {
					return cards [cards.Count - 2];
				} else {
					return null;
				}
			}
		}
		public CardInfo card_character{
			get{
				// Returns the first matching card counting from the front of the list, or null
				// when none matches.
				foreach (CardInfo c in cards) {
					if( c.isCharacter){
						return c;
					}
				}
				return null;
			}
		}
		public CardInfo card_boost{
			get{
				foreach( CardInfo c in cards){
					if( c.isSpecial ){
						return c;
					}
				}
				return null;
			}
		}

	}

	[Serializable] protected class CurrentGetCardWrapper{
		[SerializeField] List<CardInfo> list;
		[SerializeField] List<CardInfo> list_getFieldCard;

		/// <summary>
		/// The counters are kept apart from the lists, so the Resume_Restore methods can set the
		/// field and stock counts without adding cards. After a restore, the counts need not match
		/// the list sizes.
		/// </summary>
		public CurrentGetCardWrapper(){
			list = new List<CardInfo>();
			list_getFieldCard = new List<CardInfo>();
			num_Card = 0;
			num_FieldCard = 0;
			num_StockCard = 0;
		}

		public void Resume_Restore_GetFieldCard( int numGetFieldCard){
			num_FieldCard = numGetFieldCard;
		}
		public void Resume_Restore_GetStockCard( int numGetStockCard){
			num_StockCard = numGetStockCard;
		}

		public int num_FieldCard{
			get;
			private set;
		}
		public int num_StockCard{
			get;
			private set;
		}
		public int num_Card{
			get;
			private set;
		}

		public int Count{
			get{
				return list.Count;
			}
		}


		public CardInfo this[ int index]{
			get{
				return list[index];
			}
		}

		private void ClearLists(){
			list.Clear();
			list_getFieldCard.Clear();
		}
		private void ClearValues(){
			num_Card = 0;
			num_FieldCard = 0;
			num_StockCard = 0;
		}

		public void Clear(){
			// Clear empties both lists and zeroes all three counters.
			ClearLists();
			ClearValues();
		}

		public void Add(CardInfo card){
			// The sort order is the card's position in acquisition order plus SORT_PRIORTY_OFFSET.
			// It is written to both the CardInfo and the renderer, so later cards draw above
			// earlier ones in the same sorting layer. Example: the third card added (list.Count 2)
			// gets 2 plus the offset. Object must already exist.
			card.sortingOrder = list.Count + SORT_PRIORTY_OFFSET;
			card.Object.renderer.sortingOrder = list.Count + SORT_PRIORTY_OFFSET;
			list.Add(card);
			num_Card++;
			// Every card adds one to num_Card and one to exactly one of num_FieldCard or
			// num_StockCard; only field cards also go into list_getFieldCard.
			if( card.IsFieldCard ){
				list_getFieldCard.Add( card );
				num_FieldCard++;
			}else{
				num_StockCard++;
			}
		}

		public CardInfo[] GetFieldCardArray(){
			// ToArray returns a new array each time, so changing the result does not alter the
			// stored lists.
			return list_getFieldCard.ToArray();
		}

		public CardInfo[] GetArray(){
			return list.ToArray();
		}

	}


	/// <summary>
	/// カードの入ったエリア
	/// </summary>
	public class FieldCardArea
	{
		public GameObject Object;	// オブジェクト本体

		public bool IsMove;			// 移動中フラグ
		public float MoveTime;		// 移動経過時間
		public float MoveTimeScale;	// 移動時間に対しての倍率

		public Vector3 MovePoint_From;
		public Vector3 MovePoint_To;

		public Vector3 Scale_From;
		public Vector3 Scale_To;
	}

	/// <summary>
	/// デバック用の設定群
	/// </summary>
	[Serializable]
	public class DebugSetting
	{
		/// <summary>
		/// カードのタップ位置をランダムにする
		/// </summary>
		[NonSerialized]
		public bool isRandomTouch = false;

		/// <summary>
		/// 制限時間を∞にする
		/// </summary>
		public bool isInfiniteTime = false;

		/// <summary>
		/// カード種類を∞にする
		/// </summary>
		public bool isInfiniteCard = false;

		/// <summary>
		/// 必殺ゲージを∞にする
		/// </summary>
		public bool isInfiniteActiveSkill = false;

		/// <summary>
		/// プレイヤーHPを∞にする
		/// </summary>
		public bool isInfinitePlayerHP = false;

		/// <summary>
		/// 敵のHPを∞にする
		/// </summary>
		public bool isInfiniteEnemyHP = false;

		/// <summary>
		/// ダメージが運に影響するとき，クリティカルの判定を強制的に切る
		/// </summary>
		public bool isForceCriticalOff = false;

		/// <summary>
		/// シート敵の思考を停止する
		/// </summary>
		[NonSerialized]
		public bool isFreezeEnemyTurn = false;

		/// <summary>
		/// 敵の必殺をチェックする
		/// </summary>
		[NonSerialized]
		public bool isCheckEnemySkill = false;

		/// <summary>
		/// プレイヤーの必殺をチェックする
		/// </summary>
		[NonSerialized]
		public bool isCheckActiveSkill = false;

		public int GetNumberOfActiveSetting()
		{
			// Counts seven flags, including isRandomTouch. isFreezeEnemyTurn, isCheckEnemySkill
			// and isCheckActiveSkill are not counted, so the result ranges from 0 to 7.
			int retInt = 0;

			if (isRandomTouch) { retInt++; }
			if (isInfiniteTime) { retInt++; }
			if (isInfiniteCard) { retInt++; }
			if (isInfiniteActiveSkill) { retInt++; }
			if (isInfinitePlayerHP) { retInt++; }
			if (isInfiniteEnemyHP) { retInt++; }
			if (isForceCriticalOff) { retInt++; }

			return retInt;
		}

	}

	private class CToggleHighSpeed{
		/// <summary>
		/// The static flag makes each call flip the whole game between 4x time scale and normal
		/// speed.
		/// </summary>
		static bool enabled = false;
		public static void ToggleHighSpeed(){
			enabled = ! enabled;
			if( enabled ){
				Time.timeScale = 4.0f;	// A391
			} else {
				Time.timeScale = 1.0f;
			}
		}
	}
	private class CToggleLowSpeed{
		/// <summary>
		/// Keeps its own flag apart from the high-speed toggle, but both write the global
		/// Time.timeScale, so whichever toggle was used last decides the speed.
		/// </summary>
		static bool enabled = false;
		public static void ToggleLowSpeed(){
			enabled = ! enabled;
			if( enabled ){
				Time.timeScale = TIME_FIELDCARDFADEOUT_ONTIMERCOUNTZERO;
			} else {
				Time.timeScale = 1.0f;
			}
		}
	}

	private class CPlay_CannotGet{
		/// <summary>
		/// isAnimation is static and stays true for the whole shake, so any caller can poll whether
		/// a cannot-get shake is running. The card shifts along x by the curve value times the
		/// amplitude, with playback sped up by scale_time, and returns to its start position at the
		/// end.
		/// </summary>
		public static bool isAnimation = false;
		public static IEnumerator Play_CannotGet( CardInfo card ){
			isAnimation = true;
			AnimationCurve curve = SingletonMonoBehaviour<InGameCardManager>.Instance.curve_FieldCard_CannotGet;
			float t = 0;
			// The duration is the time of the curve's last key, so the curve needs at least one
			// key.
			float time = curve[curve.length-1].time;
			float scale_time = SingletonMonoBehaviour< InGameCardManager >.Instance.scale_time_curve_FieldCard_CannotGet;
			float scale_amp  = SingletonMonoBehaviour< InGameCardManager >.Instance.scale_amp_curve_FieldCard_CannotGet;
			Vector3 pos_first = card.Object.transform.position;
			while( t < time){
				t += Time.deltaTime * scale_time;
				float val = curve.Evaluate(t) * scale_amp;
				card.Object.transform.position = pos_first + new Vector3( val, 0,0);
				yield return null;
			}
			card.Object.transform.position = pos_first;
			isAnimation = false;
		}
	}
}
