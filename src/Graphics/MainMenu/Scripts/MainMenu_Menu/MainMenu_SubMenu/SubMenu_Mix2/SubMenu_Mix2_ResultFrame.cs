/*
 * Shows a card's evolution preview: the current card in one icon, the evolved card in another, and
 * label sets comparing level, HP, ATK, SP and skill level before and after. Init resets the label
 * sets, and SetUnit then fills the icons and labels. AnimEnd raises a flag that M_Animend exposes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMenu_Mix2_ResultFrame : MonoBehaviour
{
    [SerializeField]
    public ListIcon2 m_UnitIcon_Base;
    [SerializeField]
    public ListIcon2 m_UnitIcon_After;

    public SubMenu_Mix2_LabelSet m_set_LV;
    public SubMenu_Mix2_LabelSet m_set_HP;
    public SubMenu_Mix2_LabelSet m_set_ATK;
    public SubMenu_Mix2_LabelSet m_set_SP;
    public SubMenu_Mix2_LabelSet m_set_EX;
    public SubMenu_Mix2_LabelSet m_set_Skill;

    [SerializeField]
    private bool m_AnimEnd;

    private string mix_Pred_3 { get { return Localization.Get( "mix_Pred_3" ); } }
    private string mix_Add_3 { get { return Localization.Get( "mix_Add_3" ); } }
    private string mix_Pred_5 { get { return Localization.Get( "mix_Pred_5" ); } }
    private string mix_Add_5 { get { return Localization.Get( "mix_Add_5" ); } }

    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
    }

    public void Init()
    {
        // Resets all six label sets, including EX, which SetUnit does not update.
        m_set_HP.Init();
        m_set_ATK.Init();
        m_set_SP.Init();
        m_set_EX.Init();
        m_set_LV.Init();
        m_set_Skill.Init();
    }

    public void Init( ListIcon2 unit )
    {
        Init();

        // Replaces the serialized base icon with the given one, so SetUnit later draws into it.
        m_UnitIcon_Base = unit;
    }


    public void SetUnit( ListIcon2 _unit )
    {
        CommonDataManager.cls_OneCardData _Base = null;
        string _No = _unit.M_UsedNo;
        _Base = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use( _No );
        m_UnitIcon_Base.SetCharaParam_Card( 0, _Base, _No );

        EvolutionMaster.Param _EvolDATA = SingletonMonoBehaviour<CommonDataManager>.Instance.GetEvolutionMaster( _unit.M_CharaMasterID );
        // The evolved card is built fresh from the evolution master's afterId and keeps the base
        // card's extra HP, ATK and SP counts, so the preview reflects them.
        CommonDataManager.cls_OneCardData _After = new CommonDataManager.cls_OneCardData( _EvolDATA.afterId, 1, 0, _Base.M_ext_HP_cnt, _Base.M_ext_ATK_cnt, _Base.M_ext_SP_cnt, 1, 0 );

        m_UnitIcon_After.SetCharaParam_Card( 0, _After, _No );


        // Before values come from the passed unit's character data; after values come from the
        // card just built.
        m_set_LV.EvolutionUpdate( _unit.M_charaDATA.M_LV, _After.M_LV );
        m_set_HP.EvolutionUpdate( _unit.M_charaDATA.M_HP, _After.M_HP );
        m_set_ATK.EvolutionUpdate( _unit.M_charaDATA.M_ATK, _After.M_ATK );
        m_set_SP.EvolutionUpdate( _unit.M_charaDATA.M_SP, _After.M_SP );
        m_set_Skill.EvolutionUpdate( _unit.M_charaDATA.M_Skill_LV, _After.M_Skill_LV );
    }



    public void PredictionUpdate( ListIcon2 _icon, List<int> _SelectIcon )
    {
    }



    public void LvUpEffect()
    {
    }

    public void AddExtra( int m_Extra_HP, int m_Extra_ATK, int m_Extra_SP )
    {
    }

    public void SkillLvUpEffect(int _addSkill)
    {
    }



    /// <summary>
    /// Only AnimEnd sets this flag, and nothing in this class clears it.
    /// </summary>
    public bool M_Animend { get { return m_AnimEnd; } }
    public void AnimEnd() { m_AnimEnd = true; }

}
