/*
 * Toggles double-speed play and shows the mode on the button sprite. Awake shows the saved mode
 * and stores the menu button's position. SetButton saves the new mode and sets Time.timeScale to 2
 * or 1. Neither SetButton nor SetFastForward acts during the tutorial.
 */
using UnityEngine;
using CybeVex;

public class FastForwardButton : MonoBehaviour
{
    public Sprite m_OnButton;
    public Sprite m_OffButton;

    private SpriteRenderer m_Button;
    private Vector3 m_Pos;

    void Awake()
    {
        m_Button = GetComponent<SpriteRenderer>();
        if (SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsFastForwardMode)
        {
            m_Button.sprite = m_OnButton;
        }else{
            m_Button.sprite = m_OffButton;
        }

        // The shown position is taken from the menu button, so SetButtonActive(true) moves this
        // button there.
        m_Pos = SingletonMonoBehaviour<InGameManager>.Instance.CardMan.MenuButton.transform.localPosition;
    }

    void Start()
    {
    }
	
	public void SetButton(bool on)
    {
        if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
        {
            return;
        }
        if(on)
        {
            m_Button.sprite = m_OnButton;
        }else
        {
            m_Button.sprite = m_OffButton;
        }

        SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsFastForwardMode = on;
        
        SetFastForward(on);
    }

    public void SetFastForward(bool on)
    {
        if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
        {
            return;
        }
		if (on)
        {
            Time.timeScale = 2;
        }else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Hiding moves the button to y 10000 rather than deactivating it and applies even during the
    /// tutorial; showing is skipped there.
    /// </summary>
    public void SetButtonActive(bool flag)
    {
        if(flag)
        {
            if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
            {
                return;
            }
            transform.localPosition = m_Pos;
        }else
        {
            transform.localPosition = new Vector3(0, 10000, 0);
        }
    }

}
