// The start and the title's jobs, from the Boot scene as the player starts the game, against the server stand-in.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>The game started from Boot, on the title with its start button up.</summary>
	static TitleMain Title()
	{
		// All three must hold at once: the title scene loaded, its instance set, and the network
		// manager ready.
		Net.Until(() => Application.loadedLevelName == ScenesName.Title && TitleMain.Instance != null && NetworkManager.Instance.IsReady);
		// Ninety frames run after readiness, so tests act on a title that has been running for a
		// while.
		Scene.Frames(90);
		return TitleMain.Instance;
	}

	/// <summary>The app started again on this device: its saved data kept.</summary>
	static TitleMain Restart()
	{
		EngineHost.Reset();
		// Boot is registered again after Reset and before it is loaded.
		PlayerScenes.Register(ScenesName.Boot);
		EngineHost.LoadScene(ScenesName.Boot);
		return Title();
	}

	static T Live<T>() where T : Component
	{
		// Polls until some object of type T exists, then looks it up again and returns what that
		// second lookup finds.
		Net.Until(() => UnityEngine.Object.FindObjectOfType<T>() != null);
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>A window's label (inspector-wired, private to it): what the player reads, or types into.</summary>
	static UILabel Label(Component window, string label)
	{
		// GetField returns null for a wrong name, so a misspelled label fails here with a
		// NullReferenceException; a field that is not a UILabel fails the cast.
		return (UILabel)window.GetType().GetField(label, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(window);
	}

	static GameServer.User Me
	{
		// Single throws unless exactly one server user has the client's current id.
		get { return Net.Server.Users.Single(u => u.Id == NetworkManager.Instance.Auth.UserId); }
	}

	[Fact]
	public void TheTitleComesUpWithItsMusicLabelsAndStartButton()
	{
		Net.Scene(ScenesName.Boot);
		TitleMain title = Title();
		// the title's music handed to a channel of the sound manager
		Assert.Contains(CybeVex.SoundManager.Instance.GetComponents<AudioSource>(), s => s.clip != null);
		Assert.Equal(NetworkManager.Instance.DisplayClientVersion, title.m_VersionLabel.text);
		Assert.False(title.m_UserIDLabel.gameObject.activeSelf, "the id shows once the policy is accepted");
		Assert.True(title.m_StartBtn.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// Shared start for new-user tests: Boot, start, accept the policy, leaving the name input
	/// next.
	/// </summary>
	static void NewUserUpToTheName()
	{
		Net.Scene(ScenesName.Boot);
		Title().pushStartBtn();
		Live<PolicyWindow>().OnPushBtn_OK();
	}

	[Fact]
	public void NewUserAcceptsThePolicyNamesAndPicksAPartnerThenTheTutorialBattleLoads()
	{
		NewUserUpToTheName();
		var name = Live<TitleTutorialNameInput>();
		Label(name, "m_InputNameLabel").text = "Momo";
		name.OnPushBtn_OK();
		Live<TitleTutorialPartnerSelect>().OnClickPartner_G();
		Live<TitleTutorialPartnerConfirm>().OnPushBtn_OK();

		// A larger wait bound is passed here, since the battle scene loads only after the partner
		// is confirmed.
		Net.Until(() => Application.loadedLevelName == ScenesName.Game, 1500);
		Assert.True(Me.PolicyAccepted);
		Assert.Equal("Momo", Me.Name);
		// Single also checks that exactly one unit was given.
		Assert.Equal(127, Me.Units.Single()._01);
		Assert.Equal(2, Me.TutorialProgress);
	}

	[Fact]
	public void APartnerPastTheFirstThreeGivesTheUnitItsConfirmWindowShows()
	{
		NewUserUpToTheName();
		var name = Live<TitleTutorialNameInput>();
		Label(name, "m_InputNameLabel").text = "Momo";
		name.OnPushBtn_OK();
		Live<TitleTutorialPartnerSelect>().OnClickPartner_P();
		var confirm = Live<TitleTutorialPartnerConfirm>();
		// The master id is taken from the one icon the confirm window shows, before OK, to match
		// it with the unit the server later holds.
		int shown = confirm.GetComponentsInChildren<ListIconTitle>().Single().M_CharaMasterID;
		confirm.OnPushBtn_OK();

		Net.Until(() => Me.Units.Count == 1, 900);
		Assert.Equal(shown, Me.Units.Single()._01);
	}

	[Fact]
	public void ANameStartingWithASpaceIsRefusedAndNotSent()
	{
		NewUserUpToTheName();
		var name = Live<TitleTutorialNameInput>();
		// The name starts with U+3000, the full-width ideographic space.
		Label(name, "m_InputNameLabel").text = "\u3000Momo";
		name.OnPushBtn_OK();
		Live<ShopResultPopupWindow>();
		// Thirty frames after the popup give any request time to arrive, so an empty server name
		// shows that none was sent.
		Scene.Frames(30);

		Assert.Equal("", Me.Name);
		Assert.Null(UnityEngine.Object.FindObjectOfType<TitleTutorialPartnerSelect>());
	}

	[Fact]
	public void AReturningUserLogsInAsTheSavedUserAndGoesOnToTheMainMenu()
	{
		NewUserUpToTheName();
		Live<TitleTutorialNameInput>();
		string id = NetworkManager.Instance.Auth.UserId;
		// Progress and exp are changed on the server side directly; the user count taken next
		// shows that logging in again adds no user.
		Me.TutorialProgress = 99;
		Me.Exp = 130;
		int users = Net.Server.Users.Count();

		TitleMain title = Restart();
		// After the restart the title shows the saved id with an "ID:" prefix.
		Assert.Equal("ID:" + id, title.m_UserIDLabel.text);
		title.pushStartBtn();
		Net.Until(() => Application.loadedLevelName == ScenesName.MainMenu, 1500);
		Assert.Equal(id, NetworkManager.Instance.Auth.UserId);
		Assert.Equal(users, Net.Server.Users.Count());
		Assert.Equal(MainMenu.MenuMode.Quest, MainMenu.NextMenu);
		// level 2 starts at 100 exp and the next at 200: 70 still to go
		Assert.Equal((2, 70), (CommonDataManager.Instance.m_UserData.m_LV, CommonDataManager.Instance.m_UserData.m_NextExp));
	}

	/// <summary>GoToMainMenuFadeWait: where each tutorial step leads after login.</summary>
	[Theory]
	[InlineData(3, ScenesName.Game, 3)]
	[InlineData(6, ScenesName.Quest, 6)]
	[InlineData(11, ScenesName.MainMenu, 11)]
	[InlineData(13, ScenesName.MainMenu, (int)NwCmdTutorialUpdate.PROGRES._END)]
	public void TutorialProgressRoutesTheStart(int progress, string scene, int progressAfter)
	{
		Net.Scene(ScenesName.Boot);
		TitleMain title = Title();
		Me.TutorialProgress = progress;
		Me.PolicyAccepted = true;
		// NextMenu is reset to Non so the Shop check for progress 11 sees only what this start
		// sets.
		MainMenu.NextMenu = MainMenu.MenuMode.Non;

		title.pushStartBtn();
		Net.Until(() => Application.loadedLevelName == scene, 1500);
		// Progress 3, 6 and 11 come back unchanged; 13 is moved to _END.
		Assert.Equal(progressAfter, Me.TutorialProgress);
		if (progress == 11)
			Assert.Equal(MainMenu.MenuMode.Shop, MainMenu.NextMenu);
	}

	[Fact]
	public void TakeoverMovesThisDeviceToTheUserWhoMadeTheId()
	{
		Net.Scene(ScenesName.Boot);
		Title();
		string other = NetworkManager.Instance.Auth.UserId;
		// The transfer id is made for the user whose id was captured above, before the second
		// start from Boot.
		var make = new NwCmdMakeTransfer();
		Assert.Equal(NetworkError.NoError, Net.Send(make).Error);
		string transferId = NetworkManager.Instance.Auth.TransferId;

		Net.Scene(ScenesName.Boot);
		Title().pushTakeOverBtn();
		var window = Live<TitleTakeOverWindow>();
		Label(window, "m_editLabel").text = transferId;
		window.pushFixBtn();
		// The popup's act button confirms the takeover; the wait below ends only when the client's
		// id is the captured one.
		Live<ShopResultPopupWindow>().pushActBtn();
		Net.Until(() => NetworkManager.Instance.Auth.UserId == other);
	}

	[Fact]
	public void AWrongTakeoverIdShowsTheErrorAndKeepsTheUser()
	{
		Net.Scene(ScenesName.Boot);
		Title().pushTakeOverBtn();
		string mine = NetworkManager.Instance.Auth.UserId;
		var window = Live<TitleTakeOverWindow>();
		Label(window, "m_editLabel").text = "NOSUCHID";
		window.pushFixBtn();

		// A wrong id is taken as handled once two result popups exist at the same time.
		Net.Until(() => UnityEngine.Object.FindObjectsOfType<ShopResultPopupWindow>().Length == 2);
		Assert.Equal(mine, NetworkManager.Instance.Auth.UserId);
	}

	/// <summary>A server that answers this path with this result code.</summary>
	static GameServer Failing(string path, NetworkError code)
	{
		var server = new GameServer();
		// Every request on this path throws a Failure carrying the given code and the message
		// "test".
		server.On(path, r => { throw new GameServer.Failure((int)code, "test"); });
		server.Start();
		return server;
	}

	[Fact]
	public void MaintenanceShowsItsWindowWhichGoesBackToTheTitle()
	{
		Net.Scene(ScenesName.Boot, Failing("/login", NetworkError.Maintenance));
		TitleMain first = Title();
		first.pushStartBtn();
		var window = Live<MaintenanceWindow>();
		// The server's failure message appears as the maintenance window's description.
		Assert.Equal("test", Label(window, "m_Description").text);

		window.pushActBtn();
		// Going back to the title is seen as a new TitleMain instance, different from the first.
		Net.Until(() => TitleMain.Instance != null && TitleMain.Instance != first);
	}

	[Fact]
	public void AnOldClientIsToldToUpdateAndANgNameGetsItsWindow()
	{
		Net.Scene(ScenesName.Boot, Failing("/login", NetworkError.InvalidClientVersion));
		Title().pushStartBtn();
		Assert.Equal("Title_UpdateWindow_Title", Live<ShopResultPopupWindow>().m_TitleLabel.text);

		GameServer server = Failing("/name", NetworkError.InvalidInputCharacter);
		Net.Scene(ScenesName.Boot, server);
		Title().pushStartBtn();
		Live<PolicyWindow>().OnPushBtn_OK();
		var name = Live<TitleTutorialNameInput>();
		Label(name, "m_InputNameLabel").text = "Momo";
		name.OnPushBtn_OK();
		Assert.Equal("Option_NameChange_Result_Title", Live<ShopResultPopupWindow>().m_TitleLabel.text);
		Assert.Null(UnityEngine.Object.FindObjectOfType<TitleTutorialPartnerSelect>());
	}

	[Fact]
	public void NoServerShowsTheErrorWhichGoesBackToTheTitle()
	{
		// This server is never started, so the client's login request gets no answer from it.
		var gone = new GameServer();
		Net.Scene(ScenesName.Boot, gone);
		TitleMain first = Title();
		first.pushStartBtn();
		var window = Live<ShopResultPopupWindow>();
		Assert.StartsWith("An unexpected error occurred (", window.m_MainText.text);

		window.pushActBtn();
		Net.Until(() => TitleMain.Instance != null && TitleMain.Instance != first);
	}

	[Fact]
	public void TheSupportMenuShowsTheInformationOpensItsPagesAndClearsTheCache()
	{
		Net.Scene(ScenesName.Boot);
		Title().pushSupportBtn();
		// The items are indexed by ItemMode below, once as many items as ItemMode.Max exist.
		Net.Until(() => UnityEngine.Object.FindObjectsOfType<OptionListItem>().Length == (int)Title_SubMenu_Support.ItemMode.Max);
		OptionListItem[] items = UnityEngine.Object.FindObjectsOfType<OptionListItem>();

		items[(int)Title_SubMenu_Support.ItemMode.Infomation].pushItem();
		var info = Live<Title_SubMenu_Infomation>();
		// The information text is category 0's lines joined by newlines.
		Assert.Equal(string.Join("\n", DataLoader.GetMasterData<InfomationTextMaster>().category[0].m_text), Label(info, "m_Description").text);
		Scene.Frames(60);
		info.pushBackBtn();
		Scene.Frames(60);

		items[(int)Title_SubMenu_Support.ItemMode.Policy].pushItem();
		Assert.True(WebViewManager.Instance.IsOpen);

		items[(int)Title_SubMenu_Support.ItemMode.ClearCache].pushItem();
		// The yes button confirms clearing; the wait ends when a result popup shows the cleared
		// message.
		Live<ShopResultPopupWindow>().pushYesBtn();
		Net.Until(() => UnityEngine.Object.FindObjectsOfType<ShopResultPopupWindow>().Any(w => w.m_MainText.text == "キャッシュをクリアしました。"));
	}
}
