// The friend and option tabs from the start, against the server stand-in: the friend top's counts, the
// follow and follower lists (paged, sorted, follow and unfollow), the follow limit, the search by id,
// invites (shared texts, the invite code entered), and the options: serial code, name change, player
// info and purchase history, settings kept across starts, help, data takeover, support and back to title.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test reaches the main menu through Tabs.Enter, which sets up the server's user before the
/// menu starts. It then drives the menus through their button methods and waits for server round
/// trips with Net.Until.
/// </summary>
public class FriendOptionTests
{
	[Fact]
	public void FriendTopShowsTheFollowCountsTheServerKeeps()
	{
		// The second user is made before the player. The player's setUp then makes the two follow
		// each other, so both the follow count and the follower count are 1.
		GameServer.User other = Tabs.User("Kuro");
		GameServer.User user = Tabs.Enter(u => { u.Follows.Add(other.Id); other.Follows.Add(u.Id); });
		SubMenu_FRIEND0_Menu top = Tabs.Friend();
		Assert.Equal("1", top.m_followListcnt.text);
		Assert.Equal(GameServer.FollowMax.ToString(), top.m_followListMax.text);
		Assert.Equal("1", top.m_followerListCnt.text);
		Assert.Equal(1, CommonDataManager.Instance.m_UserData.m_FollowerCount);
		// The player code label shows the server's id for the entered user.
		Assert.Equal(user.Id, Tabs.Label(top, "m_PlayerCode"));
		// the counts every KPI event carries
		KpiCommon.Common kpi = new KpiCommon().Get();
		// KPI events read the same counts the friend top fetched.
		Assert.Equal((1, 1), (kpi.follows, kpi.followers));
		Assert.Equal("Friends invited: 0/20", Tabs.Label(top, "m_InviteCount"));
	}

	[Fact]
	public void MainMenuOpensOnTheFriendOrOptionTabOnceTheFollowCountsAreFetched()
	{
		Tabs.Enter();
		foreach (var next in new[] { MainMenu.MenuMode.Friend, MainMenu.MenuMode.Option })
		{
			// as the footers do before they load the main menu on that tab
			NetworkManager.Result fetched = null;
			// The counts are fetched first because loading the main menu on these tabs happens
			// only after the footers have fetched them.
			new FriendNetwork().StartNwCmdFriendFollowNum(r => fetched = r);
			Net.Until(() => fetched != null);
			// NextMenu chooses which tab the reloaded main menu opens on.
			MainMenu.NextMenu = next;
			// The old instance is kept so that the wait can tell the new MainMenu from the one
			// being replaced.
			MainMenu old = MainMenu.Instance;
			Application.LoadLevel("MainMenu");
			// The wait ends only once the new instance has an active menu and has finished moving
			// to it, and it uses a longer limit because a whole scene loads.
			Net.Until(() => MainMenu.Instance != old && MainMenu.Instance != null && MainMenu.Instance.activeMenu != null && !MainMenu.Instance.IsMenuMove, 1200);
			// The active menu must be the GameObject of the singleton for the chosen tab.
			Assert.Same(next == MainMenu.MenuMode.Friend ? SubMenu_FRIEND0_Menu.Instance.gameObject : SubMenu_OPTION0_Menu.Instance.gameObject, MainMenu.Instance.activeMenu);
		}
	}

	[Fact]
	public void FollowListIsSortedByTheServerAndUnfollowingAsksFirst()
	{
		GameServer.User early = Tabs.User("Early"), late = Tabs.User("Late");
		// The two last logins differ, so the login sort visibly changes the order.
		early.LastLogin = "2015-01-01 00:00:00";
		late.LastLogin = "2015-06-01 00:00:00";
		GameServer.User user = Tabs.Enter(u => u.Follows.AddRange(new[] { late.Id, early.Id }));
		Tabs.Friend().OnPushButton1_();
		SubMenu_FRIEND1_ list = Menu.Opened<SubMenu_FRIEND1_>();
		Assert.Equal(2, Tabs.Rows().Length);
		// Late was added to Follows first, yet Early comes first, so the list's order comes from
		// the server and not from the order of Follows.
		Assert.Equal("Early", new FriendNetwork().GetFollowList[0]._01);

		// Sorting by login puts the later login first, and the chosen sort type is kept in the
		// system data.
		list.pushSortIcon09_Login();
		Net.Until(() => new FriendNetwork().GetFollowList[0]._01 == "Late");
		Assert.Equal(CommonDataManager.E_FRIEND_SORT_TYPE.SORT_7_Login, CommonDataManager.Instance.m_SystemData.getFriendsortConditionFast());

		// The row's button only opens a confirmation, so the server still holds both follows until
		// yes is pressed.
		Tabs.Rows()[0].pushActionBtn();
		Assert.Equal(2, user.Follows.Count);
		Menu.Find<ShopResultPopupWindow>().pushYesBtn();
		// After yes, the server drops the follow and the list is fetched again with one row, and
		// the count label follows it.
		Net.Until(() => user.Follows.Count == 1 && new FriendNetwork().GetFollowList.Length == 1);
		Assert.Equal("1", Tabs.Label(list, "m_FollowCount"));
	}

	[Fact]
	public void FollowerListShowsWhoFollowsAndFollowsBack()
	{
		GameServer.User other = Tabs.User("Shiro");
		// 250 exp with level 3 starting at 200 gives the level 3 shown below.
		other.Exp = 250;
		GameServer.User user = Tabs.Enter(u => other.Follows.Add(u.Id));
		Tabs.Friend().OnPushButton2_();
		Menu.Opened<SubMenu_FRIEND2_>();

		FriendColumn row = Tabs.Rows().Single();
		Assert.Equal("Shiro", row.m_FriendName.text);
		// level 3 of PlayerExpMaster (from 200)
		Assert.Equal("3", row.m_FriendLevel.text);
		// Nobody has been followed back yet, so the row offers to follow.
		Assert.False(row.IsFollow);
		row.pushActionBtn();
		// followed, then the counts fetched again
		Net.Until(() => row.IsFollow && new FriendNetwork().GetFriendTopInfo.followCount == 1);
		// The server's follows now hold exactly the follower.
		Assert.Equal(new[] { other.Id }, user.Follows);
	}

	[Fact]
	public void FollowerListComesInPagesOfFiftyTheNextAtTheScrollsEnd()
	{
		// There are two more followers than one page holds, so the second page has exactly 2 rows.
		const int followers = GameServer.FriendPageSize + 2;
		var others = Enumerable.Range(0, followers).Select(i => Tabs.User("F" + i)).ToList();
		Tabs.Enter(u => others.ForEach(o => o.Follows.Add(u.Id)));
		Tabs.Friend().OnPushButton2_();
		SubMenu_FRIEND2_ list = Menu.Opened<SubMenu_FRIEND2_>();
		// The first load holds one page, while the top info's follower count holds the full total.
		Assert.Equal(GameServer.FriendPageSize, new FriendNetwork().GetFollowerList.Length);
		Assert.Equal(followers, new FriendNetwork().GetFriendTopInfo.followerCount);

		// Reporting the scroll's end fetches the next page. The stored list then holds only the 2
		// followers left over, so each page replaces the one before.
		list.cbScrollEnd(0, GameServer.FriendPageSize);
		Net.Until(() => new FriendNetwork().GetFollowerList.Length == 2);
	}

	[Fact]
	public void ARowOfALongFollowerListKeepsItsFollowAfterOneTap()
	{
		var others = Enumerable.Range(0, GameServer.FriendPageSize + 2).Select(i => Tabs.User("F" + i)).ToList();
		GameServer.User user = Tabs.Enter(u => others.ForEach(o => o.Follows.Add(u.Id)));
		Tabs.Friend().OnPushButton2_();
		// The first row that is not yet followed is picked; in a long list it may sit on either
		// side of a refresh.
		FriendColumn row = Menu.Opened<SubMenu_FRIEND2_>().GetComponentsInChildren<FriendColumn>().First(r => !r.IsFollow);
		row.pushActionBtn();
		Net.Until(() => user.Follows.Count == 1);
		// The extra frames give any later list refresh time to run. The row must still show
		// followed, with the label key for releasing.
		Scene.Frames(30);
		Assert.True(row.IsFollow);
		Assert.Equal("Friend_FollowRelease", row.m_FollowBtnLabel.text);
	}

	[Fact]
	public void FollowingIsRefusedAtTheFollowLimit()
	{
		GameServer.User other = Tabs.User("Aka");
		// Follows is filled up to FollowMax with ids that belong to no user, so the limit is
		// reached without creating users.
		GameServer.User user = Tabs.Enter(u => u.Follows.AddRange(Enumerable.Range(0, GameServer.FollowMax).Select(i => "gone" + i)));
		FriendColumn row = Tabs.Search(other.Id);
		row.pushActionBtn();
		// The server refuses the follow, and its error becomes a popup with the limit title.
		ShopResultPopupWindow error = Tabs.Popup();
		Assert.Equal("フォロー上限", error.m_TitleLabel.text);
		Assert.False(row.IsFollow);
		// Neither the row nor the server gains the follow.
		Assert.DoesNotContain(other.Id, user.Follows);
	}

	[Fact]
	public void SearchFindsAUserByIdAndRefusesOnesOwnIdAndAnEmptyOne()
	{
		GameServer.User other = Tabs.User("Ao");
		GameServer.User user = Tabs.Enter();
		FriendColumn row = Tabs.Search(other.Id);
		Assert.Equal("Ao", row.m_FriendName.text);
		Assert.Equal("ID: " + other.Id, row.m_FriendID.text);

		// Searching for one's own id is refused with an error popup, and the row from the earlier
		// search stays the only one.
		Menu.Find<EditWindow>().m_editLabel.text = user.Id;
		Menu.Find<EditWindow>().pushFixBtn();
		Assert.Equal("NwError_OneSelfSearch", Tabs.Popup().m_MainText.text);
		Assert.Single(Tabs.Rows());
		Tabs.Close();

		// An empty id is refused with the same empty-text key the name change uses.
		Menu.Find<EditWindow>().m_editLabel.text = "";
		Menu.Find<EditWindow>().pushFixBtn();
		Assert.Equal("Option_NameChange_Result_Empty", Tabs.Popup().m_MainText.text);
		Tabs.Close();

		// the recommended users' tab hides the search, whose tab brings it back
		SubMenu_FRIEND3_ search = Menu.Find<SubMenu_FRIEND3_>();
		// The recommended tab hides the edit window, so no live EditWindow is left.
		search.pushRecommend();
		Assert.Empty(Tabs.Live<EditWindow>());
		search.pushSearchBtn();
		// After the search tab brings the window back, a new search finds the same user again.
		Tabs.Edit(other.Id);
		Net.Until(() => Tabs.Rows().Length == 1 && Tabs.Rows()[0].m_FriendName.text == "Ao");
	}

	[Fact]
	public void InviteSharesTheUsersCodeAsLineTwitterAndMailUrls()
	{
		GameServer.User user = Tabs.Enter();
		SubMenu_FRIEND0_Menu top = Tabs.Friend();
		// Log captures Console output, and each of the three buttons logs one OpenURL line.
		string log = Tabs.Log(() => { top.pushLineBtn(); top.pushTwitterBtn(); top.pushMailBtn(); });
		// The shared message holds the user's id and is escaped once with Uri.EscapeDataString.
		// The same escaped text goes into all three URLs.
		string text = Uri.EscapeDataString("招待コード " + user.Id + " で一緒に遊ぼう！");
		Assert.Contains("OpenURL: http://line.naver.jp/R/msg/text/?" + text, log);
		Assert.Contains("OpenURL: http://twitter.com/intent/tweet?text=" + text, log);
		// The mail link also carries an escaped subject before the body.
		Assert.Contains("OpenURL: mailto:?subject=" + Uri.EscapeDataString("友達招待") + "&body=" + text, log);
	}

	[Fact]
	public void InviteCodeEntryCountsForTheInviterOnceAndRefusesOnesOwnCode()
	{
		GameServer.User inviter = Tabs.User("Midori");
		GameServer.User user = Tabs.Enter();
		Tabs.Option("Invite");
		SubMenu_FRIEND4_ invite = Menu.Opened<SubMenu_FRIEND4_>();
		// The field is private to the menu, so it is reached through reflection.
		Tabs.Field<UILabel>(invite, "m_InputLabel").text = user.Id;
		invite.pushFix();
		// One's own code is refused, and the message names the refused code.
		Assert.Equal("Invite code " + user.Id + " could not be used.", Tabs.Popup().m_MainText.text);
		Tabs.Close();

		Tabs.Field<UILabel>(invite, "m_InputLabel").text = inviter.Id;
		invite.pushFix();
		// The act button of the confirmation sends the code.
		Tabs.Popup().pushActBtn();
		// The server counts the invite for the inviter once and marks the player as having used an
		// invite.
		Assert.Equal(1, inviter.InvitesAccepted);
		Assert.True(user.InviteUsed);
		// After success the seal is shown and the input area is hidden.
		Assert.True(Tabs.Field<GameObject>(invite, "m_SealParent").activeSelf);
		Assert.False(Tabs.Field<GameObject>(invite, "m_InputParent").activeSelf);
	}

	[Fact]
	public void SerialCodeIsTakenOnceAndAnEmptyCodeIsAskedFor()
	{
		GameServer.User user = Tabs.Enter();
		Tabs.Option("Code");
		Menu.Opened<SubMenu_OPTION1_Code>();
		// An empty serial code is refused with the empty-text key.
		Tabs.Edit("");
		Assert.Equal("Option_NameChange_Result_Empty", Tabs.Popup().m_MainText.text);
		Tabs.Close();

		Tabs.Edit("WELCOME2015");
		Assert.Equal("Option_CodeInput_Result_Success_Title", Tabs.Popup().m_TitleLabel.text);
		// The server records the accepted code against the user.
		Assert.Equal(new[] { "WELCOME2015" }, user.RewardCodes);
		Tabs.Close();

		Tabs.Edit("WELCOME2015");
		// A second use of the same code fails. The wait picks that popup out by its title among
		// the live ones.
		Net.Until(() => Tabs.Live<ShopResultPopupWindow>().Any(w => w.m_TitleLabel.text == "Option_CodeInput_Result_Failed_Title"));
		ShopResultPopupWindow failed = Tabs.Live<ShopResultPopupWindow>().Single(w => w.m_TitleLabel.text == "Option_CodeInput_Result_Failed_Title");

		// the result popup goes with the menu
		MainMenu.Instance.BackMenu();
		Menu.Opened<SubMenu_OPTION0_Menu>();
		// Going back destroys the popup along with its menu. Unity's overloaded == reports a
		// destroyed object as null.
		Assert.True(failed == null);
	}

	[Fact]
	public void ASerialCodesRewardComesAsAPresentThatRaisesTheFriendPoints()
	{
		GameServer.User user = Tabs.Enter();
		// The friend points are noted before the code is used so that the gain can be measured.
		int points = user.FriendPoints;
		Tabs.Option("Code");
		Menu.Opened<SubMenu_OPTION1_Code>();
		Tabs.Edit("FRIENDPOINT");
		Assert.Equal("Option_CodeInput_Result_Success_Title", Tabs.Popup().m_TitleLabel.text);
		Tabs.Close();

		// The reward is not applied by the code itself: it arrives as a present, reached through
		// the adventure footer and the area's third button.
		Menu.Find<FooterCntrol>().OnClickADV();
		Menu.Opened<SubMenu_ADV1_Area>().OnPushButton3();
		Menu.Opened<SubMenu_ADV6_Present>();
		// The present is found by its text, which names the code.
		Quest.Presents().Single(p => p.GetData._02 == "Serial code FRIENDPOINT").pushRecive();
		Net.Until(() => CommonDataManager.Instance.m_UserData.m_FriendPoint == points + 200);
		// Receiving the present adds 200 friend points both to the local user data and on the
		// server.
		Assert.Equal(points + 200, user.FriendPoints);
	}

	[Fact]
	public void NameChangeUpdatesTheHeaderAndAnNgWordIsRefused()
	{
		GameServer.User user = Tabs.Enter();
		Tabs.Option("Info");
		Menu.Opened<SubMenu_OPTION2_PlayerInfo>();
		Tabs.Push("Option_PlayerInfo_NameChange");
		Menu.Opened<SubMenu_OPTION2_NameChange>();
		// A name containing an NG word gets the result popup, and the server's name stays empty.
		Tabs.Edit("NGWORDman");
		Assert.Equal("Option_NameChange_Result_Title", Tabs.Popup().m_TitleLabel.text);
		Assert.Equal("", user.Name);
		Tabs.Close();

		// An accepted name leads back to player info and reaches the server, the header and the
		// local user data.
		Tabs.Edit("Momo");
		Menu.Opened<SubMenu_OPTION2_PlayerInfo>();
		Assert.Equal("Momo", user.Name);
		Assert.Equal("Momo", Header.Instance.m_NAME.text);
		Assert.Equal("Momo", CommonDataManager.Instance.m_UserData.m_UserName);
	}

	[Fact]
	public void PlayerInfoLeadsToThePurchaseHistoryOfPaidAndFreeStones()
	{
		GameServer.User user = Tabs.Enter(u => u.PaidStones = 12);
		Tabs.Option("Info");
		Menu.Opened<SubMenu_OPTION2_PlayerInfo>();
		Tabs.Push("Option_PlayerInfo_History");
		SubMenu_OPTION2_PurchaseHistory history = Menu.Opened<SubMenu_OPTION2_PurchaseHistory>();
		// The server's paid stones reach the local toll field, and the history label shows the
		// same count.
		Assert.Equal(12, CommonDataManager.Instance.m_UserData.m_WebMonneyToll);
		Assert.Equal("12 stones", Tabs.Field<UILabel>(history, "m_PurchaseStoneCount").text);
		// The free stones must match the server's as well.
		Assert.Equal(user.FreeStones, CommonDataManager.Instance.m_UserData.m_WebMonneyFree);
		// Going back from the history returns to player info.
		MainMenu.Instance.BackMenu();
		Menu.Opened<SubMenu_OPTION2_PlayerInfo>();
	}

	[Fact]
	public void SettingsKeepTheVolumesAndTheHandAndTheNextStartAppliesThem()
	{
		Tabs.Enter();
		Tabs.Option("Setting");
		SubMenu_OPTION3_Setting setting = Menu.Opened<SubMenu_OPTION3_Setting>();
		// Each slider value is set directly and then its change handler is called by hand.
		setting.m_BGMSlider.value = 0.25f;
		setting.valueChangeBGM();
		setting.m_SESlider.value = 0.5f;
		setting.valueChangeSE();
		// Confirming with the right-hand button applies the volumes to the sound manager at once.
		setting.pushRightBtn();
		Assert.Equal(0.25f, Tabs.Volume(CybeVex.SoundPlayerType.Bgm));
		Assert.Equal(0.5f, Tabs.Volume(CybeVex.SoundPlayerType.Se));

		// the next start (same saved data)
		string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"));
		// The saved prefs file must already hold the BGM volume before the restart reads it.
		Assert.Contains("\"PlayerPrefsSoundBGMVolumeSettingKey\":0.25", saved);
		// Resetting the engine host and booting again stands for the next start, which keeps the
		// same saved data. The wait lasts until the title scene has a sound manager.
		EngineHost.Reset();
		PlayerScenes.Register(ScenesName.Boot);
		EngineHost.LoadScene(ScenesName.Boot);
		Net.Until(() => EngineHost.SceneName == ScenesName.Title && CybeVex.SoundManager.Instance != null, 1200);
		Assert.Equal(0.25f, Tabs.Volume(CybeVex.SoundPlayerType.Bgm));
		Assert.Equal(0.5f, Tabs.Volume(CybeVex.SoundPlayerType.Se));
		// The right hand was chosen, so IsLeftHand is false after the restart.
		Assert.False(CommonDataManager.Instance.m_SystemData.IsLeftHand);
	}

	[Fact]
	public void HelpListsTheTopicsOfHelpMasterAndOpensOneContent()
	{
		Tabs.Enter();
		Tabs.Option("Help");
		Menu.Opened<SubMenu_OPTION4_Help>();
		HelpMaster help = DataLoader.GetMasterData<HelpMaster>();
		// The list shows the HelpMaster categories' names in the master's order.
		Assert.Equal(help.category.Select(c => c.m_name), Tabs.Live<HelpListItem>().Select(i => i.m_HelpName.text));
		Tabs.Live<HelpListItem>()[1].pushItem();
		SubMenu_OPTION4_HelpContent content = Menu.Opened<SubMenu_OPTION4_HelpContent>();
		Assert.Equal(help.category[1].m_name, content.m_CategoryTitle.text);
		Tabs.Live<HelpListItem>()[0].pushItem();
		SubMenu_OPTION4_HelpDetail detail = Menu.Opened<SubMenu_OPTION4_HelpDetail>();
		// Opening the second category and then its first item shows that content's text.
		Assert.Equal(help.category[1].m_content[0].m_text, detail.m_ContentDetail.text);
		// Going back from the detail returns to the category's content list.
		MainMenu.Instance.BackMenu();
		Menu.Opened<SubMenu_OPTION4_HelpContent>();
	}

	[Fact]
	public void TakeoverIssuesTheIdANewDeviceTakesTheUserWith()
	{
		GameServer.User user = Tabs.Enter();
		Tabs.Option("TakeOver");
		Menu.Opened<SubMenu_OPTION5_DeviceTakeOver>();
		Tabs.Push("Option_Support_TakeOver_Issue");
		SubMenu_OPTION5_TakeOverIssue issue = Menu.Opened<SubMenu_OPTION5_TakeOverIssue>();
		// The issued transfer id is the one the server keeps for the user, and it is not empty.
		string id = Tabs.Label(issue, "m_TransferId");
		Assert.Equal(user.TransferId, id);
		Assert.NotEqual("", id);

		// a new device: a new user, then the takeover as the title does it
		Net.Ready();
		// A new device starts as a different user.
		Assert.NotEqual(user.Id, NetworkManager.Instance.Auth.UserId);
		NetworkManager.Result result = null;
		NwCmdUtil.StartTransfer(id, r => result = r);
		Net.Until(() => result != null);
		Assert.Equal(NetworkError.NoError, result.Error);
		// Transferring with the issued id switches the auth to the original user.
		Assert.Equal(user.Id, NetworkManager.Instance.Auth.UserId);
	}

	[Fact]
	public void TakeoverInputRefusesAWrongIdAndWithAnIssuedOneRestartsAsThatUser()
	{
		GameServer.User other = Tabs.User("Old device");
		// The transfer id is set in upper case, and a lower-case copy of it is entered below.
		other.TransferId = "0123456789ABCDEF";
		Tabs.Enter();
		Tabs.Option("TakeOver");
		Menu.Opened<SubMenu_OPTION5_DeviceTakeOver>();
		Tabs.Push("Option_Support_TakeOver_Input");
		Menu.Opened<SubMenu_OPTION5_TakeOverInput>();
		// A wrong id fails. Every failure popup is closed before the next entry.
		Tabs.Edit("WRONG");
		Net.Until(() => UnityEngine.Object.FindObjectsOfType<ShopResultPopupWindow>().Any(w => w.m_TitleLabel.text == "Option_TOInput_Result_F_Title"));
		foreach (ShopResultPopupWindow w in UnityEngine.Object.FindObjectsOfType<ShopResultPopupWindow>())
			w.pushActBtn();
		Net.Until(() => UnityEngine.Object.FindObjectsOfType<ShopResultPopupWindow>().Length == 0);

		// The lower-case entry is accepted, so the comparison does not depend on case.
		Tabs.Edit("0123456789abcdef");
		ShopResultPopupWindow done = Tabs.Popup();
		Assert.Equal("Option_TOInput_Result_S_Title", done.m_TitleLabel.text);
		// Acting on the success popup goes back to the title scene as the old user.
		done.pushActBtn();
		Net.Until(() => EngineHost.SceneName == ScenesName.Title, 1200);
		Assert.Equal(other.Id, NetworkManager.Instance.Auth.UserId);
		// The server clears the old user's transfer id after the takeover.
		Assert.Equal("", other.TransferId);
	}

	[Fact]
	public void SupportOpensTheInquiryWithItsMailAndTheFaq()
	{
		GameServer.User user = Tabs.Enter();
		Tabs.Option("Support");
		Menu.Opened<SubMenu_OPTION5_Support>();
		Tabs.Push("Option_Support_Top_Infomation");
		SubMenu_OPTION5_Infomaiton info = Menu.Opened<SubMenu_OPTION5_Infomaiton>();
		// The description joins the lines of the first InfomationTextMaster category with
		// newlines.
		Assert.Equal(string.Join("\n", DataLoader.GetMasterData<InfomationTextMaster>().category[0].m_text), Tabs.Label(info, "m_Description"));
		// The mail button logs a mailto URL. Its body carries the escaped user id line.
		string log = Tabs.Log(info.pushMail);
		Assert.Contains("OpenURL: mailto:game-support@support.example?", log);
		Assert.Contains(Uri.EscapeDataString("ユーザーID: " + user.Id), log);

		MainMenu.Instance.BackMenu();
		Menu.Opened<SubMenu_OPTION5_Support>();
		Tabs.Push("Option_Support_Top_FAQ");
		// The FAQ item opens the web view.
		Assert.True(WebViewManager.Instance.IsOpen);
	}

	[Fact]
	public void OptionTitleItemGoesBackToTheTitle()
	{
		Tabs.Enter();
		Tabs.Option("Title");
		// The title item loads the title scene, so the test waits with the longer limit.
		Net.Until(() => EngineHost.SceneName == ScenesName.Title, 1200);
	}
}

/// <summary>The friend and option tabs: users of the server, the tabs' menus, their popups and rows.</summary>
static class Tabs
{
	/// <summary>Another user of the server (a new user made by entry on a fresh start), named.</summary>
	public static GameServer.User User(string name)
	{
		// Net.Ready gives a fresh start, whose entry creates a new server user. That user is found
		// through the auth's current id.
		Net.Ready();
		// Single throws unless exactly one server user has that id.
		GameServer.User user = Net.Server.Users.Single(u => u.Id == NetworkManager.Instance.Auth.UserId);
		user.Name = name;
		return user;
	}

	/// <summary>The main menu for a user past the tutorial (as Menu.Enter), its server state set up before it starts.</summary>
	public static GameServer.User Enter(Action<GameServer.User> setUp = null)
	{
		// The setUp runs on the server's user before the main menu starts.
		return Menu.Enter(setUp);
	}

	/// <summary>The friend top through its footer tab, once its menus have loaded.</summary>
	public static SubMenu_FRIEND0_Menu Friend()
	{
		Menu.Find<FooterCntrol>().OnClickFriend();
		SubMenu_FRIEND0_Menu top = Menu.Opened<SubMenu_FRIEND0_Menu>();
		// The extra frames let the friend top's child menus and labels finish loading.
		Scene.Frames(10);
		return top;
	}

	/// <summary>The option top through its footer tab, then its item (SubMenu_OPTION0_Menu.ItemMode).</summary>
	public static void Option(string item)
	{
		Menu.Find<FooterCntrol>().OnClickOption();
		Menu.Opened<SubMenu_OPTION0_Menu>();
		Scene.Frames(10);
		// Option items are labelled with localization keys, so the item Code becomes
		// Option_Top_ItemName_Code.
		Push("Option_Top_ItemName_" + item);
	}

	/// <summary>The list item with this text (the texts are their localization keys here).</summary>
	public static void Push(string text)
	{
		// the menus an item opens load a few frames after the list comes in
		Scene.Frames(10);
		// Single throws unless exactly one active item carries the text.
		Live<OptionListItem>().Single(i => i.m_OptionName.text == text).pushItem();
	}

	public static T[] Live<T>() where T : Component
	{
		// Objects in inactive parts of the hierarchy are filtered out, so hidden windows and rows
		// are not counted.
		return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
	}

	public static FriendColumn[] Rows()
	{
		return Live<FriendColumn>();
	}

	/// <summary>The friend search with this id typed: its one row.</summary>
	public static FriendColumn Search(string id)
	{
		// Each search starts from the friend top, because Friend clicks the footer again.
		Friend().OnPushButton3_();
		Menu.Opened<SubMenu_FRIEND3_>();
		Edit(id);
		// The wait lasts until exactly one row is shown.
		Net.Until(() => Rows().Length == 1);
		return Rows()[0];
	}

	/// <summary>The open edit window: this text typed, then its button.</summary>
	public static void Edit(string text)
	{
		// Single throws unless exactly one edit window is active.
		EditWindow window = Live<EditWindow>().Single();
		window.m_editLabel.text = text;
		window.pushFixBtn();
	}

	/// <summary>The popup that comes up next (frames run until there is one).</summary>
	public static ShopResultPopupWindow Popup()
	{
		// The wait ends at the first popup that appears.
		Net.Until(() => Live<ShopResultPopupWindow>().Length > 0);
		return Live<ShopResultPopupWindow>()[0];
	}

	/// <summary>Every open popup closed.</summary>
	public static void Close()
	{
		foreach (ShopResultPopupWindow window in Live<ShopResultPopupWindow>())
			window.pushActBtn();
		// The wait lasts until every popup has really gone, not just until the buttons are
		// pressed.
		Net.Until(() => Live<ShopResultPopupWindow>().Length == 0);
	}

	public static T Field<T>(object owner, string name)
	{
		// Non-public fields are included. A wrong name makes GetField return null, and GetValue
		// then throws a NullReferenceException.
		return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
	}

	public static string Label(object owner, string name)
	{
		return Field<UILabel>(owner, name).text;
	}

	/// <summary>What the game logs while this runs.</summary>
	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		// Console output goes to the StringWriter while the action runs. The finally block
		// restores it even when the action throws.
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	/// <summary>The sound manager's volume for this player (its channels' sources: a clip's own volume is 1).</summary>
	public static float Volume(CybeVex.SoundPlayerType player)
	{
		// PlayerDatas is a non-public property, so it is read through reflection.
		object datas = typeof(CybeVex.SoundManager).GetProperty("PlayerDatas", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(CybeVex.SoundManager.Instance);
		// The indexer is reached as the Item property, with the player type as its key.
		object data = datas.GetType().GetProperty("Item").GetValue(datas, new object[] { player });
		// The private volume field holds the player's volume.
		return Field<float>(data, "volume");
	}
}
