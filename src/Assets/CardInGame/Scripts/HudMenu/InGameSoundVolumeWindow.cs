/*
 * Shows a settings window where two sliders set the BGM and sound effect volumes and two buttons
 * choose the left-hand or right-hand layout. Each change is written straight into the shared
 * system data, and volume changes also go to the sound manager's players. Opening first loads the
 * stored values into the sliders, and closing returns the game menu to its menu state.
 */
using UnityEngine;

public class InGameSoundVolumeWindow : SingletonMonoBehaviour<InGameSoundVolumeWindow> {
	public AnimationClip     m_OpenWindow;
	public AnimationClip     m_CloseWindow;
	
	public UISlider        slider_BGM;
	public UISlider        slider_SE;

    public GameMenu m_GameMenu;

	public bool isOpened;

	[SerializeField]
	private UIButton m_LeftBtn;
	[SerializeField]
	private UIButton m_RightBtn;
	
	private bool m_IsLeftHand;

	public bool IsLeftHand {
		get { return m_IsLeftHand; }
	}

	public UISlider m_BGMSlider;
	public UISlider m_SESlider;
	private float m_CurBGMVol;
	private float m_CurSEVol;

	public CybeVex.SoundData m_PlaySE;

	private bool m_init_end;

	void Awake(){
		// The slider change callbacks are ignored until initSliderSetting has loaded the stored
		// volumes, so no callback that arrives earlier can overwrite saved settings.
		m_init_end = false;
	}

	void Start () {
		initSliderSetting();
		switchBtnSprite();
        isOpened = false;
	}
	
	[ContextMenu("Open")]
	public void Open()
	{
		// Reloads the stored values on every open so the sliders match settings changed elsewhere.
		initSliderSetting();
		switchBtnSprite();

		// The current clip is stopped before the open clip is assigned and played.
		animation.Stop();
		animation.clip = m_OpenWindow;

		animation.Play();
        isOpened = true;
	}
	
	[ContextMenu("Close")]
	public void Close()
	{
		animation.Stop();
		animation.clip = m_CloseWindow;

		animation.Play();

        // Closing hands control back to the game menu and fades its buttons in.
        m_GameMenu.SetSceneState(GameMenu.SCENESTATE.STATE_MENU);
        m_GameMenu.ButtonFadeIn();

        isOpened = false;
	}
	
	private void initSliderSetting()
	{
		m_IsLeftHand = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsLeftHand;
		m_BGMSlider.value = m_CurBGMVol = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume;
		m_SESlider.value = m_CurSEVol   = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.SeVolume;

		m_init_end = true;
	}
	
	public void pushLeftBtn()
	{
		LHDebug.LogWarning("Push LeftBtn");

		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsLeftHand = m_IsLeftHand = true;
		switchBtnSprite();
	}
	
	public void pushRightBtn()
	{
		LHDebug.LogWarning("Push RightBtn");

		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsLeftHand = m_IsLeftHand = false;
		switchBtnSprite();
	}
	
	private void switchBtnSprite()
	{
		// The chosen hand's button gets the first sprite and the other button gets the second. The
		// chosen button is then disabled so only the other can be pressed: with left hand set, the
		// left button is disabled and the right one stays active.
		m_LeftBtn.normalSprite  = m_IsLeftHand ? "UI_M_common_Btnl_L_yellow01" : "UI_M_common_Btnl_L_WH01";
		m_RightBtn.normalSprite = !m_IsLeftHand ? "UI_M_common_Btnl_L_yellow01" : "UI_M_common_Btnl_L_WH01";

		m_LeftBtn.enabled = !m_IsLeftHand;
		m_RightBtn.enabled = m_IsLeftHand;
	}

	public void valueChangeBGM(){
		if(!this.m_init_end)return;

		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume = m_CurBGMVol = m_BGMSlider.value;
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Bgm,m_CurBGMVol);
		// The BGM slider also sets the jingle player's volume.
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Jingle,m_CurBGMVol);
	}

	public void valueChangeSE(){
		if(!this.m_init_end)return;

		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.SeVolume = m_CurSEVol = m_SESlider.value;
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Se,m_CurSEVol);
	}

	public void releasePlaySE(){
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se,this.m_PlaySE);
	}
}
