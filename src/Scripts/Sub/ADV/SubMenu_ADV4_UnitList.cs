/*
 * Reuses the deck unit list and, after base Awake, links its menu to the ADV4 confirm screen.
 */
using UnityEngine;


public class SubMenu_ADV4_UnitList : SubMenu_DECK1_UnitList {
	
	protected override void Awake()
	{
		base.Awake();
		V_MenuLink_();
	}
	
	public override void V_MenuLink_()
	{
		MenuLink<SubMenu_ADV4_Confirm>();
	}
}
