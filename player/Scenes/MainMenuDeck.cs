// The MainMenu scene's deck tab (its top menu SubMenu_DECK0_Menu is in MainMenu.cs): the prefabs of the
// menus its eight buttons open (deck edit, power-up, evolution, unit list, sale, catalogue, the momonga
// decks and items), the menus these load in turn, and the prefabs of the icons and rows they instantiate.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayerScenes
{
	/// <summary>A list icon of a unit: its button, collider (the list's line size), long tap and drag.</summary>
	static Type[] UnitIcon => new[] { typeof(ListIcon2), typeof(IconLongTap), typeof(UIEventTrigger), typeof(UIButton), typeof(BoxCollider), typeof(UIDragScrollView), typeof(UIWidget) };

	/// <summary>A momonga's icon (its long tap opens the momonga's detail).</summary>
	static Type[] MomoIcon => new[] { typeof(ListIconMomo), typeof(IconMomoLongTap), typeof(UIEventTrigger), typeof(UIButton), typeof(BoxCollider), typeof(UIDragScrollView), typeof(UIWidget) };

	static partial void AddDeckMenus(List<SceneObject> objects)
	{
		// the deck top's buttons: its prefab fields and the menu each prefab holds
		var deckTop = new SceneObject(MainMenuPath + "/" + typeof(SubMenu_DECK0_Menu).Name)
			.Link("m_button_DeckEdit_prefab", typeof(SubMenu_DECK1_DeckList).Name)
			.Link("m_button_UnitMix_prefab", typeof(SubMenu_DECK2_UnitMix1_Menu).Name)
			.Link("m_button_UnitEvol_prefab", typeof(SubMenu_DECK3_UnitMix2_Menu).Name)
			.Link("m_button_UnitList_prefab", typeof(SubMenu_DECK4_UnitList).Name)
			.Link("m_button_UnitSale_prefab", typeof(SubMenu_DECK5_UnitSale).Name)
			.Link("m_button_Zukan_prefab", typeof(SubMenu_DECK6_UnitZukan).Name)
			.Link("m_button_Momo1_prefab", typeof(SubMenu_DECK7_Momo).Name)
			.Link("m_button_Momo2_prefab", typeof(SubMenu_DECK7_Momo2).Name);
		objects.Add(deckTop);
		objects.Add(new SceneObject("ListIconInfoAlpha", typeof(ListIconInfoAlpha)));

		// a unit's icon in the lists
		objects.Add(new SceneObject("UnitIcon", UnitIcon).Prefab());

		// deck edit: the five decks side by side, each a panel of six icons (five units and the friend) and its totals
		objects.Add(DeckMenu(typeof(SubMenu_DECK1_DeckList)).Link("m_stageButtonPrefab", "DeckPanel")
			.Link("m_NextSubMenuPrefab", typeof(SubMenu_DECK1_UnitList).Name).Link("m_SubMenu_UnitList", null));
		AddDeckPanel(objects, "DeckPanel", typeof(UnitDeck), typeof(DeckTotalData));
		// the units to swap in: the deck being edited (small and large icons) over the list
		objects.Add(ListMenu(objects, typeof(SubMenu_DECK1_UnitList)).Link("m_UnitDeck", typeof(SubMenu_DECK1_UnitList).Name + "/Deck").Link("m_NextSubMenuPrefab", null));
		objects.Add(new SceneObject(typeof(SubMenu_DECK1_UnitList).Name + "/Deck", typeof(UnitDeckEdit)).Size("m_Icons_S", 5).Size("m_Icons_L", 5));
		// its remove button: the chosen unit out of the deck
		objects.Add(new SceneObject(typeof(SubMenu_DECK1_UnitList).Name + "/RemoveButton", typeof(UIButton))
			.Set("onClick.mMethodName", "RemuveDeckCard").Link("onClick.mTarget", typeof(SubMenu_DECK1_UnitList).Name));

		// power-up: the mix top (base, materials, exp and coins) loads the base list, the material list and the effect, each of which
		// comes back to it (their next menu is the mix top's prefab, which the loader has already made)
		string mix = typeof(SubMenu_DECK2_UnitMix1_Menu).Name;
		objects.Add(DeckMenu(typeof(SubMenu_DECK2_UnitMix1_Menu)).Link("m_stageButtonPrefab", "UnitIcon").Link("m_NextSubMenuPrefab", null)
			.Link("m_Menu_UnitListBase_prefab", typeof(SubMenu_DECK2_UnitMix1).Name).Link("m_Menu_UnitListMat_prefab", typeof(SubMenu_DECK2_UnitMix1_Mat).Name)
			.Link("m_Menu_MixEffect_prefab", typeof(SubMenu_DECK2_UnitMix1_Effect).Name));
		objects.Add(ListMenu(objects, typeof(SubMenu_DECK2_UnitMix1)).Link("m_NextSubMenuPrefab", mix));
		objects.Add(ListMenu(objects, typeof(SubMenu_DECK2_UnitMix1_Mat)).Link("m_NextSubMenuPrefab", mix).Size("m_Marks", 10));
		objects.Add(EffectMenu(objects, typeof(SubMenu_DECK2_UnitMix1_Effect), 10).Link("m_NextSubMenuPrefab", mix).Size("m_BunusText", 3));
		objects.Add(new SceneObject("MixEffectIcon", typeof(ListIconUnitMix1_Effect), typeof(IconLongTap), typeof(UIEventTrigger), typeof(UIButton), typeof(BoxCollider), typeof(UIWidget)).Prefab());

		// evolution: the evolution top (base, its materials from EvolutionMaster, coins) loads the base list and the effect
		string evolution = typeof(SubMenu_DECK3_UnitMix2_Menu).Name;
		objects.Add(DeckMenu(typeof(SubMenu_DECK3_UnitMix2_Menu)).Link("m_NextSubMenuPrefab", null).Link("m_MatFrame", evolution + "/MatFrame")
			.Link("m_Menu_UnitListBase_prefab", typeof(SubMenu_DECK3_UnitMix2).Name).Link("m_Menu_MixEffect_prefab", typeof(SubMenu_DECK3_UnitMix2_Effect).Name));
		objects.Add(new SceneObject(evolution + "/MatFrame", typeof(SubMenu_Mix2_MatFrame)).Link("m_MatIconPrefab", "UnitIcon"));
		objects.Add(ListMenu(objects, typeof(SubMenu_DECK3_UnitMix2)).Link("m_NextSubMenuPrefab", evolution));
		objects.Add(EffectMenu(objects, typeof(SubMenu_DECK3_UnitMix2_Effect), 5).Link("m_NextSubMenuPrefab", evolution).Size("m_SuccesText", 3));

		// the other menus of the tab
		objects.Add(ListMenu(objects, typeof(SubMenu_DECK4_UnitList)).Link("m_NextSubMenuPrefab", null));
		// sale: up to ten units picked, the warning with their total, and the second one for units worth keeping
		string sale = typeof(SubMenu_DECK5_UnitSale).Name;
		// (the upper window slides the list's panel out and the warning in)
		objects.Add(ListMenu(objects, typeof(SubMenu_DECK5_UnitSale)).Size("m_Marks", 10).Link("m_NextSubMenuPrefab", null)
			.Link("m_WarningWindow1", sale + "/Warning1").Link("m_WarningWindow2", sale + "/Warning2").Link("m_WindowControl", sale + "/Window"));
		objects.Add(new SceneObject(sale + "/Window", typeof(ListControl)).Link("m_MenuButton", null)
			.Link("m_ViewSetWindowSelfOrigine", sale + "/Panel").Link("m_ViewSetWindowNextOrigine", sale + "/Warning1"));
		objects.Add(new SceneObject(sale + "/Panel", typeof(Animation)));
		objects.Add(new SceneObject(sale + "/Warning1", typeof(SubMenu_DECK5_UnitSaleWarning), typeof(Animation)).Link("m_UnitIcon", "UnitIcon")
			.Link("m_SubMenu", sale).Link("m_Warning2", sale + "/Warning2").Link("m_WindowControl", sale + "/Window"));
		objects.Add(new SceneObject(sale + "/Warning2", typeof(SubMenu_DECK5_UnitSaleWarning2), typeof(Animation)).Link("m_UnitIcon", "UnitIcon")
			.Link("m_SubMenu", sale).Link("m_WindowControl", sale + "/Window"));
		// the catalogue: every unit of the masters, the seen ones and the count
		string zukan = typeof(SubMenu_DECK6_UnitZukan).Name;
		objects.Add(ListMenu(objects, typeof(SubMenu_DECK6_UnitZukan)).Link("m_NextSubMenuPrefab", null));
		objects.Add(new SceneObject(zukan + "/Total", typeof(ZukanTotalUnit)));
		objects.Add(DeckMenu(typeof(SubMenu_DECK7_Momo)).Link("m_stageButtonPrefab", "MomoDeckPanel").Link("m_ItemPrefab", "MomoIcon"));
		AddDeckPanel(objects, "MomoDeckPanel", typeof(DeckMomoDeck), typeof(DeckMomoTotalData));
		objects.Add(new SceneObject("MomoIcon", MomoIcon).Prefab());
		// the momongas' items: a row for each momonga (its icon, its cover until opened, an item button for each power),
		// over the items' description; the momonga's detail holds a row of its own
		string momo2 = typeof(SubMenu_DECK7_Momo2).Name;
		objects.Add(DeckMenu(typeof(SubMenu_DECK7_Momo2)).Link("m_ItemPrefab", "MomoRow").Link("m_ItemGrid", momo2 + "/Grid").Link("m_Description", momo2 + "/Description"));
		objects.Add(new SceneObject(momo2 + "/Grid", typeof(UIGrid)));
		objects.Add(new SceneObject(momo2 + "/Description", typeof(DeckMomoItemDescription)));
		objects.Add(AddMomoRow(objects, "MomoRow").Prefab());
		objects.Add(AddMomoRow(objects, MainMenuPath + "/StetasMomonga/Items"));
		objects.Add(new SceneObject(MainMenuPath + "/StetasMomonga").Link("m_DeckMomoList", MainMenuPath + "/StetasMomonga/Items"));
	}

	/// <summary>A momonga's row of items: its icon, the cover with its own icon, an item button (long tap, level-up clip) for each power.</summary>
	static SceneObject AddMomoRow(List<SceneObject> objects, string name)
	{
		var row = new SceneObject(name, typeof(DeckMomoList)).Link("m_DeckMomoItemDescription", null)
			.Link("m_MomoIcon", name + "/Icon").Link("m_Caber", name + "/Caber").Link("m_CaberText", name + "/Caber/Text").Link("m_CaberMomoIcon", name + "/Caber/Icon");
		objects.Add(new SceneObject(name + "/Icon", MomoIcon));
		objects.Add(new SceneObject(name + "/Caber"));
		objects.Add(new SceneObject(name + "/Caber/Text"));
		objects.Add(new SceneObject(name + "/Caber/Icon", MomoIcon));
		foreach (string power in new[] { "HP", "ATK", "SP", "SKILL" })
		{
			objects.Add(new SceneObject(name + "/Item" + power, typeof(DeckMomoItem), typeof(UILongTap), typeof(UIEventTrigger), typeof(UIButton), typeof(BoxCollider), typeof(UIDragScrollView), typeof(Animation))
				.Assets("m_clip", "MomongaItemLvUp"));
			row.Link("m_MomoItem_" + power, name + "/Item" + power);
		}
		return row;
	}

	/// <summary>A menu prefab of the tab: the menu, its SubMenu and its in/out animation.</summary>
	static SceneObject DeckMenu(Type menu)
	{
		return new SceneObject(menu.Name, menu, typeof(SubMenu), typeof(Animation)).Link("m_prev_Menu", null).Prefab();
	}

	/// <summary>A unit list menu: its icons are the unit icon prefab; its sort panel has a button for each order, each lit by its second background.</summary>
	static SceneObject ListMenu(List<SceneObject> objects, Type menu)
	{
		string sort = menu.Name + "/SortPanel";
		var panel = new SceneObject(sort, typeof(SortMenuSortPanel));
		foreach (string button in new[] { "m_SORT_00_DECK", "m_SORT_0_ID", "m_SORT_1_GetOrder", "m_SORT_2_Rare", "m_SORT_3_Cost", "m_SORT_4_Level", "m_SORT_5_Element",
			"m_SORT_6_Treid", "m_SORT_6_Type", "m_SORT_7_HP", "m_SORT_8_Attack", "m_SORT_9_SkillPower", "m_SORT_11_Plus_Value", "m_SORT_12_Favorite", "m_SORT_13_SaleValue" })
		{
			objects.Add(new SceneObject(sort + "/" + button, typeof(UIButton)));
			objects.Add(new SceneObject(sort + "/" + button + "/Background"));
			objects.Add(new SceneObject(sort + "/" + button + "/Background2"));
			panel.Link(button, sort + "/" + button);
		}
		objects.Add(panel);
		// the upper window the list slides back in when it is left
		string window = menu.Name + "/ListWindow";
		objects.Add(new SceneObject(window, typeof(ListControl)).Link("m_MenuButton", null)
			.Link("m_ViewSetWindowSelfOrigine", window + "/Self").Link("m_ViewSetWindowNextOrigine", window + "/Next"));
		objects.Add(new SceneObject(window + "/Self", typeof(Animation)));
		objects.Add(new SceneObject(window + "/Next", typeof(Animation)));
		return DeckMenu(menu).Link("m_stageButtonPrefab", "UnitIcon").Link("m_SortMenuSortPanel", sort).Link("m_ListControl", window);
	}

	/// <summary>
	/// A mix or evolution effect: the places of its material icons around the base; its clip, the default state of an animator that is off until
	/// the effect starts it, whose events change the unit, play the sounds and end it.
	/// </summary>
	static SceneObject EffectMenu(List<SceneObject> objects, Type menu, int materials)
	{
		string clip = menu.Name + "/Animation";
		objects.Add(new SceneObject(clip, typeof(Animator), typeof(SubMenu_Mix_AnimMonitoring)).Set("enabled", false).Link("m_Animator", clip)
			.Clip(null, 5f, (0.5f, "SoundIconLoop"), (2f, "SoundGemIn"), (2.5f, "CharaChange"), (3f, "SoundSuccess"), (5f, "AnimEnd")));
		var effect = DeckMenu(menu).Link("m_MatIconPrefab", "MixEffectIcon").Link("m_AnimMonitoring", clip);
		for (int i = 0; i < materials; i++)
		{
			objects.Add(new SceneObject(menu.Name + "/MatPos" + i));
			effect.Link("m_MatIconPosS", menu.Name + "/MatPos" + i);
		}
		return effect;
	}

	/// <summary>A deck of the deck menus: six icons (five units, the friend's or momonga's) and its totals.</summary>
	static void AddDeckPanel(List<SceneObject> objects, string name, Type deck, Type total)
	{
		var panel = new SceneObject(name, deck).Prefab();
		for (int i = 0; i < 6; i++)
		{
			objects.Add(new SceneObject(name + "/Icon" + i, i == 5 && deck == typeof(DeckMomoDeck) ? MomoIcon : UnitIcon));
			panel.Link("m_Icons", name + "/Icon" + i);
		}
		if (deck == typeof(DeckMomoDeck))
			panel.Link("m_MomoIcon", name + "/Icon5");
		objects.Add(panel);
		// no friend in these decks: the friend's skill is not shown
		objects.Add(new SceneObject(name + "/Total", total).Link("m_FriendSkillExplanat", null));
	}
}
