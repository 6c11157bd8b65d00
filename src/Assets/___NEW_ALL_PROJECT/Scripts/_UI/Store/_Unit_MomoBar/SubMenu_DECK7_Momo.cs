/*
 * Lets the player pick one momonga per unit deck and send the picks to the server. It keeps two
 * per-deck lists of momonga ids: m_MomoID_New holds the edits in progress, indexed by deck number,
 * and m_MomoID_Rev holds the ids loaded on entry. Clicking an icon writes its id into m_MomoID_New
 * at the selected deck, pushes it into that deck's display data and moves the highlight. On
 * leaving, the two lists are compared element by element, and a difference opens a save-or-discard
 * popup. Saving sends deck entries 0 to 4 over the network and stores them locally only on
 * success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニット　ユニット編成　モモンガ選択
/// </summary>
public class SubMenu_DECK7_Momo : SubMenu_DECK
{
    [SerializeField]
    List<int> m_MomoID_New;

    [SerializeField]
    List<int> m_MomoID_Rev;

    [SerializeField]
    public GameObject m_ItemPrefab;

    [SerializeField]
    public UIGrid m_ItemGrid;

    [SerializeField]
    public List<GameObject> m_ItemList;

    [SerializeField]
    GameObject m_ResultWindowPrefs;

    ShopResultPopupWindow m_ResultWindow;

    // Start Awakeよりも前に呼び出される
    protected override void Awake()
    {
        base.Awake();
    }

    // 初期処理
    protected override void Start()
    {
        base.Start();

        // Refreshes the highlight whenever the shown deck changes, since the highlighted icon
        // depends on M_SelectDeck.
        m_DeckMarker.SetDeckChangeDel(delegate { MomoIconInfoOverride(); });
    }

    public override void InitButtons(int stageNo)
    {
        base.InitButtons(stageNo);

        // Creates one icon per master row, skipping the row with id 0; icons for momonga not yet
        // acquired are created inactive so PreProcess can show them later.
        foreach (MomongaMaster.Param n in DataLoader.GetMasterData<MomongaMaster>().sheets[0].list)
        {
            if (n.MomongaId == 0) { continue; }

            GameObject obj = NGUITools.AddChild(m_ItemGrid.gameObject, m_ItemPrefab);
            m_ItemList.Add(obj);
            obj.name = ("Momonga" + n.MomongaId.ToString());
            obj.SetActive(SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(n.MomongaId).M_IsAcquired);

            ListIconMomo icon = obj.GetComponent<ListIconMomo>();

            // Copied into a local so each click handler keeps its own row's id.
            int momoId = n.MomongaId;
            icon.SetMomongaId(momoId);
            icon.AddClickSingleEvent((ListIcon2 clickedIcon) => { MomoChange(momoId); MomoIconInfoOverride(); });
        }

        MomoIconInfoOverride();

        m_ItemGrid.Reposition();
    }

    protected override void V_SetChangeBeforChara(UnitDeck deck, ListIcon2 icon)
    {
    }

    protected override IEnumerator IE_ButtonDataChangeDeck()
    {
        // Reloads both lists from stored data before the base coroutine runs, so unsaved picks are
        // dropped and the exit comparison starts out equal.
        m_MomoID_New = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetDeckMomongaNoList();
        m_MomoID_Rev = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetDeckMomongaNoList();
        yield return StartCoroutine(base.IE_ButtonDataChangeDeck());
    }

    protected override void V_FriendDataChange(int deck_cnt, int card_cnt)
    {
        // If the first cast fails, nothing is changed; if only the second fails, the deck view
        // already shows the new id while the totals keep the old one.
        DeckMomoDeck _MomoDeck = m_UnitDeck[deck_cnt] as DeckMomoDeck;

        if (_MomoDeck == null)
        {
            Debug.LogError(" _MomoDeck == null ");
            return;
        }

        _MomoDeck.SetMomonga(m_MomoID_New[deck_cnt]);

        DeckMomoTotalData _DeckMomoTotalData = m_DeckTotalData[deck_cnt] as DeckMomoTotalData;

        if (_DeckMomoTotalData == null)
        {
            Debug.LogError(" _DeckMomoTotalData == null ");
            return;
        }

        _DeckMomoTotalData.SetMomonga(m_MomoID_New[deck_cnt]);
    }

    public  override void PreProcess()
    {
        base.PreProcess();

        // Same reload as on deck change, so re-entering the menu discards earlier unsaved picks.
        m_MomoID_New = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetDeckMomongaNoList();
        m_MomoID_Rev = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetDeckMomongaNoList();

        SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._18_MULTI_UNIT_SELECT);

        // Visibility is rechecked on every entry because acquisition can change after the icons
        // were built.
        foreach (GameObject obj in m_ItemList)
        {
            ListIconMomo icon = obj.GetComponent<ListIconMomo>();
            obj.SetActive(SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(icon.M_MomongaID).M_IsAcquired);
        }

        m_ItemGrid.Reposition();

        MomoIconInfoOverride();
    } 

    public override IEnumerator MenuExitConfirm(System.Action<bool> retEvent, System.Action endEvent)
    {
        // The lists count as equal only with the same count and the same id at every index; for
        // example New [3,1,0,0,0] against Rev [2,1,0,0,0] differs at index 0 and opens the popup.
        bool b_CompareTo = true;

        if (m_MomoID_New.Count == m_MomoID_Rev.Count)
        {
            for (int i = 0; i < m_MomoID_New.Count; i++)
            {
                if (m_MomoID_New[i] != m_MomoID_Rev[i])
                {
                    b_CompareTo = false;
                    break;
                }
            }
        }
        else
        {
            b_CompareTo = false;
        }

        if (b_CompareTo)
        {
            // With no change, both sequences end at once and no window is created.
            retEvent(true);
            endEvent();
            yield break;
        }

        GameObject obj = NGUITools.AddChild(gameObject, m_ResultWindowPrefs);
        ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();

        // Both buttons end the system button and SubMenu_DECK sequences; only the first also sends
        // the edited ids.
        resultWindow.showTwoBtnWindow(Localization.Get("Deck_Warning_2_1"), Localization.Get("Deck_Warning_2_2")
            ,
            delegate 
            {
                retEvent(true); // システムボタンのシーケンスを終わらす
                endEvent(); // SubMenu_DECKのシーケンスを終わらす 
                MomoChangeUpdate(); 
            },
            delegate { retEvent(true); endEvent(); }
            ,
            false);

        yield return null;
    }

    public void MomoChange(int _MomoId) 
    {
        // The id goes into the slot of the currently selected deck, so m_MomoID_New must have an
        // entry for that deck index.
        int no = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
        m_MomoID_New[no] = _MomoId;
        V_FriendDataChange(no, 0);
    }

    public void MomoIconInfoOverride()
    {
        int no = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck; 
        int _MomoID = m_MomoID_New[no];
       
        // Icons whose id matches the selected deck's momonga get the selected view, and every
        // other icon is cleared.
        foreach(GameObject obj in m_ItemList)
        {
            ListIconMomo icon = obj.GetComponent<ListIconMomo>();

            if (icon.M_MomongaID == _MomoID)
            {
                icon.InfoViewSelectd_3();
            }
            else
            {
                icon.Info_OFF();
            }
        }
    }

    public void MomoChangeUpdate()
    {
        MultiPlayUnitNetWork request = new MultiPlayUnitNetWork();
        // The loading effect is ended in the callback whatever the result.
        LoadEffectManager.Instance.startConnect(0);

        // Sends the first five entries, so m_MomoID_New needs at least five elements; local stored
        // data is updated for every index only when the server reports no error.
        request.StartNNwCmd_MultiplayunitDeckset(
        m_MomoID_New[0],
        m_MomoID_New[1],
        m_MomoID_New[2],
        m_MomoID_New[3],
        m_MomoID_New[4],
        delegate(NetworkManager.Result result)
        {

            LoadEffectManager.Instance.endConnect();
            if (result.Error == NetworkError.NoError)
            {
                for (int i = 0; i < m_MomoID_New.Count; i++)
                {
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.SetDeckMomongaNo(i, m_MomoID_New[i]);
                }
            }
        });
    }

    public void OnClickDecision()
    {
        MomoChangeUpdate();
        // The snapshot is copied right after sending, before the reply arrives, so a later exit
        // check sees no change even if the request fails.
        m_MomoID_Rev = new List<int>(m_MomoID_New.ToArray());
        M_MainMenu.BackMenu();
    }
}
