/*
 * Lets the player swap the characters of the current five-card deck. It edits a working copy of
 * the deck's used numbers (m_UnitUsedNoList) loaded from CommonDataManager. Clicking a deck slot
 * sets the "before" card and clicking a list icon sets the "after" card; the two are then swapped
 * in the list, and the UnitDeckEdit icons and cost label are redrawn. Edits stay local until
 * ChangeDeckCard writes them to CommonDataManager and sends them to the server. MenuExitConfirm
 * chooses on exit whether to save silently, warn about cost or ask to save. SetCharaIconInit must
 * be called before the menu opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デッキ編成→キャラクター入れ替えサブメニュー
/// </summary>
public class SubMenu_DECK1_UnitList : SubMenuIconListBase
{
	#region プロパティ
	[SerializeField]
	private UILabel m_CostLabel;
	[SerializeField]
	private UILabel m_CostMaxLabel;
	[SerializeField]
	private Color m_LabelColor;
	[SerializeField]
	private Color m_OverColor;
	[SerializeField]
	private UnitDeckEdit m_UnitDeck;
	/// <summary>
	/// Used number of the deck card being replaced; an empty string means no slot is selected.
	/// </summary>
	[SerializeField]
	private string m_selectCard_BeforUsedNo;
	/// <summary>
	/// Used number picked from the unit list to take the selected slot; empty until an icon is
	/// clicked.
	/// </summary>
	[SerializeField]
	private string m_selectCard_AfterUsedNo;
	/// <summary>
	/// Recomputed by CountLabelUpdate from m_UnitUsedNoList; the decision and exit checks compare
	/// it with M_MaxCost.
	/// </summary>
	[SerializeField]
	private int m_TotalCost;
	/// <summary>
	/// Set only by a swap or a removal, and cleared in OnEnable.
	/// </summary>
	[SerializeField]
	private bool m_ChangeFlag;	//デッキ変更があったか
	[SerializeField]
	private GameObject m_ResultWindowPrefs;
	private ShopResultPopupWindow m_ResultWindow;
	/// <summary>
	/// Set by OnClickDecision just before BackMenu, so that MenuExitConfirm saves without asking.
	/// </summary>
	private bool m_OnClickDecision;
	/// <summary>
	/// Filled by KpiPreProcess before the save and completed and sent by KpiPostProcess after a
	/// successful response.
	/// </summary>
	private Kpi.DeckChange kpiobj;
	#endregion


	#region MonoBehaviour methods
	protected override void Awake() {
		base.Awake();
		this.V_MenuLink_();
	}

	protected override void Start() {
		base.Start();
		this.gameObject.SetActive(true);
		base.SystemButtonTextChange(SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.GetSortConditionFast());
	}

	protected override void OnEnable() {
        
		base.OnEnable();
		// Resetting both flags on each activation keeps an earlier session's edits or decision
		// from affecting the next exit.
		m_ChangeFlag = false;
		m_OnClickDecision = false;
	}

	protected override void Update() {
		base.Update();
	}
	#endregion

	#region OVErride
	/// <summary>
	/// Markers are checked in priority order: selected, already in the deck, over cost, then none.
	/// Only the first match is shown.
	/// </summary>
	protected override void V_IconInfoOverride(ListIcon2 listIcon, int num)
	{
		//選択されてるとき
		if (m_cardListOut[num].M_UsedNo == m_selectCard_BeforUsedNo || m_cardListOut[num].M_UsedNo == m_selectCard_AfterUsedNo)
		{
			listIcon.InfoViewSelectd_3();
			return;
		}

		//編成中キャラの時
		foreach (string usedNo in m_UnitUsedNoList)
		{
			if (m_cardListOut[num].M_UsedNo == usedNo)
			{
				listIcon.InfoViewUsedNow_3();
				return;
			}
		}
		
		//コストオーバーの時
		int curCost = m_UnitDeck.M_TotalCost;
		// The card being replaced leaves the deck, so its cost is taken off first. Example: total
		// 40, replaced card 10, max 45; a 16-cost candidate gives 46 and is marked over, a 15-cost
		// one gives 45 and is not.
		if (m_selectCard_BeforUsedNo != string.Empty)
		{
			curCost -= SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(m_selectCard_BeforUsedNo).M_cost;
		}
		if (m_cardListOut[num].M_cost + curCost > SingletonMonoBehaviour<CommonDataManager>.Instance.M_MaxCost)
		{
			listIcon.InfoViewCostOver_3();
			return;
		}
		
		//なんでもなしの時
		listIcon.Info_OFF();
	}


	/// <summary>
	/// see base.V_MenuLinkOverride
	/// </summary>
	public override void V_MenuLink_()
	{
		this.MenuLink<SubMenu_DECK1_DeckList>();
	}

	//メニューオープン前処理
	public override void PreProcess()
	{
		this.V_MenuLink_();
		base.PreProcess();
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._10_DECK_EDIT_UNIT);
		// Reloads the saved deck, which discards any unsaved edits from an earlier opening.
		m_UnitUsedNoList =SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards_NowDeck();
		CountLabelUpdate();
		//デッキ編成に選択したカードを一番前に配置
		SelectIconToFront();

		// Sorting and button text wait for AddItems' callback, because they act on the icons it
		// creates.
		CoroutineManager.Start(AddItems(() =>
        {
            base.Buttonsort_0_Deck();
            base.SystemButtonTextChange(SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.GetSortConditionFast());
            this.m_SortMenuSortPanel.Buttonsort();

        }));

		this.ScrollView_ON();
	}

	// メニューアニメーション終了直後
	public override void MenuInEnd()
	{
		// At tutorial progress 12 scrolling is locked and step UNIT_CHANGE_3 begins.
		if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 12)
		{
			ScrollView_OFF();
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("UNIT_CHANGE_3");
		}
	}


	/// <summary>
	/// メニューを閉じるときにオーバライドする
	/// </summary>
	public override System.Collections.IEnumerator MenuExitConfirm(System.Action<bool> retEvent, System.Action endEvent)
	{
		//変更がなかったとき
		if (!m_ChangeFlag)
		{
			// With no change, the menu closes at once without saving.
			retEvent(true);
			endEvent();
			yield break;
		}

		//決定ボタンを押してるとき
		if (m_OnClickDecision)
		{
			m_OnClickDecision = false;

			bool _end = false;
			// A decision was made, so the deck is saved without a prompt.
			this.ChangeDeckCard(() =>
			{
				_end = true;
			});

			// Waits one second, and one more if the save callback has not run yet; after that the
			// menu closes whether or not the save has finished.
			yield return new WaitForSeconds(1.0f);

			if (!_end)
			{
				yield return new WaitForSeconds(1.0f);
			}

			retEvent(true);
			endEvent();
			yield break;
		}


		// オブジェクト取得
		{
			{
				// An over-cost deck cannot be saved. "Yes" closes the menu without saving and
				// discards the edit, "No" keeps the menu open; each answer calls retEvent inside
				// its button callback.
				if (m_TotalCost > SingletonMonoBehaviour<CommonDataManager>.Instance.M_MaxCost)
				{
					//コスト超えた時の確認ボタン付きウィンドウ
					GameObject windowObj = NGUITools.AddChild(this.gameObject, m_ResultWindowPrefs);
					ShopResultPopupWindow resultWindow = windowObj.GetComponent<ShopResultPopupWindow>();

					bool _Panel_Yes = false;
					bool _Panel_No = false;
					resultWindow.showTwoBtnWindow(Localization.Get("Deck_Warning_1_1"), Localization.Get("Deck_Warning_1_3"),
													() =>
													{
														_Panel_Yes = true;
														retEvent(true);
													},
													() =>
													{
														_Panel_No = true;
														retEvent(false);
													}, false);

					// Polls once per frame until one of the two buttons is pressed.
					while (!_Panel_Yes && !_Panel_No)
					{
						yield return null;
					}

					endEvent();
					yield break;
				}
			}

			//backMenuOvered
			{
				// 変更したか
				if (m_ChangeFlag)
				{
					GameObject windowObj = NGUITools.AddChild(this.gameObject, m_ResultWindowPrefs);
					ShopResultPopupWindow resultWindow = windowObj.GetComponent<ShopResultPopupWindow>();

					bool _Panel_Yes = false;
					bool _Panel_No = false;
					resultWindow.showTwoBtnWindow(Localization.Get("Deck_Warning_2_1"), Localization.Get("Deck_Warning_2_2"),
													() =>
													{
														_Panel_Yes = true;
													},
													() =>
													{
														_Panel_No = true;
													}, false);

					while (!_Panel_Yes && !_Panel_No)
					{
						yield return null;
					}

					if (_Panel_Yes)
					{
						bool _end = false;
						this.ChangeDeckCard(() =>
						{
							_end = true;
						});

						yield return new WaitForSeconds(1.0f);

						if (!_end)
						{
							yield return new WaitForSeconds(1.0f);
						}
					}

					//デッキリストを最新化して戻る
					retEvent(true);
					endEvent();
					yield break;
				}
			}
		}


		yield return null;
	}


	/// <summary>
	/// ボタン配置を初期化後
	/// </summary>
	public override void InitButtons(int stageNo)
	{
		// Redraws the cost label before the base deck sort repositions the buttons.
		CountLabelUpdate();
		base.Buttonsort_0_Deck();
	}
	#endregion


	#region checkbox change
	/// <summary>
	/// 最初の選択キャラリストのみ初期化するため
	/// </summary>
	public void SetCharaIconInit(string _usedNo)
	{
		// Sets the slot to replace, clears any earlier pick, reloads the saved deck and redraws
		// it.
		m_selectCard_BeforUsedNo = _usedNo;
		m_selectCard_AfterUsedNo = string.Empty;

		m_UnitUsedNoList = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards_NowDeck();
		SetCharaIcon();

		SrotIconPosition_();
	}

	/// <summary>
	/// 5枚をセットする
	/// </summary>
	private void SetCharaIcon()
	{
		// Reads exactly five entries, so m_UnitUsedNoList must hold at least five. "0" marks an
		// empty slot and is drawn with no card data.
		for (int i = 0; i < 5; ++i)
		{
			string usedNo = m_UnitUsedNoList[i];
			if (usedNo == "0")
			{
				m_UnitDeck.SetCharaIcon(i, null, "0");
			}
			else
			{
				CommonDataManager.cls_OneCardData cardData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(usedNo);
				m_UnitDeck.SetCharaIcon(i, cardData, usedNo);
				
			}
		}

		
		CountLabelUpdate();
	}


	/// <summary>
	/// デッキ編成に選択したカードを一番前に配置
	/// </summary>
	private void SelectIconToFront()
	{
		m_UnitDeck.SelectIconToFront(m_selectCard_BeforUsedNo);
	}
	/// <summary>
	/// コストカウンタを更新
	/// </summary>
	private void CountLabelUpdate()
	{
		m_TotalCost = 0;
		foreach (string usedNo in m_UnitUsedNoList)
		{
			// Entries equal to "-2" are skipped; every other entry, "0" included, is costed
			// through GetUseUnitCOST.
			if (usedNo == "-2")	continue;

			m_TotalCost += SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseUnitCOST(usedNo);
		}

		// A total equal to the maximum still uses the normal colour; only a larger total uses the
		// over colour.
		m_CostLabel.color = (m_TotalCost <= SingletonMonoBehaviour<CommonDataManager>.Instance.M_MaxCost) ?
														m_LabelColor : m_OverColor;

		m_CostLabel.text = m_TotalCost.ToString();

		m_CostMaxLabel.text = SingletonMonoBehaviour<CommonDataManager>.Instance.M_MaxCost.ToString();
	}

	#endregion

	#region Deck function	- component
	/// <summary>
	/// デッキから削除
	/// </summary>
	public void RemuveDeckCard()
	{
		// Does nothing if the selected card is not in the deck, which includes the case where
		// nothing is selected.
		int BeforNo = m_UnitUsedNoList.FindIndex(n => n == m_selectCard_BeforUsedNo);
		if (BeforNo == -1) return;
		m_ChangeFlag = true;
		// The slot becomes "0" (empty); the selection is then cleared because that card is no
		// longer in the deck.
		m_UnitUsedNoList[BeforNo] = "0";
		SetCharaIcon();
		SelectIconCansel();
	}

	/// <summary>
	/// 変更内容を保存
	/// </summary>
	public void ChangeDeckCard(Action del)
	{
		// KpiPreProcess has to run before ChangeDeckAllCard, because it reads the stored deck as
		// it was before the edit.
		this.KpiPreProcess();
		SingletonMonoBehaviour<CommonDataManager>.Instance.ChangeDeckAllCard(m_UnitUsedNoList);
		connect_UnitSetdeck(del);
	}

    private void connect_UnitSetdeck(Action del)
    {
        var nw = new UnitNetWork();
		// The loading effect is ended and del is invoked whatever the result, so callers waiting
		// on del continue even on error. KPI is sent only on NoError.
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
        nw.StartNwCmd_UnitSetdeck(SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck, m_UnitUsedNoList,
                                  (NetworkManager.Result result) =>
		{
			if (result.Error == NetworkError.NoError)
			{
				this.KpiPostProcess();
			}
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			if(del != null)
			{
				del();
			}
        });
    }
	#endregion 


	#region onclick delagate
	/// <summary>
	/// 編集ボタンクリック
	/// </summary>
	public void OnClicDeckIcon(ListIcon2 icon)
	{
		// Picks the deck card to replace but keeps any earlier "after" pick, and does not swap
		// yet.
		m_selectCard_BeforUsedNo = icon.M_UsedNo;

		//デッキ編成に選択したカードを一番前に配置
		m_UnitDeck.SelectIconToFront(m_selectCard_BeforUsedNo);


		SrotIconPosition_();
	}

	/// <summary>
	/// アイコンクリック時のサブルーチン
	/// </summary>
	protected override void V_IconClick(ListIcon2 icon)
	{
		// Scrolling is turned on again first; at tutorial progress 12 it is locked once more.
		this.ScrollView_ON();
		//チュートリアル途中ならロック解除
		if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 12)
		{
			ScrollView_OFF();
			if (SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_CHANGE_3")
			{
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("UNIT_CHANGE_4");
			}
		}

		// Clicking the same "after" card a second time cancels the whole selection.
		if (m_selectCard_AfterUsedNo == icon.M_UsedNo)
		{
			SelectIconCansel();
			return;
		}

		m_selectCard_AfterUsedNo = icon.M_UsedNo;

		SrotIconPosition_();

		ChangeDeckPosition();
	}
	#endregion

	#region deck change event
	/// <summary>
	/// 選択解除
	/// </summary>
	private void SelectIconCansel()
	{
		m_selectCard_BeforUsedNo = string.Empty;
		m_selectCard_AfterUsedNo = string.Empty;
		SrotIconPosition_();
	}

	/// <summary>
	/// 置き換える
	/// </summary>
	private void ChangeDeckPosition()
	{
		//片方が空だったらスルー
		if (m_selectCard_BeforUsedNo == string.Empty || m_selectCard_AfterUsedNo == string.Empty) return;

		//同じものを選択したらためす
		if (m_selectCard_BeforUsedNo == m_selectCard_AfterUsedNo)
		{
			SelectIconCansel();
			return;
		}
		//変更フラグのセット
		m_ChangeFlag = true;

		//入れ替え
		int BeforNo = m_UnitUsedNoList.FindIndex(n => n == m_selectCard_BeforUsedNo);
		int AfterNo = m_UnitUsedNoList.FindIndex(n => n == m_selectCard_AfterUsedNo);
		m_UnitUsedNoList[BeforNo] = m_selectCard_AfterUsedNo;
		if (AfterNo != -1)
		{
			m_UnitUsedNoList[AfterNo] = m_selectCard_BeforUsedNo;
		}

		// The new card becomes the selected slot, so the next pick replaces it in turn.
		m_selectCard_BeforUsedNo = m_selectCard_AfterUsedNo;
		m_selectCard_AfterUsedNo = string.Empty;

		//キャラチップ再セット
		SetCharaIcon();
		//編成中デッキを一番前に持ってくる
		m_UnitDeck.SelectIconToFront(m_selectCard_BeforUsedNo);
		SrotIconPosition_();
	}

	/// <summary>
	/// 決定クリック
	/// </summary>
	public void OnClickDecision()
	{
		//コスト超えてたら怒る
		if (m_TotalCost > SingletonMonoBehaviour<CommonDataManager>.Instance.M_MaxCost)
		{
			GameObject windowObj = NGUITools.AddChild(this.gameObject, m_ResultWindowPrefs);
			ShopResultPopupWindow resultWindow = windowObj.GetComponent<ShopResultPopupWindow>();
			resultWindow.showWindow(Localization.Get("Deck_Warning_1_1"), Localization.Get("Deck_Warning_1_2"), string.Empty, true);
			return;
		}

		// At tutorial progress 12 the tutorial progress is sent to the server first, and the
		// decision and back navigation happen in its callback.
		if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 12 )
		{
			NwCmdTutorialUpdate.TutorialUpdate(NwCmdTutorialUpdate.PROGRES._13_DECK_EDIT_END, () => 
			{
				m_OnClickDecision = true;
				this.M_MainMenu.BackMenu();
			}, null);
		}
		else
		{
			m_OnClickDecision = true;
			this.M_MainMenu.BackMenu();
		}
	}
	#endregion

	/// <summary>
	/// kpi preprocessing
	/// </summary>
	void KpiPreProcess()
	{
		// A new record is created for each save, so results from earlier saves are not carried
		// over.
		kpiobj = new Kpi.DeckChange();

		int _deckno = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		int _hp = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_HP(_deckno);
		int _cost = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_Cost(_deckno);

		// M_SelectDeck counts from zero, so the reported deck number is one higher; for example,
		// index 0 is reported as deck 1.
		kpiobj.deck_num = _deckno + 1;

		// Reads the stored deck, which is still the state before ChangeDeckAllCard, for the five
		// "before" card ids and levels.
		List<string> _c = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards_NowDeck();
		CommonDataManager.cls_OneCardData _card;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[0]);
		kpiobj.card_id1_bef = _card.m_CardMaster_ID;
		kpiobj.card_lv1_bef = _card.M_LV;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[1]);
		kpiobj.card_id2_bef = _card.m_CardMaster_ID;
		kpiobj.card_lv2_bef = _card.M_LV;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[2]);
		kpiobj.card_id3_bef = _card.m_CardMaster_ID;
		kpiobj.card_lv3_bef = _card.M_LV;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[3]);
		kpiobj.card_id4_bef = _card.m_CardMaster_ID;
		kpiobj.card_lv4_bef = _card.M_LV;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[4]);
		kpiobj.card_id5_bef = _card.m_CardMaster_ID;
		kpiobj.card_lv5_bef = _card.M_LV;

		kpiobj.total_hp_bef = _hp;
		kpiobj.total_cost_bef = _cost;
	}

	/// <summary>
	/// kpi post process
	/// </summary>
	void KpiPostProcess()
	{
		int _deckno = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		int _hp = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_HP(_deckno);
		int _cost = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_Cost(_deckno);

		// Runs after ChangeDeckAllCard and a successful response, so the same lookups now give the
		// edited deck.
		List<string> _c = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards_NowDeck();
		CommonDataManager.cls_OneCardData _card;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[0]);
		kpiobj.card_id1_aft = _card.m_CardMaster_ID;
		kpiobj.card_lv1_aft = _card.M_LV;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[1]);
		kpiobj.card_id2_aft = _card.m_CardMaster_ID;
		kpiobj.card_lv2_aft = _card.M_LV;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[2]);
		kpiobj.card_id3_aft = _card.m_CardMaster_ID;
		kpiobj.card_lv3_aft = _card.M_LV;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[3]);
		kpiobj.card_id4_aft = _card.m_CardMaster_ID;
		kpiobj.card_lv4_aft = _card.M_LV;
		_card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_c[4]);
		kpiobj.card_id5_aft = _card.m_CardMaster_ID;
		kpiobj.card_lv5_aft = _card.M_LV;

		kpiobj.total_hp_aft = _hp;
		kpiobj.total_cost_aft = _cost;

		// Sent only once both the before and after fields are filled.
		KpiSendWrapper.SendEvent(kpiobj);
	}
}
