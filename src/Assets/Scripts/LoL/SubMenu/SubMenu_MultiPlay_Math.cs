/*
 * Multiplayer submenu that instantiates up to three submenu prefabs in PreProcess and opens the
 * matching instance when one of its buttons is pressed. Each opened submenu is given this submenu
 * as its previous menu. Pressing GameStart is forwarded to the network manager.
 */
using System;
using UnityEngine;
using CybeVex;
/// <summary>
/// ゲームメニュー：マルチプレイ;
/// </summary>
public class SubMenu_MultiPlay_Math : SubMenuBase
{
    /// <summary>
    /// A null prefab is skipped in PreProcess, and the matching m_button_N field then stays null.
    /// </summary>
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
        // The component is looked up on every access; the result is null when no SubMenu is
        // attached.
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
        // The loads run as separate coroutines, so the buttons depend on the matching instance
        // having finished loading before they are pressed.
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

    public override void MenuInEnd()
    {
        base.MenuInEnd();
    }

    public override void InitButtons(int stageNo)
    {
    }

    /// <summary>
    /// GameStartボタン押下
    /// </summary>
    public void OnPushButton_GameStart()
    {
        // Starting the game is left entirely to the network manager.
        InGameNetWorkManager.Instance.GameStart();
    }

    /// <summary>
    /// 1ボタンを押した
    /// </summary>
    public void OnPushButton1()
    {
        // The previous menu is set before MenuChange so that the opened submenu can return here.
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
}
