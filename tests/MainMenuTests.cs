// The main menu and its shop, from the start: a returning user goes from the title to the main menu,
// opens menus through the footer, the shop top and back, and plays the shop's jobs against the server
// stand-in (rare and friend gacha, stone purchase, stamina recovery, unit slots, the older local gacha).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void ReturningUserGoesFromTheTitleToTheQuestTopAndTheFooterOpensTheShop()
	{
		GameServer.User user = Menu.Enter();
		Assert.Equal("MainMenu", EngineHost.SceneName);
		GameObject quest = Menu.Find<SubMenu_ADV1_Area>().gameObject;
		Assert.Same(quest, MainMenu.Instance.activeMenu);
		// The client keeps one stone count, m_WebMonney, and it must equal the server's free plus
		// paid stones.
		Assert.Equal(user.FreeStones + user.PaidStones, CommonDataManager.Instance.m_UserData.m_WebMonney);

		Menu.Find<FooterCntrol>().OnClickShop();
		Menu.Opened<SubMenu_SHOP0_Menu>();
		// The quest top is not destroyed when the shop opens. Its object stays referenced but is
		// deactivated.
		Assert.False(quest.activeSelf);
		Assert.NotNull(SubMenu_SHOP0_Menu.Instance.PurchaseInstance);
	}

	[Fact]
	public void BackLeavesTheOpenPopupFirstThenReturnsToThePreviousMenuAndStopsAtATopMenu()
	{
		Menu.Enter();
		Menu.OpenShop().OnPushButton1_RareGacha();
		Menu.Opened<SubMenu_SHOP1_RareGacha>();
		Assert.True(Menu.Find<MainMenu>().m_BackButton.activeSelf);

		Menu.Find<GachaSelItem>().pushOnePlayBtn();
		Assert.NotNull(MainMenu.Instance.nowPopupMan);
		// The first Back only closes the popup (nowPopupMan becomes null). The active menu is
		// still the rare gacha.
		MainMenu.Instance.BackMenu();
		Assert.Null(MainMenu.Instance.nowPopupMan);
		Assert.Same(Menu.Find<SubMenu_SHOP1_RareGacha>().gameObject, MainMenu.Instance.activeMenu);

		MainMenu.Instance.BackMenu();
		Menu.Opened<SubMenu_SHOP0_Menu>();
		Assert.False(MainMenu.Instance.m_BackButton.activeSelf);
		// On a top menu, Back does nothing. The 30 frames give any transition time to start before
		// the check that the shop top is still active.
		MainMenu.Instance.BackMenu();
		Scene.Frames(30);
		Assert.Same(SubMenu_SHOP0_Menu.Instance.gameObject, MainMenu.Instance.activeMenu);
	}

	[Theory]
	[InlineData(MainMenu.MenuMode.Shop, typeof(SubMenu_SHOP0_Menu))]
	[InlineData(MainMenu.MenuMode.Purchase, typeof(SubMenu_SHOP3_Purchase))]
	public void NextMenuOpensItsMenuWhenTheMainMenuLoads(MainMenu.MenuMode next, Type menu)
	{
		Menu.Enter();
		// NextMenu is static and is read when the MainMenu scene loads. Enter has just set it to
		// Quest, so it is overwritten after Enter and before the reload.
		MainMenu.NextMenu = next;
		Application.LoadLevel("MainMenu");
		Net.Until(() => EngineHost.SceneName == "MainMenu" && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null
			&& MainMenu.Instance.activeMenu.GetComponent(menu) != null && !MainMenu.Instance.IsMenuMove, 1200);
	}

	[Fact]
	public void FooterFriendTabFetchesTheFollowCountsThenOpensTheFriendTop()
	{
		Menu.Enter();
		Menu.Find<FooterCntrol>().OnClickFriend();
		Menu.Opened<SubMenu_FRIEND0_Menu>();
		Assert.NotNull(new FriendNetwork().GetFriendTopInfo);
	}

	[Fact]
	public void RareGachaSpendsStonesAndItsResultAddsTheDrawnUnit()
	{
		GameServer.User user = Menu.Enter();
		// The stone count is read from the client before the draw so the spend can be measured
		// against it.
		int stones = CommonDataManager.Instance.m_UserData.m_WebMonney;
		int units = user.Units.Count;
		Menu.OpenShop().OnPushButton1_RareGacha();
		Menu.Opened<SubMenu_SHOP1_RareGacha>();

		Menu.Find<GachaSelItem>().pushOnePlayBtn();
		Menu.Find<GachaConfirmWindow>().pushFowardBtn();
		Menu.Opened<SubMenu_SHOP6_GachaEffect>();
		// A single rare draw is expected to cost 5 stones. The server has already added the drawn
		// unit while the effect is still on screen.
		Assert.Equal(stones - 5, CommonDataManager.Instance.m_UserData.m_WebMonney);
		Assert.Equal(units + 1, user.Units.Count);

		Menu.Effect();
		Menu.Opened<SubMenu_SHOP7_GachaResult>();
		Menu.Find<SubMenu_SHOP7_GachaResult>().cbPushActionBtn();
		Menu.Opened<SubMenu_SHOP1_RareGacha>();
		// Once the result is closed, the client's unit box holds the server's newest unit, looked
		// up by its _00.
		Assert.True(CommonDataManager.Instance.IsUsedCardData(user.Units.Last()._00));
	}

	[Fact]
	public void ATenDrawShowsEachDrawnUnitWithItsOwnRarity()
	{
		// The 100 free stones make the ten draw affordable.
		Menu.Enter(u => u.FreeStones = 100);
		// the gacha's first unit made a super rare for this draw
		CharaMaster.Param drawn = DataLoader.GetMasterData<CharaMaster>().sheets[0].list[3];
		CharaMaster.Rare was = drawn.rare;
		drawn.rare = CharaMaster.Rare.Rare_4;
		try
		{
			Menu.OpenShop().OnPushButton1_RareGacha();
			Menu.Opened<SubMenu_SHOP1_RareGacha>();
			Menu.Find<GachaSelItem>().pushManyPlayBtn();
			Menu.Find<GachaConfirmWindow>().pushFowardBtn();
			Menu.Opened<SubMenu_SHOP6_GachaEffect>();
			Menu.Effect();
			Menu.Opened<SubMenu_SHOP7_GachaResult>();
			GachaResultIcon[] icons = UnityEngine.Object.FindObjectsOfType<GachaResultIcon>();
			Assert.Equal(10, icons.Length);
			// Each icon takes its rarity from the master data: the one entry raised to Rare_4
			// shows as SuperRare, and the other nine show as Normal.
			Assert.Equal(9, icons.Count(i => i.IsRareType == GachaResultIcon.RareType.Normal));
			Assert.Single(icons, i => i.IsRareType == GachaResultIcon.RareType.SuperRare);
		}
		finally
		{
			drawn.rare = was;
		}
	}

	[Fact]
	public void FriendGachaSpendsFriendPointsAndIsRefusedWhenThePointsAreShort()
	{
		GameServer.User user = Menu.Enter();
		Menu.OpenShop().OnPushButton2_FriendGacha();
		Menu.Opened<SubMenu_SHOP2_FriendGacha>();
		Menu.Find<GachaConfirmWindow>().pushFowardBtn();
		Menu.Opened<SubMenu_SHOP6_GachaEffect>();
		// After one friend draw, the server and the client agree on the remaining points.
		Assert.Equal(200, user.FriendPoints);
		Assert.Equal(200, CommonDataManager.Instance.m_UserData.m_FriendPoint);

		// 199 points: not one draw, the draw buttons are gone
		Menu.Effect();
		Menu.Opened<SubMenu_SHOP7_GachaResult>();
		// Only the client's count is lowered. At 199 points, CanPlayCount is 0, so a draw is
		// expected to need more than 199, and the window hides both of its buttons.
		CommonDataManager.Instance.m_UserData.m_FriendPoint = 199;
		Menu.Find<SubMenu_SHOP7_GachaResult>().cbPushActionBtn();
		Menu.Opened<SubMenu_SHOP2_FriendGacha>();
		GachaConfirmWindow window = Menu.Find<GachaConfirmWindow>();
		Assert.Equal(0, window.CanPlayCount);
		Assert.False(window.m_FowardBtn.gameObject.activeSelf);
		Assert.False(window.m_CloseBtn.gameObject.activeSelf);
	}

	[Fact]
	public void StonePurchaseListsTheStoresPricedProductsAndAnUnpaidPurchaseBuysNothing()
	{
		GameServer.User user = Menu.Enter();
		Menu.OpenShop().OnPushButton3_BuyMoney();
		Menu.Opened<SubMenu_SHOP3_Purchase>();
		PurchaseListItem[] rows = UnityEngine.Object.FindObjectsOfType<PurchaseListItem>();
		// There is one row for each product in the server's stone list.
		Assert.Equal(GameServer.StoneProducts.Length, rows.Length);

		int stones = CommonDataManager.Instance.m_UserData.m_WebMonney;
		rows[0].pushBuyBtn();
		// Nothing completes the store payment. After 60 frames the stones, the server's paid
		// stones and the result popup are all unchanged.
		Scene.Frames(60);
		Assert.Equal(stones, CommonDataManager.Instance.m_UserData.m_WebMonney);
		Assert.Equal(0, user.PaidStones);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ShopResultPopupWindow>());
	}

	[Fact]
	public void StaminaRecoverySpendsStonesOnceThenIsRefusedWhileFull()
	{
		GameServer.User user = Menu.Enter();
		int stones = CommonDataManager.Instance.m_UserData.m_WebMonney;
		Menu.OpenShop().OnPushButton5_StaminaRecovery();
		Menu.Opened<SubMenu_SHOP5_StaminaRecovery>();

		Menu.Find<StaminaRecoveryWindow>().pushActionBtn();
		Net.Until(() => UnityEngine.Object.FindObjectOfType<ShopResultPopupWindow>() != null);
		Assert.Equal(stones - 5, CommonDataManager.Instance.m_UserData.m_WebMonney);
		// As asserted, one recovery leaves the server's stamina at its maximum plus 10.
		Assert.Equal(user.StaminaMax + 10, user.Stamina);
		Menu.Find<ShopResultPopupWindow>().pushActBtn();

		// A second push while stamina is above maximum spends nothing and changes nothing on the
		// server.
		Menu.Find<StaminaRecoveryWindow>().pushActionBtn();
		Scene.Frames(30);
		Assert.Equal(stones - 5, CommonDataManager.Instance.m_UserData.m_WebMonney);
		Assert.Equal(user.StaminaMax + 10, user.Stamina);
	}

	[Fact]
	public void StaminaRecoveryWithTooFewStonesGoesToThePurchase()
	{
		GameServer.User user = Menu.Enter();
		// The client holds 4 stones, one fewer than the cost of 5. The push therefore routes to
		// the stone purchase, and the server's stamina stays at 10.
		CommonDataManager.Instance.m_UserData.m_WebMonney = 4;
		Menu.OpenShop().OnPushButton5_StaminaRecovery();
		Menu.Opened<SubMenu_SHOP5_StaminaRecovery>();
		Menu.Find<StaminaRecoveryWindow>().pushActionBtn();
		Menu.Opened<SubMenu_SHOP3_Purchase>();
		Assert.Equal(10, user.Stamina);
	}

	[Fact]
	public void UnitSlotsBoughtInTheShopAddFiftySlotsForStones()
	{
		GameServer.User user = Menu.Enter();
		int stones = CommonDataManager.Instance.m_UserData.m_WebMonney;
		Menu.OpenShop().OnPushButton4_UnitExpansion();
		Menu.Opened<SubMenu_SHOP4_UnitExpansion>();
		Menu.Find<UnitFrameExpansionWindow>().pushActionBtn();
		Net.Until(() => Menu.Find<UnitFrameExpansionWindow>().IsResultOpen);
		// The slots go from 50 (the starting maximum checked later) to 100 on both sides. One of
		// the server's expansions is used up.
		Assert.Equal(100, CommonDataManager.Instance.m_UserData.m_UnitCntMax);
		Assert.Equal(100, user.UnitMax);
		Assert.Equal(4, user.UnitExpansionsLeft);
		Assert.Equal("Unit slots now: 50", Menu.Find<UnitFrameExpansionWindow>().m_NowMax.text);
		Assert.Equal(stones - 5, CommonDataManager.Instance.m_UserData.m_WebMonney);
	}

	/// <summary>What the client believes it holds (as another device left it) is more than the server's: the server refuses, with the screens' popups, and nothing changes.</summary>
	[Fact]
	public void ATenDrawAFriendDrawAndSlotsTheServerFindsShortAreRefused()
	{
		// The server's real balances are kept low. The client's cache is then set higher (60
		// stones here, 200 friend points below), so the client's own checks pass and only the
		// server refuses.
		GameServer.User user = Menu.Enter(u => { u.FreeStones = 25; u.FriendPoints = 100; u.UnitExpansionsLeft = 0; });
		int units = user.Units.Count;
		CommonDataManager.Instance.m_UserData.m_WebMonney = 60;
		Menu.OpenShop().OnPushButton1_RareGacha();
		Menu.Opened<SubMenu_SHOP1_RareGacha>();
		Menu.Find<GachaSelItem>().pushManyPlayBtn();
		Menu.Find<GachaConfirmWindow>().pushFowardBtn();
		Assert.Equal("NwError_NotExistGacha", Tabs.Popup().m_MainText.text);
		Tabs.Close();

		CommonDataManager.Instance.m_UserData.m_FriendPoint = 200;
		Menu.OpenShop().OnPushButton2_FriendGacha();
		Menu.Opened<SubMenu_SHOP2_FriendGacha>();
		Menu.Find<GachaConfirmWindow>().pushFowardBtn();
		Assert.Equal("NwError_NotExistGacha", Tabs.Popup().m_MainText.text);
		Tabs.Close();

		Menu.OpenShop().OnPushButton4_UnitExpansion();
		Menu.Opened<SubMenu_SHOP4_UnitExpansion>();
		Menu.Find<UnitFrameExpansionWindow>().pushActionBtn();
		Assert.Equal("no unit slot expansions left", Tabs.Popup().m_MainText.text);
		// All four server values are compared at once, to show that none of the three refused
		// actions changed anything.
		Assert.Equal((25, 100, 50, units), (user.FreeStones, user.FriendPoints, user.UnitMax, user.Units.Count));
	}

	[Fact]
	public void AGachaThatOverfillsTheUnitBoxOffersTheSlotsInsteadOfDrawing()
	{
		GameServer.User user = Menu.Enter();
		int units = user.Units.Count;
		// The client's maximum is set to the number of units it holds, so there is no room for
		// even one more unit.
		CommonDataManager.Instance.m_UserData.m_UnitCntMax = CommonDataManager.Instance.m_AllItemData.GetUsedCardCount();
		Assert.False(ShopManager.Instance.unitFrameAddChk(1));
		Menu.OpenShop().OnPushButton1_RareGacha();
		Menu.Opened<SubMenu_SHOP1_RareGacha>();
		Menu.Find<GachaSelItem>().pushOnePlayBtn();
		Menu.Find<GachaConfirmWindow>().pushFowardBtn();
		Scene.Frames(30);
		// The draw is replaced by the full-box window, so the server's unit count is unchanged.
		Assert.Equal(units, user.Units.Count);

		Menu.Find<UnitFrameFullWindow>().cbPushExpansion();
		Menu.Find<UnitFrameExpansionWindow>().pushActionBtn();
		// The wait covers both sides: the server's maximum reaching 100 and the client's maximum
		// rising above the unit count.
		Net.Until(() => user.UnitMax == 100 && CommonDataManager.Instance.m_UserData.m_UnitCntMax > units);
		Assert.True(ShopManager.Instance.unitFrameAddChk(1));
	}

	[Fact]
	public void OlderLocalGachaDrawsOnTapsAndComesBackToItsTop()
	{
		Menu.Enter();
		int stones = CommonDataManager.Instance.m_UserData.m_WebMonney;
		// The older local gacha is reached through SubMenu_ShopMenu, and each of its screens
		// advances on a tap.
		Menu.Find<SubMenu_ShopMenu>().OnClickButton_RareGotcha();
		Menu.Opened<SubMenu_RareGotcha>();
		Menu.Find<SubMenu_RareGotcha>().OnClickButton_OneGotcha();
		Menu.Opened<SubMenu_DoGotcha>();

		Menu.Tap();
		Menu.Opened<SubMenu_GotchaEffect>();
		Assert.Equal(stones - 5, CommonDataManager.Instance.m_UserData.m_WebMonney);
		Menu.Tap();
		Menu.Opened<SubMenu_GotchaUnitInformation>();
		Menu.Tap();
		Menu.Opened<SubMenu_RareGotcha>();
	}

	[Fact]
	public void OlderLocalFriendGachaSpendsFriendPointsNotStones()
	{
		Menu.Enter();
		int stones = CommonDataManager.Instance.m_UserData.m_WebMonney;
		Menu.Find<SubMenu_ShopMenu>().OnClickButton_FriendGotcha();
		Menu.Opened<SubMenu_FriendGotcha>();
		Menu.Find<SubMenu_FriendGotcha>().OnClickButton_OneGotcha();
		Menu.Opened<SubMenu_DoGotcha>();
		Menu.Tap();
		Menu.Opened<SubMenu_GotchaEffect>();
		Assert.Equal(stones, CommonDataManager.Instance.m_UserData.m_WebMonney);
		// The friend draw is tracked in GotchaTransitionManager's point_friend, while the stones
		// stay as they were.
		Assert.Equal(200, GotchaTransitionManager.Instance.point_friend);
	}
}

/// <summary>The main menu from the start, for a returning user, and its menus.</summary>
static class Menu
{
	/// <summary>A user who has finished the tutorial starts the game and, through the title, reaches the main menu's quest top.</summary>
	public static GameServer.User Enter(Action<GameServer.User> setUp = null, GameServer server = null)
	{
		// If a server is passed in, it is used and its user is looked up there. Otherwise
		// Net.Server is used.
		Net.Ready(server);
		// The test user is the one whose Id matches the signed-in UserId. Single throws if there
		// is no match or more than one.
		GameServer.User user = (server ?? Net.Server).Users.Single(u => u.Id == NetworkManager.Instance.Auth.UserId);
		// The tutorial is marked as finished before Start so that the title leads to the main
		// menu.
		user.TutorialProgress = (int)NwCmdTutorialUpdate.PROGRES._END;
		// setUp runs after the tutorial mark and before the game starts, so the values it sets on
		// the server are the ones the client loads.
		if (setUp != null)
			setUp(user);
		// NextMenu is static, so it is reset here to keep a value set by an earlier test from
		// choosing the opening menu.
		MainMenu.NextMenu = MainMenu.MenuMode.Quest;
		Start();
		Net.Until(() => EngineHost.SceneName == "MainMenu" && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null && !MainMenu.Instance.IsMenuMove, 1200);
		return user;
	}

	/// <summary>The game from Boot through the title's start, for the ready user.</summary>
	public static void Start()
	{
		// The engine host is reset before Boot loads, so no scene or object from an earlier test
		// remains.
		EngineHost.Reset();
		PlayerScenes.Register(ScenesName.Boot);
		EngineHost.LoadScene(ScenesName.Boot);
		// The start button is pressed only once the title is loaded and its collider is enabled.
		Net.Until(() => EngineHost.SceneName == ScenesName.Title && Find<TitleMain>() != null && Find<TitleMain>().m_StartBtnCol.enabled, 1200);
		Find<TitleMain>().pushStartBtn();
		Net.Until(() => Find<PolicyWindow>() != null, 1200);
		// The policy window appears after start and must be accepted before the game moves on to
		// the main menu.
		Find<PolicyWindow>().OnPushBtn_OK();
	}

	public static T Find<T>() where T : Component
	{
		// FindObjectOfType returns one active object of the type, or null if there is none.
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>A tap on the screen a moment after the last screen came in.</summary>
	public static void Tap()
	{
		// Waiting 10 frames gives the screen that just came in time to start taking taps.
		Scene.Frames(10);
		EngineHost.Tap();
	}

	/// <summary>The gacha effect, tapped on once the drop has played, then skipped.</summary>
	public static void Effect()
	{
		// The 120 frames let the drop animation play before the action and the skip are pressed in
		// that order.
		Scene.Frames(120);
		Find<SubMenu_SHOP6_GachaEffect>().cbPushActionBtn();
		Find<SubMenu_SHOP6_GachaEffect>().cbPushSkipBtn();
	}

	/// <summary>The shop top, opened by its footer tab.</summary>
	public static SubMenu_SHOP0_Menu OpenShop()
	{
		Find<FooterCntrol>().OnClickShop();
		return Opened<SubMenu_SHOP0_Menu>();
	}

	/// <summary>Frames run until this menu is the main menu's open one and has come in.</summary>
	public static T Opened<T>() where T : Component
	{
		// The wait requires both that the wanted menu is the active one and that no menu move is
		// in progress. Only then is its component returned.
		Net.Until(() => MainMenu.Instance.activeMenu != null && MainMenu.Instance.activeMenu.GetComponent<T>() != null && !MainMenu.Instance.IsMenuMove, 1200);
		return MainMenu.Instance.activeMenu.GetComponent<T>();
	}
}
