/*
 * Drives one entry of the gacha selection list: a banner and either one or two play buttons.
 * setGachaData stores the entry's index and data. switchBtnMode then picks the button layout from
 * m_StyleId and sets texts, sale labels and button backgrounds, and setBanner loads the banner
 * sprite. Button presses hand the stored index and data to the callback registered through
 * setOnePlayBtnDel or setManyPlayBtnDel. Sprites come from the MainMenuShopBanner asset bundle
 * when the config allows bundles, otherwise from resources, with a fixed fallback when the named
 * sprite is missing.
 */
using UnityEngine;

public class GachaSelItem : MonoBehaviour
{
	public enum GachaBtnMode
	{
		OneBtn,
		TwoBtn
	}

	/// <summary>
	/// Callbacks receive the index and data given to setGachaData; if a callback is unset, its
	/// button does nothing.
	/// </summary>
	public delegate void PushPlayGachaDel( int idx, ShopManager.GachaData data );
		PushPlayGachaDel cb_PushOnePlay;
		PushPlayGachaDel cb_PushManyPlay;


	int			m_index;

	public UILabel	m_TitleLabel;
	public UISprite m_BannerImage;

	public GameObject	m_One;
	public GameObject	m_Many;
	public GameObject	m_Only;
	public UIButton		m_OneBtn;
	public UIButton		m_ManyBtn;
	public UIButton		m_OnlyBtn;
	public UILabel		m_OneBtnText;
	public UILabel		m_ManyBtnText;
	public UILabel		m_OnlyBtnText;
	public GameObject	m_OneSaleLabel;
	public GameObject	m_ManySaleLabel;
	public GameObject	m_OnlySaleLabel;
	public UI2DSprite	m_OneBtnBg;
	public UI2DSprite	m_ManyBtnBg;
	public UI2DSprite	m_OnlyBtnBg;

	ShopManager.GachaData m_data;

	[SerializeField]
	UI2DSprite m_Banner = null;

	//チュートリアル時のOKタップ率向上
	[SerializeField]
	BoxCollider			m_BannerBtnCol = null;

	// タッチガイド
	[SerializeField]
	GameObject m_TouchGuidePrefs = null;
	GameObject m_TouchGuide;

	void Start()
	{
	}

	public void setOnePlayBtnDel( PushPlayGachaDel del )
	{
		cb_PushOnePlay = del;
	}

	public void setManyPlayBtnDel( PushPlayGachaDel del )
	{
		cb_PushManyPlay = del;
	}

	/// <summary>
	/// Defaults to TwoBtn but is overwritten on every setGachaData call.
	/// </summary>
	GachaBtnMode	m_GachaBtnMode = GachaBtnMode.TwoBtn;

	public void setGachaData( int idx, ShopManager.GachaData data )
	{
		m_index = idx;
		m_data = data;

		// Runs before setBanner; both read m_data, so the data must be stored first.
		switchBtnMode();

		// バナー
		setBanner();
	}

	void setBtnsText()
	{
		// Only styles 1 and 2 get text; any other style shows the single button with whatever text
		// it already had.
		if( m_data.m_StyleId == 1 )
		{
			m_OnlyBtnText.text = m_data.m_ButtonText_1;
		}
		else if( m_data.m_StyleId == 2 )
		{
			m_OneBtnText.text = m_data.m_ButtonText_1;
			m_ManyBtnText.text = m_data.m_ButtonText_2;
		}
	}

	void switchBtnMode()
	{
		// Only style 2 gives two buttons; style 1 and any other value give the single button.
		m_GachaBtnMode = (m_data.m_StyleId == 2) ? GachaBtnMode.TwoBtn : GachaBtnMode.OneBtn;

		//ボタンを１つ表示する
		if( m_GachaBtnMode == GachaBtnMode.OneBtn )
		{
			m_One.gameObject.SetActive(false);
			m_Many.gameObject.SetActive(false);
			m_Only.gameObject.SetActive(true);
		}
		//ボタンを２つ表示する
		else if( m_GachaBtnMode == GachaBtnMode.TwoBtn )
		{
			m_Only.gameObject.SetActive(false);
			m_One.gameObject.SetActive(true);
			m_Many.gameObject.SetActive(true);
		}

		setBtnsText();

		SetButtonBgTex();

		if( m_data.m_StyleId == 1 )
		{
			// Style 1 reads only m_Item[0]; style 2 reads m_Item[0] and m_Item[1], so its item
			// list needs at least two entries.
			m_OnlySaleLabel.SetActive( m_data.m_Item[0].m_IsService );
		}
		else if( m_data.m_StyleId == 2 )
		{
			m_OneSaleLabel.SetActive( m_data.m_Item[0].m_IsService );
			m_ManySaleLabel.SetActive( m_data.m_Item[1].m_IsService );
		}
	}

	public void SetButtonBgTex()
	{
		string path = "MainMenuShopBanner/S/";
		string button_1 = "GachaBtnBG_1_";
		string button_2 = "GachaBtnBG_2_";
		string button_3 = "GachaBtnBG_3_";

		// While tutorial progress is 11 or lower, only the single button background is set, and
		// always from the asset bundle whatever IsAvailableAB says.
		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 11 )
		{
			m_OnlyBtnBg.nextSprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>("MainMenuShopBanner","GachaBtnBG_3_1");
		
		}
		else
		{
			Sprite s1 = null;
			Sprite s2 = null;

			if( this.m_data.m_StyleId == 1 )
			{
				// AB
				if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB) {
					// The sprite name is the prefix plus the ID; for example, an m_ButtonBgId_1 of
					// 4 gives GachaBtnBG_3_4 from the bundle, or
					// MainMenuShopBanner/S/GachaBtnBG_3_4 from resources.
					string abname1 = button_3 + string.Format("{0}", this.m_data.m_ButtonBgId_1);
					LHDebug.LogWarning("##### m_StyleId1 " + abname1);
					s1 = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>("MainMenuShopBanner",abname1);
				}
				else {
					s1 = ResourceManager.LoadSprite(
									string.Format( path + "{0}", button_3 + this.m_data.m_ButtonBgId_1 )
						 	);
				}

				if( s1 != null )
				{
					m_OnlyBtnBg.nextSprite = s1;
				}
				else {
					// A missing sprite falls back to GachaBtnBG_1_1 from the same source.
					if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB) {
						m_OnlyBtnBg.nextSprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>("MainMenuShopBanner","GachaBtnBG_1_1");
					}
					else {
						m_OnlyBtnBg.nextSprite = ResourceManager.LoadSprite( path + "GachaBtnBG_1_1" );
					}
				}
			}
			else if( this.m_data.m_StyleId == 2 )
			{
				if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB) {
					// The left button uses the GachaBtnBG_1_ prefix with m_ButtonBgId_1 and the
					// right one GachaBtnBG_2_ with m_ButtonBgId_2; each falls back on its own.
					string abname1 = button_1 + string.Format("{0}", this.m_data.m_ButtonBgId_1);
					string abname2 = button_2 + string.Format("{0}", this.m_data.m_ButtonBgId_2);
					LHDebug.LogWarning("##### m_StyleId2 " + abname1 + " :: " + abname2);
					s1 = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>("MainMenuShopBanner",abname1);
					s2 = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>("MainMenuShopBanner",abname2);
				}
				else {
					s1 = ResourceManager.LoadSprite(
									string.Format( path + "{0}", button_1 + this.m_data.m_ButtonBgId_1 )
						 	);
					s2 = ResourceManager.LoadSprite(
									string.Format( path + "{0}", button_2 + this.m_data.m_ButtonBgId_2 )
						 	);
				}

				if( s1 != null )
				{
					m_OneBtnBg.nextSprite = s1;
				}
				else {
					if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB) {
						m_OneBtnBg.nextSprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>("MainMenuShopBanner","GachaBtnBG_1_1");
					}
					else {
						m_OneBtnBg.nextSprite = ResourceManager.LoadSprite( path + "GachaBtnBG_1_1" );
					}
				}

				if( s2 != null )
				{
					m_ManyBtnBg.nextSprite = s2;
				}
				else {
					if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB) {
						m_ManyBtnBg.nextSprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>("MainMenuShopBanner","GachaBtnBG_1_1");
					}
					else {
						m_ManyBtnBg.nextSprite = ResourceManager.LoadSprite( path + "GachaBtnBG_1_1" );
					}
				}
			}
		}
	}

	/// <summary>
	/// チュートリアルモードでの描画を行う.
	/// </summary>
	public void setTutorialMode()
	{
		// Progress of 11 or lower picks 1, otherwise 2; ToString("00") pads it, so the banner name
		// ends in 01 or 02.
		int	GachaID = 1;
		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 11 )
		{
			GachaID = 1;
		}
		else
		{
			GachaID = 2;
		}

		if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB) {
			
			this.m_Banner.nextSprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>(
								"MainMenuShopBanner",
                                string.Format("{0}", "ShopBanner_S_150518_" + GachaID.ToString("00"))
		 	);
		}
		else {
			this.m_Banner.nextSprite = ResourceManager.LoadSprite( "ShopBanner/S/"
							+ string.Format( "{0}", "ShopBanner_S_150518_" + GachaID.ToString( "00" ) )
				 	);
		}
	}

	// バナーの作成
	public void setBanner()
	{
		string path = "ShopBanner/S/{0}";
		string banner_ = "GachaBanner_";

		// During the tutorial, the fixed GachaBanner_tutorial sprite is loaded from the bundle
		// regardless of IsAvailableAB.
		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 11 )
		{
			this.m_Banner.nextSprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>(
								"MainMenuShopBanner",
								"GachaBanner_tutorial"
			);
		}
		else {
			Sprite s = null;
			if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB) {
				// The banner name is GachaBanner_ followed by m_BannerURL, which is used here as a
				// sprite name.
				s = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>(
								"MainMenuShopBanner",
								string.Format("{0}", banner_ + this.m_data.m_BannerURL)
				);
			}
			else {
				s = ResourceManager.LoadSprite(
								string.Format( path, banner_ + this.m_data.m_BannerURL)
				);
			}

			if( s != null )
			{
				m_Banner.nextSprite = s;
			}
			else {
				// A missing banner falls back to GachaBanner_1 from the same source.
				if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB) {
					m_Banner.nextSprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>("MainMenuShopBanner","GachaBanner_1");
				}
				else {
					m_Banner.nextSprite = ResourceManager.LoadSprite( "ShopBanner/S/GachaBanner_1" );
				}
			}
		}
	}

	public void pushOnePlayBtn()
	{
		if( cb_PushOnePlay != null )
		{
			cb_PushOnePlay( m_index, m_data );
		}
	}

	public void pushManyPlayBtn()
	{
		if( cb_PushManyPlay != null )
		{
			cb_PushManyPlay( m_index, m_data );
		}
	}

	// バナーのブラウザリンクを押したときのイベント
	public void pushBanner()
	{
		// The page address is the configured WebviewURL with m_DetailURL appended, so m_data must
		// be set before the banner is tapped.
		SingletonMonoBehaviour<WebViewManager>.Instance.openURL( SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + m_data.m_DetailURL, "最新情報" );
	}
}
