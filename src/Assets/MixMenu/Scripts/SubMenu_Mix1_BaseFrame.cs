/*
 * Drives the base-unit panel of a mix screen: current stats, level and skill labels with their
 * experience bars, predicted gains for a chosen set of materials, and animated bar fills after the
 * mix. SetUnit or Init(ListIcon2) write the current values. PredictionUpdate redraws the Fore bars
 * and the label sets with what the selected materials would add. The SetExp and SetSkillExp
 * coroutines animate the Fore bars from old to new experience and then call back, after which
 * SetExp_LastUpdate and the effect methods finish the display. Each bar pairs a Now sprite for the
 * stored value with a Fore sprite for the predicted or animating value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubMenu_Mix1_BaseFrame : MonoBehaviour
{
	[SerializeField]
    // ベースのアイコン
    public ListIcon2 m_UnitIcon_Base;

    public SubMenu_Mix_LabelSet m_set_HP;
    public SubMenu_Mix_LabelSet m_set_ATK;
    public SubMenu_Mix_LabelSet m_set_SP;
    public SubMenu_Mix_LabelSet m_set_EX;

    public SubMenu_Mix_LabelSet m_set_LV;
    public UILabel m_NextLV;
    public UILabel m_NextLV_exp;
    public UISprite M_expBar_Fore;
    public UISprite M_expBar_Now;

    public SubMenu_Mix_LabelSet m_set_Skill;
    public UILabel m_NextSkill;
    public UILabel m_NextSkill_exp;
    public UISprite M_SkillBar_Fore;
    public UISprite M_SkillBar_Now;

    /// <summary>
    /// Color of the next-level label when no experience is being added or predicted.
    /// </summary>
    [SerializeField]
    Color m_NowColor;
    /// <summary>
    /// Color of the next-level label while a gain is predicted or animating, or when the unit is at
    /// max level.
    /// </summary>
    [SerializeField]
    Color m_AddColor;

    /// <summary>
    /// Sound effect played every fourth frame while a bar animates.
    /// </summary>
    [SerializeField]
    CybeVex.SoundData _Sound_Exp;

    /// <summary>
    /// Localized text is fetched on each read. mix_Pred_5 is a format string for the predicted
    /// remaining experience, mix_Non fills empty next-experience and no-skill labels, and mix_Max
    /// replaces a level number at its cap.
    /// </summary>
    string mix_Pred_3
    {
        get { return Localization.Get("mix_Pred_3"); }
    }
    string mix_Add_3
    {
        get { return Localization.Get("mix_Add_3"); }
    }
    string mix_Pred_5
    {
        get { return Localization.Get("mix_Pred_5"); }
    }
    string mix_Add_5
    {
        get { return Localization.Get("mix_Add_5"); }
    }
    string mix_Non
    {
        get { return Localization.Get("mix_Non"); }
    }
    string mix_Max
    {
        get { return Localization.Get("mix_Max"); }
    }



    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Resets all six label sets; Start calls this, and Init(ListIcon2) calls it before recording
    /// the before-values.
    /// </summary>
    public void Init()
    {
        m_set_HP.Init();
        m_set_ATK.Init();
        m_set_SP.Init();
        m_set_EX.Init();
        m_set_LV.Init();
        m_set_Skill.Init();
    }

    /// <summary>
    /// Records the unit's HP, ATK, SP, extra total, level and skill level as the before-value of
    /// each label set, then draws both bars from the unit's card data.
    /// </summary>
    public void Init(ListIcon2 unit)
    {
        Init();
        m_set_HP.M_Befor = unit.M_charaDATA.M_HP;
        m_set_ATK.M_Befor = unit.M_charaDATA.M_ATK;
        m_set_SP.M_Befor = unit.M_charaDATA.M_SP;
        m_set_EX.M_Befor = unit.M_charaDATA.M_extTotalCnt;
        m_set_LV.M_Befor = unit.M_CHARA_LV;
        m_set_Skill.M_Befor = unit.M_charaDATA.M_Skill_LV;

        BarLvExp_Update_now(unit.M_charaDATA);
        BarSkillExp_Update_now(unit.M_charaDATA);
    }

    /// <summary>
    /// Looks up the card by the icon's used number, draws it into the base icon and writes the
    /// current values into each Now label; a unit at max level shows mix_Max instead of its level
    /// number.
    /// </summary>
    public void SetUnit(ListIcon2 unit)
    {
        CommonDataManager.cls_OneCardData data;
        string usednoUnit = unit.M_UsedNo;
        data = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(usednoUnit);
        // 現在アイコン
        m_UnitIcon_Base.SetCharaParam_Card(0, data, usednoUnit);

        // ステータス
        m_set_HP.m_Now.text = data.M_HP.ToString();
        m_set_ATK.m_Now.text = data.M_ATK.ToString();
        m_set_SP.m_Now.text = data.M_SP.ToString();
        m_set_EX.m_Now.text = data.M_extTotalCnt.ToString();
        m_set_LV.m_Now.text = data.Is_Max_LV() ? mix_Max : data.M_LV.ToString();

        BarLvExp_Update_now(data);
        // A skill id of 0 means the unit has no skill; it is checked before max skill level, so
        // such units show mix_Non.
        if (data.M_skillId == 0)
        {
            m_set_Skill.m_Now.text = mix_Non;
        }
        else if (data.Is_Max_SKIL_LV())
        {
            m_set_Skill.m_Now.text = mix_Max;
        }
        else
        {
            m_set_Skill.m_Now.text = data.M_Skill_LV.ToString();
        }


        BarSkillExp_Update_now(data);

    }

    /// <summary>
    /// Fill is progress within the current level: with a current-level start of 100, a next-level
    /// threshold of 200 and exp 150, both bars get 50 / 100 = 0.5. At max level only the Now bar is
    /// filled, and the label shows mix_Non in the add color.
    /// </summary>
    private void BarLvExp_Update_now(CommonDataManager.cls_OneCardData card)
    {
        if (card.Is_Max_LV())
        {
            m_NextLV_exp.text = mix_Non;
            m_NextLV_exp.color = m_AddColor;

            M_expBar_Now.fillAmount = 1f;
        }
        else
        {
            m_NextLV_exp.text = card.NextLV_Remaining().ToString();
            m_NextLV_exp.color = m_NowColor;
            int exp = card.M_exp - card.NowLV_Exp();
            int expMax = card.NextLV_Exp() - card.NowLV_Exp();
            M_expBar_Fore.fillAmount = (float)exp / (float)expMax;
            M_expBar_Now.fillAmount = (float)exp / (float)expMax;
        }
    }

    /// <summary>
    /// Uses the same progress ratio as the level bar, but for skill experience; at max skill level
    /// the Fore bar is left as it was.
    /// </summary>
    private void BarSkillExp_Update_now(CommonDataManager.cls_OneCardData card)
    {
        if (card.Is_Max_SKIL_LV())
        {
            m_NextSkill_exp.text = mix_Non;
            M_SkillBar_Now.fillAmount = 1f;
        }
        else
        {
            m_NextSkill_exp.text = card.NextSkillLV_Remaining().ToString();
            int exp = card.M_Skill_Exp - card.NowSkillLV_Exp();
            int expMax = card.NextSkillLV_Exp() - card.NowSkillLV_Exp();
            M_SkillBar_Fore.fillAmount = (float)exp / (float)expMax;
            M_SkillBar_Now.fillAmount = (float)exp / (float)expMax;
        }

    }

    /// <summary>
    /// Shows what mixing the selected materials into _icon would give, without changing the card
    /// data. Gained experience and skill experience come from CommonDataManager and are turned into
    /// predicted levels. Each stat's predicted increase goes to its label set as a difference from
    /// the current value. A null icon leaves the panel untouched.
    /// </summary>
    public void PredictionUpdate(ListIcon2 _icon, List<string> _SelectIcon)
    {
        if (_icon == null)
            return;
        CommonDataManager.cls_OneCardData data = _icon.M_charaDATA;

        int nowLV = data.M_LV;
        int getExp = SingletonMonoBehaviour<CommonDataManager>.Instance.Calc_Mix1_Exp(_icon, _SelectIcon);
        // Predicted level from the total experience; its difference from M_LV is the level gain
        // shown, which is 0 when the materials add too little.
        nowLV = data.ExpToLv(data.M_exp + getExp);
        m_set_LV.PredictionUpdate(data, nowLV - data.M_LV, data.M_LV, data.M_MaxLV);

        if (data.Is_Max_LV())
        {
            M_expBar_Fore.fillAmount = 1f;
        }
        else
        {
            // Fore shows progress including the gain: start 100, next 200, exp 150 and a gain of
            // 30 give 80 / 100 = 0.8. A gain that crosses the next level gives a ratio above 1.
            int exp = data.M_exp + getExp - data.NowLV_Exp();
            int expMax = data.NextLV_Exp() - data.NowLV_Exp();
            M_expBar_Fore.fillAmount = (float)exp / (float)expMax;

            // Remaining experience after the gain, floored at 0: with 50 remaining and a gain of
            // 30, the label shows 20 through mix_Pred_5.
            int predRemaining = Mathf.Max(0, data.NextLV_Remaining() - getExp);

            if (getExp > 0)
            {
                m_NextLV_exp.text = string.Format(mix_Pred_5, predRemaining);
                m_NextLV_exp.color = m_AddColor;
            }
            else
            {
                m_NextLV_exp.text = data.NextLV_Remaining().ToString();
                m_NextLV_exp.color = m_NowColor;
            }
        }

        // There are three skill cases. No skill clears the Fore bar and shows mix_Non. Max skill
        // level fills only the Now bar and passes a zero gain. Otherwise skill experience is
        // predicted the same way as level experience.
        if (data.M_skillId == 0)
        {
            m_set_Skill.NonState();
            M_SkillBar_Fore.fillAmount = 0f;
            m_NextSkill_exp.text = mix_Non;
        }
        else if (data.Is_Max_SKIL_LV())
        {
            m_NextSkill_exp.text = mix_Non;
            M_SkillBar_Fore.fillAmount = 0f;
            M_SkillBar_Now.fillAmount = 1f;
            m_set_Skill.PredictionUpdate(data, 0, data.M_Skill_LV, data.M_skill_MaxLV);
        }
        else
        {

            int getSkillExp = SingletonMonoBehaviour<CommonDataManager>.Instance.Calc_Mix1_SkillExp(_icon, _SelectIcon);
            int nowSkillLV = data.SkillExpToSkillLv(data.M_Skill_Exp + getSkillExp);
            m_set_Skill.PredictionUpdate(data, nowSkillLV - data.M_Skill_LV, data.M_Skill_LV, data.M_skill_MaxLV);

            int skillExp = data.M_Skill_Exp + getSkillExp - data.NowSkillLV_Exp();
            int skillExpMax = data.NextSkillLV_Exp() - data.NowSkillLV_Exp();
            M_SkillBar_Fore.fillAmount = (float)skillExp / (float)skillExpMax;

            int predSkillRemaining = Mathf.Max(0, data.NextSkillLV_Remaining() - getSkillExp);

            if (getSkillExp > 0)
            {
                m_NextSkill_exp.text = string.Format(mix_Pred_5, predSkillRemaining);
                m_NextSkill_exp.color = m_AddColor;
            }
            else
            {
                m_NextSkill_exp.text = data.NextSkillLV_Remaining().ToString();
                m_NextSkill_exp.color = m_NowColor;
            }
        }

        // Extra counts gained per stat from the materials; their sum is the predicted gain for the
        // extra total.
        int plus_HP;
        int plus_ATK;
        int plus_SP;
        SingletonMonoBehaviour<CommonDataManager>.Instance.Calc_Mix1_Extra(_icon, _SelectIcon, out plus_HP, out plus_ATK, out plus_SP);
        int m_getExt_cnt = plus_HP + plus_ATK + plus_SP;

        // 額外ティック
        m_set_EX.PredictionUpdate(data, m_getExt_cnt, data.M_extTotalCnt);

        // 予想上昇値
        int hp1 = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterHP(data.m_CardMaster_ID, nowLV);
        // Predicted HP is the base HP at the predicted level, plus all extra HP counts times the
        // system rate, minus current HP. For example, base 500, three counts at rate 10 and
        // current HP 520 give a shown gain of 10. ATK and SP below use the same formula.
        int ex1 = (data.M_ext_HP_cnt + plus_HP) * SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.M_EXT_RATE_HP;
        int predHP = hp1 + ex1 - data.M_HP;

        m_set_HP.PredictionUpdate(data, predHP, data.M_HP);

        int atk1 = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterATK(data.m_CardMaster_ID,  nowLV);
        int ex2 =   (data.M_ext_ATK_cnt + plus_ATK) * SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.M_EXT_RATE_ATK;
        int predATK = atk1 + ex2 -data.M_ATK;
        m_set_ATK.PredictionUpdate(data, predATK, data.M_ATK);

        int sp1 = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterSP(data.m_CardMaster_ID, nowLV);
        int ex3 =   (data.M_ext_SP_cnt + plus_SP) * SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.M_EXT_RATE_SP;
        int predSP = sp1 + ex3 - data.M_SP;
        m_set_SP.PredictionUpdate(data, predSP, data.M_SP);
    }

    /// <summary>
    /// Animates the level bar from exp_before to exp_after, both measured against maxExp, updating
    /// the remaining label each frame. It then sets the final values and calls endfunc if it is not
    /// null.
    /// </summary>
    public IEnumerator SetExp(int exp_before, int exp_after, int maxExp, System.Action endfunc)
    {
        float t = 0;
        float time = 1.0f;
        // The target is capped at a full bar; if it is not above the starting fill, the loop never
        // runs and only the final values are set.
        float _max = Mathf.Min(1.0f, (float)exp_after / (float)maxExp);
        float _fill = (float)exp_before / (float)maxExp;

        M_expBar_Now.fillAmount = _fill;
        M_expBar_Fore.fillAmount = _fill;

        int _count = 0;

        while (M_expBar_Fore.fillAmount < _max)
        {
            // Fore grows by one full bar per second from the start fill. With before 40, after 70
            // and maxExp 100, it stops after about 0.3 s. The label lerps from 60 toward 30 over
            // the full second, so it reads about 51 when the loop ends and is then set to 30.
            float val = Mathf.Lerp(0.0f, 1.0f, t / time);
            M_expBar_Fore.fillAmount = _fill + val;
            // Reads the base icon's card data every frame, so a unit already at max level shows
            // mix_Non and a full Now bar during the animation.
            if (m_UnitIcon_Base.M_charaDATA.Is_Max_LV())
            {
                m_NextLV_exp.text = mix_Non;
                m_NextLV_exp.color = m_AddColor;

                M_expBar_Now.fillAmount = 1f;
            }
            else
            {
                int num = (int)Mathf.Lerp(
                        (float)(maxExp - exp_before),
                        (float)(maxExp - exp_after),
                        t / time);
                 m_NextLV_exp.text =num.ToString();
                 m_NextLV_exp.color = m_AddColor;
            }

            t += Time.deltaTime;
            if (_count % 4 == 0)
            {
                SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, _Sound_Exp);
            }
            _count++;
            yield return 0;
        }

        // Snaps Fore to the exact ratio, removing any overshoot left by the per-frame step.
        M_expBar_Fore.fillAmount = (float)exp_after / (float)maxExp;

        m_NextLV_exp.text = (maxExp - exp_after).ToString();

        if (m_UnitIcon_Base.M_charaDATA.Is_Max_LV())
        {
            m_NextLV_exp.text = mix_Non;
            m_NextLV_exp.color = m_AddColor;
            M_expBar_Now.fillAmount = 1f;

        }

        if (endfunc != null)
        {
            endfunc();
        }

        yield break;
    }

    /// <summary>
    /// Skill-bar version of SetExp. An exp_after of 0 makes the target 0, so the loop is skipped;
    /// the remaining-experience label is floored at 0.
    /// </summary>
    public IEnumerator SetSkillExp(int exp_before, int exp_after, int maxExp, System.Action endfunc)
    {
        float t = 0;
        float time = 1.0f;
        float calc_max_fill = (float)exp_after / (float)maxExp;
        float _max = Mathf.Min(1.0f, exp_after == 0 ? 0.0f : calc_max_fill);
        float _fill = (float)exp_before / (float)maxExp;

        M_SkillBar_Now.fillAmount = _fill;
        M_SkillBar_Fore.fillAmount = _fill;

        int _count = 0;

        while (M_SkillBar_Fore.fillAmount < _max)
        {
            float val = Mathf.Lerp(0.0f, 1.0f, t / time);
            M_SkillBar_Fore.fillAmount = _fill + val;
            int num = (int)Mathf.Lerp(
                    (float)(maxExp - exp_before),
                    (float)(maxExp - exp_after),
                    t / time);
            num = Mathf.Max(0, num);
             m_NextSkill_exp.text = num.ToString();
             m_NextSkill_exp.color = m_AddColor;

            t += Time.deltaTime;
            if (_count % 4 == 0)
            {
                SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, _Sound_Exp);
            }
            _count++;
            yield return 0;
        }

        M_SkillBar_Fore.fillAmount = (float)exp_after / (float)maxExp;

        int val2 = Mathf.Max(0, maxExp - exp_after);
        m_NextSkill_exp.text = val2.ToString();
        m_NextSkill_exp.color = m_AddColor;

        if (endfunc != null)
        {
            endfunc();
        }

        yield break;
    }

    /// <summary>
    /// Empties both skill bars and shows nextExp as the remaining skill experience.
    /// </summary>
    public void setExpExpUpUpdate(int nextExp)
    {
        M_SkillBar_Fore.fillAmount = 0f;
        M_SkillBar_Now.fillAmount = 0f;
        m_NextSkill_exp.text = nextExp.ToString();
    }
    /// <summary>
    /// Sets the stored Now bar and the remaining label after the animation; at max level it also
    /// switches the level label set to its max state.
    /// </summary>
    public void SetExp_LastUpdate(int exp_after, int maxExp)
    {
        if (m_UnitIcon_Base.M_charaDATA.Is_Max_LV())
        {
            m_NextLV_exp.text = mix_Non;
            m_NextLV_exp.color = m_AddColor;
            M_expBar_Now.fillAmount = 1f;
            m_set_LV.MaxState();
        }
        else
        {
            M_expBar_Now.fillAmount = (float)exp_after / (float)maxExp;
            m_NextLV_exp.text = (maxExp - exp_after).ToString();
        }
    }

    /// <summary>
    /// Passes the card's level and stats, as they are at the time of the call, to each label set's
    /// effect text.
    /// </summary>
    public void LvUpEffect()
    {
        m_set_LV.EffectAddText(m_UnitIcon_Base.M_charaDATA.M_LV);
        m_set_HP.EffectAddText(m_UnitIcon_Base.M_charaDATA.M_HP);
        m_set_ATK.EffectAddText(m_UnitIcon_Base.M_charaDATA.M_ATK);
        m_set_SP.EffectAddText(m_UnitIcon_Base.M_charaDATA.M_SP);
    }

    /// <summary>
    /// Shows effect text for HP, ATK, SP and the extra total from the card's current values.
    /// </summary>
    public void AddExtra(int m_Extra_HP, int m_Extra_ATK, int m_Extra_SP)
    {
        CommonDataManager.cls_OneCardData data = m_UnitIcon_Base.M_charaDATA;
        m_set_HP.EffectAddText(data.M_HP);
        m_set_ATK.EffectAddText(data.M_ATK);
        m_set_SP.EffectAddText(data.M_SP);
        m_set_EX.EffectAddText(data.M_extTotalCnt);
    }
    /// <summary>
    /// Picks the skill label state in the same order as SetUnit: no skill, then max skill level,
    /// otherwise the current skill level as effect text.
    /// </summary>
    public void SkillLvUpEffect(int _addSkill)
    {
        CommonDataManager.cls_OneCardData data = m_UnitIcon_Base.M_charaDATA;
        if (data.M_skillId == 0)
        {
            m_set_Skill.NonState();
        }
        else if (data.Is_Max_SKIL_LV())
        {
            m_set_Skill.MaxState();
        }
        else
        {
            m_set_Skill.EffectAddText(data.M_Skill_LV);
        }
    }




}
