/*
 * First sale confirmation: shows up to SALE_MAX of the selected units with their summed sale value
 * and a warning text. The same selection is passed to the second warning first, so that window's
 * count of important units is ready when Yes is pressed here. Yes sells at once only when that
 * count is zero; otherwise it moves on to the second warning.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubMenu_DECK5_UnitSaleWarning : SubMenuWarningBase
{
    const int SALE_MAX = 10;

    [SerializeField]
    SubMenu_DECK5_UnitSale m_SubMenu;

    [SerializeField]
    SubMenu_DECK5_UnitSaleWarning2 m_Warning2;

    [SerializeField]
    UILabel m_SaleLabel;

    [SerializeField]
    UILabel m_WorningLabel;

    protected override void Awake()
    {
        base.Awake();
        MakeIcon(SALE_MAX);
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void SetUnitBase(ListIcon2 unitIcon) { }

    public override void SetUnitList(List<string> unitIcon)
    {
        m_Warning2.SetUnitList(unitIcon);

        int allSaleValue = 0;

        // Icon slots past the end of the selection are hidden, and only units that fill a slot add
        // to the total.
        for (int i = 0; i < m_UnitIconS_Mat.Count; i++)
        {
            if (i < unitIcon.Count)
            {
                string data = unitIcon[i];
                CommonDataManager.cls_OneCardData card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(data);
                m_UnitIconS_Mat[i].SetCharaParam_Card(i, card, data);
                m_UnitIconS_Mat[i].setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_4_Level);
                m_UnitIconS_Mat[i].Info_OFF();
                m_UnitIconS_Mat[i].gameObject.SetActive(true);

                allSaleValue += card.M_saleValue;
            }
            else
            {
                m_UnitIconS_Mat[i].gameObject.SetActive(false);
            }
        }

        m_SaleLabel.text = allSaleValue.ToString();

        Reposition();

        string msg = Localization.Get("DeckSale_worning1_2");

        // An extra warning line is appended when IsMonneyOver returns true for the sale total.
        if (SingletonMonoBehaviour<CommonDataManager>.Instance.IsMonneyOver(allSaleValue))
        {
            msg += "\n" + Localization.Get("DeckSale_worning1_3");
        }

        m_WorningLabel.text = msg;
    }

    public override void OnClickYes()
    {
        Debug.Log("m_Warning2.M_ImportantUnitCnt " + m_Warning2.M_ImportantUnitCnt);
        if (m_Warning2.M_ImportantUnitCnt == 0)
        {
            m_SubMenu.SallDecision();
            m_WindowControl.SetNextWindow(null, null);
            WindowIn();
        }
        else
        {
            m_WindowControl.SetNextWindow(gameObject.transform, m_Warning2.transform);
            WindowIn();
        }
    }
    
    public override void OnClickNo()
    {
        m_WindowControl.SetNextWindow(null, null);
        WindowIn();
    }
}
