/*
 * Shows one character's detail card, with its icon, name and four stat items (HP, ATK, SP, SKILL),
 * and handles unlocking and stat level-ups over the network. SetMomoData or OnEnable loads the
 * data and ItemIconUpdate refreshes every widget from it. The stat items report presses back
 * through OnPressItem, OnReleassItem, OnLongPressItem and OnClickItem; a long press fills the
 * shared description panel, and release hides it. Both network actions bracket the request with
 * LoadEffectManager startConnect and endConnect and change local data and the display only when
 * the result has no error.
 */
using UnityEngine;

/// <summary>
/// デッキ詳細 もん制御クラス
/// </summary>
public class DeckMomoList : MonoBehaviour {
    /// <summary> もん説明パネル </summary>
    [SerializeField]
    private DeckMomoItemDescription m_DeckMomoItemDescription;
    /// <summary> もんデータ  </summary>
    [SerializeField]
    private CommonDataManager.cls_Data_Momonga m_Data_Momonga ;
    /// <summary> もんアイコン </summary>
    [SerializeField]
    private ListIconMomo m_MomoIcon;
    /// <summary> もんアイテム  HP</summary>
    [SerializeField]
    private DeckMomoItem m_MomoItem_HP;
    /// <summary> もんアイテム  ATK</summary>
    [SerializeField]
    private DeckMomoItem m_MomoItem_ATK;
    /// <summary> もんアイテム  SP</summary>
    [SerializeField]
    private DeckMomoItem m_MomoItem_SP;
    /// <summary> もんアイテム  SKILL</summary>
    [SerializeField]
    private DeckMomoItem m_MomoItem_SKILL;
    /// <summary> カバーの切り替えオブジェクト </summary>
    [SerializeField]
    private GameObject m_Caber;
    /// <summary> カバーのテキストオブジェクト</summary>
    [SerializeField]
    private GameObject m_CaberText;
    /// <summary> カバーを被ったもんアイコン </summary>
    [SerializeField]
    private ListIconMomo m_CaberMomoIcon;

    [SerializeField]
    private UILabel m_MomoName;

    /// <summary>
    /// 画面表示に必要なデータ
    /// </summary> 
    [SerializeField]
    private GameObject m_ResultWindowPrefs;
    private ShopResultPopupWindow m_ResultWindow;

    // Use this for initialization
    void Awake () {

        // Hands each stat item a reference to this list in Awake, before any Start runs.
        m_MomoItem_HP.SetMomoList(this);
        m_MomoItem_ATK.SetMomoList(this);
        m_MomoItem_SP.SetMomoList(this);
        m_MomoItem_SKILL.SetMomoList(this);
    }

    void Start () {
        
        if(m_DeckMomoItemDescription == null)
        {
            // When no panel was assigned in the inspector, the first one found on this object or a
            // parent is used; SetDescription can replace it later.
            m_DeckMomoItemDescription = GetComponentInParent<DeckMomoItemDescription>();
        }
      

    }

    void OnEnable()
    {
        // Skips the refresh when nothing has been loaded yet or the loaded ID is 0.
        if(m_Data_Momonga == null) return;
        if (m_Data_Momonga.M_MomongaId == 0) return;

        ItemIconUpdate();
    }

    public ListIconMomo M_MomoIcon
    {
        get { return m_MomoIcon;}
    }

    /// <summary>
    /// Loads the character by ID from CommonDataManager and redraws the card at once.
    /// </summary>
    public void SetMomoData(int _MomoId)
    {
        m_Data_Momonga = CommonDataManager.Instance.GetMomongaData(_MomoId);
        ItemIconUpdate();
    }

    public void InfoOff_ALL()
    {
        m_MomoItem_HP.InfoOff();
        m_MomoItem_ATK.InfoOff();
        m_MomoItem_SP.InfoOff();
        m_MomoItem_SKILL.InfoOff();  
    }

    public void SetDescription(DeckMomoItemDescription m_Description)
    {
        m_DeckMomoItemDescription = m_Description;
    }

    void ItemIconUpdate()
    {
        // The cover hides characters not yet acquired, and its text shows only when the total item
        // count is above zero, which is the condition OnClickCaber requires.
        m_Caber.SetActive(!m_Data_Momonga.M_IsAcquired);
        m_CaberText.SetActive(m_Data_Momonga.M_ItemCnt_All>0);

        m_MomoIcon.SetMomongaId(m_Data_Momonga);
        m_CaberMomoIcon.SetMomongaId(m_Data_Momonga);
        m_MomoName.text = m_Data_Momonga.M_MomongaName;
        m_MomoItem_HP.SetParam(m_Data_Momonga, MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_HP);
        m_MomoItem_ATK.SetParam(m_Data_Momonga, MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_ATK);
        m_MomoItem_SP.SetParam(m_Data_Momonga, MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SP);
        m_MomoItem_SKILL.SetParam(m_Data_Momonga, MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SKILL);
    }



    /// <summary>
    /// Unlocks the covered character by sending its ID to the server; on success it marks it
    /// acquired, sets its level to 1 and redraws, so the cover disappears.
    /// </summary>
    public void OnClickCaber()
    {
        // With no items there is nothing to spend, so no request is sent.
        if (m_Data_Momonga.M_ItemCnt_All <= 0) return;

        MultiPlayUnitNetWork MN_UNet = new MultiPlayUnitNetWork();
        LoadEffectManager.Instance.startConnect(0);
        MN_UNet.StartNwCmd_MultiplayunitUnitopen(m_Data_Momonga.M_MomongaId,
            (NetworkManager.Result result) =>
            {
                LoadEffectManager.Instance.endConnect();
                if (result.Error == NetworkError.NoError)
                {
                    m_Data_Momonga.M_IsAcquired = true;
                    m_Data_Momonga.SetLv_1();
                    ItemIconUpdate();
                }
                else
                {
                }
            }
        );
    }


    public void OnPressItem(DeckMomoItem _Item)
    {

    }
    /// <summary>
    /// Releasing any item hides the description panel, whatever state the long press left it in.
    /// </summary>
    public void OnReleassItem(DeckMomoItem _Item)
    {
        m_DeckMomoItemDescription.DescriptionNegative();
    }
    public void OnLongPressItem(DeckMomoItem _Item)
    {
        // Finds the item's text in the first sheet of the item master by matching its ID.
        MomongaItemMaster.Param param = DataLoader.GetMasterData<MomongaItemMaster>().sheets[0].list.Find(n => n.Id == _Item.M_MomoItemId);
        // The text and position are filled on every long press, even when the panel then stays
        // hidden.
        m_DeckMomoItemDescription.SetDescriptionText(_Item.gameObject.transform.position, param.explanation1, param.explanation2, param.explanation3);

        // When the item can be levelled up and the status window is not open, the panel is not
        // shown.
        if(_Item.Is_LvUpOK && !StetasMomonga.Instance.IsOpen )return;

        m_DeckMomoItemDescription.DescriptionActive();
    }

    /// <summary>
    /// A tap on an item that cannot be levelled up plays the touch sound and sends nothing.
    /// </summary>
    public void OnClickItem(DeckMomoItem _Item)
    {

        if (!_Item.Is_LvUpOK)
        {
            _Item.TouchSound();
            return;
        }

        MultiPlayUnitNetWork MN_UNet = new MultiPlayUnitNetWork();
        LoadEffectManager.Instance.startConnect(0);

        int power = 0;

        // Converts the stat type into the server's numbering: HP 1, ATK 2, SP 3, SKILL 4; any
        // other type logs an error and leaves power at 0.
        switch (_Item.m_PowerType)
        {
            case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_HP: power = 1; break;
            case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_ATK: power = 2; break;
            case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SP: power = 3; break;
            case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SKILL: power = 4; break;
            default:
                Debug.LogError("_Item.m_PowerType is Not Match : " + _Item.m_PowerType);
                break;
        }
        MN_UNet.StartNwCmd_MultiplayunitLevelup(m_Data_Momonga.M_MomongaId, power,
        (NetworkManager.Result result) =>
        {
            LoadEffectManager.Instance.endConnect();
            if (result.Error == NetworkError.NoError)
            {
                Debug.Log("!!!!level Up!!!!");

                // The local level is raised only after the server confirms, and the returned
                // difference is handed to the item for display.
                int differ = m_Data_Momonga.AddLv_1(_Item.m_PowerType);
                _Item.Set_LvUp_Diff(differ);
                
                AnimationUtil.NormalOrderPlay(_Item.animation,"MomongaItemLvUp");
                _Item.LvUpSound(); 

                ItemIconUpdate();
                // Also refreshes the footer's deck info so the totals shown elsewhere reflect the
                // new level.
                FooterCntrol.Instance.DeckInfoUpdate();

            }
            else
            {
            }
        }
    );

    }
}
