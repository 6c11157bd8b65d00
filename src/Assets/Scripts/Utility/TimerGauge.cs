/*
 * Drives the in-game timer gauge and the player board's red warning animation from InGameTimerUI's
 * remaining time. Update calls SetFill each frame while the time rounds up to 1–6 seconds, and
 * otherwise clears the two flags so each warning clip plays once per countdown. Pause and Resume
 * freeze and restart whichever clip is playing.
 */
using UnityEngine;
public class TimerGauge : MonoBehaviour {

	public UnityEngine.Material material_gauge;
	public UISprite m_Sprite;

	bool m_FirstColor;
	bool m_SecondColor;

	Animation m_RedAnim;

	void Awake()
	{

	}

	// Use this for initialization
	void Start () {
	
		m_RedAnim = SingletonMonoBehaviour<InGameManager>.Instance.m_PlayerBoard_Bg.m_Red.gameObject.GetComponent<Animation>();

	}
	
	// Update is called once per frame
	void Update () {
		if(SingletonMonoBehaviour<InGameTimerUI>.Instance != null){
			// For example, 6.2 s rounds up to 7 and is skipped, while 6.0 s rounds to 6 and fills.
			// A time that rounds to 0 ends the warning.
			if(Mathf.CeilToInt(SingletonMonoBehaviour<InGameTimerUI>.Instance.GetTime()) < 7 && Mathf.CeilToInt(SingletonMonoBehaviour<InGameTimerUI>.Instance.GetTime()) > 0 )
			{
				SetFill( SingletonMonoBehaviour< InGameTimerUI >.Instance.GetTime() );
			}
			else
			{
				m_FirstColor = false;
				m_SecondColor = false;
			}
		}
	}

	public void SetFill(float val)
	{
		// The gauge is scaled over 10 seconds, so 4.5 s gives 0.45 on both the sprite and the
		// _GaugeRate shader property.
		float fillAmount = val / 10f;

		if(!m_FirstColor)
		{
			m_RedAnim.Play("PlayerBoad_Red_1");
			m_FirstColor = true;
		}

		if(Mathf.CeilToInt(SingletonMonoBehaviour<InGameTimerUI>.Instance.GetTime()) <= 3)
		{
			if(!m_SecondColor){
				m_RedAnim.Play("PlayerBoad_Red_2");
				m_SecondColor = true;
			}
		}

		if( m_Sprite != null)
		{
			m_Sprite.fillAmount = fillAmount;
		}

		if ( material_gauge != null ) {
			material_gauge.SetFloat("_GaugeRate",fillAmount);
		}
	}

	public void Pause()
	{
		if( m_RedAnim != null && m_RedAnim.IsPlaying( "PlayerBoad_Red_1") )
			m_RedAnim[ "PlayerBoad_Red_1" ].speed = 0.0f;
		
		if( m_RedAnim != null && m_RedAnim.IsPlaying( "PlayerBoad_Red_2") )
			m_RedAnim[ "PlayerBoad_Red_2" ].speed = 0.0f;
	}
	
	public void Resume()
	{
		if( m_RedAnim != null && m_RedAnim.IsPlaying( "PlayerBoad_Red_1") )
			m_RedAnim[ "PlayerBoad_Red_1" ].speed = 1.0f;
		
		if( m_RedAnim != null && m_RedAnim.IsPlaying( "PlayerBoad_Red_2") )
			m_RedAnim[ "PlayerBoad_Red_2" ].speed = 1.0f;
	}
}
