// The debug and sample screens' jobs, each from its own scene as the player builds it: the samples'
// buttons answered by the server and ad stand-ins, the debug menus changing the values they name, the
// map tool, and a KPI event built from the game's object.
using System;
using System.IO;
using System.Linq;
using Mobage.Ad;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests start from Screens.Load; the reporter's event lists are not reset between tests, so
/// each test counts their length before pressing and skips past it.
/// </summary>
public class DebugTests
{
	[Fact]
	public void NetworkSampleLogsInByItsButtonsAndItsTutorialButtonMovesTheServersProgress()
	{
		Screens.Load("NwSampleMain");
		var sample = UnityEngine.Object.FindObjectOfType<NwSampleMain>();
		// The sample's own busy flag is combined with the network manager's readiness; Press waits
		// on this after each button, so the next button is clicked only once the previous request
		// has finished.
		Func<bool> idle = () => !sample.IsBusy && NetworkManager.Instance.IsReady;
		Net.Until(idle);
		Screens.Press(idle, "新規ユーザーでログイン", "(もう一度確認)新規ユーザーでログイン", "チュートリアル関連、シリアルコード", "チュートリアル更新");

		GameServer.User user = Net.Server.Users.Single(u => u.Id == sample.Auth.UserId);
		Assert.Equal(user.SessionId, sample.Auth.SessionId);
		// The tutorial update button is pressed last, so a progress of 1 comes from that press.
		Assert.Equal(1, user.TutorialProgress);
	}

	[Fact]
	public void LoginSampleMovesItsUserToThisTerminalWithTheTransferIdItMade()
	{
		Screens.Load("LoginSample");
		Scene.Frames(1);
		var setting = NetworkSetting.Instance;
		// Each press waits on what that button produces: a session id after the login, then a
		// transfer id.
		Screens.Press(() => !string.IsNullOrEmpty(setting.Auth.SessionId), "新規ユーザーでログイン");
		// The first session is kept so that the transfer can be seen by a session differing from
		// it.
		string firstSession = setting.Auth.SessionId;
		Screens.Press(() => !string.IsNullOrEmpty(setting.Auth.TransferId), "引き継ぎID取得");
		GameServer.User user = Net.Server.Users.Single(u => u.Id == setting.Auth.UserId);
		Assert.Equal(user.TransferId, setting.Auth.TransferId);

		// The transfer is done when the server has cleared the user's transfer id and the terminal
		// holds a new, non-empty session.
		Screens.Press(() => user.TransferId == "" && setting.Auth.SessionId != firstSession && !string.IsNullOrEmpty(setting.Auth.SessionId), "引き継ぎ実行");
		Assert.Equal(user.SessionId, setting.Auth.SessionId);
		Assert.Equal(user.Password, setting.Auth.UserPassword);
	}

	[Fact]
	public void AdSampleSendsItsAnalyticsEventWithItsPayloadAndRegistersItsProduct()
	{
		Screens.Load("AdSDKSample");
		// Both counts are taken before pressing, so Skip keeps only what these presses add and
		// Single requires exactly one of each.
		int sent = AdEventReporter.SentEvents.Count;
		int products = AdEventReporter.RegisteredProducts.Count;
		Screens.Press(() => true, "AnalyticsEvent", "BillingProduct");

		Assert.Equal("AnalyticsEvent ANALYTICS_SAMPLE userId=12021738 payload={player_grade:1, player_level:10}", AdEventReporter.SentEvents.Skip(sent).Single().ToString());
		Assert.Contains("productId=productId price=0.99 USD", AdEventReporter.RegisteredProducts.Skip(products).Single().ToString());
	}

	[Fact]
	public void HelperSampleSendsItsCustomEventOnlyOnce()
	{
		Screens.Load("HelperAPISample");
		// The first press sends the custom event; the count is taken after it, so the second round
		// adds only the analytics event, while the count over the whole list shows the repeated
		// press sent no second custom event.
		Screens.Press(() => true, "CustomEvent");
		int sent = AdEventReporter.SentEvents.Count;
		Screens.Press(() => true, "CustomEvent", "AnalyticsEvent");

		Assert.Equal(1, AdEventReporter.SentEvents.Count(e => e.ToString().StartsWith("CustomEvent TUTORIAL_COMPLETE userId=u1234567")));
		Assert.StartsWith("AnalyticsEvent ANALYTICS_SAMPLE userId=u1234567", AdEventReporter.SentEvents.Skip(sent).Single().ToString());
	}

	[Fact]
	public void ErrorPopupKpiCarriesTheErrorOfTheResultAndThePlayersCommonFields()
	{
		NetworkManager network = Net.Ready();
		NetworkManager.Result result = null;
		// A transfer id the server does not know yields an error result, which is then passed to
		// the error window callback.
		NwCmdUtil.StartTransfer("NO-SUCH-ID", r => result = r);
		Net.Until(() => result != null);
		// The count is taken after the transfer has finished, so only the popup's event is
		// counted.
		int sent = AdEventReporter.SentEvents.Count;

		NwErrorManager.Instance.cbErrorWindow(result);

		string kpi = AdEventReporter.SentEvents.Skip(sent).Single().ToString();
		Assert.StartsWith("AnalyticsEvent ERROR_CLIENT_POPUP ", kpi);
		Assert.Contains("invite_code:" + network.Auth.UserId + ",", kpi);
		Assert.Contains("err_code:10005, err_msg:transfer id not found, obj:", kpi);
	}

	[Fact]
	public void MainMenuDebugSlidersKeepTheirValuesForTheNextScreen()
	{
		Screens.Load("InMainMenuDebugScreen");
		Scene.Frames(2);
		UILabelSlider third = UnityEngine.Object.FindObjectsOfType<UILabelSlider>().Single(s => s.name == "Slider3");
		// Slider3 is the third slider, which matches index 2 of the static sliderValues.
		third.SetSliderValue(5.5f);
		Scene.Frames(2);
		// The value is checked in the static array after Scene.Fresh, then the reloaded screen's
		// slider is expected to start from it.
		Scene.Fresh();
		Assert.Equal(5.5f, InMainMenuDebugScreen.sliderValues[2], 3);

		Screens.Load("InMainMenuDebugScreen");
		Scene.Frames(2);
		third = UnityEngine.Object.FindObjectsOfType<UILabelSlider>().Single(s => s.name == "Slider3");
		Assert.Equal(5.5f, third.GetSliderValue(), 3);
	}

	[Fact]
	public void DebugButtonOpensTheDebugUiInPlaceOfTheMenusAndClosesIt()
	{
		// No scene is loaded here; the button's root object is made directly.
		var button = Scene.Root<InGameButtonOpenDebug>();
		Scene.Frames(1);
		Assert.False(button.uiDebug.activeSelf);

		button.OpenDebugWindow();
		Assert.True(button.uiDebug.activeSelf);
		Assert.False(button.subMenus.activeSelf);
		button.CloseDebugWindow();
		Assert.False(button.uiDebug.activeSelf);
		Assert.True(button.subMenus.activeSelf);
	}

	[Fact]
	public void MapToolPlacesTheWorldsAreasAndRoutesFromTheMasterAndAddsARoute()
	{
		Screens.Load("MapCreate");
		// After the GUI is shown, the world up button places a single area with one route.
		Screens.Press(() => true, "GUI表示", "ワールド:↑");
		Scene.Frames(2);
		MapAreaObj area = UnityEngine.Object.FindObjectsOfType<MapAreaObj>().Single();
		Assert.Equal(new Vector3(-100, -250, 0), area.transform.localPosition);
		Assert.Equal(new Vector3(-40, -190, 0), area.RootObjs.Single().transform.localPosition);

		Screens.Press(() => true, "ルート追加");
		Assert.Equal(2, area.RootObjs.Count);
	}

	/// <summary>Scenes as the player registers them, and presses of GUI buttons.</summary>
	static class Screens
	{
		/// <summary>A fresh player (new save folder, the server stand-in) on that debug or sample scene.</summary>
		public static void Load(string name)
		{
			// The server address and a save folder named by a new GUID are set first, so each load
			// starts as a new player with no save from an earlier test.
			Environment.SetEnvironmentVariable("GAME_SERVER", Net.Server.Host);
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N")));
			EngineHost.Reset();
			// The named scene is registered first, then every debug scene the player lists is
			// handed to the engine host before loading.
			PlayerScenes.Register(name);
			foreach (var scene in PlayerScenes.DebugScenes())
				EngineHost.RegisterScene(scene.Key, scene.Value);
			EngineHost.LoadScene(name);
		}

		/// <summary>Each button in turn, each once the screen is done with the one before.</summary>
		public static void Press(Func<bool> done, params string[] buttons)
		{
			foreach (string text in buttons)
			{
				EngineHost.Click(text);
				// One frame lets the click start its work before done is polled; with a done of ()
				// => true, this frame is all the wait there is.
				Scene.Frames(1);
				Net.Until(done);
			}
		}
	}
}
