/*
 * Fills a panel of deck totals (attack, SP, HP, cost, max cost) and the leader and friend skill
 * texts from a UnitDeck. V_SetData is virtual so subclasses can call it and then add their own
 * fields. The friend skill explanation appears only when the selected friend is followed, and a
 * localized warning is shown otherwise.
 */
using UnityEngine;

public class DeckTotalData : MonoBehaviour
{
    /// <summary>フレンドもんデッキナンバー</summary>
    private const int DECK_FRIEND_POS = 5;

    /// <summary>総合攻撃力ラベル</summary>
    [SerializeField]
    private UILabel m_TotalATK_Label;
    /// <summary>総合防御力ラベル</summary>
    [SerializeField]
    private UILabel m_TotalSP_Label;
    /// <summary>総合ライフラベル</summary>
    [SerializeField]
    private UILabel m_TotalHP_Label;
    /// <summary>総合コストラベル</summary>
    [SerializeField]
    private UILabel m_TotalCost_Label;
    /// <summary>最大コストラベル</summary>
    [SerializeField]
    private UILabel m_MaxCost_Label;
    /// <summary>リーダースキル名</summary>
    [SerializeField]
    protected UILabel m_LeaderSkillName;
    /// <summary>リーダースキル説明</summary>
    [SerializeField]
    protected UILabel m_LeaderSkillExplanat;

    /// <summary>フレンドスキル名</summary>
    [SerializeField]
    protected UILabel m_FriendSkillName;
    /// <summary>フレンドスキル説明</summary>
    [SerializeField]
    protected UILabel m_FriendSkillExplanat;

    // Use this for initialization
    void Awake () {

	}

    // Use this for initialization
    void Start()
    {

    }

    public virtual void V_SetData(UnitDeck deck)
    {
        //デッキから各種情報を受け取る
        //主人公のスキル名を獲得:このデッキのリーダースキル
        m_LeaderSkillName.text = string.Format(deck.Get_L_SkillName_L());
        // The explanation label is hidden when the leader skill ID is 0, but its text is still
        // set.
        m_LeaderSkillExplanat.gameObject.SetActive(deck.Get_L_Skill_ID_L()!=0);
        m_LeaderSkillExplanat.text = string.Format(deck.Get_L_SkillText_L());

        //フレンドのスキル名を獲得
        if (m_FriendSkillExplanat!=null&&m_FriendSkillExplanat.gameObject.activeSelf)
        {
            m_FriendSkillName.text = string.Format(deck.Get_L_SkillName_F());
            if (isFriend(deck))
            {
                m_FriendSkillExplanat.text = string.Format(deck.Get_L_SkillText_F());
            }
            else
            {
                m_FriendSkillExplanat.text = Localization.Get("Deck_FriendSkillWarning");
            }
        }


        //デッキトータルステ獲得
        m_TotalATK_Label.text = deck.m_TotalAtk  .ToString();
        m_TotalSP_Label.text = deck.m_TotalSP  .ToString();
        m_TotalHP_Label.text = deck.m_TotalHP  .ToString();
        m_TotalCost_Label.text = deck.m_TotalCost.ToString();
        // Max cost comes from the user data, not from the deck.
        m_MaxCost_Label.text = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_MaxCost.ToString();
    }

    /// <summary>
    /// 選択中のフレンドがフォロー中かどうか
    /// </summary>
    private bool isFriend(UnitDeck deck)
    {
        // Returns false when no friend is selected, which shows the warning text.
        if (SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData == null)
        {
            return false;
        }
        return SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData.m_IsFollow;
    }

}
