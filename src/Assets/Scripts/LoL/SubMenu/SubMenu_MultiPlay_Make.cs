/*
 * Runs the multiplayer room screen. On enable it shows either the host or the guest private-room
 * checkbox, based on m_StageData.m_IsHost. It seeds that checkbox from IsCreateRoomVisible and
 * registers a network callback that keeps it in sync; OnDisable removes the callback. PreProcess
 * starts loading up to three submenu prefabs. PreProcess_Wait connects and creates or joins the
 * room, then waits for stage info, fills the quest name, waits for the deck to be fixed and calls
 * endEvent. The order buttons go through SelectOrder, which either requests another player's
 * character info or warns before the player's own setup is released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CybeVex;
/// <summary>
/// ゲームメニュー：マルチプレイ;
/// </summary>
public class SubMenu_MultiPlay_Make : SubMenuBase
{
    /// <summary>
    /// Each prefab that is set here is instantiated in PreProcess into the matching m_button_N
    /// field; a null prefab is skipped.
    /// </summary>
    [SerializeField]
    private GameObject m_button_1_prefab;

    [SerializeField]
    private GameObject m_button_2_prefab;

    [SerializeField]
    private GameObject m_button_3_prefab;

    /// <summary>
    /// This stays null until the IE_MenuLoad callback has run, and OnPushButton1 reads it directly.
    /// </summary>
    GameObject m_button_1;

    GameObject m_button_2;

    GameObject m_button_3;

    /// <summary>
    /// SubMenuChange switches to this menu after the RoomExit fade, so it must be assigned in the
    /// inspector.
    /// </summary>
    public SubMenuBase m_ExitRoomSubMenu;

    [SerializeField]
    public GameObject m_PlayerColum;

	public UILabel m_QuestName;

    /// <summary>
    /// ホスト表示用チェックボックス 
    /// </summary>
    [SerializeField]
    private GameObject m_HostBtn;

    /// <summary>
    /// ゲスト表示用チェックボックス 
    /// </summary>
    [SerializeField]
    private GameObject m_GuestBtn;

    /// <summary>
    /// This holds the toggle inside whichever checkbox OnEnable picked. The delegate registered
    /// with the network manager writes to it.
    /// </summary>
    UIToggle m_UIToggle;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
    }

    /// <summary>
    /// 有効化されたとき
    /// </summary>
    protected override void OnEnable()
    {
        // isActive is fixed at true, so each comparison below reduces to the plain bool. For
        // example, with m_IsHost true the host button is shown and the guest button is hidden.
        bool isActive = true;
        if (CommonDataManager.Instance.m_StageData.m_IsHost)
        {
            m_UIToggle = m_HostBtn.GetComponentInChildren<UIToggle>();   
        }
        else
        {
            m_UIToggle = m_GuestBtn.GetComponentInChildren<UIToggle>();
        }
        // The value is the inverse of IsCreateRoomVisible: a visible room leaves the box
        // unchecked. PushPrivate sends the checked state as the private flag.
        m_UIToggle.value = !(InGameNetWorkManager.Instance.IsCreateRoomVisible == isActive);
        m_HostBtn.SetActive(CommonDataManager.Instance.m_StageData.m_IsHost == isActive);
        m_GuestBtn.SetActive(!(CommonDataManager.Instance.m_StageData.m_IsHost == isActive));
        // The callback is registered on every enable and removed in OnDisable, so only the active
        // screen's toggle receives updates.
        InGameNetWorkManager.Instance.setActBtnDel(
            delegate(bool b)
        {
            m_UIToggle.value = b;
        });
    }
    /// <summary>
    /// 無効化
    /// </summary>
    protected override void OnDisable()
    {
        // 毎回削除する
        InGameNetWorkManager.Instance.DelActBtnDel();
    }

    /// <summary>
    /// メニュー表示前の処理
    /// </summary>
    public override void PreProcess()
    {
        base.PreProcess();
        // Each load runs as its own coroutine, so PreProcess returns before the m_button fields
        // are filled.
        if (m_button_1_prefab != null)
        {
            StartCoroutine(IE_MenuLoad(m_button_1_prefab, new Action<GameObject>(ret =>
            { m_button_1 = ret; })));
        }

        if (m_button_2_prefab != null)
        {
            StartCoroutine(IE_MenuLoad(m_button_2_prefab, new Action<GameObject>(ret =>
            { m_button_2 = ret; })));
        }

        if (m_button_3_prefab != null)
        {
            StartCoroutine(IE_MenuLoad(m_button_3_prefab, new Action<GameObject>(ret =>
            { m_button_3 = ret; })));
        }
    }

    public override void PostProcess()
    {
        base.PostProcess();
    }

    public override IEnumerator PreProcess_Wait(Action endEvent)
    {
        // Only the Create and In types go through Connect; any other type goes straight to waiting
        // for stage info.
        InGameNetWorkManager.ConnectType type = InGameNetWorkManager.Instance.ConnectType_;

        switch (type)
        {
            case InGameNetWorkManager.ConnectType.Create:
            case InGameNetWorkManager.ConnectType.In:
                {
                    //接続処理
                    Debug.Log("########## MultiPlay_Make  PreProcess_Wait  Connect Start");
                    yield return StartCoroutine(Connect());
                    Debug.Log("########## MultiPlay_Make  PreProcess_Wait  Connect End");
                    break;
                }
            default:
                {
                    break;
                }
        }
        // This is polled once per frame until IsSetStageInfo becomes true, with no time limit.
        bool end = false;
        //待つ
        while (!end)
        {
            if (InGameNetWorkManager.Instance.IsSetStageInfo)
            {
                end = true;
            }
            // ﾌﾚｰﾑ待ち 
            yield return null;
        }
        // クエスト名をできれば設定する（ロビー側で指定したステージIDを検索してクエスト名を表示する
        List<NwDataMultiStageInfo> list = new List<NwDataMultiStageInfo>(CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA);
        // The entry whose _00 equals the selected stage master id supplies the label from its _03.
        NwDataMultiStageInfo ret = list.Find(n => n._00 == CommonDataManager.Instance.m_StageData.m_SelectStageMasterId);
        if (ret != null)
        {
            m_QuestName.text = ret._03;
        }
        else
        {
            // This fixed text is shown when no stage entry matches the selected id.
            m_QuestName.text = "_STAGE_ER_";
        }
        //デッキ確定
        yield return StartCoroutine(InGameNetWorkManager.Instance.DeckChangeWait());
        //終了
        if (endEvent != null)
        {
            endEvent();
        }
        yield return null;
    }


    public override void MenuInEnd()
    {
        base.MenuInEnd();
    }

    public override void InitButtons(int stageNo)
    {
    }

    /// <summary>
    /// 非公開に設定しました
    /// </summary>
    /// <param name="tog"></param>
    public void PushPrivate(UIToggle tog)
    {
        // The checked state is sent as-is: checked means private.
        InGameNetWorkManager.Instance.SendIsRoomPrivate(tog.value);
    }

    /// <summary>
    /// GameStartボタン押下
    /// </summary>
    public void OnPushButton_GameStart()
    {
        InGameNetWorkManager.Instance.GameStart();
    }

    /// <summary>
    /// 1ボタンを押した
    /// </summary>
    public void OnPushButton1()
    {
        // Setting the previous menu to this submenu before switching gives the opened menu a
        // return target.
        m_button_1.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
        MainMenu.Instance.MenuChange(m_button_1);
    }

    /// <summary>
    /// 2ボタンを押した
    /// </summary>
    public void OnPushButton2()
    {
        m_button_2.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
        MainMenu.Instance.MenuChange(m_button_2);
    }

    /// <summary>
    /// 3ボタンを押した
    /// </summary>
    public void OnPushButton3()
    {
        m_button_3.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
        MainMenu.Instance.MenuChange(m_button_3);
    }

    /// <summary>
    /// Each of the four order buttons forwards a fixed slot number from 1 to 4 to SelectOrder.
    /// </summary>
    public void OnPushOrderButton1(GameObject obj)
    {
        SelectOrder(1);
    }

    public void OnPushOrderButton2(GameObject obj)
    {
        SelectOrder(2);
    }

    public void OnPushOrderButton3(GameObject obj)
    {
        SelectOrder(3);
    }

    public void OnPushOrderButton4(GameObject obj)
    {
        SelectOrder(4);
    }

    /// <summary>
    /// YES
    /// </summary>
    void ActionYES()
    {
        // This runs when the warning dialog is confirmed. It sends the player's own user id with 0
        // in place of a slot number.
        string userId = InGameNetWorkManager.Instance.UserId;
        InGameNetWorkManager.Instance.SelectOrderPlyaerCharaInfo(userId, 0);
        LHDebug.Log("SelectOrder4");
    }

    /// <summary>
    /// ACTION（NO)
    /// </summary>
    void ActionNO()
    {
        LHDebug.Log("ActionNO");
    }

    /// <summary>
    /// どのキャラクター(selectid）を選択したか
    /// </summary>
    void SelectOrder(int selectId)
    {
        // With no manager, or in offline mode, nothing is sent and only the final log runs.
        if (InGameNetWorkManager.Instance != null && !InGameNetWorkManager.Instance.IsOfflineMode())
        {
            // Taps while IsTap is false, or while disconnected, are dropped without logging.
            if (!InGameNetWorkManager.Instance.IsTap)
            {
                return;
            }
            if (!InGameNetWorkManager.Instance.IsConnected())
            {
                return;
            }

            string userId = InGameNetWorkManager.Instance.UserId;
            int playerId = InGameNetWorkManager.Instance.PlayerId;

            // φ(`皿´) ﾌﾑﾑ 
            // 選んだプレイヤーのキャラクター情報一覧を要求 
            if (selectId != playerId)
            {
                // Example: with PlayerId 2, tapping slot 3 requests slot 3's character info, while
                // tapping slot 2 takes the else branch and shows the dialog.
                InGameNetWorkManager.Instance.SelectOrderPlyaerCharaInfo(userId, selectId);
                LHDebug.Log("SelectOrder1  selectId " + selectId);
            }
            else
            {
                // Touching the player's own slot does not send anything yet. It opens a dialog,
                // and only ActionYES sends the request.
                LHDebug.Log("SelectOrder3  selectId " + selectId);
                // 自分のキャラを触るとキャラ編成が解除される事をView 
                DialogWindow.Instance.MultiRemoveWarning(ActionYES, ActionNO);
                LHDebug.Log("SelectOrder5  selectId " + selectId);
            }
        }
        // This is reached on every path except the two early returns above.
        LHDebug.Log("SelectOrder2  selectId " + selectId);
    }

    /// <summary>
    /// 接続待ち
    /// </summary>
    /// <returns></returns>
    public IEnumerator Connect()
    {
        // The first loop waits, one frame at a time, until the scene state is Lobby or RoomWait
        // and the connection is up.
        bool ret = false;
        // 待つ　かつ
        while (!ret)
        {
            InGameNetWorkManager.SceneState state = InGameNetWorkManager.Instance.NetWorkSceneState;
            if (state == InGameNetWorkManager.SceneState.Lobby ||
                state == InGameNetWorkManager.SceneState.RoomWait)
            {
                if (InGameNetWorkManager.Instance.IsConnected())
                {
                    ret = true;
                }
            }
            // ﾌﾚｰﾑ待ち 
            yield return null;
        }

        // Create requests a new room; In only waits for the room it is joining to exist.
        InGameNetWorkManager.ConnectType type = InGameNetWorkManager.Instance.ConnectType_;

        switch (type)
        {
            case InGameNetWorkManager.ConnectType.Create:
                {
                    //部屋生成
                    InGameNetWorkManager.Instance.CreateRoom();
                    break;
                }
            case InGameNetWorkManager.ConnectType.In:
                {
                    break;
                }
            default:
                {
                    break;
                }
        }
        // The flag is reused for the second loop, which waits until IsMyRoomExist reports true.
        // Neither loop has a time limit.
        ret = false;
        // 待つ　かつ
        while (!ret)
        {
            if (InGameNetWorkManager.Instance.IsMyRoomExist())
            {
                ret = true;
            }
            yield return null;
        }
    }

    // 自分と戦う部屋を退室しホストとして次の部屋を作る。
    public void RoomExit()
    {
        // After a 0.5 second black fade, SubMenuChange moves to m_ExitRoomSubMenu.
        if (InGameNetWorkManager.Instance.IsConnected() && InGameNetWorkManager.Instance != null && !InGameNetWorkManager.Instance.IsOfflineMode())
        {
            Action ms = () =>
                {
                    LHDebug.Log("OnPushButtonBack()");
                    SubMenuChange();
                };
            MainMenu.Instance.FadeOut_Black(0.5f, ms);
        }

    }

    public void SubMenuChange()
    {
        MainMenu.Instance.MenuChange( m_ExitRoomSubMenu.gameObject );
    }

    public void OnDeckChange()
    {
        // Taps while IsTap is false are ignored; otherwise the base class's m_NextSubMenu is
        // opened.
        if (!InGameNetWorkManager.Instance.IsTap)
        {
            return;
        }
        MainMenu.Instance.MenuChange(m_NextSubMenu.gameObject);
    }
}
