/*
 * Offers a stamina refill for a fixed amount of web money and carries it through to a result
 * popup. showWindow fills the labels and caches, from the current balance, whether the user can
 * pay; that flag later picks both the button text and what pushActionBtn does, so showWindow must
 * run first. A paid refill goes through connectStaminaRecovery to createResultWindow, and the
 * popup's button runs cbResultEnd, which unlocks the menu, calls the caller's delegate and by
 * default destroys this window.
 */
using UnityEngine;

public class StaminaRecoveryWindow : MonoBehaviour {
	public delegate void PushActionBtnDel(bool is_success);

	private PushActionBtnDel m_cbPushAction = null;
	/// <summary>
	/// Web money spent per refill; also passed as a format argument to the description and cost
	/// labels.
	/// </summary>
	private const int STAMINA_RECOVERY_USE_MONEY = 5;

	/*--------------------GameObject----------------------*/
	[SerializeField] private GameObject m_blackBoard;
	[SerializeField] private GameObject m_SpecifulParent;
	[SerializeField] private GameObject m_BG;
	[SerializeField] private GameObject m_ResultWindowPrefs;
	public bool enableBlackBoard{set{m_blackBoard.SetActive(value);}}
	private ShopResultPopupWindow m_ResultWindow;
	
	/*-------------------------Label---------------------------------*/	
	public UILabel m_Title;
	public UILabel m_Description;
	public UILabel m_Money;
	public UILabel m_Speciful;
	public UILabel m_Warning;

	/*-------------------------Button------------------------------*/
	public UIButton m_ActionBtn;
	public UILabel m_ActionBtnLabel;

	/// <summary>
	/// Defaults to true, so cbResultEnd destroys this window after the popup closes; set it false
	/// to keep the window alive.
	/// </summary>
	private bool m_IsDestroy = true;
	public bool IsDestroy
	{
		get
		{
			return m_IsDestroy;
		}
		set
		{
			m_IsDestroy = value;
		}
	}

	private bool m_CanUseMoney;
	/// <summary>
	/// ウィンドウを表示させる
	/// </summary>
	public void showWindow()
	{
		m_Title.text = Localization.Get("STRecovery_Title");
		m_Description.text = string.Format(Localization.Get("STRecovery_Description"),STAMINA_RECOVERY_USE_MONEY);
		m_Money.text = string.Format(Localization.Get("Unit_Expansion_Money"), STAMINA_RECOVERY_USE_MONEY,SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney);
		// Cached once here; pushActionBtn reads this value and does not check the balance again.
		m_CanUseMoney = SingletonMonoBehaviour<CommonDataManager>.Instance.IsWebMonneyReduce(STAMINA_RECOVERY_USE_MONEY);
		setBtnText();
	}

	private void setBtnText()
	{
		string str = m_CanUseMoney ? "STRecovery_RecoveryBtnText":"Gacha_Rare_BtnText_Buy";
		m_ActionBtnLabel.text = Localization.Get(str);
		m_Speciful.text = Localization.Get("Gacha_Rare_Speciful_Label");
		m_Warning.text = Localization.Get("Gacha_Rare_CantPlay_Label");
		// The warning shows only when the balance is short, and the Speciful group only when the
		// user can pay.
		m_Warning.gameObject.SetActive(!m_CanUseMoney);
		m_SpecifulParent.gameObject.SetActive(m_CanUseMoney);
	}

	//結果画面表示
	private void createResultWindow(bool flg = true)
	{
		if (flg)
		{
			// Stamina is set to its maximum locally; this path is reached only after the server
			// request has succeeded.
			RecoveryStaminaMax();
		}
		GameObject obj = NGUITools.AddChild(this.gameObject,m_ResultWindowPrefs);
		string result_str = (flg)?"StRecovery_ResultText_Success":"StRecovery_ResultText_Failed";
		m_ResultWindow = obj.GetComponent<ShopResultPopupWindow>();
		m_ResultWindow.showWindow(Localization.Get("STRecovery_Title"),Localization.Get(result_str),string.Empty,true);
		m_ResultWindow.setActBtnDel(cbResultEnd);
		// The high panel depth draws the popup above this window, and the menu lock blocks other
		// menu input until cbResultEnd releases it.
		m_ResultWindow.GetComponent<UIPanel>().depth = 1001;
		SingletonMonoBehaviour<MainMenu>.Instance.setMenuLock(true);
	}

	public void windowDestroy()
	{
		NGUITools.Destroy(this.gameObject);
	}

	public void RecoveryStaminaMax()
	{
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.SetStaminaMax();
	}

	public void setPushActBtnDel(PushActionBtnDel del)
	{
		m_cbPushAction = del;
	}

	public void pushActionBtn()
	{
		if(m_CanUseMoney)
		{
			connectStaminaRecovery();
		}else{
			// If the balance is short and the MainMenu scene is loaded, the shop list is fetched
			// and the purchase flow starts from its callback; from any other scene, GotoFadeWait
			// reloads MainMenu.
			if(Application.loadedLevelName == "MainMenu")
			{
				SingletonMonoBehaviour<ShopManager>.Instance.connectShopList(
				delegate()
				{
					StartCoroutine(SingletonMonoBehaviour<ShopManager>.Instance.DirectTransShopPurchase());
				});
			}
			else
			{
				StartCoroutine(GotoFadeWait());
			}
		}
	}

	private System.Collections.IEnumerator GotoFadeWait()
	{
		bool fade_end = false;
		SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0.3f, () => fade_end = true);
		// Waits frame by frame until the fade-out callback sets the flag, so the scene does not
		// change mid-fade.
		while(!fade_end)
		{
			yield return null;
		}
		// Must be set before LoadLevel so the reloaded main menu opens in purchase mode.
		MainMenu.NextMenu = MainMenu.MenuMode.Purchase;
		Application.LoadLevel("MainMenu");
	}
	
	//最後にコールされるコールバック
	private void cbResultEnd()
	{
		SingletonMonoBehaviour<MainMenu>.Instance.setMenuLock(false);
		SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = true;
		if(m_cbPushAction != null)
		{
			m_cbPushAction(m_CanUseMoney);
		}
		if(m_IsDestroy)
		{
			windowDestroy();
		}
	}

	public void pushSpeciful()
	{
		string weburl = string.Empty;
		weburl = Localization.Get("WebView_Specified_Android_URL");

		SingletonMonoBehaviour<WebViewManager>.Instance.openURL (SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + weburl, "特定商取引法に基づく表記");
	}

	/// <summary>
	/// スタミナ回復通信
	/// </summary>
	private void connectStaminaRecovery()
	{
		ShopNetwork connect = new ShopNetwork();
		// Back navigation stays off during the request; cbResultEnd turns it back on after a
		// success, and the error window's callback does so after a StaminaRecoveryMax error.
		SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = false;
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
		connect.StartNwCmdShopRecoverstamina(result => {

			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
			
			if (result.Error == 0)
			{
				//所持マネーをアップデート
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney = connect.GetMoneyInfo.getTotal;
				
				createResultWindow(true);
			}
			else
			{
				switch (result.Error)  
				{
					case NetworkError.StaminaRecoveryMax:
					//スタミナ回復済みエラー
					SingletonMonoBehaviour<NwErrorManager>.Instance.setCommonErrorWindow(Localization.Get("NwError_StaminaRecoveryMax"),Localization.Get("STRecovery_Title"),
					delegate()
					{
						SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = true;
					});
					break;
				}
			}
		});
	}
}
