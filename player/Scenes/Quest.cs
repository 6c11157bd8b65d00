// The Quest scene's root objects, as the Unity scene holds them: the menu shell (MainMenu with its header,
// the quest footer, the sub-menu loader, status views and the menu tutorial) opening the map menu
// (SubMenu_ADV2_Stega with the world map), the event list and the stage list over the map, the helper
// pick and the deck confirm; and the prefabs the map and the lists instantiate.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class PlayerScenes
{
	const string QuestMenu = "UI Root/MainMenu";
	const string QuestMap = QuestMenu + "/SubMenu_ADV2_Stega";

	static SceneObject[] QuestScene()
	{
		string footer = QuestMenu + "/Footer";
		string map = QuestMap + "/MapManager";
		string stages = QuestMap + "/SubMenu_ADV2_StageSelect";
		var objects = new List<SceneObject>
		{
			new SceneObject("UI Root", typeof(UIRoot)),
			new SceneObject(QuestMenu, typeof(MainMenu), typeof(Animation))
				.Link("m_FastMenu", QuestMap).Link("m_activeMenu", null)
				.Link("m_Header", QuestMenu + "/Header").Link("m_Footer", footer),
			new SceneObject(QuestMenu + "/Header", typeof(Header)).Assets("m_Level_CountNum", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9"),
			// the quest footer: a badge (mark with its count) for each tab, the start button, the scrolling message
			new SceneObject(footer, typeof(QuestfooterControl))
				.Link("m_Mark", Numbered(footer + "/Mark", 5)).Link("m_MarkNum", Numbered(footer + "/Mark", 5).Select(m => m + "/Num").ToArray())
				.Link("m_StartBtn", footer + "/BtnStart").Link("m_ScrollText", footer + "/FooterScroolText"),
			new SceneObject(footer + "/BtnStart", typeof(FooterButton), typeof(Animation), typeof(BoxCollider)),
			new SceneObject(footer + "/FooterScroolText", typeof(UIPanel), typeof(FooterScroolText)),
			new SceneObject(QuestMenu + "/SubMenuLoader", typeof(SubMenuLoader)),
			new SceneObject(QuestMenu + "/StetasView", typeof(StetasView)),
			new SceneObject(QuestMenu + "/StetasMomonga", typeof(StetasMomonga)),
			new SceneObject(QuestMenu + "/MenuTutorialControl", typeof(MenuTutorialControl)),

			// the map menu: the world map, the event list and the stage list over it
			new SceneObject(QuestMap, typeof(SubMenu_ADV2_Stega), typeof(SubMenu), typeof(Animation))
				.Link("m_prev_Menu", null).Link("m_NextSubMenuPrefab", "SubMenu_ADV3_Friend").Link("m_MapManager", map),
			new SceneObject(map, typeof(MapManager)).Link("m_MapListItemPrefs", "MapListItem")
				.Link("m_ShortCutAnimPrefs", "ShortCutCloud").Link("m_BlindCloudPrefs", "BlindCloud")
				.Link("m_ScrollView", map + "/ScrollView").Link("m_Grid", map + "/ScrollView/Grid").Link("m_CenterOnChild", map + "/ScrollView/Grid")
				.Set("m_OpenCloudID", new[] { 0, 2 }),
			// the worlds one above the other, the one in the middle springing to the centre
			new SceneObject(map + "/ScrollView", typeof(UIPanel), typeof(UIScrollView)),
			new SceneObject(map + "/ScrollView/Grid", typeof(UIGrid), typeof(UICenterOnChild)),
			new SceneObject(QuestMap + "/SubMenu_ADV2_EventSelect", typeof(SubMenu_ADV2_EventSelect)).Link("m_ListItemPrefs", "EventListItem"),
			new SceneObject(stages, typeof(SubMenu_ADV2_StageSelect))
				.Link("m_ListItemPrefs", "StageButton").Link("m_Parent", QuestMap).Link("m_MapManager", map)
				.Link("m_ScrollViews", stages + "/Normal", stages + "/Event").Link("m_ScrollGrids", stages + "/Normal/Grid", stages + "/Event/Grid")
				.Link("m_DifBtns", Numbered(stages + "/Dif", 3)).Link("m_DifChks", Numbered(stages + "/Dif", 3).Select(d => d + "/Check").ToArray()),
			new SceneObject(stages + "/Normal", typeof(UIPanel), typeof(UIScrollView)),
			new SceneObject(stages + "/Event", typeof(UIPanel), typeof(UIScrollView)),
			new SceneObject(stages + "/Normal/Grid", typeof(UIGrid)),
			new SceneObject(stages + "/Event/Grid", typeof(UIGrid)),
			new SceneObject(QuestMenu + "/MapShortCut", typeof(MapShortCut)),

			// the menus after the map, each loaded by the one before: the helper pick and the deck confirm
			new SceneObject("SubMenu_ADV3_Friend", typeof(SubMenu_ADV3_Friend), typeof(SubMenu), typeof(Animation)).Prefab()
				.Link("m_prev_Menu", null).Link("m_NextSubMenuPrefab", "SubMenu_ADV4_Confirm"),
			new SceneObject("SubMenu_ADV4_Confirm", typeof(SubMenu_ADV4_Confirm), typeof(SubMenu), typeof(Animation)).Prefab()
				.Link("m_prev_Menu", null).Link("m_NextSubMenuPrefab", null).Link("m_SubMenu_UnitList", null).Link("m_stageButtonPrefab", "QuestDeckPage")
				.Link("m_buttonGrid", "SubMenu_ADV4_Confirm/Decks").Link("m_StageButton", "SubMenu_ADV4_Confirm/Stage"),
			new SceneObject("SubMenu_ADV4_Confirm/Decks", typeof(UIGrid), typeof(UICenterOnChild)),
			new SceneObject("SubMenu_ADV4_Confirm/Stage", typeof(StageButton)).Size("m_Element", 5),
			// a page of the deck confirm: the deck's five units and the helper's, and its totals
			new SceneObject("QuestDeckPage").Prefab(),
			new SceneObject("QuestDeckPage/Deck", typeof(UnitDeck)).Size("m_Icons", 6),
			new SceneObject("QuestDeckPage/Total", typeof(DeckTotalData)),

			// the map's prefabs: a world, an area on it, the walking character, the clouds
			new SceneObject("MapListItem", typeof(MapListItem)).Prefab()
				.Link("m_AreaObjPrefs", "MapAreaObj").Link("m_CharaPrefs", "WalkChara").Set("m_WalkWaitTime", 0.3f),
			new SceneObject("MapAreaObj", typeof(MapAreaObj)).Prefab(),
			new SceneObject("WalkChara", typeof(WalkChara)).Prefab()
				.Link("m_Chara", Numbered("WalkChara/Chara", 3)).Link("m_WalkAnim", Numbered("WalkChara/Chara", 3)),
			new SceneObject("ShortCutCloud", typeof(Animator)).Prefab(),
			new SceneObject("BlindCloud", typeof(Animator)).Prefab(),
			// a row of the event list and of the stage list
			new SceneObject("EventListItem", typeof(EventListItem)).Prefab(),
			new SceneObject("StageButton", typeof(StageButton)).Prefab().Size("m_Element", 5),
		};
		foreach (string chara in Numbered("WalkChara/Chara", 3))
			objects.Add(new SceneObject(chara, typeof(Animator)));
		foreach (string mark in Numbered(footer + "/Mark", 5))
			objects.Add(new SceneObject(mark + "/Num", typeof(UILabel)));
		foreach (string dif in Numbered(stages + "/Dif", 3))
		{
			objects.Add(new SceneObject(dif, typeof(UIButton)));
			objects.Add(new SceneObject(dif + "/Check"));
		}
		objects.AddRange(IconManager());
		return objects.ToArray();
	}
}
