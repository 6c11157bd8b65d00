/*
 * Multiplayer deck-selection submenu that extends SubMenu_DECK with a momonga id per deck. It
 * loads two momonga id lists before the base deck-change routine and writes the per-deck id into
 * each deck and its totals. It skips the exit prompt when both lists still match, and it either
 * confirms the deck online or first connects to Photon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiDeckChange : SubMenu_DECK
{
    [SerializeField]
    public GameObject m_ItemPrefab;
    [SerializeField]
    public UIGrid m_ItemGrid;

    [SerializeField]
    public GameObject m_Description;
    [SerializeField]
    public UILabel m_DescriptionText;

    [SerializeField]
    private List<int> m_MomoID_New;
    [SerializeField]
    private List<int> m_MomoID_Rev;

    /// <summary> ReCalc						
    /// </summary>
    public override void InitButtons(int stageNo)
    {
        base.InitButtons(stageNo);
        m_ItemGrid.Reposition();
    }

    protected override void V_SetChangeBeforChara(UnitDeck deck, ListIcon2 icon)
    { }
    /// <summary>
    /// Both lists come from the same call and are loaded before the base coroutine starts.
    /// </summary>
    protected override IEnumerator IE_ButtonDataChangeDeck()
    {
        Debug.Log("############ IE_ButtonDataChangeDeck");
        m_MomoID_New = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetDeckMomongaNoList();
        m_MomoID_Rev = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetDeckMomongaNoList();

        yield return StartCoroutine(base.IE_ButtonDataChangeDeck());
    }
    /// <summary>
    /// deck_cnt must be a valid index into m_UnitDeck, m_DeckTotalData and m_MomoID_New. A wrong
    /// entry type logs and returns; if only the total entry has the wrong type, the deck itself has
    /// already been updated.
    /// </summary>
    protected override void V_FriendDataChange(int deck_cnt, int card_cnt)
    {
        {
            DeckMomoDeck d = m_UnitDeck[deck_cnt] as DeckMomoDeck;
            if (d == null)
            {
                Debug.LogError(" _MomoDeck == null ");
                return;
            }
            d.SetMomonga(m_MomoID_New[deck_cnt]);

            DeckMomoTotalData t = m_DeckTotalData[deck_cnt] as DeckMomoTotalData;
            if (t == null)
            {
                Debug.LogError(" _DeckMomoTotalData == null ");
                return;
            }
            t.SetMomonga(m_MomoID_New[deck_cnt]);
        }
    }

    /// <summary> 前準備						
    /// </summary>
    public override void PreProcess()
    {
        base.PreProcess();
        SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._18_MULTI_UNIT_SELECT);
        m_ItemGrid.Reposition();
    }

    /// <summary>
    /// The lists count as unchanged only with equal length and the same id at every position: [3,5]
    /// against [3,5] matches, while [5,3] or [3] does not. When unchanged, retEvent runs with true,
    /// endEvent runs, and the routine ends; otherwise it only yields one frame.
    /// </summary>
    public override IEnumerator MenuExitConfirm(System.Action<bool> retEvent, System.Action endEvent)
    {
        bool b_CompareTo = true;

        if (m_MomoID_New.Count == m_MomoID_Rev.Count)
        {
            for (int i = 0; i < m_MomoID_New.Count; i++)
            {
                if (m_MomoID_New[i] != m_MomoID_Rev[i]) { b_CompareTo = false; break; }
            }
        }
        else
        {
            b_CompareTo = false;
        }

        if (b_CompareTo)
        {
            retEvent.Invoke(true);
            endEvent.Invoke();
            yield break;
        }

        yield return null;
    }
    private IEnumerator IE_ButtonDataChangeMomoList()
    {
        yield return null;
    }

    public void DescriptionActive()
    {
        m_Description.SetActive(true);
    }
    public void DescriptionNegative()
    {
        m_Description.SetActive(false);
    }
    public void SetDescriptionText(string _text1, string _text2)
    {
        m_DescriptionText.text = _text1 + "\n" + _text2;
    }

    /// <summary>
    /// Shows the connect effect, then polls each frame until the manager reports a connection or
    /// m_OnFailedToConnectToPhoton. Failure also ends the loop but skips the next screen.
    /// </summary>
    IEnumerator ConnectPhoton()
    {
        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.ConnectPhoton();
        SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0);
        bool ret = false;
        bool notConnect = false;

        while (ret == false)
        {
            if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
            {
                ret = true;
            }
            
            if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_OnFailedToConnectToPhoton)
            {
                ret = true;
                notConnect = true;
            }
            
            yield return null;
        }

        SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();


        if (notConnect == false)
        {
            // The MainMenu coroutine is started on this component, so it stops if this object is
            // disabled; PlayMultPlayWait_IN is chosen only when NextMenu is MultiIn.
            if (MainMenu.NextMenu == MainMenu.MenuMode.MultiIn)
            {
                StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.PlayMultPlayWait_IN());
            }
            else
            {
                StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.PlayMultPlayWait());
            }
        }

    }

    /// <summary>
    /// When already connected for multiplayer, the choice is confirmed through DeckChangeDecision;
    /// otherwise ConnectPhoton connects first, which opens the waiting screen instead of
    /// confirming.
    /// </summary>
    public void PushDecision()
    {
        if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMultiConnect)            
        {
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.DeckChangeDecision();
        }
        else
        {
            StartCoroutine(ConnectPhoton());
        }
        
    }

}
