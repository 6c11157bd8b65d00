/*
 * Sale screen for units. Clicking icons builds a selection of unit use numbers, capped at the
 * number of marker objects, and each selected unit still in the shown list gets a marker placed
 * over its grid cell. Units in a deck or flagged favorite cannot stay selected. Every filter or
 * sort change re-places the markers and drops selected units that are no longer listed. The sale
 * total, count label and decision button are recomputed from the selection. The decision button
 * opens the first warning window, which leads to SallDecision, where a successful server sale
 * removes the sold cards locally and replaces the stored money.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニット売却
/// </summary>
public class SubMenu_DECK5_UnitSale : SubMenuIconListBase
{
    [SerializeField]
    GameObject[] m_Marks;

    [SerializeField]
    int m_money = 0;

    [SerializeField]
    UILabel m_moneyLabel;

    [SerializeField]
    int m_count = 0;

    [SerializeField]
    UILabel m_countLabel;

    [SerializeField]
    SubMenu_DECK5_UnitSaleWarning m_WarningWindow1;

    [SerializeField]
    SubMenu_DECK5_UnitSaleWarning2 m_WarningWindow2;

    [SerializeField]
    ListControl m_WindowControl;

    [SerializeField]
    UIButton m_Button;

    [SerializeField]
    UIPlaySound m_SellSound;

    /// <summary>
    /// Use numbers (M_UsedNo) of the selected units in selection order; marker i follows entry i.
    /// </summary>
    [SerializeField]
    List<string> m_SelectIcon = new List<string>();

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        OnClickReset();
    }

    /// <summary>
    /// Subscribed here and removed in OnDisable, so the status view notifies this menu only while
    /// it is enabled and the handler is not added twice.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        StetasView view = SingletonMonoBehaviour<StetasView>.Instance;
        if (view != null)
        {
            view.CloseEvent += StetasDisable;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        StetasView view = SingletonMonoBehaviour<StetasView>.Instance;
        if (view != null)
        {
            view.CloseEvent -= StetasDisable;
        }
    }

    public override void V_MenuLink_()
    {
    }

    public override void PreProcess()
    {
        base.PreProcess();

        SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._17_UNIT_SALE);

        // Icon building runs as a coroutine, and the reset and filtering below run without waiting
        // for it; the sort by deck and the sort button text are set in its callback.
        CoroutineManager.Start(AddItems(delegate
        {
            Buttonsort_0_Deck();
            SystemButtonTextChange(SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.GetSortConditionFast());

            m_SortMenuSortPanel.Buttonsort();
        }));

        OnClickReset();

        FilterFunc();
    }

    public override void PostProcess()
    {
        base.PostProcess();
        // Closes both warning windows when leaving the menu.
        m_WarningWindow1.OnClickNo();
        m_WarningWindow2.OnClickNo();
    }

    public override void InitButtons(int stageNo)
    {
    }

    protected override void V_IconInfoOverride(ListIcon2 listIcon, int num)
    {
        // Checked in priority order: a unit used in any owned deck shows the in-use view even when
        // it is also a favorite, then a favorite shows the favorite view, otherwise the info view
        // is turned off.
        for (int userNo = 0; userNo < CommonDataManager.M_OWNED_5DECK_MAX; userNo++)
        {
            var items = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards(userNo);
            foreach (var item in items)
            {
                if (m_cardListOut[num].M_UsedNo != item)
                    continue;

                listIcon.InfoViewUsedNow();
                return;
            }
        }

        if (m_cardListOut[num].m_FavoriteCheck)
        {
            listIcon.InfoViewFavorite();
            return;
        }

        listIcon.Info_OFF();
    }

    protected override void V_IconClick(ListIcon2 listIcon)
    {
        OnClickIcon(listIcon);
    }

    /// <summary>
    /// Each filter and sort override calls MarkerChange after the base work, because the icons move
    /// and units filtered out must lose their markers and leave the selection.
    /// </summary>
    public override void ButtonFilter_0_None(UIToggle tog)
    {
        base.ButtonFilter_0_None(tog);
        MarkerChange();
    }

    public override void ButtonFilter_1_Fire(UIToggle tog)
    {
        base.ButtonFilter_1_Fire(tog);
        MarkerChange();
    }

    public override void ButtonFilter_2_Water(UIToggle tog)
    {
        base.ButtonFilter_2_Water(tog);
        MarkerChange();
    }

    public override void ButtonFilter_3_Wind(UIToggle tog)
    {
        base.ButtonFilter_3_Wind(tog);
        MarkerChange();
    }

    public override void ButtonFilter_4_Light(UIToggle tog)
    {
        base.ButtonFilter_4_Light(tog);
        MarkerChange();
    }

    public override void ButtonFilter_5_Dark(UIToggle tog)
    {
        base.ButtonFilter_5_Dark(tog);
        MarkerChange();
    }

    public override void ButtonFilter_6_Recovery(UIToggle tog)
    {
        base.ButtonFilter_6_Recovery(tog);
        MarkerChange();
    }

    public override void Buttonsort_5_Element()
    {
        base.Buttonsort_5_Element();
        MarkerChange();
    }

    public override void Buttonsort_2_Rare()
    {
        base.Buttonsort_2_Rare();
        MarkerChange();
    }

    public override void Buttonsort_1_GetOrder()
    {
        base.Buttonsort_1_GetOrder();
        MarkerChange();
    }

    public override void Buttonsort_3_Cost()
    {
        base.Buttonsort_3_Cost();
        MarkerChange();
    }

    public override void Buttonsort_6_Type()
    {
        base.Buttonsort_6_Type();
        MarkerChange();
    }

    public override void Buttonsort_4_Level()
    {
        base.Buttonsort_4_Level();
        MarkerChange();
    }

    public override void Buttonsort_11_Plus_Value()
    {
        base.Buttonsort_11_Plus_Value();
        MarkerChange();
    }

    public override void Buttonsort_7_HP()
    {
        base.Buttonsort_7_HP();
        MarkerChange();
    }

    public override void Buttonsort_8_Attack()
    {
        base.Buttonsort_8_Attack();
        MarkerChange();
    }

    public override void Buttonsort_9_SkillPower()
    {
        base.Buttonsort_9_SkillPower();
        MarkerChange();
    }

    public override void Buttonsort_12_Favorite()
    {
        base.Buttonsort_12_Favorite();
        MarkerChange();
    }

    public override void Buttonsort_13_SaleValue()
    {
        base.Buttonsort_13_SaleValue();
        MarkerChange();
    }

    public override void Buttonsort_0_ID()
    {
        base.Buttonsort_0_ID();
        MarkerChange();
    }

    public override void Buttonsort_0_Deck()
    {
        base.Buttonsort_0_Deck();
        MarkerChange();
    }

    public void OnClickIcon(ListIcon2 iconObj)
    {
        ListIcon2 icon = iconObj as ListIcon2;

        // 選択済みならカウントを外し余計なデータを削除して終わり
        if (m_SelectIcon.Contains(icon.M_UsedNo))
        {
            m_SelectIcon.Remove(icon.M_UsedNo);
        }
        else
        {
            // マーカーが満タンなら終わり
            if (m_SelectIcon.Count >= m_Marks.Length)
                return;

            m_SelectIcon.Add(icon.M_UsedNo);
        }

        // A unit showing any info view, such as in use, or flagged favorite is removed right after
        // being added, so it can never stay selected; removing a unit that is not in the list has
        // no effect.
        if (icon.M_infoType != ListIcon2.e_INFO_TYPE.NON)
        {
            m_SelectIcon.Remove(icon.M_UsedNo);
        }

        if (icon.FavoriteCheck)
        {
            m_SelectIcon.Remove(icon.M_UsedNo);
        }

        // マーカー変更
        MarkerChange();

        // ボタンの当たり判定を切る
        DecisionCollider();

        // カウント変更
        MackCountUpdate();
    }

    private void MackCountUpdate()
    {
        // 金額を計算
        int money = 0;
        // Each selected use number is looked up in the shown list and its sale value added; for
        // example, two units worth 300 and 500 give 800.
        foreach (string data in m_SelectIcon)
        {
            string no = data;

            money +=
                m_cardListOut
                .Find((n) => n.M_UsedNo == no)
                .M_saleValue;
        }

        // カウント更新
        SetMoney(money);
        SetCount();

        // ボタンの当たり判定を切る
        DecisionCollider();
    }

    //---------------------------
    // マーカー変更
    //---------------------------
    private void MarkerChange()
    {
        List<string> removeNos = new List<string>();

        // Marker i is placed on the grid cell at the index of selection entry i in m_cardListOut,
        // so the markers follow the current sort order.
        for (int i = 0; i < m_Marks.Length; i++)
        {
            if (i >= m_SelectIcon.Count)
            {
                m_Marks[i].SetActive(false);
                continue;
            }

            int listCount = m_cardListOut.FindIndex((n) => n.M_UsedNo == m_SelectIcon[i]);

            // A selected unit missing from the shown list, for example one hidden by a filter, is
            // dropped from the selection.
            if (listCount == -1)
            {
                m_Marks[i].SetActive(false);
                removeNos.Add(m_SelectIcon[i]);
                continue;
            }

            ObjectSetPotision(m_Marks[i], COL_SIZE, listCount);
            m_Marks[i].SetActive(true);
        }

        if (removeNos.Count >= 1)
        {
            foreach (string n in removeNos)
            {
                m_SelectIcon.Remove(n);
            }

            // Runs again after removal so the remaining selections shift down into the freed
            // marker slots and are placed afresh.
            MarkerChange();
        }

        // Money, count and button state are refreshed on every marker change.
        MackCountUpdate();
    }

    //---------------------------
    // リセットクリック
    //---------------------------
    public void OnClickReset()
    {
        m_SelectIcon.Clear();
        DecisionCollider();
        SetMoney(0);
        SetCount();

        // マーカー消す
        foreach (GameObject marker in m_Marks)
        {
            marker.SetActive(false);
        }
    }

    //---------------------------
    // 決定クリック
    //---------------------------
    public void OnClickDecision()
    {
        m_WarningWindow1.SetUnitList(m_SelectIcon);
        m_WindowControl.ViewSetWindow_In();
    }

    //---------------------------
    // 決定コライダ切り替え
    //---------------------------
    private void DecisionCollider()
    {
        // The decision button is enabled only when at least one unit is selected.
        m_Button.isEnabled = m_SelectIcon.Count > 0;
    }

    private void SetMoney(int money)
    {
        m_money = money;
        m_moneyLabel.text = m_money.ToString();
    }

    private void SetCount()
    {
        // Each number is right-aligned to three characters, so 2 selected of 10 markers shows "  2
        // /  10".
        m_countLabel.text = string.Format("{0,3} / {1,3}", m_SelectIcon.Count, m_Marks.Length);
    }

    public void SallDecision()
    {
        UnitNetWork request = new UnitNetWork();
        LoadEffectManager.Instance.startConnect(0);
        // キャラクタを売却幹事
        request.StartNwCmd_UnitSale(m_SelectIcon, delegate (NetworkManager.Result result)
        {
            LoadEffectManager.Instance.endConnect();
            // On error the callback returns after ending the loading effect, leaving the selection
            // and card lists unchanged.
            if (result.Error != NetworkError.NoError)
                return;

            // 音を鳴らす
            m_SellSound.Play();

            // 売却したユニットのデータを削除
            foreach (string data in m_SelectIcon)
            {
                // Each sold card is removed from the shared card data and from this menu's list
                // before resorting.
                CommonDataManager.cls_OneCardData card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(data);
                SingletonMonoBehaviour<CommonDataManager>.Instance.DecOneCardData(card);
                m_cardList.Remove(card);
            }

            // 現在のゲーム内通過数に更新
            Debug.Log("UnitNetWork.M_SalePoint " + UnitNetWork.M_SalePoint);
            // The stored money is set to UnitNetWork.M_SalePoint, not increased by the sale total.
            SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_GameMonney = UnitNetWork.M_SalePoint;

            SortFunc();

            // Clears the selection, markers, money and count after the list is resorted.
            OnClickReset();
        });
    }

    public void StetasDisable(ListIcon2 icon)
    {
        // Called when the status view closes; if the unit became a favorite, passing it through
        // OnClickIcon leaves it out of the selection whether or not it was selected, and the icons
        // are then repositioned.
        if (icon.FavoriteCheck)
        {
            OnClickIcon(icon);
        }

        SrotIconPosition_();
    }
}
