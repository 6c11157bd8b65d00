/*
 * Runs the friend-gacha shop screen around one confirm window that lives in the scene and is
 * refilled from a fixed gacha definition on each entry. The window's forward button requests a
 * single free draw. Its close button requests the multi draw sized by the definition's second
 * item. Both first check unit space, then either show a unit-full popup or record the selection on
 * ShopManager and send the free-gacha request. A successful request fades to black, refreshes the
 * footer count and hands off to the gacha effect, while m_IsStartGacha ignores repeat multi-draw
 * presses until a request fails or the window is refilled.
 */
using UnityEngine;
using System.Collections;

public class SubMenu_SHOP2_FriendGacha : SubMenuBase
{
	[SerializeField]
	GachaConfirmWindow m_ConfWindow;

	[SerializeField]
	GameObject m_UnitFullWindowPrefs;
	UnitFrameFullWindow m_UnitFullWindow;

	public PopupManager m_PopupManager;

	private bool m_IsStartGacha;

	/// <summary>
	/// Fixed definition handed to the confirm window; the multi-draw path reads its unit count from
	/// the second item, m_Item[1].
	/// </summary>
	private ShopManager.GachaData FriendGachaData = new ShopManager.GachaData( 0, 0, 0, "召喚屋ライト", "召喚屋ライト", 2, new ShopManager.GachaItemData( 0, 200, 1, 0 ), new ShopManager.GachaItemData( 0, 2000, 10, 0 ) );
	
	protected override void Awake()
	{
		base.Awake();

		SetPrevMenu(SubMenu_SHOP0_Menu.Instance.SubMenu);
		SubMenu_SHOP0_Menu.Instance.SetButton_2(gameObject);
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void PreProcess()
	{
		base.PreProcess();

		//前の戻りの遅れ用
		if (SingletonMonoBehaviour<ShopManager>.Instance.IsFadeTrans)
		{
			// A screen that left by fading out sets IsFadeTrans, so this screen fades back in and
			// clears the flag once the fade has finished.
			SingletonMonoBehaviour<MainMenu>.Instance.FadeIn_Black(0.3f, () =>
				{
					SingletonMonoBehaviour<ShopManager>.Instance.IsFadeTrans = false;
				});
		}

		// Refilling the window here also clears m_IsStartGacha on every entry, so a lock from an
		// earlier visit does not carry over.
		createWindow();

		// update footer message
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(23);
	}

	public override void PostProcess()
	{
		base.PostProcess();
		// Destroys whatever popup is still registered, then clears the registration both here and
		// on MainMenu.
		NGUITools.Destroy(m_PopupManager.popup_window);
		hidePopupManager();
	}

	public override void InitButtons(int stageNo)
	{
	}


	private void createWindow()
	{
		m_ConfWindow.setData(FriendGachaData, false, 0, GachaConfirmWindow.WindowMode.Friend);
		m_ConfWindow.setPushFowardBtn(cbPushFowardBtn);
		m_ConfWindow.setPushCloseBtn(cbPushCloseBtn);

		m_ConfWindow.enableBlackBoard(false);
		m_ConfWindow.PanelDepth = 2;
		m_ConfWindow.IsDestroy = false;
        m_IsStartGacha = false;
	}


	void showPopupManager(GameObject obj)
	{
		m_PopupManager.popup_window = obj;
		SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = m_PopupManager;
	}

	void hidePopupManager()
	{
		m_PopupManager.popup_window = null;
		SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = null;
	}

	private void createUnitFullwindow()
	{
		// A new unit-full window is instantiated as a child each time; its mix and sell buttons
		// only drop the popup registration.
		GameObject go = NGUITools.AddChild(gameObject, m_UnitFullWindowPrefs.gameObject);
		m_UnitFullWindow = go.GetComponent<UnitFrameFullWindow>();
		m_UnitFullWindow.showWindow(Localization.Get("Gacha_UnitFull_Text"));

		m_UnitFullWindow.setPushExpansionDel(cbUnitExpansion);
		m_UnitFullWindow.setPushMixDel(hidePopupManager);
		m_UnitFullWindow.setPushSell(hidePopupManager);

		showPopupManager(m_UnitFullWindow.gameObject);
	}

	//--------------------------------------------------------------------
	//ローディング画面→孵化→カテゴリ選択へ遷移
	private IEnumerator GotoGachaFadeWait()
	{
		bool fade_end = false;
		// Polls each frame until the fade-out callback sets fade_end, so the footer update and the
		// effect transition happen only once the screen is fully black.
		SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_Black(0.3f, () =>
			{
				fade_end = true;
			});

		while (!fade_end)
		{
			yield return null;
		}
		//フッターのぼうえん台カウント 再設定
		SingletonMonoBehaviour<FooterCntrol>.Instance.CountSetShop(SingletonMonoBehaviour<ShopManager>.Instance.FriendGachaCanCnt);
		SubMenu_SHOP0_Menu.Instance.GotoGachaEffect();
	}

	/// <summary>
	/// Single draw: it needs room for one unit and sends a free-gacha request of count 1, recording
	/// box ID 1 and IsMany false on ShopManager.
	/// </summary>
	private void cbPushFowardBtn(ShopManager.GachaData data, bool is_many, int boxid)
	{
		hidePopupManager();
		//ユニット枠が残っているかチェック
		if (!SingletonMonoBehaviour<ShopManager>.Instance.unitFrameAddChk(1))
		{
			createUnitFullwindow();
		}
		//回数が残っていれば召喚
		else
		{
			//戻るの禁止
			SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = false;
			SingletonMonoBehaviour<ShopManager>.Instance.setGachaData(data, ShopManager.GachaType.FriendOne);
			SingletonMonoBehaviour<ShopManager>.Instance.IsMany = false;
			SingletonMonoBehaviour<ShopManager>.Instance.IsSelBoxID = 1;

			connectFreeGachaPlay(1);
		}
	}

	/// <summary>
	/// The close button runs the multi draw: m_Item[1].m_Count is both the unit count checked for
	/// room and the draw count sent, and box ID 2 with IsMany true is recorded.
	/// </summary>
	private void cbPushCloseBtn(ShopManager.GachaData data, bool is_many, int boxid)
	{
		hidePopupManager();
		// Once a request is in flight this returns early, so repeated presses send no second
		// request.
		if (m_IsStartGacha)
		{
			return;
		}
		//ユニット枠が残っているかチェック
		if (!SingletonMonoBehaviour<ShopManager>.Instance.unitFrameAddChk(data.m_Item[1].m_Count))
		{
			createUnitFullwindow();
		}
		//回数が残っていれば召喚
		else
		{
			//戻るの禁止
			SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = false;

			SingletonMonoBehaviour<ShopManager>.Instance.setGachaData(data, ShopManager.GachaType.FriendMany);
			SingletonMonoBehaviour<ShopManager>.Instance.IsMany = true;
			SingletonMonoBehaviour<ShopManager>.Instance.IsSelBoxID = 2;

			connectFreeGachaPlay(data.m_Item[1].m_Count);
		}

	}

	private void cbUnitExpansion()
	{
		hidePopupManager();
	}

	private void connectFreeGachaPlay(int count)
	{
		GachaNetwork n = new GachaNetwork();

		// Raised before sending, so a press while the request is pending is ignored by
		// cbPushCloseBtn.
		m_IsStartGacha = true;

		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		n.StartNwCmdGachaFree(count, delegate(NetworkManager.Result result)
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				if (result.Error == NetworkError.NoError)
				{
					StartCoroutine(GotoGachaFadeWait());
				}
				else
				{
					// On failure the lock and the back button are restored so the player can try
					// again; only the four missing or expired gacha errors show a message here,
					// naming the selected gacha.
					m_IsStartGacha = false;
					SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = true;
					switch (result.Error)
					{
						case NetworkError.NotExistGacha:
						case NetworkError.ExpiredGacha:
						case NetworkError.NotExistFreeGacha:
						case NetworkError.ExpiredFreeGacha:
						SingletonMonoBehaviour<NwErrorManager>.Instance.setCommonErrorWindow(
							Localization.Get("NwError_NotExistGacha"), SingletonMonoBehaviour<ShopManager>.Instance.SelGachaData.m_Name, null);
						break;
					}
				}
			});
	}
}
