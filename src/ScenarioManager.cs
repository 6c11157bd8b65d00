/*
 * Runs a scripted dialogue scene in Unity from rows of scenario data, one row per line of dialogue
 * or narration. Init picks the range of rows for the current world, scenario id and insert point,
 * resets the balloons and characters, and starts a fade. Update then steps a state machine once
 * per frame through those rows: it moves and tints characters, shows one of two alternating
 * balloons or a black narration screen, switches the BGM, and waits for taps. The ScenarioStart
 * coroutine waits for the end flag, which is set by the last row or by TouchSkip, and then clears
 * the shared state so Init can run again.
 */
using UnityEngine;
using System.Collections;
using static ScenarioMaster;

public class ScenarioManager : MonoBehaviour {

	public GameObject	background;

	/// <summary>
	/// Source of the rows; GetScenarioDatas returns the rows for one chapter, and the rest of the
	/// class reads them by index through m_ScenerioDataParams.
	/// </summary>
	public ScenarioData	m_ScenerioDatas;
	ScenarioMaster.Param[] m_ScenerioDataParams;
	int m_ChapterId;
	/// <summary>
	/// Matched against each row's scenarioId in Init to find the first row of the scene.
	/// </summary>
	int m_ScenarioId;
	int m_ConversationId = 1;
	/// <summary>
	/// Exclusive end index into m_ScenerioDataParams, set by Init to the row after the matching end
	/// marker. While it stays -1, Update's main branch never runs, because m_ActiveNum is never
	/// negative.
	/// </summary>
	int m_ConversationMax = -1;
	/// <summary>
	/// Index of the row being played; it only moves forward, in the TALKEND and BLACK_NARRATION_END
	/// states.
	/// </summary>
	int m_ActiveNum;
	/// <summary>
	/// Either 0 or 1. It selects which of the two balloons is current, and it flips after each
	/// spoken row so the previous balloon stays visible until the next one is up.
	/// </summary>
	int m_BalloonIndex = -1;
	/// <summary>
	/// -1 means no background change is pending; BgChange consumes the value and resets it.
	/// </summary>
	int m_BgChangeIndex = -1;
	STATE m_State;

	public ScenarioBalloonObject	m_Balloon_;
	public ScenarioBlackObject	m_Black_;
	public ScenarionObject[] m_Chara = new ScenarionObject[3];

	/// <summary>
	/// Two pooled copies of the balloon prefab, built in Awake and reused for every scene.
	/// </summary>
	ScenarioBalloonObject[] m_Balloon = new ScenarioBalloonObject[2];
	ScenarioBlackObject		m_Black;
	/// <summary>
	/// The balloon index last passed to SetBalloon; TALKING polls this balloon for its auto-advance
	/// state.
	/// </summary>
	int						m_ActiveBalloonNum;

	bool m_ScenarioEnd = false;
	bool m_ScenarioStart = false;
	/// <summary>
	/// In TALKREQUEST this is reset to false. MOVE sets it once the speaker has stopped, so MOVE
	/// hands over to TALK only once per row.
	/// </summary>
	bool m_IsBalloon = false;
	INSERT		m_Insert;
	/// <summary>
	/// True while the black narration screen owns the display; TALKREQUEST does nothing until
	/// BlackEnd's callback clears it.
	/// </summary>
	bool m_IsBlack = false;
	/// <summary>
	/// Set by a BLACK_OUT or WHITEOUT row. The row that follows then runs a fade-only cover and
	/// reveal before it is shown.
	/// </summary>
	bool m_IsBlackFade = false;
	/// <summary>
	/// Set when a row's transition fades its speaker out; TALKEND uses it up by calling
	/// CharacterFadeOut once.
	/// </summary>
	bool m_IsFadeOutMove = false;
	/// <summary>
	/// Chooses a white cover over a black one for the fade-only sequence; it is set only by
	/// WHITEOUT rows.
	/// </summary>
	bool m_IsWhite = false;

	public TextMesh m_TitleText;

	public UI2DSprite	m_Skip;
	public UI2DSprite	m_Next;
	public CybeVex.SoundData scenarioBgm_1;
	public CybeVex.SoundData scenarioBgm_2;
	public CybeVex.SoundData scenarioBgm_3;
	int		m_PlayBgmIndex;
	/// <summary>
	/// The BGM channel now playing, 0 or 1. ScenarioBGMChange toggles it so that the old channel
	/// can be stopped while the new one starts.
	/// </summary>
	int		m_PlayBgmChannelId;
	bool	m_IsBattleBgm;
	
	/// <summary>
	/// Holds Update back until the opening fade has finished, or at once when the insert is not
	/// START.
	/// </summary>
	bool	m_FirstFadeFin;
	
	public enum SE_INDEX {
		INDEX_1,
		INDEX_2,
		INDEX_3,
		INDEX_4,
		INDEX_5,
		INDEX_6,
		INDEX_7,
		INDEX_8,
		INDEX_9,
		INDEX_10,
	}
	enum BGM_INDEX {
		NONE,
		STOP,
		BATTLE,
		BATTLE_LAST,
		INDEX_1,
		INDEX_2,
		INDEX_3,
	}
	enum STATE {
		NONE,
		TALKREQUEST,
		MOVE,
		TALK,
		TALKING,
		NEXTWAIT,
		TALKEND,
		BLACK_NARRATION,
		BLACK_NARRATION_REQUEST,
		BLACK_NARRATION_END,
	}
	/// <summary>
	/// Channel of the BGM player used for scenario sounds that play on it. It is kept apart from
	/// channels 0 and 1, which the BGM toggle uses.
	/// </summary>
	const int SCENARIO_CHANNELID = 2;
	/// <summary>
	/// Indexed by SE_INDEX. Awake fills slots 0 to 7 and leaves 8 and 9 unassigned.
	/// </summary>
	CybeVex.SoundData[] m_ScenarioSounds = new CybeVex.SoundData[10];
	CybeVex.SoundData m_BalloonSkipSe;
	
	bool	m_IsPlaySe;
	
	bool m_First;
	/// <summary>
	/// The slot of a character who was already on screen when the current row named them again;
	/// SetBalloon passes it to the balloon. TALKREQUEST resets it to NONE for each row.
	/// </summary>
	ScenarioMaster.POSITION m_SamePos;

	public AnimationClip	criticalAnime;
	
	public GameObject	m_PrologueAnimePre;
	Animator			m_PrologueAnime;
	/// <summary>
	/// Animator parameter hash of "ScenarioProFlag"; it is computed only when the prologue
	/// animation is created.
	/// </summary>
	int					m_ScenarioProFlag;
	/// <summary>
	/// Counts prologue narration taps. 0 means there is no prologue; 1 and 2 drive the animator
	/// flag; above 2 the narration text is recentred.
	/// </summary>
	int					m_ScenarioProCount;

	/// <summary>
	/// Builds the pooled balloons and the black overlay under this object, hidden, with the
	/// balloons placed 190 units below centre. It also loads the sound clips by resource name, so
	/// these objects exist before Init uses them.
	/// </summary>
	void Awake () {
		for (int i = 0; i < m_Balloon.Length; i++ ) {
			m_Balloon[i] = Instantiate( m_Balloon_ );
			m_Balloon[i].gameObject.transform.parent		= this.transform;
			m_Balloon[i].gameObject.transform.localScale 	= new Vector3( 1f, 1f, 1f );
			m_Balloon[i].gameObject.transform.localPosition = new Vector3( 0f, -190f, 0f );
			m_Balloon[i].gameObject.SetActive( false );
		}
		
		m_Black = Instantiate( m_Black_ );
		m_Black.gameObject.transform.parent			= this.transform;
		m_Black.gameObject.transform.localScale 	= new Vector3( 1f, 1f, 1f );
		m_Black.gameObject.transform.localPosition 	= new Vector3( 0f, 0f, 0f );
		m_Black.gameObject.SetActive( false );
		
		m_ScenarioSounds[0]	= Resources.Load<CybeVex.SoundData>("sfx067_scn_wind1_s_loop");
		m_ScenarioSounds[1]	= Resources.Load<CybeVex.SoundData>("sfx068_scn_wind2_s_loop");
		m_ScenarioSounds[2]	= Resources.Load<CybeVex.SoundData>("sfx024_sys_windmill_s");
		m_ScenarioSounds[3]	= Resources.Load<CybeVex.SoundData>("sfx073_sys_windmill2_s");
		m_ScenarioSounds[4]	= Resources.Load<CybeVex.SoundData>("sfx069_scn_birds_s_loop");
		m_ScenarioSounds[5]	= Resources.Load<CybeVex.SoundData>("sfx070_scn_horses_s");
		m_ScenarioSounds[6]	= Resources.Load<CybeVex.SoundData>("sfx074_sys_windmill3_s");
		m_ScenarioSounds[7]	= Resources.Load<CybeVex.SoundData>("sfx071_scn_bodyfall");
		m_BalloonSkipSe		= Resources.Load<CybeVex.SoundData>("sfx023_sys_balloon");
	}

	GameObject findParent() {
		UIRoot uiRoot = UnityEngine.Object.FindObjectOfType( typeof(UIRoot)) as UIRoot;
		return uiRoot.gameObject;
	}


	/// <summary>
	/// Call before starting the ScenarioStart coroutine. Init finds the first row whose scenarioId
	/// equals Id and whose insert is START_START or END_START, then scans forward from that row for
	/// the START_END or END_END marker. For example, a start row at index 4 and an end marker at
	/// index 9 give m_ActiveNum 4 and m_ConversationMax 10. If the chapter has no data, Init fades
	/// in at once and flags the end, so ScenarioStart finishes without playing anything.
	/// </summary>
	public void Init( INSERT insert, int Id ) {

		m_ChapterId = StageManager.Instance.GetWorldId();

		m_ScenarioId = Id;
		m_Insert = insert;

		// World ids below 1 are logged as errors and clamped to 1, so a row lookup still takes
		// place.
		if( m_ChapterId < 1 ) {
			LHDebug.LogError( "m_ChapterIdに1未満の値が設定されました" );
			m_ChapterId = 1;
		}
		
		m_ScenerioDataParams = m_ScenerioDatas.GetScenarioDatas( m_ChapterId );

		if( m_ScenerioDataParams == null ) {
			TransitionManager.Instance.FadeIn( 0f, null );
			m_ScenarioEnd = true;
			return;
			
		}
		LHDebug.Log( "##### m_ChapterId =" + m_ChapterId + " m_ScenarioId = " +  m_ScenarioId + " insert " + insert );
		
		// The prologue animation is added only for the first scenario of chapter 1 at a START
		// insert.
		if (m_ChapterId == 1 && m_ScenarioId == 1 && insert == INSERT.START) {
			m_ScenarioProFlag = Animator.StringToHash("ScenarioProFlag");
			GameObject anime = NGUITools.AddChild(gameObject, m_PrologueAnimePre);
			m_PrologueAnime = anime.GetComponent<Animator>();
			m_ScenarioProCount = 1;
		}
		
		int i = 0;
		
		INSERT findInsert = INSERT.NONE;

		// 開始シナリオを探す
		if( insert == INSERT.START ) {
			findInsert = INSERT.START_START;
		}else if( insert == INSERT.END ) {
			findInsert = INSERT.END_START;
		}
		
		
		foreach( ScenarioMaster.Param paramData in m_ScenerioDataParams ) {
			if( m_ScenarioId == paramData.scenarioId && findInsert == paramData.insert ) {
				m_ActiveNum = i;
				LHDebug.Log( "Init m_ActiveNum " + m_ActiveNum );
				break;
			}
			i++;

		}
		if( insert == INSERT.START ) {
			findInsert = INSERT.START_END;
		}else if( insert == INSERT.END ) {
			findInsert = INSERT.END_END;
		}

		// 終了シナリオを探す
		for ( int count = m_ActiveNum; count < m_ScenerioDataParams.Length; count++ ) {
			

			LHDebug.Log( "Init m_ActiveNum " + m_ActiveNum + " insert " + insert + " m_ScenerioDataParams[i].insert " + m_ScenerioDataParams[count].insert );
			if( findInsert == m_ScenerioDataParams[count].insert ) {
				m_ConversationMax = count + 1;
				break;
			}
			
		}

		if( m_ScenerioDataParams[m_ActiveNum] == null ) {
			LHDebug.Log( "m_ScenerioDataParams null" );
		}
		
		m_IsBalloon = false;
		m_Next.gameObject.SetActive( false );

		for ( int balloonIndex = 0; balloonIndex < m_Balloon.Length; balloonIndex++ ) {
			m_Balloon[balloonIndex].Init(false);
		}
				
		// Characters are placed at their initial positions on the first Init only; later scenes
		// keep them where ScenarioStart's Init calls leave them.
		if( !m_First ) {
			for ( int charaIndex = 0; charaIndex < m_Chara.Length; charaIndex++ ) {
				m_Chara[charaIndex].SetInitPos();
			}
			m_First = true;
		}

		m_ScenarioStart = true;
		m_State = STATE.TALKREQUEST;
		m_BalloonIndex = 0;
		m_PlayBgmIndex = (int)BGM_INDEX.NONE;
		m_PlayBgmChannelId = 0;

		m_Black.gameObject.SetActive( true );
		m_IsFadeOutMove = false;
		// A first row that opens on black narration gets the overlay initialised here, before
		// Update first reaches BLACK_NARRATION_REQUEST.
		if( m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.BLACK ) {
			m_Black.Init();
		}
		
		
		
		CybeVex.SoundManager.Instance.Stop( CybeVex.SoundPlayerType.Bgm );
		// 開始の場合
		if( m_Insert == INSERT.START ) {
			// For START the opening fade-in gates Update through this callback; other inserts
			// begin at once.
			System.Action callback = () => {
				m_FirstFadeFin = true;
			};
			TransitionManager.Instance.FadeIn( 1f, callback );
		}else {
			m_FirstFadeFin = true;
		}

	}

#region 基本処理
	

	void Update() {
		if( !m_ScenarioStart ) {
			return;
		}
		
		if( !m_FirstFadeFin ) {
			return;
		}
		
		// Update acts only while rows remain. Each state does its work and either changes m_State
		// or returns, so one row passes through several frames.
		if( m_ActiveNum < m_ConversationMax ) {
			switch( m_State ) {
				case STATE.TALKREQUEST:
					if( m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.BLACK ) {
						m_State = STATE.BLACK_NARRATION_REQUEST;
						return;
					}
					
					if( m_IsBlack == true ) {
						return;
					}
					
					// While any sound effect is still playing, the next row waits, along with its
					// background change.
					if( ScenarioIsPlaySound() == true ) {
						// コレがオンだとBG切り替えをしない
						return;
					}
					
					// Runs the fade-only cover in order. In NONE it waits for moving characters to
					// stop, hides the previous balloon and starts the fade-in. At FADE_IN_WAIT it
					// starts the fade-out and swaps the background while the screen is covered. At
					// FADE_OUT_WAIT it clears the flags, so the next frame goes on with the row.
					if( m_IsBlackFade ) {
						switch( m_Black.FadeOnlyState ) {
							case ScenarioBlackObject.BLACKFADEONLY_STATE.STATE_FADE_IN:
							break;
							case ScenarioBlackObject.BLACKFADEONLY_STATE.STATE_FADE_IN_WAIT:

								m_Black.BlackFadeOutOnly( m_IsWhite );
								BgChange();
							break;
							case ScenarioBlackObject.BLACKFADEONLY_STATE.STATE_FADE_OUT:
							break;
							case ScenarioBlackObject.BLACKFADEONLY_STATE.STATE_FADE_OUT_WAIT:
								m_IsBlackFade = false;
								m_IsWhite = false;
								break;
							case ScenarioBlackObject.BLACKFADEONLY_STATE.STATE_NONE:
								bool fin = true;
								for( int i = 0; i < m_Chara.Length; i++ ) {
									if( m_Chara[i].gameObject.activeSelf == true ) {
										if( m_Chara[i].CharacterStop() == false ) {
											fin = false;
										}
									}
								}
								if( fin == true ) {

									m_Balloon[GetBalloonIndex(false)].gameObject.SetActive( false );
									m_Black.BlackFadeInOnly( m_IsWhite, 1.0f );
								}
							break;
						}
						return;
					}
					
					// Every visible character must finish moving before the row's BGM, character
					// and transition are applied.
					bool charaFin = true;

					for( int i = 0; i < m_Chara.Length; i++ ) {
						if( m_Chara[i].gameObject.activeSelf == true ) {
							if( m_Chara[i].CharacterStop() == false ) {
								charaFin = false;
							}
						}
					}
					
					if( charaFin == false ) {
						return;
					}
					

					m_SamePos = ScenarioMaster.POSITION.NONE;
					
					ScenarioBGMChange( m_ScenerioDataParams[m_ActiveNum].bgmIndex );
					SetCharacter();					
					m_IsBalloon = false;

					// These flags are read later: fade-out flags in TALKEND of this row, and
					// m_IsBlackFade at the next row's TALKREQUEST.
					if( m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.BLACK_OUT ) {
						m_IsBlackFade = true;
						m_IsFadeOutMove = true;
					}else if( m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.NORMAL_OUT || m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.DOWN_OUT ) {
						m_IsFadeOutMove = true;
					}else if( m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.NORMAL_OUT_SLOW || m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.DOWN_OUT_SLOW ) {
						m_IsFadeOutMove = true;
					}else if( m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.WHITEOUT ) {
						m_IsBlackFade = true;
						m_IsWhite = true;
					}
					
					m_State = STATE.TALK;

					// Rows that slide or fade their speaker in go through MOVE, so the balloon
					// waits for that movement to end.
					if( m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.NORMAL_IN 
					   ||  m_ScenerioDataParams[m_ActiveNum].transition == TRANSITION.ALPHA_IN) {
						m_State = STATE.MOVE;
					}

				break;
				case STATE.MOVE:
					// 移動を待つ
					if( m_IsBalloon == false ) {
				
						ScenarioMaster.POSITION pos = m_ScenerioDataParams[m_ActiveNum].position;

						// The position's numeric value minus one selects the character slot, so
						// position 1 is slot 0. MOVE waits until that slot is visible and stopped.
						if( m_Chara[(int)pos-1].gameObject.activeSelf == true ) {
							if( m_Chara[(int)pos-1].CharacterStop() == true ) {
							
								LHDebug.Log( "m_ScenerioDataParams[m_ActiveNum].transition " + m_ScenerioDataParams[m_ActiveNum].transition + " m_ActiveNum " + m_ActiveNum );
								m_IsBalloon = true;
								m_State = STATE.TALK;
							}
						}
						
					}
				break;
				case STATE.TALK:
					// The speaker is drawn at full brightness and every other visible character at
					// half, so the speaker stands out.
					ScenarioMaster.POSITION posdd = m_ScenerioDataParams[m_ActiveNum].position;
				
					for ( int i = 0; i < m_Chara.Length; i++ ) {
						if( m_Chara[i] != null ) {
							if( m_Chara[i].gameObject.activeSelf == true ) {
								if( m_Chara[i].CharaPos == posdd ) {
								
									m_Chara[i].CharacterSprite.color = new Color( 1,1,1 );
								
								}else {
									m_Chara[i].CharacterSprite.color = new Color( 0.5f,0.5f,0.5f );
								}
							}
						}
					}

					// The state is set before SetBalloon because SetBalloon may override it with
					// TALKEND for an empty row.
					m_State = STATE.TALKING;
					SetBalloon( m_ScenerioDataParams[m_ActiveNum], 1f, GetBalloonIndex(true) );
				break;
				case STATE.TALKING:

					// Advances on a tap or when the balloon reaches its count-after-wait state by
					// itself. The next-row icon appears at an offset of (210, -40) from the
					// balloon.
					if( (UITouchManager.GetMouseButtonDown(0)) || (m_Balloon[m_ActiveBalloonNum].State == ScenarioBalloonObject.BALLOON_STATE.STATE_COUNT_AFTERWAIT) ) {
						
						m_Balloon[GetBalloonIndex(true)].TouchNext();
						m_State = STATE.NEXTWAIT;
						
						Vector3 offset = new Vector3( 210f, -40f, 0f );
						m_Next.gameObject.SetActive( true );
						m_Next.gameObject.transform.localPosition = m_Balloon[m_ActiveBalloonNum].gameObject.transform.localPosition + offset;
					}
				break;
				case STATE.NEXTWAIT:

					if(UITouchManager.GetMouseButtonDown(0)) 
					{
						// The current balloon is moved up and back, and the other one is cleared.
						// That other balloon is the one the next row will use after the index
						// flips.
						m_Balloon[GetBalloonIndex(true)].SetNextDepth();
						m_Balloon[GetBalloonIndex(true)].SetBalloonUp();

						// 前のバルーンを消す
						m_Balloon[GetBalloonIndex(false)].Init(false);
						
						m_Next.gameObject.SetActive( false );
						if( m_ActiveNum >= m_ConversationMax) {
							m_State = STATE.NONE;
							m_ScenarioEnd = true;
							return;
						}
						m_State = STATE.TALKEND;
					}
				break;
				case STATE.TALKEND:
					if( m_IsFadeOutMove ) {
						ScenarioMaster.POSITION pos = m_ScenerioDataParams[m_ActiveNum].position;
						if( m_Chara[(int)pos-1].gameObject.activeSelf == true ) {
							m_Chara[(int)pos-1].CharacterFadeOut( m_ScenerioDataParams[m_ActiveNum] );
							m_IsFadeOutMove = false;
						}
					}
					

					
					// Flips the balloon pair for the next row. GetBalloonIndex(false) then returns
					// the balloon just used.
					if( m_BalloonIndex == 0 ) {
						m_BalloonIndex = 1;
					}else if( m_BalloonIndex == 1 ) {
						m_BalloonIndex = 0;
					}
					
					m_ActiveNum++;
					
					m_State = STATE.TALKREQUEST;
					if( m_ActiveNum >= m_ConversationMax) {
						m_State = STATE.NONE;
						m_ScenarioEnd = true;
						return;
					}
				break;
				case STATE.BLACK_NARRATION_REQUEST:
				
					m_Black.gameObject.SetActive( true );

					m_Black.SetParam( m_ScenerioDataParams[m_ActiveNum] );
					m_IsBlack = true;
					m_State = STATE.BLACK_NARRATION;
				
					// After the first two prologue taps the narration text is centred again;
					// before that, the next-row icon sits lower, at y -450 instead of -100.
					if (m_ScenarioProCount > 2) {
						m_Black.m_Text.gameObject.transform.localPosition = new Vector3( 0f, 0f, 0f );
					}

				break;
				case STATE.BLACK_NARRATION:
					
					if( m_Black.State == ScenarioBlackObject.BLACK_STATE.STATE_FADE_IN_AFTERWAIT ) {
						Vector3 offset = new Vector3( 170f, -100f, 0f );
						if (m_ScenarioProCount <= 2) {
							offset = new Vector3( 170f, -450f, 0f );
						}
						m_Next.gameObject.SetActive( true );
						m_Next.gameObject.transform.localPosition = offset;
					}
					
					
					// A tap is accepted only once the narration has fully faded in. Each accepted
					// tap also advances the prologue animation.
					if( (UITouchManager.GetMouseButtonDown(0)) && m_Black.State == ScenarioBlackObject.BLACK_STATE.STATE_FADE_IN_AFTERWAIT) {
						m_Black.TouchNext();
						m_Next.gameObject.SetActive( false );
						
						SetScenarioProFlag();
					}
					
					if( m_Black.State == ScenarioBlackObject.BLACK_STATE.STATE_FADE_OUT_AFTERWAIT ) {
						m_State = STATE.BLACK_NARRATION_END;
					}
				break;
				case STATE.BLACK_NARRATION_END:
					m_ActiveNum++;
					
					if( m_ActiveNum >= m_ConversationMax) {
						m_ScenarioEnd = true;
						m_State = STATE.NONE;
						return;
					}
					
					// Consecutive narration rows stay on the black screen. Otherwise the overlay
					// is ended, and TALKREQUEST holds until its callback clears m_IsBlack.
					if( m_ScenerioDataParams[m_ActiveNum].transition != TRANSITION.BLACK ) {
						System.Action callback = () => {
							m_IsBlack = false;
						};
						m_Black.BlackEnd( callback );
						m_State = STATE.TALKREQUEST;
					}else {
						m_State = STATE.BLACK_NARRATION_REQUEST;
					}
				break;
				
				case STATE.NONE:
				break;
			}
		}

	}
	
	/// <summary>
	/// Places the character for the current row; rows with position NONE are narration and change
	/// nothing. If the row's character is already shown in any slot, that slot is reused and
	/// recorded in m_SamePos, even when the row asks for another position. Otherwise the character
	/// is assigned to the slot for the row's position, and the slot is activated first if it was
	/// hidden.
	/// </summary>
	public void SetCharacter() {
		
		ScenarioMaster.POSITION pos = m_ScenerioDataParams[m_ActiveNum].position;

		// ナレーションじゃなかったら
		if( pos != POSITION.NONE ) {

			// 現在のポジションに何かキャラがいるか
			if( m_Chara[(int)pos-1].gameObject.activeSelf == true ) {
				bool find = false;
				for( int i =0; i < m_Chara.Length; i++ ) {
					if( m_Chara[i].m_Chara != CHARA.NONE ) {
						if( m_Chara[i].m_Chara == m_ScenerioDataParams[m_ActiveNum].chara ) {
							// 一致するキャラがいた場合
							m_SamePos = m_Chara[i].CharaPos;
							m_Chara[i].SetParam( m_ScenerioDataParams[m_ActiveNum], m_SamePos );					
							find = true;
							return;
						}
					}
				}
				if( find == false ) {
					m_Chara[(int)pos-1].SetParam( m_ScenerioDataParams[m_ActiveNum], pos );
				}
				
			}else {
				
				m_Chara[(int)pos-1].gameObject.SetActive( true );
				
				for( int i =0; i < m_Chara.Length; i++ ) {
					if( m_Chara[i].m_Chara != CHARA.NONE ) {
						if( m_Chara[i].m_Chara == m_ScenerioDataParams[m_ActiveNum].chara ) {
							// 一致するキャラがいた場合
							m_SamePos = m_Chara[i].CharaPos;
							m_Chara[i].SetParam( m_ScenerioDataParams[m_ActiveNum], m_SamePos );
							return;
						}
					}
				}

				
				m_Chara[(int)pos-1].SetParam( m_ScenerioDataParams[m_ActiveNum], pos );
				
			}
		}
	}
#endregion

#region バルーン処理
	/// <summary>
	/// With true, returns the current balloon index; with false, returns the other one (0 gives 1,
	/// and anything else gives 0).
	/// </summary>
	public int GetBalloonIndex(bool f) {
		if( f == true ) {
			return m_BalloonIndex;
		}else {
			if( m_BalloonIndex == 0 ) {
				return 1;
			}else {
				return 0;
			}
		}
	}
	
	/// <summary>
	/// Shows the row's text in the given balloon and plays the balloon sound. A row whose
	/// character, emotion and balloon type are all zero gets a zero-scale balloon and jumps to
	/// TALKEND, so it takes no visible balloon and no tap.
	/// </summary>
	public void SetBalloon( ScenarioMaster.Param param, float waitTime, int balloonIndex ) {
		
		m_Balloon[balloonIndex].gameObject.SetActive( true );
		
		// 全部０だったら
		if( param.chara == 0 && param.emotion == 0 && param.balloonType == 0){
			m_Balloon[balloonIndex].gameObject.transform.localScale = new Vector3( 0f, 0f, 0f );
			m_State = STATE.TALKEND;
		}

		m_Balloon[balloonIndex].SetParam( param, m_SamePos );
		m_ActiveBalloonNum = balloonIndex;
		BalloonSkipSePlay();
	}
	
	
#endregion

#region シナリオ終了後
	
	/// <summary>
	/// Runs alongside Update and yields each frame until the scene ends, whether by its last row or
	/// by TouchSkip. For an END insert it stops all sound, covers the screen in 0.1 seconds and
	/// waits for full cover before starting the loading effect. It then resets the balloons,
	/// characters, prologue count and flags, so Init can be called again.
	/// </summary>
	public IEnumerator ScenarioStart() {
		
		
		while( !m_ScenarioEnd ) {
			yield return null;
		}
		
		if( m_Insert == INSERT.START ) {
			
			CybeVex.SoundManager.Instance.Stop( CybeVex.SoundPlayerType.Bgm );
		}else {
			CybeVex.SoundManager.Instance.Stop( CybeVex.SoundPlayerType.Bgm );
			CybeVex.SoundManager.Instance.Stop( CybeVex.SoundPlayerType.Se );
			
			m_Black.BlackFadeInOnly( false, 0.1f );
			while( m_Black.FadeOnlyState != ScenarioBlackObject.BLACKFADEONLY_STATE.STATE_FADE_IN_WAIT )
			{
				yield return 0;
			}
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startLoading();
		}

		m_IsBattleBgm = false;
		m_IsBlack = false;
		m_State = STATE.NONE;
		
		m_ScenarioStart = false;
		m_ScenarioEnd = false;
		m_Next.gameObject.SetActive( false );

		for ( int i = 0; i < m_Balloon.Length; i++ ) {
			m_Balloon[i].Init(true);
			m_Balloon[i].gameObject.SetActive( false );
		}

		// MIDDLE scenes advance the conversation counter; START and END do not.
		if( m_Insert == INSERT.MIDDLE ) {
			m_ConversationId++;
		}
		
		for ( int i = 0; i < m_Chara.Length; i++ ) {
			m_Chara[i].Init();
		}
		
		m_ScenarioProCount = 0;
		m_PrologueAnime = null;
		m_SamePos = ScenarioMaster.POSITION.NONE;
	}

	/// <summary>
	/// Ends the scene on the next frame of ScenarioStart and stops the scenario sounds at once.
	/// </summary>
	public void TouchSkip() {
		// Skipボタンが押下された
		m_ScenarioEnd = true;
		ScenarioStopSe();
	}
#endregion

#region サウンド処理

	/// <summary>
	/// Leaves the music alone when the row's value matches what is already playing or is NONE.
	/// Otherwise it flips the channel and stops the old one before the new music starts. For
	/// example, with channel 0 playing, INDEX_2 stops channel 0 and plays on channel 1. The row
	/// value is read through its number in BGM_INDEX order, so the two enums must stay aligned.
	/// </summary>
	public void ScenarioBGMChange( ScenarioMaster.BGM index ) {
		
		if( (int)index == m_PlayBgmIndex ) {
			return;
		}
		
		if( (int)index == (int)BGM_INDEX.NONE ) {
			return;
		}
		m_IsBattleBgm = false;		

		int _beginchannelID;
		if( m_PlayBgmChannelId == 0 ) {
			m_PlayBgmChannelId = 1;
			_beginchannelID = 0;
		}else {
			m_PlayBgmChannelId = 0;
			_beginchannelID = 1;
		}

		m_PlayBgmIndex = (int)index;

		switch( (BGM_INDEX)index ) {
			case BGM_INDEX.INDEX_1:
				CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Bgm, _beginchannelID );
				CybeVex.SoundManager.Instance.Play(CybeVex.SoundPlayerType.Bgm, scenarioBgm_1, m_PlayBgmChannelId);
			break;
			case BGM_INDEX.INDEX_2:
				CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Bgm, _beginchannelID );
				CybeVex.SoundManager.Instance.Play(CybeVex.SoundPlayerType.Bgm, scenarioBgm_2, m_PlayBgmChannelId);
			break;
			case BGM_INDEX.INDEX_3:
				CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Bgm, _beginchannelID );
				CybeVex.SoundManager.Instance.Play(CybeVex.SoundPlayerType.Bgm, scenarioBgm_3, m_PlayBgmChannelId);
			break;
			case BGM_INDEX.BATTLE:
				CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Bgm, _beginchannelID );
				EffectController.Instance.PlayDoubleBGM_NormalBattle();
				m_IsBattleBgm = true;
			break;
			case BGM_INDEX.BATTLE_LAST:
				CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Bgm, _beginchannelID );
				EffectController.Instance.PlayDoubleBGM_LastBattle();	
				m_IsBattleBgm = true;
			break;
			// STOP stops every BGM channel rather than one, and it still records STOP as the
			// playing index.
			case BGM_INDEX.STOP:
				CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Bgm);
			break;
			case BGM_INDEX.NONE:
			break;
		}
		
		
		
	}
	
	public void BalloonSkipSePlay() {
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, m_BalloonSkipSe);
	}
	
	/// <summary>
	/// With bgm true the clip plays on the BGM player's scenario channel; otherwise it plays as a
	/// sound effect.
	/// </summary>
	public void ScenarioPlaySe( SE_INDEX index, bool bgm = false ) {
		if( bgm == false ) {
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, m_ScenarioSounds[(int)index]);
		}else {
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Bgm, m_ScenarioSounds[(int)index], SCENARIO_CHANNELID );
		}
	}

	public void ScenarioStopSe() {
		CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Bgm, SCENARIO_CHANNELID);
		CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Se);
	}
	
	/// <summary>
	/// Reports whether sound effects are playing, or with bgm true whether the scenario channel of
	/// the BGM player is playing.
	/// </summary>
	public bool ScenarioIsPlaySound( bool bgm = false ) {
		bool _r = false;
		if( bgm == false) {
			if( CybeVex.SoundManager.Instance.IsPlaying( CybeVex.SoundPlayerType.Se ) ) {
				_r = true;
			}
		}else {

			if( CybeVex.SoundManager.Instance.IsPlaying( CybeVex.SoundPlayerType.Bgm, SCENARIO_CHANNELID ) ) {
				_r = true;
			}
		}
		return _r;
	}
#endregion
	public void ScenarioShake() {
		
		StartCoroutine(
			Helper.PlayAnimation(Camera.main.gameObject, criticalAnime, 0f)
		);
	}
	public void SetBgChangeId( int index ) {
		m_BgChangeIndex = index;
	}
	
	/// <summary>
	/// Applies and clears a background id stored by SetBgChangeId. Update calls this only while the
	/// fade-only cover is at full strength.
	/// </summary>
	public void BgChange() {
		if( m_BgChangeIndex != -1 ) {
			StageManager.Instance.SetBg( m_BgChangeIndex );
			
			m_BgChangeIndex = -1;
		}
	}
	/// <summary>
	/// Each call advances the prologue counter. Count 1 turns the animator flag on and count 2
	/// turns it off; calls do nothing when there is no prologue animation or the count is 0.
	/// </summary>
	public void SetScenarioProFlag() {
		if (m_PrologueAnime == null) {
			return;
		}
		
		if (m_ScenarioProCount == 0) {
			return;
		}
		if (m_ScenarioProCount == 1) {
			m_PrologueAnime.SetBool(m_ScenarioProFlag, true);
		} else if (m_ScenarioProCount == 2) {
			m_PrologueAnime.SetBool(m_ScenarioProFlag, false);
		}
		
		m_ScenarioProCount++;
	}
}
