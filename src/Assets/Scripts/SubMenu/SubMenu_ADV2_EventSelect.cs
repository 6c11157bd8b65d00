/*
 * Builds and runs the event area picker. setData keeps only the single and multi event areas that
 * are open now and sorts each group. It lists the single-play areas first and fills the scroll
 * grid with one EventListItem per area. Tapping an item calls pushEventSelect, which checks again
 * whether the area is open before handing it to SubMenu_ADV2_StageSelect. An area is open when its
 * start/end window passes, plus an optional weekday mask and an optional per-user guerrilla slot
 * table.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMenu_ADV2_EventSelect : SingletonMonoBehaviour<SubMenu_ADV2_EventSelect> {

    public delegate void EventSelectEnd();
    EventSelectEnd m_del;

    [SerializeField] private UIScrollView m_ScrollView;
	[SerializeField] private UIScrollBar m_ScrollBar;
    [SerializeField] private UIGrid m_ScrollGrid;
    [SerializeField] private GameObject m_ListItemPrefs;

    [SerializeField] private GameObject m_ResultParent;
    [SerializeField] private GameObject m_ResultWindowPrefs;

    private List<EventListItem> m_ListItem;

    public int test_idx = 0;

    void Awake()
    {
        m_ListItem = new List<EventListItem>();
    }

    // Use this for initialization
    void Start () {
	    
	}

    void OnEnable()
    {
       
    }

    public void setData(int stageNo, EventSelectEnd del = null)
    {
        m_del = del;

        // Old items are destroyed first, so that m_ListItem indices match area indices in the loop
        // below.
        listClear();

        List<NwDataDungeonEventArea> area = new List<NwDataDungeonEventArea>();
        List<NwDataDungeonEventArea> eventArea = new List<NwDataDungeonEventArea>();

        for (int i = 0 ; i < SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventArea_DATA.Length ; i++) {
            if( chkEventActive(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventArea_DATA[i]) ) {
                eventArea.Add(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventArea_DATA[i]);
            }
        }

        List< NwDataDungeonEventArea > _multieventAreaList = new List< NwDataDungeonEventArea >();
        for( int i = 0 ; i < SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventArea_DATA.Length ; i++ ) {
            // Multi areas are converted to the single-area type so the same open check and sort
            // can apply to them.
            var _nwDataDungeonEventArea = convertMultiToNwArea( SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventArea_DATA[ i ] );
            if( chkEventActive( _nwDataDungeonEventArea ) ) {
                _multieventAreaList.Add( _nwDataDungeonEventArea );
            }
        }

        // Compare_SubID orders each group by _04 and then _00, both descending. The two groups are
        // sorted separately, so every single-play area comes before every multi area.
        eventArea.Sort(Compare_SubID);
        _multieventAreaList.Sort(Compare_SubID);
            
        area.AddRange(eventArea);
        area.AddRange(_multieventAreaList);
            
        this.gameObject.SetActive(true);

        for (int i = 0; i < area.Count; i++) {
    
            GameObject obj = NGUITools.AddChild(m_ScrollGrid.gameObject, m_ListItemPrefs);
            m_ListItem.Add(obj.GetComponent<EventListItem>());
            // Indices below eventArea.Count are single-play. Example: with 2 single and 1 multi
            // area, items 0 and 1 get Solo and IsTouch true, while item 2 gets Multi, IsTouch
            // false and a true first argument to setName.
            EventListItem.ListMode mode = eventArea.Count > i ? EventListItem.ListMode.Solo : EventListItem.ListMode.Multi;

            m_ListItem[i].setData(i, area[i], mode, pushEventSelect);
            m_ListItem[i].setName(eventArea.Count <= i , area[i]._00-1);
            m_ListItem[i].IsTouch = eventArea.Count > i ? true : false;
        }
            
    
        m_ScrollGrid.Reposition();
        m_ScrollView.ResetPosition();

        // Brings the picker back to the origin after closeEventSelect moved it to local x = 1000.
        this.transform.position = Vector3.zero;


        SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(4);
    }

    /// <summary>
    /// メニュー場所から呼ばれる
    /// </summary>
    public void show()
    {
        setData(0, m_del);
        SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.EventArea;
    }

    /// <summary>
    /// イベント開始時間 チェック
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool chkEventActive(NwDataDungeonEventArea data)
    {
        bool ret = false;

        if (chkEventTime(data)) { ret = true; }

        // The time window must pass first. When _08 is 1, the weekday mask decides next. When _14
        // is nonzero, the result is replaced by chkGuerrillaTime, which repeats the weekday test
        // inside a matching slot.
        if (ret) {
            if (data._08 == 1) {
                ret = chkWeekActive(data);
            }

            if (data._14 != 0) {
                ret = chkGuerrillaTime(data);
            }
        }

        return ret;
    }

   private bool chkEventTime(NwDataDungeonEventArea data)
   {
		System.DateTime eventStart;
		System.TimeSpan sa;

        System.DateTime now = System.DateTime.Now;
        eventStart = System.DateTime.Parse(data._12);
		sa = eventStart - now;

		// The area is open only when the _12 start is strictly past and the _13 end is strictly
		// ahead of local DateTime.Now. Example: a start one hour ago and an end one hour ahead
		// give true; a start exactly equal to now gives zero seconds and false.
		if (sa.TotalSeconds < 0) {
            eventStart = System.DateTime.Parse(data._13);
			sa = eventStart - now;

			if (sa.TotalSeconds > 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ゲリラ開催時間かチェック
	/// </summary>
	/// <param name="data"></param>
	/// <returns></returns>
	private bool chkGuerrillaTime( NwDataDungeonEventArea data )
	{
		int max = 3;

        int userID = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_GuerrillaID;

        // Example: with _14 = 2 and m_GuerrillaID = 1, useCacheIndex is (2 - 1) * 3 + 1 = 4, and
        // the table row read is index 3.
        int useCacheIndex = ( data._14 - 1 ) * max + userID ;

        GuerrillaTimeMaster.OpenTime[] openTimes = DataLoader.GetMasterData<GuerrillaTimeMaster>().table[useCacheIndex - 1].data.ToArray();

        bool weekIn = false;
		System.DateTime eventStart;
		System.TimeSpan sa;

		// 開催時間を順にチェックする
        System.DateTime now = System.DateTime.Now;
        // The first slot whose start is past and whose end is ahead decides the result and ends
        // the loop. If no slot matches, the result stays false.
        for (int i = 0; i < openTimes.Length; i++) {
            eventStart = System.DateTime.Parse( openTimes[ i ].startTime );
            sa = eventStart - now;
                
            if (sa.TotalSeconds < 0) {
                eventStart = System.DateTime.Parse( openTimes[ i ].endTime );
                sa = eventStart - now;
                    
                if (sa.TotalSeconds > 0) {
                    // 開催時間中なら、曜日指定をチェックする
                    if( data._08 == 1 ) {
                        weekIn = chkWeekActive( data );
                    } else {
						weekIn = true;
                    }

                    break;
                }
            }
        }

        return weekIn;

		} 

    private bool chkWeekActive(NwDataDungeonEventArea data)
    {
        // DayOfWeek counts Sunday as 0 through Saturday as 6, so _15 needs at least seven entries.
        // On a Wednesday, _15[3] must equal 1.
        int week = (int)(System.DateTime.Now.DayOfWeek);
        return data._15[week] == 1;
    }

    protected void listClear()
    {
        foreach (EventListItem v in m_ListItem) {
            NGUITools.Destroy(v.gameObject);
        }
        m_ListItem.Clear();
    }

    public void closeEventSelect()
    {
        this.transform.localPosition = new Vector3(1000, 0, 0);
        this.gameObject.SetActive(false);
        MainMenu.BackMenuInterceptDel del = closeEventSelect;
        // Removing a delegate from m_back_del has no effect if it was not subscribed.
        SingletonMonoBehaviour<MainMenu>.Instance.m_back_del -= del;

        SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.EventStage;
    }

    private void createStaminaWindow()
    {
    }

    private int Compare_SubID(NwDataDungeonEventArea a, NwDataDungeonEventArea b)
    {
		// Subtracting a from b gives a descending order: a._04 = 1 and b._04 = 3 return 2, which
		// puts b first. Equal _04 values fall back to _00 in the same way.
		if (b._04 == a._04) { return b._00 - a._00; } 	        
        return b._04 - a._04;
    	}

    private void createResultWindow(string title, string text, ShopResultPopupWindow.PushActBtnDel del = null)
    {
        var inst = NGUITools.AddChild(m_ResultParent, m_ResultWindowPrefs);

        ShopResultPopupWindow result_win = inst.GetComponent<ShopResultPopupWindow>();
        result_win.showWindow(title, text, string.Empty, true);
        result_win.setActBtnDel(del);
    }

    public void pushEventSelect(int i, NwDataDungeonEventArea data)
    {
        // Checked again at tap time, because an area listed as open may have closed since setData
        // ran.
        if (chkEventActive(data)) {
            SingletonMonoBehaviour<SubMenu_ADV2_StageSelect>.Instance.setEventStageData(data._00, data._04, m_ListItem[i].EventName);
            closeEventSelect();
        }
        else {
            // The popup button closes the picker and then sets the footer mode to Non. This
            // overrides the EventStage mode that closeEventSelect just set.
            createResultWindow(Localization.Get("Quest_Event_TimeOut_Title"), Localization.Get("Quest_Event_TimeOut_Text"), () => { 
                closeEventSelect();
                SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.Non; 
            });
        }
    }

    /// <summary>
    /// イベント情報を開く
    /// </summary>
    public void pushInfo()
    {
        SingletonMonoBehaviour<WebViewManager>.Instance.openURL( SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + Localization.Get("WebView_EventInfo_URL"), "最新情報" );
    }






    /// <summary>
    /// マルチイベント情報構造体  →  ＮＷ構造体へ変換
    /// </summary>
    private NwDataDungeonEventArea convertMultiToNwArea( NwDataMultiAreaInfo data ) {
        // Fields copy across by matching name, except data._06, which goes into _16; the result's
        // _06 is not assigned here.
        var result = new NwDataDungeonEventArea(){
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
            _16 = data._06
        };
        
        return result;
    }

    /// <summary>
    /// DataTime情報　→　「hh:mm:ss」というString情報へ変換する
    /// </summary>
    private string convertDateTimetoString( System.DateTime dt ) {
        // Each part is padded to two digits: 9 hours, 5 minutes and 3 seconds give "09:05:03".
        string timeStr = string.Format( "{0:00}:{1:00}:{2:00}", dt.Hour, dt.Minute, dt.Second);
        return timeStr;
    }
}
