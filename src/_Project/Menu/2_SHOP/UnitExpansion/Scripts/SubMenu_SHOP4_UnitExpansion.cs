/*
 * Drives the unit-frame expansion screen around a window placed in the scene, showing it on entry
 * and again each time its action button callback fires. On leaving, only a result popup of that
 * window that is still open is destroyed; the popup manager is left untouched.
 */
using UnityEngine;

public class SubMenu_SHOP4_UnitExpansion : SubMenuBase
{
	[SerializeField]
	UnitFrameExpansionWindow m_UnitFrameEXWindow;

	public PopupManager m_PopupManager;

	protected override void Awake()
	{
		base.Awake();
		SetPrevMenu(SubMenu_SHOP0_Menu.Instance.SubMenu);
		SubMenu_SHOP0_Menu.Instance.SetButton_4(gameObject);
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
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(25);
	}

	public override void PostProcess()
	{
		base.PostProcess();

		//確認Boxが残っていたら削除
		if (m_UnitFrameEXWindow != null && m_UnitFrameEXWindow.IsResultOpen)
		{
			// The null check guards the serialized reference before asking whether its result
			// popup is open.
			m_UnitFrameEXWindow.childPopupDestroy();
		}
	}

	public override void InitButtons(int stageNo)
	{
	}

	private void createWindow()
	{
		m_UnitFrameEXWindow.showWindow();
		m_UnitFrameEXWindow.setPushActBtnDel(cbUnitExpansion);

		m_UnitFrameEXWindow.enableBlackBoard = false;
		m_UnitFrameEXWindow.IsDestroy = false;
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

    private void cbUnitExpansion()
    {
        // Shows the window again and re-registers this callback after each expansion action.
        createWindow();
    }
}
