/*
 * Confirmation screen for a multiplayer event stage that reuses the confirm screen's deck
 * handling. PreProcess looks up the selected stage among the multi event stages by area and stage
 * id. It shows that stage on the stage button, or hides the button when none matches. OnEnable
 * shows the host or the guest button according to the shared host flag. PushDecision checks that
 * one more unit fits the unit frame. It then either reports the deck decision to an existing
 * multiplayer session or connects and waits in ConnectPhoton before starting the multiplayer wait
 * sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubMenu_ADV7_MultiConfirm : SubMenu_ADV4_Confirm
{

	[SerializeField]
	private GameObject m_HostBtn;
	[SerializeField]
	private GameObject m_GuestBtn;

	[SerializeField]
	private GameObject m_UnitFullWinPrefs;
	private GameObject m_ActiveWindow;
	
	public SubMenu_ADV7_MultiConfirm()
	{
	}

	// ===========================================================
	//	Unity Function
	// ===========================================================
	
	protected override void Awake()
	{
		// Only the link to SubMenu_ADV7_MultiStageSelect is registered here; base.Awake is not
		// called.
		MenuLink<SubMenu_ADV7_MultiStageSelect>();
	}
	
	protected override void OnEnable()
	{
		bool is_host = true;
		// Exactly one of the two buttons is active: the host button when m_IsHost is true, the
		// guest button otherwise.
		m_HostBtn.SetActive(CommonDataManager.Instance.m_StageData.m_IsHost == is_host);
		m_GuestBtn.SetActive(CommonDataManager.Instance.m_StageData.m_IsHost != is_host);
	}
	
	public override void PreProcess()
	{
		ButtonDataChange();
		OnDeckCenter(CommonDataManager.Instance.M_SelectDeck);
		M_SelectDeckRev = CommonDataManager.Instance.M_SelectDeck;

		// ステージボタンデータ作成
		var aID = CommonDataManager.Instance.m_StageData.m_SelectArea;
		var sID = CommonDataManager.Instance.m_StageData.m_SelectStageMasterId;
		NwDataDungeonEventStage tmpStage = null;
		// tmpStage is reset to null after each mismatch, so after the loop it is non-null only
		// when a stage matched and was shown.
		for(int i = 0; i < CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA.Length; i++){
			tmpStage = NwDataMultiStageInfo.convertMultiToNwStage(CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA[i]);
			if(aID == tmpStage._01 &&
			   sID == tmpStage._00){
				m_StageButton.setEventData(0, tmpStage);
				m_StageButton.gameObject.SetActive(true);
				break;
			}
			tmpStage = null;
		}

		if(tmpStage == null){
			Debug.Log("MultiEventStage can not be found _area_id:" + aID + " _master_id:" + sID);
			m_StageButton.gameObject.SetActive(false);
		}

		// イベントボタンは無効化
		m_EventInfo.SetActive(false);
		if(CommonDataManager.Instance.m_StageData.m_IsHost){
			FooterScroolText.Instance.Reset((int)FooterScroolText.TEXT_TAG._45_MULTI_ROOM_MAKE);
		}else{
			FooterScroolText.Instance.Reset((int)FooterScroolText.TEXT_TAG._47_);
		}

		m_LoadActive = false;
	}

	public override void PostProcess()
	{
		base.PostProcess();

		// 開いてるウィンドウがあったら閉じる
		if(m_ActiveWindow != null)
		{
			NGUITools.Destroy(m_ActiveWindow);
			m_ActiveWindow = null;
		}
	}

	/// <summary>
	/// Refreshes the deck at deck_cnt, in both the deck view and its totals, with that deck's
	/// number from GetDeckMomongaNoList; card_cnt is not used. It logs an error and returns if
	/// either entry is not of the expected subtype.
	/// </summary>
	protected override void V_FriendDataChange(int deck_cnt, int card_cnt)
	{
		// モモンガ書き換え
		DeckMomoDeck _MomoDeck = m_UnitDeck[deck_cnt] as DeckMomoDeck;
		if (_MomoDeck == null) {
			Debug.LogError (" _MomoDeck == null ");
			return;
		}
		
		
		// 新しいリスト作成
		List<int> momonga_list = CommonDataManager.Instance.m_AllItemData.GetDeckMomongaNoList ();
		// データリフレッシュ
		_MomoDeck.SetMomonga (momonga_list [deck_cnt]);
		
		DeckMomoTotalData _DeckMomoTotalData = m_DeckTotalData[deck_cnt] as DeckMomoTotalData;
		if (_DeckMomoTotalData== null) {
			Debug.LogError (" _DeckMomoTotalData == null ");
			return;
		}
		_DeckMomoTotalData.SetMomonga(momonga_list [deck_cnt]);
	}

	/// <summary>
	/// Polls once per frame until the connection is up or the failure flag is set. Only on success
	/// does it start a wait sequence, using PlayMultPlayWait_IN when the next menu is MultiIn. On
	/// failure it only ends the connect indicator.
	/// </summary>
	private IEnumerator ConnectPhoton()
	{
		InGameNetWorkManager.Instance.ConnectPhoton ();
		LoadEffectManager.Instance.startConnect ();
		
		bool ret = false;
		bool notConnect = false;
		
		while (!ret) {
			if (InGameNetWorkManager.Instance.IsConnected ()) {
				ret = true;
			}
			
			if (InGameNetWorkManager.Instance.m_OnFailedToConnectToPhoton) {
				ret = true;
				notConnect = true;
			}
			yield return null;
		}

		LoadEffectManager.Instance.endConnect ();

		if (!notConnect) {
			if(MainMenu.NextMenu == MainMenu.MenuMode.MultiIn){
				StartCoroutine (MainMenu.Instance.PlayMultPlayWait_IN ());
			}else{
				StartCoroutine (MainMenu.Instance.PlayMultPlayWait ());
			}
		}
	}
	
	
	
	public void PushPrivate(UIToggle tog)
	{
		InGameNetWorkManager.Instance.SetRoomPrivate (tog.value);
	}
	
	// ユニットフレーム拡張できるか
	public bool unitFrameAddChk()
	{
		// Counts one more than the used cards. With a maximum of 100, the check passes at 99 used
		// and fails at 100.
		int nowCnt = CommonDataManager.Instance.m_AllItemData.GetUsedCardCount()+1;
		int maxCnt = CommonDataManager.Instance.m_UserData.m_UnitCntMax;
		return nowCnt <= maxCnt;
	}
	
	// フレーム拡張ウィンドウ表示
	private void createUnitFullWindow()
	{
		GameObject ui = NGUITools.AddChild(this.gameObject, m_UnitFullWinPrefs);
		m_ActiveWindow = ui;
		UnitFrameFullWindow win = ui.GetComponent<UnitFrameFullWindow>();
		win.showWindow(Localization.Get("Gacha_UnitFull_Text"));
		// Clears m_ActiveWindow when the expansion action is pushed, so PostProcess does not
		// destroy that window again.
		win.setPushExpansionDel(() =>
		{
			m_ActiveWindow = null;
		});
	}
	
	// 決定ボタン用
	public void PushDecision ()
	{
		if (QuestfooterControl.Instance != null) {
			QuestfooterControl.Instance.setFooterEnable (true);
		}
		
		// The quest footer is enabled before this check, so it stays enabled when the full-frame
		// window is shown instead.
		if(!unitFrameAddChk()){
			createUnitFullWindow();
			return;
		}
		
		
		if (FooterCntrol.Instance != null) {
			FooterCntrol.Instance.ButtonColliderEnable (false);
		}
		// The loading effect starts here, while ConnectPhoton manages only the connect indicator.
		LoadEffectManager.Instance.startLoading ();
		
		// 通信が接続済みで入室したならそのまま一緒に入室しているメンバーと通信する
		if (InGameNetWorkManager.Instance.IsMultiConnect) {
			InGameNetWorkManager.Instance.DeckChangeDecision ();
		} else {
			StartCoroutine (ConnectPhoton ());
		}

		
	}
}
