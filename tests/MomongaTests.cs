// The unit tab's momongas from the start: their items received as presents, the items screen (opening a
// momonga, raising its HP/ATK/SP/skill levels), each deck's momonga, a momonga's detail; and the rules of
// cls_Data_Momonga they rest on (item counts as exp against MomongaExpMaster, levels up to MomongaMaxLvMaster).
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using POWER = MomongaItemMaster.MOMONGA_ITEM_POWER;

public class MomongaTests
{
	[Fact]
	public void PresentsOfItemsCountForTheirMomongaUpTo99PastItsLevel()
	{
		// 150 HP items and 3 ATK items of the second momonga (items 5 and 6), not opened yet
		GameServer.User user = Deck.Enter(u =>
		{
			// With no levels yet the cap is 99 items past the level's total of 0, so the 150 HP
			// items count as 99.
			GameServer.AddPresent(u, GameServer.MomongaItemPresent, 5, 150, "HP items", 30);
			GameServer.AddPresent(u, GameServer.MomongaItemPresent, 6, 3, "ATK items", 30);
		});
		Menu.Find<SubMenu_ADV1_Area>().OnPushButton3();
		Menu.Opened<SubMenu_ADV6_Present>();
		Menu.Find<SubMenu_ADV6_Present>().pushItemPackageRecive();
		// Items arrive asynchronously, so the test waits until the second momonga has any.
		Net.Until(() => CommonDataManager.Instance.GetMomongaData(2).M_ItemCnt_All > 0);

		CommonDataManager.cls_Data_Momonga momonga = CommonDataManager.Instance.GetMomongaData(2);
		Assert.Equal(99, momonga.M_ItemCnt_HP);
		Assert.Equal(3, momonga.M_ItemCnt_ATK);
		Assert.False(momonga.M_IsAcquired);
		Assert.Equal(new[] { 99, 3, 0, 0 }, Momo.Of(user, 2).Items);
		// a momonga to open: the deck top's badge
		Menu.Find<ShopResultPopupWindow>().pushActBtn();
		Assert.True(Deck.Top().m_button_Momo2_Attention.activeSelf);
	}

	[Fact]
	public void AMomongaWithItemsIsOpenedFromItsCover()
	{
		// The momonga has items but is not opened, so its row shows the cover.
		GameServer.User user = Deck.Enter(u => u.Momongas.Add(new GameServer.Momonga { Id = 2, Levels = new int[4], Items = new[] { 3, 0, 0, 0 } }));
		SubMenu_DECK7_Momo2 items = Momo.Items();
		GameObject row = items.m_ItemList.Single(o => o.name == "Momonga2");
		Assert.True(row.activeSelf);
		DeckMomoList list = row.GetComponent<DeckMomoList>();
		Assert.True(Momo.Child(list, "m_Caber").activeSelf);

		list.OnClickCaber();
		Net.Until(() => CommonDataManager.Instance.GetMomongaData(2).M_IsAcquired);
		Assert.True(Momo.Of(user, 2).Open);
		// Opening a momonga sets all four levels to 1.
		Assert.Equal(new[] { 1, 1, 1, 1 }, Momo.Of(user, 2).Levels);
		Assert.Equal(1, CommonDataManager.Instance.GetMomongaData(2).M_Lv_SP);
		Assert.False(Momo.Child(list, "m_Caber").activeSelf);
		// The count of momongas held is 2: the first and this one.
		Assert.Equal(2, CommonDataManager.Instance.MomongaGetCnt);
	}

	[Fact]
	public void AnItemRaisesItsLevelWhenEnoughAreHeldAndOnlyThen()
	{
		// Level 1 needs 10 items: 12 HP items are enough and 9 ATK items are one short.
		GameServer.User user = Deck.Enter(u => Momo.Of(u, 1).Items = new[] { 12, 9, 0, 0 });
		DeckMomoList row = Momo.Items().m_ItemList.Single(o => o.name == "Momonga1").GetComponent<DeckMomoList>();
		DeckMomoItem hp = Momo.Item(row, POWER.POWER_HP);
		Assert.True(hp.Is_LvUpOK);
		Assert.Equal("100", Deck.Label(hp, "m_ParamLabel"));

		hp.OnClickItem();
		Net.Until(() => CommonDataManager.Instance.GetMomongaData(1).M_Lv_HP == 2);
		Assert.Equal(new[] { 2, 1, 1, 1 }, Momo.Of(user, 1).Levels);
		// the new HP, the gain played on the item, and the items past level 2's total (10) towards the next 20
		Assert.Equal("120", Deck.Label(hp, "m_ParamLabel"));
		Assert.Equal("+20", Deck.Label(hp, "m_LvUpLabel"));
		// 12 held minus level 2's total of 10 leaves 2.
		Assert.Equal("2", Deck.Label(hp, "m_CntLabel"));
		Assert.Equal("20", Deck.Label(hp, "m_CntLabel_MAX"));
		Assert.False(hp.Is_LvUpOK);

		// 9 ATK items are one short: the tap only sounds
		DeckMomoItem atk = Momo.Item(row, POWER.POWER_ATK);
		Assert.False(atk.Is_LvUpOK);
		atk.OnClickItem();
		Scene.Frames(30);
		Assert.Equal(new[] { 2, 1, 1, 1 }, Momo.Of(user, 1).Levels);
		Assert.Equal(1, CommonDataManager.Instance.GetMomongaData(1).M_Lv_ATK);
	}

	[Fact]
	public void ALevelUpTheServerRefusesLeavesTheLevel()
	{
		var server = new GameServer();
		// Every level-up is refused by the server with error 10098.
		server.On("/multiplayunit/levelup", r => { throw new GameServer.Failure(10098, "not the user's momonga"); });
		server.Start();
		Momo.Enter(server, u => Momo.Of(u, 1).Items = new[] { 12, 0, 0, 0 });
		DeckMomoList row = Momo.Items().m_ItemList.Single(o => o.name == "Momonga1").GetComponent<DeckMomoList>();
		Momo.Item(row, POWER.POWER_HP).OnClickItem();
		Scene.Frames(60);
		// The client keeps level 1, and the items still allow a level-up.
		Assert.Equal(1, CommonDataManager.Instance.GetMomongaData(1).M_Lv_HP);
		Assert.True(Momo.Item(row, POWER.POWER_HP).Is_LvUpOK);
	}

	[Fact]
	public void EachDecksMomongaIsChosenAndSaved()
	{
		GameServer.User user = Deck.Enter(Momo.SecondOpened);
		Deck.Top().OnPushButton7_Momon();
		SubMenu_DECK7_Momo momo = Deck.Opened<SubMenu_DECK7_Momo>();
		Assert.True(momo.m_ItemList.Single(o => o.name == "Momonga2").activeSelf);

		// deck 0 and deck 1 take the second momonga; the deck shows its name
		Momo.Choose(momo, 2);
		// ScroolNext moves on to deck 1.
		momo.ScroolNext();
		Momo.Choose(momo, 2);
		Assert.Equal("Momonga Blue", Deck.Label(momo.m_DeckTotalData[1], "m_Momo_Name"));
		momo.OnClickDecision();
		Net.Until(() => CommonDataManager.Instance.m_AllItemData.GetDeckMomongaNo(1) == 2);
		// Decks 2 to 4 keep the first momonga.
		Assert.Equal(new[] { 2, 2, 1, 1, 1 }, user.DeckMomongas);
		Assert.Equal(new[] { 2, 2, 1, 1, 1 }, CommonDataManager.Instance.m_AllItemData.GetDeckMomongaNoList());
	}

	[Fact]
	public void LeavingWithAChangedMomongaAsksWhetherToSaveIt()
	{
		GameServer.User user = Deck.Enter(Momo.SecondOpened);
		Deck.Top().OnPushButton7_Momon();
		SubMenu_DECK7_Momo momo = Deck.Opened<SubMenu_DECK7_Momo>();
		Momo.Choose(momo, 2);

		// "no": left unsaved
		MainMenu.Instance.BackMenu();
		Net.Until(() => momo.GetComponentInChildren<ShopResultPopupWindow>() != null);
		momo.GetComponentInChildren<ShopResultPopupWindow>().pushNoBtn();
		Deck.Opened<SubMenu_DECK0_Menu>();
		Assert.Equal(1, user.DeckMomongas[0]);
		Assert.Equal(1, CommonDataManager.Instance.m_AllItemData.GetDeckMomongaNo(0));

		// "yes": saved
		Deck.Top().OnPushButton7_Momon();
		Deck.Opened<SubMenu_DECK7_Momo>();
		Momo.Choose(momo, 2);
		MainMenu.Instance.BackMenu();
		// The popup answered "no" may still be in the hierarchy, so only an active one is taken.
		Net.Until(() => momo.GetComponentsInChildren<ShopResultPopupWindow>().Any(w => w.gameObject.activeInHierarchy));
		momo.GetComponentsInChildren<ShopResultPopupWindow>().Last(w => w.gameObject.activeInHierarchy).pushYesBtn();
		// The server saves first; the client's deck data follows.
		Net.Until(() => user.DeckMomongas[0] == 2);
		Net.Until(() => CommonDataManager.Instance.m_AllItemData.GetDeckMomongaNo(0) == 2);
	}

	[Fact]
	public void AMomongasLongTapShowsItsDetailWithItsItems()
	{
		Deck.Enter(u => Momo.Of(u, 1).Items = new[] { 12, 0, 0, 0 });
		Deck.Top().OnPushButton7_Momon();
		SubMenu_DECK7_Momo momo = Deck.Opened<SubMenu_DECK7_Momo>();
		momo.m_ItemList.Single(o => o.name == "Momonga1").GetComponent<IconMomoLongTap>().GetOnPress();
		Scene.Frames(30);

		StetasMomonga view = StetasMomonga.Instance;
		Assert.True(view.IsOpen);
		Assert.Equal("Momonga", Deck.Label(view, "m_NameLabel"));
		Assert.Equal("Momonga Boost", Deck.Label(view, "m_SS_Label"));
		Assert.Equal("Momonga Slash", Deck.Label(view, "m_P_SkillLabel"));
		// its items, to be raised from here too
		Assert.True(Momo.Item(view.GetComponentInChildren<DeckMomoList>(), POWER.POWER_HP).Is_LvUpOK);
		view.ExplanationNegative();
		Scene.Frames(5);
		Assert.False(view.IsOpen);
	}

	[Fact]
	public void ItemsAreExpTowardsTheNextLevelsTotalAndLevelsStopAtTheMaxLvMasters()
	{
		var momonga = new CommonDataManager.cls_Data_Momonga(1, "Momonga");
		momonga.SetLV(1, 1, 1, 1);
		// 9 HP items are one short of level 1's 10, and 10 ATK items are exactly enough.
		momonga.SetItemCnt(9, 10, 0, 0);
		// level 1 needs 10 items; at most 99 past the level's total are kept
		Assert.False(momonga.Is_LVUP_OK_HP);
		Assert.True(momonga.Is_LVUP_OK_ATK);
		// At level 1 the total is 0, so at most 0 + 99 items are kept.
		Assert.Equal(99, momonga.M_ItemTotalCntMax_HP);
		Assert.Equal(4, momonga.M_A_Skill_Count);
		Assert.Equal(5, momonga.AddLv_1(POWER.POWER_ATK));
		// AddLv_1 returns -1 when the items are short.
		Assert.Equal(-1, momonga.AddLv_1(POWER.POWER_SKILL));
		// level 2 counts from its total (10) towards 20 more
		Assert.Equal(0, momonga.M_ItemNowCnt_ATK);
		// Level 2's total is 10 and it needs 20 more, so 30 is next; the cap is 10 + 99 = 109.
		Assert.Equal(30, momonga.M_ItemNextTotalCnt_ATK);
		Assert.Equal(109, momonga.M_ItemTotalCntMax_ATK);

		// the highest level (5, MomongaMaxLvMaster): no further, whatever the items
		momonga.SetLV(5, 5, 5, 5);
		momonga.SetItemCnt(199, 0, 0, 0);
		Assert.Equal(5, momonga.M_MaxLv_HP);
		Assert.True(momonga.IS_Lv_MAX_HP);
		Assert.False(momonga.Is_LVUP_OK_HP);
		// At the highest level AddLv_1 returns 0 and the level stays.
		Assert.Equal(0, momonga.AddLv_1(POWER.POWER_HP));
		Assert.Equal(5, momonga.M_Lv_HP);
		// All four at 5 gives 100; levels 2, 2, 2, 1 give 18.
		Assert.Equal(100, momonga.TotalLv_Parcent);
	}

	[Fact]
	public void TheStandbySkillFollowsTheTotalOfTheFourLevels()
	{
		var momonga = new CommonDataManager.cls_Data_Momonga(2, "Momonga Blue");
		momonga.SetLV(2, 2, 2, 1);
		Assert.Equal("Momonga Boost", momonga.M_S_Skill_Data.name);
		Assert.Equal("Momonga Guard", momonga.M_S_Skill_Data_NEXT.name);
		Assert.Equal(8, momonga.M_S_SKILL_NEXT_LV);
		Assert.Equal(5, momonga.M_S_SKILL_Remain);
		Assert.Equal(18, momonga.TotalLv_Parcent);
		// A total of 8 reaches the next skill's level, so Guard becomes the current skill.
		momonga.SetLV(2, 2, 2, 2);
		Assert.Equal("Momonga Guard", momonga.M_S_Skill_Data.name);
		Assert.Equal(4, momonga.M_S_SKILL_Remain);
	}
}

/// <summary>The unit tab's momongas, for a user past the tutorial (Deck.Enter).</summary>
static class Momo
{
	/// <summary>The user's momonga of this id (made, not opened, if it has none).</summary>
	public static GameServer.Momonga Of(GameServer.User user, int id)
	{
		GameServer.Momonga momonga = user.Momongas.FirstOrDefault(m => m.Id == id);
		// A missing momonga is made with four zero levels and left unopened.
		if (momonga == null)
			user.Momongas.Add(momonga = new GameServer.Momonga { Id = id, Levels = new int[4] });
		return momonga;
	}

	/// <summary>The second momonga opened.</summary>
	public static void SecondOpened(GameServer.User user)
	{
		user.Momongas.Add(new GameServer.Momonga { Id = 2, Open = true });
	}

	/// <summary>A user past the tutorial reaches the main menu's quest top, against this server.</summary>
	public static void Enter(GameServer server, Action<GameServer.User> setUp)
	{
		Menu.Enter(setUp, server);
	}

	/// <summary>The momongas' items screen, from the deck top.</summary>
	public static SubMenu_DECK7_Momo2 Items()
	{
		Deck.Top().OnPushButton8_Momon();
		return Deck.Opened<SubMenu_DECK7_Momo2>();
	}

	/// <summary>The item button of a momonga's row for this power.</summary>
	public static DeckMomoItem Item(DeckMomoList row, POWER power)
	{
		// The true argument includes inactive children, so the item is found even when hidden.
		return row.GetComponentsInChildren<DeckMomoItem>(true).Single(i => i.m_PowerType == power);
	}

	/// <summary>The momonga's icon tapped in the list, for the deck shown.</summary>
	public static void Choose(SubMenu_DECK7_Momo menu, int id)
	{
		menu.m_ItemList.Single(o => o.name == "Momonga" + id).GetComponent<ListIconMomo>().OnClickSingle();
	}

	/// <summary>A GameObject field of a component.</summary>
	public static GameObject Child(Component owner, string field)
	{
		// Non-public fields are read as well; a missing field name makes GetField return null, and
		// the GetValue call then fails.
		return (GameObject)owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);
	}
}
