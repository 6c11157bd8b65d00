// The MainMenu scene's option tab (its top menu SubMenu_OPTION0_Menu is in MainMenu.cs): the prefabs of
// the menus its list opens (serial code, invite, settings, help, player info, support, data takeover,
// inquiry) and of the menus these load in turn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class PlayerScenes
{
	static partial void AddOptionMenus(List<SceneObject> objects)
	{
		objects.Add(new SceneObject(MainMenuPath + "/" + typeof(SubMenu_OPTION0_Menu).Name)
			.Link("m_CodeInputPrefs", typeof(SubMenu_OPTION1_Code).Name)
			.Link("m_InvitePrefs", typeof(SubMenu_FRIEND4_).Name)
			.Link("m_SettingPrefs", typeof(SubMenu_OPTION3_Setting).Name)
			.Link("m_HelpPrefs", typeof(SubMenu_OPTION4_Help).Name)
			.Link("m_PlayerInfoPrefs", typeof(SubMenu_OPTION2_PlayerInfo).Name)
			.Link("m_SupportPrefs", typeof(SubMenu_OPTION5_Support).Name)
			.Link("m_TakeOverPrefs", typeof(SubMenu_OPTION5_DeviceTakeOver).Name)
			.Link("m_InfomationPrefs", typeof(SubMenu_OPTION5_Infomaiton).Name));
		foreach (Type menu in new[] { typeof(SubMenu_OPTION1_Code), typeof(SubMenu_FRIEND4_), typeof(SubMenu_OPTION3_Setting),
			typeof(SubMenu_OPTION5_Support), typeof(SubMenu_OPTION5_Infomaiton), typeof(SubMenu_OPTION2_NameChange),
			typeof(SubMenu_OPTION2_PurchaseHistory), typeof(SubMenu_OPTION4_HelpDetail), typeof(SubMenu_OPTION5_TakeOverIssue),
			typeof(SubMenu_OPTION5_TakeOverInput) })
		{
			SceneObject prefab = TabMenu(menu);
			if (menu.GetField("m_ResultWindowPrefs", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null)
				prefab.Link("m_ResultWindowPrefs", "OptionResultPopup");
			objects.Add(prefab);
		}
		// the result popup the code entry, name change and takeover menus open
		objects.Add(new SceneObject("OptionResultPopup", typeof(ShopResultPopupWindow)).Prefab());
		// help: topics, then a topic's contents, then one content
		objects.Add(TabMenu(typeof(SubMenu_OPTION4_Help)).Link("m_NextSubMenuPrefab", typeof(SubMenu_OPTION4_HelpContent).Name));
		objects.Add(TabMenu(typeof(SubMenu_OPTION4_HelpContent)).Link("m_NextSubMenuPrefab", typeof(SubMenu_OPTION4_HelpDetail).Name));
		objects.Add(TabMenu(typeof(SubMenu_OPTION2_PlayerInfo))
			.Link("m_NameChangePrefs", typeof(SubMenu_OPTION2_NameChange).Name)
			.Link("m_HistoryPrefs", typeof(SubMenu_OPTION2_PurchaseHistory).Name));
		objects.Add(TabMenu(typeof(SubMenu_OPTION5_DeviceTakeOver))
			.Link("m_TakeOverIssuePrefs", typeof(SubMenu_OPTION5_TakeOverIssue).Name)
			.Link("m_TakeOverInputPrefs", typeof(SubMenu_OPTION5_TakeOverInput).Name));
	}
}
