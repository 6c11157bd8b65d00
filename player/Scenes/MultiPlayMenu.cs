// The MultiPlay_Menu scene's root objects, as the Unity scene holds them: a menu shell (MainMenu, whose first
// menu is the multiplay top, with its loader and status views), the multiplay top and the menus it loads
// (the room of the host or joined, the room list, the deck change), the room's connection
// (InGameNetWorkConnect, found by name), and the order select window and the server message found by type.
// InGameNetWorkManager is not here: it comes from the MainMenu scene and stays.
using System.Linq;
using UnityEngine;

public static partial class PlayerScenes
{
	const string MultiMenuPath = "UI Root/MainMenu";

	static SceneObject[] MultiPlayMenuScene()
	{
		return new[]
		{
			new SceneObject("UI Root", typeof(UIRoot)),
			new SceneObject(MultiMenuPath, typeof(MainMenu), typeof(Animation))
				.Link("m_FastMenu", MultiMenuPath + "/SubMenu_MultiPlay_Menu").Link("m_activeMenu", null),
			new SceneObject(MultiMenuPath + "/SubMenuLoader", typeof(SubMenuLoader)),
			new SceneObject(MultiMenuPath + "/StetasView", typeof(StetasView)),
			new SceneObject(MultiMenuPath + "/StetasMomonga", typeof(StetasMomonga)),
			new SceneObject(MultiMenuPath + "/SubMenu_MultiPlay_Menu", typeof(SubMenu_MultiPlay_Menu), typeof(SubMenu), typeof(Animation))
				.Link("m_prev_Menu", null).Link("m_button_1_prefab", MultiMenuPath + "/SubMenu_MultiPlay_Make").Link("m_button_2_prefab", "SubMenu_MultiPlay_In")
				.Link("m_button_3_prefab", null),
			// the room (in the scene, where the room manager finds its players' column panel): the host's and the guests' private toggles, the deck change next
			new SceneObject(MultiMenuPath + "/SubMenu_MultiPlay_Make", typeof(SubMenu_MultiPlay_Make), typeof(SubMenu), typeof(Animation))
				.Link("m_prev_Menu", null).Link("m_button_1_prefab", null).Link("m_button_2_prefab", null).Link("m_button_3_prefab", null)
				.Link("m_NextSubMenuPrefab", "SubMenu_MultiPlay_DeckChange").Link("m_ExitRoomSubMenu", null)
				.Link("m_HostBtn", MultiMenuPath + "/SubMenu_MultiPlay_Make/HostBtn").Link("m_GuestBtn", MultiMenuPath + "/SubMenu_MultiPlay_Make/GuestBtn"),
			new SceneObject(MultiMenuPath + "/SubMenu_MultiPlay_Make/HostBtn/Toggle", typeof(UIToggle)),
			new SceneObject(MultiMenuPath + "/SubMenu_MultiPlay_Make/GuestBtn/Toggle", typeof(UIToggle)),
			new SceneObject("SubMenu_MultiPlay_In", typeof(SubMenu_MultiPlay_In), typeof(SubMenu), typeof(Animation)).Prefab()
				.Link("m_prev_Menu", null).Link("m_button_1_prefab", null).Link("m_button_2_prefab", MultiMenuPath + "/SubMenu_MultiPlay_Make").Link("m_button_3_prefab", null)
				.Link("m_stageButtonPrefab", "RoomInfoColumn").Link("m_NextSubMenuPrefab", MultiMenuPath + "/SubMenu_MultiPlay_Make"),
			new SceneObject("RoomInfoColumn", typeof(RoomInfoColumn)).Prefab(),
			// the deck change: a deck of five units and the momonga a page
			new SceneObject("SubMenu_MultiPlay_DeckChange", typeof(SubMenu_MultiPlay_DeckChange), typeof(SubMenu), typeof(Animation)).Prefab()
				.Link("m_prev_Menu", null).Link("m_SubMenu", "SubMenu_MultiPlay_DeckChange").Link("m_SubMenu_UnitList", null)
				.Link("m_stageButtonPrefab", "MultiDeck").Link("m_StageButton", "SubMenu_MultiPlay_DeckChange/StageButton"),
			new SceneObject("SubMenu_MultiPlay_DeckChange/StageButton", typeof(StageButton)).Size("m_Element", 5),
			new SceneObject("MultiDeck", typeof(DeckMomoDeck), typeof(DeckMomoTotalData)).Prefab().Size("m_Icons", 6).Link("m_FriendSkillExplanat", null),
			new SceneObject("InGameNetWorkConnect", typeof(InGameNetWorkConnect)),
			new SceneObject("UI Root/MultiOrderSelectWindow", typeof(MultiOrderSelectWindow)),
			new SceneObject("UI Root/ServerMessage", typeof(ServerMessage)),
			// the room's footer: ready (and start for the host), and the room's info pane it moves in
			new SceneObject("UI Root/RoomReadyButton", typeof(RoomReadyButton)),
			new SceneObject("UI Root/MultiRoomPopupWindow", typeof(MultiRoomPopupWindow)),
			new SceneObject("MultiObjectParent"),
		}.Concat(IconManager()).ToArray();
	}
}
