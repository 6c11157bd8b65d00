/*
 * Keeps a snapshot of a battle in progress so that a restarted game can continue it. Game code
 * calls Save at fixed SavePoints, and each call copies the matching parts of live game state into
 * the static localData and marks it dirty. One coroutine, started on the first write, packs the
 * player, unit, enemy and other parts into four PlayerPrefs strings about every 0.1 seconds. Load
 * reads those strings into both localData and globalData, rejects data that fails the consistency
 * rules, and sets the static flags that tell battle code which pieces to restore.
 * ResumeRestoreManager then pushes the globalData values back into the game singletons.
 */
using UnityEngine;
using System;
using System.Collections;
using MsgPack.Serialization;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
///ゲーム起動中にゲーム終了した時、
///再度ゲームを起動すると前回の続きからゲームをレジュームできる機能
/// </summary>
public static class ResumeDataManager
{
	#region 定数

	public const bool ENABLED_RESUME_SAVE 										= true; // データの保存を有効にする
	public const bool ENABLED_RESUME_LOAD 										= true; // データの復帰を有効にする
																  					   
	public const bool ENABLED_APPLY_RESUMEPROCESS 								= true; // 外部ファイルで定義した定数のチック処理を無効にする
	
	public const bool ENABLED_RESUME_TUTORIAL 									= false; // チュートリアル状態で終了した時 Resumeデータを読み込むかどうか	
																				
	public const bool ENABLED_SHOW_RESUMEDATA 									= false; // ResumeDataの内容をログに表示する
	public const bool ENABLED_SHOW_PLAYERPREFS_READ 							= false; // PlayerPrefsから読み込んだデータを表示する
	public const bool ENABLED_SHOW_PLAYERPREFS_WRITE 							= false; // PlayerPrefsに保存するデータを表示する	
																				
	public const bool ENABLE_RESTORE_CARD 										= true; // カード情報の復帰を有効にする(デバッグ用途)
	public const bool ENABLE_RESTORE_ENEMY_HP 									= true; // 敵HP情報の復帰を有効にする(デバッグ用途)
	public const bool ENABLE_RESTORE_ENEMY_TURN 								= true;
	public const bool ENABLE_RESTORE_ENEMY_STATUSAILEMENT 						= true;
	public const bool ENABLE_RESTORE_UNIT 										= true;
	public const bool ENABLE_PLAYER_STATUS_AILEMENT 							= true;
	public const bool ENABLE_RESTORE_STANDBYSKILL								= true;
	public const bool ENABLE_RESTORE_GETFIELDCARDNUM							= true;
	public const bool ENABLE_RESTORE_GETSTOCKCARDNUM							= true;
	public const bool ENABLE_RESTORE_ENEMY_ENEMYSKILL							= true;	// 敵のスキル情報
	public const bool ENABLE_SAVE_ENEMY_ENEMYSKILL								= true;	// 敵のスキル情報
																				
	/// <summary>
	/// Sizes EnemyDataPrefsArray, so a wave passed to SaveEnemyStatus must hold at most this many
	/// enemies; a sixth enemy would index past the array.
	/// </summary>
	public const int MAX_ENEMY 													= 5; // 敵の最大数（最大３ウェーブ戦）	

	/// <summary>
	/// Polling period of the Update coroutine. Several Save calls inside one period collapse into a
	/// single PlayerPrefs write of the latest localData.
	/// </summary>
	private const float TIME_INTERVAL_CHECK_WRITERESUME_TO_PLAYERPREFS 			= 0.1f; // Update間隔

	/// <summary>
	/// Number of enemy skill slots that EnemyDataPrefs.CopyFrom fills. It indexes indexes_skillID
	/// and indexes_skillTurnElapsed with it, so it must not exceed their three entries.
	/// </summary>
	private const int MAX_NUM_ENEMYSKILL 										= 3; // 1体の敵の持つスキルの最大数
	/// <summary>
	/// Matches the six ID, TURN and VALUE status entries of PlayerDataPrefs. SavePlayerData and
	/// RestorePlayerData size their work arrays with it and then address positions 0 to 5 directly.
	/// </summary>
	private const int NUM_DATA_PLAYER_STATUS_AILEMENT 							= 6; // playerのランダム付与状態異常の保存数
	
	#endregion

	#region プロパティ

	// データがロードされているかどうか
	public static bool isLoaded { get; private set; }
	
	/// <summary>ゲーム起動中に一時企業時　settingを見ず レジューム扱いを有効にする機能</summary>
    // ゲーム再開時　前回起動時が２ー１ であるかどうか
    public static bool IS_STAGE_2_1_CLEAR {
        // Works on a copy of the normal-stage list and finds the record whose _01 and _02 equal
        // the currently selected area and stage. Only a match with _00 equal to 13 and _05 equal
        // to 0 gives false; any other match, and no match at all, give true. Save and Load both
        // stop early while this is false.
        get
        {
            var list = new List<NwDataDungeonNormalStage>(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA);
            if (list != null)
            {
                var find = list.Find(n => n._01 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea && n._02 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage);
                if (find != null)
                {
                    // ステージ中の場合 0か1か
                    if (find._00 == 13 && find._05 == 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return true;
        }
    }
	
	/// <summary>
	/// Returns the value of IS_STAGE_2_1_CLEAR unchanged. The property is evaluated again on every
	/// call, so the answer follows the current stage selection.
	/// </summary>
	public static bool IsActiveResumeInTutorial ()
	{
		if (IS_STAGE_2_1_CLEAR == false)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	

	// ゲーム終了したとき 次の項目をTrue／Falseにする
	// 1 ゲーム終了時点 ウェーブ成功処理の前であったかどうか
	// 2 ゲーム終了したのはウェーブ成功処理の後だったかどうか
	// 3 戦闘中にゲーム終了したかどうか
	public static bool isResume { get			{ return isResume_Before_SolitairePlay || isResume_After_SolitairePlay; } }
	/// <summary>
	/// isResume above is true when either phase flag is set. Both flags are read from globalData,
	/// so they describe the loaded snapshot, not what the current session has since saved into
	/// localData.
	/// </summary>
	public static bool isResume_Before_SolitairePlay { get		{ return globalData.isResume_BeforeSolitaireStart; } }
	public static bool isResume_After_SolitairePlay { get		{ return globalData.isResume_AfterSolitaireStart; } }
	/// <summary>
	/// Among the save points, only ACTIVESKILL_START sets this flag and only ACTIVESKILL_END clears
	/// it. ResumeData.Clean leaves it as it is, and Load checks it only inside the before-solitaire
	/// branch.
	/// </summary>
	public static bool isResume_DuringActiveSkillUse { get 	{ return globalData.isResume_DuringActiveSkillUse; } }

	#endregion

	#region メンバー変数
	
	// ゲームに再開した時 とる値(Jsonに変えるときにJsonに渡す)
	public static ResumeData globalData 						= new ResumeData();

	// 保存するときの一次キャッシュ値
	private static ResumeData localData 						= new ResumeData();
	
	// リフレクションの BindingFlag 
	// public/非public、インスタンス/静的 な値 を対象とする
	private static BindingFlags bindingFlag						= BindingFlags.Public
																| BindingFlags.NonPublic
																| BindingFlags.Instance
																| BindingFlags.Static;
	
	// 中断を保存しないかどうか
	private static bool isStopSave								= false;

	// Updateが呼び出されたかどうか
	private static bool isCalledUpdate 							= false; 
	
	// PlayerPrefsへの書き込みに必要かどうか
	private static bool needsWriteData							= false;
	
	// 前回起動時 中断データを保存したタイミング
	private static SavePoint previousSavePoint					= SavePoint.NONE;
		
	// PlayerPrefs データキー
	private static CLASS_KEY_DATAS KEY_DATAS						= new CLASS_KEY_DATAS();

	// bool型変数 配列型
	private static bool[] boolean 								= new bool[(int)Index_Bool.MAX];
	
	#region プロパティ

	// メンバー変数の真偽値
	// ウェーブID情報を復帰させる
	public static bool isOverwirteWaveID												
	{
		// Each flag property reads and writes one slot of the static boolean array, using its
		// Index_Bool value as the position. The array length is Index_Bool.MAX, so adding an enum
		// entry before MAX adds a slot. Every slot starts false.
		get { return boolean[(int)Index_Bool.OVERWRITE_WAVE_ID];  }
		set { boolean[(int)Index_Bool.OVERWRITE_WAVE_ID] = value; }
	}

	// アンイット現在のスキルカウント
	public static bool isOverwriteUnitSkillCount
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_UNIT_SKILLCOUNT];  }
		set { boolean[(int)Index_Bool.OVERWRITE_UNIT_SKILLCOUNT] = value; }
	}


	// カード情報を復帰させる
	public static bool isOverwirteCardIndex 
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_CARD_INDEX];  }
		set { boolean[(int)Index_Bool.OVERWRITE_CARD_INDEX] = value; }
	}

	// プレイヤー情報を復帰させる
	public static bool isOverwritePlayer
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_PLAYER];  }
		set { boolean[(int)Index_Bool.OVERWRITE_PLAYER] = value; }
	}

	// 敵情報を復帰させる
	public static bool isOverwriteEnemyStatus
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_ENEMY_STATUS];  }
		set { boolean[(int)Index_Bool.OVERWRITE_ENEMY_STATUS] = value; }
	}

	// 敵のスキル情報を復帰させる
	public static bool isOverwriteEnemySkillID
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_ENEMY_ID_SKILL];  }
		set { boolean[(int)Index_Bool.OVERWRITE_ENEMY_ID_SKILL] = value; }
	}

#region 開始時のみ

	// FieldCardメッシュの表示のアニメーションを飛ばす
	public static bool isSetFieldCardAreaIn
	{
		// Within this class, only Load, ResetBool and RestoreEnemySkill write the flags in this
		// group.
		get { return boolean[(int)Index_Bool.ACTIVE_SET_FIELDAREA_IN];  }
		set { boolean[(int)Index_Bool.ACTIVE_SET_FIELDAREA_IN] = value; }
	}

	// 戦闘フェーズから処理を始めるとき（ハンドアニメーション、スキル処理を飛ばす）
	public static bool isStartAtAttackPhase
	{
		get { return boolean[(int)Index_Bool.START_PHASEATTACK];  }
		set { boolean[(int)Index_Bool.START_PHASEATTACK] = value; }
	}
	// アクティブスキルの使用タイミングから処理を始めるとき（ハンドアニメーション、スキル処理を飛ばす）
	public static bool isStartAtActiveSkillUse
	{
		get { return boolean[(int)Index_Bool.START_USE_ACTIVESKILL];  }
		set { boolean[(int)Index_Bool.START_USE_ACTIVESKILL] = value; }
	}

	// ユニットのアタック状態を復帰させる
	public static bool isOverwriteUnitAttackState
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_UNIT_ATTACKSTATE];  }
		set { boolean[(int)Index_Bool.OVERWRITE_UNIT_ATTACKSTATE] = value; }
	}

	// カードセッティングのフェードインのタイミングをしむす変更/元に戻す
	// 0：ゲーム開始時　その1ウェーブ！　導入時
	// 1． フィールドに　カードを引いた時
	public static bool isChange_CardSetting_ToGameBeginning
	{
		// Load never sets this flag; in this class only ResetBool writes it, back to false.
		get { return boolean[(int)Index_Bool.CHANGE_TIMING_CARDSETTING];  }
		set { boolean[(int)Index_Bool.CHANGE_TIMING_CARDSETTING] = value; }
	}
	
	// FieldCardのフェードインを実行する
	public static bool isActive_FieldCardFadeIn
	{
		get { return boolean[(int)Index_Bool.ACTIVE_FIELDCARD_FADEIN];  }
		set { boolean[(int)Index_Bool.ACTIVE_FIELDCARD_FADEIN] = value; }
	}
	

	// 背景アニメーションの処理を実行するかどうか
	public static bool isActive_BgAnimation
	{
		get { return boolean[(int)Index_Bool.ACTIVE_BG_ANIMATION];  }
		set { boolean[(int)Index_Bool.ACTIVE_BG_ANIMATION] = value; }
	}

	// ラッキーユニットを復帰させる
	public static bool isOverwriteLuckyIndex
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_UNIT_INDEX_LUCKY];  }
		set { boolean[(int)Index_Bool.OVERWRITE_UNIT_INDEX_LUCKY] = value; }
	}

	// フィールドカードの引いた枚数を復帰させる
	public static bool isOverwriteGetFieldCardNum
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_NUM_GETFIELDCARD];  }
		set { boolean[(int)Index_Bool.OVERWRITE_NUM_GETFIELDCARD] = value; }
	}
	
	// チャージユニット(ストック)の引いた枚数を復帰させる
	public static bool isOverwriteGetStockCardNum
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_NUM_GETSTOCKCARD]; }
		set { boolean[(int)Index_Bool.OVERWRITE_NUM_GETSTOCKCARD] = value; }
	}

	// ユニット出現封印
	public static bool isOverwriteIndexUnitSealed 
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_INDEX_UNIT_SEALED];		}
		set { boolean[(int)Index_Bool.OVERWRITE_INDEX_UNIT_SEALED] = value; }
	}

	// スペシャルユニット(ブーストユニット)出現封印
	public static bool isOverwriteIndexBoostSealed 
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_INDEX_BOOST_SEALED];    }
		set { boolean[(int)Index_Bool.OVERWRITE_INDEX_BOOST_SEALED] = value; }
	}

	// オープニング演出のスキップ
	public static bool isSkipOpeningScenario 
	{
		get { return boolean[(int)Index_Bool.SKIP_OPENING_SCENARIO];	}
		set { boolean[(int)Index_Bool.SKIP_OPENING_SCENARIO] = value; }
	}

	// ウェーブIDを隠す
	public static bool isDisableShowWaveID
	{
		get { return boolean[(int)Index_Bool.DISABLE_SHOW_WAVE_ID];	}
		set { boolean[(int)Index_Bool.DISABLE_SHOW_WAVE_ID] = value; }
	}

	// プレイヤーのスキル発動ボタンをタッチしたことを復帰させる
	public static bool isOverwriteIndexTouchSkillIcon
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_INDEX_TOUCH_SKILLICON];    }
		set { boolean[(int)Index_Bool.OVERWRITE_INDEX_TOUCH_SKILLICON] = value; }
	}

	// エネミースキル発動ターン経過数を復帰させる
	public static bool isOverwriteEnemySkillTurnElapsed
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_TURN_ELAPSED_ENEMYSKILL];    }
		// RestoreEnemySkill clears this again one frame after it rebuilds an enemy's skill
		// actions. Readers that check it later than one frame after RestoreEnemyData therefore see
		// false.
		set { boolean[(int)Index_Bool.OVERWRITE_TURN_ELAPSED_ENEMYSKILL] = value; }
	}
	
	// 各ユニットのスキルアイコンの表示非表示
	public static bool isOverwriteSkillIconShow
	{
		get { return boolean[(int)Index_Bool.RESTORE_SKILLICON_SHOW];    }
		set { boolean[(int)Index_Bool.RESTORE_SKILLICON_SHOW] = value; }
	}

	// 出現カードタイマーの処理を有効にするかどうか
	public static bool isShowTimer
	{
		// Load sets this true only for a resume before solitaire outside an active skill, and
		// false in the other two resume branches. ResetBool sets it true.
		get { return boolean[(int)Index_Bool.SHOW_TIMER];    }
		set { boolean[(int)Index_Bool.SHOW_TIMER] = value; }
	}
	
	// 出現カード(ドロップ品)の値を上書きする
	public static bool isOverwriteNumberDropItem
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_NUM_DROPITEM];    }
		set { boolean[(int)Index_Bool.OVERWRITE_NUM_DROPITEM] = value; }
	}


	/// <summary>
	/// In this class only ResetBool writes this flag, always to false.
	/// </summary>
	public static bool isDisableRefreshSkillIconShow
	{
		get { return boolean[(int)Index_Bool.DISABLE_REFRESH_SKILLICON_SHOW]; }
		set { boolean[(int)Index_Bool.DISABLE_REFRESH_SKILLICON_SHOW] = value; }
	}


	// ユニットスタンを上書き
	public static bool isOverwriteUnitStun
	{
		get { return boolean[(int)Index_Bool.OVERWRITE_UNIT_STUN]; }
		set { boolean[(int)Index_Bool.OVERWRITE_UNIT_STUN] = value; }
	}

#endregion 開始時のみ

	#endregion
	
	#endregion

	#region メソッド

	// PlayerPrefsへの書き込みを定期的に確認する
	private static IEnumerator Update ()
	{
		// Runs for the rest of the session once the first written Save starts it. The dirty flag
		// is cleared before SavePack, so a Save made after this point marks a new write. Because
		// Save only edits localData, a burst of calls, for example five within 0.1 seconds,
		// produces one write holding the state of the last call.
		while (true)
		{
			if (needsWriteData)
			{
				needsWriteData = false;
				SavePack ();
			}
			yield return new WaitForSeconds (TIME_INTERVAL_CHECK_WRITERESUME_TO_PLAYERPREFS);
		}
	}

	// 引数付きコンストラクタで配列の要素を生成する
	private static T[] CreateArray<T> (int length, params object[] parameters)
	{
		// Picks the public constructor whose parameter types equal the runtime types of the given
		// arguments and invokes it once per element, so every element is a separate instance. With
		// no arguments this is the parameterless constructor. Value types such as int and bool
		// expose none, so the lookup returns null and the array keeps default values, for example
		// 58 zeros for cardIndexes. A null argument would throw on GetType.
		T[] array = new T[length];

		Type[] types = new Type[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			types [i] = parameters [i].GetType ();
		}

		ConstructorInfo constructor = typeof(T).GetConstructor (types);
		if (constructor != null)
		{
			for (int i = 0; i < length; i++)
			{
				array [i] = (T)constructor.Invoke (parameters);
			}
		}

		return array;
	}

	/// <summary>指定したタイミングで中断データを保存する</summary>
	public static void Save (SavePoint timing)
	{
		// Stops before touching any state while IS_STAGE_2_1_CLEAR is false, or after a
		// NETWORK_ERROR save point until Load clears isStopSave. Otherwise every call, whatever
		// the timing, stamps localData.time with Time.fixedTime and refreshes the drop counts.
		if (!IsActiveResumeInTutorial ())
		{
			return;
		}

		if (isStopSave)
		{
			return;
		}

		bool isWrite = true;
		localData.time = Time.fixedTime;
		ResumeSaveManager.SaveDropItemNumber ();

		// Each case sets the resume phase flags and copies only the state that can have changed at
		// that point. Before-solitaire points set isResume_BeforeSolitaireStart and the solitaire
		// points set isResume_AfterSolitaireStart. CREATE_ENEMYWAVE, SELECT_ENEMYSKILL and
		// SET_RANDOM leave both flags as they were.
		switch (timing)
		{
			// A snapshot taken at a new game or wave has isSavedEnemyStatus false, which is the
			// condition Load checks before it sets isOverwriteEnemyStatus. CREATE_ENEMYWAVE later
			// raises the flag again through SaveEnemyStatus.
			case SavePoint.GAME_START:
				localData.isSavedEnemyStatus = false;
				localData.isResume_BeforeSolitaireStart = true;
				localData.isResume_AfterSolitaireStart = false;
				break;

			case SavePoint.WAVE:
				localData.isSavedEnemyStatus = false;
				localData.isResume_BeforeSolitaireStart = true;
				localData.isResume_AfterSolitaireStart = false;
				ResumeSaveManager.SaveWaveID ();
				break;

			case SavePoint.CREATE_ENEMYWAVE:
				ResumeSaveManager.SaveEnemyStatus ();
				break;

			case SavePoint.SELECT_ENEMYSKILL:
				ResumeSaveManager.SaveEnemySkillID ();
				break;

			case SavePoint.CREATE_FIELDCARD:
				// The three points with this check skip the write when the same timing was the
				// last one written, so repeated calls keep the first snapshot. For example, two
				// CREATE_FIELDCARD calls in a row copy state only once; any other written timing
				// in between rearms the check.
				if (timing == previousSavePoint)
				{
					isWrite = false;
				}
				else
				{
					localData.isResume_BeforeSolitaireStart = true;
					localData.isResume_AfterSolitaireStart = false;
					// A fresh field deal restarts the draw count at 0 before the full card, enemy,
					// player and unit snapshot is taken.
					localData.numGetFieldCard = 0;
					ResumeSaveManager.SaveCardIndexes ();
					ResumeSaveManager.SaveEnemyStatus ();
					ResumeSaveManager.SavePlayerData ();
					ResumeSaveManager.SaveUnitData ();
				}
				break;

			case SavePoint.SET_LUCKY:
				localData.isResume_BeforeSolitaireStart = true;
				localData.isResume_AfterSolitaireStart = false;
				ResumeSaveManager.SaveLuckyIndex ();
				break;

			case SavePoint.ACTIVESKILL_START:
				localData.isResume_BeforeSolitaireStart = true;
				localData.isResume_AfterSolitaireStart = false;
				// Marks the snapshot as taken during skill use, which makes Load restart at skill
				// use. ACTIVESKILL_END below takes the same card, enemy and player snapshot
				// without the touched skill icon.
				localData.isResume_DuringActiveSkillUse = true;
				ResumeSaveManager.SaveCardIndexes ();
				ResumeSaveManager.SaveEnemyStatus ();
				ResumeSaveManager.SavePlayerData ();
				ResumeSaveManager.SaveTouchSkillIconID ();
				break;

			case SavePoint.ACTIVESKILL_END:
				localData.isResume_BeforeSolitaireStart = true;
				localData.isResume_AfterSolitaireStart = false;
				localData.isResume_DuringActiveSkillUse = false;
				ResumeSaveManager.SaveCardIndexes ();
				ResumeSaveManager.SaveEnemyStatus ();
				ResumeSaveManager.SavePlayerData ();
				break;

			case SavePoint.START_SOLITAIRE:
				if (timing == previousSavePoint)
				{
					isWrite = false;
				}
				else
				{
					// Entering solitaire marks the card indexes unsaved. Load then leaves
					// isOverwirteCardIndex off for snapshots from here on, until another point
					// calls SaveCardIndexes.
					localData.isSavedCard = false;
					localData.isResume_BeforeSolitaireStart = false;
					localData.isResume_AfterSolitaireStart = true;
					ResumeSaveManager.SaveEnemyStatus ();
				}
				break;

			case SavePoint.GET_FIELDCARD:
				localData.isResume_BeforeSolitaireStart = false;
				localData.isResume_AfterSolitaireStart = true;
				ResumeSaveManager.SaveUnitData ();
				ResumeSaveManager.SavePlayerData ();
				ResumeSaveManager.SaveGetFieldCardNum ();
				break;

			case SavePoint.GET_STOCKCARD:
				localData.isResume_BeforeSolitaireStart = false;
				localData.isResume_AfterSolitaireStart = true;
				ResumeSaveManager.SaveUnitData ();
				ResumeSaveManager.SavePlayerData ();
				ResumeSaveManager.SaveGetStockCardNum ();
				break;

			case SavePoint.END_SOLITAIRE:
				if (timing == previousSavePoint)
				{
					isWrite = false;
				}
				else
				{
					localData.isResume_BeforeSolitaireStart = false;
					localData.isResume_AfterSolitaireStart = true;
					ResumeSaveManager.SaveEnemyStatus ();
					ResumeSaveManager.SaveUnitData ();
					ResumeSaveManager.SaveGetFieldCardNum ();
					ResumeSaveManager.SaveGetStockCardNum ();
				}
				break;

			// Only switches the phase to after-solitaire. No game state is copied, so the previous
			// snapshot's values remain.
			case SavePoint.PLAYER_DEAD:
				localData.isResume_BeforeSolitaireStart = false;
				localData.isResume_AfterSolitaireStart = true;
				break;

			case SavePoint.CONTINUE:
				localData.isResume_BeforeSolitaireStart = true;
				localData.isResume_AfterSolitaireStart = false;
				ResumeSaveManager.SavePlayerData ();
				break;

			// GAME_END and NETWORK_ERROR clear the phase, wave and saved flags of both copies, and
			// the cleared localData is still handed to the writer below. NETWORK_ERROR also blocks
			// every further Save until Load runs.
			case SavePoint.GAME_END:
				localData.Clean ();
				globalData.Clean ();
				break;

			case SavePoint.SET_RANDOM:
				ResumeSaveManager.SaveSealedUnitIndex ();
				ResumeSaveManager.SaveSealedBoostIndex ();
				break;

			case SavePoint.NETWORK_ERROR:
				isStopSave = true;
				localData.Clean ();
				globalData.Clean ();
				break;

			// A timing not listed, including NONE, logs an error and returns before anything is
			// marked for writing.
			default:
				Debug.LogError ("不正なtiming");
				return;
		}

		// Records the timing on the snapshot and as previousSavePoint for the duplicate checks
		// above, then marks the data dirty. The writer coroutine is started through
		// CoroutineManager; isCalledUpdate keeps later saves from starting a second loop.
		if (isWrite)
		{
			localData.savePoint = timing;
			needsWriteData = true;
			previousSavePoint = timing;

			if (!isCalledUpdate)
			{
				isCalledUpdate = true;
				CoroutineManager.Start (Update ());
			}
		}
	}

	// データクラスのフィールド数の合計
	public static int GetFieldNum ()
	{
		// Sums the public fields, as reported by reflection, of the five snapshot types.
		// ResumeData.Init stores this sum in num_field and CheckCorruption compares it against the
		// current sum. Adding or removing a public field in any of these types therefore makes a
		// num_field computed before the change fail the check.
		int num = 0;
		num += typeof(ResumeData).GetFields ().Length;
		num += typeof(EnemyDataPrefs).GetFields ().Length;
		num += typeof(UnitDataPrefs).GetFields ().Length;
		num += typeof(PlayerDataPrefs).GetFields ().Length;
		num += typeof(OtherDataPrefs).GetFields ().Length;
		return num;
	}

	// データが壊れているかどうか
	private static bool CheckCorruption (ResumeData data)
	{
		// Returns true at the first rule that fails, logging which one. It first checks structure:
		// the field count, then the array lengths of the first enemy, the player and the first
		// unit against their Index enums, where a null or empty array passes. It also requires a
		// cardIndexes length of exactly 58. Value ranges are checked afterwards, and only for
		// parts whose saved flag is set.
		LHDebug.Log ("Resume データ構成チェック　開始");

		if (data.num_field != GetFieldNum ())
		{
			Debug.LogError ("ResumeData 変数の個数が一致しません");
			Debug.LogError ("data.num_field =　" + data.num_field);
			Debug.LogError ("GetFieldNum()" + GetFieldNum ());
			return true;
		}

		if (data.enemyDatas == null)
		{
			Debug.LogError ("enemyDatas null");
		}
		else
		{
			// Only element 0 of the enemy array is size-checked here; the other enemies are
			// reached only through the value rules below.
			if (!IsEmpty (data.enemyDatas [0].value_bool) && data.enemyDatas [0].value_bool.Length != (int)EnemyDataPrefs.Index_Bool.MAX)
			{
				Debug.LogError ("bool配列サイズが一致しません");
				return true;
			}
			if (!IsEmpty (data.enemyDatas [0].value_int) && data.enemyDatas [0].value_int.Length != (int)EnemyDataPrefs.Index_Int.MAX)
			{
				Debug.LogError ("int配列サイズが一致しません");
				return true;
			}
			if (!IsEmpty (data.enemyDatas [0].value_float) && data.enemyDatas [0].value_float.Length != (int)EnemyDataPrefs.Index_Float.MAX)
			{
				Debug.LogError ("float配列サイズが一致しません");
				return true;
			}
			if (!IsEmpty (data.enemyDatas [0].value_string) && data.enemyDatas [0].value_string.Length != (int)EnemyDataPrefs.Index_String.MAX)
			{
				Debug.LogError ("string配列サイズが一致しません");
				return true;
			}
		}

		if (data.playerData == null)
		{
			Debug.LogError ("playerData null");
		}
		else
		{
			if (!IsEmpty (data.playerData.value_bool) && data.playerData.value_bool.Length != (int)PlayerDataPrefs.Index_Bool.MAX)
			{
				Debug.LogError ("bool配列サイズが一致しません");
				return true;
			}
			if (!IsEmpty (data.playerData.value_int) && data.playerData.value_int.Length != (int)PlayerDataPrefs.Index_Int.MAX)
			{
				Debug.LogError ("int配列サイズが一致しません");
				return true;
			}
			if (!IsEmpty (data.playerData.value_float) && data.playerData.value_float.Length != (int)PlayerDataPrefs.Index_Float.MAX)
			{
				Debug.LogError ("float配列サイズが一致しません");
				return true;
			}
			if (!IsEmpty (data.playerData.value_string) && data.playerData.value_string.Length != (int)PlayerDataPrefs.Index_String.MAX)
			{
				Debug.LogError ("string配列サイズが一致しません");
				return true;
			}
		}

		if (data.unitDatas == null)
		{
			Debug.LogError ("unitDatas null");
		}
		else
		{
			if (!IsEmpty (data.unitDatas [0].value_bool) && data.unitDatas [0].value_bool.Length != (int)UnitDataPrefs.Index_Bool.MAX)
			{
				Debug.LogError ("bool配列サイズが一致しません");
				return true;
			}
			if (!IsEmpty (data.unitDatas [0].value_int) && data.unitDatas [0].value_int.Length != (int)UnitDataPrefs.Index_Int.MAX)
			{
				Debug.LogError ("int配列サイズが一致しません");
				return true;
			}
			if (!IsEmpty (data.unitDatas [0].value_float) && data.unitDatas [0].value_float.Length != (int)UnitDataPrefs.Index_Float.MAX)
			{
				Debug.LogError ("float配列サイズが一致しません");
				return true;
			}
			if (!IsEmpty (data.unitDatas [0].value_string) && data.unitDatas [0].value_string.Length != (int)UnitDataPrefs.Index_String.MAX)
			{
				Debug.LogError ("string配列サイズが一致しません");
				return true;
			}
		}

		// 58 is the length ResumeData.Init gives cardIndexes, so a snapshot with any other length
		// is rejected.
		if (data.cardIndexes.Length != 58)
		{
			Debug.LogError ("カードインデックスサイズが一致しません");
			return true;
		}

		LHDebug.Log ("Resume データ構成チェック　終了");

		LHDebug.Log ("Resume 値の範囲チェック　開始");

		if (data.isSavedPlayer)
		{
			// Example: a stored max HP of 100 with current HP 120 fails here, while equal values
			// pass. Only the first status ID is checked for a negative value.
			if (data.playerData.GetInt (PlayerDataPrefs.Index_Int.HP_MAX) < data.playerData.GetInt (PlayerDataPrefs.Index_Int.HP_NOW))
			{
				Debug.LogError ("最大HPより現在HPのほうが高い");
				return true;
			}
			if (data.playerData.GetInt (PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_1) < 0)
			{
				Debug.LogError ("IDが負");
				return true;
			}
		}

		if (data.isSavedUnit)
		{
			// Walks all six unit slots and rejects a negative skill count or a unit flagged BOOST
			// without ATTACK.
			for (int i = 0; i < 6; i++)
			{
				UnitDataPrefs unit = data.unitDatas [i];
				if (unit.GetInt (UnitDataPrefs.Index_Int.SKILLCOUNT) < 0)
				{
					Debug.LogError ("スキルカウントの値が負");
					return true;
				}
				if (unit.GetBool (UnitDataPrefs.Index_Bool.BOOST) && !unit.GetBool (UnitDataPrefs.Index_Bool.ATTACK))
				{
					Debug.LogError ("ブーストを取っているのにユニットカードを取っていない");
					return true;
				}
			}
		}

		if (data.isSavedEnemyStatus)
		{
			// Every enemy slot is checked, including slots the current wave does not use. Stale
			// values left there by an earlier, larger wave are checked too.
			for (int i = 0; i < data.enemyDatas.Length; i++)
			{
				EnemyDataPrefs enemy = data.enemyDatas [i];
				if (enemy.GetInt (EnemyDataPrefs.Index_Int.HP_MAX) < enemy.GetInt (EnemyDataPrefs.Index_Int.HP_NOW))
				{
					Debug.LogError ("最大HPより現在HPのほうが高い");
					return true;
				}
				if (enemy.GetInt (EnemyDataPrefs.Index_Int.TURN) < 0)
				{
					Debug.LogError ("ターン数が負");
					return true;
				}
			}
		}

		LHDebug.Log ("Resume 値の範囲チェック　終了");
		return false;
	}

	// データが壊れていた時
	private static void OnResumeDataCorrupted ()
	{
		// Deletes the four stored keys and replaces both in-memory copies with fresh ResumeData,
		// whose phase flags are false. The rest of Load therefore sees no resume.
		Debug.LogError ("OnResumeDataCorrupted");
		Debug.LogError ("Resumeデータが壊れているので削除します");
		CleanPlayerPrefs ();
		globalData = new ResumeData ();
		localData = new ResumeData ();
	}

	// PlayerPrefsのデータを削除する
	private static void CleanPlayerPrefs ()
	{
		// Removes every key yielded by CLASS_KEY_DATAS, which are the same four keys SavePack
		// writes.
		Debug.LogWarning ("Resume情報をPlayerPrefsから削除しました");
		foreach (string key in KEY_DATAS)
		{
			PlayerPrefs.DeleteKey (key);
		}
	}

	// 一時データを削除する
	private static void CleanTemporaryData ()
	{
		// Drops both in-memory snapshots without touching PlayerPrefs.
		globalData = new ResumeData ();
		localData = new ResumeData ();
	}

	/// <summary>
	/// Wipes both the stored keys and the in-memory snapshots. Unlike Save with GAME_END it
	/// schedules no write, and it leaves isStopSave as it is.
	/// </summary>
	public static void Clean ()
	{
		CleanPlayerPrefs ();
		CleanTemporaryData ();
	}

	// データをパックしてPlayerPrefsに書き込む
	private static void SavePack ()
	{
		// Packs each of the four parts of localData separately and stores each under its own key.
		// Load needs all four keys, so a session that never reached SavePack leaves nothing to
		// resume.
		string player	= Pack (localData.playerData);
		string unit		= Pack (localData.unitDatas);
		string enemy	= Pack (localData.enemyDatas);
		string other	= Pack (localData.otherData);

		PlayerPrefs.SetString (KEY_DATAS [DataPrefIndex.PLAYER],	player);
		PlayerPrefs.SetString (KEY_DATAS [DataPrefIndex.UNIT],		unit);
		PlayerPrefs.SetString (KEY_DATAS [DataPrefIndex.ENEMY],		enemy);
		PlayerPrefs.SetString (KEY_DATAS [DataPrefIndex.OTHER],		other);
	}

	/// <summary>
	/// Shared by SavePack and LoadUnpack. Both sides go through NetworkPackerWrapper, so they use
	/// the same packing type and token.
	/// </summary>
	public static string Pack (object obj)
	{
		return NetworkPackerWrapper.Pack (obj);
	}

	/// <summary>
	/// Throws when the packer yields null; see NetworkPackerWrapper.Unpack.
	/// </summary>
	public static T Unpack<T> (string text)
	{
		return NetworkPackerWrapper.Unpack<T> (text);
	}

	// PlayerPrefsからデータを読み込んでUnpackする
	private static void LoadUnpack ()
	{
		// Requires all four keys. If any one is missing, globalData is replaced with an empty
		// snapshot and localData is left as it was, so nothing is restored.
		DataPrefIndex[] indexes = new DataPrefIndex[] { DataPrefIndex.PLAYER, DataPrefIndex.UNIT, DataPrefIndex.ENEMY, DataPrefIndex.OTHER };

		bool hasNoData = false;
		foreach (DataPrefIndex index in indexes)
		{
			if (!PlayerPrefs.HasKey (KEY_DATAS [index]))
			{
				Debug.Log ("not has " + KEY_DATAS [index]);
				hasNoData = true;
				break;
			}
		}

		if (hasNoData)
		{
			Debug.LogError ("hasNoData:" + hasNoData);
			LHDebug.LogWarning ("PlayerPrefsにResumeデータが存在しません");
			globalData = new ResumeData ();
			return;
		}

		// Each text is unpacked twice so that localData and globalData get separate objects. Later
		// saves edit localData while restore code still reads the loaded values from globalData.
		foreach (DataPrefIndex index in indexes)
		{
			string key = KEY_DATAS [index];
			Debug.LogWarning ("データ有り");
			string text = PlayerPrefs.GetString (key);

			try
			{
				switch (index)
				{
					case DataPrefIndex.PLAYER:
						localData.playerData = Unpack<PlayerDataPrefs> (text);
						globalData.playerData = Unpack<PlayerDataPrefs> (text);
						break;
					case DataPrefIndex.UNIT:
						localData.unitDatas = Unpack<UnitDataPrefsArray> (text);
						globalData.unitDatas = Unpack<UnitDataPrefsArray> (text);
						break;
					case DataPrefIndex.ENEMY:
						localData.enemyDatas = Unpack<EnemyDataPrefsArray> (text);
						globalData.enemyDatas = Unpack<EnemyDataPrefsArray> (text);
						break;
					case DataPrefIndex.OTHER:
						localData.otherData = Unpack<OtherDataPrefs> (text);
						globalData.otherData = Unpack<OtherDataPrefs> (text);
						break;
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				// Only ArgumentOutOfRangeException is handled here. It wipes both copies and the
				// keys, and the loop then goes on unpacking the remaining keys into the fresh
				// objects. The Exception that NetworkPackerWrapper.Unpack throws on a null result
				// is not caught here and propagates out of Load.
				Debug.LogError ("Resumeデータが壊れています(データサイズが大きすぎる / データサイズが変わった)");
				OnResumeDataCorrupted ();
			}
		}

		// The rules run on localData. Both copies come from the same text, so a failure discards
		// both.
		if (CheckCorruption (localData))
		{
			OnResumeDataCorrupted ();
		}
	}

	/// <summary>中断データを読み込み、復帰の設定をする</summary>
	public static void Load ()
	{
		// Does nothing while IS_STAGE_2_1_CLEAR is false. Otherwise it marks the data loaded and
		// re-enables saving before reading, so saves work again after a NETWORK_ERROR.
		if (!IsActiveResumeInTutorial ())
		{
			return;
		}

		isLoaded = true;
		isStopSave = false;
		LoadUnpack ();

		// Load writes only the flags named here and leaves the rest untouched; ResetBool is what
		// puts its flags back to their defaults.
		if (isResume)
		{
			isActive_BgAnimation				= false;
			isOverwriteLuckyIndex				= true;
			isOverwriteGetFieldCardNum			= true;
			isOverwriteGetStockCardNum			= true;
			isOverwriteIndexUnitSealed			= true;
			isOverwriteIndexBoostSealed			= true;
			isOverwriteEnemySkillTurnElapsed	= true;
			isOverwriteNumberDropItem			= true;
			isOverwriteUnitStun					= true;

			// There are three restart modes. Before solitaire during an active skill, play resumes
			// at skill use with the touched icon restored and no timer. Before solitaire
			// otherwise, the field area is set in directly without the card fade and with the
			// timer. After solitaire, play resumes at the attack phase with the fade, the attack
			// state and the skill icons restored and no timer.
			if (isResume_Before_SolitairePlay)
			{
				if (isResume_DuringActiveSkillUse)
				{
					isStartAtActiveSkillUse			= true;
					isOverwriteIndexTouchSkillIcon	= true;
					isShowTimer						= false;
				}
				else
				{
					isActive_FieldCardFadeIn		= false;
					isStartAtAttackPhase			= false;
					isSetFieldCardAreaIn			= true;
					isOverwriteUnitAttackState		= false;
					isOverwriteSkillIconShow		= false;
					isShowTimer						= true;
				}
			}
			else
			{
				isActive_FieldCardFadeIn		= true;
				isStartAtAttackPhase			= true;
				isSetFieldCardAreaIn			= false;
				isOverwriteUnitAttackState		= true;
				isOverwriteSkillIconShow		= true;
				isShowTimer						= false;
			}
		}

		// These restore flags follow the saved flags of the snapshot and are set even when
		// isResume is false.
		if (globalData.isSavedCard)
		{
			isOverwirteCardIndex = true;
		}

		if (globalData.isSavedEnemyStatus)
		{
			isOverwriteEnemyStatus = true;
		}

		if (globalData.isSavedEnemySkillID)
		{
			isOverwriteEnemySkillID = true;
		}

		if (globalData.isSavedUnit)
		{
			isOverwriteUnitSkillCount = true;
		}

		// A wave index above 0 restores the wave and skips the opening; index 0, the value Init
		// and Clean give, lets the opening play. Example: a snapshot saved at wave 2 sets all
		// three flags.
		if (globalData.index_wave > 0)
		{
			isSkipOpeningScenario	= true;
			isOverwirteWaveID		= true;
			isDisableShowWaveID		= true;
		}

		if (globalData.isSavedPlayer)
		{
			isOverwritePlayer = true;
		}
	}

	/// <summary>
	/// Treats null and zero length alike. CheckCorruption uses it so that a null array passes the
	/// size checks instead of throwing.
	/// </summary>
	private static bool IsEmpty<T> (T[] array)
	{
		return array == null || array.Length == 0;
	}

	// 真偽値を初期状態に戻す
	public static void ResetBool ()
	{
		// Puts the flags it lists back to their battle defaults: false, except background
		// animation, field card fade-in and the timer, which become true.
		isChange_CardSetting_ToGameBeginning	= false;
		isOverwirteCardIndex					= false;
		isOverwritePlayer						= false;
		isOverwirteWaveID						= false;
		isOverwriteEnemyStatus					= false;
		isOverwriteUnitAttackState				= false;
		isOverwriteUnitSkillCount				= false;
		isOverwriteLuckyIndex					= false;
		isOverwriteIndexTouchSkillIcon			= false;
		isOverwriteGetFieldCardNum				= false;
		isOverwriteGetStockCardNum				= false;
		isOverwriteEnemySkillTurnElapsed		= false;
		isOverwriteNumberDropItem				= false;
		isOverwriteSkillIconShow				= false;
		isOverwriteUnitStun						= false;
		isSetFieldCardAreaIn					= false;
		isStartAtAttackPhase					= false;
		isStartAtActiveSkillUse					= false;
		isActive_BgAnimation					= true;
		isActive_FieldCardFadeIn				= true;
		isDisableShowWaveID						= false;
		isDisableRefreshSkillIconShow			= false;
		isSkipOpeningScenario					= false;
		isShowTimer								= true;
	}

	/// <summary>
	/// Discards only globalData, so isResume turns false and restore code sees an empty snapshot.
	/// localData, the stored keys and isLoaded stay as they were.
	/// </summary>
	public static void Stop ()
	{
		globalData = new ResumeData ();
	}

	#endregion メソッド

	#region インナークラス

	// PlayerPrefs データ構造
	public abstract class DataPrefsBase
	{
		/// <summary>
		/// The four typed arrays hold one value per enum entry of the subclass, addressed by
		/// casting the enum to int. The base constructor calls InitArray, so each subclass sizes
		/// its arrays on construction, for example 14 ints and 13 floats for the player.
		/// </summary>
		public int[] value_int;
		public bool[] value_bool;
		public float[] value_float;
		public string[] value_string;

		/// <summary>
		/// Overrides run from the base constructor, before the subclass constructor body, so they
		/// must not depend on anything that body sets.
		/// </summary>
		protected abstract void InitArray (string key);

		public DataPrefsBase ()
		{	
			string text = string.Empty;
			InitArray (text);	
		}
	}

	// プレイヤー情報
	public class PlayerDataPrefs : DataPrefsBase
	{
		// bool
		public enum Index_Bool
		{
			/// <summary>
			/// With MAX as the only entry, the player bool array has length 0.
			/// </summary>
			MAX
		}
		// int
		public enum Index_Int
		{
			HP_NOW,							// プレイヤー：HP_今
			HP_MAX,							// プレイヤー：HP_最大
			ID_STATUSAILEMENT_1,			// プレイヤー：状態異常_ID_1
			ID_STATUSAILEMENT_2,			// プレイヤー：状態異常_ID_2
			ID_STATUSAILEMENT_3,			// プレイヤー：状態異常_ID_3
			ID_STATUSAILEMENT_4,			// プレイヤー：状態異常_ID_4
			ID_STATUSAILEMENT_5,			// プレイヤー：状態異常_ID_5
			ID_STATUSAILEMENT_6,			// プレイヤー：状態異常_ID_6
			TURN_STATUSAILEMENT_1,			// プレイヤー：状態異常_ターン_1,
			TURN_STATUSAILEMENT_2,			// プレイヤー：状態異常_ターン_2,
			TURN_STATUSAILEMENT_3,			// プレイヤー：状態異常_ターン_3,
			TURN_STATUSAILEMENT_4,			// プレイヤー：状態異常_ターン_4,
			TURN_STATUSAILEMENT_5,			// プレイヤー：状態異常_ターン_5,
			TURN_STATUSAILEMENT_6,			// プレイヤー：状態異常_ターン_6,
			/// <summary>
			/// MAX is 14: two HP values plus six ID and six TURN entries, one of each per status
			/// slot.
			/// </summary>
			MAX
		}
		// string
		public enum Index_String
		{
			MAX
		}
		// float
		public enum Index_Float
		{
			VALUE_STATUSAILEMENT_1,			// プレイヤー：状態異常_値_1,
			VALUE_STATUSAILEMENT_2,			// プレイヤー：状態異常_値_2,
			VALUE_STATUSAILEMENT_3,			// プレイヤー：状態異常_値_3,
			VALUE_STATUSAILEMENT_4,			// プレイヤー：状態異常_値_4,
			VALUE_STATUSAILEMENT_5,			// プレイヤー：状態異常_値_5,
			VALUE_STATUSAILEMENT_6,			// プレイヤー：状態異常_値_6,
											
			PROBABILITY_DARK,				// プレイヤー：闇状態になる確率*100
			PROBABILITY_PARALYZE,			// プレイヤー：麻痺状態になる確率*100
			PROBABILITY_PETRIFY,			// プレイヤー：石化状態になる確率*100
			PROBABILITY_POISON,				// プレイヤー：毒状態になる確率*100
			PROBABILITY_SEAL,				// プレイヤー：封印状態になる確率*100
			PROBABILITY_ALL,				// プレイヤー：状態異常になる確率*100いずれか
			PROBABILITY_BAD_STATUS,			// プレイヤー：状態異常になる確率*100怒り封印込

            /// <summary>
            /// MAX is 13: six status values and seven probabilities.
            /// </summary>
            MAX
			
		}
		
		public PlayerDataPrefs() {
		}
		
		protected override void InitArray (string key)
		{
			value_bool 		= new bool	[(int)Index_Bool.MAX];
			value_int 		= new int	[(int)Index_Int.MAX];
			value_float 	= new float	[(int)Index_Float.MAX];
			value_string	= new string[(int)Index_String.MAX];
		}

		/// <summary>書き込む値を設定する</summary>
		public void CopyFrom (DeckData src)
		{
			// Copies only current and total HP; SavePlayerData fills the status entries after this
			// call.
			SetInt(Index_Int.HP_NOW, src.curHp);
			SetInt(Index_Int.HP_MAX, src.totalHp);
		}
		
		// ゲッター
		public string GetString	(Index_String id)	{ return value_string	[(int)id]; }
	 	/// <summary>
	 	/// Unlike EnemyDataPrefs.GetInt there is no range check, so an id outside the array throws
	 	/// IndexOutOfRangeException.
	 	/// </summary>
	 	public int GetInt		(Index_Int id)    	{ return value_int		[(int)id]; }
		public float GetFloat	(Index_Float id)	{ return value_float	[(int)id]; }
		
		// セッター
		public void SetString	(Index_String id, string value)	{ value_string	[(int)id] = value; }
		public void SetInt		(Index_Int id, int value)    	{ value_int		[(int)id] = value; }
		public void SetFloat	(Index_Float id, float value)	{ value_float	[(int)id] = value; }
	}
	
	// ユニット情報 配列
	public class UnitDataPrefsArray
	{
		public UnitDataPrefs[] unitDatas;
		
		public UnitDataPrefsArray ()
		{
			// Holds six units, the count that CheckCorruption, RestoreSkillIconShow and the other
			// unit loops index directly. Each slot is a separate UnitDataPrefs built by
			// CreateArray.
			unitDatas	= CreateArray<UnitDataPrefs> (6);
		}
		
		// インデクサ
		// こうすると配列としてアクセスできる
		public UnitDataPrefs this[int index]
		{
			get { return unitDatas[index]; }
			set { unitDatas[index] = value; }
		}
	
		
		public int Length { get { return unitDatas.Length; } }
	}
	
	// ユニット情報
	public class UnitDataPrefs : DataPrefsBase
	{
		// bool
		public enum Index_Bool
		{
			ATTACK,								// ユニット：攻撃時
			BOOST,								// ユニット：ブースト時
			CRITICAL,							// ユニット：クリティカル時
			MAX
		}
		// int
		public enum Index_Int
		{
			SKILLCOUNT,					// ユニット：現在のスキルカウント
			MAX
		}
		// string
		public enum Index_String
		{
			MAX
		}
		// float
		public enum Index_Float
		{
			MAX
		}

		/// <summary>
		/// Holds three bools and one int per unit; the float and string arrays are empty.
		/// </summary>
		protected override void InitArray (string key)
		{
			value_bool 		= new bool	[(int)Index_Bool.MAX];
			value_int 		= new int	[(int)Index_Int.MAX];
			value_float 	= new float	[(int)Index_Float.MAX];
			value_string	= new string[(int)Index_String.MAX];
		}

		/// <summary>書き込む値を設定する</summary>
		public void CopyFrom (CardData src)
		{
			
			// IsSpecial is stored as BOOST, and CheckCorruption rejects a unit whose BOOST is set
			// without ATTACK.
			SetInt(Index_Int.SKILLCOUNT, src.skillCount);
			SetBool(Index_Bool.ATTACK,	 src.IsAttack);
			SetBool(Index_Bool.BOOST,	 src.IsSpecial);
			SetBool(Index_Bool.CRITICAL, src.IsCritical());

		}
		
		// ゲッター
		public string GetString	(Index_String id)	{ return value_string	[(int)id]; }
	 	public int GetInt		(Index_Int id)		{ return value_int		[(int)id]; }
		public float GetFloat	(Index_Float id)	{ return value_float	[(int)id]; }
		public bool GetBool		(Index_Bool id)		{ return value_bool		[(int)id]; }
		
		// セッター
		public void SetString	(Index_String id, string value)	{ value_string	[(int)id] = value; }
		public void SetInt		(Index_Int id,    int value)	{ value_int		[(int)id] = value; }
		public void SetFloat	(Index_Float id,  float value)	{ value_float	[(int)id] = value; }
		public void SetBool		(Index_Bool id,  bool value)	{ value_bool	[(int)id] = value; }
	}


	// エネミー情報 配列
	public class EnemyDataPrefsArray
	{
		public EnemyDataPrefs[] enemyDatas;

		public EnemyDataPrefsArray()
		{
			// MAX_ENEMY slots exist whatever the wave size; SaveEnemyStatus fills only as many
			// slots as the wave has enemies.
			enemyDatas = CreateArray<EnemyDataPrefs>(MAX_ENEMY);
		}

		// インデクサ
		// こうすると配列としてアクセスできる
		public EnemyDataPrefs this[int index]
		{
			get { return enemyDatas[index]; }
			set { enemyDatas[index] = value; }
		}

		public int Length { get { return enemyDatas.Length; } }
	}

	// エネミー情報
	public class EnemyDataPrefs : DataPrefsBase
	{
		// bool
		public enum Index_Bool
		{
			MAX
		}
		// int
		public enum Index_Int
		{
			HP_NOW,								// エネミー：HP_現在
			HP_MAX,								// エネミー：HP_最大
			TURN,								// エネミー：ターン数
			ID_SKILL,							// エネミー：スキルID

			ENEMYSKILL_ID_01,	                // エネミー：スキルID_1
			ENEMYSKILL_ID_02,                   // エネミー：スキルID_2
			ENEMYSKILL_ID_03,                   // エネミー：スキルID_3

			ENEMYSKILL_TURN_ELAPSED_01,         // エネミー：経過ターン数_1
			ENEMYSKILL_TURN_ELAPSED_02,         // エネミー：経過ターン数_2
			ENEMYSKILL_TURN_ELAPSED_03,         // エネミー：経過ターン数_3

			STATUS_POISON_TURN,					// エネミー：状態異常：毒　経過ターン数	
			STATUS_PARALYZE_TURN,				// エネミー：状態異常：麻痺　経過ターン数
			STATUS_STUN_TURN,					// エネミー：状態異常：スタン　経過ターン数
			
			STATUS_POISON_INDEX_UNIT,			// エネミー：状態異常：毒　付与ユニットID
			STATUS_PARALYZE_INDEX_UNIT,			// エネミー：状態異常：麻痺　付与ユニットID
			STATUS_STUN_INDEX_UNIT,				// エネミー：状態異常：スタン　付与ユニットID

			MAX
		}
		// string
		public enum Index_String
		{
			MAX
		}
		// float
		public enum Index_Float
		{
			ENEMYSKILL_ACTION_TURN_VALUE_01,	// エネミー：ターン経過数と判定される値_1

			ENEMYSKILL_ACTION_TURN_VALUE_02,	// エネミー：ターン経過数と判定される値_2
			ENEMYSKILL_ACTION_TURN_VALUE_03,	// エネミー：ターン経過数と判定される値_3
			ENEMYSKILL_ACTION_TURN_VALUE_04,	// エネミー：ターン経過数と判定される値_4
			ENEMYSKILL_ACTION_TURN_VALUE_05,	// エネミー：ターン経過数と判定される値_5
			ENEMYSKILL_ACTION_TURN_VALUE_06,	// エネミー：ターン経過数と判定される値_6
			DAMAGE_POISON,						// エネミー：毒　で受けるダメージ
			
			MAX
		}

		/// <summary>
		/// Maps skill slots 0 to 2 onto the three ID entries. CopyFrom and RestoreEnemySkill both
		/// go through this table, so the slot order is the same when saving and restoring.
		/// </summary>
		public static readonly EnemyDataPrefs.Index_Int[] indexes_skillID
			= new EnemyDataPrefs.Index_Int[]
			{
                EnemyDataPrefs.Index_Int.ENEMYSKILL_ID_01,
                EnemyDataPrefs.Index_Int.ENEMYSKILL_ID_02,
                EnemyDataPrefs.Index_Int.ENEMYSKILL_ID_03
            };

		/// <summary>
		/// Uses the same slot order for elapsed turns; RestoreEnemySkillTurnElapsed reads it with
		/// an action index of 0 to 2.
		/// </summary>
		public static readonly EnemyDataPrefs.Index_Int[] indexes_skillTurnElapsed
			= new EnemyDataPrefs.Index_Int[]
			{
				EnemyDataPrefs.Index_Int.ENEMYSKILL_TURN_ELAPSED_01,
				EnemyDataPrefs.Index_Int.ENEMYSKILL_TURN_ELAPSED_02,
				EnemyDataPrefs.Index_Int.ENEMYSKILL_TURN_ELAPSED_03
			};

		protected override void InitArray (string key)
		{
			value_bool 		= new bool		[(int)Index_Bool.MAX];
			// Holds 16 ints and 7 floats per enemy; the bool and string arrays are empty.
			value_int 		= new int		[(int)Index_Int.MAX];
			value_float 	= new float		[(int)Index_Float.MAX];
			value_string	= new string	[(int)Index_String.MAX];
		}

		/// <summary>書き込む値を設定する</summary>
		public void CopyFrom (EnemyData src)
		{
			// HP, max HP and turn are copied before the status checks below, so they are saved
			// even when the enemy has no status-ailment object. Skill slots and ailments are saved
			// only when it has one.
			SetInt(Index_Int.HP_NOW,	src.curHp);
			SetInt(Index_Int.HP_MAX,	src.maxHp);
			SetInt(Index_Int.TURN,		src.GetTurn());

			if (src == null ||
				src.statusAilement == null) {
				return;
			}

			Debug.Log("エネミースキル　保存");

			EnemySkillManager.SkillExecutionData skillActionData 
				= src.e_data;

            List<EnemySkillManager.SkillExecutionData.EnemySkillActionData> list
				= new List<EnemySkillManager.SkillExecutionData.EnemySkillActionData>();
			
			// All actions of all skill arrays are flattened into one list in enumeration order,
			// and only the first three are kept. Example: two actions fill slots 1 and 2, and slot
			// 3 gets ID 0 with 0 elapsed turns; a fourth action is dropped.
			foreach(EnemySkillManager.SkillExecutionData.EnemySkillActionDataArray skills in skillActionData.enemySkillActionDatas)
			{
				foreach(EnemySkillManager.SkillExecutionData.EnemySkillActionData action in skills.Resume_GetActionDatas())
				{
					list.Add(action);
				}
			}
			
			for(int i = 0; i < MAX_NUM_ENEMYSKILL; i++)
			{
                if ((list.Count <= i) ||
					(list[i] == null))
				{
					SetInt (indexes_skillID[i], 0);
					SetInt(indexes_skillTurnElapsed[i], 0);
				}
				else
				{
					int id_skill;
					int turnElapsed;
					list[i].Resume_GetSkill (out id_skill, out turnElapsed);
					SetInt (indexes_skillID[i], id_skill);
					SetInt(indexes_skillTurnElapsed[i], turnElapsed);
				}
			}

			// エネミー：状態異常
			EnemyStatusAilement.Data poison		= src.statusAilement.Resume_GetAilementData (EnemyStatusAilement.STATUS.POISON);
			EnemyStatusAilement.Data stun		= src.statusAilement.Resume_GetAilementData (EnemyStatusAilement.STATUS.STUN);
			EnemyStatusAilement.Data paralyze	= src.statusAilement.Resume_GetAilementData (EnemyStatusAilement.STATUS.PARALYZE);


			// The applying unit's index is written only for an active ailment, with -1 when no
			// unit is recorded. For an inactive ailment the slot keeps the value from an earlier
			// save. The remaining turns below are written in every case.
			if (src.statusAilement.IsAilement (EnemyStatusAilement.STATUS.POISON)) 
			{
				CardData card 	=  src.statusAilement.Resume_GetAilementData (EnemyStatusAilement.STATUS.POISON).skillUsedUnit;
				SetInt(Index_Int.STATUS_POISON_INDEX_UNIT, card == null ? -1 : card.index_unit);
			}
			
			if (src.statusAilement.IsAilement (EnemyStatusAilement.STATUS.STUN))
			{
				CardData card 	=  src.statusAilement.Resume_GetAilementData (EnemyStatusAilement.STATUS.STUN).skillUsedUnit;
				SetInt(Index_Int.STATUS_STUN_INDEX_UNIT, card == null ? -1 : card.index_unit);
			}

			if (src.statusAilement.IsAilement (EnemyStatusAilement.STATUS.PARALYZE))
			{
				CardData card 	=  src.statusAilement.Resume_GetAilementData (EnemyStatusAilement.STATUS.PARALYZE).skillUsedUnit;
				SetInt(Index_Int.STATUS_PARALYZE_INDEX_UNIT, card == null ? -1 : card.index_unit);
			}

			SetInt(Index_Int.STATUS_POISON_TURN, 	poison.turnleft);
			SetInt(Index_Int.STATUS_STUN_TURN, 	stun.turnleft);
			SetInt(Index_Int.STATUS_PARALYZE_TURN, paralyze.turnleft);
		}
		
		// ゲッター
		public string GetString	(Index_String id)	{ return value_string	[(int)id]; }
	 	/// <summary>
	 	/// Unlike the other getters, this one range-checks: it logs and returns 0 for an id outside
	 	/// value_int. Data unpacked with a shorter int array therefore reads as 0 instead of
	 	/// throwing.
	 	/// </summary>
	 	public int GetInt		(Index_Int id)
		{ 
			int index = (int)id;
			if (index < 0 || index >= value_int.Length)
			{
				Debug.LogError ("不正なid : value_int.Length = " + value_int.Length + ", index = " + index);
				return 0;
			}
			
			return value_int		[index];
		}
		public float GetFloat	(Index_Float id)	{ return value_float	[(int)id]; }
		
		// セッター
		public void SetString	(Index_String id, string value)	{ value_string	[(int)id] = value; }
		public void SetInt		(Index_Int id, int value)    	{ value_int		[(int)id] = value; }
		public void SetFloat	(Index_Float id, float value)	{ value_float	[(int)id] = value; }
	}

	// その他の値
	public class OtherDataPrefs
	{
		/// <summary>
		/// Holds every value that is not per player, unit or enemy. That covers the field count and
		/// save time, the saved flags Load checks, the resume phase, and single counters and
		/// indexes. ResumeData exposes each field through a property of the same name.
		/// </summary>
		[NonSerialized]public int 			num_field; 
		[NonSerialized]public float 		time; 
		
		// キャンセル用
		[NonSerialized]public bool 			isSavedPlayer;
		[NonSerialized]public bool 			isSavedCard;
		[NonSerialized]public bool 			isSavedEnemyStatus;
		[NonSerialized]public bool 			isSavedEnemySkillID;
		[NonSerialized]public bool 			isSavedUnit;
		[NonSerialized]public SavePoint 	savePoint;
		// 戦闘シーン中断時
		[NonSerialized]public bool 			isResume_BeforeSolitaireStart;
		[NonSerialized]public bool 			isResume_AfterSolitaireStart;

		// 戦闘中のスキルが発動しているか
		[NonSerialized]public bool			isResume_DuringActiveSkillUse;

		
		// ウェーブ番号
		[NonSerialized]public int			index_wave;		
		// カード上げ下げ
		[NonSerialized]public int[]			cardIndexes;
		// フィールドカードを引いた枚数
		[NonSerialized]public int			numGetFieldCard;
		// ストックカードを引いた枚数
		[NonSerialized]public int			numGetStockCard;
		// ラッキー
		[NonSerialized]public int			index_lucky;
		// ユニット、スペシャルユニットの出現ユニット index
		[NonSerialized]public int			index_unit_sealed;			// 封印対象スキルID
		[NonSerialized]public int			index_boost_sealed;			// 封印対象スペシャルスキルID
		// プレイヤーのスキル発動ボタンをタッチしたかどうか
		[NonSerialized]public int			index_touchSkillIconID;
		// ドロップ品
		[NonSerialized]public int			num_drop_money;
		[NonSerialized]public int			num_drop_unit;
		[NonSerialized]public int			num_drop_momongaPowerUP;
		// スキルの影響で増減する各値
		[NonSerialized]public StandBySkillManager.UnitCommonParam	standbySkillCorrectionParam_UnitCommon;	// 待機スキル
		// 各ユニットのスタンのオンオフ
		[NonSerialized]public bool[]		isUnitStun;
	}
	

	// データ
	public class ResumeData
	{
		// 敵情報
		public EnemyDataPrefsArray enemyDatas 		= new EnemyDataPrefsArray		();
		// プレイヤー情報
		public PlayerDataPrefs playerData			= new PlayerDataPrefs			();
		// ユニット情報
		public UnitDataPrefsArray unitDatas			= new UnitDataPrefsArray		();
		// その他の値
		public OtherDataPrefs otherData				= new OtherDataPrefs			();
		
		// 一時キャッシュ値
		// Json型には入れない
		[NonSerialized]public PlayerDataPrefs _playerData	= new PlayerDataPrefs			();
		[NonSerialized]public OtherDataPrefs  _otherData	= new OtherDataPrefs			();

		/// <summary>
		/// Bundles the four parts that SavePack stores under separate keys. The constructor runs
		/// Init, so a new ResumeData has no resume phase, wave 0, 58 zero card indexes and six
		/// false stun flags.
		/// </summary>
		public ResumeData ()
		{
			Init ();
		}
		
		// nonSerializeにしたデータの参照
		public int num_field 
		{
			// The properties below forward to otherData, so callers read and write the snapshot
			// flat while the values live in the single OtherDataPrefs object that is packed.
			get { return otherData.num_field; }
			set { otherData.num_field = value; }
		}
		
		public float time 
		{
			get { return otherData.time; }
			set { otherData.time = value; }
		}
		
		
		// キャンセル用
		public bool isSavedPlayer
		{
			get { return otherData.isSavedPlayer; }
			set { otherData.isSavedPlayer = value; }
		}
		public bool isSavedCard
		{
			get { return otherData.isSavedCard; }
			set { otherData.isSavedCard = value; }
		}
		public bool isSavedEnemyStatus
		{
			get { return otherData.isSavedEnemyStatus; }
			set { otherData.isSavedEnemyStatus = value; }
		}
		public bool isSavedEnemySkillID
		{
			get { return otherData.isSavedEnemySkillID; }
			set { otherData.isSavedEnemySkillID = value; }
		}
		public bool isSavedUnit
		{
			get { return otherData.isSavedUnit; }
			set { otherData.isSavedUnit = value; }
		}
		public SavePoint savePoint 
		{
			get { return otherData.savePoint; }
			set { otherData.savePoint = value; }
		}
		// 戦闘シーン中断時
		public bool isResume_BeforeSolitaireStart
		{
			get { return otherData.isResume_BeforeSolitaireStart; }
			set { otherData.isResume_BeforeSolitaireStart = value; }
		}
		public bool isResume_AfterSolitaireStart
		{
			get { return otherData.isResume_AfterSolitaireStart; }
			set { otherData.isResume_AfterSolitaireStart = value; }
		}

		//戦闘中のスキルが発動しているか
		public bool isResume_DuringActiveSkillUse
		{
			get { return otherData.isResume_DuringActiveSkillUse; }
			set { otherData.isResume_DuringActiveSkillUse = value; }
		}

		// ウェーブ番号
		public int index_wave
		{
			get { return otherData.index_wave; }
			set { otherData.index_wave = value; }
		}
		
		// カード上げ下げ
		public int[] cardIndexes
		{
			get { return otherData.cardIndexes; }
			set { otherData.cardIndexes = value; }
		}

		// フィールドカードを引いた枚数
		public int numGetFieldCard
		{
			get { return otherData.numGetFieldCard; }
			set { otherData.numGetFieldCard = value; }
		}
		// ストックカードを引いた枚数
		public int numGetStockCard
		{
			get { return otherData.numGetStockCard; }
			set { otherData.numGetStockCard = value; }
		}
		
		// ラッキー
		public int index_lucky
		{
			get { return otherData.index_lucky; }
			set { otherData.index_lucky = value; }
		}

		// ユニット、スペシャルユニットの出現ユニット index
		public int index_unit_sealed 
		{
			get { return otherData.index_unit_sealed; }
			set { otherData.index_unit_sealed = value; }
		}
		public int index_boost_sealed 
		{
			get { return otherData.index_boost_sealed; }
			set { otherData.index_boost_sealed = value; }
		}
		// プレイヤーのスキル発動ボタンをタッチしたかどうか
		public int index_touchSkillIconID 
		{
			get { return otherData.index_touchSkillIconID; }
			set { otherData.index_touchSkillIconID = value; }
		}
		// ドロップ品
		public int num_drop_money
		{
			get { return otherData.num_drop_money; }
			set { otherData.num_drop_money = value; }
		}
		public int num_drop_unit
		{
			get { return otherData.num_drop_unit; }
			set { otherData.num_drop_unit = value; }
		}
		public int num_drop_momongaPowerUP
		{
			get { return otherData.num_drop_momongaPowerUP; }
			set { otherData.num_drop_momongaPowerUP = value; }
		}

		public bool[] isUnitStun
		{
			get { return otherData.isUnitStun; }
			set { otherData.isUnitStun = value; }
		}

		// スキルの影響で増減する各値
		public StandBySkillManager.UnitCommonParam standbySkillCorrectionParam_UnitCommon
		{
			get { return otherData.standbySkillCorrectionParam_UnitCommon; }
			set { otherData.standbySkillCorrectionParam_UnitCommon = value; }
		}
		
		/// <summary>リフレクションで使うデータの用意</summary>
		public void Init ()
		{
			// フィールド数取得は必ず一番最初に実施
			num_field							= GetFieldNum ();

			isResume_DuringActiveSkillUse 		= false;
			otherData.isSavedCard 				= false;
			otherData.isSavedEnemyStatus 		= false;
			otherData.isSavedEnemySkillID		= false;
			otherData.isSavedUnit 				= false;
			otherData.savePoint 				= SavePoint.NONE;
			otherData.isResume_BeforeSolitaireStart = false;
			otherData.isResume_AfterSolitaireStart = false;
			otherData.index_wave 				= 0;
			// Init allocates new card and stun arrays, so calling it on a used snapshot drops
			// their contents.
			otherData.cardIndexes 				= CreateArray<int>(58);
			otherData.isUnitStun				= CreateArray<bool>(6);
		}
		
		/// <summary>キャンセル用のデータを構成</summary>
		public void Clean ()
		{
			// Resets the phase, wave and saved flags but keeps every stored value and array, and
			// leaves isResume_DuringActiveSkillUse unchanged. With every saved flag false and wave
			// 0, Load turns on none of the per-part restore flags.
			LHDebug.LogWarning ("レジュームキャッシュ　クリア");
			otherData.isResume_BeforeSolitaireStart = false;
			otherData.isResume_AfterSolitaireStart = false;
			otherData.index_wave = 0;
			otherData.isSavedEnemyStatus		= false;
			otherData.isSavedEnemySkillID		= false;
			otherData.isSavedCard				= false;
			otherData.isSavedUnit				= false;
			otherData.isSavedPlayer				= false;
		}
	}

	// データの書き込みクラス
	static class ResumeSaveManager 
	{
		/// <summary>
		/// Each method copies one kind of live state from a game singleton into localData and,
		/// where a matching saved flag exists, raises it for Load to check later. Save decides
		/// which methods run at each point. The wave ID is captured only at the WAVE save point.
		/// </summary>
		public static void SaveWaveID ()
		{
			localData.index_wave = SingletonMonoBehaviour<StageManager>.Instance.CurWaveId;
		}
		
		public static void SaveEnemyStatus ()
		{
			// The flag is raised before the emptiness check. A wave with no enemies therefore
			// still counts as saved, while the slots keep their earlier values.
			localData.isSavedEnemyStatus = true;
			
			// エネミーの情報
			EnemyData[] enemyDatas = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray();
			
			if (IsEmpty (enemyDatas)) {
				return;
			} else {
				
				if (localData == null) {
					Debug.LogError ("localData empty");
					return;
				}

				// Enemies are copied by list position; more than MAX_ENEMY enemies would index
				// past localData.enemyDatas.
				for (int i = 0; i < enemyDatas.Length; i++) {
					localData.enemyDatas [i].CopyFrom (enemyDatas [i]);
				}
			}
		}
		
		// エネミーのスキルID データ保存
		public static void SaveEnemySkillID ()
		{
			localData.isSavedEnemySkillID = true;

			for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
			{
				EnemyData enemy = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas [i];
				// Stores the current skill ID per enemy slot by list position, the order in which
				// RestoreEnemySkillID reads it back.
				localData.enemyDatas [i].SetInt (EnemyDataPrefs.Index_Int.ID_SKILL, enemy.curSkillID);
			}
		}
		
		public static void SaveCardIndexes ()
		{
			localData.isSavedCard = true;

			
			// The returned array is copied element by element into the 58-slot array, so it must
			// not be longer than 58.
			int[] indexes = SingletonMonoBehaviour<InGameCardManager>.Instance.GetCardIndexes ();
			for(int i = 0; i < indexes.Length; i++)
			{
				localData.cardIndexes [i] = indexes [i];
			}
		}
		
		public static void SavePlayerData ()
		{
			localData.isSavedPlayer = true;
			localData.playerData.CopyFrom (SingletonMonoBehaviour<DeckData>.Instance);

			
			int[] id					= new int[NUM_DATA_PLAYER_STATUS_AILEMENT];
			int[] turn					= new int[NUM_DATA_PLAYER_STATUS_AILEMENT];
			float[] value				= new float[NUM_DATA_PLAYER_STATUS_AILEMENT];

			// Status IDs from the ailment array go into the six slots in order. If fewer than six
			// come back, the remaining slots stay 0 and take their value and turns from baseData
			// entry 0.
			PlayerStatusAilement.STATUS[] statuses = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetAilementArray();

			for (int i = 0; i < statuses.Length; i++) {
				id [i] = (int)statuses [i];
			}
				
			for(int i = 0; i < NUM_DATA_PLAYER_STATUS_AILEMENT; i++)
			{
				// baseData is indexed by the status ID itself, so slot i stores the value and
				// remaining turns of whatever status sits in slot i.
				value [i] = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData [id [i]].GetAilmentValue ();
				turn [i] = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData [id [i]].turnleft;
			}

			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_1,			id [0]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_2,			id [1]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_3,			id [2]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_4,			id [3]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_5,			id [4]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_6,			id [5]);

			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_1,		value [0]);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_2,		value [1]);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_3,		value [2]);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_4,		value [3]);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_5,		value [4]);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_6,		value [5]);

			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_1,		turn[0]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_2,		turn[1]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_3,		turn[2]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_4,		turn[3]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_5,		turn[4]);
			localData.playerData.SetInt		(PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_6,		turn[5]);

			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.PROBABILITY_DARK,			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_dark);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.PROBABILITY_PARALYZE,		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_paralyze);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.PROBABILITY_PETRIFY,		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_petrify);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.PROBABILITY_POISON,		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_poison);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.PROBABILITY_SEAL,			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_seal);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.PROBABILITY_ALL,			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_ailement);
			localData.playerData.SetFloat	(PlayerDataPrefs.Index_Float.PROBABILITY_BAD_STATUS,	SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_badstatus);

        }

		public static void SaveUnitData ()
		{
			localData.isSavedUnit = true;

			// Unit data is stored by position in GetCurCardDatas(false), while the restore methods
			// read it back by each card's index_unit.
			CardData[] unit = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false);
			
			for(int i = 0; i < unit.Length; i++)
			{
				localData.unitDatas [i].CopyFrom (unit [i]);
			}

			// The standby skill's unit-common correction values are stored with each unit save;
			// RestoreStandbySkill reads them back.
			localData.standbySkillCorrectionParam_UnitCommon = SingletonMonoBehaviour<StandBySkillManager>.Instance.GetCorrectionParam_UnitCommon();

			// 各ユニットスタンの格納
			for (int i = 0; i < localData.isUnitStun.Length; i++)
			{
				// 該当するユニットがスタンしている場合
				if (SingletonMonoBehaviour<InGameCardManager>.Instance.index_unit_stun == i)
				{
					// Only the slot equal to index_unit_stun becomes true. For example, index 2
					// gives false, false, true, false, false, false, and an index outside 0 to 5
					// leaves all six false.
					localData.isUnitStun[i] = true;
				}
				else
				{
					localData.isUnitStun[i] = false;
				}
			}
		}
		
		public static void SaveLuckyIndex ()
		{
			localData.index_lucky = SingletonMonoBehaviour<InGameManager>.Instance.index_luckyMonster;
		}
		
		public static void SaveTouchSkillIconID ()
		{
			localData.index_touchSkillIconID = SingletonMonoBehaviour<InGameCardManager>.Instance.TouchSkillId;
		}

		public static void SaveGetFieldCardNum()
		{
			localData.numGetFieldCard = SingletonMonoBehaviour<InGameCardManager>.Instance.CurrentGetFieldCardNum;
		}

		public static void SaveGetStockCardNum()
		{
			localData.numGetStockCard = SingletonMonoBehaviour<InGameCardManager>.Instance.CurrentGetStockCardNum;
		}

		public static void SaveSealedUnitIndex()
		{
			localData.index_unit_sealed = SingletonMonoBehaviour<InGameManager>.Instance.randomValues.index_unit_sealed;
		}
		public static void SaveSealedBoostIndex()
		{
			localData.index_boost_sealed = SingletonMonoBehaviour<InGameManager>.Instance.randomValues.index_boost_sealed;
		}

		/// <summary>ドロップ品 所持数</summary>
		public static void SaveDropItemNumber()
		{
			// Each counter is copied only when the result frame and that number object exist;
			// otherwise the previous value in localData stays.
			if (SingletonMonoBehaviour<GameResultFrame>.Instance != null)
			{
				if (SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_ItemDrop != null)
				{
					localData.num_drop_unit = SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_ItemDrop.GetNumber ();
				}

				if (SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_Money != null)
				{
					localData.num_drop_money = SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_Money.GetNumber ();
				}
				
				if (SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_MomongaDrop != null)
				{
					localData.num_drop_momongaPowerUP = SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_MomongaDrop.GetNumber ();
				}
			}
		}
	}

	// データの復帰クラス
	public static class ResumeRestoreManager 
	{
		/// <summary>
		/// Each method pushes one part of the loaded snapshot from globalData into the game. The
		/// two draw counters are the exception and read localData instead. The matching Load flag
		/// tells which parts the snapshot holds.
		/// </summary>
		public static void RestoreWaveID ()
		{
			SingletonMonoBehaviour<StageManager>.Instance.Resume_SetCurWaveID (globalData.index_wave);
		}
		
		private static IEnumerator RestoreEnemySkill(EnemyDataPrefs pref, EnemyData enemy)
		{
			// Reads the three skill IDs from globalData by enemy.index and rebuilds the skill
			// actions. One frame later, and only while isResume holds, it clears
			// isOverwriteEnemySkillTurnElapsed.
			int index_enemy = enemy.index;
			UnityEngine.Debug.Log ("エネミースキル情報復元");

			int[] id_skill		= new int[EnemyDataPrefs.indexes_skillID.Length];
			
			for(int i = 0; i < EnemyDataPrefs.indexes_skillID.Length; i++)
			{
				id_skill[i] = globalData.enemyDatas[index_enemy].GetInt(EnemyDataPrefs.indexes_skillID[i]);
			}

			enemy.e_data.Restore_SkillActions (id_skill);

			yield return null;

			if (isResume && isOverwriteEnemySkillTurnElapsed)
			{
				isOverwriteEnemySkillTurnElapsed = false;
			}
		}
		
		private static IEnumerator RestoreEnemyStatusAilement (EnemyDataPrefs pref, EnemyData enemy)
		{
			// Waits frame by frame until the enemy has its status object, because the ailments are
			// applied through it.
			while (enemy.statusAilement == null)
			{
				yield return null;
			}
			
			int turn_poison 	= pref.GetInt (EnemyDataPrefs.Index_Int.STATUS_POISON_TURN);
			int turn_stun 		= pref.GetInt (EnemyDataPrefs.Index_Int.STATUS_STUN_TURN);
			int turn_paralyze 	= pref.GetInt (EnemyDataPrefs.Index_Int.STATUS_PARALYZE_TURN);
			
			// A remaining turn count of 0 or less starts no coroutine. Each ailment with turns
			// left is restored with its stored unit index, which may be -1.
			if (turn_poison > 0)
			{
				CoroutineManager.Start (enemy.statusAilement.Resume_SetAilement (EnemyStatusAilement.STATUS.POISON,		pref.GetInt (EnemyDataPrefs.Index_Int.STATUS_POISON_INDEX_UNIT),	turn_poison));
			}
			
			if (turn_paralyze > 0)
			{
				CoroutineManager.Start (enemy.statusAilement.Resume_SetAilement (EnemyStatusAilement.STATUS.PARALYZE,	pref.GetInt (EnemyDataPrefs.Index_Int.STATUS_PARALYZE_INDEX_UNIT),	turn_paralyze));
			}

			if (turn_stun > 0)
			{
				CoroutineManager.Start (enemy.statusAilement.Resume_SetAilement (EnemyStatusAilement.STATUS.STUN,		pref.GetInt (EnemyDataPrefs.Index_Int.STATUS_STUN_INDEX_UNIT),		turn_stun));
			}
			
			yield break;
		}
		
		// エネミースキルテーブル 個別 の復帰
		public static void RestoreEnemySkillID ()
		{
			// Enemies are matched to stored slots by list position, the same order
			// SaveEnemySkillID used.
			for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
			{
				EnemyData enemy = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas [i];
				enemy.curSkillID = globalData.enemyDatas[i].GetInt (EnemyDataPrefs.Index_Int.ID_SKILL);
			}
		} 
		
		public static void RestoreEnemyData (EnemyData enemy)
		{
			// Looks the stored slot up by enemy.index. HP and turn are set at once, while skills
			// and ailments are restored by two coroutines that finish in later frames. An enemy
			// restored with 0 HP is hidden.
			int index_enemy = enemy.index;
			EnemyDataPrefs pref = globalData.enemyDatas [index_enemy];

			enemy.Resume_SetHP (pref.GetInt (EnemyDataPrefs.Index_Int.HP_NOW));
			enemy.Resume_SetTurn (pref.GetInt (EnemyDataPrefs.Index_Int.TURN));
			
			CoroutineManager.Start (RestoreEnemySkill (pref, enemy));
			CoroutineManager.Start (RestoreEnemyStatusAilement (pref, enemy));
			
			if (enemy.curHp == 0)
			{
				enemy.obj.Hide ();
			}
		}
		
		public static void RestoreCardIndexes ()
		{
			// 配列の複製
			int[] indexes = new int[globalData.cardIndexes.Length];
			// The copy keeps the card manager from sharing globalData's array, so later changes on
			// either side do not reach the other.
			for (int i = 0; i < indexes.Length; i++)
			{
				indexes [i] = globalData.cardIndexes [i];	
			}
			
			SingletonMonoBehaviour<InGameCardManager>.Instance.SetCardIndexes (indexes);
		}
		
		public static void RestorePlayerData ()
		{
			// afterHp is set equal to the restored current HP.
			SingletonMonoBehaviour<DeckData>.Instance.curHp = globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.HP_NOW);
			SingletonMonoBehaviour<DeckData>.Instance.afterHp = SingletonMonoBehaviour<DeckData>.Instance.curHp;
			SingletonMonoBehaviour<DeckData>.Instance.totalHp = globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.HP_MAX);
			
			// DeckDataの初期化
			PlayerStatusAilement.STATUS[]	ailment		= new PlayerStatusAilement.STATUS[NUM_DATA_PLAYER_STATUS_AILEMENT];
			int[]							turn		= new int[NUM_DATA_PLAYER_STATUS_AILEMENT];
			float[]							value		= new float[NUM_DATA_PLAYER_STATUS_AILEMENT];
			
			
			
			// Probabilities are restored before the statuses. The status IDs are cast straight
			// back to the enum, so they depend on its values matching those in force when the data
			// was saved.
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_dark			= globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.PROBABILITY_DARK);
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_paralyze		= globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.PROBABILITY_PARALYZE);
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_petrify		= globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.PROBABILITY_PETRIFY);
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_poison		= globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.PROBABILITY_POISON);
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_seal			= globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.PROBABILITY_SEAL);
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_ailement		= globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.PROBABILITY_ALL);
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.probability_badstatus		= globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.PROBABILITY_BAD_STATUS);
			
			// 状態異常のセット
			ailment [0] = (PlayerStatusAilement.STATUS)globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_1);
			ailment [1] = (PlayerStatusAilement.STATUS)globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_2);
			ailment [2] = (PlayerStatusAilement.STATUS)globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_3);
			ailment [3] = (PlayerStatusAilement.STATUS)globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_4);
			ailment [4] = (PlayerStatusAilement.STATUS)globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_5);
			ailment [5] = (PlayerStatusAilement.STATUS)globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.ID_STATUSAILEMENT_6);

			value [0] = globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_1);
			value [1] = globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_2);
			value [2] = globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_3);
			value [3] = globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_4);
			value [4] = globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_5);
			value [5] = globalData.playerData.GetFloat (PlayerDataPrefs.Index_Float.VALUE_STATUSAILEMENT_6);
		
			turn [0] = globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_1);
			turn [1] = globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_2);
			turn [2] = globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_3);
			turn [3] = globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_4);
			turn [4] = globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_5);
			turn [5] = globalData.playerData.GetInt (PlayerDataPrefs.Index_Int.TURN_STATUSAILEMENT_6);

			// Hands the six statuses, with their turns and values, over in one call, passing null
			// as the fourth argument.
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.Resume_SetAilement (ailment, turn, value, null);
		}
		
		public static void RestoreUnitData_SkillCount (CardData unit)
		{
			// Looks the stored unit up by the card's index_unit, not by its position.
			unit.skillCount = globalData.unitDatas [unit.index_unit].GetInt (UnitDataPrefs.Index_Int.SKILLCOUNT);
		}

		// スキルアイコン
		public static void RestoreSkillIconShow()
		{
			// For each of the six slots by position, moves the icon to its lower position and
			// enables its renderer only when the stored ATTACK flag is set.
			for (int i = 0; i < 6; i++)
			{
				bool isAttack = globalData.unitDatas [i].GetBool(UnitDataPrefs.Index_Bool.ATTACK);

				SkillIconObject skillIcon = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon [i];
				skillIcon.transform.position = SingletonMonoBehaviour<InGameCardManager>.Instance.pos_skillIcon_Under [i].position;

				if (isAttack)
				{
					skillIcon.SetRendererEnable (true);
				} 
				else 
				{
					skillIcon.SetRendererEnable (false);
				}
			}
		}
		
		public static void RestoreUnitDatas_AttackState ()
		{
			CardData[] unit = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false);
			
			// Position i selects the card and its icon, while the stored flags are read by the
			// card's index_unit. An attacking unit's icon moves to its lower position, a
			// non-attacking unit's icon is hidden, and a boost unit gets its boost effect again.
			for(int i = 0; i < 6; i++)
			{
				CardData data = unit [i];
				data.IsAttack 	= globalData.unitDatas [data.index_unit].GetBool (UnitDataPrefs.Index_Bool.ATTACK);
				data.IsSpecial 	= globalData.unitDatas [data.index_unit].GetBool (UnitDataPrefs.Index_Bool.BOOST);

				SkillIconObject iconObject = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[i];

				if(data.IsAttack)
				{
					iconObject.transform.position = SingletonMonoBehaviour<InGameCardManager>.Instance.pos_skillIcon_Under [i].position;
				}
				else
				{
					iconObject.SetVisible (false);
				}

				if(data.IsSpecial)
				{
					SingletonMonoBehaviour<EffectController>.Instance.SetBoostCardEffect (data, i);
				}
			}
		}
		
		public static void RestoreLuckyIndex (out int index_lucky)
		{
			index_lucky = globalData.index_lucky;
		}
		
		public static void RestoreTouchSkillIconID ()
		{
			SingletonMonoBehaviour<InGameCardManager>.Instance.TouchSkillId = globalData.index_touchSkillIconID;
		}

		// ユニットアイコン
		public static void RestoreUnitData_Critical ()
		{
			CardData[] unit = SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas (false);
			
			// CRITICAL is read by index_unit and applied to the card at each of the six positions.
			for (int i = 0; i < 6; i++)
			{
				CardData data = unit [i];
				data.SetCritical(globalData.unitDatas [data.index_unit].GetBool (UnitDataPrefs.Index_Bool.CRITICAL));
			}
		}
		
		// ストック,フィールド出現 再開
		public static void RestoreGetFieldCardNum()
		{
			// Reads localData, not globalData. Right after Load both hold the same value, but a
			// later save changes only localData; CREATE_FIELDCARD, for example, resets it to 0.
			SingletonMonoBehaviour<InGameCardManager>.Instance.Resume_Restore_GetFieldCardNum(localData.numGetFieldCard);
		}
		public static void RestoreGetStockCardNum()
		{
			SingletonMonoBehaviour<InGameCardManager>.Instance.Resume_Restore_GetStockCardNum(localData.numGetStockCard);
		}

		// 各ユニットスキルの復帰
		public static void RestoreStandbySkill()
		{
			// Replaces the standby skill's unit-common correction values with the ones
			// SaveUnitData stored.
			SingletonMonoBehaviour<StandBySkillManager>.Instance.SetCorrectionParam_UnitCommon(globalData.standbySkillCorrectionParam_UnitCommon);

		}

		// 出現ユニットの復帰
		public static void RestoreSealedUnitIndex()
		{
            SingletonMonoBehaviour<InGameManager>.Instance.randomValues.index_unit_sealed = globalData.index_unit_sealed;
		}

		// ユニットスタンを上書き
		public static void RestoreUnitStun()
		{
			// Sets index_unit_stun to the first slot flagged true and stops. With no slot flagged,
			// index_unit_stun is left unchanged.
			for (int i = 0; i < globalData.isUnitStun.Length; i++)
			{
				if (globalData.isUnitStun[i])
				{
                    SingletonMonoBehaviour<InGameCardManager>.Instance.index_unit_stun = i;
					break;
				}
			}
		}

		// スペシャルユニットの復帰
		public static void RestoreSealedBoostIndex()
		{
			SingletonMonoBehaviour<InGameManager>.Instance.randomValues.index_boost_sealed = globalData.index_boost_sealed;
		}

		// エネミーのスキルのターン経過数
		public static void RestoreEnemySkillTurnElapsed(int index_enemy, int index_action, out int turnElapsed)
		{
			// index_action picks one of the three elapsed-turn entries; a value outside 0 to 2
			// throws on the table lookup.
			turnElapsed = globalData.enemyDatas[index_enemy].GetInt(EnemyDataPrefs.indexes_skillTurnElapsed[index_action]);
		}

		// ドロップ品の所持数
		public static void RestoreDropItemNumber()
		{
			// Each counter is set twice: on the displayed number object, and on the frame's own
			// counter or, for money, the static Money_get. This expects the result frame and all
			// three number objects to exist.
			SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_ItemDrop.SetNumber (globalData.num_drop_unit, false);
			SingletonMonoBehaviour<GameResultFrame>.Instance.cnt_drop_Unit = globalData.num_drop_unit;

			SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_Money.SetNumber(globalData.num_drop_money, false);
            SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_Money.SetValNow(globalData.num_drop_money);
			GameResultFrame.Money_get = globalData.num_drop_money;

			SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_MomongaDrop.SetNumber(globalData.num_drop_momongaPowerUP, false);
			SingletonMonoBehaviour<GameResultFrame>.Instance.cnt_drop_PowerUPMomonga = globalData.num_drop_momongaPowerUP;

		}
	}
	
	/// <summary>
	/// PlayerPrefs　保存 キーデータクラス
	/// </summary>
	public class CLASS_KEY_DATAS : IEnumerable
	{
		/// <summary>
		/// Maps each DataPrefIndex to a PlayerPrefs key and enumerates the four keys. A new part
		/// needs an entry in both the indexer and the enumerator, so that SavePack writes it and
		/// CleanPlayerPrefs deletes it.
		/// </summary>
		private const string COMMON_KEY_DATA						= "InGameResumeDataPacked";
	
		private const string KEY_DATA_PLAYER            			= "InGameResumeDataPacked_Player";
		private const string KEY_DATA_UNIT							= "InGameResumeDataPacked_Unit";
		private const string KEY_DATA_ENEMY             			= "InGameResumeDataPacked_Enemy";
		private const string KEY_DATA_OTHER             			= "InGameResumeDataPacked_Other";
		
		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator();
		}
		
		// インデクサ
		public string this[DataPrefIndex index] 
		{
			get {
				switch (index) {
					case DataPrefIndex.PLAYER:     return KEY_DATA_PLAYER;
					case DataPrefIndex.UNIT:		return KEY_DATA_UNIT;
					case DataPrefIndex.ENEMY:      return KEY_DATA_ENEMY;
					case DataPrefIndex.OTHER:      return KEY_DATA_OTHER;
				}
				// An index outside the four parts logs an error and asks the application to quit,
				// and still returns an empty string.
				Debug.LogError("不正なindex");
				Application.Quit();
				return string.Empty;
			}
		}
		
		public IEnumerator GetEnumerator() { 
			yield return KEY_DATA_PLAYER;
			yield return KEY_DATA_UNIT;
			yield return KEY_DATA_ENEMY;
			yield return KEY_DATA_OTHER;
		}
	}
	
	/// <summary>
	/// データをまとめて保存して、セキュリティを確保。
	/// </summary>
	static class NetworkPackerWrapper 
	{
		/// <summary>
		/// Routes all packing through one fixed packing type and token, so LoadUnpack can read what
		/// SavePack wrote only with the same two settings.
		/// </summary>
		public const NetworkPacker.Type packType = NetworkPacker.Type.JsonEnc;
		public static readonly string token = string.Empty;
		
		// オブジェクトをパックする
		public static string Pack (object obj)
		{
			return NetworkPacker.Pack (obj, token, packType);
		}
		
		// 受け取ったものをUnpackして返却する。
		public static T Unpack<T> (string text)
		{
			// Turns a null result into an exception, so callers never receive a null part.
			T unpacked = NetworkPacker.Unpack<T> (text, token, packType);
			if (unpacked == null) {
				throw new Exception ("ResumeData load failed");
			}
			return unpacked;
		}
	}
	#endregion インナークラス
	
	#region 列挙体
	
	// ResumeData データ分割タイプ
	public enum DataPrefIndex
	{
		/// <summary>
		/// One value per stored part. LoadUnpack walks them in this order, and CLASS_KEY_DATAS maps
		/// each one to its key.
		/// </summary>
		PLAYER,
		UNIT,
		ENEMY,
		OTHER
	}
	
	// bool型 配列
	public enum Index_Bool
	{
		// ウェーブIDを復帰させる
		OVERWRITE_WAVE_ID,
		// ユニットパラメータ：　スキルカウントを復帰させる
		OVERWRITE_UNIT_SKILLCOUNT,
		// カード情報を復帰させるかどうか
		OVERWRITE_CARD_INDEX,
		// プレイヤ情報を復帰させるかどうか
		OVERWRITE_PLAYER,
		// 敵情報を復帰させるかどうか
		OVERWRITE_ENEMY_STATUS,
		// アンイットアタック　判定
		OVERWRITE_UNIT_ATTACKSTATE,
		// フィールドカードのメッシュを上から降ってくるアニメをスキップさせる
		ACTIVE_SET_FIELDAREA_IN,
		// 戦闘フェーズから処理を始めるとき（ハンドアニメーション、スキル処理を飛ばす）
		START_PHASEATTACK,
		// カードセッティング：フェードインを変更・元に戻す
		CHANGE_TIMING_CARDSETTING,
		// FieldCardのフェードインアニメーション
		ACTIVE_FIELDCARD_FADEIN,
		// 背景アニメーション
		ACTIVE_BG_ANIMATION,
		// エネミースキル判定
		OVERWRITE_ENEMY_ID_SKILL,
		// ウェーブIDを隠す
		DISABLE_SHOW_WAVE_ID,
		// オープニング演出
		SKIP_OPENING_SCENARIO,
		// エンディング演出
		SKIP_ENDING_SCENARIO,
		// ユニット ラッキーを復帰させるかどうか
		OVERWRITE_UNIT_INDEX_LUCKY,
		// 戦闘フェーズから処理を始めるとき（ハンドアニメーション、スキル処理を飛ばす）
		START_USE_ACTIVESKILL,
		// カードアイコンオブジェクトの再構成 プレイヤーのスキル発動ボタンをタッチしたかどうかを復帰させる
		OVERWRITE_INDEX_TOUCH_SKILLICON,
		// フィールドカードの引いた枚数を上書きする
		OVERWRITE_NUM_GETFIELDCARD,
		// ストックカードの引いた枚数を上書きする
		OVERWRITE_NUM_GETSTOCKCARD,
		// ユニットの封印
		OVERWRITE_INDEX_UNIT_SEALED,
		// スペシャルユニットの封印
		OVERWRITE_INDEX_BOOST_SEALED,
		// エネミースキル発動判定ターン数 復帰
		OVERWRITE_TURN_ELAPSED_ENEMYSKILL,
		// 戦闘フェーズから　各ユニットのスキン（IDに合わせた見た目）を　データを元に復帰
		RESTORE_SKILLICON_SHOW,
		// 制限時間を初期化して戦闘をスタートさせる＝＞　つまり　ずっと　０秒
		SHOW_TIMER,
		// 再開時のドロップ品の写し
		OVERWRITE_NUM_DROPITEM,
		// 戦闘フェーズから　各ユニットのスキン（IDに合わせた見た目）を　データを元に復帰
		DISABLE_REFRESH_SKILLICON_SHOW,
		// ユニットのスタンの上書き
		OVERWRITE_UNIT_STUN,
		
		/// <summary>
		/// MAX is the entry count and sizes the static boolean array, so new flags go before it.
		/// </summary>
		MAX
	}
	
	/// <summary>
	/// Points at which Save takes a snapshot. NONE is the starting value of previousSavePoint and
	/// of a new snapshot's savePoint, and Save's switch rejects it.
	/// </summary>
	public enum SavePoint 
	{
		NONE = -1,
		GAME_START,
		WAVE,
		SELECT_ENEMYSKILL,
		CREATE_FIELDCARD,
		SET_LUCKY,
		ACTIVESKILL_START,
		ACTIVESKILL_END,
		START_SOLITAIRE,
		END_SOLITAIRE,
		GAME_END,			// 戦闘終了
		CREATE_ENEMYWAVE,
		GET_FIELDCARD,
		GET_STOCKCARD,
		PLAYER_DEAD,
		CONTINUE,			// コンテニュー
		SET_RANDOM,			// ユニット・スペシャルユニット　初期ランダム切り替え時
		NETWORK_ERROR,		// ネットワークエラー時
	}
	#endregion 列挙体
}
