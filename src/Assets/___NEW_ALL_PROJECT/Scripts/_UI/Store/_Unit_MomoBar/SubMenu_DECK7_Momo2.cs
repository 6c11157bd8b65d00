/*
 * Shows every momonga from the master data, except id 0, as a DeckMomoList row, and all rows share
 * one description panel. A row is hidden while the player's total count of that momonga is zero.
 * PreProcess rechecks this on every entry before repositioning the grid. Opening the description
 * turns the scroll view off, and closing it turns the scroll view back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニット　ユニット編成　モモンガ一覧
/// </summary>
public class SubMenu_DECK7_Momo2 : SubMenuBase
{
    [SerializeField]
    public GameObject m_ItemPrefab;

    [SerializeField]
    public GameObject m_ItemGrid;

    [SerializeField]
    public List<GameObject> m_ItemList;

    [SerializeField]
    public DeckMomoItemDescription m_Description;

    // Start Awakeよりも前に呼び出される
    protected override void Awake()
    {
        base.Awake();
    }

    // 初期処理
    protected override void Start()
    {
        base.Start();

        ScrollViewReset();

        // Opening the description disables scrolling so the list stays still behind it; the
        // negative callback restores scrolling.
        m_Description.SetDel_Active(() => { ScrollView_OFF(); });
        m_Description.SetDel_Negative(() => { ScrollView_ON(); });
    }

    public override void InitButtons(int stageNo)
    {
        foreach (MomongaMaster.Param n in DataLoader.GetMasterData<MomongaMaster>().sheets[0].list)
        {
            if (n.MomongaId == 0) { continue; }

            GameObject obj = NGUITools.AddChild(m_ItemGrid, m_ItemPrefab);
            m_ItemList.Add(obj);
            obj.name = ("Momonga" + n.MomongaId.ToString());
            obj.GetComponent<DeckMomoList>().SetMomoData(n.MomongaId);
            obj.GetComponent<DeckMomoList>().SetDescription(m_Description);

            CommonDataManager.cls_Data_Momonga momoData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(n.MomongaId);

            if (momoData.M_ItemCnt_All == 0)
            {
                obj.SetActive(false);
            }
        }

        m_ItemGrid.GetComponent<UIGrid>().Reposition();

        // Reset after Reposition so the scroll view matches the new set of visible rows.
        ScrollViewReset();
    }

    public override void PreProcess()
    {
        base.PreProcess();

        SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._19_MULTI_UNIT_EDIT);

        foreach (GameObject obj in m_ItemList)
        {
            // The id is read back from each row's icon, because the rows were built in
            // InitButtons.
            int idx = obj.GetComponent<DeckMomoList>().M_MomoIcon.M_MomongaID;
            CommonDataManager.cls_Data_Momonga momoData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(idx);

            obj.SetActive(!(momoData.M_ItemCnt_All == 0));
        }

        m_ItemGrid.GetComponent<UIGrid>().Reposition();
        ScrollViewReset();
    }

    private IEnumerator IE_ButtonDataChangeMomoList()
    {

        yield return null;
    }

}
