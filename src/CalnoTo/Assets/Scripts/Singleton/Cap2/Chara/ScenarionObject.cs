/*
 * Shows one character portrait in a scenario scene. SetParam loads the portrait for a character
 * and emotion, faces it by side and plays its entry transition, and CharacterFadeOut slides it off
 * screen. m_MoveFin records whether the last movement has ended: it is cleared when a tween starts
 * and set again by the tween finish callbacks hooked in Awake, and CharacterStop reports it. Init
 * parks the portrait off screen with the default image.
 */
using UnityEngine;

public class ScenarionObject : MonoBehaviour {

	public UI2DSprite m_FacialSprite = null;
	public UI2DSprite m_EmoticonSprite = null;
	protected UI2DSprite m_CharacterSprite= null;

	/// <summary>
	/// Resting position; the entry and exit tweens move to or from offsets of 1000 units from it.
	/// </summary>
	public Vector3 m_InitPos = Vector3.zero;

	private TweenPosition m_TweenPos = null;
	private TweenAlpha m_TweenAlpha = null;
	private bool m_MoveFin = false;
	private ScenarioMaster.POSITION m_CharaPos = ScenarioMaster.POSITION.NONE;		// キャラレイヤー位置ステータス取得用

	public ScenarioMaster.CHARA m_Chara = ScenarioMaster.CHARA.NONE;


	#region プロパティ

    public UI2DSprite    CharacterSprite { get { return m_CharacterSprite; } }
	public bool MoveFin{ get { return m_MoveFin; } }
	public ScenarioMaster.POSITION CharaPos { get { return m_CharaPos; } }

	#endregion

	// Use this for initialization
	void Awake () {
		// Awake needs UI2DSprite, TweenPosition and TweenAlpha on the same object, since it hooks
		// both tweens' finish events.
		m_CharacterSprite	= this.gameObject.GetComponent<UI2DSprite>();

		m_TweenPos = this.gameObject.GetComponent<TweenPosition>();
		EventDelegate.Set( m_TweenPos.onFinished, () => { m_MoveFin = true; } );

		m_TweenAlpha = this.gameObject.GetComponent<TweenAlpha>();
		EventDelegate.Set( m_TweenAlpha.onFinished, () => { m_MoveFin = true; } );

	}

	void Start () 
	{
	}
	
	public void Init()
	{
		// Parks the portrait far off screen instead of disabling it, and marks movement as
		// finished so anything waiting on it is not blocked.
		this.gameObject.transform.localPosition = new Vector3(3000f, 3000f, 0f);
		m_MoveFin = true;
		if( m_CharacterSprite != null )
		{
			m_CharacterSprite.color = new UnityEngine.Color(1f, 1f, 1f);
		}
		m_Chara = ScenarioMaster.CHARA.NONE;

		InitSprite();
    }

	//一旦通常立ち画像を入れる
	public void InitSprite()
	{
		if( m_CharacterSprite == null ) return;

		string path = string.Format("ScenarioTexture/StoryChara_000");
		Sprite sprite = ResourceManager.LoadSprite(path);
		m_CharacterSprite.nextSprite = sprite ;
	}

	public void SetInitPos()
	{
	}

	public void SetParam( ScenarioMaster.Param param, ScenarioMaster.POSITION pos_ = ScenarioMaster.POSITION.NONE  )
	{

		m_Chara = param.chara;
        m_CharaPos = param.position;

		// For example, chara 3 with emotion 12 gives ScenarioTexture/StoryChara_003_012.
		string path = string.Format("ScenarioTexture/StoryChara_{0:000}_{1:000}", (int)param.chara, (int)param.emotion);

        LHDebug.Log("param.chara " + param.chara + " param.emotion " + param.emotion + " pos_ " + pos_ + "  str  " + path);

		m_CharacterSprite.nextSprite = ResourceManager.LoadSprite(path);
		// Resizes the widget to the texture's pixel size, so each portrait keeps its own
		// proportions.
		m_CharacterSprite.SetDimensions(m_CharacterSprite.nextSprite.texture.width,m_CharacterSprite.nextSprite.texture.height);
		
		ScenarioMaster.POSITION chara_position = param.position;

		//// 位置が指定されている場合はそちらを優先する
		if( ( pos_ != ScenarioMaster.POSITION.NONE ) && ( param.position != ScenarioMaster.POSITION.NONE ) )
		{
			// The override applies only when both the argument and the row give a side; if the row
			// has no side, pos_ is ignored.
			chara_position = pos_;
		}


        // Left portraits enter from 1000 units left and unflipped, right ones from 1000 units
        // right and mirrored; any other side keeps offset 0 and the current flip.
        int InitOffset = 0;
        if (chara_position == ScenarioMaster.POSITION.LEFT)
        {
			InitOffset = -1000;
			m_CharacterSprite.flip = UIBasicSprite.Flip.Nothing;
        }
        else if (chara_position == ScenarioMaster.POSITION.RIGHT)
        {			
			InitOffset = 1000;
			m_CharacterSprite.flip = UIBasicSprite.Flip.Horizontally;
        }

        // Only NORMAL_IN and ALPHA_IN start a tween; BLACK_OUT, BLACK and other values leave the
        // position and m_MoveFin unchanged.
        switch (param.transition) {
		// 変化無し
		case ScenarioMaster.TRANSITION.NONE:
			m_MoveFin = true;
			this.gameObject.transform.localPosition = new Vector3(m_InitPos.x ,m_InitPos.y, m_InitPos.z );
			break;

		// 通常変化
		case ScenarioMaster.TRANSITION.NORMAL_IN:
			m_MoveFin = false;
			this.gameObject.transform.localPosition = new Vector3(m_InitPos.x + InitOffset,m_InitPos.y, m_InitPos.z );
			// A 0.1 second slide back to the resting position; m_MoveFin is set when it finishes.
			m_TweenPos = TweenPosition.Begin (this.gameObject, 0.1f, new Vector3(m_InitPos.x ,m_InitPos.y, m_InitPos.z ));
            break;

		// 通常変化
		case ScenarioMaster.TRANSITION.ALPHA_IN:
			m_MoveFin = false;
			this.gameObject.transform.localPosition = new Vector3(m_InitPos.x ,m_InitPos.y, m_InitPos.z );
			m_CharacterSprite.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
			// Fades alpha from 0 to 1 over 2 seconds.
			m_TweenAlpha = TweenAlpha.Begin (m_CharacterSprite.gameObject, 2f, 1f);
			break;
		
		// 個別対応
		case ScenarioMaster.TRANSITION.BLACK_OUT:
			break;

		// 個別対応
		case ScenarioMaster.TRANSITION.BLACK:
			break;

		// 個別対応
		default:
			break;
		}
    }

	// キャラクターをフェードアウトさせる
	public void CharacterFadeOut( ScenarioMaster.Param param )
	{
		// Cleared first; every branch below either starts a tween or sets it back to true.
		m_MoveFin = false;
		float time = 0.1f;

		LHDebug.Log("CharacterFadeOut   " + param.transition);

		if( param.transition == ScenarioMaster.TRANSITION.DOWN_OUT )
		{
			LHDebug.Log("ScenarioMaster.TRANSITION.DOWN_OUT");
			// Drops 1000 units below rest over 0.1 seconds, or over 0.4 seconds for the slow
			// variant.
			m_TweenPos = TweenPosition.Begin (this.gameObject, time, new Vector3(m_InitPos.x ,m_InitPos.y - 1000, m_InitPos.z ));
		}
		else if( param.transition == ScenarioMaster.TRANSITION.DOWN_OUT_SLOW )
		{
			LHDebug.Log("ScenarioMaster.TRANSITION.DOWN_OUT_SLOW");
			time = 0.4f;
			m_TweenPos = TweenPosition.Begin (this.gameObject, time, new Vector3(m_InitPos.x ,m_InitPos.y - 1000, m_InitPos.z ));
		}
		else
		{
			if( param.transition == ScenarioMaster.TRANSITION.NORMAL_OUT_SLOW )
			{
				LHDebug.Log("ScenarioMaster.TRANSITION.NORMAL_OUT_SLOW");
				time = 0.4f;
			}

			// Slides 1000 units off toward the side in param.position; with no side nothing moves
			// and the move counts as done at once.
			int OutOffset = 0;
	        if (param.position == ScenarioMaster.POSITION.LEFT)
	        {
	            LHDebug.Log("ScenarioMaster.POSITION.LEFT this.gameObject " + this.gameObject.transform.localPosition + " m_InitPos.x + InitOffset " + (m_InitPos.x + OutOffset) );
				OutOffset = -1000;
				m_TweenPos = TweenPosition.Begin (this.gameObject, time, new Vector3(m_InitPos.x + OutOffset ,m_InitPos.y, m_InitPos.z ));
	        }
	        else if (param.position == ScenarioMaster.POSITION.RIGHT)
	        {
	            LHDebug.Log("ScenarioMaster.POSITION.RIGHT this.gameObject " + this.gameObject.transform.localPosition + " m_InitPos.x + InitOffset " + (m_InitPos.x + OutOffset) );
				OutOffset = 1000;
				m_TweenPos = TweenPosition.Begin (this.gameObject, time, new Vector3(m_InitPos.x + OutOffset ,m_InitPos.y, m_InitPos.z ));
	        }
	        else
	        {
				m_MoveFin = true;
	        }
		}
    }

	// キャラクターの動きが終わったら
	public bool CharacterStop()
	{
		// Returns the same value as MoveFin.
		bool ret = false;
		if( m_MoveFin == true )
		{
			ret = true;
		}
		return ret;
	}
}
