/*
 * Confirm screen shown after a friend is picked: it lists every owned deck with the chosen
 * friend's unit added, centers the selected deck, and shows the chosen stage with any running
 * event. Deck buttons are created once in InitButtons and refilled by IE_ButtonDataChangeDeck,
 * which also caches each button's UnitDeck and DeckTotalData into the parallel arrays that
 * OnDeckCenter and MarkerChange use. UICenterOnChild.onFinished switches between two handlers:
 * DeckMoveEnd during a programmatic centering that PreProcess_Wait waits on, and MarkerChange,
 * which keeps the deck marker in step with drags. Pressing start runs CnnectWait, which asks the
 * server to start the dungeon, clears new-stage flags locally, loads asset bundles and then
 * launches the stage, sending tutorial players through a progress update first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class SubMenu_ADV4_Confirm : SubMenuBase {
	[SerializeField]
	public UnitDeck[] m_UnitDeck;
	[SerializeField]
	public DeckTotalData[] m_DeckTotalData;
	[SerializeField]
	public DeckMarker m_DeckMarker;

	/// <summary>
	/// False from OnDeckCenter until DeckMoveEnd runs; PreProcess_Wait finishes only after it turns
	/// true.
	/// </summary>
	bool m_MoveEnd;

	[SerializeField]
	protected StageButton m_StageButton;
	
	[SerializeField]
	protected GameObject m_EventInfo;
	
	
	[SerializeField] 
	private UI2DSprite m_BG;
	/// <summary>
	/// Looks the component up on m_NextSubMenu on first access and caches it in the serialized
	/// field.
	/// </summary>
	public SubMenu_ADV4_UnitList M_SubMenu_UnitList
	{
		get{
			if (m_SubMenu_UnitList == null) {
				m_SubMenu_UnitList = m_NextSubMenu.GetComponent<SubMenu_ADV4_UnitList>();
			}
			LHDebug.Log("m_SubMenu_UnitList : " + m_SubMenu_UnitList);
			return m_SubMenu_UnitList;
		}
	}
	
	[SerializeField]
	private SubMenu_ADV4_UnitList m_SubMenu_UnitList;
	
	/// <summary>
	/// Guards CnnectWait against a second start; it is cleared on each PreProcess and on any failed
	/// request, but stays set after a successful start.
	/// </summary>
	protected bool m_LoadActive = false;
	
	protected int M_SelectDeckRev;
	
	[SerializeField]
	private GameObject m_DeckMarkParent;
	
	
	protected override void Awake ()
	{
		MenuLink<SubMenu_ADV3_Friend>();
		if(m_stageButtonPrefab != null)
		{
			m_stageButtonPrefab.SetActive(false);
		}
		
	}
	
	protected override void Start ()
	{
		// Sized here; InitButtons creates one button per m_UnitDeck entry, so this length fixes
		// the number of deck buttons.
		m_UnitDeck = new UnitDeck[CommonDataManager.M_OWNED_5DECK_MAX];
		m_DeckTotalData = new DeckTotalData[CommonDataManager.M_OWNED_5DECK_MAX];
		
		base.Start ();
		
		MenuLink<SubMenu_ADV3_Friend>();
		
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
	}
	
	public override void PreProcess()
	{
		base.PreProcess();
		// The coroutine started by ButtonDataChange has no yield before its last line, so
		// StartCoroutine fills m_DeckTotalData synchronously and OnDeckCenter can index it right
		// after.
		ButtonDataChange();
		
		OnDeckCenter(SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
		M_SelectDeckRev = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;


		// Normal and MultiEvent areas both read the normal stage table and may show event info.
		// Event areas read the event stage table and always hide it. Any other type leaves the
		// stage button unchanged.
		switch(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType)
		{
		case CommonDataManager.AreaType.Normal:
		case CommonDataManager.AreaType.MultiEvent:
			NwDataDungeonNormalStage data = getSelectStageData();
			
			m_StageButton.setNormalData(0,data,null,getEventTypeData(data));
			setEventInfo(data);
			break;
		case CommonDataManager.AreaType.Event:
			NwDataDungeonEventStage eventData = getSelectEventStageData();
			m_StageButton.setEventData(0,eventData,null);
			m_EventInfo.SetActive(false);
			break;
		default:
			break;
		}
		m_StageButton.IsTouchEnable = false;
		SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(7);
		m_LoadActive = false;
		
		
	}
	
	/// <summary>
	/// Centers on the selected deck, waits a frame, reactivates the screen and refills the decks,
	/// then polls each frame until DeckMoveEnd reports the centering finished before calling
	/// endEvent.
	/// </summary>
	public override IEnumerator PreProcess_Wait(Action endEvent = null)
	{
		OnDeckCenter(SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
		yield return null;
		gameObject.SetActive(true);
		
		// ボタンデータ切り替え
		yield return StartCoroutine(IE_ButtonDataChangeDeck());
		
		while(!m_MoveEnd)
		{
			yield return null;
			
		}
		if(endEvent != null)
		{
			endEvent();
		}
		
	}
	
	public override void MenuInEnd()
	{
		//tutorial
		if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <14)
		{
			// Tutorial players below progress 14 get the QUEST_SELECT_4 guide, with the deck
			// markers hidden.
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("QUEST_SELECT_4");
			m_DeckMarkParent.SetActive(false);
		}
		
	}
	void setEventInfo(NwDataDungeonNormalStage data)
	{
		
		NwDataDungeonNormalArea area_data = getSelectAreaData(data._01);
		
		m_EventInfo.SetActive( getEventActive(area_data));
		if(m_EventInfo.activeSelf)
		{
			m_EventInfo.GetComponent<AdvConfirmEventInfo>().setData(area_data);
		}
		
	}
	
	/// <summary>
	/// Returns true only when _09 is nonzero and the current local time lies strictly between the
	/// times parsed from _10 and _11. With _10 an hour ago and _11 tomorrow it is true; with _10
	/// still ahead it is false. DateTime.Parse throws if a string it reads does not parse.
	/// </summary>
	bool getEventActive(NwDataDungeonNormalArea area_data)
	{
		if(area_data._09 == 0 )
		{
			return false;
		}
		DateTime start;
		DateTime now = DateTime.Now;
		start = DateTime.Parse(area_data._10);
		
		if((start - now).TotalSeconds < 0)
		{
			start = DateTime.Parse(area_data._11);
			if((start - now).TotalSeconds > 0)
			{
				return true;
			}
		}
		return false;
		
		
	}
	EventTypeMaster.EventType getEventTypeData(NwDataDungeonNormalStage data)
	{
		NwDataDungeonNormalArea area_data = getSelectAreaData(data._01);
		// _09 is used directly as an index into the event type list, so it must lie within that
		// list's range.
		return DataLoader.GetMasterData<EventTypeMaster>().list[ area_data._09];
		
		
	}
	
	
	public void setBG(Sprite sp)
	{
		m_BG.nextSprite = sp;
	}
	
	public override void PostProcess()
	{
		base.PostProcess();
	}
	/// <summary>
	/// ボタンたちを作成
	/// </summary>
	public override void InitButtons(int stageNo)
	{
		LHDebug.Log("InitButtons : " + gameObject);
		// Buttons are built only on the first call; later calls just refresh their data and
		// centering.
		if(m_btns.Count == 0)
		{
			// 現状のボタンを削除
			DereatBtns();
			
			// ボタンを所属のデッキ数だけ作成
			for(int i=0; i < m_UnitDeck.Length; i++)
			{
				GameObject tmpBtn = NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab);
				m_btns.Add (tmpBtn);
				tmpBtn.transform.SetPosX(i);
			}
			
			m_buttonGrid.GetComponent<UIGrid>().Reposition();
			
		}
		
		
		
		// ボタンデータ切り替え
		ButtonDataChange();
		ScrollBarReset();
		
		OnDeckCenter(SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
		
		// 元のボタンは非表示にしておきます。
		m_stageButtonPrefab.SetActive(false);
	}
	
	protected override void ScrollBarReset()
	{
		
		
		base.ScrollBarReset();
		UICenterOnChild moveOnCenter = m_buttonGrid.GetComponent<UICenterOnChild>();
		if(moveOnCenter != null){
			LHDebug.Log("UICenterOnChild");
			
			// Makes the deck marker follow any centering that ends, including one after a drag.
			moveOnCenter.onFinished = this.MarkerChange;
		}
		
	}
	
	public void MarkerChange()
	{
		
		//ScrollView _drag MoveEnd MarkerChange
		UICenterOnChild moveOnCenter = m_buttonGrid.GetComponent<UICenterOnChild>();
		// The centered button's UnitDeck carries the deck index assigned in
		// IE_ButtonDataChangeDeck, and that index becomes the marker page.
		UnitDeck u = moveOnCenter.centeredObject.GetComponentInChildren<UnitDeck>();
		
		if(u != null)
		{
			m_DeckMarker.PageChange(u.M_DeckNo);	
		}
		
		
	}
	
	public void OnDeckCenter(int SelectDeck)
	{
		
		m_MoveEnd = false;
		// SelectDeck indexes m_DeckTotalData, so it must be below M_OWNED_5DECK_MAX and the array
		// must already be filled.
		DeckTotalData u = m_DeckTotalData[SelectDeck];
		
		UICenterOnChild moveOnCenter = GetComponentInChildren<UICenterOnChild>();
		if (moveOnCenter != null && moveOnCenter.enabled)
		{
			// onFinished is swapped before CenterOn so that the end of this move reaches
			// DeckMoveEnd instead of MarkerChange. If the component is missing or disabled, no
			// move starts and m_MoveEnd stays false.
			moveOnCenter.onFinished = this.DeckMoveEnd;
			moveOnCenter.CenterOn(u.gameObject.transform);
		}
		
	}
	public void DeckMoveEnd()
	{
		
		UICenterOnChild moveOnCenter = GetComponentInChildren<UICenterOnChild>();
		m_MoveEnd = true;
		// Restores the drag handler once the programmatic centering is done.
		moveOnCenter.onFinished = this.MarkerChange;
		
	}
	
	public void ScroolCenter()
	{
		// Centers on the button whose index equals the marker's current page, so the order of
		// m_btns must match the deck numbers.
		m_buttonGrid.GetComponent<UICenterOnChild>().CenterOn(m_btns[m_DeckMarker.m_NowPage].transform);
		
	}
	
	public virtual void ScroolNext()
	{
		// The marker page changes first, so ScroolCenter reads the new page.
		m_DeckMarker.PageChangeNext();
		ScroolCenter();
	}
	
	public virtual void ScroolRev()
	{
		m_DeckMarker.PageChangeRev();
		ScroolCenter();
	}
	
	public virtual void UnderSwithToggre()
	{
		
		
		
	}
	
	/// <summary>
	/// ボタンのデータを差し替える
	/// </summary>
	public void ButtonDataChange()
	{
		gameObject.SetActive(true);
		StartCoroutine(IE_ButtonDataChangeDeck());
		
		
	}
	
	protected virtual CommonDataManager.cls_OneCardData GetCardData_FRIEND(CommonDataManager.cls_OneCardData frendCard)
	{
		return SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_FRIEND();
	}
	
	protected virtual CommonDataManager.cls_OneCardData GetCardData_Use(string use_no)
	{
		return SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(use_no);
	}
	
	public void OnClickChangeBeforIcon (UnitDeck deck, ListIcon2 icon) {
		V_SetChangeBeforChara(deck, icon);
	}
	
	protected void V_SetChangeBeforChara (UnitDeck deck, ListIcon2 icon) {
		M_SubMenu_UnitList.M_selectCard_BeforIcon = icon;
		M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
	}
	
	// デッキリストの情報更新
	protected IEnumerator IE_ButtonDataChangeDeck()
	{
		// Each pass reads m_btns[deck_cnt], so at least M_OWNED_5DECK_MAX buttons must exist;
		// InitButtons creates m_UnitDeck.Length of them.
		int deck_cnt = 0;
		
		// デッキごとの処理
		while(deck_cnt < CommonDataManager.M_OWNED_5DECK_MAX)
		{
			m_btns[deck_cnt].SetActive(true);
			
			// 対象となるデッキを取得
			m_UnitDeck[deck_cnt] = m_btns[deck_cnt].GetComponentInChildren<UnitDeck>();
			m_UnitDeck[deck_cnt].M_DeckNo = deck_cnt;

			m_DeckTotalData[deck_cnt] = m_btns[deck_cnt].GetComponentInChildren<DeckTotalData>();
			
			int card_cnt = 0;
			
			// デッキ編成
			for(card_cnt=0; card_cnt < 5; card_cnt++)
			{
				string use_no = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards(deck_cnt,card_cnt);
				
				// Use number "0" marks an empty slot. Filled slots are fetched through the manager
				// directly, so overriding GetCardData_Use does not change what this loop shows.
				if (use_no == "0" ) {
					m_UnitDeck[deck_cnt].SetCharaIcon (card_cnt, null, "0") ;
				} else {
					CommonDataManager.cls_OneCardData card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(use_no);
					m_UnitDeck[deck_cnt].SetCharaIcon (card_cnt, card,use_no ) ;
					
				}
			}
			
			// 相方枠表示
			V_FriendDataChange(deck_cnt, card_cnt);
			
			// デッキの総合パワーを取得
			m_UnitDeck[deck_cnt].SetTotalPower();
			
			// After the five-slot loop card_cnt is 5, so the friend's unit went into slot index 5.
			// SetTotalPower ran with all six icons set before the totals panel copies the deck.
			m_DeckTotalData[deck_cnt].V_SetData(m_UnitDeck[deck_cnt]);
			
			deck_cnt++;
		}
		
		// The only yield comes after every deck is filled, so callers see all decks updated as
		// soon as StartCoroutine returns.
		yield return null;
	}
	
	/// <summary>
	/// Every deck gets the same friend unit, built from the shared friend data. Use number "-1"
	/// sets it apart from player cards and from "0" empty slots.
	/// </summary>
	protected virtual void V_FriendDataChange (int deck_cnt, int card_cnt) {
		CommonDataManager.cls_FriendData friend_data= SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData;
		CommonDataManager.cls_OneCardData card = new CommonDataManager.cls_OneCardData(
			friend_data.FriendUnitMasterID(),
			friend_data.FriendUnitLV(),
			0, 0,0,0,1,0);
		m_UnitDeck[deck_cnt].SetCharaIcon (card_cnt, card, "-1") ;
	}
	
	
	public void OnClickGoToGame () {
		
		if(SingletonMonoBehaviour<QuestfooterControl>.Instance != null)
		{
			SingletonMonoBehaviour<QuestfooterControl>.Instance.setFooterEnable(true);
		}
		
		// The footer is enabled before the request; the failure paths turn it off again.
		StartCoroutine( CnnectWait() );
		
		
	}
	
	IEnumerator CnnectWait()
	{
		// Returns at once while a start is running or after one has succeeded.
		if(m_LoadActive) 
		{
			yield break;
			
		}
		m_LoadActive = true;

		bool  end = false;
		bool ok = true;

		// 通信開始
		end = false;
		
		bool isNewStage = false;
		
		
		DungeonNetWork connect = new DungeonNetWork();
		
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
		
		int useDeckNum = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		int selectArea = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea;
		int selectStage =  SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId;
		// Read before the request, so it sees the stage's _06 before the success path clears it.
		int isTutorial = getTutorialFlg();
		
		CommonDataManager.cls_oneFriendData data =SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData;
		
		// Sends the area type as its int value, the chosen area, the stage master id, the selected
		// friend's user id, the deck and the tutorial flag. M_selectFriendData must already be set
		// by the friend screen, since its m_UserId is read here.
		connect.StartNwCmdDungeonStart((int)SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType,
		                               selectArea,
		                               selectStage,
		                               data.m_UserId,
		                               useDeckNum, 
		                               isTutorial, 
		                               (NetworkManager.Result result) =>
		                               {
			if(result.Error == NetworkError.NoError)
			{
				
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA = DungeonNetWork.GetDungeonStart_DATA;
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_FriendPoint = DungeonNetWork.GetDungeonStart_DATA.m_GachaPoint;
				if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType ==  CommonDataManager.AreaType.Normal)
				{
					// isNewStage must be captured before _06 is cleared on the next line. The
					// element is a reference type, because assigning a field of a method's return
					// value would not compile for a struct. The clear therefore updates the shared
					// stage array, which setAreaNewDisable then scans.
					isNewStage = (getSelectStageData()._06 == 1);
					
					getSelectStageData()._06 = 0;

					setAreaNewDisable();

				}else
				{
					//Event
					
					getSelectEventStageData()._06 = 0;
					
					setEventAreaNewDisable();
				}
				
				// end is set only inside this callback, so the wait loop below keeps going until
				// bundle loading calls back.
				SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle((NetworkError error) =>
			                                                                     {
					
					
					
					
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
					end = true;
					
					SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundleBackground();
				});
				
			}else
			{
				
				if(SingletonMonoBehaviour<QuestfooterControl>.Instance != null)
				{
					SingletonMonoBehaviour<QuestfooterControl>.Instance.setFooterEnable(false);
				}
				
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				end = true;
				ok = false;
				// Clearing the guard lets the player press start again after a failed request.
				m_LoadActive = false;
				Debug.Log("############### OnClickGoToGame  result.Error " + result.Error);
				
			}
		});
		
		// Yields each frame until one of the callbacks sets end.
		while(!end)
		{
			yield return 0;
		}
		
		if(ok)
		{
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop(CybeVex.SoundPlayerType.Bgm);
			// Below progress 14, connectTutorialUpdate launches the stage itself once the server
			// accepts the update.
			if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <14)
			{
				
				connectTutorialUpdate();
			}else
			{
				if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType ==  CommonDataManager.AreaType.Normal)
				{
					// The in-game skill tutorial runs only for a stage that was new before this
					// start and whose _00 is 13; it then uses tutorial stage index 2.
					if(isNewStage && getSkillTutorialStart(getSelectStageData()))
					{
						CommonTutorialManager.inGameTutorialStageIndex = 2;
						CommonTutorialManager.isGameTutorial = true;
						LHDebug.LogWarning("Set Skill Tutorial");
					}else
					{
						CommonTutorialManager.isGameTutorial = false;
					}
				}else
				{
					CommonTutorialManager.isGameTutorial = false;
				}
				//グローバルゲーム画面へ
				
				
				M_MainMenu.PlayStage();
			}
		}
	}
	
	
	
	/// <summary>
	/// Non-normal areas always send 0. Otherwise the flag is 1 below progress 14, but a stage whose
	/// _00 is 13 overrides it with its own _06: at progress 20 such a stage sends 1 when _06 is 1
	/// and 0 when _06 is 0.
	/// </summary>
	int getTutorialFlg()
	{
		
		if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType != CommonDataManager.AreaType.Normal )
		{
			return 0;
		}
		
		int flg = (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <14)?1:0;
		if(getSkillTutorialStart(getSelectStageData()))
		{
			flg = (getSelectStageData()._06 == 1)?1:0;
		}
		return flg;
	}
	
	bool getSkillTutorialStart(NwDataDungeonNormalStage data)
	{
		if(data._00 == (13) )
		{
			
			return true;
		}
		return false;
		
	}
	
	NwDataDungeonNormalArea getSelectAreaData(int area_id)
	{
		List<NwDataDungeonNormalArea> tmp_list = new List<NwDataDungeonNormalArea>(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_DATA);
		// Returns the default value when no area's _00 equals area_id.
		return tmp_list.Find(n=>{return n._00 == (area_id) ;});
	}
	NwDataDungeonNormalStage getSelectStageData()
	{
		List<NwDataDungeonNormalStage> tmp_list = new List<NwDataDungeonNormalStage>(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA);
		return tmp_list.Find(n=>{return 
			n._01 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea 
				&& n._02 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage;});
	}
	
	NwDataDungeonEventStage getSelectEventStageData()
	{
		List<NwDataDungeonEventStage> tmp_list = new List<NwDataDungeonEventStage>(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventStage_DATA);
		// Event stages are matched by _00 against m_SelectStageMasterId, not by area and stage as
		// in getSelectStageData.
		NwDataDungeonEventStage data = tmp_list.Find(n=>{return 
			n._00 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId;});
		return data;
	}
	
	/// <summary>
	/// Clears the selected area's _02 only once none of its stages still has _06 of 1: stages with
	/// 0, 0 and 1 leave it set, all zeros clear it. Works on the shared arrays in place.
	/// </summary>
	void setAreaNewDisable()
	{
		NwDataDungeonNormalStage[] tmp_list = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA;
		for(int i = 0; i < tmp_list.Length; i++)
		{
			if(tmp_list[i]._01 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea
			   && tmp_list[i]._06 == 1
			   )
			{
				return;
			}
		}
		NwDataDungeonNormalArea[] areas = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_DATA;
		
		for(int i = 0; i < areas.Length; i++)
		{
			if(areas[i]._00 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea)
			{
				areas[i]._02 = 0;
			}
		}
		
	}
	
	/// <summary>
	/// Applies the same rule to the event stage and event area arrays.
	/// </summary>
	void setEventAreaNewDisable()
	{
		NwDataDungeonEventStage[] tmp_list = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventStage_DATA;
		for(int i = 0; i < tmp_list.Length; i++)
		{
			if(tmp_list[i]._01 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea
			   && tmp_list[i]._06 == 1
			   )
			{
				return;
			}
		}
		NwDataDungeonEventArea[] areas = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventArea_DATA;
		
		for(int i = 0; i < areas.Length; i++)
		{
			if(areas[i]._00 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea)
			{
				areas[i]._02 = 0;
			}
		}
		
	}
	
	
	/// <summary>
	/// Progress 6 maps to _7_BATTLE_BOOST_SKILL_1; any other progress is cast straight to the enum.
	/// </summary>
	void connectTutorialUpdate()
	{
		NwCmdTutorialUpdate.PROGRES updateProgres = NwCmdTutorialUpdate.PROGRES._7_BATTLE_BOOST_SKILL_1;
		// Captured before the request, so the callback picks the battle mode from the progress the
		// player had when starting.
		int progress = SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress;
		switch(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress)
		{
		case 6://->7
			
			updateProgres = NwCmdTutorialUpdate.PROGRES._7_BATTLE_BOOST_SKILL_1;
			break;
		default:
			updateProgres = (NwCmdTutorialUpdate.PROGRES)progress;
			break;
		}
		LHDebug.LogWarning("Update Progress:" + updateProgres );
		NwCmdTutorialUpdate action = new NwCmdTutorialUpdate(updateProgres);
		
		SingletonMonoBehaviour<NetworkManager>.Instance.Request(action, (NetworkManager.Result result) =>
		                                                        {
			
			if(result.Error == NetworkError.NoError)
			{
				setTutorialBattleMode(progress);
				
				M_MainMenu.PlayStage();
			}else
			{
				if(SingletonMonoBehaviour<QuestfooterControl>.Instance != null)
				{
					SingletonMonoBehaviour<QuestfooterControl>.Instance.setFooterEnable(false);
				}
				// Clears the guard so start can be pressed again.
				m_LoadActive = false;
				Debug.Log("############### connectTutorialUpdate  result.Error " + result.Error);
				
			}
		});
	}
	
	/// <summary>
	/// Maps progress 6, 13 and 19 to in-game tutorial stages 1, 2 and 3. Other values keep the
	/// previous index but still turn the in-game tutorial on.
	/// </summary>
	void setTutorialBattleMode(int progress)
	{
		
		switch(progress)
		{
		case 6:
			
			CommonTutorialManager.inGameTutorialStageIndex = 1;
			break;
		case 13:
			
			CommonTutorialManager.inGameTutorialStageIndex = 2;
			break;
		case 19:
			
			CommonTutorialManager.inGameTutorialStageIndex = 3;
			break;
		
		}
		
		
		CommonTutorialManager.isGameTutorial = true;
		

	}
	
	/// <summary>
	/// Copies a stage master row into an event stage record field by field, with _05 and _06 set to
	/// 0.
	/// </summary>
	NwDataDungeonEventStage convertMastertoData(StageMaster.Param data)
		
	{
		NwDataDungeonEventStage result = new NwDataDungeonEventStage();
		
		result._00 = data.stageMasterID;
		result._01 = data.areaMasterID;
		result._02 = data.subId;
		result._03 = data.name;
		result._04 = data.stamina;
		result._05 = 0;
		result._06 = 0;
		result._07 = data.waveNum;
		result._08 = data.element_red;
		result._09 = data.element_blue;
		result._10 = data.element_green;
		result._11 = data.element_yellow;
		result._12 = data.element_purple;
		result._13 = data.bgID;
		
		return result;
		
	}
	
}
