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
		Assert.Equal("2", deck.m_Icons[1].M_UsedNo);

		// the second unit of deck 0 swapped for unit 3 from the list, then saved
		decks.OnClickChangeBeforIcon(deck, deck.m_Icons[1]);
		SubMenu_DECK1_UnitList list = Deck.Opened<SubMenu_DECK1_UnitList>();
		Deck.Icon(list, "3").OnClickSingle();
		list.OnClickDecision();

		Deck.Opened<SubMenu_DECK1_DeckList>();
		Assert.Equal("3", user.Decks[0]._02);
		Assert.Equal("3", CommonDataManager.Instance.GetUseNo_5cards(0, 1));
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

		mix.OnClickMatUnit(null);
		SubMenu_DECK2_UnitMix1_Mat materials = Deck.Opened<SubMenu_DECK2_UnitMix1_Mat>();
		Deck.Icon(materials, "3").OnClickSingle();
		Deck.Icon(materials, "4").OnClickSingle();
		materials.OnClickDecision();
		Deck.Opened<SubMenu_DECK2_UnitMix1_Menu>();
		int coins = CommonDataManager.Instance.m_UserData.m_GameMonney;

		mix.OnClickDecision();
		SubMenu_DECK2_UnitMix1_Effect effect = Deck.Opened<SubMenu_DECK2_UnitMix1_Effect>();
		Assert.Equal(coins - 100, user.Money);
		Assert.Equal(3, user.Units.Single(u => u._00 == "1")._02);
		Deck.Play(effect.GetComponentInChildren<SubMenu_Mix_AnimMonitoring>(true), effect.OnClickSkip);
		Deck.Opened<SubMenu_DECK2_UnitMix1_Menu>();
		Assert.Equal(3, CommonDataManager.Instance.GetCardData_Use("1").M_LV);
		Assert.False(CommonDataManager.Instance.IsUsedCardData("3"));
		Assert.Equal(user.Money, CommonDataManager.Instance.m_UserData.m_GameMonney);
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
		Net.Ready();
		GameServer.User user = Net.Server.Users.Single(u => u.Id == NetworkManager.Instance.Auth.UserId);
		user.TutorialProgress = (int)NwCmdTutorialUpdate.PROGRES._END;
		for (int i = 0; i < Units.Length; i++)
			user.Units.Add(new NwDataPlayerUnit { _00 = (i + 1).ToString(), _01 = Units[i], _02 = 1, _06 = "2020-01-01 00:00:0" + i, _07 = 1 });
		for (int n = 0; n < 5; n++)
			user.Decks.Add(new NwDataPlayerDeck { _00 = n, _01 = "1", _02 = n == 0 ? "2" : "0", _03 = "0", _04 = "0", _05 = "0" });
		if (setUp != null)
			setUp(user);
		MainMenu.NextMenu = MainMenu.MenuMode.Quest;
		EngineHost.Reset();
		PlayerScenes.Register(ScenesName.Boot);
		EngineHost.LoadScene(ScenesName.Boot);
		Net.Until(() => EngineHost.SceneName == ScenesName.Title && Menu.Find<TitleMain>() != null && Menu.Find<TitleMain>().m_StartBtnCol.enabled, 1200);
		Menu.Find<TitleMain>().pushStartBtn();
		Net.Until(() => UnityEngine.Object.FindObjectOfType<PolicyWindow>() != null, 1200);
		Menu.Find<PolicyWindow>().OnPushBtn_OK();
		Net.Until(() => EngineHost.SceneName == "MainMenu" && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null && !MainMenu.Instance.IsMenuMove, 1200);
		return user;
	}

	/// <summary>The icon of the list that shows this unit.</summary>
	public static ListIcon2 Icon(SubMenuBase list, string usedNo)
	{
		return list.GetComponentsInChildren<ListIcon2>().First(i => i.gameObject.activeInHierarchy && i.M_charaDATA != null && i.M_UsedNo == usedNo);
	}

	/// <summary>A mix or evolution effect played out: its animation ends (the clip's event) and the result is tapped through.</summary>
	public static void Play(SubMenu_Mix_AnimMonitoring animation, Action tap)
	{
		SubMenu effect = MainMenu.Instance.activeMenu.GetComponent<SubMenu>();
		animation.AnimEnd();
		for (int i = 0; i < 60 && MainMenu.Instance.activeMenu == effect.gameObject && !MainMenu.Instance.IsMenuMove; i++)
		{
			tap();
			Scene.Frames(20);
		}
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
		Scene.Frames(10);
		return menu;
	}
}
