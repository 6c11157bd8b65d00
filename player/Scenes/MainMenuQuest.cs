// The quest tab's part of the MainMenu scene: the quest home's links (its badge, the present menu and the
// login bonus window it opens) and the prefabs these instantiate (the present menu with its rows, the login
// bonus window with its stamp table).
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayerScenes
{
	static partial void AddQuestMenus(List<SceneObject> objects)
	{
		string home = MainMenuPath + "/" + typeof(SubMenu_ADV1_Area).Name;
		objects.Add(new SceneObject(home).Link("m_button_1", null).Link("m_button_2", null).Link("m_button_3", null).Link("m_button_3_prefab", "SubMenu_ADV6_Present").Link("m_LoginBonusWindowPrefs", "LoginBonusWindow")
			.Link("m_RedBudge", home + "/PresentBadge").Link("m_PresentCnt", home + "/PresentBadge/Num"));
		objects.Add(new SceneObject(home + "/PresentBadge", typeof(UISprite)));
		objects.Add(new SceneObject(home + "/PresentBadge/Num", typeof(UILabel)));
		// the present menu and a row of it
		objects.Add(new SceneObject("SubMenu_ADV6_Present", typeof(SubMenu_ADV6_Present), typeof(SubMenu), typeof(Animation)).Prefab()
			.Link("m_prev_Menu", null).Link("m_NextSubMenuPrefab", null).Link("m_stageButtonPrefab", "PresentListItem")
			.Link("m_buttonGrid", "SubMenu_ADV6_Present/Grid").Link("m_scrollView", "SubMenu_ADV6_Present/ScrollView"));
		objects.Add(new SceneObject("SubMenu_ADV6_Present/Grid", typeof(UIGrid)));
		objects.Add(new SceneObject("SubMenu_ADV6_Present/ScrollView", typeof(UIPanel), typeof(UIScrollView)));
		objects.Add(new SceneObject("PresentListItem", typeof(PresentListItem)).Prefab());
		// the login bonus window: its table of days (9 stamps, the day's items below)
		objects.Add(new SceneObject("LoginBonusWindow", typeof(LoginBonusWindow)).Prefab().Link("m_TableWindowPrefs", "LoginBonusTable")
			.Link("m_TotalWindowPrefs", null).Link("m_FriendBonusWindowPrefs", null));
		objects.Add(new SceneObject("LoginBonusTable", typeof(LoginBonusTableWindow)).Prefab().Link("m_StampIconPrefs", "LoginBonusIcon")
			.Link("m_GetItemIcons", "LoginBonusTable/Item0", "LoginBonusTable/Item1").Link("m_GetItemName", "LoginBonusTable/Name0", "LoginBonusTable/Name1"));
		BonusIcon(objects, "LoginBonusTable/Item0");
		BonusIcon(objects, "LoginBonusTable/Item1");
		objects.Add(new SceneObject("LoginBonusTable/Name0", typeof(UILabel)));
		objects.Add(new SceneObject("LoginBonusTable/Name1", typeof(UILabel)));
		BonusIcon(objects, "LoginBonusIcon").Prefab();
	}

	/// <summary>A stamp of the login bonus: its two item sprites and the atlases (characters, items) they take.</summary>
	static SceneObject BonusIcon(List<SceneObject> objects, string path)
	{
		var icon = new SceneObject(path, typeof(LoginBonusIcon), typeof(Animation))
			.Link("m_ItemIcons", path + "/Icon0", path + "/Icon1").Link("m_IconAtlas", path + "/CharaAtlas", path + "/ItemAtlas").Link("m_GetAnim", path);
		objects.Add(icon);
		objects.Add(new SceneObject(path + "/Icon0", typeof(UISprite)));
		objects.Add(new SceneObject(path + "/Icon1", typeof(UISprite)));
		objects.Add(new SceneObject(path + "/CharaAtlas", typeof(UIAtlas)));
		objects.Add(new SceneObject(path + "/ItemAtlas", typeof(UIAtlas)));
		return icon;
	}
}
