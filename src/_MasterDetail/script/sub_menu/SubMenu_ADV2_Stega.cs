/*
 * Runs the map screen for stage selection. While enabled, it takes over the main menu's back
 * button and raises its swipe panel's depth. On entry it locks map touch until the menu-in
 * transition ends, then either plays a new-area animation or hides the footer and unlocks touch.
 * The back handler closes whichever panel is open, based on the footer's QuestMenuMode, so the
 * stage and event selection panels must keep that mode current. GotoHelperList is the exit to the
 * next submenu, reached after a stage has been chosen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubMenu_ADV2_Stega : SubMenuBase {

    [SerializeField]
    private GameObject m_EventBtn;

    [SerializeField]
    private GameObject m_UrgentBtn;

    [SerializeField]
    private MapManager m_MapManager;
    
    [SerializeField]
    private UIPanel m_BackFlicObj;
    


    public bool IsMulti()
    {
        return InGameNetWorkManager.IsMulti();
    }
    

    protected override void Awake(){
        base.Awake();
        MenuLink <SubMenu_ADV1_Area>();
    }



    protected override void Start(){
        base.Start();
        
		// Any pending next-menu request is consumed here, so it is acted on only once.
		if(MainMenu.NextMenu != MainMenu.MenuMode.Non) {
			MainMenu.NextMenu = MainMenu.MenuMode.Non;
		}
    }

    protected override void OnEnable()
    {
        // Depth 10 puts the swipe panel in front while this menu is shown; OnDisable drops it to
        // -1.
        m_BackFlicObj.depth = 10;
        // Back presses go to pushBackBtn only while this menu is enabled; OnDisable clears the
        // delegate again.
        SingletonMonoBehaviour<MainMenu>.Instance.m_back_del = pushBackBtn;
        SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(2);
    }

    protected override void OnDisable()
    {
        m_BackFlicObj.depth = -1;
        SingletonMonoBehaviour<MainMenu>.Instance.m_back_del = null;
    }
   


	public override void InitButtons(int stageNo){
        createList();
    }

    public override void PreProcess(){
		base.PreProcess();

        // タッチタップさせないため有効にする
        m_MapManager.IsTouchLock = true;

    }
    
    public override void PostProcess(){
		base.PostProcess();
    }
    
    public override void MenuInEnd(){
        LHDebug.LogWarning("MenuLoad Cheack");
        // With new area data, touch stays locked (PreProcess set it) while the new-area animation
        // coroutine runs; otherwise touch is unlocked here.
        if (m_MapManager.NewAreaData != null)
        {
            StartCoroutine(m_MapManager.startNewAreaAnim());
        }
        else
        {
            SingletonMonoBehaviour<QuestfooterControl>.Instance.setFooterEnable(false);

            // タッチ操作を有効にする
            m_MapManager.IsTouchLock = false;
        }

        // Runs in both branches, whether or not a new-area animation plays.
        m_MapManager.startFlyingObj();

        LHDebug.LogWarning("Dungeon Normal Data Count:" + 
            SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_DATA.Length);
    }


    
    private void createList(){

        //イベントが終わったら一度呼び出す
        m_MapManager.setMapData();

        m_stageButtonPrefab.SetActive(false);

        // Shown only when at least one event area reports itself active; the argument has no
        // effect on the result.
        m_EventBtn.SetActive(chkEventBtnActive(false));
        m_UrgentBtn.SetActive(false);
    }

    private bool chkEventBtnActive(bool isLeft)
    {
        // Returns at the first active event area; an empty event array yields false and hides the
        // button.
        for (int i = 0; i < SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventArea_DATA.Length; i++)
        {
            if (SingletonMonoBehaviour<SubMenu_ADV2_EventSelect>.Instance.
                    chkEventActive(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventArea_DATA[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ボタンのタッチ処理
    /// </summary>
    /// <param name="obj">タッチしたボタン</param>
    public override void SelectButton(GameObject obj){
     }



    private IEnumerator GotoFadeMultiPlay()
    {
        bool fade_end = false;
        // The callback only sets the flag, and the loop polls it each frame, so the scene loads
        // only after the 0.3 second fade has finished.
        SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0.3f,
                            () =>
                            {
                                fade_end = true;
                            });

        while (!fade_end)
        {
            yield return 0;
        }

        Application.LoadLevel("MultiPlay_Menu");
    }


    /// <summary>
    /// イベントボタンタッチ処理
    /// </summary>
    public void pushEventBtn()
    {
        // Setting EventArea mode lets pushBackBtn close the event list; the normal and urgent
        // buttons differ only in EventLeft.
        SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.EventArea;
        SingletonMonoBehaviour<QuestfooterControl>.Instance.EventLeft = false;
        SingletonMonoBehaviour<SubMenu_ADV2_EventSelect>.Instance.setData(6, null);
    }

    /// <summary>
    /// 緊急イベントボタンタッチ処理
    /// </summary>
    public void pushUrgentBtn()
    {

        SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.EventArea;
        SingletonMonoBehaviour<QuestfooterControl>.Instance.EventLeft = true;
        SingletonMonoBehaviour<SubMenu_ADV2_EventSelect>.Instance.setData(6, null);

    }

    /// <summary>
    /// 助っ人リスト画面への移行処理
    /// </summary>
    public void GotoHelperList()
    {
        m_MapManager.setMapCloudEscape();
        // The next submenu is filled with the stage that the stage-select panel stored in the
        // shared stage data, and gets this map's background before the switch.
        m_NextSubMenu.InitButtons(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage);
        m_NextSubMenu.GetComponent<SubMenu_ADV3_Friend>().setBG(m_MapManager.GetCurMapBG);
        M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
    }

    /// <summary>
    /// マップ画面の戻る開始処理
    /// </summary>
    public void pushBackBtn()
    {
        LHDebug.LogWarning("Call Back:" + SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode.ToString());

        // Each mode undoes one step. NormalStage closes the stage list, and closeStageSelect sets
        // the mode back to Non itself. EventArea closes the event list and resets the mode here.
        // EventStage closes the stage list, which sets Non, and then shows the event list again.
        switch (SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode)
        {
            case QuestfooterControl.QuestMenuMode.Non:
                {
                    SingletonMonoBehaviour<QuestfooterControl>.Instance.OnClickADV();
                }
                break;
            case QuestfooterControl.QuestMenuMode.NormalStage:
                {
                    SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(2);
                    SingletonMonoBehaviour<SubMenu_ADV2_StageSelect>.Instance.closeStageSelect();
                }
                break;
            case QuestfooterControl.QuestMenuMode.EventArea:
                {
                    SingletonMonoBehaviour<SubMenu_ADV2_EventSelect>.Instance.closeEventSelect();
                    SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(2);
                    SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.Non;
                }
                break;
            case QuestfooterControl.QuestMenuMode.EventStage:
                {
                    SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(4);
                    SingletonMonoBehaviour<SubMenu_ADV2_StageSelect>.Instance.closeStageSelect();
                    SingletonMonoBehaviour<SubMenu_ADV2_EventSelect>.Instance.show();
                }
                break;
            default:
                break;
        }

    }
}
