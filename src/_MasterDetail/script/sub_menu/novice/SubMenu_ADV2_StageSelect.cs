/*
 * Builds and runs the stage list panel that opens over the map, in one of two modes. In normal
 * mode, the shared area and stage tables are filtered by world, page and chosen difficulty, and
 * difficulty buttons rebuild the list behind a slide-out/slide-in tween. In event mode, event
 * stages are filtered by area id and sorted. Tapping a stage checks unit slots and stamina, then
 * sends a rental list request. On success, the selection is written into CommonDataManager's stage
 * data and the parent menu moves to the helper list. The footer's MenuMode and ticker text are set
 * on open and reset by closeStageSelect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SubMenu_ADV2_StageSelect : SingletonMonoBehaviour<SubMenu_ADV2_StageSelect>
{
    public delegate void ScrollListTweenEnd();  //ステージヘルパー手前で、非表示にするレイアウトの終了delegate

    public delegate void StageSelectEnd();      //クエスト突入時のdelegate

    public enum ListMode
    {
        Normal,
        Event,
    }

    /// <summary>
    /// Set only by setNormalStageData; compared with the area table's _03 when filtering.
    /// </summary>
    public int UseWorldID { get; private set; }


    //----------------------------------------------------------
    //オブジェクト参照 ストーリーモード
    
    [SerializeField]
    private UIScrollView m_ScrollView;      //スクロールビュー参照

    [SerializeField]
    private UIScrollBar m_ScrollBar;        //

    [SerializeField]
    private UIGrid m_ScrollGrid;            //

    [SerializeField]
    private GameObject m_ListItemPrefs;     //一覧項目参照

    [SerializeField]
    private GameObject m_ScrollViewParent;  //一覧親参照

    /// <summary>
    /// Index 0 is used for normal mode and index 1 for event mode. Each setup method points
    /// m_ScrollView and m_ScrollGrid at the matching entry, so both lists need at least two
    /// elements.
    /// </summary>
    [SerializeField]
    private List<UIScrollView> m_ScrollViews;    //リストを分割したスクロールビューの参照 0:normal 1:event
    [SerializeField]
    private List<UIGrid> m_ScrollGrids;//リストを分割したスクロールビューの参照　0:normal 1:event

    private List<StageButton> m_ListItem;   //一覧項目リスト

    [SerializeField]
    private GameObject m_AreaInfoParent;    //エリア情報親参照

    [SerializeField]
    private GameObject m_AreaInfoBG;        //エリア情報BG参照

    [SerializeField]
    private UILabel m_AreaInfo;             //エリア情報ラベル参照

    [SerializeField]
    private UILabel m_AreaInfoTime;         //エリア情報期限参照

    [SerializeField]
    private UILabel m_AreaInfoTimeCnt;      //エリア情報期限単位

    [SerializeField]
    private List<UIButton> m_DifBtns;       //難易度ボタンリスト

    [SerializeField]
    private List<GameObject> m_DifChks;     //難易度チェックリスト

    [SerializeField]
    private GameObject m_StaminaWindowPrefs;    //スタミナ回復ウインドウPrefs

    [SerializeField]
    private GameObject m_UnitFullWinPrefs;  //ユニットスロット拡張ウインドウPrefs

    [SerializeField]
    private GameObject m_ResultWindowPrefs; //結果ウインドウPrefs

    //アクティブ中のウインドウ
    //一つだけ有効にする
    private GameObject m_ActiveWindow;
    //----------------------------------------------------------
    //---オブジェクト参照 ストーリーモード


    //----------------------------------------------------------
    //共用参照

    private int m_StageMaxDif = 1;  //選択可能の最大難易度

    [SerializeField]
    private UILabel m_AreaName;             //タイトル表示用ラベル
    [SerializeField]
    private UILabel m_AreaName_Shodow;
    //----------------------------------------------------------
    //---共用参照


    //--------------------------------
    //内部設定値
    private ListMode m_ListMode;

    /// <summary>
    /// Values 1 to 3; minus one, it indexes m_DifChks and m_NormalAreaDifData.
    /// </summary>
    private int m_StageDif;                //選択要難易度

    private int m_AreaSubID;//表示を行っているPage ID

    /// <summary>
    /// Set true when a rental request starts. It is cleared only on a failed request or when the
    /// panel is re-enabled, which blocks repeated taps meanwhile.
    /// </summary>
    public bool IsSelect { get; private set; }                    //多重選択防止

    [SerializeField]
    private SubMenu_ADV2_Stega m_Parent;                //親クラスの参照

    [SerializeField]
    private MapManager m_MapManager;                    //参照
    //--------------------------------
    //---



    //-----------------------------------
    //保持中のDataBAseデータ

    //Normal
    private List<NwDataDungeonNormalStage> m_NormalCurrentData;  //選択中のDBデータ
    private NwDataDungeonNormalArea m_NormalAreaData;            //選択中の管理データ

    /// <summary>
    /// Slot n-1 holds the area entry whose _05 is n. getMaxDef fills it, and it is read for the
    /// neighbouring difficulty.
    /// </summary>
    private NwDataDungeonNormalArea[] m_NormalAreaDifData = new NwDataDungeonNormalArea[3];    //難易度ごとのページデータ(New状態確認用）

    //--------------------------
    //自力で参照するもの

    //安定補償する同型変数のみ動的検索
    private NwDataDungeonNormalArea[] m_AreaData;         //サンプリング用エリア参照データ
    private NwDataDungeonNormalStage[] m_StageData;  //サンプリング用ステージデータ
    //--------------------------
    //---自力で参照するデータ
    //-----------------------------------



    //--------------------------------
    //---保持中のDataBAseデータ

    #region LM_ADD
    [SerializeField]
    private GameObject m_TouchGuidePrefs;
    #endregion

    /// <summary>
    /// 0 means no ticker text to restore; the two setup methods set it to 3 or 5.
    /// </summary>
    private int m_TickerTextID;
    void Awake()
    {
        m_ListItem = new List<StageButton>();
    }

    void Start()
    {
        m_TickerTextID = 0;
    }

    void OnEnable()
    {
        //多重選択ロックの解除
        IsSelect = false;
        // Re-applies the setup's ticker text when the panel comes back while a list is open.
        if(m_TickerTextID != 0)
            SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(m_TickerTextID);
        return;
    }

    /// <summary>
    /// 通常ステージ選択の開始処理
    /// </summary>
    public void setNormalStageData(int worldId, int subId, string area_name)
    {
        m_AreaSubID = subId;
        UseWorldID = worldId;

        m_ListMode = ListMode.Normal;

        // Every opening starts at difficulty 1, whatever was chosen last time.
        m_StageDif = 1; //表示される難易度を初期化

        //スクロールビューを切り替えて設定
        m_ScrollViews[0].gameObject.SetActive(true);
        m_ScrollViews[1].gameObject.SetActive(false);

        m_ScrollView = m_ScrollViews[0];

        m_ScrollGrid = m_ScrollGrids[0];

        //タイトル表示
        m_AreaName_Shodow.text = m_AreaName.text = area_name;

        // DBデータをドロップと通常関係なく差し替える
        switchDungeonData();

        //サブページデータの最大難易度の取得
        m_StageMaxDif = getMaxDef();

        // Must exist before createList, because createCurrentData clears and refills it.
        m_NormalCurrentData = new List<NwDataDungeonNormalStage>();

        //一覧の生成
        createList();

        //リスト位置をリセット
        this.transform.position = Vector3.zero;

        this.gameObject.SetActive(true);

        m_AreaInfoParent.SetActive(true);

        //エリアイベント情報
        setEventInfo();

        //難易度ボタン画像の切り替え
        switchDifBtnActive();

        SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.NormalStage;
        m_TickerTextID = 3;
        SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(m_TickerTextID);

        // タッチ操作を抑制する
        m_MapManager.ScrollEnable = false;

        // Repeats the grid layout and scroll reset one frame later, after the new items have been
        // through a frame.
        StartCoroutine(WaitListUpdate());

    }


    /// <summary>
    /// イベントステージ選択の開始処理
    /// </summary>
    public void setEventStageData(int areaId, int subID,
        string area_name = "")
    {
        m_ListMode = ListMode.Event;

        m_ScrollViews[1].gameObject.SetActive(true);
        m_ScrollViews[0].gameObject.SetActive(false);

        m_ScrollView = m_ScrollViews[1];

        m_ScrollGrid = m_ScrollGrids[1];

        //タイトル表示
        m_AreaName_Shodow.text = m_AreaName.text = area_name;

        List<NwDataDungeonEventStage> eStageList = new List<NwDataDungeonEventStage>();

        // Keeps only event stages whose _01 equals areaId.
        for (int i = 0; i < SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventStage_DATA.Length; i++)
        {
            if (areaId == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventStage_DATA[i]._01)
            {
                eStageList.Add(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventStage_DATA[i]);
            }
        }

        // ソート
        eStageList.Sort((NwDataDungeonEventStage a, NwDataDungeonEventStage b) =>
        {
            // ステージが一緒
            if (b._02 == a._02)
            {
                // Sorts in descending order of _02, with ties broken by descending _00. For
                // example, _02 values 1 and 3 give b-a = 2 when a is the 1, so the 3 comes first.
                return b._00 - a._00;
            }
            // そうでない
            else
            {
                return b._02 - a._02;
            }
        });

        // Clearing first matters: the loop reads m_ListItem[i] right after Add, which assumes the
        // list started empty.
        listClear();

        for (int i = 0; i < eStageList.Count; ++i)
        {
            var prefabObj = NGUITools.AddChild(m_ScrollGrid.gameObject, m_ListItemPrefs);

            m_ListItem.Add(prefabObj.GetComponent<StageButton>());

            m_ListItem[i].gameObject.SetActive(true);
            m_ListItem[i].name = (i + 1).ToString();

            m_ListItem[i].setEventData(i, eStageList[i], pushEventStageSelect);
        }

        this.gameObject.SetActive(true);

        //エリアイベント情報をOFFに
        m_AreaInfoParent.SetActive(false);

        //設定したデータをまとめる
        m_ScrollGrid.Reposition();
        m_ScrollView.ResetPosition();

        //リスト位置をリセット
        this.transform.position = new Vector3(0f, 0f, 0f);

        SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.EventStage;
        m_TickerTextID = 5;
        SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(m_TickerTextID);

        StartCoroutine(WaitListUpdate());
    }


    /// <summary>
    /// 画面で使用するリストの生成処理
    /// </summary>
    private void createList()
    {
        // The same empty-list assumption as in the event setup applies to the m_ListItem[i]
        // indexing below.
        listClear();
        createCurrentData();
        for (int i = 0; i < m_NormalCurrentData.Count; ++i)
        {
            var prefabObj = NGUITools.AddChild(m_ScrollGrid.gameObject, m_ListItemPrefs);

            m_ListItem.Add(prefabObj.GetComponent<StageButton>());

            m_ListItem[i].gameObject.SetActive(true);
            m_ListItem[i].name = (i + 1).ToString();

            // Every button gets the same event type, or null when the area has no event running
            // now.
            m_ListItem[i].setNormalData(i, m_NormalCurrentData[i], pushStageSelect, getActiveEventTypeData());
        }

        //設定したデータをまとめる
        m_ScrollGrid.Reposition();
        m_ScrollView.ResetPosition();

        //5件で表示をOFFに切り替え
        m_ScrollBar.gameObject.SetActive(m_NormalCurrentData.Count > 5);

		// The tutorial step is requested only while the account's tutorial progress is below 14.
		if( SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress < 14 ) SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("QUEST_SELECT_2");
    }

    private IEnumerator WaitListUpdate()
    {
        yield return null;
        m_ScrollGrid.Reposition();
        m_ScrollView.ResetPosition();
    }

    /// <summary>
    /// ドロップとクラフトクエストのDBを入れ替える
    /// </summary>
    private void switchDungeonData()
    {
        // Both modes read the normal tables here; the arrays are shared with CommonDataManager,
        // not copied.
        m_AreaData = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_DATA;
        m_StageData = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA;
    }

    /// <summary>
    /// 現在の設定で欲しいDBを作成する
    /// </summary>
    private void createCurrentData()
    {
        // Does nothing in event mode, where setEventStageData builds the list itself.
        if (m_ListMode == ListMode.Normal)
        {
            //Masterから管理Dataを選択して保持
            int _useAreaID = 0;
            for (int i = 0; i < m_AreaData.Length; i++)
            {
                //Worldも加える
                if (m_StageDif == m_AreaData[i]._05 && m_AreaSubID == m_AreaData[i]._04 && UseWorldID == m_AreaData[i]._03)
                {
                    m_NormalAreaData = m_AreaData[i];
                    _useAreaID = m_NormalAreaData._00;
                    break;
                }
            }

            m_NormalCurrentData.Clear();

            for (int i = 0; i < m_StageData.Length; i++)
            {
                if (_useAreaID == m_StageData[i]._01)
                {
                    m_NormalCurrentData.Add(m_StageData[i]);
                }
            }

            // CompareBy_SubID orders stages by descending _02.
            m_NormalCurrentData.Sort(new Comparison<NwDataDungeonNormalStage>(CompareBy_SubID));
        }
    }

    /// <summary>
    /// 現在選択難易度の最大をもってくる
    /// (enumのモードも選択してから)
    /// </summary>
    /// <returns></returns>
    private int getMaxDef()
    {
        int ret =1;

        for (int i = 0; i < m_AreaData.Length; i++)
        {
            // Counts only entries of this world and page whose _05 does not exceed
            // DungeonNetWork.OpenMaxDifID. For example, entries with _05 of 1, 2 and 3 and an open
            // maximum of 2 give 2, and only slots 0 and 1 are filled.
            if (m_AreaData[i]._05 <= DungeonNetWork.OpenMaxDifID &&
                m_AreaData[i]._04 == m_AreaSubID &&
                UseWorldID == m_AreaData[i]._03)
            {
                ret = Mathf.Max(ret,m_AreaData[i]._05);

                int index = m_AreaData[i]._05 - 1;

                // _05 must be between 1 and 3, the length of m_NormalAreaDifData, or this store
                // throws.
                m_NormalAreaDifData[index] = m_AreaData[i];
            }
        }
        return ret;
    }


    //int型専用
    public int CompareBy_SubID(NwDataDungeonNormalStage a, NwDataDungeonNormalStage b)
    {
        // Returns a positive value when b._02 is larger, which places a after b, so the list ends
        // up in descending _02 order.
        return (b._02 - a._02);
    }

    /// <summary>
    /// 選択難易度からイベント情報の設定
    /// </summary>
    private void setEventInfo()
    {
        // The background doubles as the flag for whether the name and time fields get filled.
        m_AreaInfoBG.SetActive(getEventActive());

        if (m_AreaInfoBG.activeSelf)
        {
            EventTypeMaster.EventType et = getEventTypeData();

            m_AreaInfo.text = et.name;

            setEventInfoText();
        }
    }

    /// <summary>
    /// 期間内であれば、当該EventType統合レポートを返す
    /// </summary>
    /// <returns></returns>
    private EventTypeMaster.EventType getActiveEventTypeData()
    {
        // Stays null when the area has no running event; StageButton receives that null.
        EventTypeMaster.EventType ret = null;

        if (this.getEventActive())
        {
            ret = this.getEventTypeData();
        }

        return ret;
    }

    /// <summary>
    /// 選択難易度から対応のEvent_Typeの取得
    /// </summary>
    /// <returns></returns>
    private EventTypeMaster.EventType getEventTypeData()
    {
        // _09 is used directly as an index into the EventTypeMaster list.
        return DataLoader.GetMasterData<EventTypeMaster>().list[m_NormalAreaData._09];
    }

    /// <summary>
    /// 選択難易度のイベント確認
    /// </summary>
    /// <returns></returns>
    private bool getEventActive()
    {
        // An _09 of 0 means the area has no event, and no dates are parsed.
        if (m_NormalAreaData._09 == 0)
        {
            return false;
        }

        System.DateTime sTime;
        System.DateTime nTime = System.DateTime.Now;

        // _10 and _11 are parsed as local date strings; DateTime.Parse throws if they are not
        // valid dates.
        sTime = System.DateTime.Parse(m_NormalAreaData._10);

        //開始時間を過ぎている
        if ((sTime - nTime).TotalSeconds < 0)
        {
            //終了時間を超えていない
            sTime = System.DateTime.Parse(m_NormalAreaData._11);
            if ((sTime - nTime).TotalSeconds > 0)
            {
                //実行を許可する
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// イベント開始情報のテキストを変更
    /// </summary>
    private void setEventInfoText()
    {
        System.DateTime eTime;
        eTime = System.DateTime.Parse(m_NormalAreaData._11);


        System.TimeSpan lm = eTime - System.DateTime.Now;

        // Shows the largest non-zero unit and rounds it up using the next smaller unit. For
        // example, 2 days 5 hours shows 3 days, 0 days 4 hours 0 minutes shows 4 hours, and 10
        // minutes 1 second shows 11 minutes. Nothing changes once the end has passed.
        if (lm.TotalSeconds >= 0)
        {
            //期限表示用のテキストを変更
            if (lm.Days > 0)
            {
                //算出
                m_AreaInfoTime.text = calcLimit(lm.Days, lm.Hours).ToString();
                m_AreaInfoTimeCnt.text = Localization.Get("Present_Receive_Limit_D"); //日
            }
            else if (lm.Hours > 0)
            {
                m_AreaInfoTime.text = calcLimit(lm.Hours, lm.Minutes).ToString();
                m_AreaInfoTimeCnt.text = Localization.Get("Present_Receive_Limit_H"); //時
            }
            else
            {
                m_AreaInfoTime.text = calcLimit(lm.Minutes, lm.Seconds).ToString();
                m_AreaInfoTimeCnt.text = Localization.Get("Present_Receive_Limit_M"); //分
            }
        }
    }

    /// <summary>
    /// 期限算出用関数(返り値は切り上げ処理)
    /// </summary>
    /// <param name="main"></param>
    /// <param name="sub"></param>
    /// <returns></returns>
    private int calcLimit(int main, int sub)
    {
        // Any remainder in the smaller unit adds one to the larger unit.
        if (sub > 0) main = main + 1;

        return main;
    }

    //リスト全破棄
    protected void listClear()
    {
        // Destroys each item's GameObject and empties the list, so indices start again at 0.
        foreach (StageButton g in m_ListItem)
        {
            NGUITools.Destroy(g.gameObject);
        }
        m_ListItem.Clear();
    }

    /// <summary>
    /// ステージ選択終了時の処理
    /// </summary>
    public void closeStageSelect()
    {
        // The panel is both moved off to x 1000 and deactivated; the setup methods reset its
        // position when it opens again.
        this.transform.localPosition = new Vector3(1000f, 0f, 0f);
        this.gameObject.SetActive(false);

        // タッチ操作を有効にする
        m_MapManager.ScrollEnable = true;

        // Writes the last chosen difficulty into the shared stage data, cast to DIFFICULT.
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.
                                    m_Difficult = (CommonDataManager.DIFFICULT)m_StageDif;

        SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.Non;

        if (m_ActiveWindow != null)
        {
            NGUITools.Destroy(m_ActiveWindow);
            m_ActiveWindow = null;
        }
        // Reset so OnEnable no longer restores this list's ticker text.
        m_TickerTextID = 0;
    }

    /// <summary>
    /// ステージ選択のキャンセル処理
    /// </summary>
    public void cbSelectStage()
    {
        // Runs at the end of every rental response, successful or not. It stores the difficulty
        // and removes any tracked window.
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.
                                    m_Difficult = (CommonDataManager.DIFFICULT)m_StageDif;

        //ウインドウがあれば強制解除
        if (m_ActiveWindow != null)
        {
            NGUITools.Destroy(m_ActiveWindow);
            m_ActiveWindow = null;
        }
    }


    //----------------
    //難易度バナー管理


    /// <summary>
    /// 難易度ボタンの切り替え
    /// </summary>
    private void switchDifBtnActive()
    {
        for (int i = 0; i < m_DifBtns.Count; i++)
        {
            // Buttons whose index is below the maximum are shown. For example, a maximum of 2
            // shows buttons 0 and 1.
            m_DifBtns[i].gameObject.SetActive((i < m_StageMaxDif));
        }

        //現在の難易度にチェックON
        setDifBtnSelMark();

    }

    /// <summary>
    /// 難易度ボタンのチェック切り替え
    /// </summary>
    private void setDifBtnSelMark()
    {
        for (int i = 0; i < m_DifChks.Count; i++)
        {
            // Only one check mark is on; with m_StageDif 2, that is index 1.
            m_DifChks[i].SetActive(i == (m_StageDif - 1));
        }
    }

    /// <summary>
    /// 前後難易度ページでのNew or Clear情報の取得
    /// </summary>
    private void switchNewClearInfo(bool isLeft, GameObject newObj, GameObject clearObj)
    {
        // Looks at the neighbouring difficulty. For example, m_StageDif 2 with isLeft reads slot
        // 0, and without isLeft reads slot 2. That slot must be in range and filled by getMaxDef.
        int _index = m_StageDif - 1;
        int idx = isLeft ? -1 : 1;

        // The new marker shows when any stage of the neighbour's area _00 has _06 of 1; the clear
        // marker shows when the neighbour's _01 is 1.
        newObj.SetActive(searchStageNew(m_NormalAreaDifData[_index + idx]._00));
        //クリア済みかどうか
        clearObj.SetActive(m_NormalAreaDifData[_index + idx]._01 == 1);

    }

    /// <summary>
    /// New状態にあるバナーが存在するか
    /// </summary>
    /// <param name="areaID"></param>
    /// <returns></returns>
    private bool searchStageNew(int areaID)
    {
        //ステージデータを走査
        NwDataDungeonNormalStage[] cd = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA;
        for (var itr = 0; itr < cd.Length; itr++)
        {
            // Returns at the first stage of the area whose _06 is 1; an area with no such stage
            // gives false.
            if (cd[itr]._01 == areaID)
            {
                if (cd[itr]._06 == 1)
                {
                    return true;
                }
            }
        }
        return false;
    }
    //---------------
    //---難易度バナー管理


    //---------------------------------------------------------------
    //各ウインドウ管理


    /// <summary>
    /// Result用のウインドウを作成
    /// </summary>
    /// <param name="title"></param>
    /// <param name="text"></param>
    /// <param name="del"></param>
    private void createResultWindow(string title, string text, ShopResultPopupWindow.PushActBtnDel del = null)
    {
        // Unlike the stamina and unit-slot windows, this one is not stored in m_ActiveWindow, so
        // closeStageSelect and cbSelectStage leave it alone.
        GameObject win_obj = NGUITools.AddChild(this.gameObject, m_ResultWindowPrefs);
        ShopResultPopupWindow com = win_obj.GetComponent<ShopResultPopupWindow>();
        com.showWindow(title, text, string.Empty, true);
        com.setActBtnDel(del);
    }

    /// <summary>
    /// スタミナ回復ウインドウの作成
    /// </summary>
    private void createStaminaWindow()
    {
        GameObject win_obj = NGUITools.AddChild(this.gameObject, m_StaminaWindowPrefs);
        m_ActiveWindow = win_obj;
        StaminaRecoveryWindow com = win_obj.GetComponent<StaminaRecoveryWindow>();
        com.showWindow();
        // The callback only drops the reference and does not destroy the window; the window object
        // itself is not destroyed here.
        com.setPushActBtnDel((bool flg) =>
        {
            m_ActiveWindow = null;
        }
        );
    }

    /// <summary>
    /// ユニットスロット拡張ウインドウの作成
    /// </summary>
    private void createUnitFullWindow()
    {
        GameObject win_obj = NGUITools.AddChild(this.gameObject, m_UnitFullWinPrefs);
        m_ActiveWindow = win_obj;
        UnitFrameFullWindow com = win_obj.GetComponent<UnitFrameFullWindow>();
        com.showWindow(Localization.Get("Gacha_UnitFull_Text"));
        com.setPushExpansionDel(() =>
        {
            m_ActiveWindow = null;
        }
        );
    }
    //---------------------------
    //---各ウインドウ管理


    /// <summary>
    /// ユニットスロットに空きがあるか
    /// </summary>
    /// <returns></returns>
    public bool unitFrameAddChk()
    {
        int cnt_max = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitCntMax;
        // Counts the card that entering a stage would add. For example, with a maximum of 100, 99
        // used cards give 100 and pass, while 100 used cards give 101 and fail.
        int cnt_now = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetUsedCardCount() + 1;

        if (cnt_now > cnt_max)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// ステージ選択直後の処理 ノーマル
    /// </summary>
    /// <param name="data"></param>
    /// <param name="stamina"></param>
    public void pushStageSelect(NwDataDungeonNormalStage data, int stamina)
    {
        // Normal stages take their stamina cost from the button, while event stages take it from
        // _04.
        connectRentalList(stamina, data._01, data._02, data._00);
    }

    /// <summary>
    /// ステージ選択直後の処理 イベント
    /// </summary>
    /// <param name="data"></param>
    public void pushEventStageSelect(NwDataDungeonEventStage data)
    {
        connectRentalList(data._04, data._01, data._02, data._00);
    }

    /// <summary>
    /// 助っ人リスト情報取得 -> 次シーン -> 突入処理
    /// </summary>
    private void connectRentalList(int stamina, int select_area_id, int select_stage_id, int select_stage_master_id)
    {
        //多重リクエスト防止
        if (IsSelect)
            return;

        //ユニットスロット空き確認
        if (!unitFrameAddChk())
        {//ユニットスロットフル
            createUnitFullWindow();
            return;
        }

        //スタミナ確認
        if (!SingletonMonoBehaviour<CommonDataManager>.Instance.IsStaminaReduce(stamina))
        {//スタミナ足りない
            createStaminaWindow();
            return;
        }

        if (!SingletonMonoBehaviour<CommonDataManager>.Instance.IsMaxStaminaReduce(stamina))
        {//スタミナ足りない 体力値が設定値未満
            createResultWindow(Localization.Get("Adventure_StaminaMax_Min_Title"), Localization.Get("Adventure_StaminaMax_Min_Text"), null);
            return;
        }

        RentalNetWork RntNW = new RentalNetWork();

        SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
        // Set before the request is sent, so taps made while it is in flight are ignored.
        IsSelect = true;
        RntNW.StartNwCmd_RentalList((NetworkManager.Result result) =>
        {
            SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
            if (result.Error == NetworkError.NoError)
            {
                //通信楽観対策
                SingletonMonoBehaviour<CommonDataManager>.Instance.SetRental_NetWorkUpdate();

                SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea = select_area_id;
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage = select_stage_id;
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId = select_stage_master_id;
                //通常クエストは値を保持しす。
                //次のShopでの更新も行わないので使い回しが可能

                if (m_ListMode == ListMode.Normal)
                {//所属エリアIDのみ記録
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.
                                            m_MemSingleAreaID = select_area_id;
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MemSingleStageMasterID = select_stage_master_id;
                }

                SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType =
                        (m_ListMode == ListMode.Normal) ? CommonDataManager.AreaType.Normal : CommonDataManager.AreaType.Event;

                LHDebug.LogWarning(string.Format("Select Status  AreaID:{0} StageID:{1} StageMasterID:{2}", select_area_id, select_stage_id, select_stage_master_id));

                // On success IsSelect stays true, so the list stays locked until the panel is
                // enabled again.
                m_Parent.GotoHelperList();
            }
            else
            {
                IsSelect = false;
            }

            //選択キャンセル処理
            cbSelectStage();
        }
        );
    }
    #region 難易度ごとの処理

    //--------------------------------------
    //難易度バナーのタッチ処理
    #region Normal
    /// <summary>
    /// 通常難易度１選択
    /// </summary>
    public void pushDif1Btn()
    {
        //選択中は処理しない
        if (m_DifChks[0].activeSelf)
            return;

        m_StageDif = 1;

        //バナーの切り替え
        switchDifBtnActive();

        // The back button stays off during the slide-out, the rebuild and the slide-in, and is
        // turned back on only when the final tween ends.
        SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = false;
        tweenScrollList(true,
            () =>
            {
                createList();
                tweenScrollList(false,
                    () =>
                    {
                        SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = true;
                    });
            });

    }

    /// <summary>
    /// 通常難易度２選択
    /// </summary>
    public void pushDif2Btn()
    {
        //選択中は処理しない
        if (m_DifChks[1].activeSelf)
            return;

        m_StageDif = 2;

        //バナーの切り替え
        switchDifBtnActive();

        SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = false;
        tweenScrollList(true,
            () =>
            {
                createList();
                tweenScrollList(false);
                tweenScrollList(false,
                    () =>
                    {
                        SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = true;
                    });
            });




    }

    /// <summary>
    /// 通常難易度３選択
    /// </summary>
    public void pushDif3Btn()
    {
        //選択中は処理しない
        if (m_DifChks[2].activeSelf)
            return;


        m_StageDif = 3;

        //バナーの切り替え
        switchDifBtnActive();

        SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = false;
        tweenScrollList(true,
            () =>
            {
                createList();
                tweenScrollList(false);
                tweenScrollList(false,
                    () =>
                    {
                        SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = true;
                    });
            });


    }
    #endregion
    #region event

    //---------------------------------------------------
    //ページ切り替え時の表示レイアウトの切り替え処理



    /// <summary>
    /// 表示している一覧の開始位置の完全同期スクロールTween
    /// </summary>
    /// <param name="is_out">画面に見せているか</param>
    /// <param name="endDel">Tween完了時のdelegate</param>
    private void tweenScrollList(bool is_out, ScrollListTweenEnd endDel = null)
    {

        // With is_out the list slides from x 0 to 1000 and leaves the view; otherwise it slides
        // from 1000 back to 0, over 0.1 seconds.
        float from = (is_out) ? 0.0f : 1000.0f;
        float to = (!is_out) ? 0.0f : 1000.0f;

        TweenData tween = (new TweenData(m_ScrollViewParent, TweenType.LinearIn, 0.1f, from, to,
            (float val) =>
            {
                m_ScrollViewParent.gameObject.transform.SetLocalPosX(val);
            }));

        //進行中ロック
        this.m_ScrollView.enabled = false;
        for (int i = 0; i < m_ListItem.Count; i++)
        {
            m_ListItem[i].IsTouchEnable = false;
        }

        tween.Play(
            (TweenData data) =>
            {
                //進行中ロック解除
                this.m_ScrollView.enabled = true;
                for (int i = 0; i < m_ListItem.Count; i++)
                {
                    m_ListItem[i].IsTouchEnable = true;
                }

                //表示の補正
                m_ScrollView.ResetPosition();

                if (endDel != null)
                {
                    endDel();
                }

            }
        );
    }
    #endregion
    #endregion

    private NwDataDungeonEventStage convertMultiToNwStage(NwDataMultiStageInfo data)
    {
        // Copies fields _00 to _14 one for one into a new event stage object.
        NwDataDungeonEventStage ret = new NwDataDungeonEventStage()
        {
            _00 = data._00,
            _01 = data._01,
            _02 = data._02,
            _03 = data._03,
            _04 = data._04,
            _05 = data._05,
            _06 = data._06,
            _07 = data._07,
            _08 = data._08,
            _09 = data._09,
            _10 = data._10,
            _11 = data._11,
            _12 = data._12,
            _13 = data._13,
            _14 = data._14,
        };
        return ret;
    }
}
