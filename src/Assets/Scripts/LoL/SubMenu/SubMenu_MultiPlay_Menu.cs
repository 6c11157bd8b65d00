/*
 * Entry menu for multiplayer. PreProcess starts loading the create-room and join-room submenus.
 * When the menu finishes appearing with connect type Create or In, Connect waits until both are
 * loaded, the connection is up and the scene state is Lobby. It then opens the create submenu and
 * requests a room, or opens the join submenu. The buttons do the same by hand while connected, and
 * the two back buttons clear the multiplayer state and reload the MainMenu scene after a fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CybeVex;
/// <summary>
/// ゲームメニュー：マルチプレイ;
/// </summary>
public class SubMenu_MultiPlay_Menu : SubMenuBase
{
    [SerializeField]
    private GameObject m_button_1_prefab;

    [SerializeField]
    private GameObject m_button_2_prefab;

    [SerializeField]
    private GameObject m_button_3_prefab;

    GameObject m_button_1;

    GameObject m_button_2;

    GameObject m_button_3;


    /// <summary>
    /// Sについて返します
    /// </summary>
    public SubMenu SubMenu
    {
        // The component is looked up on every access and is null when absent.
        get { return gameObject.GetComponent<SubMenu>() as SubMenu; }
    }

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
    /// メニュー表示前の処理
    /// </summary>
    public override void PreProcess()
    {
        base.PreProcess();
        // PreProcess loads only the first two prefabs, so m_button_3 is not set here.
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
    }

    public override void PostProcess()
    {
        base.PostProcess();
    }

    public override void MenuInEnd()
    {
        base.MenuInEnd();

        // For connect types other than Create and In, nothing happens automatically and the menu
        // waits for a button.
        InGameNetWorkManager.ConnectType type = InGameNetWorkManager.Instance.ConnectType_;

        switch (type)
        {
            case InGameNetWorkManager.ConnectType.Create:
            case InGameNetWorkManager.ConnectType.In:
                {
                    Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                    StartCoroutine(Connect());
                    break;
                }
        }
    }

    public override void InitButtons(int stageNo)
    {
    }

    /// <summary>
    /// ボタン１
    /// </summary>
    public void OnPushButton1()
    {
        // Presses are ignored while disconnected.
        if (InGameNetWorkManager.Instance.IsConnected())
        {
            m_button_1.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
            MainMenu.Instance.MenuChange(m_button_1);
            // The menu switches before CreateRoom is requested, which matches the Create branch of
            // Connect.
            InGameNetWorkManager.Instance.CreateRoom();
        }
    }

    /// <summary>
    /// ボタン２
    /// </summary>
    public void OnPushButton2()
    {
        if (InGameNetWorkManager.Instance.IsConnected())
        {
            m_button_2.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
            MainMenu.Instance.MenuChange(m_button_2);
        }
    }

    /// <summary>
    /// 戻る
    /// </summary>
    public void OnPushButton4()
    {
        if (InGameNetWorkManager.Instance.IsConnected() && InGameNetWorkManager.Instance != null && !InGameNetWorkManager.Instance.IsOfflineMode())
        {
            // This back button clears the multiplayer state without calling LeaveRoom;
            // OnPushButtonBack calls LeaveRoom first.
            InGameNetWorkManager.Instance.MultiClear();

            // Loading the scene inside the fade callback means MainMenu is reloaded only after the
            // 0.5 second fade has finished.
            MainMenu.Instance.FadeOut_Black(0.5f, () => { UnityEngine.Application.LoadLevel("MainMenu"); });
        }
    }
    /// <summary>
    /// 戻る
    /// </summary>
    public void OnPushButtonBack()
    {
        if (InGameNetWorkManager.Instance.IsConnected() && InGameNetWorkManager.Instance != null && !InGameNetWorkManager.Instance.IsOfflineMode())
        {
            LHDebug.Log("OnPushButtonBack()");
            InGameNetWorkManager.Instance.LeaveRoom();
            InGameNetWorkManager.Instance.MultiClear();

			MainMenu.Instance.FadeOut_Black(0.5f, () => { UnityEngine.Application.LoadLevel("MainMenu"); });
        }
    }

    /// <summary>
    /// 接続待ち
    /// </summary>
    /// <returns></returns>
    public IEnumerator Connect()
    {
        bool ret = false;
        // 待つ　かつ
        while (!ret)
        {
            // Both loaded submenus are part of the wait because the switch below dereferences them
            // right away.
            if (m_button_1 != null && m_button_2 != null &&
                InGameNetWorkManager.Instance.IsConnected() &&
               InGameNetWorkManager.Instance.NetWorkSceneState == InGameNetWorkManager.SceneState.Lobby)
            {
                ret = true;
            }
            // ﾌﾚｰﾑ待ち 
            yield return null;
        }

        InGameNetWorkManager.ConnectType type = InGameNetWorkManager.Instance.ConnectType_;

        switch (type)
        {
            // Create repeats what OnPushButton1 does; In repeats OnPushButton2.
            case InGameNetWorkManager.ConnectType.Create:
                {
                    m_button_1.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
                    MainMenu.Instance.MenuChange(m_button_1);
                    InGameNetWorkManager.Instance.CreateRoom();
                    break;
                }
            case InGameNetWorkManager.ConnectType.In:
                {
                    m_button_2.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
                    MainMenu.Instance.MenuChange(m_button_2);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
}
