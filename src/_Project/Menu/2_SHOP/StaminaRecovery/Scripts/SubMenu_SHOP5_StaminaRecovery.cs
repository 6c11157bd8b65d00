/*
 * Shows a stamina-recovery window placed in the scene and shows it again each time it reports a
 * result, so recovery is always offered again after an attempt. Its popup registration is cleared
 * on each result and when the screen is left.
 */
using UnityEngine;

public class SubMenu_SHOP5_StaminaRecovery : SubMenuBase
{
    [SerializeField]
    StaminaRecoveryWindow m_STRecoveryWindow;

    public PopupManager m_PopupManager;

    protected override void Awake()
    {
        base.Awake();
        SetPrevMenu(SubMenu_SHOP0_Menu.Instance.SubMenu);
		SubMenu_SHOP0_Menu.Instance.SetButton_5(gameObject);
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void PreProcess()
    {
        base.PreProcess();
        createWindow();

		// update footer message
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(26);
    }

    public override void PostProcess()
    {
        base.PostProcess();

        // Destroys any popup still registered before clearing the registration.
        NGUITools.Destroy(m_PopupManager.popup_window);
        hidePopupManager();
    }

    public override void InitButtons(int stageNo)
    {
    }

    private void createWindow()
    {
        m_STRecoveryWindow.showWindow();
        m_STRecoveryWindow.setPushActBtnDel(cbStaminaRecovery);

        m_STRecoveryWindow.enableBlackBoard = false;
        m_STRecoveryWindow.IsDestroy = false;
    }

    void showPopupManager(GameObject obj)
    {
        m_PopupManager.popup_window = obj;
        SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = m_PopupManager;
    }

    void hidePopupManager()
    {
        m_PopupManager.popup_window = null;
        SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = null;
    }

    /// <summary>
    /// Reopens the window whether or not recovery succeeded, after dropping the popup registration.
    /// </summary>
    private void cbStaminaRecovery(bool is_success)
    {
        //ひとまず強制的に閉じる
        hidePopupManager();

        //request通信が成功しても閉じない
        createWindow();
    }
}
