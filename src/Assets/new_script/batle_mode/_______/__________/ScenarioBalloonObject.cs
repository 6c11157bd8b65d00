/*
 * Displays one line of scenario dialogue in an NGUI speech balloon and tracks its life through
 * BALLOON_STATE. SetParam loads the text, chooses the balloon sprite, side and alignment, and
 * calls AllDisp, which writes the whole line at once while expanding inline commands. Inside the
 * text, '>' starts a three-character command: C picks a text colour, S plays or stops a sound
 * effect and A triggers a shake or background change through the parent ScenarioManager.
 * SetBalloonUp later slides the balloon 150 units up and, when that tween finishes, greys it and
 * sets MoveFin. Init hides the balloon and restores its position, depths and colour for reuse.
 */
using UnityEngine;

/// <summary>
/// 台詞オブジェクトクラス
/// </summary>
public class ScenarioBalloonObject : MonoBehaviour
{
	public enum BALLOON_STATE
	{
		STATE_NONE = 0,
		STATE_COUNT,			//!< 表示中
		STATE_COUNT_AFTERWAIT,	//!< 入力待ち
		STATE_UP,
		STATE_UPWAIT,
		STATE_ENDREQUEST,
		STATE_END,
	};
	/// <summary>
	/// Defaults only; Awake overwrites both depths with the values set on the components.
	/// </summary>
	private   int					m_BalloonDepth = 10;
	private   int					m_TextLablDepth = 11;
	private const int				COLOR_RED_NUMBER	= 1;			//!< 赤文字番号
	private const int				COLOR_BLUE_NUMBER	= 2;			//!< 青文字番号
	private const int				COLOR_DEFAULT_NUMBER = 0;			//!< デフォルト文字色
	/// <summary>
	/// NGUI colour codes: "[RRGGBB]" starts a colour and "[-]" returns to the previous one.
	/// </summary>
	private const string			COLOR_DEFAULT_START	= "[000000]";	//!< デフォルト色
	private const string			COLOR_RED_START		= "[FF0000]";	//!< 赤色
	private const string			COLOR_BLUE_START	= "[0000FF]";	//!< 青色
	private const string			COLOR_END			= "[-]";		//!< 色文字終端
	protected UI2DSprite			m_Balloon;						//!< 吹き出し
	public    UILabel				m_Text;							//!< テキスト
	private   BALLOON_STATE			m_State;						//!< ステート
	char[]							m_TextChar;						//!< 台詞char
	int								m_charCount;					//!< 台詞char数
	float							mTime;							//!< 秒数
	Vector3							m_InitPos;						//!< 初期位置
	ScenarioMaster.Param			m_Param;						//!< パラメータ
	int								m_ColorFlag;					//!< 表示カラー
	string							m_Color;						//!< 色
	private ScenarioManager			m_Manager;						//!< シナリオマネージャ（SE・シェイク用）
	bool							m_IsFirst;
	public  BALLOON_STATE			State { get { return m_State; } }
	private TweenPosition			m_TweenPos;
	bool							m_MoveFin;
	public  bool					MoveFin { get { return m_MoveFin; } }

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		m_Balloon = this.gameObject.GetComponent<UI2DSprite>();
		m_InitPos = this.gameObject.transform.position;
		// Cached so Init can undo SetNextDepth.
		m_TextLablDepth = m_Text.depth;
		m_BalloonDepth = m_Balloon.depth;
		m_TweenPos = this.gameObject.GetComponent<TweenPosition>();

		EventDelegate.Set (m_TweenPos.onFinished, () => {
			m_IsFirst = true;
			// m_IsFirst is set just before the check, so the outcome depends only on the balloon
			// being in STATE_UPWAIT when the upward move finishes.
			if(m_IsFirst && m_State == BALLOON_STATE.STATE_UPWAIT)
			{
				m_MoveFin = true;
				m_Balloon.color = new Color(0.5f,0.5f,0.5f);
				Debug.Log("####### EventDelegate.Set(m_TweenPos.onFinished,");
			}
		});

		// Disabled so the tween does not run until STATE_UP starts it.
		m_TweenPos.enabled = false;
	}

	/// <summary>
	/// Start
	/// </summary>
	private void Start()
	{

	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
		switch ( m_State ) 
		{
		case BALLOON_STATE.STATE_COUNT:
			if(m_TextChar.Length > m_charCount)
			{
				// Typewriter path: one character is written each time more than 0.1 s has built
				// up; after a '>' command is consumed, the character following its argument is
				// written.
				if(mTime>0.1f)
				{
					if(m_charCount == 0)
					{
						m_Text.text += COLOR_DEFAULT_START;
					}
					if(m_TextChar[m_charCount] == '>')
					{
						m_charCount++;
						TalkEvent(m_TextChar[m_charCount]);
					}
					m_Text.text += m_TextChar[m_charCount];
					m_charCount ++;
					mTime = 0.0f;
				}
				mTime += Time.deltaTime;
			}else{
				m_State = BALLOON_STATE.STATE_COUNT_AFTERWAIT;
			}
			break;
		case BALLOON_STATE.STATE_COUNT_AFTERWAIT:
			break;
		case BALLOON_STATE.STATE_UP:
			LHDebug.Log("### BALLOON_STATE.STATE_UP:");
			m_TweenPos.enabled = true;
			// Starts a 0.1 s move 150 units up in local space; the onFinished callback set in
			// Awake completes the UPWAIT step.
			m_TweenPos = TweenPosition.Begin(gameObject,0.1f,new Vector3(this.gameObject.transform.localPosition.x,this.gameObject.transform.localPosition.y + 150.0f,this.gameObject.transform.localPosition.z));
			m_State = BALLOON_STATE.STATE_UPWAIT;
			break;
		case BALLOON_STATE.STATE_UPWAIT:
			break;
		// The end request becomes STATE_END one frame later.
		case BALLOON_STATE.STATE_ENDREQUEST:
			m_State = BALLOON_STATE.STATE_END;
			break;
		case BALLOON_STATE.STATE_END:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Init
	/// </summary>
	public void Init(bool firstReset = false) 
	{
		this.gameObject.SetActive(false);
		m_charCount = 0;
		mTime = 0.0f;
		this.gameObject.transform.localPosition = new Vector3(0.0f,-100.0f,0.0f);
		this.gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		m_Balloon.depth = m_BalloonDepth;
		m_Text.depth = m_TextLablDepth;
		m_MoveFin = false;
		m_Balloon.color = new Color(1.0f,1.0f,1.0f);
		m_State = BALLOON_STATE.STATE_NONE;

		// Making from and to the same point keeps a later replay of the tween from moving the
		// balloon.
		if (firstReset) {
			m_TweenPos.from = new Vector3(0.0f,-100.0f,0.0f);
			m_TweenPos.to = new Vector3(0.0f,-100.0f,0.0f);
		}
	}

	// パラメータセット
	public void SetParam(ScenarioMaster.Param param,ScenarioMaster.POSITION pos_)
	{
		m_Param = param;
		m_TextChar = null;
		m_Text.text = string.Empty;
		m_charCount = 0;
		LHDebug.Log("SetParam Pos " + param.position + "  pos_ " + pos_);
		m_TextChar = param.text.ToCharArray();
		// Set for completeness; AllDisp at the end of this method moves the state straight on to
		// STATE_COUNT_AFTERWAIT.
		m_State = BALLOON_STATE.STATE_COUNT;

		for(int i = 0;i<m_TextChar.Length;i++)
		{
			LHDebug.Log("SetParam str " + m_TextChar[i]);
		}
		if(param.balloonType == ScenarioMaster.BALLOON.NARRATION)
		{
			m_Text.alignment = NGUIText.Alignment.Center;

		}else{
			m_Text.alignment = NGUIText.Alignment.Left;
		}

		this.gameObject.transform.position = m_InitPos;
		var pos = param.position;
		// The pos_ argument overrides the line's own position only when neither is NONE.
		if (pos_ != ScenarioMaster.POSITION.NONE && param.position != ScenarioMaster.POSITION.NONE)
		{
			LHDebug.Log("SetParam1 Pos " + param.position + "  pos_ " + pos_);
			pos = pos_;
		}

		if(param.balloonType == ScenarioMaster.BALLOON.NARRATION)
		{
			// Narration is centred at (0, -100) with a fixed balloon sprite; other types choose a
			// sprite by balloonType number, so type 3 on the left loads "Balloon_L_03".
			m_Balloon.nextSprite = ResourceManager.LoadSprite(string.Format("ScenarioTexture/Balloon_N_{0:00}",1));
			this.gameObject.transform.localPosition = new Vector3(0.0f,-100.0f,0.0f);
		}else{
			if(pos == ScenarioMaster.POSITION.LEFT)
			{
				LHDebug.Log("SetParam2 Pos " + param.position + "  pos_ " + pos_);
				m_Balloon.nextSprite = ResourceManager.LoadSprite(string.Format("ScenarioTexture/Balloon_L_{0:00}",(int)param.balloonType));
				this.gameObject.transform.localPosition = new Vector3(-60.0f,-100.0f,0.0f);
				// The tween is pinned to the new spot so a stale from/to cannot jump the balloon
				// back.
				m_TweenPos.from = this.gameObject.transform.localPosition;
				m_TweenPos.to = this.gameObject.transform.localPosition;
			}else if(pos == ScenarioMaster.POSITION.RIGHT)
			{
				LHDebug.Log("SetParam3 Pos " + param.position + "  pos_ " + pos_);
				m_Balloon.nextSprite = ResourceManager.LoadSprite(string.Format("ScenarioTexture/Balloon_R_{0:00}",(int)param.balloonType));
				this.gameObject.transform.localPosition = new Vector3(60.0f,-100.0f,0.0f);
				m_TweenPos.from = this.gameObject.transform.localPosition;
				m_TweenPos.to = this.gameObject.transform.localPosition;
			}
		}

		AllDisp();
	}

	// 表示中に処理
	private void AllDisp()
	{
		// Writes the rest of the line from m_charCount: "Hi>Crwow" becomes
		// "[000000]Hi[FF0000]wow", since '>', 'C' and 'r' are consumed and only the colour code is
		// written.
		m_Text.text += COLOR_DEFAULT_START;
		int count = m_charCount;
		while( m_charCount < m_TextChar.Length )
		{
			// The inner loop handles several commands in a row; each bounds check stops the scan
			// when a command ends the text.
			while(m_TextChar[m_charCount] == '>')
			{
				m_charCount++;
				count++;
				TalkEvent(m_TextChar[m_charCount]);
				if(m_TextChar.Length <= m_charCount)
				{
					LHDebug.Log("### m_TextChar.Length " + m_TextChar.Length + " m_charCount " + m_charCount );
					break;
				}
			}
			if(m_TextChar.Length <= m_charCount)
			{
				LHDebug.Log("### m_TextChar.Length " + m_TextChar.Length + " m_charCount " + m_charCount );
				break;
			}

			m_Text.text += m_TextChar[m_charCount];
			m_charCount ++;
			count++;
		}
		m_State = BALLOON_STATE.STATE_COUNT_AFTERWAIT;
	}

	// タッチされた場合の処理
	public void TouchNext()
	{
		switch ( m_State ) 
		{
		// A tap while the text is still counting shows the rest at once; in every other state it
		// is ignored.
		case BALLOON_STATE.STATE_COUNT:
			AllDisp();
			break;
		case BALLOON_STATE.STATE_COUNT_AFTERWAIT:
			break;
		case BALLOON_STATE.STATE_UP:
			break;
		case BALLOON_STATE.STATE_UPWAIT:
			break;
		case BALLOON_STATE.STATE_ENDREQUEST:
			break;
		default:
			break;
		}
	}

	public void SetBalloonUp()
	{
		LHDebug.Log("### SetBalloonUp");
		m_State = BALLOON_STATE.STATE_UP;
	}

	public void SetNextDepth()
	{
		// Lowers both depths by 2 from the cached values so a balloon still at those values draws
		// above this one.
		m_Balloon.depth = m_BalloonDepth - 2;
		m_Text.depth = m_TextLablDepth - 2;
	}

	/// <summary>
	/// Commands are '&gt;' + letter + argument; an unknown letter skips just itself and leaves the
	/// next character to be written as text.
	/// </summary>
	private void TalkEvent(char c)
	{
		if(c == 'C')
		{
			m_charCount ++;
			ColorChange(m_TextChar[m_charCount]);

		}else if(c == 'S')
		{
			m_charCount ++;
			SeCall(m_TextChar[m_charCount]);
		}else if(c == 'A')
		{
			m_charCount ++;
			ActionPlay(m_TextChar[m_charCount]);
		}else{
			m_charCount ++;
		}
	}

	private void ColorChange(char c)
	{
		// 'r' and 'b' open red or blue text, 'e' closes the colour; any other argument is skipped
		// with no output.
		if(c == 'r')
		{
			m_ColorFlag = COLOR_RED_NUMBER;
			m_Color = COLOR_RED_START;
			m_Text.text += m_Color;
			m_charCount ++;
		}else if(c == 'b')
		{
			m_ColorFlag = COLOR_BLUE_NUMBER;
			m_Color = COLOR_BLUE_START;
			m_Text.text += m_Color;
			m_charCount ++;
		}else if(c == 'e')
		{
			m_ColorFlag = COLOR_DEFAULT_NUMBER;
			m_Text.text += COLOR_END;
			m_Color = string.Empty;
			m_charCount ++;
		}else{
			m_charCount ++;
		}
	}

	private void SeCall(char c)
	{
		// Arguments 'a' to 'h' play sound effects 1 to 8, with the bool argument passed as true
		// for a, b and e; '!' stops sound effects.
		if(c == 'a')
		{
			GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_1,true);
			m_charCount ++;
		}else if(c == 'b')
		{
			GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_2,true);
			m_charCount ++;
		}else if(c == 'c')
		{
			GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_3,false);
			m_charCount ++;
		}else if(c == 'd')
		{
			GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_4,false);
			m_charCount ++;
		}else if(c == 'e')
		{
			GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_5,true);
			m_charCount ++;
		}else if(c == 'f')
		{
			GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_6,false);
			m_charCount ++;
		}else if(c == 'g')
		{
			GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_7,false);
			m_charCount ++;
		}else if(c == 'h')
		{
			GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_8,false);
			m_charCount ++;
		}else if(c == '!')
		{
			GetScenarioManager().ScenarioStopSe();
			m_charCount ++;
		}else{
			m_charCount ++;
		}
	}

	private void ActionPlay(char c)
	{
		if(c == 's')
		{
			// 's' shakes the screen and 'b' requests background id 8; other arguments are skipped.
			GetScenarioManager().ScenarioShake();
			m_charCount++;
		}else if(c == 'b')
		{
			//背景変更
			GetScenarioManager().SetBgChangeId(8);
			m_charCount++;
		}else{
			m_charCount ++;
		}
	}

	private ScenarioManager GetScenarioManager()
	{
		if(m_Manager == null)
		{
			// Looked up once among the parents and cached; all command calls go through this.
			m_Manager = GetComponentInParent<ScenarioManager>();
		}
		return m_Manager;
	}
}
