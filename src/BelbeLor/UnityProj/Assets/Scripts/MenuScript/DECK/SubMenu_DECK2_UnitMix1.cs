/*
 * Lists the player's units so one can be chosen as the base for mixing. PreProcess resets the
 * footer text and loads the icons with deck sorting. When the tutorial tag is UNIT_MIX_1, it also
 * locks scrolling, moves to UNIT_MIX_2 and adds the tutorial unit before filtering. Each icon is
 * marked as fully raised, in the deck or a material. Clicking a unit that is not a material and
 * not fully raised passes it to the next submenu's SetBaseUnit and switches to that menu.
 */
using UnityEngine;

public class SubMenu_DECK2_UnitMix1 : SubMenuIconListBase
{
	private SubMenu_DECK2_UnitMix1_Menu m_SubMenu_DECK2_UnitMix1_Menu;

	public SubMenu_DECK2_UnitMix1_Menu M_SubMenu_DECK2_UnitMix1_Menu
	{
		get
		{
			// If not yet set, it is looked up on the next submenu's GameObject and then cached.
			if (m_SubMenu_DECK2_UnitMix1_Menu == null)
			{
				m_SubMenu_DECK2_UnitMix1_Menu = m_NextSubMenu.GetComponent<SubMenu_DECK2_UnitMix1_Menu>();
			}

			return m_SubMenu_DECK2_UnitMix1_Menu;
		}
	}

	#region MonoBehaviour methods

	protected override void Awake() { base.Awake(); }

	protected override void Start() { base.Start(); }

	protected override void OnEnable() { base.OnEnable(); }

	protected override void OnDisable() { base.OnDisable(); }

	#endregion

	// オーバーライド必須
	public override void V_MenuLink_()
	{

	}

	public override void PreProcess()
	{
		base.PreProcess();
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._11_MIX_BASE);

		ScrollView_ON();

		// Cleared on every opening, so the tutorial mode applies only while the UNIT_MIX_1 tag is
		// set.
		IsTutorial = false;
		#region tutorial
		if (SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_MIX_1")
		{
			IsTutorial = true;
			ScrollView_OFF();

			SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("UNIT_MIX_2");
			TutorialMixUnitAdd();
		}
		#endregion

		// Sorting and button text are applied in AddItems' callback, once the icons exist.
		CoroutineManager.Start(AddItems(() =>
        {
            base.Buttonsort_0_Deck();
            base.SystemButtonTextChange(SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.GetSortConditionFast());
            this.m_SortMenuSortPanel.Buttonsort();

        }));

		FilterFunc();
	}

	#region "virtual"
	public override void InitButtons(int stageNo)
	{
	}

	protected override void V_IconInfoOverride(ListIcon2 listIcon, int num)
	{
		//初期化
		listIcon.Info_OFF();

		//進化[育成 + スキル] キャラ
		if (listIcon.M_charaDATA.M_LV >= listIcon.M_charaDATA.M_MaxLV &&
			listIcon.M_charaDATA.M_Skill_LV >= listIcon.M_charaDATA.M_skill_MaxLV &&
			listIcon.M_charaDATA.M_extTotalCnt >= listIcon.M_charaDATA.M_MaxExtCnt)
		{
			listIcon.InfoViewEvolutionEnd();
			return;
		}

		//編成キャラ
		foreach (string usedNo in m_UnitUsedNoList)
		{
			if (m_cardListOut[num].M_UsedNo == usedNo)
			{
				listIcon.InfoViewUsedNow_3();
				return;
			}

			//合成はあかん
			if (listIcon.M_charaDATA.Is_MatrialType())
			{
				listIcon.InfoViewSelectMat();
				return;

			}
		}

	}

	protected override void V_IconClick(ListIcon2 listIcon)
	{
		OnClickIcon(listIcon);
	}
	#endregion


	public void OnClickIcon(ListIcon2 iconObj)
	{
		//交換requipしない
		if (iconObj.M_charaDATA.Is_MatrialType()) return;

		//エクストラがかなりきついためスキップ
		if (iconObj.M_charaDATA.M_LV >= iconObj.M_charaDATA.M_MaxLV &&
			iconObj.M_charaDATA.M_Skill_LV >= iconObj.M_charaDATA.M_skill_MaxLV &&
			iconObj.M_charaDATA.M_extTotalCnt >= iconObj.M_charaDATA.M_MaxExtCnt) return;

		M_SubMenu_DECK2_UnitMix1_Menu.SetBaseUnit(iconObj);
		this.M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
	}
}
