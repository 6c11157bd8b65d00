// Multiplay from the main menu, over the Photon stand-in (one client alone) and the server stand-in: the
// host goes from the quest top through the multi event, its stage and the deck confirm (register, lobby)
// into the MultiPlay_Menu scene's room, gets ready and starts, and reaches the Game with the room manager
// kept; the guest reaches the lobby's room list.
using System.Linq;
using UnityEngine;
using Xunit;

public class MultiplayTests
{
	[Fact]
	public void HostGoesFromTheQuestTopThroughItsRoomIntoTheGameWithTheRoomManagerKept()
	{
		// register and lobby, then the room the host makes under the registered name
		GameServer.User user = Multi2.HostIntoTheRoom(1);
		InGameNetWorkManager manager = InGameNetWorkManager.Instance;
		Assert.Equal(user.MultiRoom, PhotonNetwork.room.name);
		Assert.Equal(GameServer.MultiLobby(CommonDataManager.Instance.m_UserData.m_LV).ToString(), PhotonNetwork.room.customProperties["ALID"]);
		Assert.Equal(user.MultiStage.ToString(), PhotonNetwork.room.customProperties["QID"]);
		Assert.Equal(user.Id, manager.GetMyPlyaerInfo(user.Id).m_UserId);

		// ready (the deck goes to the server), then start: the server's start, the stage sent to the room, the Game
		Menu.Find<RoomReadyButton>().OnButton_OK();
		Net.Until(() => manager.GetMyPlyaerCharaInfo(user.Id).m_ReadyState == (int)MultiPlay_PlayerColumn.ReadyState.READY);
		Menu.Find<RoomReadyButton>().OnButton_GO();
		// The room's own popup shares the ShopResultPopupWindow type and is skipped, so the yes
		// goes to the first other popup.
		Object.FindObjectsOfType<ShopResultPopupWindow>().First(w => !(w is MultiRoomPopupWindow)).pushYesBtn();
		// Twice the default 600 frames, since reaching the Game means a scene load.
		Net.Until(() => EngineHost.SceneName == ScenesName.Game, 1200);
		// With one client alone, only the host fills a slot and the other three stay "0".
		Assert.Equal(new[] { user.Id, "0", "0", "0" }, user.MultiPlayers);
		// The same instance after the Game loads shows the room manager was kept across the scene
		// change.
		Assert.Same(manager, InGameNetWorkManager.Instance);
		Assert.True(InGameNetWorkManager.IsMulti());
		Assert.Equal(1, manager.PlayerId);
		Assert.Equal("Standing", PhotonNetwork.room.customProperties["BS"]);
		Assert.NotNull(CommonDataManager.Instance.m_StageData.m_DATA);
		Assert.Same(CommonDataManager.Instance.m_StageData.m_DATA, DungeonNetWork.GetDungeonStart_DATA);
	}

	[Fact]
	public void GuestFromTheQuestTopEntersTheLobbyAndItsRoomList()
	{
		Multi.Enter();
		InGameNetWorkManager manager = InGameNetWorkManager.Instance;
		Menu.Find<SubMenu_ADV1_Area>().pushMultiGest();
		Multi.Opened<SubMenu_ADV7_MultiConfirm>().PushDecision();
		Net.Until(() => EngineHost.SceneName == ScenesName.MultiPlay_Menu && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null
			&& MainMenu.Instance.activeMenu.GetComponent<SubMenu_MultiPlay_In>() != null && !MainMenu.Instance.IsMenuMove, 1200);
		Assert.Equal(InGameNetWorkManager.ConnectType.In, manager.ConnectType_);
		Assert.Equal(GameServer.MultiLobby(CommonDataManager.Instance.m_UserData.m_LV), manager.m_LobbyId_A);
		Assert.Null(PhotonNetwork.room);
		Assert.Empty(manager.GetMatchingRoomList(manager.m_LobbyId_A.ToString(), manager.m_LobbyId_B));
	}
}

/// <summary>The main menu for multiplay: Photon alone and offline again, as a fresh start of the game finds it.</summary>
static class Multi
{
	public static GameServer.User Enter()
	{
		// The room is left while still connected, then the connection is dropped and offline mode
		// cleared, so each test starts as a fresh game would.
		if (PhotonNetwork.room != null)
			PhotonNetwork.LeaveRoom();
		if (PhotonNetwork.connected)
			PhotonNetwork.Disconnect();
		PhotonNetwork.offlineMode = false;
		return Menu.Enter();
	}

	/// <summary>The menu has come in and loaded the next one.</summary>
	public static T Opened<T>() where T : Component
	{
		T menu = Menu.Opened<T>();
		// Ten more frames let the menu that came in load the next one before the caller touches
		// it.
		Scene.Frames(10);
		return menu;
	}
}
