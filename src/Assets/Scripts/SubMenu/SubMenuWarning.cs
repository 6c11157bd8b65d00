/*
 * Shared base for warning windows that show a base unit icon and a grid of further unit icons.
 * Subclasses fill the icons through SetUnitBase and SetUnitList, which SetUnit calls in that order
 * before repositioning m_UIGrid. MakeIcon adds icon copies under the grid and appends their
 * ListIcon2 components to m_UnitIconS_Mat, which WindowIn then checks before opening the window.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SubMenuWarningBase : MonoBehaviour
{
    /// <summary>進化警告ウィンドウ</summary>
    [SerializeField] protected GameObject m_StetasWarning;



    /// <summary>
    /// ベースになるユニット
    /// </summary>
    [SerializeField] protected ListIcon2 m_UnitIcon_Base;


    [SerializeField] protected GameObject m_UnitWarning;

    /// <summary>ユニットのアイコン</summary>
    [SerializeField] protected GameObject m_UnitIcon;

    /// <summary>ユニットのアイコン弱点表示</summary>
    [SerializeField] protected List< ListIcon2 > m_UnitIconS_Mat;

    [SerializeField] protected UIGrid m_UIGrid;
    [SerializeField] protected ListControl m_WindowControl;

    /// <summary>
    /// ユニット設定
    /// </summary>
    /// <param name="unitIcon">Unit icon.</param>
    public abstract void SetUnitBase(ListIcon2 unitIcon);

    /// <summary>
    /// ユニットリスト設定
    /// </summary>
    /// <param name="unitIcon">Unit icon.</param>
    public abstract void SetUnitList(List<string> unitIcon);

    public abstract void OnClickYes();
    public abstract void OnClickNo();

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {

    }

    protected virtual void OnEnable()
    {
        m_UIGrid.Reposition();
    }

    /// <summary>指定個数生成する</summary>
    /// <param name="cnt">Cnt.</param>
    protected void MakeIcon(int cnt)
    {
        for (int i = 0; i < cnt; i++)
        {
            // Each copy becomes a child of the grid object, so Reposition lays it out with the
            // others; m_UnitIconS_Mat keeps growing with each call and is not cleared here.
            GameObject obj_icon = NGUITools.AddChild(m_UIGrid.gameObject, m_UnitIcon);
            this.m_UnitIconS_Mat.Add(obj_icon.GetComponent<ListIcon2>());
        }
        // 再配置
        Reposition();
    }

    /// <summary>
    /// ユニットアイコン設定
    /// </summary>
    public virtual void SetUnit(ListIcon2 m_BaseIcon, List< string > m_SelectIcon)
    {
        // ベースユニット
            SetUnitBase(m_BaseIcon);
        // 選択ユニット
            SetUnitList(m_SelectIcon);

        m_UIGrid.Reposition();
    }

    public void Reposition()
    {
        m_UIGrid.Reposition();
    }

    /// <summary>
    /// ウィンドウイン
    /// </summary>
    public void WindowIn()
    {
        // The window opens at most once, as soon as any icon has activeSelf true; with an empty
        // list or all icons inactive, nothing happens.
        foreach (var v in m_UnitIconS_Mat)
        {
            if (v.gameObject.activeSelf == true)
            {
            m_WindowControl.ViewSetWindow_In();
                return;
            }
        }
    }
}
