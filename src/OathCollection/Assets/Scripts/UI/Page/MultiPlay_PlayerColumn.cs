/*
 * One player's row in a multiplayer room list, kept in sync over Photon. When created, the row
 * attaches itself to the network manager's UI panel, parks off screen and adds itself to the
 * manager's GetPlayerCharaInfo list. The owner fills the row locally with SetParam or broadcasts
 * it with SendParam. Each Send method sets the local value and sends an RPC to all clients, and
 * every RPC handler acts only when photonView.isMine is false, so the owner never applies its own
 * change twice. Update turns m_ReadyState into label text every frame, and M_PlayerId decides
 * which of the four player-number badges is shown.
 */
using UnityEngine;

public class MultiPlay_PlayerColumn : Photon.MonoBehaviour
{
    const string READY = "準備完了"; 
    const string CANCEL = "準備完了解除"; 
    const string PREPARATION = "準備中";
    const string DECKCHANGE = "デッキ変更中";
    const string NG = "出撃NG";
    /// <summary>
    /// Vertical spacing between rows, in local units, used by PositionChange.
    /// </summary>
    const float PLAYER_COLUMU_HEIGHT = 160;
    public string m_UserId = string.Empty;

    /// <summary>
    /// Stored as an int in m_ReadyState and sent as an int by SendReadyState; the values run from
    /// NONE = 0 to NG = 5.
    /// </summary>
    public enum ReadyState
    {
        NONE = 0,
        READY,
        NOTREADY,
        PREPARATION,    // 準備中
        DECKCHANGE,     // デッキ変更中
        NG,             // NG
    }

    public int m_PlayerId;
    /// <summary>
    /// Every write through this property refreshes the number badges via ChangePlayer_num; writing
    /// m_PlayerId directly does not.
    /// </summary>
    public int M_PlayerId
    {
        get
        {
            return m_PlayerId;
        }
        set
        {
            m_PlayerId = value;
            ChangePlayer_num();
        }
    }
    public int m_PhotonId;

    public UILabel m_PlayerName;
    public ListIcon2 m_CharaIcon;
    public ListIconMomo m_MomongaIcon;

    /// <summary>
    /// Write-only. None, and any value not listed, shows a fixed none text; the listed types show
    /// the localized Detail_TYPE format filled with the type's name.
    /// </summary>
    public CharaMaster.Type M_Type
    {
        set
        {
            switch (value)
            {
                case CharaMaster.Type.None:         // 状態 なし
                default:
                    m_TypeLabel.text = "なし";
                    break;
                case CharaMaster.Type.Strength:         // 状態 力
                case CharaMaster.Type.Attack:           // 状態 技
                case CharaMaster.Type.Recovery:         // 状態 体
                case CharaMaster.Type.Skill:            // 状態 速
                case CharaMaster.Type.Support:          // 状態 心
                case CharaMaster.Type.Strengthening:    // 状態 強
                case CharaMaster.Type.Evolution:        // 状態 超
                case CharaMaster.Type.PlusStrengthening:// 状態 プラス特訓
                case CharaMaster.Type.SkillStrengthening:// 状態 絆
                    m_TypeLabel.text = string.Format(Localization.Get("Detail_TYPE"), CharaMaster.Param.GetTypeName(value));
                    break;
            }
        }
    }

    [SerializeField]
    private UILabel m_TypeLabel;

    public GameObject m_Player_num_1;
    public GameObject m_Player_num_2;
    public GameObject m_Player_num_3;
    public GameObject m_Player_num_4;

    public RoomReadyButton               m_ReadyButton;          // 準備ボタン
    public UILabel                       m_ReadyLabel;           // 準備・キャンセル

    /// <summary>
    /// Starts as NOTREADY, which Update shows as the in-preparation text.
    /// </summary>
    public int m_ReadyState = (int)ReadyState.NOTREADY; // 準備してるか
    /// <summary>
    /// One-based entry order; PositionChange places the row from it.
    /// </summary>
    public int m_RoomCount = 0;                         // 入室順

    private bool m_IsSpriteSet = false;

    void Awake()
    {
        // Reparents first, so the local scale and position set next are relative to the manager's
        // UI panel.
        transform.parent = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_UiPanel.transform;
        Debug.Log("InGameNetWorkManager.Instance.PlayerId " + SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId + " InGameNetWorkManager.Instance.GetPlayerCharaInfo() count " + SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCharaInfo().Count);
        transform.localScale = Vector3.one;
        // An x of 10000 keeps the row off screen until PositionChange runs. y steps down 100 per
        // player id: PlayerId 1 gives 100, 2 gives 0, 3 gives -100.
        transform.localPosition = new Vector3(10000.0f, 100 - (100 * (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId - 1)), 0.0f);
        // Registration happens in Awake, so every row is listed with the manager as soon as it
        // exists, before any parameters arrive.
        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCharaInfo().Add(this);

        m_UserId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;
        // 0 hides all four number badges until a real id is assigned.
        M_PlayerId = 0;
        M_Type = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.CheckDeckCardType();
        m_ReadyState = (int)ReadyState.NOTREADY;
    }

    void Update()
    {
        // Unity's overloaded comparison makes this false once the object has been destroyed.
        if (this != null)
        {
            // Only NOTREADY and DECKCHANGE have their own text; NONE, READY, PREPARATION, NG and
            // any other value all show the ready text.
            if (m_ReadyState == (int)ReadyState.NOTREADY)
            {
                m_ReadyLabel.text = PREPARATION;    // 編成中
            }
            else if (m_ReadyState == (int)ReadyState.DECKCHANGE)
            {
                m_ReadyLabel.text = DECKCHANGE;    // デッキ変更中
            }
            else
            {
                m_ReadyLabel.text = READY;      // 準備完了、準備完了解除
            }
        }
    }

    void PositionChange()
    {
        // An x of 0 brings the row on screen, and rows stack 160 units apart: m_RoomCount 1 gives
        // y 0, 2 gives -160, 3 gives -320. A count of 0 would place the row at +160.
        transform.localPosition = new Vector3(0.0f, -(PLAYER_COLUMU_HEIGHT * (m_RoomCount - 1)), 0.0f);
    }

    /// <summary>
    /// 配置整列する
    /// </summary>
    public void Sort()
    {
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        PositionChange();
    }

    /// <summary>
    /// Fills the row directly on this client, with no RPC and no repositioning. charaDatas needs at
    /// least one element, since its first card supplies the icon id and level, while M_charaDATA
    /// comes from the first card of the locally selected deck.
    /// </summary>
    public void SetParam(string userId, int idx, string name, int p_id, int photonId, CharaMaster.Type type, CommonDataManager.cls_OneCardData[] charaDatas, CommonDataManager.cls_Data_Momonga monData, int roomCount)
    {
        int selectNo = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
        string id = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards(selectNo, 0);
        CommonDataManager.cls_OneCardData charaData =  SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(id);

        LHDebug.Log("##### p_id " + p_id + " name " + name + " userId "+ userId);

        m_UserId = userId;
        m_PhotonId = photonId;
        M_PlayerId = p_id;
        m_PlayerName.text = name;
        m_CharaIcon.SetCharaParam_No_ID(idx, charaDatas[0].m_CardMaster_ID);
        m_CharaIcon.M_charaDATA = charaData;
        m_CharaIcon.SetCharaParam_LV(charaDatas[0].M_LV);
        m_RoomCount = roomCount;

        m_MomongaIcon.SetMomongaId(monData.M_MomongaId);

        M_Type = type;
        m_IsSpriteSet = true;
    }
    /// <summary>
    /// 部屋出て自分のRoomPlayerのオブジェクトを削除する
    /// </summary>
    public void PlayerLeaveRoom()
    {
        // Ignored while taps are blocked; otherwise the manager handles leaving, keyed by this
        // row's user id.
        if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsTap == false)
        {
            return;
        }

        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerLeaveRoom(m_UserId);
        LHDebug.Log("########### PlayerLeaveRoom  m_UserId " + m_UserId +" M_PlayerId "+ M_PlayerId + " m_PhotonId" + m_PhotonId);
    }

    /// <summary>
    /// 自分の情報を相手に送信
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="name"></param>
    /// <param name="p_id"></param>
    public void setPlayerStatus(int idx, string name, int p_id, int photonId)
    {
        photonView.RPC("RPCSendParam", PhotonTargets.All, new object[] { idx, name, p_id, photonId });
    }
    [RPC]
    void RPCSendParam(string _userId, int _idx, string _name, int _p_id, int _photonId, string _type, string _charaDatas, string _monData, int _m_id, int _roomCount)
    {
        if (photonView.isMine == false)
        {
            string token = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken;
            CommonDataManager.cls_OneCardData[] cDatas = NetworkPacker.Unpack<CommonDataManager.cls_OneCardData[]>(_charaDatas, token, NetworkPacker.Type.MsgPack);
            CommonDataManager.cls_Data_Momonga mDatas = NetworkPacker.Unpack<CommonDataManager.cls_Data_Momonga>(_monData, token, NetworkPacker.Type.MsgPack);

            int selectNo = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
            string id = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards(selectNo, 0);
            CommonDataManager.cls_OneCardData charaData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(id);


            m_UserId = _userId;
            m_PhotonId = _photonId;
            M_PlayerId = _p_id;
            m_PlayerName.text = _name;
            // The icon id and level come from the sender's first card, so the unpacked array must
            // not be empty.
            m_CharaIcon.SetCharaParam_No_ID(_idx, cDatas[0].m_CardMaster_ID);
            m_CharaIcon.M_charaDATA = cDatas[0];
            m_CharaIcon.SetCharaParam_LV(cDatas[0].M_LV);
            m_RoomCount = _roomCount;
            LHDebug.Log("########## mDatas.M_MomongaId " + mDatas.M_MomongaId + " m_id " + _m_id);
            m_MomongaIcon.SetMomongaId(mDatas);
            // Enum.Parse throws if this client does not know the type name.
            M_Type = (CharaMaster.Type)System.Enum.Parse(typeof(CharaMaster.Type), _type);

            // Both branches reset scale and position; m_IsSpriteSet is true only when the local
            // PlayerId is above 0.
            if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId > 0)
            {
                transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                PositionChange();
                m_IsSpriteSet = true;
            }
            else
            {
                transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                PositionChange();
                LHDebug.Log("########## RPCSendParam  m_UserId " + m_UserId);
                m_IsSpriteSet = false;
            }

            LHDebug.Log("##### RPCSendParam  p_id " + _p_id + " name " + _name + " userId " + _userId + " m_IsSpriteSet " + m_IsSpriteSet );
        }
    }

    /// <summary>
    /// Does nothing without a connection. Otherwise it positions the row, clears m_IsSpriteSet when
    /// the local PlayerId is 0 or less, and packs the card array and momonga data with the room
    /// token. It then sends all values to every client, with the type sent as its name. The owner's
    /// own fields are not filled here, and the RPC handler skips the owner.
    /// </summary>
    public void SendParam(string userId, int idx, string name, int p_id, int photonId, CharaMaster.Type type, CommonDataManager.cls_OneCardData[] charaDatas_, CommonDataManager.cls_Data_Momonga monData_, int roomCount)
    {
        if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
        {
            return;
        }

        if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId > 0)
        {
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            PositionChange();
        }
        else
        {
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            PositionChange();
            m_IsSpriteSet = false;
        }
        

        string token = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken;
        string charaDatasPacker= NetworkPacker.Pack(charaDatas_, token, NetworkPacker.Type.MsgPack);
        string monDataPacker = NetworkPacker.Pack(monData_, token, NetworkPacker.Type.MsgPack);

        // The order must match RPCSendParam: userId, idx, name, p_id, photonId, type name, packed
        // cards, packed momonga data, momonga id, roomCount.
        photonView.RPC("RPCSendParam", PhotonTargets.All,
        new object[] { userId, idx, name, p_id, photonId, type.ToString(), charaDatasPacker, monDataPacker, monData_.M_MomongaId, roomCount});
    }

    /// <summary>
    /// 比較用のPhotonIdを送る
    /// </summary>
    /// <param name="id"></param>
    [RPC]
    void RPCSendPhotonId(int id)
    {
        if (photonView.isMine == false)
        {
            m_PhotonId = id;
        }
    }
    /// <summary>
    /// Same pattern as the other Send methods: nothing happens without a connection, the local
    /// value is set before the RPC, and the handler ignores the owner's copy.
    /// </summary>
    public void SendPhotonId(int id)
    {
        if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
        {
            return;
        }

        m_PhotonId = id;
        photonView.RPC("RPCSendPhotonId", PhotonTargets.All, new object[] { id });
    }

    /// <summary>
    /// 入室順を送る
    /// </summary>
    /// <param name="id"></param>
    [RPC]
    void RPCSendRoomCount(int id)
    {
        if (photonView.isMine == false)
        {
            m_RoomCount = id;
        }
    }
    public void SendRoomCount(int id)
    {
        if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
        {
            return;
        }

        m_RoomCount = id;
        photonView.RPC("RPCSendRoomCount", PhotonTargets.All, new object[] { id });
    }

    /// <summary>
    /// 準備完了状態を送る
    /// </summary>
    /// <param name="state"></param>
    [RPC]
    void RPCSendReadyState(int state)
    {
        if (photonView.isMine == false)
        {
            m_ReadyState = state;
        }
    }
    /// <summary>
    /// state is an int ReadyState value; remote rows show it on their next Update.
    /// </summary>
    public void SendReadyState(int state)
    {
        if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
        {
            return;
        }

        m_ReadyState = state;
        photonView.RPC("RPCSendReadyState", PhotonTargets.All, new object[] { state });
    }

    /// <summary>
    /// 比較用のPlayerIdを送る
    /// </summary>
    /// <param name="id"></param>
    [RPC]
    void RPCSendParam_CulumPlayerId(int id)
    {
        if (photonView.isMine == false)
        {
            M_PlayerId = id;
        }
    }
    public void SendParam_CulumPlayerId(int id)
    {
        if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
        {
            return;
        }

        M_PlayerId = id;
        photonView.RPC("RPCSendParam_CulumPlayerId", PhotonTargets.All, new object[] { id });
    }

    /// <summary>
    /// プレイヤーリストの属性タイプを送る
    /// </summary>
    /// <param name="id"></param>
    [RPC]
    void RPCSendParam_CulumDeckType(int id)
    {
        if (photonView.isMine == false)
        {
            M_Type = (CharaMaster.Type)id;
        }
    }
    /// <summary>
    /// Both the local type and the broadcast int come from CheckDeckCardType, and receivers cast
    /// the int back to CharaMaster.Type.
    /// </summary>
    public void SendParam_CulumDeckType(int id)
    {
        if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
        {
            return;
        }

        M_Type = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.CheckDeckCardType();
        photonView.RPC("RPCSendParam_CulumDeckType", PhotonTargets.All, new object[] { (int)SingletonMonoBehaviour<InGameNetWorkManager>.Instance.CheckDeckCardType() });
    }

    /// <summary>
    /// Hides all four badges, then shows the one for an id of 1 to 4. An id of 0 leaves all of them
    /// hidden, and any other id is logged as an error.
    /// </summary>
    private void ChangePlayer_num()
    {
        LHDebug.Log("######## ChangePlayer_num");
        m_Player_num_1.gameObject.SetActive(false);
        m_Player_num_2.gameObject.SetActive(false);
        m_Player_num_3.gameObject.SetActive(false);
        m_Player_num_4.gameObject.SetActive(false);

        switch (m_PlayerId)
        {
            case 0:
                break;
            case 1:
                m_Player_num_1.gameObject.SetActive(true);
                break;
            case 2:
                m_Player_num_2.gameObject.SetActive(true);
                break;
            case 3:
                m_Player_num_3.gameObject.SetActive(true);
                break;
            case 4:
                m_Player_num_4.gameObject.SetActive(true);
                break;
            default:
                LHDebug.LogError("out of m_PlayerId is "+ m_PlayerId);
                break;
        }
    }

    /// <summary>
    /// A deck change starts only when taps are allowed and this row is in NOTREADY; a row in any
    /// other state is ignored.
    /// </summary>
    public void DeckChange()
    {
        LHDebug.Log("######## DeckChange");
        if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsTap == false) return;
        if (m_ReadyState != (int)ReadyState.NOTREADY) return;
        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.DeckChangeDispSwitching(m_UserId, true);
    }
}
