/*
 * Lists the currently open multiplayer event areas for selection. createList takes the converted
 * m_MultiEventArea_DATA entries and the m_EventArea_DATA entries that chkEventActive accepts. It
 * sorts each group by _04 then _00 descending and puts the converted group first; only that group
 * is touchable and uses Multi mode. Selecting a row checks the event again. If it is still open,
 * the area id and name go into the shared stage data and the menu moves on; otherwise a timeout
 * popup leads back. All time checks use the device's local clock.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SubMenu_ADV7_MultiEvent : SubMenuBase
{
	[SerializeField]
	private GameObject m_ResultWindowPrefs;

	// エンプティー
	[SerializeField]
	private GameObject m_EmptyParent;
	[SerializeField]
	private GameObject m_EmptyWinPrefs;
	private EmptyTextWindow m_EmptyWin;

	private List<NwDataDungeonEventArea> m_data;

	private ShopResultPopupWindow m_ResultWindow;
	
	public SubMenu_ADV7_MultiEvent()
	{
	}
	
	// ===========================================================
	//	Unity Function
	// ===========================================================
	protected override void Awake()
	{
		base.Awake();
		
		// 遷移予約リスト登録
		MenuLink<SubMenu_ADV1_Area>();
	}
	
	protected override void Start()
	{
		base.Start();
	}	
	
	// ===========================================================
	//	Init/Update Function
	// ===========================================================
	
	public override void InitButtons(int stageNo)
	{
	}	
	
	// ===========================================================
	/*
		遷移前処理 */
	// ===========================================================
	public override void PreProcess()
	{
		// 遷移予約リスト登録
		MenuLink<SubMenu_ADV1_Area>();
		
		base.PreProcess();

		createList();

		// Removes the empty window left from an earlier visit before deciding whether a new one is
		// needed.
		if(m_EmptyWin != null) NGUITools.Destroy(m_EmptyWin.gameObject);
		if(m_data.Count <= 0){
			createEmptyWindow();
		}

		FooterScroolText.Instance.Reset((int)FooterScroolText.TEXT_TAG._43_MULTI_EVENT);
	}
	
	// ===========================================================
	/*
		遷移後処理 */
	// ===========================================================
	public override void PostProcess()
	{
		base.PostProcess();

		// uiの開放
		if(m_ResultWindow != null) NGUITools.Destroy(m_ResultWindow.gameObject);
	}

	private IEnumerator WaitListUpdate()
	{
		yield return null;
	}
	
	private void createList()
	{
		DereatBtns();

		// 本来のデータから引いてリストを作る
		if(m_data != null) m_data.Clear();
		m_data = new List<NwDataDungeonEventArea>();
		List<NwDataDungeonEventArea> normal = new List<NwDataDungeonEventArea>();
		for(int i = 0; i < CommonDataManager.Instance.m_StageData.m_MultiEventArea_DATA.Length; i++)
		{
			var toADV = convertEventtoNwMulti(CommonDataManager.Instance.m_StageData.m_MultiEventArea_DATA[i]);
			if(chkEventActive(toADV)){
				normal.Add(toADV);
			}
		}

		List<NwDataDungeonEventArea> multi = new List<NwDataDungeonEventArea>();
		for(int i = 0; i < CommonDataManager.Instance.m_StageData.m_EventArea_DATA.Length; i++)
		{
			var org = CommonDataManager.Instance.m_StageData.m_EventArea_DATA[i];
			if(chkEventActive(org)){
				multi.Add(org);
			}
		}

		normal.Sort(Compare_SubID);
		multi.Sort(Compare_SubID);

		m_data.AddRange(normal);
		m_data.AddRange(multi);
	
		EventListItem.ListMode mode;
		GameObject item;
		EventListItem item_s;
		for (int i = 0; i < m_data.Count; i++)
		{
			m_btns.Add(NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab));
			item = m_btns[i];
			// Rows below normal.Count come from m_MultiEventArea_DATA and get Multi mode,
			// setName(true) and touch. Later rows come from m_EventArea_DATA, are Solo and cannot
			// be touched. setName receives _00 - 1.
			mode = normal.Count > i ? EventListItem.ListMode.Multi : EventListItem.ListMode.Solo;
			item_s = item.GetComponent<EventListItem>();
			item_s.setData(i, m_data[i], mode, pushSelectEvent);
			item_s.setName(normal.Count > i, m_data[i]._00-1);
			item_s.IsTouch = normal.Count > i;
		}
		
		m_buttonGrid.GetComponent<UIGrid>().Reposition();
		m_scrollView.ResetPosition();
	}

	/// <summary>
	/// Descending by _04, with ties broken by _00 descending. Example: (_04 2, _00 5) precedes (_04
	/// 2, _00 3), which precedes (_04 1, _00 9).
	/// </summary>
	private int Compare_SubID(NwDataDungeonEventArea a, NwDataDungeonEventArea b)
	{
		if(b._04 == a._04) return b._00 - a._00;
		return b._04 - a._04;
	}
	
	private void createResultWindow(string title, string text, ShopResultPopupWindow.PushActBtnDel del = null)
	{
		GameObject ui = NGUITools.AddChild(this.gameObject, m_ResultWindowPrefs);
		m_ResultWindow = ui.GetComponent<ShopResultPopupWindow>();
		m_ResultWindow.showWindow(title, text, string.Empty, false);
		m_ResultWindow.setActBtnDel(del);
	}
	
	private void pushSelectEvent(int i, NwDataDungeonEventArea data)
	{
		// 開催中だったら遷移
		if(chkEventActive(data)){
			CommonDataManager.Instance.m_StageData.m_SelectArea = data._00;
			CommonDataManager.Instance.m_StageData.m_SelectEventName = m_btns[i].GetComponent<EventListItem>().EventName;
			MainMenu.Instance.MenuChange(this.m_NextSubMenu.gameObject);
		}
		// 開催終了だったらポップアップ出して戻る
		else{
			createResultWindow(Localization.Get("Quest_Event_TimeOut_Title"), 
			                   Localization.Get("Quest_Event_TimeOut_Text"),
			                   () =>
			                   	{
									MainMenu.Instance.BackMenu();
								});
		}
	}
	
	public void pushInfo()
	{
        WebViewManager.Instance.openURL(NetworkManager.Instance.Config.WebviewURL + Localization.Get("WebView_EventInfo_URL"), "最新情報");
    }
	/// <summary>
	/// The date window must hold first. A weekday flag (_08 == 1) can then reject the event, and a
	/// nonzero _14 replaces that result with the guerrilla check, which applies the weekday mask
	/// itself.
	/// </summary>
	public bool chkEventActive(NwDataDungeonEventArea data)
	{
		bool b = false;
		// 期間チェック
		if(chkEventTime(data)){
			b = true;

			if(data._08 == 1) 
			{
				// 曜日チェック
				b = chkWeekActive(data);
			}

			if(data._14 != 0)
			{
				// ゲリラチェック
				b = chkGuerrillaTime(data);
			}
		}
		return b;
	}

	// 開催時間チェック
	private bool chkEventTime(NwDataDungeonEventArea data)
	{
		// Open only strictly between the _12 start and the _13 end compared with DateTime.Now;
		// both fields must parse as dates.
		DateTime dt;
		TimeSpan ts;
		
		DateTime now = DateTime.Now;
		
		dt = DateTime.Parse(data._12);
		ts = dt - now;
		if(ts.TotalSeconds < 0.0){
			dt = DateTime.Parse(data._13);
			ts = dt - now;
			if(ts.TotalSeconds > 0.0){
				return true;
			}
		}
		
		return false;
	}
	
	// ゲリラ開催時間チェック
	private bool chkGuerrillaTime(NwDataDungeonEventArea data)
	{
		// Three table rows per _14 group, offset by the user's m_GuerrillaID. Example: _14 2 and
		// ID 1 give masterId 4, read from table index 3.
		int RELATION_COUNT = 3;
		int guerrillaTimeType = CommonDataManager.Instance.m_UserData.m_GuerrillaID;
		int masterId = (data._14 - 1) * RELATION_COUNT + guerrillaTimeType;

		List< GuerrillaTimeMaster.OpenTime > openTimes = DataLoader.GetMasterData< GuerrillaTimeMaster > ().table [masterId - 1].data;
		bool b = false;
		
		DateTime dt;
		TimeSpan ts;
		DateTime now = DateTime.Now;
		// The first open slot that contains the current time decides the result, and the loop
		// stops there.
		for(int i = 0; i < openTimes.Count; i++){
			dt = DateTime.Parse(openTimes[i].startTime);
			ts = dt - now;
			if(ts.TotalSeconds < 0.0){
				dt = DateTime.Parse(openTimes[i].endTime);
				ts = dt - now;
				if(ts.TotalSeconds > 0.0){
					// 曜日考慮
					if(data._08 == 1){
						b = chkWeekActive(data);
					}else{
						b = true;
					}
					break;
				}
			}
		}
		return b;
	}
	
	// 曜日が現在の曜日に合ってるかどうか
	private bool chkWeekActive(NwDataDungeonEventArea data)
	{
		// _15 is indexed by DayOfWeek, from Sunday 0 to Saturday 6. A value of 1 opens that day,
		// and a null mask closes every day.
		if(data._15 == null) return false;
		int nowDW = (int)(DateTime.Now.DayOfWeek);
		return data._15[nowDW] == 1;
	}

	private void createEmptyWindow(){
		GameObject ui = NGUITools.AddChild(m_EmptyParent, m_EmptyWinPrefs);
		m_EmptyWin = ui.GetComponent<EmptyTextWindow>();
        m_EmptyWin.setWindow(Localization.Get("Empty_MultiEvent_Count"));
	}

	/// <summary>
	/// Copies field by field. The source _06 goes into _16, and the target _06 keeps its default.
	/// </summary>
	NwDataDungeonEventArea convertEventtoNwMulti(NwDataMultiAreaInfo data){
		return new NwDataDungeonEventArea(){
			_00 = data._00,
			_01 = data._01,
			_02 = data._02,
			_03 = data._03,
			_04 = data._04,
			_05 = data._05,
			_07 = data._07,
			_08 = data._08,
			_09 = data._09,
			_10 = data._10,
			_11 = data._11,
			_12 = data._12,
			_13 = data._13,
			_14 = data._14,
			_15 = data._15,
			_16 = data._06,
		};
	}

	/// <summary>
	/// Two digits per part, so 9:05:03 becomes 09:05:03; the date part is dropped.
	/// </summary>
	private string convertDateTimetoString(DateTime dt){
		string s = string.Format("{0:00}:{1:00}:{2:00}",dt.Hour, dt.Minute, dt.Second);
		return s;
	}
}
