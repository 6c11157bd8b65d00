/*
 * Shows a tip popup. Open picks a tip row from the TipsMaster master data, fills the title and
 * text meshes, shows the buttons for the requested mode and plays the open clip. Tapping a shown
 * button plays a decision sound, stores which button was hit and closes the window. The caller
 * then polls retButtonState and IsAnimationPlaying. Close hides only the buttons that Open turned
 * on, which it tracks through m_Mode.
 */
using UnityEngine;

public class TipsWindow : MonoBehaviour {
	
	public TextMesh m_TitleCount;
	public TextMesh m_SubTitle;
	public TextMesh m_Tips;
	public AnimationClip m_OpenWindow;
	public AnimationClip m_CloseWindow;
	public SpriteButton m_YesButton;
	public SpriteButton m_NoButton;
	public SpriteButton m_BackButton;

	BUTTONSTATE m_ButtonState;
	BUTTOMODE	m_Mode;

	TipsMaster m_TipsMasteData;

	public CybeVex.SoundData m_ResultBgm;
	
	public enum BUTTOMODE
	{
		BUTTONMODE_NONE,
		BUTTONMODE_YESNO,
		BUTTONMODE_BACK,
	}

	public enum BUTTONSTATE
	{
		BUTTON_NONE,
		BUTTON_YES,
		BUTTON_NO,
		BUTTON_BACK,
	}

	void Awake()
	{
	}

	void Start ()
	{		
	}
	
	public void Open( BUTTOMODE mode_ = BUTTOMODE.BUTTONMODE_NONE )
	{
		// Both are reset on every Open so that an answer or mode from the previous showing never
		// carries over. BUTTONMODE_NONE shows no buttons and leaves m_Mode at NONE.
		m_ButtonState = BUTTONSTATE.BUTTON_NONE;
		m_Mode = BUTTOMODE.BUTTONMODE_NONE;

		m_TipsMasteData = DataLoader.GetMasterData<TipsMaster>();
		int tipsMaxId = m_TipsMasteData.param.Count;
		
		int tipsId;

		// The tutorial's tip wins over the game-over tip, which wins over a random one from
		// UserRandom.Range(1, tipsMaxId). Whichever id results is used directly as the index into
		// param.
		if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
		{
			tipsId = SingletonMonoBehaviour<InGameTutorialManager>.Instance.GetTipsID();
		}
		else if (SingletonMonoBehaviour<InGameManager>.Instance.isGameOver)
		{
			tipsId = SingletonMonoBehaviour<InGameManager>.Instance.GetTipsID_GameOver();
		}
		else
		{
			tipsId = UserRandom.Range( 1, tipsMaxId );
		}

		string subTitle = m_TipsMasteData.param [tipsId].subTitle;
		string tips		= m_TipsMasteData.param [tipsId].tips;	
		m_TitleCount.text = "Tips";

		m_SubTitle.text = subTitle;
		m_Tips.text = tips;

		switch( mode_ )
		{
		case BUTTOMODE.BUTTONMODE_YESNO:
			m_YesButton.gameObject.SetActive( true );
			m_NoButton.gameObject.SetActive( true );
			m_Mode = BUTTOMODE.BUTTONMODE_YESNO;
			break;
		case BUTTOMODE.BUTTONMODE_BACK:
			m_BackButton.gameObject.SetActive( true );
			m_Mode = BUTTOMODE.BUTTONMODE_BACK;
			break;
		default:
			break;
		}

		// Stopping before swapping the clip lets Open interrupt a close clip that is still
		// running, and Close does the same the other way round.
		animation.Stop();
		animation.clip = m_OpenWindow;
		animation.Play();
	}
	
	public void Close()
	{
		animation.Stop ();
		animation.clip = m_CloseWindow;
		animation.Play ();

		switch( m_Mode )
		{
		case BUTTOMODE.BUTTONMODE_YESNO:
			m_YesButton.gameObject.SetActive( false );
			m_NoButton.gameObject.SetActive( false );
			break;
		case BUTTOMODE.BUTTONMODE_BACK:
			m_BackButton.gameObject.SetActive( false );
			break;
		default:
			break;
		}
	}
	
	void OnEnable()
	{

		// Handlers are added here and removed in OnDisable, so repeated enable cycles do not stack
		// duplicate handlers on a button.
		m_YesButton.tapEvent += onTapYes;
		
		m_NoButton.tapEvent += onTapNo;
		
		m_BackButton.tapEvent += onTapBack;
	}
	
	void OnDisable()
	{
		m_YesButton.tapEvent -= onTapYes;
		
		m_NoButton.tapEvent -= onTapNo;
		
		m_BackButton.tapEvent -= onTapBack;
		
	}

	private void onTapYes()
	{
		setButtonState( BUTTONSTATE.BUTTON_YES );
	}

	private void onTapNo()
	{
		setButtonState( BUTTONSTATE.BUTTON_NO );
	}

	private void onTapBack()
	{
		setButtonState( BUTTONSTATE.BUTTON_BACK );
	}
	
	private void setButtonState(BUTTONSTATE state)
	{
		//タップ時SEの再生.
		SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();
		switch(state)
		{
		case BUTTONSTATE.BUTTON_YES:
			m_ButtonState = state;
			break;
		case BUTTONSTATE.BUTTON_NO:
			m_ButtonState = state;
			break;
		case BUTTONSTATE.BUTTON_BACK:
			m_ButtonState = state;
			break;
		default:
			break;
		}

		Close();
	}

	public BUTTONSTATE retButtonState()
	{
		return m_ButtonState;
	}

	public bool IsAnimationPlaying()
	{
		return animation.isPlaying;
	}
}
