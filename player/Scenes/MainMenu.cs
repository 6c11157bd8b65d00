// The MainMenu scene's root objects, as the Unity scene holds them: the menu shell (MainMenu with its
// header, footer, sub-menu loader, status views and the shop's state), the five top menus of the
// footer's tabs (each a SubMenu with its animation), and the prefabs of the shop's menus that the
// shop top loads.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayerScenes
{
	const string MainMenuPath = "UI Root/MainMenu";

	/// <summary>The list icons' manager and its blank atlases (art not here): the units' icons and their deck pictures, each one atlas up to the masters' last unit.</summary>
	static SceneObject[] IconManager()
	{
		return new[]
		{
			new SceneObject("ListIconManager", typeof(ListIconManager))
				.Set("m_NomalIconDATA.m_StoredNum", new[] { 128 }).Link("m_NomalIconDATA.m_IconAtlas", "IconAtlas_128")
				.Set("m_DeckIconDATA.m_StoredNum", new[] { 128 }).Link("m_DeckIconDATA.m_IconAtlas", "deckcharaAtlas_128"),
			new SceneObject("IconAtlas_128", typeof(UIAtlas)).Prefab(),
			new SceneObject("deckcharaAtlas_128", typeof(UIAtlas)).Prefab(),
		};
	}

	static SceneObject[] MainMenuScene()
	{
		// the top menus by MainMenu.MenuMode (Quest, Deck, Shop, Friend, Option)
		Type[] topMenus = { typeof(SubMenu_ADV1_Area), typeof(SubMenu_DECK0_Menu), typeof(SubMenu_SHOP0_Menu), typeof(SubMenu_FRIEND0_Menu), typeof(SubMenu_OPTION0_Menu) };
		// the shop top's menus: its prefab fields and the prefab each holds
		KeyValuePair<string, Type>[] shopMenus =
		{
			new KeyValuePair<string, Type>("m_button_1_prefab", typeof(SubMenu_SHOP1_RareGacha)),
			new KeyValuePair<string, Type>("m_button_2_prefab", typeof(SubMenu_SHOP2_FriendGacha)),
			new KeyValuePair<string, Type>("m_button_3_prefab", typeof(SubMenu_SHOP3_Purchase)),
			new KeyValuePair<string, Type>("m_button_4_prefab", typeof(SubMenu_SHOP4_UnitExpansion)),
			new KeyValuePair<string, Type>("m_button_5_prefab", typeof(SubMenu_SHOP5_StaminaRecovery)),
			new KeyValuePair<string, Type>("m_GachaEffect_prefab", typeof(SubMenu_SHOP6_GachaEffect)),
			new KeyValuePair<string, Type>("m_GachaResult_prefab", typeof(SubMenu_SHOP7_GachaResult)),
		};
		var objects = new List<SceneObject> { new SceneObject("UI Root", typeof(UIRoot)) };
		var mainMenu = new SceneObject(MainMenuPath, typeof(MainMenu), typeof(Animation))
			.Link("m_FastMenu", MainMenuPath + "/" + topMenus[0].Name)
			.Link("m_activeMenu", null)
			// no popup is open when the menu starts (else the first back closes one instead of leaving the menu)
			.Link("nowPopupMan", null)
			.Link("m_Header", MainMenuPath + "/Header")
			.Link("m_Footer", MainMenuPath + "/Footer");
		foreach (Type top in topMenus)
			mainMenu.Link("m_SubMenus", MainMenuPath + "/" + top.Name);
		objects.Add(mainMenu);
		objects.Add(new SceneObject(MainMenuPath + "/Header", typeof(Header)).Assets("m_Level_CountNum", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9"));
		// the footer: a button and a badge (mark with its count) for each tab, and the scrolling message
		string footer = MainMenuPath + "/Footer";
		string[] tabs = { "ADV", "Deck", "Shop", "Friend", "Option" };
		var footerCntrol = new SceneObject(footer, typeof(FooterCntrol)).Link("m_StartBtn", null);
		foreach (string tab in tabs)
		{
			objects.Add(new SceneObject(footer + "/Btn" + tab, typeof(FooterButton), typeof(Animation), typeof(BoxCollider)));
			objects.Add(new SceneObject(footer + "/Btn" + tab + "/Mark/Num", typeof(UILabel)));
			footerCntrol.Link("m_Btn" + tab, footer + "/Btn" + tab).Link("m_Mark", footer + "/Btn" + tab + "/Mark").Link("m_MarkNum", footer + "/Btn" + tab + "/Mark/Num");
		}
		objects.Add(footerCntrol);
		objects.Add(new SceneObject(footer + "/FooterScroolText", typeof(UIPanel), typeof(FooterScroolText)));
		objects.Add(new SceneObject(MainMenuPath + "/SubMenuLoader", typeof(SubMenuLoader)));
		objects.Add(new SceneObject(MainMenuPath + "/ShopManager", typeof(ShopManager)));
		objects.Add(new SceneObject(MainMenuPath + "/StetasView", typeof(StetasView)));
		objects.Add(new SceneObject(MainMenuPath + "/StetasMomonga", typeof(StetasMomonga)));
		objects.Add(new SceneObject(MainMenuPath + "/MenuTutorialControl", typeof(MenuTutorialControl)));
		objects.AddRange(IconManager());
		foreach (Type top in topMenus)
		{
			var menu = new SceneObject(MainMenuPath + "/" + top.Name, top, typeof(SubMenu), typeof(Animation)).Link("m_prev_Menu", null);
			if (top == typeof(SubMenu_SHOP0_Menu))
				foreach (var shop in shopMenus)
					menu.Link(shop.Key, shop.Value.Name);
			objects.Add(menu);
		}
		foreach (var shop in shopMenus)
		{
			var menu = new SceneObject(shop.Value.Name, shop.Value, typeof(SubMenu), typeof(Animation)).Link("m_prev_Menu", null).Prefab();
			if (shop.Value == typeof(SubMenu_SHOP3_Purchase))
				menu.Link("m_stageButtonPrefab", "PurchaseListItem");
			if (shop.Value == typeof(SubMenu_SHOP6_GachaEffect))
				menu.Link("m_DropAnimator", "GachaDrop_Rare").Link("m_DropAnimator", "GachaDrop_Friend")
					.Link("m_DetailStartPrefs", "GachaDetailStart_Rare").Link("m_DetailStartPrefs", "GachaDetailStart_Friend")
					.Link("m_DetailEffectPrefs", "GachaDetailEffect");
			objects.Add(menu);
		}
		// the older local gacha flow: its shop menu, the rare and friend gacha tops, the tap screen, the effect, the unit and the results
		foreach (Type gotcha in new[] { typeof(SubMenu_ShopMenu), typeof(SubMenu_RareGotcha), typeof(SubMenu_FriendGotcha), typeof(SubMenu_DoGotcha),
			typeof(SubMenu_GotchaEffect), typeof(SubMenu_GotchaUnitInformation), typeof(SubMenu_GotchaResultRoot) })
			objects.Add(new SceneObject(MainMenuPath + "/" + gotcha.Name, gotcha, typeof(SubMenu), typeof(Animation)).Link("m_prev_Menu", null));
		objects.Add(new SceneObject(MainMenuPath + "/GotchaTransitionManager", typeof(GotchaTransitionManager))
			.Set("cost_money", 5).Set("cost_friend", 200).Set("point_friend", 400));
		// the gacha effect's animations (rare and friend gacha) and the drawn unit's effect
		foreach (string effect in new[] { "GachaDrop_Rare", "GachaDrop_Friend", "GachaDetailStart_Rare", "GachaDetailStart_Friend" })
			objects.Add(new SceneObject(effect, typeof(Animator)).Prefab());
		objects.Add(new SceneObject("GachaDetailEffect", typeof(GachaDetailEffect), typeof(Animator)).Prefab());
		// a row of the stone products (its collider gives its height)
		objects.Add(new SceneObject("PurchaseListItem", typeof(PurchaseListItem), typeof(BoxCollider)).Prefab());
		// the other tabs' menus and prefabs, each in its own file (an object of the same path adds its links to the one above)
		AddQuestMenus(objects);
		AddDeckMenus(objects);
		AddFriendMenus(objects);
		AddOptionMenus(objects);
		AddMultiMenus(objects);
		return objects.ToArray();
	}

	static partial void AddQuestMenus(List<SceneObject> objects);
	static partial void AddDeckMenus(List<SceneObject> objects);
	static partial void AddFriendMenus(List<SceneObject> objects);
	static partial void AddOptionMenus(List<SceneObject> objects);
	static partial void AddMultiMenus(List<SceneObject> objects);
}
