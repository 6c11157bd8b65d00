/*
 * Lays out the material icons for a mix. SetIcons moves a given icon list under the grid and
 * repositions it, and SetUnit fills those icons from a list of used numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubMenu_Mix1_MatFrame : MonoBehaviour
{
	[SerializeField]
    // 素材のアイコン
    private List<ListIcon2> m_UnitIconS_Mat;
    
    [SerializeField]
    private UIGrid m_UIGrid;

    /// <summary>
    /// Number of material slots SetUnit walks; the icon list needs at least this many entries.
    /// </summary>
    private const int MIX_MAX = 10;

    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    public void SetIcons(List<ListIcon2> _iconList)
    {
        m_UnitIconS_Mat = _iconList;

        foreach (ListIcon2 icon in m_UnitIconS_Mat)
        {
            icon.transform.parent = m_UIGrid.gameObject.transform;
        }

        m_UIGrid.Reposition();
    }


    /// <summary>
    /// Removes dead units from the caller's own list, then shows one icon per remaining entry in
    /// order and hides the unused slots. Entries past the tenth are not shown.
    /// </summary>
    public void SetUnit(List<string> selectIcon)
    {
        selectIcon.RemoveAll(n => !SingletonMonoBehaviour<CommonDataManager>.Instance.IsUsedNoAlive(n)); //死亡除外

        // 素材アイコン
        for (int i = 0; i < MIX_MAX; ++i)
        {
            if (i < selectIcon.Count)
            {
                CommonDataManager.cls_OneCardData data;
                string usednoMat = selectIcon[i];
                data = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(usednoMat);
                m_UnitIconS_Mat[i].gameObject.SetActive(true);
                m_UnitIconS_Mat[i].Info_OFF();
                m_UnitIconS_Mat[i].SetCharaParam_Card(i, data, usednoMat);
                m_UnitIconS_Mat[i].setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_4_Level);
            }
            else
            {
                m_UnitIconS_Mat[i].gameObject.SetActive(false);
            }
        }
    }
}
