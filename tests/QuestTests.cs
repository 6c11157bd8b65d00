// The quests from the start: the quest home (dungeon top with the login bonus and its badges, presents),
// the Quest scene's world map, the event list and the stage list, the stamina and unit-slot checks, the
// helper pick, the deck confirm and the dungeon start that loads the Game; the menu tutorial's steps;
// and the rules these rest on (event windows, stamina cost, present order and receive limit).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests
{
	[Fact]
	public void QuestHomeShowsTheDaysLoginBonusOnceWithThePresentBadge()
	{
		GameServer.User user = Menu.Enter();
		LoginBonusTableWindow table = Menu.Find<LoginBonusTableWindow>();
		Assert.NotNull(Menu.Find<LoginBonusWindow>());
		Assert.Equal(0, table.CurIconIndex);
		Assert.Equal("Login bonus day 1", user.Presents.Last().Name);
		Assert.Equal("5", Quest.Label(Menu.Find<SubMenu_ADV1_Area>(), "m_PresentCnt").text);

		// the window's stamp table, then away: once closed it is gone, and the quest home again shows none
		Menu.Find<LoginBonusWindow>().pushBlackBoard();
		Net.Until(() => Menu.Find<LoginBonusWindow>() == null);
		Menu.OpenShop();
		Menu.Find<FooterCntrol>().OnClickADV();
		Menu.Opened<SubMenu_ADV1_Area>();
		Scene.Frames(30);
		Assert.Null(Menu.Find<LoginBonusWindow>());
		Assert.Equal(5, user.Presents.Count);
	}

	[Fact]
	public void TheMapShowsTheWorldsOfTheAreasAndAnAreaWalksTheCharacterThereAndListsItsStages()
	{
		Quest.Map(u => u.ClearedStages.Add(1));
		MapListItem[] worlds = UnityEngine.Object.FindObjectsOfType<MapListItem>();
		Assert.Equal(new[] { 2, 1 }, worlds.Select(w => w.CurWolrdID));
		MapListItem world1 = worlds[1];
		Assert.Equal(2, world1.GetComponentsInChildren<MapAreaObj>().Length);

		// the map opens on the world of the last area played (area 0's, world 1); up to world 2, the character goes along, and down again
		MapManager map = Menu.Find<MapManager>();
		map.pushUpBtn();
		Net.Until(() => !map.IsPushScrBtn);
		Assert.True(worlds[0].CharaEnable);
		Assert.False(world1.CharaEnable);
		map.pushDownBtn();
		Net.Until(() => !map.IsPushScrBtn);
		WalkChara chara = world1.GetComponentInChildren<WalkChara>();
		Assert.Same(world1.getAreaData(1).transform, chara.transform.parent);

		// from the world's top area down to its first
		Quest.SelectArea(1, 0);
		Assert.Same(world1.getAreaData(0).transform, chara.transform.parent);
		Assert.Equal(QuestfooterControl.QuestMenuMode.NormalStage, QuestfooterControl.Instance.MenuMode);
		Assert.Equal(new[] { "0-2", "0-1" }, Quest.Stages().Select(s => s.M_stageName));
		// the stage the server holds cleared shows so
		Assert.Equal(new[] { false, true }, Quest.Stages().Select(s => Quest.Field<GameObject>(s, "m_ClearLabel").activeSelf));

		// back closes the stage list
		MainMenu.Instance.BackMenu();
		Assert.Equal(QuestfooterControl.QuestMenuMode.Non, QuestfooterControl.Instance.MenuMode);
		Assert.False(SubMenu_ADV2_StageSelect.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void TheQuestFooterShowsTheBadgesAndItsTabsAndBackLeadToTheMainMenu()
	{
		Quest.Map();
		QuestfooterControl footer = QuestfooterControl.Instance;
		GameObject[] marks = Quest.Field<GameObject[]>(footer, "m_Mark");
		UILabel[] counts = Quest.Field<UILabel[]>(footer, "m_MarkNum");
		Assert.True(marks[2].activeSelf);
		Assert.Equal("2", counts[2].text);

		footer.OnClickShop();
		Net.Until(() => EngineHost.SceneName == "MainMenu" && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null, 1200);
		Menu.Opened<SubMenu_SHOP0_Menu>();

		// to the map again, and back from it: the quest home
		Menu.Find<FooterCntrol>().OnClickADV();
		Menu.Opened<SubMenu_ADV1_Area>().pushSinglePlay();
		Net.Until(() => EngineHost.SceneName == "Quest" && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null && !MainMenu.Instance.IsMenuMove, 1200);
		MainMenu.Instance.BackMenu();
		Net.Until(() => EngineHost.SceneName == "MainMenu" && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null, 1200);
		Menu.Opened<SubMenu_ADV1_Area>();
	}

	[Fact]
	public void TheEventListShowsTheEventsOpenNowAndAnEventListsItsStages()
	{
		Quest.Map();
		Menu.Find<SubMenu_ADV2_Stega>().pushEventBtn();
		EventListItem[] events = UnityEngine.Object.FindObjectsOfType<EventListItem>();
		// the open solo event, the weekday one (open today) and the guerrilla one (open for the user's group), then the multi event; not last week's
		Assert.Equal(new[] { "Guerrilla golems", "Weekday dungeon", "Slime festival", "Multi event" }, events.Select(e => e.EventName));

		events[2].pushItem();
		Assert.Equal(QuestfooterControl.QuestMenuMode.EventStage, QuestfooterControl.Instance.MenuMode);
		Assert.Equal(new[] { "Slime festival 2", "Slime festival 1" }, Quest.Stages().Select(s => s.M_stageName));
		Assert.Equal(3, Quest.Stages()[0].M_stamina);

		// a stage of it picked: its battle timer, as the normal stages have it
		Quest.Stages().Last().pushItem();
		Menu.Opened<SubMenu_ADV3_Friend>();
		Assert.Equal(20, StageManager.GetStageBattleTimer());
	}

	[Fact]
	public void AfterALostBattleTheEventListOpensWithTheUsersGuerrillaEventAndTheServersStamina()
	{
		GameServer.User user = Quest.Map();
		// the defeat's /dungeon/fail, its reply read as the continue's "no" reads it
		var fail = new NwCmdDungeonFail((int)CommonDataManager.AreaType.Event);
		Net.Send(fail);
		new DungeonNetWork.DungeonFailDATA(fail.outParam);
		Assert.Equal(user.Stamina, CommonDataManager.Instance.m_UserData.m_stamina);
		Menu.Find<SubMenu_ADV2_Stega>().pushEventBtn();
		Assert.Contains("Guerrilla golems", UnityEngine.Object.FindObjectsOfType<EventListItem>().Select(e => e.EventName));
	}

	[Fact]
	public void TheServersStaminaIsRegainedOverTimeSpentAtAStagesStartAndTooLittleOpensTheRecovery()
	{
		// two points regained since the stamina was counted: 3, less than the stage's 5
		GameServer.User user = Quest.Map(u => { u.Stamina = 1; u.StaminaTime = DateTime.Now.AddSeconds(-610).ToString("yyyy-MM-dd HH:mm:ss"); });
		Assert.Equal(3, CommonDataManager.Instance.m_UserData.m_stamina);
		Quest.SelectArea(1, 0);
		Quest.Stages().Last().pushItem();
		Menu.Find<StaminaRecoveryWindow>().pushActionBtn();
		Net.Until(() => Menu.Find<ShopResultPopupWindow>() != null);
		Assert.Equal(23, user.Stamina);
		Menu.Find<ShopResultPopupWindow>().pushActBtn();

		// now the stage starts, its cost spent
		Quest.Stages().Last().pushItem();
		Menu.Opened<SubMenu_ADV3_Friend>();
		Menu.Find<FriendColumn>().pushActionBg();
		Menu.Opened<SubMenu_ADV4_Confirm>().OnClickGoToGame();
		Net.Until(() => EngineHost.SceneName == ScenesName.Game, 1200);
		Assert.Equal(18, user.Stamina);
	}

	[Fact]
	public void AStageFetchesTheHelpersThenTheHelperAndTheDeckConfirmStartTheDungeonAndLoadTheGame()
	{
		GameServer.User user = Quest.Map();
		Quest.SelectArea(1, 0);
		Quest.Stages().Last().pushItem();
		Menu.Opened<SubMenu_ADV3_Friend>();
		Assert.Equal(new[] { "Aoi", "Ren", "Kai" }, CommonDataManager.Instance.m_FriendData.M_FriendDataS.Select(f => f.m_Name).OrderBy(n => n == "Kai").ThenBy(n => n == "Ren"));
		Assert.Equal(1, CommonDataManager.Instance.m_StageData.m_SelectStage);

		FriendColumn helper = Menu.Find<FriendColumn>();
		helper.pushActionBg();
		Menu.Opened<SubMenu_ADV4_Confirm>();
		Assert.NotNull(CommonDataManager.Instance.m_FriendData.M_selectFriendData);

		Menu.Find<SubMenu_ADV4_Confirm>().OnClickGoToGame();
		Net.Until(() => EngineHost.SceneName == ScenesName.Game, 1200);
		Assert.Equal(1, user.PlayingStage);
	}

	[Fact]
	public void ADungeonStartTheServerRefusesLeavesTheStartForAnotherTap()
	{
		var server = new GameServer();
		int starts = 0;
		server.On("/dungeon/start", r => { starts++; throw new GameServer.Failure(10099, "test"); });
		server.Start();
		Quest.Map(null, server);
		Quest.SelectArea(1, 0);
		Quest.Stages().Last().pushItem();
		Menu.Opened<SubMenu_ADV3_Friend>();
		Menu.Find<FriendColumn>().pushActionBg();
		SubMenu_ADV4_Confirm confirm = Menu.Opened<SubMenu_ADV4_Confirm>();
		confirm.OnClickGoToGame();
		Tabs.Popup();
		Tabs.Close();
		confirm.OnClickGoToGame();
		Net.Until(() => starts == 2);
	}

	[Fact]
	public void AStageStartedAtTheDeckEditsEndLeavesTheTutorialWhereItStands()
	{
		GameServer.User user = Quest.Map();
		user.TutorialProgress = NetworkManager.Instance.Auth.TutorialProgress = (int)NwCmdTutorialUpdate.PROGRES._13_DECK_EDIT_END;
		Quest.SelectArea(1, 0);
		Quest.Stages().Last().pushItem();
		Menu.Opened<SubMenu_ADV3_Friend>();
		Menu.Find<FriendColumn>().pushActionBg();
		Menu.Opened<SubMenu_ADV4_Confirm>().OnClickGoToGame();
		Net.Until(() => EngineHost.SceneName == ScenesName.Game, 1200);
		Assert.Equal((int)NwCmdTutorialUpdate.PROGRES._13_DECK_EDIT_END, user.TutorialProgress);
	}

	[Fact]
	public void AStageWithTooLittleStaminaOffersTheRecoveryAndAFullUnitBoxTheSlots()
	{
		Quest.Map();
		Quest.SelectArea(1, 0);
		CommonDataManager.Instance.m_UserData.SetStamina(20, 4, DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss"));
		Quest.Stages().Last().pushItem();
		Assert.NotNull(Menu.Find<StaminaRecoveryWindow>());

		CommonDataManager.Instance.m_UserData.SetStamina(20, 20, "");
		CommonDataManager.Instance.m_UserData.m_UnitCntMax = CommonDataManager.Instance.m_AllItemData.GetUsedCardCount();
		Quest.Stages().Last().pushItem();
		Assert.NotNull(Menu.Find<UnitFrameFullWindow>());
		Scene.Frames(30);
		Assert.False(SubMenu_ADV2_StageSelect.Instance.IsSelect);
		Assert.Same(Menu.Find<SubMenu_ADV2_Stega>().gameObject, MainMenu.Instance.activeMenu);
	}

	[Fact]
	public void PresentsAreListedNewestFirstAndReceivingOneOrAPackageAddsUnitsAndCurrencies()
	{
		GameServer.User user = Menu.Enter();
		Menu.Find<SubMenu_ADV1_Area>().OnPushButton3();
		Menu.Opened<SubMenu_ADV6_Present>();
		Assert.Equal(new[] { "Login unit", "Friend points", "Welcome unit", "Welcome stones", "Login bonus day 1" }, Quest.Presents().Select(p => p.GetData._02));
		int units = user.Units.Count;
		int points = CommonDataManager.Instance.m_UserData.m_FriendPoint;

		// one: the friend points
		Quest.Presents()[1].pushRecive();
		Net.Until(() => Quest.Presents().Length == 4);
		Assert.Equal(points + 200, CommonDataManager.Instance.m_UserData.m_FriendPoint);
		Assert.Equal(points + 200, user.FriendPoints);
		Menu.Find<ShopResultPopupWindow>().pushActBtn();

		// the units' package: both units at once, into the client's unit box
		Menu.Find<SubMenu_ADV6_Present>().pushUnitPackageRecive();
		Net.Until(() => Quest.Presents().Length == 2);
		Assert.Equal(units + 2, user.Units.Count);
		Assert.True(CommonDataManager.Instance.IsUsedCardData(user.Units.Last()._00));
		Assert.Equal(2, DungeonNetWork.PresentCount);
	}

	[Fact]
	public void APackageReceivesTenPresentsAtMostAndUnitsOnlyWhileTheBoxHasRoom()
	{
		GameServer.User user = Menu.Enter();
		for (int i = 0; i < 12; i++)
			GameServer.AddPresent(user, 3, 0, 10, "Points " + i, 31);
		Menu.Find<SubMenu_ADV1_Area>().OnPushButton3();
		Menu.Opened<SubMenu_ADV6_Present>();
		int points = user.FriendPoints;
		Menu.Find<SubMenu_ADV6_Present>().pushItemPackageRecive();
		Net.Until(() => Quest.Presents().Length == 17 - 10);
		Assert.Equal(points + 100, user.FriendPoints);
		Menu.Find<ShopResultPopupWindow>().pushActBtn();

		// a full unit box: the units stay
		user.UnitMax = user.Units.Count;
		Menu.Find<SubMenu_ADV6_Present>().pushUnitPackageRecive();
		Scene.Frames(60);
		Assert.Equal(7, Quest.Presents().Length);
		Assert.Equal(user.UnitMax, user.Units.Count);
	}

	[Fact]
	public void TheMenuTutorialGuidesFromTheMapThroughTheStageAndHelperToTheStart()
	{
		Net.Ready();
		GameServer.User user = Net.Server.Users.Single(u => u.Id == NetworkManager.Instance.Auth.UserId);
		user.TutorialProgress = (int)NwCmdTutorialUpdate.PROGRES._6_STAGE_SELECT_1;
		Menu.Start();
		Net.Until(() => EngineHost.SceneName == "Quest" && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null && !MainMenu.Instance.IsMenuMove, 1200);
		Scene.Frames(10);
		Assert.Equal("QUEST_SELECT_1", MenuTutorialControl.Instance.M_RevMasterTag);

		Quest.SelectArea(1, 0);
		Assert.Equal("QUEST_SELECT_2", MenuTutorialControl.Instance.M_RevMasterTag);
		Quest.Stages().Last().pushItem();
		Menu.Opened<SubMenu_ADV3_Friend>();
		Assert.Equal("QUEST_SELECT_3", MenuTutorialControl.Instance.M_RevMasterTag);
		Assert.Single(CommonDataManager.Instance.m_FriendData.M_FriendDataS);

		Menu.Find<FriendColumn>().pushActionBg();
		Menu.Opened<SubMenu_ADV4_Confirm>();
		Assert.Equal("QUEST_SELECT_4", MenuTutorialControl.Instance.M_RevMasterTag);
		Menu.Find<SubMenu_ADV4_Confirm>().OnClickGoToGame();
		Net.Until(() => EngineHost.SceneName == ScenesName.Game, 1200);
		Assert.Equal((int)NwCmdTutorialUpdate.PROGRES._7_BATTLE_BOOST_SKILL_1, user.TutorialProgress);
		Assert.True(CommonTutorialManager.isGameTutorial);
	}

	[Fact]
	public void EventsAreOpenInTheirWindowOnTheirWeekdaysAndInTheUsersGuerrillaTime()
	{
		Quest.Map();
		SubMenu_ADV2_EventSelect events = SubMenu_ADV2_EventSelect.Instance;
		Assert.True(events.chkEventActive(Quest.Event(-1, 1)));
		Assert.False(events.chkEventActive(Quest.Event(1, 2)));
		Assert.False(events.chkEventActive(Quest.Event(-2, -1)));

		// weekday events: open on the days flagged, today among them or not
		int today = (int)DateTime.Now.DayOfWeek;
		NwDataDungeonEventArea weekday = Quest.Event(-1, 1);
		weekday._08 = 1;
		weekday._15 = Enumerable.Range(0, 7).Select(d => d == today ? 1 : 0).ToArray();
		Assert.True(events.chkEventActive(weekday));
		weekday._15 = Enumerable.Range(0, 7).Select(d => d == today ? 0 : 1).ToArray();
		Assert.False(events.chkEventActive(weekday));

		// guerrilla events: open in the time of the user's group (group 1 all day, group 2 a second after midnight)
		NwDataDungeonEventArea guerrilla = Quest.Event(-1, 1);
		guerrilla._14 = 1;
		Assert.True(events.chkEventActive(guerrilla));
		CommonDataManager.Instance.m_UserData.m_GuerrillaID = 2;
		Assert.False(events.chkEventActive(guerrilla));
		// in its time, on a weekday not flagged
		CommonDataManager.Instance.m_UserData.m_GuerrillaID = 1;
		guerrilla._08 = 1;
		guerrilla._15 = weekday._15;
		Assert.False(events.chkEventActive(guerrilla));
	}

	[Fact]
	public void AnAreasStaminaEventHalvesItsStagesCostAndTheStaminaCheckTakesTheHalvedCost()
	{
		Quest.Map();
		Quest.SelectArea(1, 0);
		Assert.All(Quest.Stages(), s => Assert.Equal(5, s.M_stamina));
		MainMenu.Instance.BackMenu();

		// area 1 holds the "stamina half" event this week: 5 becomes 3 (rounded up), and 3 is enough
		Quest.SelectArea(1, 1);
		Assert.All(Quest.Stages(), s => Assert.Equal(3, s.M_stamina));
		CommonDataManager.Instance.m_UserData.SetStamina(20, 3, DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss"));
		Quest.Stages().Last().pushItem();
		Menu.Opened<SubMenu_ADV3_Friend>();
	}

	[Fact]
	public void TheDeckConfirmShowsTheEventOfTheStagesArea()
	{
		Quest.Map();
		Quest.SelectArea(0, 0);
		Quest.Stages().Last().pushItem();
		Menu.Opened<SubMenu_ADV3_Friend>();
		Menu.Find<FriendColumn>().pushActionBg();
		Menu.Opened<SubMenu_ADV4_Confirm>();
		AdvConfirmEventInfo info = Menu.Find<AdvConfirmEventInfo>();
		Assert.Equal("Experience x2", Quest.Label(info, "m_EventType").text);
	}
}

/// <summary>The quest side from the start: the Quest scene's map reached through the quest home, its lists.</summary>
static class Quest
{
	/// <summary>A user past the tutorial (what <paramref name="setUp"/> sets on the server) at the quest home, gone to the Quest scene's map (single play).</summary>
	public static GameServer.User Map(Action<GameServer.User> setUp = null, GameServer server = null)
	{
		GameServer.User user = Menu.Enter(setUp, server);
		Menu.Find<SubMenu_ADV1_Area>().pushSinglePlay();
		Net.Until(() => EngineHost.SceneName == "Quest" && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null
			&& MainMenu.Instance.activeMenu.GetComponent<SubMenu_ADV2_Stega>() != null && !MainMenu.Instance.IsMenuMove, 1200);
		return user;
	}

	/// <summary>The area at this place of a world (from the map's top, 0 the last world) tapped with the player's --call, and the walk there done.</summary>
	public static void SelectArea(int world, int place)
	{
		MapListItem item = UnityEngine.Object.FindObjectsOfType<MapListItem>()[world];
		int area = Array.IndexOf(UnityEngine.Object.FindObjectsOfType<MapAreaObj>(), item.getAreaData(place));
		Program.Play(new KeyValuePair<string, string>("--call", "MapAreaObj#" + area + ".pushSelectArea"));
		Net.Until(() => !item.IsWalk);
	}

	/// <summary>The rows of the stage list, from the top.</summary>
	public static StageButton[] Stages()
	{
		return UnityEngine.Object.FindObjectsOfType<StageButton>().Where(s => s.transform.parent != null && s.transform.parent.GetComponent<UIGrid>() != null).ToArray();
	}

	/// <summary>A solo event area open from and to these days from now, every day.</summary>
	public static NwDataDungeonEventArea Event(int from, int to)
	{
		return new NwDataDungeonEventArea
		{
			_00 = 900,
			_12 = DateTime.Now.AddDays(from).ToString("yyyy-MM-dd HH:mm:ss"),
			_13 = DateTime.Now.AddDays(to).ToString("yyyy-MM-dd HH:mm:ss"),
			_15 = new[] { 1, 1, 1, 1, 1, 1, 1 },
		};
	}

	public static PresentListItem[] Presents()
	{
		return UnityEngine.Object.FindObjectsOfType<PresentListItem>();
	}

	public static UILabel Label(Component owner, string field)
	{
		return Field<UILabel>(owner, field);
	}

	public static T Field<T>(Component owner, string field)
	{
		return (T)owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
	}
}
