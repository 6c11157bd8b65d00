/*
 * Extends the deck totals panel with the leader character's name, type, sub-type and two skills.
 * V_SetData first fills the shared totals through the base class, then looks up which character
 * the deck uses and fills the extra labels from CommonDataManager's data.
 */
using UnityEngine;

public class DeckMomoTotalData : DeckTotalData
{

    /// <summary>リーダーもん名前 </summary>
    [SerializeField]
    private UILabel m_Momo_Name;
    /// <summary>属性</summary>
    [SerializeField]
    private UILabel m_Type_Name;
    /// <summary>サブ属性</summary>
    [SerializeField]
    private UILabel m_Tride_Name;
    /// <summary>必殺スキル名</summary>
    [SerializeField]
    private UILabel m_SSkill_Name;
    /// <summary>必殺スキル説明</summary>
    [SerializeField]
    private UILabel m_SSkill_Explanat;
    /// <summary>追加スキル名</summary>
    [SerializeField]
    private UILabel m_ASkill_Name;
    /// <summary>追加スキル説明</summary>
    [SerializeField]
    private UILabel m_ASkill_Explanat;

    // Use this for initialization
    void Awake () {

    }
	
	void Start () {
	
	}
	
    public override  void V_SetData(UnitDeck deck)
    {
        // The base call fills the attack, HP, cost and skill labels before this class adds the
        // character labels.
        base.V_SetData(deck);
        int momo;
        // Resolves the character ID assigned to this deck number through the item data.
        momo = CommonDataManager.Instance.m_AllItemData.GetDeckMomongaNo(deck.M_DeckNo);
        SetMomonga(momo);
    }

    public void SetMomonga(int _MomongaId)
    {
        CommonDataManager.cls_Data_Momonga data = CommonDataManager.Instance.GetMomongaData(_MomongaId);
        // An unknown ID logs a warning and returns, so every character label keeps its earlier
        // text.
        if (data == null)
        {
            Debug.LogWarning("_MomongaId is not found : " + _MomongaId);
            return;
        }
        m_Momo_Name.text      = data.M_MomongaName;
        m_Type_Name.text      = data.M_MomoDetailTypeName  ;
        m_Tride_Name.text     = data.M_MomoDetailTrideName ;
        m_SSkill_Name.text    = data.M_S_Skill_Data.name;
        m_SSkill_Explanat.text= data.M_S_Skill_Data.effectDescription;
        m_ASkill_Name.text    = data.M_A_Skill_Data.name;
        m_ASkill_Explanat.text= data.M_A_Skill_Data.explanation;

    }
}
