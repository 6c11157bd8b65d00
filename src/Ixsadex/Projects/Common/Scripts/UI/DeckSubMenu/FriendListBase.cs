/*
 * Abstract base for friend list submenus. It keeps the full friend list in m_ListDatas and the
 * shown, filtered list in m_datas. Sort buttons store a sort priority in system data and call
 * getSortList for the subclass to act on. initSortFriendList reads the stored type and sorts
 * m_datas with the matching comparer; each sort ends with forceListUpdate redrawing rows. Element
 * filter toggles write per-element flags to system data. FilterFunc then rebuilds m_datas from
 * m_ListDatas, and forceListCreate rebuilds the rows at the top. PreProcess and PostProcess set
 * and clear StetasView's IsFriend flag around the menu's use.
 */
using System.Collections.Generic;
using UnityEngine;
public abstract class FriendListBase : SubMenuBase
{
    //====================================================================================================================
    //        列挙体
    //====================================================================================================================
    #region 列挙体


    #endregion
    //====================================================================================================================
    //        定数
    //====================================================================================================================
    #region 定数
    protected static float SCROLL_MAX_VALUE = 1.0f;

    #endregion
    //====================================================================================================================
    //        Inspector設定パラメータ
    //====================================================================================================================
    #region Inspector設定のパラメータ

    public DialogWindow m_dialog;

    #endregion

    /// <summary>
    /// Animated in by pushFilterMenu; PostProcess moves it to x = 1000 if it is still open.
    /// </summary>
    public Transform m_filter_menu;

    /// <summary>
    /// Optional; when null, sortBtnTextChange does nothing.
    /// </summary>
    public UILabel m_sort_label;

    //====================================================================================================================
    //        変数
    //====================================================================================================================
    #region 変数

    protected List<CommonDataManager.cls_oneFriendData> m_datas;
    /// <summary>
    /// Source list for FilterFunc. Filtering builds a new m_datas from it, so sorting m_datas
    /// leaves this order alone.
    /// </summary>
    protected List<CommonDataManager.cls_oneFriendData> m_ListDatas;
    /// <summary>
    /// Row objects for the visible list.
    /// </summary>
    protected List<FriendColumn> m_listLineObjs;            // 表示列オブジェクトリスト

    //Deleだし、Extendsできないし抽象化できない・・・

    public EXScrollView m_ExScrollView;

    protected int m_listLineMax;            // カードリストの最大人数
    protected int m_sel_idx;                // 選択している上画面の基本ボタンindex

    // かかるまで時間が長いので最初に表示しておく
    protected bool m_init_flg;

    /// <summary>
    /// True after pushFilterMenu; cleared by pushFilterMenuHide or PostProcess.
    /// </summary>
    protected bool m_filter_show;
    /// <summary>
    /// Subclass redraw of the rows from m_datas; it runs after every sort.
    /// </summary>
    protected abstract void forceListUpdate();
    #endregion

    //====================================================================================================================
    //        Unity標準メソッド
    //====================================================================================================================
    #region Unity標準メソッド
    protected override void Awake()
    {
        base.Awake();
        // Set here; it is not read in this class.
        m_init_flg = true;
    }

    protected override void Start()
    {
        base.Start();
        // Scroll callbacks are registered only when a scroll view is assigned.
        if (m_ExScrollView != null)
        {
            //scroll関数登録
            m_ExScrollView.setScrListDel(cbScrollListUpdate);
            // Reports the scroll end with the same top and end index pair.
            m_ExScrollView.setScrListMaxDel(cbScrollEnd);

        }
    }

    #endregion

    #region Inspector
    /// <summary>
    /// No buttons are built here.
    /// </summary>
    public override void InitButtons(int stageNo)
    {
    }
    #endregion
    public override void PreProcess()
    {
        base.PreProcess();
        StetasView view = StetasView.Instance;
        // The shared detail view stays in friend mode while this menu is active.
        view.IsFriend = true;
    }
    public override void PostProcess()
    {
        base.PostProcess();
        if (m_filter_show)
        {
            // Moves the filter panel off screen so it is not left showing after the menu closes.
            m_filter_menu.SetLocalPosX(1000);
            m_filter_show = false;
        }
        StetasView view = StetasView.Instance;
        // Undoes the flag set in PreProcess.
        view.IsFriend = false;
    
    }
    #region フレンド
    public virtual void scrollValueChanged()
    {

    }

    /// <summary>
    /// The base version only logs the visible index range.
    /// </summary>
    public virtual void cbScrollListUpdate(int top, int end)
    {

        LHDebug.Log(string.Format("Call FriendListBase ScrollUpdate top:{0}  end:{1}",top,end));
    }
    public virtual void cbScrollEnd(int top, int end)
    {

    }

    /// <summary>
    /// Does nothing by default; FilterFunc relies on an override to rebuild rows.
    /// </summary>
    protected virtual void forceListCreate()
    {
    }

    //-----------------------------------
    #region　ソート ICONによる
    //------------------------------------
    private void sort_Icon_01_Cost()
    {
        // Each helper sorts m_datas in place with one comparer from cls_oneFriendData.
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_Cost);
    }
    private void sort_Icon_02_HP()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_HP);
    }
    private void sort_Icon_03_Level()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_LV);
    }
    private void sort_Icon_04_Rare()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_Rarity);
    }
    private void sort_Icon_05_Attack()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_ATK);
    }
    private void sort_Icon_06_Regist()
    {
    }
    private void sort_Icon_07_Element()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_Element);
    }
    private void sort_Icon_08_Def()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_REC);
    }
    private void sort_Icon_09_Login()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_LastLogin);
    }
    private void sort_Icon_10_Type()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_Tribe);
    }
    private void sort_Icon_11_SPD()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_ATK);     // atkから切り出した
    }
    private void sort_Icon_12_Follow()
    {
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_FOLLOW);
    }
    /// <summary>
    /// List.Sort is not stable, so entries that compare equal may change order between sorts.
    /// </summary>
    private void sortFriendOrder(ref List<CommonDataManager.cls_oneFriendData> data_list, System.Comparison<CommonDataManager.cls_oneFriendData> compare_method)
    {
        data_list.Sort(compare_method);
        // The label comes from the stored sort type, not from the comparer used here.
        sortBtnTextChange();
        forceListUpdate();
        // The scrollbar update follows the redraw so the indicator matches the new list.
        m_scrollView.UpdateScrollbars();    // 画面外用のソート終了後にindicatorをいじる必要がある
    }
    /// <summary>
    /// 画面以外の早送りソート用
    /// </summary>
    protected void initSortFriendList()
    {
        // Types without a case leave m_datas unsorted and unredrawn.
        CommonDataManager.E_FRIEND_SORT_TYPE type = CommonDataManager.Instance.m_SystemData.getFriendsortConditionFast();
        switch (type)
        {
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_0_COST:
                {
                    sort_Icon_01_Cost();
                }
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_1_HP:
                {
                    sort_Icon_02_HP();

                }
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_2_Level:
                {
                    sort_Icon_03_Level();
                }
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_3_Rare:
                {
                    sort_Icon_04_Rare();

                }
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_4_ATK:
                {
                    sort_Icon_05_Attack();

                }
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_5_Regist:
                {
                    sort_Icon_06_Regist();

                }
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_6_Attr:
                {
                    sort_Icon_07_Element();

                }
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_7_Login:
                {
                    sort_Icon_09_Login();

                }
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_8_Type:
                {
                    sort_Icon_10_Type();

                }
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_9_FOLLOW:
                {
                    sort_Icon_12_Follow();

                }
                break;
        }
        // For types without a case, this is the only label update.
        sortBtnTextChange();
    }
    protected void sortBtnTextChange()
    {
        if (m_sort_label == null)
        {
            return;
        }

        CommonDataManager.E_FRIEND_SORT_TYPE type = CommonDataManager.Instance.m_SystemData.getFriendsortConditionFast();
        string key = string.Empty ;
        
        switch (type)
        {
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_0_COST:
                key = "Deck_Sort_Cost";
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_1_HP:
                key = "Deck_Sort_HP";
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_2_Level:
                key = "Deck_Sort_Level";
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_3_Rare:
                key = "Deck_Sort_Rare";
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_4_ATK:
                key = "Friend_SortAtkRec";
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_5_Regist:
                key = "Friend_SortRegist";
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_6_Attr:
                key = "Deck_Sort_Attribute";
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_7_Login:
                key = "Friend_SortLogin";
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_8_Type:
                key = "Deck_Sort_Type";
                break;
            case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_9_FOLLOW:
                key = "Friend_SortFollow";
                break;
        }
        LHDebug.Log("Calling SetTextType  type;" + type.ToString() + "  key:" + key);
        m_sort_label.text = Localization.Get(key);
    }
    //描画状態を変更する
    protected void changeIconDrawState()
    {
        // Passes the stored sort type to each row's FriendColumn. Every entry in m_btns must carry
        // that component.
        CommonDataManager.E_FRIEND_SORT_TYPE type = CommonDataManager.Instance.m_SystemData.getFriendsortConditionFast();
        for (int loop = 0; loop < m_btns.Count; ++loop)
        {
            // いじって問題ないが要素0以上だから大丈夫かな。
            m_btns[loop].GetComponent<FriendColumn>().setIconDrawState(type);

        }
    }
    /// <summary>
    /// アドベンチャー中の描画状態を変更
    /// </summary>
    protected void changeADVIconDrawState()
    {
        // Always uses the level type, whatever sort is stored.
        for (int loop = 0; loop < m_btns.Count; ++loop)
        {
            // いじって問題ないが要素0以上だから大丈夫かな。
            m_btns[loop].GetComponent<FriendColumn>().setIconDrawState(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_2_Level);
        }
    }
    protected void sortADVFriendSort()
    {
        // Sorts with the ADV comparer but still labels the button from the stored type.
        sortFriendOrder(ref m_datas, CommonDataManager.cls_oneFriendData.CompareBy_ADV_FRIEND);
    }

    //各ボタンに対応した関数
    public void pushSortIcon01_Cost()
    {
        // Each push handler stores a sort type as the priority, then lets the subclass re-sort
        // through getSortList; the base getSortList does nothing.
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_0_COST);
        getSortList();
    }
    public void pushSortIcon02_HP()
    {
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_1_HP);
        getSortList();
    }
    public void pushSortIcon03_Level()
    {
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_2_Level);
        getSortList();
    }
    public void pushSortIcon04_Rare()
    {
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_3_Rare);
        getSortList();
    }
    public void pushSortIcon05_Attack()
    {
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_4_ATK);
        getSortList();
    }
    public void pushSortIcon06_Regist()
    {
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_5_Regist);
        getSortList();
    }
    public void pushSortIcon07_Element()
    {
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_6_Attr);
        getSortList();
    }
    //ここは無造作に覚醒の順序に治す。
    public void pushSortIcon08_Def()
    {
        // Stores SORT_1_HP, the same type as the HP button.
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_1_HP);
        getSortList();
    }
    public void pushSortIcon09_Login()
    {
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_7_Login);
        getSortList();

    }
    public void pushSortIcon10_Type()
    {
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_8_Type);
        getSortList();
    }
    // LV順　変わってない
    public void pushSortIcon_11_SPD()
    {
        // Stores no new priority and only calls getSortList, so the current type is applied again.
        getSortList();
    }

    public void pushSortIcon_12_Follow()
    {
        CommonDataManager.Instance.m_SystemData.
            FriendSortPriorityChange(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_9_FOLLOW);
        getSortList();
    }

    // ボタンに対応したリストを取得させる
    protected virtual void getSortList()
    {
    }
    #endregion

    #region フィルター

    protected void FilterFunc()
    {
        //各フラグをよみ
        Dictionary<CharaMaster.Element, bool> m_filterTypes
            = CommonDataManager.Instance.m_SystemData.m_FriendfilterTypes;

        // Both lists must exist; otherwise it logs and returns with nothing changed.
        if(m_datas == null)
        {
            LHDebug.Log("m_datas Missing");
            return;
        }
        if (m_ListDatas == null)
        {
            LHDebug.Log("m_ListDatas Missing");
            return;
        }
        //falseが出た場所をクリアする
        m_datas = m_ListDatas.FindAll(num =>{
            // Keeps entries whose element flag is true. Each card element must be a key, because
            // the dictionary indexer throws otherwise. The result follows m_ListDatas order, so
            // any earlier sort is lost until the next one.
            return m_filterTypes[num.m_Card.M_element];
        });

        //リストを作り直し、一番上までもっていく
        forceListCreate();
        // Scrolls back to the top after the rows are rebuilt.
        m_scrollView.ResetPosition();

    }
    private void ButtonFilter(UIToggle tog, CharaMaster.Element elem)
    {
        LHDebug.Log("CallFilter Func ");
        // The flag persists in system data, so later FilterFunc calls reuse it.
        CommonDataManager.Instance.m_SystemData.m_FriendfilterTypes[elem] = tog.value;
        FilterFunc();
    }
    //------------------
    //UIのトグルのVALUECHANGEはこちらで拾ってもらう

    public void ButtonFilter_0_None(UIToggle tog)
    {
        // Each toggle wrapper maps to one element and refilters at once.
        ButtonFilter(tog, CharaMaster.Element.None);
    }
    public void ButtonFilter_1_Fire(UIToggle tog)
    {
        ButtonFilter(tog, CharaMaster.Element.Fire);
    }
    public void ButtonFilter_2_Water(UIToggle tog)
    {
        ButtonFilter(tog, CharaMaster.Element.Water);
    }
    public void ButtonFilter_3_Wind(UIToggle tog)
    {
        ButtonFilter(tog, CharaMaster.Element.Wind);
    }
    public void ButtonFilter_4_Light(UIToggle tog)
    {
        ButtonFilter(tog, CharaMaster.Element.Light);
    }
    public void ButtonFilter_5_Dark(UIToggle tog)
    {
        ButtonFilter(tog, CharaMaster.Element.Dark);
    }
    public void ButtonFilter_6_Recovery(UIToggle tog)
    {
        ButtonFilter(tog, CharaMaster.Element.Recovery);
    }
    //-----------
    public void pushFilterMenu()
    {
        // Plays the menu animation and marks the panel open, so PostProcess will move it away.
        AnimationUtil.NormalOrderPlay(m_filter_menu.animation);
        m_filter_show = true;
    }
    public void pushFilterMenuHide()
    {
        // Only clears the flag; the panel is not moved.
        m_filter_show = false;
    }
    #endregion
    #endregion
}
