/*
 * Shows the cumulative login-bonus rewards in a recycled scroll list. setData keeps only entries
 * whose day is after LastGetDay and no later than ElapsedDays, and reverses them so the latest
 * comes first. It then creates no more row objects than the visible line count. When EXScrollView
 * reports a new top line, updateBtnDatas rebinds the same rows to data indices top, top+1, and so
 * on, and moves each row down by 150 per index. show must follow setData, and from then on rows
 * are rebound in update mode via m_isRun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TotalBonusWindow : MonoBehaviour
{
    [SerializeField] private UILabel m_Title;
    [SerializeField] private UILabel m_GetItem;
    [SerializeField] private UILabel m_Description;
    [SerializeField] private UIScrollView m_ScrollView;
    [SerializeField] private EXScrollView m_ExScrollView;
    [SerializeField] private UIGrid m_ScrollGrid;
    [SerializeField] private GameObject m_ListItemPrefs;

    private List<TotalBonusListItem> m_ListItems;
    private List<LoginBonusMaster.TotalBonusData> m_datas;

    /// <summary>
    /// False until show runs; it is passed to each row as is_update.
    /// </summary>
    private bool m_isRun;
    public int ElapsedDays { get; private set; }
    public int LastGetDay { get; private set; }

    void Awake() { }


    private void Start()
    {
        if (m_ExScrollView != null)
        {
            m_ExScrollView.setScrListDel(cbScrollListUpdate);
            m_ExScrollView.setScrListMaxDel(cbScrollEnd);
        }
    }
    public void setData(List<LoginBonusMaster.TotalBonusData> data, int lastget_days, int elapsed_days)
    {
        LastGetDay = lastget_days;
        ElapsedDays = elapsed_days;

        createData(data);

        m_ListItems = new List<TotalBonusListItem>();
        createList();

        m_Title.text = string.Format(Localization.Get("LoginBonus_Total_Title"), ElapsedDays);
        // m_datas[0] is the latest day after the reversal, so at least one day must fall in the
        // range.
        m_GetItem.text = string.Format(Localization.Get("LoginBonus_Total_GetItem"), m_datas[0].m_Day);
        m_Description.text = Localization.Get("LoginBonus_Normal_Description");
    }

    private void createData(List<LoginBonusMaster.TotalBonusData> data)
    {
        m_datas = new List<LoginBonusMaster.TotalBonusData>();

        for (int i = 0; i < data.Count; i++)
        {
            // The break assumes the data is sorted by ascending day. For example, LastGetDay 3,
            // ElapsedDays 7 and days 1 to 10 keep 4, 5, 6, 7, which become 7, 6, 5, 4 after
            // Reverse.
            if (data[i].m_Day <= LastGetDay) continue;
            if (data[i].m_Day > ElapsedDays) break;
            m_datas.Add(data[i]);
        }

        LHDebug.Log( "Before Datas Add Count = " + m_datas.Count );
        LHDebug.Log( "After Datas Add Count = " + m_datas.Count );

      m_datas.Reverse();
    }

    private void createList()
    {
        listClear();

        // The scroll view gets the total line count. The loop builds rows only up to the smaller
        // of LineMax and AllLineMax.
        m_ExScrollView.setAllLineMaxAndCalc(m_datas.Count);
        for (int i = 0; i < m_ExScrollView.LineMax; i++)
        {
            if (i >= m_ExScrollView.AllLineMax) break;

            GameObject obj = NGUITools.AddChild(m_ScrollGrid.gameObject, m_ListItemPrefs);
            m_ListItems.Add(obj.GetComponent<TotalBonusListItem>());
            m_ListItems[i].setData(m_datas[i], LastGetDay, ElapsedDays);
            // x is always 0, and y is −150 times the row index.
            m_ListItems[i].gameObject.transform.localPosition = new Vector3(0 * i, -150f * Mathf.Floor(i), 0);
        }
    }

    private void listClear()
    {
        foreach (TotalBonusListItem item in m_ListItems)
        {
            NGUITools.Destroy(item.gameObject);
        }
        m_ListItems.Clear();
    }

    public void show()
    {
        m_ExScrollView.updateScroll(true);
        updateBtnDatas(0);
        m_isRun = true;
    }

    protected void updateBtnDatas(int top)
    {
        int num = 0;


        for (int i = 0; i < m_ListItems.Count; i++)
        {
            // For example, top 4 makes row 0 show data index 4, placed at y = −600.
            num = i + top;
            // Rows past the last data index keep their previous content.
            if (num >= m_ExScrollView.AllLineMax) break;
            m_ListItems[i].setData(m_datas[num], LastGetDay, ElapsedDays, m_isRun);

            m_ListItems[i].gameObject.transform.localPosition = new Vector3(0 * i, -150f * Mathf.Floor(num), 0);
        }
        m_ScrollView.UpdateScrollbars();
    }

    public void cbValueChanged()
    {
    }

    private void cbScrollListUpdate(int top, int end)
    {
        updateBtnDatas(top);
    }

    private void cbScrollEnd(int top, int end)
    {
        updateBtnDatas(top);
    }

    public IEnumerator playAnim()
    {
        for (int i = 0; i < m_ListItems.Count; i++ )
        {
            m_ListItems[i].playAnim();
        }

        // Every row's animation is started at once, then the coroutine holds for a fixed 1.5 s.
        yield return new WaitForSeconds(1.5f); 
    }

    public void windowDestroy()
    {
        NGUITools.Destroy(this.gameObject);
    }
}
