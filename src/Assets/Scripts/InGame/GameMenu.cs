/*
 * Runs the in-game pause menu. DispStart fades in a black overlay, shows the stage name and wave
 * counter, slides the announce panel in and the button layout in from its offscreen spot, and
 * pauses KpiWave. The give-up, back and option buttons only act while the menu is open and
 * sceneState is STATE_MENU. Giving up opens a YES/NO window that Update polls each frame: YES
 * reports the dungeon failure to the server and then loads MainMenu, and NO slides the buttons
 * back. TapBack undoes everything DispStart set up.
 */
using UnityEngine;
using System.Collections;
using CybeVex;

public class GameMenu : MonoBehaviour {

	/// <summary>
	/// STATE_MENU is the only state in which the three button handlers act, and STATE_GIVEUP makes
	/// Update read the confirm window. In this class, only SetSceneState moves the menu out of
	/// STATE_OPTION.
	/// </summary>
	public enum SCENESTATE {
		STATE_NONE,
		STATE_MENU,
		STATE_GIVEUP,
		STATE_OPTION
	}

	//----------------------------------------------
	// 定数とか
	//----------------------------------------------
	private const int DROPTYPE_MAX = 5;

	//----------------------------------------------
	// メニュー化で使う
	//----------------------------------------------
	public GameObject announce;
	public GameObject layoutA;
	public float moveTime;
	public SpriteButton menubtn;
	public SpriteButton btnA;
	public SpriteButton backBtn;
	public SpriteButton optionBtn;
	public OptionWindow OptionWindow;
	public TextMesh m_AnnouceText;		// アナウンステキスト


	//----------------------------------------------
	// ドロップ画像化で使う
	//----------------------------------------------
	public GameObject m_DropIcon;
	public Sprite m_DropMonster;

	public Sprite m_DropFlute1;			// ドロップアイテム「1」
	public Sprite m_DropFlute2;			// ドロップアイテム「2」
	public Sprite m_DropFlute3;			// ドロップアイテム「3」
	public Transform m_IconLayout;		// レイアウト格納用
	/// <summary>
	/// Has DROPTYPE_MAX (5) slots; DeleteDropClone destroys any slot that is not null.
	/// </summary>
	private GameObject[] m_CloneObj = new GameObject[DROPTYPE_MAX];
	private int m_CountDropMon;

	//----------------------------------------------
	// その他とか
	//----------------------------------------------
	public Animation BlackFade;

	/// <summary>
	/// Tracks whether the overlay is faded in, so FadeIn and FadeOut each play only from the
	/// opposite state.
	/// </summary>
	private bool Fadein;

	private bool menu;
	/// <summary>
	/// Works out to (900,0,0), where the button layout rests offscreen; tweens scale it by (1 -
	/// val), so val 1 puts the layout at the origin.
	/// </summary>
	Vector3 layoutA_pos = Vector3.right * 600 * 1.5f;
	Vector3 announce_pos = Vector3.right * 380;

	private SCENESTATE sceneState;


	public TextMesh m_StageName;
	public TextMesh m_WaveNum;


	/// <summary>
	/// Set to true once GoToTitle starts, so later frames that still report YES do not send a
	/// second failure request.
	/// </summary>
	bool m_Connect = false;

	/**
	 *	コンポーネント取り付け時呼び出し
	 */
	void Awake() {
	}

	/**
	 *	スタート関数
	 */
	void Start () {
		// Parks the layout at x = 900 so the first Menu tween slides it in from the right.
		layoutA.transform.position = layoutA_pos;
	}


	/**
	 *	メニュー表示の時に使う(ボタン)
	 */
	public void DispStart() {
		// FadeIn does nothing if the overlay is already faded in, so calling DispStart again does
		// not restart the fade.
		FadeIn();
		sceneState = SCENESTATE.STATE_MENU;
		menu = true;

		// ステージ名を表示する
		m_StageName.gameObject.SetActive( true );
		m_StageName.text = SingletonMonoBehaviour<StageManager>.Instance.GetStageName();

		// Wave数を表示する
		m_WaveNum.gameObject.SetActive( true );
		// Shows the current wave over the total wave count, for example "3 / 5" when CurWaveId is
		// 3 and GetWaveMax returns 5.
		m_WaveNum.text = string.Format( "{0} / {1}", SingletonMonoBehaviour<StageManager>.Instance.CurWaveId , SingletonMonoBehaviour<StageManager>.Instance.GetWaveMax() );

		SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();
		Menu();
	}

	/**
	 *	可動時呼び出し
	 */
	void OnEnable() {
		// Subscribed here and removed in OnDisable, so disabling and then re-enabling the menu
		// does not attach each handler twice.
		btnA.tapEvent += Giveup;
		backBtn.tapEvent += TapBack;
		optionBtn.tapEvent += Option;
	}

	/**
	 *	非可動時呼び出し
	 */
	void OnDisable() {
		btnA.tapEvent -= Giveup;
		backBtn.tapEvent -= TapBack;
		optionBtn.tapEvent -= Option;
	}

	/**
	 *	メニュー表示
	 */
	void Menu() {

		OnOpenMenu();

		// 表示する
		var anim = new TweenData(gameObject, TweenType.EaseOutQuad, moveTime, (float val) =>
		                         {
			announce.transform.position = announce_pos * val;
			layoutA.transform.position = layoutA_pos * (1f - val);
		});
		anim.Play();
		m_AnnouceText.text = string.Format( "メニュー" );

		// Paired with KpiWave.Pause(false) in TapBack.
		KpiWave.Pause(true);
	}

	/**
	 *	撤退ボタンタップ時
	 */
	void Giveup() {

		if (!menu) {
			return;
		}
		if (sceneState != SCENESTATE.STATE_MENU) {
			return;
		}


		ButtonFadeOut();
		SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();
		m_AnnouceText.text = string.Format( "諦める" );

		sceneState = SCENESTATE.STATE_GIVEUP;

		// Only the window text is built here; the YES or NO answer is handled later in Update.
		string windowMessage = string.Empty;	// 表示メッセージ
		windowMessage  = "獲得したユニットや\n";
		windowMessage += "経験値(EXP)が獲得出来ません\n";
		windowMessage += "本当に諦めますか?";

		SingletonMonoBehaviour<WindowManager>.Instance.Open(windowMessage, WindowManager.BUTTOMODE.BUTTONMODE_YESNO);
	}

	/**
	 *	戻るボタンを押した時の処理
	 */
	void TapBack() {
		if (!menu) {
			return;
		}
		if (sceneState != SCENESTATE.STATE_MENU) {
			return;
		}

		SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();

		// State is cleared before the slide-out tween, so taps during the animation are ignored.
		sceneState = SCENESTATE.STATE_NONE;
		menu = false;

		// Mirror of the Menu tween: announce returns to the origin and the layout returns to x =
		// 900.
		var anim = new TweenData(gameObject, TweenType.EaseOutQuad, moveTime, (float val) =>
		                         {
			announce.transform.position = announce_pos * (1f - val);
			layoutA.transform.position = layoutA_pos * val;
		});
		anim.Play();

		FadeOut();
		DeleteDropClone();

		m_StageName.gameObject.SetActive( false );
		m_WaveNum.gameObject.SetActive( false );

		OnCloseMenu();

		KpiWave.Pause(false);
	}

	/**
	 *	OPTIONボタンで呼び出し
	 */
	void Option() {

		if (!menu) {
			return;
		}
		if (sceneState != SCENESTATE.STATE_MENU) {
			return;
		}

		ButtonFadeOut();
		m_AnnouceText.text = string.Format( "オプション" );

		sceneState = SCENESTATE.STATE_OPTION;

		SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();

		// sceneState stays STATE_OPTION after this call; the menu buttons only work again once
		// SetSceneState puts it back to STATE_MENU.
		SingletonMonoBehaviour<InGameSoundVolumeWindow>.Instance.Open();
	}

	/**
	 *	メニュー中の判定
	 */
	public bool isMenu() {
		return menu;
	}

	/**
	 *	更新
	 */
	void Update() {
		if (menu) {
			WindowManager.BUTTONSTATE button;

			// Polled every frame while the menu is open; only STATE_GIVEUP acts on the result.
			button = SingletonMonoBehaviour<WindowManager>.Instance.retButtonState();

			if (sceneState == SCENESTATE.STATE_GIVEUP) {

				// 諦める画面
				if (button == WindowManager.BUTTONSTATE.BUTTON_YES) {
					// 「YES」ボタンが押された時の処理

					// 撤退中
					DungeonKPI.isGiveup = true;

					if( m_Connect == false ){
						// 通知するまえにVisble falseにしないと通知されて危険な状態になるため移動する
						transform.localPosition = new Vector3( 2000.0f, 2000.0f, 0.0f );
						SingletonMonoBehaviour<LoadEffectManager>.Instance.startLoading();

						// The resume point is saved as GAME_END before the failure request starts.
						ResumeDataManager.Save(ResumeDataManager.SavePoint.GAME_END);

						// タイトルへ（ダンジョン撤退成功通知）
						StartCoroutine( GoToTitle() );
					}

				} else if (button == WindowManager.BUTTONSTATE.BUTTON_NO) {
					// 「NO」ボタンが押された時の処理
					ButtonFadeIn();

					sceneState = SCENESTATE.STATE_MENU;
				}
			}
		}
	}

	/**
	 *	タイトルに戻る
	 */
	IEnumerator GoToTitle(){
		// Suppresses the title-back behaviour and error windows while the request runs; both
		// success and failure paths restore these flags.
		SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack  = false;
		SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = true;

		m_Connect = true;

		// 通信の終了監視用フラグ（成功or失敗）
		bool is_end		= false;
		bool is_ok		= true;

		// 決定ボタンNW開始時処理
		DungeonNetWork connect = new DungeonNetWork();

		// カード選択画面ではウィンドウないから直接呼ぶ
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0 );
		// The callback sets is_end, and the loop below yields one frame at a time until it does;
		// any error clears is_ok.
		connect.StartNwCmdDungeonFail( (int)SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType, result => {

			// 通信中のくるくる表示、停止
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

			// 通信終了
			is_end = true;

			if( result.Error == NetworkError.NoError ){
				// 成功
			} else {
				// 失敗
				is_ok   = false;
				Debug.Log( "############### PhaseEnd  result.Error " + result.Error );
			}
		});

		while( is_end == false ) yield return 0;

		// On success, the clones are destroyed and MainMenu loads after a 0.5 s fade. menu and
		// sceneState are reset right away, before the fade finishes, so Update stops reacting.
		if( is_ok ){
			SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack  = true;
			SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = false;

			DeleteDropClone();
			SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0.5f, () =>
			                                                           {
				Application.LoadLevel( "MainMenu" );
			});
			menu = false;
			sceneState = SCENESTATE.STATE_NONE;

			SingletonMonoBehaviour<SoundManager>.Instance.Stop (SoundPlayerType.Bgm);

			m_StageName.gameObject.SetActive( false );
			m_WaveNum.gameObject.SetActive( false );

		} else {
			// On failure, a warning is shown first, and the same teardown runs in its callback,
			// with the error flags restored last.
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GoToQuestToWarning(() =>
			                                                                         {
				DeleteDropClone();
				SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0.5f, () =>
				                                                           {
					Application.LoadLevel( "MainMenu" );
				});
				menu = false;
				sceneState = SCENESTATE.STATE_NONE;

				SingletonMonoBehaviour<SoundManager>.Instance.Stop (SoundPlayerType.Bgm);

				m_StageName.gameObject.SetActive( false );
				m_WaveNum.gameObject.SetActive( false );


				SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack  = true;
				SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = false;
			});
		}
	}

	/**
	 *	フェードイン
	 */
	public void FadeIn() {
		if (Fadein) {
			return;
		} else {
			// Plays the fade clip forward from its start.
			BlackFade.animation[BlackFade.animation.clip.name].time = 0;
			BlackFade.animation[BlackFade.animation.clip.name].speed = 1;
			BlackFade.animation.Play();
			Fadein = true;
		}
	}

	/**
	 *	フェードアウト
	 */
	public void FadeOut() {
		if (!Fadein) {
			return;
		} else {
			// Plays the same clip backward from its end (speed -1), undoing FadeIn.
			BlackFade.animation[BlackFade.animation.clip.name].time = BlackFade.animation.clip.length;
			BlackFade.animation[BlackFade.animation.clip.name].speed = -1;
			BlackFade.animation.Play();
			Fadein = false;
		}
	}

	/**
	 *	ボタンフェードイン
	 */
	public void ButtonFadeIn() {
		// Brings the buttons back after the give-up window's NO and restores the announce text to
		// the menu title.
		var anim = new TweenData(gameObject, TweenType.EaseOutQuad, moveTime,
		                         (float val) => {
			layoutA.transform.position = layoutA_pos * (1f - val);
		});
		m_AnnouceText.text = string.Format( "メニュー" );
		anim.Play();
	}

	/**
	 *	ボタンフェードアウト
	 */
	public void ButtonFadeOut() {
		var anim = new TweenData(gameObject, TweenType.EaseOutQuad, moveTime,
		                         (float val) => {
			// Moves the layout back out to x = 900 while the announce panel stays where it is.
			layoutA.transform.position = layoutA_pos * val;
		});
		anim.Play();
	}


	/**
	 *	状態の設定
	 */
	public void SetSceneState( SCENESTATE state ) {

		// Lets other code set the state directly, for example to return from STATE_OPTION to
		// STATE_MENU.
		sceneState = state;
	}

	/**
	 *	クローンしたやつらを削除
	 */
	private void DeleteDropClone() {

		for (int i = 0; i < m_CloneObj.Length; i++) {
			if (m_CloneObj[i] != null) {
				Destroy (m_CloneObj[i]);
			}
		}
	}


	/**
	 *	ここから下は画像取得
	 */

	/**
	 *	ドロップ種別に対応した画像を返す
	 */
	public Sprite GetSpriteItemDrop( ItemDropObject.Type type ) {
		// Only MONSTER has a sprite here; every other drop type returns null.
		switch (type) {
		case ItemDropObject.Type.MONSTER:
			return m_DropMonster;
		default:
			break;
		}
		return null;
	}

	/**
	 *	メニューを展開した時に読み出し
	 */
	private void OnOpenMenu() {
		// Forwarded to InGameLayoutStock; paired with OnCloseMenu, which TapBack calls.
		SingletonMonoBehaviour<InGameLayoutStock>.Instance.OnOpenMenu();
	}

	//----------------------------------------------
	/**
	 *	メニューを閉じた時に読み出し
	 */
	private void OnCloseMenu() {
		SingletonMonoBehaviour<InGameLayoutStock>.Instance.OnCloseMenu();
	}
}
