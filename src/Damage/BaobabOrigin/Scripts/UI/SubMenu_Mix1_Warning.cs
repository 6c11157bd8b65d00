/*
 * Builds the warning shown before a mix: it checks the base card for level, plus count and skill
 * level at or above their caps, and checks each material card for high rarity or existing growth.
 * SetUnitBase sets m_StetasOver and fills one label row per capped stat. SetUnitList sets
 * m_RareOver and m_PoworOver while filling the material icons. SetUnit calls WarningWindow right
 * after base.SetUnit, and WarningWindow only reads these three flags. WarningNecessary lets
 * callers ask whether any flag is set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Master = CharaMaster;

public class SubMenu_Mix1_Warning : SubMenuWarningBase
{
	private const int MIX_MAX = 10;

	private bool m_StetasOver = false;

	[SerializeField]
	private UIGrid m_Grid;

	[SerializeField]
	private GameObject m_LV_obj;

	[SerializeField]
	private UILabel m_LabelLV_now;

	[SerializeField]
	private UILabel m_LabelLV_max;

	[SerializeField]
	private GameObject m_Plus_obj;

	[SerializeField]
	private UILabel m_LabelPlus_now;

	[SerializeField]
	private UILabel m_LabelPlus_max;

	[SerializeField]
	private GameObject m_Skill_obj;

	[SerializeField]
	private UILabel m_LabelSkill_now;

	[SerializeField]
	private UILabel m_LabelSkill_max;

	private bool m_RareOver = false;

	private bool m_PoworOver = false;

	[SerializeField]
	private UILabel m_LabelOver;

	[SerializeField]
	private GameObject m_panel;

	[SerializeField]
	private UIWidget m_BG;

	protected override void Awake()
	{
		base.Awake();
		MakeIcon(10);
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// The panel is re-centred in a coroutine after a 0.1 second delay rather than immediately
		// on enable.
		CoroutineManager.Start(SenterMove());
	}

	public override void SetUnit(ListIcon2 m_BaseIcon, List<string> m_SelectIcon)
	{
		base.SetUnit(m_BaseIcon, m_SelectIcon);
		WarningWindow();
	}

	public override void SetUnitBase(ListIcon2 unitIcon)
	{
		if (!(unitIcon == null))
		{
			// Reset first so a flag from the previously shown base card does not carry over when
			// none of the three checks below trips.
			m_StetasOver = false;
			string use_No = unitIcon.M_UsedNo;
			CommonDataManager.cls_OneCardData charaDATA = unitIcon.M_charaDATA;
			m_UnitIcon_Base.SetCharaParam_Card(0, charaDATA, use_No);
			m_UnitIcon_Base.setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_4_Level);
			m_UnitIcon_Base.gameObject.SetActive(true);
			// The localized over-limit string is passed as the second format argument of each
			// "now" text.
			string arg = Localization.Get("mix_worningColorOver");
			if (charaDATA.M_LV >= charaDATA.M_MaxLV)
			{
				m_StetasOver = true;
				m_LabelLV_now.text = string.Format(Localization.Get("mix_worning_TextNow"), charaDATA.M_LV, arg);
				m_LabelLV_max.text = string.Format(Localization.Get("mix_worning_TextMax"), charaDATA.M_MaxLV);
				m_LV_obj.SetActive(true);
			}
			else
			{
				m_LV_obj.SetActive(false);
			}
			if (charaDATA.M_extTotalCnt >= charaDATA.M_MaxExtCnt)
			{
				m_StetasOver = true;
				m_LabelPlus_now.text = string.Format(Localization.Get("mix_worning_TextNow"), charaDATA.M_extTotalCnt, arg);
				m_LabelPlus_max.text = string.Format(Localization.Get("mix_worning_TextMax"), charaDATA.M_MaxExtCnt);
				m_Plus_obj.SetActive(true);
			}
			else
			{
				m_Plus_obj.SetActive(false);
			}
			// The extra MaxSkillCnt > 0 test stops skill-less cards from warning: with level 0 and
			// max 0, 0 >= 0 would otherwise pass.
			if (charaDATA.M_Skill_LV >= charaDATA.M_MaxSkillCnt && 0 < charaDATA.M_MaxSkillCnt)
			{
				m_StetasOver = true;
				m_LabelSkill_now.text = string.Format(Localization.Get("mix_worning_TextNow"), charaDATA.M_Skill_LV, arg);
				m_LabelSkill_max.text = string.Format(Localization.Get("mix_worning_TextMax"), charaDATA.M_MaxSkillCnt);
				m_Skill_obj.SetActive(true);
			}
			else
			{
				m_Skill_obj.SetActive(false);
			}
			// Rows were just toggled on or off, so the grid is re-laid out to close the gaps.
			m_Grid.Reposition();
		}
	}

	public override void SetUnitList(List<string> unitIconNo)
	{
		// Both flags are rebuilt from scratch on every call, from only the materials passed in.
		m_RareOver = false;
		m_PoworOver = false;
		for (int i = 0; i < m_UnitIconS_Mat.Count; i++)
		{
			// Icon slots beyond the passed list are hidden.
			if (i >= unitIconNo.Count)
			{
				m_UnitIconS_Mat[i].gameObject.SetActive(false);
				continue;
			}
			string usedNo = unitIconNo[i];
			CommonDataManager.cls_OneCardData cardData_Use = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(usedNo);
			// A material with rarity below 3, level 1 or less and no plus count raises no warning
			// and is not shown. For example, rarity 2, LV 1, ext 0 is hidden and sets no flag.
			if ((int)cardData_Use.M_Rera < 3 && cardData_Use.M_LV <= 1 && cardData_Use.M_extTotalCnt <= 0)
			{
				m_UnitIconS_Mat[i].gameObject.SetActive(false);
				continue;
			}
			// Plus counts only count as lost growth on cards whose type is not PlusStrengthening.
			if (cardData_Use.M_extTotalCnt > 0 && cardData_Use.M_Type != Master.Type.PlusStrengthening)
			{
				m_PoworOver = true;
			}
			if ((int)cardData_Use.M_Rera >= 3)
			{
				m_RareOver = true;
			}
			if (cardData_Use.M_LV > 1)
			{
				m_PoworOver = true;
			}
			m_UnitIconS_Mat[i].SetCharaParam_Card(i, cardData_Use, usedNo);
			m_UnitIconS_Mat[i].setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_4_Level);
			m_UnitIconS_Mat[i].Info_OFF();
			m_UnitIconS_Mat[i].gameObject.SetActive(true);
		}
		Reposition();
	}

	public override void OnClickYes()
	{
	}

	public override void OnClickNo()
	{
	}

	public bool WarningNecessary()
	{
		bool value = true;
		// Returns true when any of the three flags is set.
		if (m_StetasOver || m_RareOver || m_PoworOver == value)
		{
			return true;
		}
		return false;
	}

	private void WarningWindow()
	{
		// Sections are shown or hidden by setting Y scale to 1 or 0, not by deactivating them.
		if (m_StetasOver)
		{
			ExtensionClass.SetLocalScaleY(m_StetasWarning.transform, 1f);
		}
		else
		{
			ExtensionClass.SetLocalScaleY(m_StetasWarning.transform, 0f);
		}
		if (m_RareOver || m_PoworOver)
		{
			ExtensionClass.SetLocalScaleY(m_UnitWarning.transform, 1f);
			string text = string.Empty;
			if (m_RareOver)
			{
				text += Localization.Get("mix_worning2");
			}
			// The newline is added only when both messages are present, so a single message has no
			// trailing break.
			if (m_RareOver && m_PoworOver)
			{
				text += "\n";
			}
			if (m_PoworOver)
			{
				text += Localization.Get("mix_worning3");
			}
			m_LabelOver.text = text;
		}
		else
		{
			ExtensionClass.SetLocalScaleY(m_UnitWarning.transform, 0f);
		}
	}

	private IEnumerator SenterMove()
	{
		yield return new WaitForSeconds(0.1f);
		// The panel's Y is set to the negative of the background's local Y. For example, a
		// background at y = 120 puts the panel at y = -120.
		ExtensionClass.SetLocalPosY(m_panel.gameObject.transform, 0f - m_BG.gameObject.transform.localPosition.y);
	}
}
