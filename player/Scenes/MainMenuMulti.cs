// The MainMenu scene's multiplay part: the quest top's host and guest entries (the multi event list, its
// stages and the deck confirm, whose decision registers the room and enters the lobby) and the room
// manager, InGameNetWorkManager, which stays from here through the MultiPlay_Menu scene into the Game.
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayerScenes
{
	static partial void AddMultiMenus(List<SceneObject> objects)
	{
		// the quest top: guests go to the deck confirm, hosts to the multi events
		objects.Add(new SceneObject(MainMenuPath + "/" + typeof(SubMenu_ADV1_Area).Name)
			.Link("m_button_1_prefab", "SubMenu_ADV7_MultiConfirm").Link("m_button_1", null)
			.Link("m_button_2_prefab", "SubMenu_ADV7_MultiEvent").Link("m_button_2", null));
		objects.Add(new SceneObject("SubMenu_ADV7_MultiEvent", typeof(SubMenu_ADV7_MultiEvent), typeof(SubMenu), typeof(Animation)).Prefab()
			.Link("m_prev_Menu", null).Link("m_NextSubMenuPrefab", "SubMenu_ADV7_MultiStageSelect").Link("m_stageButtonPrefab", "MultiEventListItem"));
		objects.Add(new SceneObject("MultiEventListItem", typeof(EventListItem)).Prefab());
		objects.Add(new SceneObject("SubMenu_ADV7_MultiStageSelect", typeof(SubMenu_ADV7_MultiStageSelect), typeof(SubMenu), typeof(Animation)).Prefab()
			.Link("m_prev_Menu", null).Link("m_NextSubMenuPrefab", "SubMenu_ADV7_MultiConfirm").Link("m_stageButtonPrefab", "MultiStageButton"));
		objects.Add(new SceneObject("MultiStageButton", typeof(StageButton)).Prefab().Size("m_Element", 5));
		objects.Add(new SceneObject("SubMenu_ADV7_MultiConfirm", typeof(SubMenu_ADV7_MultiConfirm), typeof(SubMenu), typeof(Animation)).Prefab()
			.Link("m_prev_Menu", null).Link("m_SubMenu", "SubMenu_ADV7_MultiConfirm").Link("m_SubMenu_UnitList", null).Link("m_stageButtonPrefab", "MultiConfirmDeck")
			.Link("m_StageButton", "SubMenu_ADV7_MultiConfirm/StageButton"));
		objects.Add(new SceneObject("SubMenu_ADV7_MultiConfirm/StageButton", typeof(StageButton)).Size("m_Element", 5));
		// a deck of the confirm: five units and the momonga
		objects.Add(new SceneObject("MultiConfirmDeck", typeof(DeckMomoDeck), typeof(DeckMomoTotalData)).Prefab().Size("m_Icons", 6).Link("m_FriendSkillExplanat", null));
		objects.Add(RoomManager());
		// the deck change window the room manager opens in the room
		objects.Add(new SceneObject("MultiDeckChange", typeof(MultiDeckChange), typeof(SubMenu), typeof(UIPanel)).Prefab()
			.Link("m_SubMenu", "MultiDeckChange").Link("m_stageButtonPrefab", "MultiConfirmDeck"));
	}

	/// <summary>The room manager with the windows it opens (prefabs); the room's connections are found in the scenes that hold them.</summary>
	static SceneObject RoomManager()
	{
		return new SceneObject("InGameNetWorkManager", typeof(InGameNetWorkManager))
			.Link("m_Connect", null).Link("m_ConnectBattle", null).Link("m_MultiPlayer_HP", null).Link("m_DeckChangePrefs", "MultiDeckChange");
	}
}
