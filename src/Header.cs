/*
 * Fills the top header with the player's level, experience, name, stamina and both currencies from
 * CommonDataManager's user data. Start does the full fill and registers the component as the
 * static Instance. OnEnable reruns Start and starts staminaUpdate, which every frame advances the
 * stamina timer and refreshes stamina and currency. Level and experience are set only in Start, so
 * they change only when the header is enabled again.
 */
using UnityEngine;
using System.Collections;

public class Header : MonoBehaviour {

	//============================================================
	//============================================================

	public UI2DSprite  m_Level_Count_1 = null;
	public UI2DSprite  m_Level_Count_10 = null;
	public UI2DSprite  m_Level_Count_100 = null;
	/// <summary>
	/// Digit sprites are indexed 0 to 9, so the array needs ten entries.
	/// </summary>
	public Sprite[]	   m_Level_CountNum;

	public UISprite	  m_EXP_Count = null;
	public UILabel	   m_EXP_Count_L = null;
	public UILabel	   m_EXP_Count_R = null;

	public UILabel	   m_NAME = null;

	public UILabel	   m_STAMINA_plus = null;
	public UILabel	   m_STAMINA_now = null;
	public UILabel	   m_STAMINA_max = null;
	public UISprite	  m_STAMINA_Bar = null;
	public UISprite	  m_STAMINA_Bar_2 = null;
	public UILabel	   m_STAMINA_timer = null;

	public UILabel	   m_GAME_MONEY = null;
	public UILabel	   m_WEB_MONEY = null;

	public static Header Instance { get; private set; }

	//============================================================

	void Awake()
	{
	}

	void Start()
	{
		Instance = this;


		CommonDataManager.cls_UserData userdata = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData;
		m_Level_Count_1.gameObject.SetActive(false);
		m_Level_Count_10.gameObject.SetActive(false);
		m_Level_Count_100.gameObject.SetActive(false);

		// Each digit object shows only once the level reaches its place; level 123 shows 3, 2 and
		// 1, while level 7 shows only the ones digit.
		if(userdata.m_LV >= 1){
			m_Level_Count_1.gameObject.SetActive(true);
			m_Level_Count_1.sprite2D = m_Level_CountNum[(userdata.m_LV/1) % 10];
		}
		if(userdata.m_LV >= 10){
			m_Level_Count_10.gameObject.SetActive(true);
			m_Level_Count_10.sprite2D = m_Level_CountNum[(userdata.m_LV/10) % 10];
		}
		if(userdata.m_LV >= 100){
			m_Level_Count_100.gameObject.SetActive(true);
			m_Level_Count_100.sprite2D = m_Level_CountNum[(userdata.m_LV/100) % 10];
		}
		m_EXP_Count_L.text = string.Format( Localization.Get( "LevelNext" ), userdata.m_NextExp );
		m_EXP_Count_R.text = string.Format( Localization.Get( "LevelNext" ), userdata.m_NextExp );
		m_NAME.text = userdata.m_UserName;
		StaminaUpdate(userdata.m_stamina,userdata.m_staminaMax);
		StaminaBarSecond(userdata.m_stamina_time);
		m_GAME_MONEY.text = userdata.m_GameMonney.ToString();
		m_WEB_MONEY.text = userdata.m_WebMonney.ToString();

		// The fill is the share of the level already earned; 30 remaining against a GetNextLvelExp
		// of 120 gives 1 - 0.25 = 0.75.
		m_EXP_Count.fillAmount = 1.0f - ((float)userdata.m_NextExp / (float)SingletonMonoBehaviour<CommonDataManager>.Instance.GetNextLvelExp());
		// Zeroes the bars set by StaminaBarSecond above until the next staminaUpdate pass refills
		// them.
		m_STAMINA_Bar.fillAmount = 0.0f;
		m_STAMINA_Bar_2.fillAmount = 0.0f;
	}

	void OnEnable()
	{
		// Start runs here on each enable, and Unity runs it again after the first enable, so it
		// must be safe to repeat.
		Start();
		StartCoroutine(staminaUpdate());
	}

	void Update()
	{
	}

	IEnumerator staminaUpdate()
	{
		while(true)
		{
			SingletonMonoBehaviour<CommonDataManager>.Instance.UpdateStaminaTimeer();

			CommonDataManager.cls_UserData userdata = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData;
			StaminaUpdate(userdata.m_stamina,userdata.m_staminaMax);
			StaminaBarSecond(userdata.m_stamina_time);
			m_GAME_MONEY.text = userdata.m_GameMonney.ToString();
			m_WEB_MONEY.text = userdata.m_WebMonney.ToString();

			yield return null;
		}
	}

	public void StaminaUpdate(int cnt,int max)
	{
		// Stamina above the maximum shows the maximum, takes the plus label's colour and shows the
		// plus label; 120 of 100 reads 100.
		if(cnt>max){
			m_STAMINA_now.text = max.ToString();
			m_STAMINA_now.color = m_STAMINA_plus.color;
			m_STAMINA_plus.gameObject.SetActive(true);
		}
		else{
			m_STAMINA_now.text = cnt.ToString();
			m_STAMINA_now.color = m_STAMINA_max.color;
			m_STAMINA_plus.gameObject.SetActive(false);
		}
		m_STAMINA_max.text = max.ToString();
	}


	public void StaminaBarSecond(int sec)
	{
		// Hours are dropped: 3725 seconds gives (125 / 60) = 2 minutes and 5 seconds.
		int nm = (sec % 3600) / 60;
		int ns = (sec % 60);
		
		m_STAMINA_timer.text = string.Format(Localization.Get("StaminaTime"), nm , ns );

		m_STAMINA_Bar.fillAmount	= SingletonMonoBehaviour<CommonDataManager>.Instance.GetStaminaTimeerParcent();
		m_STAMINA_Bar_2.fillAmount	= SingletonMonoBehaviour<CommonDataManager>.Instance.GetStaminaTimeerParcent_Over();
	}


	public void EXP_CountViewL(UISprite sprite)
	{
		sprite.alpha = 1.0f;
	}
	public void EXP_CountHideL(UISprite sprite)
	{
		// Leaves the sprite nearly transparent rather than at zero alpha.
		sprite.alpha = 0.01f;
	}
}
