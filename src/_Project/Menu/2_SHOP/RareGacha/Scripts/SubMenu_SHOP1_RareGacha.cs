/*
 * Shows the rare-gacha list built from GachaNetwork's gacha info, with one GachaSelItem per entry
 * offering a one-draw and a many-draw button. A press opens a fresh confirm window. Confirming
 * checks unit space, then either plays the gacha through ShopManager and GachaNetwork or, when the
 * window reports no plays left, fades out to the money purchase screen with IsFadeTrans set so
 * that screen fades back in. Tutorial progress picks which guidance frame the list shows, and
 * after a successful draw at the gacha-start step progress is moved to the deck-edit step before
 * the effect runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubMenu_SHOP1_RareGacha : SubMenuBase
{
	[SerializeField]
	GameObject m_ConfWindowPrefs;
	GachaConfirmWindow m_ConfWindow;

	[SerializeField]
	GameObject m_UnitFullWindowPrefs;
	UnitFrameFullWindow m_UnitFullWindow;

	public PopupManager m_PopupManager;

	List<ShopManager.GachaData> m_datas;

	[SerializeField]
	private GameObject m_TutorialParent;

	[SerializeField]
	private GameObject m_TouchGuidePrefs;
	[SerializeField]
	private GameObject m_TutorialTextPrefs;

	private GameObject m_TouchGuide;
	private TutorialTextWindow m_TutorialText;

	protected override void Awake()
	{
		base.Awake();

		SetPrevMenu(SubMenu_SHOP0_Menu.Instance.SubMenu);
		SubMenu_SHOP0_Menu.Instance.SetButton_1(gameObject);
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void PreProcess()
	{
		base.PreProcess();

		GachaNetwork n = new GachaNetwork();

		m_datas = new List<ShopManager.GachaData>();
		// The list is rebuilt on every entry in the order GachaNetwork gives, and that order
		// becomes the index passed to each item.
		for (int i = 0; i < n.GetGachaListInfo.Length; i++)
		{
			m_datas.Add(new ShopManager.GachaData(n.GetGachaListInfo[i]));
		}

		createList();

		m_scrollView.UpdateScrollbars();

		//前の戻りの遅れ用
		if (SingletonMonoBehaviour<ShopManager>.Instance.IsFadeTrans)
		{
			SingletonMonoBehaviour<MainMenu>.Instance.FadeIn_Black(0.3f, () =>
				{
					SingletonMonoBehaviour<ShopManager>.Instance.IsFadeTrans = false;
				});
		}

		// update footer message
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(22);
	}

	public override void PostProcess()
	{
		base.PostProcess();
		NGUITools.Destroy(m_PopupManager.popup_window);
		hidePopupManager();
	}

	public override void InitButtons(int stageNo)
	{
	}

	protected void createList()
	{
		DereatBtns();

		GachaSelItem item;
		for (int i = 0; i < m_datas.Count; i++)
		{
			m_btns.Add (NGUITools.AddChild (m_buttonGrid, m_stageButtonPrefab));
			// m_btns[i] relies on the list holding only buttons added by this loop, so index i is
			// the button just created.
			item = m_btns[i].GetComponent<GachaSelItem>();

			item.setGachaData(i, m_datas[i]);
			item.setOnePlayBtnDel(cbPushOnePlay);
			item.setManyPlayBtnDel(cbPushManyPlay);
		}
		ScrollBarReset();



		// チュートリアル進行がガチャ引き誘導プレイ中だったらstepフレームを出す
		if ( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == (int)NwCmdTutorialUpdate.PROGRES._11_GACHA_START )
		{
			// Gacha-start step shows the draw guidance; connectTutorialUpdate later moves progress
			// to the deck-edit step, which selects the follow-up frame below on the next rebuild.
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("GACHA_PLAY_2");
		}

		// チュートリアル進行がガチャ引き誘導プレイ完了だったらstepフレームを出す
		if ( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == (int)NwCmdTutorialUpdate.PROGRES._12_DECK_EDIT )
		{
			// チュートリアル テキスト、フレーム の呼び出し
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("GACHA_PLAY_4");
		}

	}


	//--------------------------------------------------------------------
	//ローディング画面→孵化→カテゴリ選択へ遷移
	private IEnumerator GotoGachaFadeWait()
	{
		bool fade_end = false;
		SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_Black(0.3f, () =>
			{
				fade_end = true;
			});

		// Waits frame by frame for the fade-out callback before leaving the screen.
		while (!fade_end)
		{
			yield return null;
		}

		SubMenu_SHOP0_Menu.Instance.GotoGachaEffect();
	}

	private IEnumerator GotoPurchaseFadeWait()
	{
		bool fade_end = false;
		SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_Black(0.3f, () =>
			{
				fade_end = true;
			});

		while (!fade_end)
		{
			yield return null;
		}

		// Setting IsFadeTrans before switching lets the purchase screen fade in from the black
		// left here.
		SingletonMonoBehaviour<ShopManager>.Instance.IsFadeTrans = true;
		SubMenu_SHOP0_Menu.Instance.OnPushButton3_BuyMoney();
	}



	private void cbPushOnePlay(int idx, ShopManager.GachaData data)
	{
		// is_many follows the item's unit count rather than the button: a one-draw item with a
		// count of 3 still counts as many; box ID 1 selects m_Item[0].
		openConfirmWindow(data, data.m_Item[0].m_Count > 1, 1);
	}

	private void cbPushManyPlay(int idx, ShopManager.GachaData data)
	{
		// Box ID 2 selects m_Item[1]; is_many is true when its count exceeds 1.
		openConfirmWindow(data, data.m_Item[1].m_Count > 1, 2);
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


	private void openConfirmWindow(ShopManager.GachaData data, bool is_many, int boxid)
	{
		// A new confirm window is instantiated per press, and m_ConfWindow always points at the
		// latest one.
		GameObject go = NGUITools.AddChild(gameObject, m_ConfWindowPrefs);
		m_ConfWindow = go.GetComponent<GachaConfirmWindow>();
		m_ConfWindow.setData(data, is_many, boxid, GachaConfirmWindow.WindowMode.Rare);

		m_ConfWindow.setPushFowardBtn(cbWindowPlayGacha);
		m_ConfWindow.setPushCloseBtn(cbWindowClose);

		showPopupManager(m_ConfWindow.gameObject);
	}

	private void createUnitFullwindow()
	{
		GameObject go = NGUITools.AddChild(gameObject, m_UnitFullWindowPrefs.gameObject);
		m_UnitFullWindow = go.GetComponent<UnitFrameFullWindow>();
		m_UnitFullWindow.showWindow(Localization.Get("Gacha_UnitFull_Text"));

		m_UnitFullWindow.setPushExpansionDel(cbUnitExpansion);
		m_UnitFullWindow.setPushMixDel(hidePopupManager);
		m_UnitFullWindow.setPushSell(hidePopupManager);

		showPopupManager(m_UnitFullWindow.gameObject);
	}


	private void cbWindowPlayGacha(ShopManager.GachaData data, bool is_many, int boxid)
	{
		// The box ID picks which item's count must fit, e.g. box 2 with a count of 10 needs room
		// for 10 units.
		int count = (boxid == 1) ? data.m_Item[0].m_Count : data.m_Item[1].m_Count;
		//ユニット枠が残っているかチェック
		if (!SingletonMonoBehaviour<ShopManager>.Instance.unitFrameAddChk(count))
		{
			// The confirm window is destroyed after the unit-full window has been created and
			// registered, so the popup registration ends up on the unit-full window.
			createUnitFullwindow();
			//窓を閉じる
			NGUITools.Destroy(m_ConfWindow.gameObject);
		}
		//召喚回数チェック（回数が残っていれば召喚）
		else if (m_ConfWindow.CanPlayCount > 0)
		{
			//戻るの禁止
			SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = false;
			// These ShopManager fields are set before the request is sent; the request itself is
			// started with no draw arguments.
			SingletonMonoBehaviour<ShopManager>.Instance.setGachaData(data, (is_many) ? ShopManager.GachaType.RareMany : ShopManager.GachaType.RareOne);
			SingletonMonoBehaviour<ShopManager>.Instance.IsMany = is_many;
			SingletonMonoBehaviour<ShopManager>.Instance.IsSelBoxID = boxid;
			connectGachaPlay();
		}
		//展開回復チェック
		else
		{
			// With no plays left, the player is sent to the money purchase screen instead of
			// drawing.
			StartCoroutine(GotoPurchaseFadeWait());
		}
	}

	private void cbWindowClose(ShopManager.GachaData data, bool is_many, int boxid)
	{
		hidePopupManager();
	}

	private void cbUnitExpansion()
	{
		hidePopupManager();
	}

	private void connectGachaPlay()
	{
		GachaNetwork n = new GachaNetwork();

		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		n.StartNwCmdGachaExec( delegate(NetworkManager.Result result)
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				if (result.Error == NetworkError.NoError)
				{
					 // At the gacha-start tutorial step the progress update runs first and its
					 // callback starts the fade, so the effect is reached only if that update
					 // succeeds.
					 if ( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == (int)NwCmdTutorialUpdate.PROGRES._11_GACHA_START )
					 {
						 connectTutorialUpdate();
						 return;
					 }
					StartCoroutine(GotoGachaFadeWait());
				}
				else
				{
					switch (result.Error)
					{
						case NetworkError.NotExistGacha:
						case NetworkError.ExpiredGacha:
						case NetworkError.NotExistFreeGacha:
						case NetworkError.ExpiredFreeGacha:
						SingletonMonoBehaviour<NwErrorManager>.Instance.setCommonErrorWindow(
							Localization.Get("NwError_NotExistGacha"), SingletonMonoBehaviour<ShopManager>.Instance.SelGachaData.m_Name,
							() =>
							{
								// The error window's close callback destroys the confirm window if
								// it still exists.
								if (m_ConfWindow != null)
								{
									m_ConfWindow.windowDestroy();
								}
							});
							break;
					}
				}
			});
	}


	// チュートリアルを進行状況（ガチャを引く：体験版 完了）にアップデート
	private void connectTutorialUpdate()
	{
		// Moves tutorial progress to the deck-edit step; on failure nothing further happens, and
		// the loading indicator has already been closed.
		NwCmdTutorialUpdate cmd = new NwCmdTutorialUpdate( NwCmdTutorialUpdate.PROGRES._12_DECK_EDIT );

		SingletonMonoBehaviour<NetworkManager>.Instance.Request( (NwCmdBase)cmd, delegate(NetworkManager.Result result)
			{
				if( result.Error == NetworkError.NoError )
				{
					StartCoroutine(GotoGachaFadeWait());;
				}
				else
				{

				}
			});
	}
}
