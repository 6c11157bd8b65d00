// The multi battle and what the rooms rest on, over the Photon stand-in (one client, as PUN's offline mode; the
// rooms this process made stay in the lobby's list) and the server stand-in: the host, alone in its room, plays
// the Game's multi battle to a clear (/multiplay/clear) and to a defeat (/multiplay/fail) and goes back to the
// menu; a guest finds the room in the lobby's list, filtered as the room list filters, and joins it; a failed
// connection asks /multiplay/error where the user was; the room's seed gives every player the same rolls; the
// room token from the register packs the room's payloads.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Multiplay2Tests
{
	[Fact]
	public void HostClearsTheMultiBattleSendsTheClearAndGoesBackToTheMenu()
	{
		GameServer.User user = Multi2.HostIntoTheGame(1);
		InGameNetWorkManager manager = InGameNetWorkManager.Instance;
		Multi2.AutoPlay();
		// Frames run up to 30 * 900.
		Multi2.PlayUntil(() => InGameManager.Instance.NowPhase == InGameManager.E_PHASE.GAME_END, 30 * 900);
		Assert.False(StageManager.Instance.IsNextWave());
		Assert.True(DeckData.Instance.curHp > 0);
		// /multiplay/clear: the stage marked cleared from the reply, the room's play ended on the server
		Net.Until(() => CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA.Single(s => s._00 == 1)._05 == 1, 300);
		Assert.Equal("", user.MultiRoom);
		Assert.Empty(user.MultiPlayers);
		Assert.Equal(10 * 6, user.Exp);

		// the tips, the result, then the room leaves for the main menu
		Multi2.PlayUntil(() => EngineHost.SceneName == ScenesName.MainMenu && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null, 30 * 300);
		// The same network manager survives the scene change back to the menu.
		Assert.Same(manager, InGameNetWorkManager.Instance);
		Assert.Null(PhotonNetwork.room);
		Assert.False(InGameNetWorkManager.IsMulti());
	}

	[Fact]
	public void HostDefeatedInTheMultiBattleDeclinesTheContinueSendsTheFailAndGoesBackToTheMenu()
	{
		GameServer.User user = Multi2.HostIntoTheGame(3);
		Multi2.PlayUntil(() => InGameManager.Instance.NowPhase == InGameManager.E_PHASE.CONTINUE, 30 * 900);
		Assert.Equal(0, DeckData.Instance.curHp);
		Assert.Equal("room" + user.Id + "-1", user.MultiRoom);

		var menu = Stage.Field<ContinueMenu>(InGameManager.Instance, "m_Continue");
		// The test waits for the continue menu's state 2 before tapping No.
		Net.Until(() => Stage.Field<int>(menu, "m_State") == 2, 300);
		Stage.Tap(menu, "ContinueNO");
		// /multiplay/fail: the room's play ended, the stage not cleared; the game over's tips, then the main menu
		Net.Until(() => user.MultiRoom == "", 600);
		Assert.Equal(0, CommonDataManager.Instance.m_StageData.m_MultiEventStage_DATA.Single(s => s._00 == 3)._05);
		Multi2.PlayUntil(() => EngineHost.SceneName == ScenesName.MainMenu && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null, 30 * 300);
		Assert.Null(PhotonNetwork.room);
		Assert.False(InGameNetWorkManager.IsMulti());
	}

	[Fact]
	public void GuestFindsTheRoomTheHostMadeInTheLobbysListAndJoinsIt()
	{
		GameServer.User user = Multi2.HostIntoTheRoom(1);
		string room = PhotonNetwork.room.name;
		Menu.Find<RoomReadyButton>().RoomExit();
		// Leaving the room asks for confirmation in the plain popup, not the room popup.
		UnityEngine.Object.FindObjectsOfType<ShopResultPopupWindow>().First(w => !(w is MultiRoomPopupWindow)).pushYesBtn();
		Net.Until(() => EngineHost.SceneName == ScenesName.MainMenu && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null && !MainMenu.Instance.IsMenuMove, 1200);

		RoomInfoColumn row = Multi2.GuestRoomList().Single();
		Assert.Equal("Multi stage 1", row.m_QuestName.text);
		row.pushItem();
		// joined: the deck sent with the room, the room's menu
		Net.Until(() => MainMenu.Instance.activeMenu.GetComponent<SubMenu_MultiPlay_Make>() != null, 600);
		Assert.Equal(room, PhotonNetwork.room.name);
		Assert.Equal("1", PhotonNetwork.room.customProperties["QID"]);
		Assert.Equal(InGameNetWorkManager.ConnectType.In, InGameNetWorkManager.Instance.ConnectType_);
		Assert.Equal((int)InGameNetWorkManager.Join.Input, InGameNetWorkManager.Instance.WayOfJoin);
		Assert.Equal(user.Id, InGameNetWorkManager.Instance.GetMyPlyaerInfo(user.Id).m_UserId);
	}

	[Fact]
	public void RoomListShowsTheLobbysOpenRoomsOfThisVersionWithAKnownQuestAndSpace()
	{
		Multi.Enter();
		int lobby = GameServer.MultiLobby(CommonDataManager.Instance.m_UserData.m_LV);
		string master = AssetBundleManager.Instance.MasterVersion;
		string client = NetworkManager.Instance.Config.ClientVersion;
		// rooms of other hosts, as their CreateRoom makes them
		PhotonNetwork.ConnectUsingSettings("1.0");
		Multi2.Room("match", lobby, "1", master, client, 4);
		Multi2.Room("other lobby", lobby + 1, "1", master, client, 4);
		Multi2.Room("old client", lobby, "1", master, "1", 4);
		Multi2.Room("other masters", lobby, "1", "x", client, 4);
		Multi2.Room("unknown quest", lobby, "99", master, client, 4);
		Multi2.Room("full", lobby, "2", master, client, 1);
		Multi2.Room("private", lobby, "2", master, client, 4, false);
		PhotonNetwork.Disconnect();

		// Only "match" passes. The others differ in lobby, client version, master version, quest,
		// space or visibility.
		Assert.Equal(new[] { "match" }, Multi2.GuestRoomList().Select(r => r.m_HostName.text));
		// The unfiltered lobby list has 6 rooms; without the invisible one that leaves 5.
		// Versions, quest and space are filtered only by the room list.
		Assert.Equal(5, InGameNetWorkManager.Instance.GetMatchingRoomList(lobby.ToString(), "").Count);
	}

	[Fact]
	public void AFailedConnectionAsksTheServerWhereTheUserWasAndLeavesItsRoomForTheMenu()
	{
		GameServer.User user = Multi.Enter();
		// A room is recorded for the user so that /multiplay/error reports the user as in a room.
		user.MultiRoom = "room" + user.Id + "-0";
		InGameNetWorkManager manager = InGameNetWorkManager.Instance;
		// Photon cannot be reached from here on. The finally resets this, so later tests can
		// connect.
		PhotonTestHook.Unreachable(DisconnectCause.ExceptionOnConnect);
		try
		{
			Menu.Find<SubMenu_ADV1_Area>().pushMultiGest();
			Multi.Opened<SubMenu_ADV7_MultiConfirm>().PushDecision();
			// /multiplay/error: in a room (1), so the warning leaves for the menu
			Net.Until(() => manager.m_MultiErrorFlag == 1, 300);
			Assert.True(manager.m_OnFailedToConnectToPhoton);
			Assert.Equal(ScenesName.MainMenu, EngineHost.SceneName);
			ShopResultPopupWindow warning = null;
			// The last popup found is captured by the condition itself.
			Net.Until(() => (warning = UnityEngine.Object.FindObjectsOfType<ShopResultPopupWindow>().LastOrDefault()) != null, 300);
			warning.pushActBtn();
			Net.Until(() => EngineHost.SceneName == ScenesName.MainMenu && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null
				&& MainMenu.Instance.activeMenu.GetComponent<SubMenu_ADV1_Area>() != null, 600);
			Assert.True(manager.IsOfflineMode());
			Assert.Null(PhotonNetwork.room);
		}
		finally
		{
			PhotonTestHook.Unreachable(null);
		}
	}

	[Fact]
	public void TheSeedTheMasterSendsGivesEveryPlayerTheSameRolls()
	{
		Multi2.HostIntoTheGame(1);
		Net.Until(() => InGameManager.Instance != null && InGameManager.Instance.NowPhase == InGameManager.E_PHASE.PLAY, 900);
		// the master's RPC to all: each player's battle keeps the seed and draws from it
		InGameNetWorkManager.Instance.SendRandomSeed(4321);
		Assert.Equal(4321, InGameManager.Instance.RandNum);
		// Reseeding from the same seed repeats the same five rolls.
		InGameManager.Instance.SetRandSeed();
		int[] mine = Multi2.Rolls();
		InGameManager.Instance.SetRandSeed();
		Assert.Equal(mine, Multi2.Rolls());
		// Range(0, 100) gives rolls from 0 to 99.
		Assert.All(mine, r => Assert.InRange(r, 0, 99));

		InGameNetWorkManager.Instance.SendRandomSeed(4322);
		InGameManager.Instance.SetRandSeed();
		// A different seed gives different rolls.
		Assert.NotEqual(mine, Multi2.Rolls());
	}

	[Fact]
	public void TheRegisteredRoomTokenPacksTheRoomsPayloads()
	{
		GameServer.User user = Multi2.HostIntoTheRoom(1);
		string token = InGameNetWorkManager.Instance.RoomToken;
		Assert.Equal(user.MultiRoomToken, token);
		Assert.NotEqual("", token);

		// a player's momonga and cards, as MultiPlay_PlayerInfo and the column send them
		int deck = CommonDataManager.Instance.M_SelectDeck;
		CommonDataManager.cls_Data_Momonga momonga = CommonDataManager.Instance.GetMomongaData(CommonDataManager.Instance.m_AllItemData.M_DeckList[deck].m_selectMomongaID);
		// A payload packed with the token unpacks with the same token to the same values.
		CommonDataManager.cls_Data_Momonga back = NetworkPacker.Unpack<CommonDataManager.cls_Data_Momonga>(
			NetworkPacker.Pack(momonga, token, NetworkPacker.Type.MsgPack), token, NetworkPacker.Type.MsgPack);
		Assert.Equal(momonga.M_MomongaId, back.M_MomongaId);
		Assert.Equal(momonga.M_MomongaName, back.M_MomongaName);
		CommonDataManager.cls_OneCardData card = CommonDataManager.Instance.GetCardData_Use(CommonDataManager.Instance.GetUseNo_5cards(deck, 0));
		CommonDataManager.cls_OneCardData[] cards = NetworkPacker.Unpack<CommonDataManager.cls_OneCardData[]>(
			NetworkPacker.Pack(new[] { card }, token, NetworkPacker.Type.MsgPack), token, NetworkPacker.Type.MsgPack);
		Assert.Equal(card.m_CardMaster_ID, cards.Single().m_CardMaster_ID);
	}
}

static class Multi2
{
	/// <summary>The host, from the quest top (the multi event, this stage by master id, the deck confirm) into the room it makes.</summary>
	public static GameServer.User HostIntoTheRoom(int stage)
	{
		GameServer.User user = Multi.Enter();
		InGameNetWorkManager manager = InGameNetWorkManager.Instance;
		Menu.Find<SubMenu_ADV1_Area>().pushMultiHost();
		Multi.Opened<SubMenu_ADV7_MultiEvent>();
		Menu.Find<EventListItem>().pushItem();
		Multi.Opened<SubMenu_ADV7_MultiStageSelect>();
		// Only a button inside the multi stage select whose event data id equals the stage is
		// pushed.
		UnityEngine.Object.FindObjectsOfType<StageButton>().First(b => b.GetComponentInParent<SubMenu_ADV7_MultiStageSelect>() != null
			&& Stage.Field<NwDataDungeonEventStage>(b, "m_EventData")._00 == stage).pushItem();
		Multi.Opened<SubMenu_ADV7_MultiConfirm>().PushDecision();
		Net.Until(() => EngineHost.SceneName == ScenesName.MultiPlay_Menu && PhotonNetwork.room != null && MainMenu.Instance != null
			&& !MainMenu.Instance.IsMenuMove && manager.GetMyPlyaerCharaInfo(manager.UserId) != null, 1200);
		return user;
	}

	/// <summary>The host, from its room for this stage, ready and started, into the Game.</summary>
	public static GameServer.User HostIntoTheGame(int stage)
	{
		GameServer.User user = HostIntoTheRoom(stage);
		InGameNetWorkManager manager = InGameNetWorkManager.Instance;
		Menu.Find<RoomReadyButton>().OnButton_OK();
		// The host must show as ready before GO starts the game.
		Net.Until(() => manager.GetMyPlyaerCharaInfo(user.Id).m_ReadyState == (int)MultiPlay_PlayerColumn.ReadyState.READY);
		Menu.Find<RoomReadyButton>().OnButton_GO();
		UnityEngine.Object.FindObjectsOfType<ShopResultPopupWindow>().First(w => !(w is MultiRoomPopupWindow)).pushYesBtn();
		Net.Until(() => EngineHost.SceneName == ScenesName.Game, 1200);
		return user;
	}

	/// <summary>A guest from the quest top through the deck confirm into the lobby: the room list's rows.</summary>
	public static RoomInfoColumn[] GuestRoomList()
	{
		Menu.Find<SubMenu_ADV1_Area>().pushMultiGest();
		Multi.Opened<SubMenu_ADV7_MultiConfirm>().PushDecision();
		Net.Until(() => EngineHost.SceneName == ScenesName.MultiPlay_Menu && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null
			&& MainMenu.Instance.activeMenu.GetComponent<SubMenu_MultiPlay_In>() != null && !MainMenu.Instance.IsMenuMove, 1200);
		return UnityEngine.Object.FindObjectsOfType<RoomInfoColumn>();
	}

	/// <summary>A room another host made (the properties InGameNetWorkConnect.CreateRoom gives, its host named as the room), left to the lobby.</summary>
	public static void Room(string name, int lobby, string quest, string masterVersion, string clientVersion, byte maxPlayers, bool visible = true)
	{
		// These are the property keys CreateRoom gives, so the room list filters these rooms as it
		// does real ones.
		var options = new RoomOptions { maxPlayers = maxPlayers, isVisible = visible, customRoomProperties = new Hashtable
		{
			{ "BS", "idle" }, { "ALID", lobby.ToString() }, { "BLID", "" }, { "HN", name }, { "LID", "1" }, { "MID", "1" },
			{ "QID", quest }, { "MV", masterVersion }, { "CV", clientVersion },
		} };
		Assert.True(PhotonNetwork.CreateRoom(name, options, TypedLobby.Default));
		// The room is left at once so the next one can be made.
		PhotonNetwork.LeaveRoom();
	}

	/// <summary>The debug window's auto-play and infinite cards, on the live window as the player's --set reaches it (shown in a multi battle as InGameSettings says).</summary>
	public static void AutoPlay()
	{
		Net.Until(() => InGameManager.Instance != null && InGameManager.Instance.NowPhase == InGameManager.E_PHASE.PLAY, 900);
		var window = (EnemySkillCheck_Window)EngineHost.Find(typeof(EnemySkillCheck_Window));
		window.toggle_AutoPlay.value = true;
		window.toggle_InfiniteCard.value = true;
	}

	/// <summary>
	/// Frames until done, the player answering what the multi battle waits for: its start button at each turn, the tips
	/// window's back button, a tap elsewhere at the end (the result's pages).
	/// </summary>
	public static void PlayUntil(Func<bool> done, int maxFrames)
	{
		// The loop stops as soon as done holds or when maxFrames runs out.
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			// Every 20th frame the player answers whatever the battle is waiting on.
			if (i % 20 == 19 && EngineHost.SceneName == ScenesName.Game && InGameManager.Instance != null)
			{
				// The turn's countdown is sent only while the multi start button has not been
				// pressed.
				if (InGameManager.Instance.NowPhase == InGameManager.E_PHASE.PLAY && !InGameManager.Instance.CardMan.MultiStartButton)
					InGameManager.Instance.SendStartCountDown();
				else if (EffectController.Instance.m_TipsWindow.gameObject.activeInHierarchy
					&& EffectController.Instance.m_TipsWindow.retButtonState() == TipsWindow.BUTTONSTATE.BUTTON_NONE)
					Battle.Call(typeof(TipsWindow), "onTapBack");
				else if (InGameManager.Instance.NowPhase == InGameManager.E_PHASE.GAME_END)
					EngineHost.Tap();
			}
			EngineHost.Frame();
		}
		// Failing after the last frame reports how many frames were run.
		Assert.True(done(), "not done after " + maxFrames + " frames");
	}

	/// <summary>Five rolls of the battle's shared random.</summary>
	public static int[] Rolls()
	{
		return Enumerable.Range(0, 5).Select(i => UserRandom.Range(0, 100)).ToArray();
	}
}
