/*
 * Four-slot order-selection window for an online match; each slot shows either a pick button or a
 * name image. Start runs SelectOrderDispUpdate, which resets every slot to a button and then marks
 * the slots that match players' m_PlayerId. The buttons go through SelectOrder, which only
 * requests a free slot from the network manager. SelectOrderDecision hides the window, records the
 * choice and calls the one registered callback. Offline, or without a manager, both the display
 * update and the requests are skipped.
 */
using UnityEngine;

public class MultiOrderSelectWindow : MonoBehaviour 
{
    // デリゲート
    public delegate void PushActBtnDel();
    /// <summary>
    /// Only one callback is kept; setActOrderBtnDel replaces any earlier one.
    /// </summary>
    PushActBtnDel cb_PushOrderBtnDel;

	void Awake()
    {
	}
	
	// Use this for initialization
	void Start () 
    {
        SelectOrderDispUpdate();
    }
	
    public GameObject[] m_Order1Objects = new GameObject[4];
    public GameObject[] m_Order2Objects = new GameObject[4];
    public GameObject[] m_Order3Objects = new GameObject[4];
    public GameObject[] m_Order4Objects = new GameObject[4];

    // 順番指定する週の更新
    public void SelectOrderDispUpdate()
    {
        if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode()) 
        {
            // Slots are numbered 1 to 4; type 1 shows each button and hides its name image.
            for(int i = 0; i < 4; ++i)
            {
                SelectSwitch(i + 1, 1, null, null);
            }

            for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++) 
            {
                // Id 0 means the player has no slot and is skipped; ids outside 1 to 4 match no
                // case in SelectSwitch.
                if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo() [i].m_PlayerId != 0) 
                {
                    SelectSwitch(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_PlayerId, 0, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo() [i].m_PlayerName, string.Empty);
                }
            }
        }
    }

    // 順番選択
    private void SelectOrder(int selectId)
    {
        if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode()) 
        {
            // The request is dropped while taps are blocked, while disconnected, or when a player
            // already holds selectId, for example slot 2 while some player has m_PlayerId 2.
            if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsTap == false)
            {
                return;
            }
            if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false )
            {
                return;
            }

            for(int i=0;i<SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count;i++)
            {
                if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_PlayerId == selectId )
                {
                    // 既に選択されている
                    return;
                }
            }
            // Nothing changes locally; only this client's UserId and the slot number are sent.
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendSelectOrderConfirmation(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId,selectId);
        }

        LHDebug.Log("SelectOrder2  selectId " +selectId);
    }

    public void SelectOrderDecision(string userId,int selectId)
    {
        // The window is moved away first, and the callback, if set, runs only after the manager
        // has the choice.
        WindowClose();

        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SelectOrderPlyaerCharaInfo(userId,selectId);
        LHDebug.Log("SelectOrder1  selectId " + selectId + " userId "+userId );
        if (cb_PushOrderBtnDel != null)
        {
            cb_PushOrderBtnDel();
        }
    }


    public void setActOrderBtnDel(PushActBtnDel del)
    {
        cb_PushOrderBtnDel = del;

    }

    public void OnPushOrderButton1()
    {
        SelectOrder(1);

    }

    public void OnPushOrderButton2()
    {
        SelectOrder(2);
    }
    public void OnPushOrderButton3()
    {
        SelectOrder(3);
    }
    public void OnPushOrderButton4()
    {
        SelectOrder(4);
    }

    void ActionYES()
    {
        {    
                string userId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;
                // Slot 0 is the value SelectOrderDispUpdate treats as no slot.
                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SelectOrderPlyaerCharaInfo( userId, 0);
                LHDebug.Log("SelectOrder4");
        }
    }
    void ActionNO()
    {
        LHDebug.Log("ActionNO");
    }

    /// <summary>
    /// type 0 hides the button and shows the name image labelled pName, 1 shows only the button,
    /// and 2 or any other value hides both. Element 0 of each array is the button and element 1 is
    /// the name image, whose first child UILabel gets the name.
    /// </summary>
    public void SelectSwitch(int id, int type, string pName,string pType)
    {
        bool enable = false;
        bool isMenimage = false;

        if( type == 0)
        {
            enable = false;
            isMenimage = true;
        }
        else if( type == 1)
        {
            enable = true;
            isMenimage = false;
        }
        else if( type == 2)
        {
            enable = false;
            isMenimage = false;
        }


       
        switch(id)
        {
            case 1:
                m_Order1Objects[0].SetActive(enable);
                m_Order1Objects[1].SetActive(isMenimage);
                if(type == 0)
                {
                    m_Order1Objects[1].GetComponentInChildren<UILabel>().text = pName;
                }
                break;
            case 2:
                m_Order2Objects[0].SetActive(enable);
                m_Order2Objects[1].SetActive(isMenimage);
                if(type == 0)
                {
                    m_Order2Objects[1].GetComponentInChildren<UILabel>().text = pName;
                }
                break;
            case 3:
                m_Order3Objects[0].SetActive(enable);
                m_Order3Objects[1].SetActive(isMenimage);
                if(type == 0)
                {
                    m_Order3Objects[1].GetComponentInChildren<UILabel>().text = pName;
                }
                break;
            case 4:
                m_Order4Objects[0].SetActive(enable);
                m_Order4Objects[1].SetActive(isMenimage);
                if(type == 0)
                {
                    m_Order4Objects[1].GetComponentInChildren<UILabel>().text = pName;
                }
                break;
        }
    }

    public void WindowClose()
    {
        // Hides the window by moving it 3000 units up, so the object stays active.
        this.transform.localPosition = new Vector3(0, 3000.0f, 0);
    }


}
