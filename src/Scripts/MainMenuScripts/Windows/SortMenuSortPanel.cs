/*
 * Drives a sort-and-filter panel over an icon list, forwarding each element toggle and sort button
 * to m_SubMenu, which does the actual filtering and sorting. Awake gathers the toggles and buttons
 * into lists and, if no list was assigned, looks one up among the parents. Each time the panel is
 * enabled, the toggles are synced from the saved element filter. The first saved sort condition is
 * then re-applied through OnPushSortButton, which re-sorts the list and highlights the matching
 * button.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortMenuSortPanel : MonoBehaviour
{
	[SerializeField]
	private SubMenuIconListBase m_SubMenu;

	[SerializeField]
	public UIToggle m_Checkbox_R;
	[SerializeField]
	public UIToggle m_Checkbox_B;
	[SerializeField]
	public UIToggle m_Checkbox_G;
	[SerializeField]
	public UIToggle m_Checkbox_L;
	[SerializeField]
	public UIToggle m_Checkbox_D;
	
	[SerializeField]
	public UIButton m_SORT_00_DECK;
	[SerializeField]
	public UIButton m_SORT_0_ID;
	[SerializeField]
	public UIButton m_SORT_1_GetOrder;
	[SerializeField]
	public UIButton m_SORT_2_Rare;
	[SerializeField]
	public UIButton m_SORT_3_Cost;
	[SerializeField]
	public UIButton m_SORT_4_Level;
	[SerializeField]
	public UIButton m_SORT_5_Element;
	[SerializeField]
	public UIButton m_SORT_6_Treid;
	[SerializeField]
	public UIButton m_SORT_6_Type;
	[SerializeField]
	public UIButton m_SORT_7_HP;
	[SerializeField]
	public UIButton m_SORT_8_Attack;
	[SerializeField]
	public UIButton m_SORT_9_SkillPower;
	[SerializeField]
	public UIButton m_SORT_11_Plus_Value;
	[SerializeField]
	public UIButton m_SORT_12_Favorite;
	[SerializeField]
	public UIButton m_SORT_13_SaleValue;

	/// <summary>
	/// Filled once in Awake; ButtonChange walks m_ButtonList to move the highlight, so a sort
	/// button left out of it never changes its background.
	/// </summary>
	private List<UIToggle> m_ToggleList = new List<UIToggle>();
	private List<UIButton> m_ButtonList = new List<UIButton>();

	void Awake(){
		
		m_ToggleList.Add( m_Checkbox_R);
		m_ToggleList.Add( m_Checkbox_B);
		m_ToggleList.Add( m_Checkbox_G);
		m_ToggleList.Add( m_Checkbox_L);
		m_ToggleList.Add( m_Checkbox_D);
		m_ButtonList.Add ( m_SORT_00_DECK);
		m_ButtonList.Add ( m_SORT_0_ID);
		m_ButtonList.Add ( m_SORT_1_GetOrder);
		m_ButtonList.Add ( m_SORT_2_Rare);
		m_ButtonList.Add ( m_SORT_3_Cost);
		m_ButtonList.Add ( m_SORT_4_Level);
		m_ButtonList.Add ( m_SORT_5_Element);
		m_ButtonList.Add ( m_SORT_6_Treid);
		m_ButtonList.Add ( m_SORT_6_Type);
		m_ButtonList.Add ( m_SORT_7_HP);
		m_ButtonList.Add ( m_SORT_8_Attack);
		m_ButtonList.Add ( m_SORT_9_SkillPower);
		m_ButtonList.Add ( m_SORT_11_Plus_Value);
		m_ButtonList.Add ( m_SORT_12_Favorite);
		m_ButtonList.Add ( m_SORT_13_SaleValue);
		// Unity runs Awake before OnEnable, so this fallback is in place before Buttonsort first
		// reaches m_SubMenu.
		if (m_SubMenu == null) 
		{
			m_SubMenu = GetComponentInParent<SubMenuIconListBase>();
		}
	
	}
	// Use this for initialization
	void Start () 
	{

	}
	void OnEnable()
	{

		// Copies each saved element flag onto its checkbox, e.g. Fire onto the R toggle and Water
		// onto the B toggle; any other key leaves the toggles unchanged.
		foreach(KeyValuePair <CharaMaster.Element,bool> cond in SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.m_filterTypes)
		{
			switch(cond.Key)
			{
			case CharaMaster.Element.Fire:
				m_Checkbox_R.value = cond.Value;
				break;
			case CharaMaster.Element.Water:
				m_Checkbox_B.value = cond.Value;
				break;
			case CharaMaster.Element.Wind:
				m_Checkbox_G.value = cond.Value;
				break;
			case CharaMaster.Element.Light:
				m_Checkbox_L.value = cond.Value;
				break;
			case CharaMaster.Element.Dark:
				m_Checkbox_D.value = cond.Value;
				break;
			}
		}
		//ボタンの色設定
		Buttonsort ();
	}
	/// <summary>
	/// Each filter handler passes its own checkbox to the matching handler on the list.
	/// </summary>
	public void ButtonFilter_1_Fire ()
	{
		m_SubMenu.ButtonFilter_1_Fire(m_Checkbox_R);
	}

	public void ButtonFilter_2_Water ()
	{
		m_SubMenu.ButtonFilter_2_Water(m_Checkbox_B);
	}
	
	public void ButtonFilter_3_Wind ()
	{
		m_SubMenu.ButtonFilter_3_Wind(m_Checkbox_G);
	}
	
	public void ButtonFilter_4_Light ()
	{
		m_SubMenu.ButtonFilter_4_Light(m_Checkbox_L);
	}
	
	public void ButtonFilter_5_Dark ()
	{
		m_SubMenu.ButtonFilter_5_Dark(m_Checkbox_D);
	}

	/// <summary>
	/// Shows the Background2 child on the chosen button and hides its Background; every other
	/// button gets the reverse. Each button needs both children under exactly these names, or
	/// FindChild finds nothing.
	/// </summary>
	private void ButtonChange(UIButton _OnButton)
	{	
		foreach(UIButton btn in m_ButtonList)
		{
			btn.gameObject.transform.FindChild("Background").gameObject.SetActive (!(btn == _OnButton));
			btn.gameObject.transform.FindChild("Background2").gameObject.SetActive ((btn == _OnButton));
		}
	}

	public void Buttonsort(){
		// Takes element 0 of the saved sort-condition list as the active sort, so that list must
		// hold at least one entry.
		OnPushSortButton(SingletonMonoBehaviour<CommonDataManager>.Instance.GetSortConditionList()[0]);
	}
	
	/// <summary>
	/// The public Buttonsort_ handlers are button targets, each feeding one fixed sort type into
	/// OnPushSortButton.
	/// </summary>
	public void Buttonsort_0_Deck(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_00_DECK);
	}
	
	public void Buttonsort_0_ID(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_0_ID);
	}
	
	public void Buttonsort_1_GetOrder(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_1_GetOrder);
	}

	public void Buttonsort_2_Rare(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_2_Rare);
	}

	public void Buttonsort_3_Cost(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_3_Cost);
	}

	public void Buttonsort_4_Level(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_4_Level);
	}

	public void Buttonsort_5_Element(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_5_Element);
	}

	public void Buttonsort_6_Tride(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_6_Tride);
	}

	public void Buttonsort_6_Type(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_6_Type);
	}

	public void Buttonsort_7_HP(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_7_HP);
	}

	public void Buttonsort_8_Attack(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_8_Attack);
	}

	public void Buttonsort_9_SkillPower(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_9_SkillPower);
	}

	public void Buttonsort_10__Range(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_10_Range);
	}


	public void Buttonsort_11_Plus_Value(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_11_Plus_Value);
	}

	public void Buttonsort_12_Favorite(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_12_Favorite);
	}	
	public void Buttonsort_13_SaleValue(){
		OnPushSortButton(CommonDataManager.E_SORT_TYPE.SORT_13_SaleValue);
	}

	/// <summary>
	/// Each case first has the list re-sort and then moves the highlight to the matching button; a
	/// sort type with no case here does neither.
	/// </summary>
	public void OnPushSortButton (CommonDataManager.E_SORT_TYPE _Sort)
	{
		switch(_Sort)
		{
		case CommonDataManager.E_SORT_TYPE.SORT_00_DECK:
			m_SubMenu.Buttonsort_0_Deck();
			ButtonChange(m_SORT_00_DECK);
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_0_ID:
			m_SubMenu.Buttonsort_0_ID();
			ButtonChange(m_SORT_0_ID);
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_1_GetOrder:
			m_SubMenu.Buttonsort_1_GetOrder();
			ButtonChange(m_SORT_1_GetOrder);
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_2_Rare:
			m_SubMenu.Buttonsort_2_Rare();
			ButtonChange(m_SORT_2_Rare);
			break;			
		case CommonDataManager.E_SORT_TYPE.SORT_3_Cost:
			m_SubMenu.Buttonsort_3_Cost();
			ButtonChange(m_SORT_3_Cost);
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_4_Level:
			m_SubMenu.Buttonsort_4_Level();
			ButtonChange(m_SORT_4_Level);
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_5_Element:
			m_SubMenu.Buttonsort_5_Element();
			ButtonChange(m_SORT_5_Element);
			break;
		// SORT_6_Tride maps to the m_SORT_6_Treid button.
		case CommonDataManager.E_SORT_TYPE.SORT_6_Tride:
			m_SubMenu.Buttonsort_6_Tride();
			ButtonChange(m_SORT_6_Treid);
			break;	
		case CommonDataManager.E_SORT_TYPE.SORT_6_Type:
			m_SubMenu.Buttonsort_6_Type();
			ButtonChange(m_SORT_6_Type);
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_7_HP:
			m_SubMenu.Buttonsort_7_HP();
			ButtonChange(m_SORT_7_HP);
			break;		
		case CommonDataManager.E_SORT_TYPE.SORT_8_Attack:
			m_SubMenu.Buttonsort_8_Attack();
			ButtonChange(m_SORT_8_Attack);
			break;				
		case CommonDataManager.E_SORT_TYPE.SORT_9_SkillPower:
			m_SubMenu.Buttonsort_9_SkillPower();
			ButtonChange(m_SORT_9_SkillPower);
			break;		
		case CommonDataManager.E_SORT_TYPE.SORT_11_Plus_Value:
			m_SubMenu.Buttonsort_11_Plus_Value();
			ButtonChange(m_SORT_11_Plus_Value);
			break;	
		case CommonDataManager.E_SORT_TYPE.SORT_12_Favorite:
			m_SubMenu.Buttonsort_12_Favorite();
			ButtonChange(m_SORT_12_Favorite);
			break;		
		case CommonDataManager.E_SORT_TYPE.SORT_13_SaleValue:
			m_SubMenu.Buttonsort_13_SaleValue();
			ButtonChange(m_SORT_13_SaleValue);
			break;		
		}
		
	}
	
}
