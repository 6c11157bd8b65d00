/*
 * Second sale confirmation, listing only selected units that are at least Rare_6 or have any
 * experience. Its count of such units, M_ImportantUnitCnt, decides whether the first warning sends
 * the player here, and Yes sells through the sale menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubMenu_DECK5_UnitSaleWarning2 : SubMenuWarningBase
{
    const int SALE_MAX = 10;

    [SerializeField]
    SubMenu_DECK5_UnitSale m_SubMenu;

    [SerializeField]
    UILabel m_warningLabel_1;

    [SerializeField]
    UILabel m_warningLabel_2;

    public int M_ImportantUnitCnt
    {
        // Counts active icon slots, which SetUnitList leaves active only for units meeting the
        // rarity or experience condition.
        get { return m_UnitIconS_Mat.FindAll((n) => n.gameObject.activeSelf == true).Count; }
    }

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
        bool evol = false;
        bool levelup = false;

        for (int i = 0; i < m_UnitIconS_Mat.Count; i++)
        {
            if (i < unitIcon.Count)
            {
                string data = unitIcon[i];
                CommonDataManager.cls_OneCardData card = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(data);

                // For example, a Rare_6 unit with 0 exp, a Rare_3 with 120 exp and a Rare_2 with 0
                // exp give two visible icons, both warning labels and a count of 2.
                if (card.M_Rera < CharaMaster.Rare.Rare_6 && card.M_exp == 0)
                {
                    m_UnitIconS_Mat[i].gameObject.SetActive(false);
                    continue;
                }

                if(card.M_Rera >= CharaMaster.Rare.Rare_6) { evol = true; }
                if (card.M_exp > 0) { levelup = true; }

                m_UnitIconS_Mat[i].SetCharaParam_Card(i, card, data);
                m_UnitIconS_Mat[i].setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_4_Level);
                m_UnitIconS_Mat[i].Info_OFF();
                m_UnitIconS_Mat[i].gameObject.SetActive(true);
            }
            else
            {
                m_UnitIconS_Mat[i].gameObject.SetActive(false);
            }
        }

        // Each label is shown only when at least one listed unit met its condition.
        m_warningLabel_1.gameObject.SetActive(evol);
        m_warningLabel_2.gameObject.SetActive(levelup);
        

        Reposition();
    }

    public override void OnClickYes()
    {
        m_SubMenu.SallDecision();
        WindowIn();
    }
    
    public override void OnClickNo()
    {
        WindowIn();
    }
}
