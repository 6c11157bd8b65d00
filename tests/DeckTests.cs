// The main menu's deck tab from the start: a user past the tutorial with several units opens the deck
// top through the footer and plays its jobs against the server stand-in (deck edit, the unit list,
// power-up, evolution, sale, the catalogue, the momonga decks and items, a unit's detail).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeckTests
{
	[Fact]
	public void DeckEditSwapsAUnitInAndSavesTheDeck()
	{
		GameServer.User user = Deck.Enter();
		Deck.Top().OnPushButton1_Deck();
		SubMenu_DECK1_DeckList decks = Deck.Opened<SubMenu_DECK1_DeckList>();
		UnitDeck deck = decks.m_UnitDeck[0];
		// Deck.Enter puts units "1" and "2" in deck 0, so its second icon starts out as unit "2".
		Assert.Equal("2", deck.m_Icons[1].M_UsedNo);

		// the second unit of deck 0 tapped, swapped for unit 3 from the list, then saved
		deck.m_Icons[1].OnClickSingle();
		SubMenu_DECK1_UnitList list = Deck.Opened<SubMenu_DECK1_UnitList>();
		Deck.Icon(list, "3").OnClickSingle();
		list.OnClickDecision();

		Deck.Opened<SubMenu_DECK1_DeckList>();
		// Both the server's deck and the client's copy must show the swap: slot 1 of deck 0 now
		// holds unit "3".
		Assert.Equal("3", user.Decks[0]._02);
		Assert.Equal("3", CommonDataManager.Instance.GetUseNo_5cards(0, 1));
	}

	[Fact]
	public void TheRemoveButtonLeavesTheChosenSlotEmpty()
	{
		GameServer.User user = Deck.Enter();
		Deck.Top().OnPushButton1_Deck();
		Deck.Opened<SubMenu_DECK1_DeckList>().m_UnitDeck[0].m_Icons[1].OnClickSingle();
		SubMenu_DECK1_UnitList list = Deck.Opened<SubMenu_DECK1_UnitList>();
		list.GetComponentsInChildren<UIButton>().First(b => b.name == "RemoveButton").SendMessage("OnClick");
		list.OnClickDecision();

		Deck.Opened<SubMenu_DECK1_DeckList>();
		// Only slot 1 is emptied to "0"; the unit in slot 0 is left as it was.
		Assert.Equal(new[] { "1", "0" }, new[] { user.Decks[0]._01, user.Decks[0]._02 });
	}

	[Fact]
	public void ADeckOverItsCostLimitIsNotSaved()
	{
		GameServer.User user = Deck.Enter();
		Deck.Top().OnPushButton1_Deck();
		SubMenu_DECK1_DeckList decks = Deck.Opened<SubMenu_DECK1_DeckList>();
		// The limit is lowered after the deck list has loaded, so the swap below is judged against
		// a cost limit of 1.
		CommonDataManager.Instance.m_UserData.m_MaxCost = 1;
		decks.OnClickChangeBeforIcon(decks.m_UnitDeck[0], decks.m_UnitDeck[0].m_Icons[1]);
		SubMenu_DECK1_UnitList list = Deck.Opened<SubMenu_DECK1_UnitList>();
		Deck.Icon(list, "3").OnClickSingle();
		list.OnClickDecision();
		// This gives the refusal popup time to come in before the test looks for it.
		Scene.Frames(30);
		Assert.NotNull(list.GetComponentInChildren<ShopResultPopupWindow>());
		// A refused deck keeps the unit list open and leaves the server's slot at unit "2".
		Assert.Same(list.gameObject, MainMenu.Instance.activeMenu);
		Assert.Equal("2", user.Decks[0]._02);
	}

	[Fact]
	public void TheDeckShownLastIsTheOneInUse()
	{
		GameServer.User user = Deck.Enter();
		Deck.Top().OnPushButton1_Deck();
		SubMenu_DECK1_DeckList decks = Deck.Opened<SubMenu_DECK1_DeckList>();
		// Each step moves one deck on, so two steps from deck 0 select deck 2.
		decks.ScroolNext();
		decks.ScroolNext();
		Assert.Equal(2, CommonDataManager.Instance.M_SelectDeck);
		MainMenu.Instance.BackMenu();
		Deck.Opened<SubMenu_DECK0_Menu>();
		// Frames run until the server holds deck 2 as the one in use.
		Net.Until(() => user.SelectedDeck == 2);
	}

	[Fact]
	public void UnitListSortsAndFiltersAndItsLongTapDetailTogglesTheFavourite()
	{
		GameServer.User user = Deck.Enter();
		Deck.Top().OnPushButton4_List();
		SubMenu_DECK4_UnitList list = Deck.Opened<SubMenu_DECK4_UnitList>();
		// by sale value: 41 (500), 29 (300), 17 (200), then the rest
		list.Buttonsort_13_SaleValue();
		// Used numbers follow Deck.Units by position: "1" is 41, "4" is 29 and "3" is 17.
		Assert.Equal(new[] { "1", "4", "3" }, Deck.Shown(list).Take(3));
		// the fire units (41 and 3) are filtered out
		SortMenuSortPanel panel = list.GetComponentInChildren<SortMenuSortPanel>();
		panel.m_Checkbox_R.value = false;
		panel.ButtonFilter_1_Fire();
		// Units "1" and "2" drop out, and the rest keep their sale-value order, so 4 and 3 still
		// lead.
		Assert.Equal(new[] { "4", "3", "5", "6" }, Deck.Shown(list));

		// a long press shows the unit's detail; its favourite mark is sent when it closes
		ListIcon2 icon = Deck.Icon(list, "4");
		icon.GetComponent<IconLongTap>().GetOnPress();
		Scene.Frames(30);
		StetasView view = StetasView.Instance;
		Assert.True(view.IsOpen);
		Assert.Equal("4", view.m_UsedCarsID);
		view.FavoriteCheckToggle();
		view.ExplanationNegative();
		// Units[3] is unit "4". Its _04 becomes 1 on the server once the detail closes.
		Net.Until(() => user.Units[3]._04 == 1);
		Assert.True(icon.FavoriteCheck);
		Assert.False(view.IsOpen);
	}

	[Fact]
	public void AFriendsUnitDetailIsFetchedFromTheServer()
	{
		// Units[4] is unit "5". 250 exp is level 3, which ExpToLv(250) below also gives.
		GameServer.User user = Deck.Enter(u => u.Units[4]._03 = 250);
		Deck.Top().OnPushButton4_List();
		SubMenu_DECK4_UnitList list = Deck.Opened<SubMenu_DECK4_UnitList>();
		// as a friend list does: the unit is another user's, shown with what the server says of it
		StetasView view = StetasView.Instance;
		view.IsFriend = true;
		ListIcon2 icon = Deck.Icon(list, "5");
		view.ExplanationActive(icon, user.Id);
		Net.Until(() => view.IsOpen);
		Assert.Equal(250, icon.M_charaDATA.M_exp);
		Assert.Equal(3, icon.M_charaDATA.M_LV);

		// a unit the server does not know: nothing opens
		view.ExplanationNegative();
		// This lets the detail finish closing before it is asked to open again.
		Scene.Frames(5);
		// This user holds no unit "99".
		icon.M_UsedNo = "99";
		view.ExplanationActive(icon, user.Id);
		Scene.Frames(30);
		Assert.False(view.IsOpen);
	}

	[Fact]
	public void PowerUpFeedsTwoMaterialsToTheBaseForCoins()
	{
		GameServer.User user = Deck.Enter();
		Deck.Top().OnPushButton2_Mix_1();
		SubMenu_DECK2_UnitMix1_Menu mix = Deck.Opened<SubMenu_DECK2_UnitMix1_Menu>();
		mix.OnClickBaseUnit();
		Deck.Icon(Deck.Opened<SubMenu_DECK2_UnitMix1>(), "1").OnClickSingle();
		Deck.Opened<SubMenu_DECK2_UnitMix1_Menu>();

		Program.Play(new KeyValuePair<string, string>("--call", "SubMenu_DECK2_UnitMix1_Menu.OnClickMatUnit"));
		SubMenu_DECK2_UnitMix1_Mat materials = Deck.Opened<SubMenu_DECK2_UnitMix1_Mat>();
		Deck.Icon(materials, "3").OnClickSingle();
		Deck.Icon(materials, "4").OnClickSingle();
		materials.OnClickDecision();
		Deck.Opened<SubMenu_DECK2_UnitMix1_Menu>();
		// Coins are read after the materials are chosen, so the decision's price is the only
		// change: 100 coins for two materials on a level 1 base.
		int coins = CommonDataManager.Instance.m_UserData.m_GameMonney;

		mix.OnClickDecision();
		SubMenu_DECK2_UnitMix1_Effect effect = Deck.Opened<SubMenu_DECK2_UnitMix1_Effect>();
		Assert.Equal(coins - 100, user.Money);
		// On the server, base "1" goes from level 1 to 3 before the effect has played.
		Assert.Equal(3, user.Units.Single(u => u._00 == "1")._02);
		Deck.Play(effect.GetComponentInChildren<SubMenu_Mix_AnimMonitoring>(true), effect.OnClickSkip);
		Deck.Opened<SubMenu_DECK2_UnitMix1_Menu>();
		// Once the effect is through, the client's copy agrees: the base is at level 3, material
		// "3" is gone, and the coins match the server's.
		Assert.Equal(3, CommonDataManager.Instance.GetCardData_Use("1").M_LV);
		Assert.False(CommonDataManager.Instance.IsUsedCardData("3"));
		Assert.Equal(user.Money, CommonDataManager.Instance.m_UserData.m_GameMonney);
	}

	[Fact]
	public void EvolutionTurnsTheBaseAndItsMaterialsIntoTheEvolvedUnit()
	{
		GameServer.User user = Deck.Enter();
		Deck.Top().OnPushButton3_Mix_2();
		SubMenu_DECK3_UnitMix2_Menu evolution = Deck.Opened<SubMenu_DECK3_UnitMix2_Menu>();
		evolution.OnClickBaseUnit();
		Deck.Icon(Deck.Opened<SubMenu_DECK3_UnitMix2>(), "1").OnClickSingle();
		Deck.Opened<SubMenu_DECK3_UnitMix2_Menu>();
		int coins = CommonDataManager.Instance.m_UserData.m_GameMonney;

		// the base is not at its highest level: the warning first, then on
		evolution.OnClickDecision();
		// The warning has come up and nothing has been sent yet, so the user still holds all six
		// units.
		Assert.Equal(6, user.Units.Count);
		evolution.OnClickGoToResult();
		SubMenu_DECK3_UnitMix2_Effect effect = Deck.Opened<SubMenu_DECK3_UnitMix2_Effect>();
		Assert.Equal(128, user.Units.Single(u => u._00 == "1")._01);
		// Units "2" and "3" are used up, and the base keeps its used number "1" with master 128.
		Assert.Equal(new[] { "1", "4", "5", "6" }, user.Units.Select(u => u._00));
		Assert.Equal(coins - 10 * 10, user.Money);
		Deck.Play(effect.GetComponentInChildren<SubMenu_Mix_AnimMonitoring>(true), effect.OnClickSkip);
		Deck.Opened<SubMenu_DECK3_UnitMix2_Menu>();
		Assert.Equal(128, CommonDataManager.Instance.GetCardData_Use("1").m_CardMaster_ID);
		Assert.False(CommonDataManager.Instance.IsUsedCardData("2"));
	}

	[Fact]
	public void SaleRefusesUnitsInADeckOrFavouriteAndPaysTheTotalOfTheRest()
	{
		// Units[2] is unit "3", marked as a favourite before the menu starts.
		GameServer.User user = Deck.Enter(u => u.Units[2]._04 = 1);
		Deck.Top().OnPushButton5_Sell();
		SubMenu_DECK5_UnitSale sale = Deck.Opened<SubMenu_DECK5_UnitSale>();
		foreach (string unit in new[] { "1", "3", "4", "5" })
			Deck.Icon(sale, unit).OnClickSingle();
		int coins = CommonDataManager.Instance.m_UserData.m_GameMonney;

		// units 1 (in deck 0) and 3 (favourite) are refused; 4 and 5 are worth 300 and 100
		sale.OnClickDecision();
		SubMenu_DECK5_UnitSaleWarning warning = sale.GetComponentInChildren<SubMenu_DECK5_UnitSaleWarning>();
		// Only the two units that may be sold count toward the total shown.
		Assert.Equal("400", Deck.Label(warning, "m_SaleLabel"));
		warning.OnClickYes();
		// Coins change once the sale comes back, and the check below asks for exactly 400 more.
		Net.Until(() => CommonDataManager.Instance.m_UserData.m_GameMonney != coins);
		Assert.Equal(coins + 400, CommonDataManager.Instance.m_UserData.m_GameMonney);
		// Only 4 and 5 leave the server; the refused 1 and 3 stay, along with 2 and 6.
		Assert.Equal(new[] { "1", "2", "3", "6" }, user.Units.Select(u => u._00));
		Assert.False(CommonDataManager.Instance.IsUsedCardData("4"));
	}

	[Fact]
	public void TheCatalogueShowsTheSeenUnitsAndTheirCount()
	{
		Deck.Enter();
		Deck.Top().OnPushButton6_Zukan();
		SubMenu_DECK6_UnitZukan zukan = Deck.Opened<SubMenu_DECK6_UnitZukan>();
		ZukanTotalUnit total = zukan.GetComponentInChildren<ZukanTotalUnit>();
		// Six units are held, so six are seen out of 128.
		Assert.Equal("6", Deck.Label(total, "m_UnitCnt"));
		Assert.Equal("128", Deck.Label(total, "m_UnitMaxCnt"));
		// seen units can be tapped, their icon drawn from the icons' atlas; unseen ones are blank
		ListIcon2[] icons = zukan.GetComponentsInChildren<ListIcon2>();
		Assert.True(icons.Single(i => i.gameObject.name == "40").collider.enabled);
		Assert.NotNull(icons.Single(i => i.gameObject.name == "40").M_SpriteChara.atlas);
		Assert.False(icons.Single(i => i.gameObject.name == "0").collider.enabled);
	}

	[Fact]
	public void AMaterialsExpIsItsBaseTimesItsLevelAndHalfAgainForTheBasesElementAndThePriceIsPerBaseLevel()
	{
		var fire = new CommonDataManager.cls_OneCardData(3, 2, 0, 0, 0, 0, 1, 0, 0, 0, "");
		var water = new CommonDataManager.cls_OneCardData(17, 1, 0, 0, 0, 0, 1, 0, 0, 0, "");
		// Master 3 at level 2, fed to a base of its own element, gives 100 × 2 × 1.5 = 300. Master
		// 17 at level 1 gets no bonus: 100 × 1 = 100.
		Assert.Equal(300f, fire.GetMaterialEXP(fire));
		Assert.Equal(100f, water.GetMaterialEXP(fire));
		// The price for a level 2 base is 10 per level, so 20.
		Assert.Equal(20, fire.GetMixCost());
		// the exp a base gets goes up its exp table to its highest level
		Assert.Equal(3, fire.ExpToLv(250));
		// Exp past the top of the table stops at level 10.
		Assert.Equal(10, fire.ExpToLv(5000));
	}
}

/// <summary>The deck tab, for a user past the tutorial with units of its own.</summary>
static class Deck
{
	/// <summary>The units the user holds (CharaMaster ids): the partner, then the gacha's first draws.</summary>
	public static readonly int[] Units = { 41, 3, 17, 29, 45, 58 };

	/// <summary>A user past the tutorial, with these units and the first two in deck 0, reaches the main menu's quest top.</summary>
	public static GameServer.User Enter(Action<GameServer.User> setUp = null)
	{
		return Menu.Enter(user =>
		{
			for (int i = 0; i < Units.Length; i++)
				user.Units.Add(new NwDataPlayerUnit { _00 = (i + 1).ToString(), _01 = Units[i], _02 = 1, _06 = "2020-01-01 00:00:0" + i, _07 = 1 });
			for (int n = 0; n < 5; n++)
				user.Decks.Add(new NwDataPlayerDeck { _00 = n, _01 = "1", _02 = n == 0 ? "2" : "0", _03 = "0", _04 = "0", _05 = "0" });
			if (setUp != null)
				setUp(user);
		});
	}

	/// <summary>The icon of the list that shows this unit.</summary>
	public static ListIcon2 Icon(SubMenuBase list, string usedNo)
	{
		// Hidden icons and icons without a unit are skipped, and the first match is taken.
		return list.GetComponentsInChildren<ListIcon2>().First(i => i.gameObject.activeInHierarchy && i.M_charaDATA != null && i.M_UsedNo == usedNo);
	}

	/// <summary>A mix or evolution effect played out: its clip plays to its end event and the result is tapped through.</summary>
	public static void Play(SubMenu_Mix_AnimMonitoring animation, Action tap)
	{
		SubMenu effect = MainMenu.Instance.activeMenu.GetComponent<SubMenu>();
		Net.Until(() => animation.IsAnimLooping(), 30 * 10);
		// the result comes in over two seconds before a tap moves on
		Scene.Frames(90);
		// A tap goes in only while the effect is still the active menu and no menu is moving.
		// There are at most 60 taps, 20 frames apart, so a stuck result ends the loop instead of
		// hanging the test.
		for (int i = 0; i < 60 && MainMenu.Instance.activeMenu == effect.gameObject && !MainMenu.Instance.IsMenuMove; i++)
		{
			tap();
			Scene.Frames(20);
		}
	}

	/// <summary>The units the list shows, in its order.</summary>
	public static IEnumerable<string> Shown(SubMenuIconListBase list)
	{
		// Only icons named by a number and at full alpha count, and the number in the name gives
		// the order.
		return list.GetComponentsInChildren<ListIcon2>().Where(i => i.gameObject.activeInHierarchy && i.M_charaDATA != null && int.TryParse(i.gameObject.name, out _) && i.GetComponent<UIWidget>().alpha == 1)
			.OrderBy(i => int.Parse(i.gameObject.name)).Select(i => i.M_UsedNo).ToList();
	}

	/// <summary>The text of a label field of a component.</summary>
	public static string Label(Component owner, string field)
	{
		// DeclaredOnly sees the fields of one type only, so the walk goes up the base types. A
		// name found on none of them throws.
		for (Type t = owner.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null)
				return ((UILabel)f.GetValue(owner)).text;
		}
		throw new ArgumentException(field);
	}

	/// <summary>The deck top, opened by its footer tab.</summary>
	public static SubMenu_DECK0_Menu Top()
	{
		Menu.Find<FooterCntrol>().OnClickDeck();
		return Opened<SubMenu_DECK0_Menu>();
	}

	/// <summary>The menu has come in, and the menus it loads are there (a few frames later; its animation takes longer in the game).</summary>
	public static T Opened<T>() where T : Component
	{
		T menu = Menu.Opened<T>();
		// Ten frames give the menus it loads time to appear.
		Scene.Frames(10);
		return menu;
	}
}
