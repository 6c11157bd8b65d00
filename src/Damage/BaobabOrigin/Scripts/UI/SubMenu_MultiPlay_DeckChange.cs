/*
 * Deck-selection screen used inside multiplayer setup. It remembers the deck selected on entry and
 * shows the matching multiplayer event stage. On exit it either accepts the choice at once or asks
 * the player whether to keep the change. It then reports the deck decision to the network manager,
 * connecting to Photon first when no multiplayer connection exists. SubMenu_MultiPlay_Make is
 * found in Awake and used as the next menu.
 */
using System.Collections;

using UnityEngine;

using System.Collections.Generic;

using System;


public class SubMenu_MultiPlay_DeckChange : SubMenu_ADV4_Confirm
{
	[SerializeField]
	private GameObject m_ResultWindowPrefs;

	private int m_FirstDeckNo;

	private bool m_OnClickDecision;

	protected override void Awake()
	{
		MenuLink<SubMenu_MultiPlay_Make>();
		m_NextSubMenu = UnityEngine.Object.FindObjectOfType<SubMenu_MultiPlay_Make>();
	}

	public override void PreProcess()
	{
		// The entry deck is kept so that answering No in the exit popup can restore it.
		m_FirstDeckNo = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		m_OnClickDecision = false;
		ButtonDataChange();
		OnDeckCenter(SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
		M_SelectDeckRev = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		int m_SelectArea = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea;
		int m_SelectStageMasterId = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId;
		NwDataDungeonEventStage nwDataDungeonEventStage = null;
		// Linear search for the stage whose _01 equals the selected area and whose _00 equals the
		// stage master id. The variable is reset to null after each miss, so null after the loop
		// means no match.
		for (int i = 0; i < SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA.Length; i++)
		{
			nwDataDungeonEventStage = NwDataMultiStageInfo.convertMultiToNwStage(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA[i]);
			if (m_SelectArea == nwDataDungeonEventStage._01 && m_SelectStageMasterId == nwDataDungeonEventStage._00)
			{
				m_StageButton.setEventData(0, nwDataDungeonEventStage, null);
				m_StageButton.gameObject.SetActive(true);
				break;
			}
			nwDataDungeonEventStage = null;
		}
		if (nwDataDungeonEventStage == null)
		{
			UnityEngine.Debug.Log("MultiEventStage can not be found _area_id:" + m_SelectArea + " _master_id:" + m_SelectStageMasterId);
			m_StageButton.gameObject.SetActive(false);
		}
		m_EventInfo.SetActive(false);
		m_LoadActive = false;
	}

	public override void MenuInEnd()
	{
		m_NextSubMenu.gameObject.SetActive(true);
	}

	protected override void V_FriendDataChange(int deck_cnt, int card_cnt)
	{
		// Only DeckMomoDeck entries can take a momonga; any other deck type logs an error and
		// stops here.
		DeckMomoDeck deckMomoDeck = m_UnitDeck[deck_cnt] as DeckMomoDeck;
		if (deckMomoDeck == null)
		{
			UnityEngine.Debug.LogError(" _MomoDeck == null ");
			return;
		}
		List<int> deckMomongaNoList = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetDeckMomongaNoList();
		// The momonga list is indexed by deck position, so it is assumed to have an entry for
		// every deck_cnt used.
		deckMomoDeck.SetMomonga(deckMomongaNoList[deck_cnt]);
		DeckMomoTotalData deckMomoTotalData = m_DeckTotalData[deck_cnt] as DeckMomoTotalData;
		if (deckMomoTotalData == null)
		{
			UnityEngine.Debug.LogError(" _DeckMomoTotalData == null ");
		}
		else
		{
			deckMomoTotalData.SetMomonga(deckMomongaNoList[deck_cnt]);
		}
	}

	public override IEnumerator MenuExitConfirm(Action<bool> retEvent, Action endEvent)
	{
		// No popup is needed when the deck is unchanged or the decision button was pressed.
		if (m_FirstDeckNo == SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck || m_OnClickDecision)
		{
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMultiConnect)
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.DeckChangeDecision();
			}
			else
			{
				// When no multiplayer connection exists, ConnectPhoton sends the decision after
				// connecting. The callbacks below still fire right away.
				StartCoroutine(ConnectPhoton());
			}
			retEvent(true);
			endEvent();
			yield break;
		}
		GameObject result_window = NGUITools.AddChild(base.gameObject, m_ResultWindowPrefs);
		ShopResultPopupWindow resultWindow = result_window.GetComponent<ShopResultPopupWindow>();
		bool _Panel_Yes = false;
		bool _Panel_No = false;
		// The popup's buttons only set local flags. The loop below polls them once per frame.
		resultWindow.showTwoBtnWindow(Localization.Get("Deck_Warning_2_1"), Localization.Get("Deck_Warning_2_2"), delegate
		{
			_Panel_Yes = true;
		}, delegate
		{
			_Panel_No = true;
		}, true);
		while (true)
		{
			if (_Panel_Yes || _Panel_No)
			{
				if (_Panel_No)
				{
					// No restores the deck selected on entry. Yes keeps the new one.
					SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck = m_FirstDeckNo;
				}
				// The deck view is re-centred on whichever deck is now selected.
				OnDeckCenter(SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMultiConnect)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.DeckChangeDecision();
				}
				else
				{
					StartCoroutine(ConnectPhoton());
				}
				retEvent(true);
				endEvent();
				break;
			}
			yield return null;
		}
	}

	private IEnumerator ConnectPhoton()
	{
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.ConnectPhoton();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		bool ret = false;
		bool notConnect = false;
		// Polls each frame until the connection succeeds or reports failure. On failure the
		// loading effect still ends, but no decision is sent and the menu does not change.
		while (!ret)
		{
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
			{
				ret = true;
			}
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_OnFailedToConnectToPhoton)
			{
				ret = true;
				notConnect = true;
			}
			yield return null;
		}
		SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
		if (!notConnect)
		{
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.DeckChangeDecision();
			SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(m_NextSubMenu.gameObject);
		}
	}

	public void PushDecision()
	{
		// Setting this before going back makes MenuExitConfirm skip the keep-or-revert popup.
		m_OnClickDecision = true;
		M_MainMenu.BackMenu();
	}
}
