/*
 * Settings screen for hand side and sound volumes, all stored in CommonDataManager's system data.
 * Start loads the stored values into the sliders and only then sets m_init_end, which lets the
 * slider callbacks write back and apply volumes. Hand side has two controls, a pair of buttons and
 * a two-position slider. Both write the same IsLeftHand flag, and each updates only its own
 * visuals.
 */
using UnityEngine;

public class SubMenu_OPTION3_Setting : SubMenuBase
{
	// 左手RightBtn
	[SerializeField]
	private UIButton	m_LeftBtn;
	
	// 右手RightBtn
	[SerializeField]
	private UIButton	m_RightBtn;

	// 左右設定
	private bool		m_IsLeftHand	= false;
	
	// 音量スライド
	public UISlider		m_BGMSlider;
	public UISlider		m_SESlider;
	
	private float		m_CurBGMVol;
	private float		m_CurSEVol;
	
	// SE音
	public CybeVex.SoundData	m_PlaySE;
	
	/// <summary>
	/// Stays false until initSliderSetting has copied the stored volumes into the sliders.
	/// </summary>
	private bool m_init_end = false;
	
	// デッキ左右設定スライド用（SP-1218 2014/02/26）
	public UISlider		m_DeckLRSlider;
	// デッキ左右設定用ラベル（SP-1218 2014/02/26）
	public UILabel		m_DeckLRLabel;
	/// <summary>
	/// スライダーが左右に何％の地点に到達したら切り替え発動とするかの割合（SP-1218 2014/02/26）
	/// </summary>
	[Range(0,0.5f)]
	public float m_SlideSpace = 0.01f;
	
	protected override void Awake( )
	{
		base.Awake();
		
		// 戻る設定
		SetPrevMenu( SubMenu_OPTION0_Menu.Instance.SubMenu );
		m_init_end=false;
	}
	
	// Use this for initialization
	protected override void Start( )
	{
		base.Start();
		
		initSliderSetting();
		switchBtnSprite();
	}

	public override void PreProcess()
	{
		base.PreProcess();
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._34_SETTING);
	}
	
	public override void PostProcess()
	{
		base.PostProcess();
	}
	
	// 各ボタンの設定
	public override void InitButtons( int stageNo )
	{
	}

	private void initSliderSetting()
	{
		m_IsLeftHand = SingletonMonoBehaviour<CommonDataManager>.Instance.
						m_SystemData.IsLeftHand;
		
		m_BGMSlider.value = m_CurBGMVol = 
						SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume;
		
		m_SESlider.value = m_CurSEVol = 
						SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.SeVolume;
		
		m_init_end = true;
	}

	public void pushLeftBtn()
	{
		LHDebug.LogWarning("Push LeftBtn");
		
		// One chained assignment writes the flag to both the system data and the local copy.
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
		m_LeftBtn.normalSprite = m_IsLeftHand ? "UI_M_common_Btnl_L_yellow01" : "UI_M_common_Btnl_L_WH01";
		m_RightBtn.normalSprite = !m_IsLeftHand ? "UI_M_common_Btnl_L_yellow01" : "UI_M_common_Btnl_L_WH01";
		
		// The button for the side already chosen is highlighted and disabled, so only the other
		// side can be pressed.
		m_LeftBtn.enabled = !m_IsLeftHand;
		m_RightBtn.enabled = m_IsLeftHand;
	}
	
	public void valueChangeBGM()
	{
		// Slider change notifications raised while the stored volumes are being assigned are
		// ignored, so loading does not write back or re-apply volumes.
		if (!m_init_end) return;
		
		m_CurBGMVol = m_BGMSlider.value;
		
		// バックアップ
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume = m_CurBGMVol;
		
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Bgm, m_CurBGMVol);
		// The BGM slider also sets the jingle player's volume to the same value.
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Jingle, m_CurBGMVol);
	}
	
	public void valueChangeSE()
	{
		if (!m_init_end) return;
		
		m_CurSEVol = m_SESlider.value;
		
		// バックアップ
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.SeVolume = m_CurSEVol;
		
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(CybeVex.SoundPlayerType.Se, m_CurSEVol);
	}
	
	public void releasePlaySE()
	{
		// Plays m_PlaySE through the SE player, so the current SE volume can be heard.
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, m_PlaySE);
	}
	
	#region デッキ左右設定スライダー処理　SP-1218　2014/02/26
	
	/// <summary>
	/// 左右設定ボタンを押下が呼び出す挙動用メソッド
	/// </summary>
	public void pressDeckHandLR()
	{
		m_IsLeftHand = !m_IsLeftHand;
		switchDeckLR();
	}
	
	/// <summary>
	/// スライダーに読み込ませるスプライトを切り替える
	/// + 右手左手表記を切り替える
	/// </summary>
	private void switchDeckLR()
	{
		// Left maps to slider value 0 and right to 1, and the flag is also saved to system data
		// here.
		m_DeckLRSlider.value = m_IsLeftHand ? 0.0f : 1.0f;	// 左手ならスライド位置を０に、逆は１に
		m_DeckLRLabel.text = Localization.Get(m_IsLeftHand ? "Option_Setting_Deck_L" : "Option_Setting_Deck_R" );	// ラベル表記切り替え
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsLeftHand = m_IsLeftHand;
	}
	
	/// <summary>
	/// スライダーのつまみをドラッグしたときの処理
	/// </summary>
	public void OnPressThumb() {
	}
	
	/// <summary>
	/// スライダーのつまみを離したときの処理。
	/// 片方に行き切った時に状態を切り替える。
	/// </summary>
	public void OnReleaseThumb() {
		float value = m_DeckLRSlider.value;
		// The slider ends are tested against m_SlideSpace, and a release anywhere in between flips
		// the current flag. switchDeckLR then snaps the slider to the matching end. Example with
		// 0.01: 0.004 sets left, 0.996 sets right and 0.5 flips.
		if (0f <= value && value < m_SlideSpace) {
			// 四捨五入すると左端の判定になるとき
			m_IsLeftHand = true;
		}
		else if ((1f - m_SlideSpace) < value && value <= 1.0f) {
			// 四捨五入すると右端の判定になるとき
			m_IsLeftHand = false;
		}
		else {
			// その他の時は戻す
			m_IsLeftHand = !m_IsLeftHand;
		}
		switchDeckLR();
	}
	
	#endregion
}
