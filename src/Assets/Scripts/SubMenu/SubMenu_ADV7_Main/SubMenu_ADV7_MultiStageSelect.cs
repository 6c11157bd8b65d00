/*
 * Lists the multi-event stages of the currently selected area as buttons, and when one is pushed
 * checks unit capacity and then stamina before storing the choice and moving on. PreProcess links
 * the multi-event menu, builds the list and shows the selected event name on both area labels.
 * Only the last stamina or unit-full popup is remembered in m_ActiveWindow, so PostProcess can
 * destroy it when the menu is left. A stage that passes every check is written into
 * CommonDataManager's stage data before the menu changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SubMenu_ADV7_MultiStageSelect : SubMenuBase {
    [SerializeField]
    private GameObject m_StaminaWindowPrefs;
    [SerializeField]
    private GameObject m_UnitFullWinPrefs;
    [SerializeField]
    private GameObject m_ResultWindowPrefs;
    [SerializeField]
    private UILabel m_AreaName;
    [SerializeField]
    private UILabel m_AreaName_Shodow;
    /// <summary>
    /// Set by createStaminaWindow and createUnitFullWindow and cleared by their button callbacks.
    /// The popup from createResultWindow is not stored here, so PostProcess does not destroy it.
    /// </summary>
    private GameObject m_ActiveWindow;
    protected override void Awake() {
        base.Awake();
    }
    protected override void Start() {
        base.Start();
    }
    public override void InitButtons(int stageNo) { }
    public override void PreProcess() {
        MenuLink<SubMenu_ADV7_MultiEvent>();
        base.PreProcess();
        createList();
        var name = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectEventName;
        m_AreaName_Shodow.text =
        name;
        m_AreaName.text =
        name;
        SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._44_MULTI_STAGE);
    }
    public override void PostProcess() {
        base.PostProcess();
        if (m_ActiveWindow != null) {
            NGUITools.Destroy(m_ActiveWindow);
            m_ActiveWindow = null;
        }
    }
    /// <summary>
    /// Clears the old buttons, keeps only stages whose _01 equals the selected area, sorts them,
    /// and adds one StageButton per stage with its list index and pushSelectStage as the push
    /// callback.
    /// </summary>
    private void createList() {
        DereatBtns();
        int selectBeach = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea;
        List<NwDataDungeonEventStage> stageList = new List<NwDataDungeonEventStage>();
        {
            NwDataDungeonEventStage item;
            for ( int i = 0; i < SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA.Length; i++ ) {
                item = NwDataMultiStageInfo.convertMultiToNwStage( SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA[i] );
                // Stages of other areas are dropped, so an area with no matching entry yields an
                // empty grid.
                if ( selectBeach == item._01 ) {
                    stageList.Add( item );
                }
            }
        }
        // Compare_SubID puts the largest _02 first; if two _02 values are equal, the larger _00
        // goes first.
        stageList.Sort( ( a, b ) => Compare_SubID( a, b ) );
        {
            StageButton mb;
            for ( int i = 0; i < stageList.Count; i++ ) {
                m_btns.Add( NGUITools.AddChild( m_buttonGrid, m_stageButtonPrefab ) );
                mb = m_btns[i].GetComponent<StageButton>();
                mb.gameObject.SetActive( true );
                mb.setEventData( i, stageList[i], pushSelectStage );
            }
        }
        // Repositioning after all children are added lays out the new buttons, and the scroll view
        // is reset to match.
        m_buttonGrid.GetComponent<UIGrid>().Reposition();
        m_scrollView.ResetPosition();
    }
    /// <summary>
    /// Returns b minus a, which sorts descending. For example, a._02 = 3 and b._02 = 5 returns 2,
    /// so b comes before a; with equal _02, _00 values 10 and 12 also put the 12 first.
    /// </summary>
    private int Compare_SubID( NwDataDungeonEventStage a, NwDataDungeonEventStage b ) {
        if ( b._02 == a._02 ) {
            return b._00 - a._00;
        } else {
            return b._02 - a._02;
        }
    }
    /// <summary>
    /// Opens a result popup with a title, a body text and an optional action callback. It stays
    /// outside m_ActiveWindow.
    /// </summary>
    private void createResultWindow( string title, string text, ShopResultPopupWindow.PushActBtnDel del = null ) {
        GameObject win = NGUITools.AddChild( gameObject, m_ResultWindowPrefs );
        ShopResultPopupWindow result = win.GetComponent<ShopResultPopupWindow>();
        result.showWindow( title, text, string.Empty, true );
        result.setActBtnDel( del );
    }
    private void createStaminaWindow() {
        GameObject insWin = NGUITools.AddChild( gameObject, m_StaminaWindowPrefs );
        m_ActiveWindow = insWin;
        var win = insWin.GetComponent<StaminaRecoveryWindow>();
        win.showWindow();
        // Clears the reference when the window's action button fires, whatever flag it passes.
        win.setPushActBtnDel( (flg) => { m_ActiveWindow = null; } );
    }
    private void createUnitFullWindow() {
        GameObject insWin = NGUITools.AddChild( gameObject, m_UnitFullWinPrefs );
        m_ActiveWindow = insWin;
        var win = insWin.GetComponent<UnitFrameFullWindow>();
        win.showWindow( Localization.Get( "Gacha_UnitFull_Text" ) );
        win.setPushExpansionDel( () => { m_ActiveWindow = null; } );
    }
    /// <summary>
    /// True when one more card still fits. With 99 cards used and a maximum of 100, 100 &lt;= 100
    /// gives true; with 100 used, 101 &lt;= 100 gives false.
    /// </summary>
    public bool unitFrameAddChk() {
        int use = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetUsedCardCount() + 1;
        int max = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitCntMax;
        return use <= max;
    }
    /// <summary>
    /// Checks run in a fixed order: unit capacity, then IsStaminaReduce, then IsMaxStaminaReduce,
    /// each with _04. The first failure opens its popup and returns, so no selection is stored.
    /// </summary>
    private void pushSelectStage( NwDataDungeonEventStage data ) {
        if ( !unitFrameAddChk() ) {
            createUnitFullWindow();
            return;
        }
        if ( !SingletonMonoBehaviour<CommonDataManager>.Instance.IsStaminaReduce( data._04 ) ) {
            createStaminaWindow();
            return;
        }
        if ( !SingletonMonoBehaviour<CommonDataManager>.Instance.IsMaxStaminaReduce( data._04 ) ) {
            createResultWindow( Localization.Get( "Adventure_StaminaMax_Min_Title" ), Localization.Get( "Adventure_StaminaMax_Min_Text" ) );
            return;
        }
        // _02 becomes the selected stage and _00 the master ID, and the area type is set to
        // MultiEvent for the next menu.
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage = data._02;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId = data._00;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType = CommonDataManager.AreaType.MultiEvent;
        // The previous menu is set before MenuChange so the next menu is told this sub-menu as its
        // way back.
        m_NextSubMenu.GetComponent<SubMenuBase>().SetPrevMenu( m_SubMenu );
        SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_NextSubMenu.gameObject );
    }
}
