/// <summary>
/// Sets the icon's M_LV text according to the chosen sort. ID, rarity and element sorts show the
/// master ID through the unit-number format. Cost, HP, attack, skill power and sale-value sorts
/// show that stat through its own localized format, and the type sort shows the type text. Get
/// order, level, range, plus value and favorite sorts show stringLvText. There is no default case,
/// so any sort value not listed leaves M_LV unchanged.
/// </summary>
public class ZukanIcon : ListIcon2 {

	public override void setDrawParam( CommonDataManager.E_SORT_TYPE type )
	{
		switch( type )
		{
		case CommonDataManager.E_SORT_TYPE.SORT_0_ID:
			M_LV.text					  = string.Format( M_Localization_Unit_No, M_CharaMasterID );
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_1_GetOrder:
			M_LV.text					  = stringLvText();
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_2_Rare:
			M_LV.text					  = string.Format( M_Localization_Unit_No, M_CharaMasterID );
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_3_Cost:
			M_LV.text					  = string.Format( M_Localization_Unit_COST, M_CHARA_COST );
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_4_Level:
			M_LV.text					  = stringLvText();
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_5_Element:
			M_LV.text					  = string.Format( M_Localization_Unit_No, M_CharaMasterID );
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_6_Type:
			M_LV.text					  = M_charaDATA.GetTypeText();
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_7_HP:
			M_LV.text					  = string.Format( M_Localization_Unit_HP , M_CHARA_HP );
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_8_Attack:
			M_LV.text					  = string.Format( M_Localization_Unit_ATK, M_CHARA_ATK );
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_9_SkillPower:
			M_LV.text					  = string.Format( M_Localization_Unit_SP, M_CHARA_SP );
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_10_Range:	
			M_LV.text					  = stringLvText();
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_11_Plus_Value:
			M_LV.text					  = stringLvText();
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_12_Favorite:
			M_LV.text					  = stringLvText();
			break;
		case CommonDataManager.E_SORT_TYPE.SORT_13_SaleValue:
			M_LV.text					  = string.Format( M_Localization_Unit_SALE, M_CHARA_SALE );
			break;
		}

	}
}
