// The MainMenu scene's friend tab (its top menu SubMenu_FRIEND0_Menu is in MainMenu.cs): the prefabs of
// the menus its buttons open (the follow list, the follower list, the search) and of their rows.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayerScenes
{
	/// <summary>A friend tab or option tab menu kept as a prefab: the menu, its SubMenu and animation, no back link of its own (the menu sets it).</summary>
	static SceneObject TabMenu(Type menu)
	{
		return new SceneObject(menu.Name, menu, typeof(SubMenu), typeof(Animation)).Link("m_prev_Menu", null).Link("m_NextSubMenu", null).Prefab();
	}

	static partial void AddFriendMenus(List<SceneObject> objects)
	{
		objects.Add(new SceneObject(MainMenuPath + "/" + typeof(SubMenu_FRIEND0_Menu).Name)
			.Link("m_button_1_prefab", typeof(SubMenu_FRIEND1_).Name)
			.Link("m_button_2_prefab", typeof(SubMenu_FRIEND2_).Name)
			.Link("m_button_3_prefab", typeof(SubMenu_FRIEND3_).Name));
		foreach (Type list in new[] { typeof(SubMenu_FRIEND1_), typeof(SubMenu_FRIEND2_), typeof(SubMenu_FRIEND3_) })
			objects.Add(TabMenu(list).Link("m_stageButtonPrefab", "FriendColumn"));
		// the follow list's sort buttons (level, rarity, login), each lit by its second background
		string sort = typeof(SubMenu_FRIEND1_).Name + "/SortPanel";
		var sortPanel = new SceneObject(sort, typeof(SortMenuSortPanel_Friend));
		foreach (string button in new[] { "Level", "Rare", "LogIn" })
		{
			objects.Add(new SceneObject(sort + "/" + button + "/Background"));
			objects.Add(new SceneObject(sort + "/" + button + "/Background2"));
			sortPanel.Link("m_Btn" + button, sort + "/" + button);
		}
		objects.Add(sortPanel);
		objects.Add(new SceneObject(typeof(SubMenu_FRIEND1_).Name).Link("m_SortMenuSortPanel", sort).Prefab());
		// a row of the lists: a user with the leader's icon and the follow button
		objects.Add(new SceneObject("FriendColumn", typeof(FriendColumn)).Prefab());
	}
}
