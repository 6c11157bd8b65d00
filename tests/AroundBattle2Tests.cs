// Around a normal battle (Game scene): no exception while it is fought, the result screen after a clear (drops,
// exp, level up, following the helper), continue after a defeat, giving up from the game menu, the battle resumed
// after the app was killed; driven as the player drives them (the handlers wired to buttons, taps).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Helpers shared by the tests below: the battle's entry, the captured log and the component a
/// wired button reaches.
/// </summary>
static class Around2
{
	/// <summary>The game's log while the test runs (exceptions the engine caught are logged there).</summary>
	public static StringWriter Log;
	static TextWriter s_console;

	/// <summary>Stage.Enter with the first helper the server offers, not yet followed, the game's log kept from the battle's start.</summary>
	public static GameServer.User Enter(int area, int number, int masterId, Action<GameServer.User> setup = null, bool autoPlay = true)
	{
		Log = new StringWriter();
		// Only the first call keeps the console, so Done restores the real one even after several
		// Enters.
		s_console = s_console ?? Console.Out;
		// Synchronized, so lines written from other threads do not interleave in the captured log.
		Console.SetOut(TextWriter.Synchronized(Log));
		GameServer.User me = Stage.Enter(area, number, masterId, autoPlay, setup, false);
		// What loading and setup logged is dropped, so Exceptions covers the battle alone.
		Log.GetStringBuilder().Clear();
		return me;
	}

	/// <summary>The exceptions logged since the battle began.</summary>
	public static string[] Exceptions()
	{
		// Only lines that begin with "Exception:" count; warnings and errors logged otherwise do
		// not fail a test.
		return Log.ToString().Split('\n').Where(l => l.StartsWith("Exception:")).ToArray();
	}

	/// <summary>The team defeated on stage 2-10: the continue window waits for an answer.</summary>
	public static ContinueMenu Defeated(Action<GameServer.User> setup = null)
	{
		Enter(2, 10, 22, setup);
		Stage.Until(InGameManager.E_PHASE.CONTINUE, 30 * 600);
		var menu = Stage.Field<ContinueMenu>(InGameManager.Instance, "m_Continue");
		// State 2 is the continue window waiting for yes or no, as the tests below tap it only
		// then.
		Net.Until(() => Stage.Field<int>(menu, "m_State") == 2, 300);
		return menu;
	}

	/// <summary>The live component of this type (the n-th), as a button wired to it reaches it.</summary>
	public static T Live<T>(int n = 0) where T : Component
	{
		// The order is whatever FindObjectsOfType yields, so n is only reliable when there is a
		// single live instance.
		return UnityEngine.Object.FindObjectsOfType<T>()[n];
	}

	/// <summary>The log back on the console.</summary>
	public static void Done()
	{
		Console.SetOut(s_console);
	}
}

public class AroundBattle2Tests
{
	[Fact]
	public void AClearShowsTheDropsExpAndLevelUpFollowsTheHelperAndGoesBackToTheMenu()
	{
		// 50 exp, the enemies' kinds seen already (a new kind's status view opens on the drop clip's event, not here)
		GameServer.User me = Around2.Enter(1, 1, 3, u => { u.Exp = 50; u.Seen.AddRange(new[] { 1, 2, 3 }); });
		// Done runs in finally, so a failed assert still gives the console back to the next test.
		try
		{
			Assert.Equal(1, CommonDataManager.Instance.m_UserData.m_LV);
			string helperId = CommonDataManager.Instance.m_FriendData.M_selectFriendData.m_UserId;
			Stage.Until(InGameManager.E_PHASE.GAME_END, 30 * 900);
			GameResultFrame result = InGameManager.Instance.gameResultFrame;
			// the clear's tips window closed, then the result: the level-up window (tapped), the dropped unit and item, the follow window
			Around.PlayUntil(() => result.m_FriendWindow.textMesh.text == "フォローしますか？", 30 * 120);
			// The clear's 60 exp on top of the 50 set above gives the 110 checked at the end,
			// enough to move level 1 to 2.
			Assert.Equal(60, result.ClearData.m_GetExp);
			Assert.Equal(2, CommonDataManager.Instance.m_UserData.m_LV);
			Assert.StartsWith("レベルが1から2になりました", result.m_LvUpWindowAnim.GetComponentInChildren<TextMesh>().text);
			Assert.Equal(new[] { ItemDropObject.Type.MONSTER }, result.m_DispDropUnits.Select(d => d.type));
			Assert.Equal(new[] { ItemDropObject.Type.MOMONGA }, result.m_DispDropItems.Select(d => d.type));
			Assert.Equal(3, result.m_DispDropUnits[0].Id);
			// The dropped momonga item shows up as a single item on the user's first momonga on
			// the server side.
			Assert.Equal(1, me.Momongas.Single(m => m.Id == GameServer.FirstMomonga).Items.Sum());
			Assert.Contains(me.Units, u => u._01 == 3);

			// Following the helper happens only on yes, and the helper's id was read before the
			// battle to check it here.
			Stage.Tap(result.m_FriendWindow, "OnTapYes");
			Around.PlayUntil(() => EngineHost.SceneName == ScenesName.Quest, 30 * 60);
			Assert.Contains(helperId, me.Follows);
			Assert.Equal(110, me.Exp);
			Assert.Empty(Around2.Exceptions());
		}
		finally
		{
			Around2.Done();
		}
	}

	[Fact]
	public void ADefeatContinuesForFiveStonesWithTheTeamHealed()
	{
		GameServer.User me = null;
		try
		{
			ContinueMenu menu = Around2.Defeated();
			me = Stage.Me;
			Assert.Equal(0, DeckData.Instance.curHp);
			// The poison is set just before the continue so the assert below shows the continue
			// clears it.
			PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.POISON_FIELD, me.Id, 3);
			Stage.Tap(menu, "ContinueYES");
			Net.Until(() => Stage.Field<int>(menu, "m_State") == -1, 300);
			Assert.True(menu.IsToContinue());
			Assert.Equal(DeckData.Instance.totalHp, DeckData.Instance.curHp);
			// the continue lifts the poison with the rest of the ailments
			Assert.False(PlayerStatusAilement.Instance.baseData[(int)PlayerStatusAilement.STATUS.POISON_FIELD].enabled);
			// Five stones spent leave 25, both on the server and in the client's copy.
			Assert.Equal(25, me.FreeStones);
			Assert.Equal(25, CommonDataManager.Instance.m_UserData.m_WebMonney);
			Net.Until(() => InGameManager.Instance.NowPhase == InGameManager.E_PHASE.PLAY, 600);
			Assert.Empty(Around2.Exceptions());
		}
		finally
		{
			Around2.Done();
		}
	}

	[Fact]
	public void WithoutFiveStonesTheContinueOffersThePurchaseWhichBillingLeavesUnpaid()
	{
		try
		{
			// Four stones, one short of the five a continue costs, so yes leads to the purchase
			// offer instead.
			ContinueMenu menu = Around2.Defeated(u => u.FreeStones = 4);
			Stage.Tap(menu, "ContinueYES");
			// "not enough stones: buy some?" yes: the shop's list (/shop/list), a product bought, which billing answers unpaid
			Net.Until(() => Stage.Field<int>(menu, "m_State") == 5, 60);
			// ContinueWindow is itself a ShopResultPopupWindow, so it is excluded to reach the
			// "buy some?" window.
			UnityEngine.Object.FindObjectsOfType<ShopResultPopupWindow>().Single(w => !(w is ContinueWindow)).pushYesBtn();
			Net.Until(() => UnityEngine.Object.FindObjectOfType<PurchaseListItem>() != null, 300);
			Around2.Live<PurchaseListItem>().pushBuyBtn();
			Scene.Frames(90);
			// The unpaid purchase leaves both the stones and the team's zero HP as they were.
			Assert.Equal(4, Stage.Me.FreeStones);
			Assert.Equal(0, DeckData.Instance.curHp);
			// the purchase window closed: the continue window again, then no: the game over
			Around2.Live<PurchaseWindow>().pushCloseBtn();
			Net.Until(() => Stage.Field<int>(menu, "m_State") == 2, 60);
			Stage.Tap(menu, "ContinueNO");
			Stage.Until(InGameManager.E_PHASE.GAME_END, 300);
			Assert.False(menu.IsToContinue());
			Assert.Empty(Around2.Exceptions());
		}
		finally
		{
			Around2.Done();
		}
	}

	[Fact]
	public void TheGameMenuSetsTheSoundVolumesAndGivingUpEndsThePlayBackToTheMenu()
	{
		try
		{
			// autoPlay off, so the battle waits for the player and the menu can be opened.
			Around2.Enter(1, 1, 3, null, false);
			GameServer.User me = Stage.Me;
			GameMenu menu = InGameManager.Instance.CardMan.m_GameMenu;
			menu.DispStart();
			Assert.True(menu.isMenu());

			// options: the BGM slider moved, kept in the settings and given to the sound players; closed back to the menu
			Stage.Tap(menu, "Option");
			InGameSoundVolumeWindow sound = InGameSoundVolumeWindow.Instance;
			Assert.True(sound.isOpened);
			sound.m_BGMSlider.value = 0.25f;
			sound.valueChangeBGM();
			Assert.Equal(0.25f, CommonDataManager.Instance.m_SystemData.BgmVolume);
			// The sound players' volumes sit behind a non-public property, read by reflection to
			// check the slider reached them.
			var players = (Dictionary<CybeVex.SoundPlayerType, CybeVex.SoundPlayerData>)typeof(CybeVex.SoundManager)
				.GetProperty("PlayerDatas", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(CybeVex.SoundManager.Instance);
			Assert.Equal(0.25f, players[CybeVex.SoundPlayerType.Bgm].volume);
			sound.Close();

			// give up, yes: /dungeon/fail ends the play, back to the main menu
			Stage.Tap(menu, "Giveup");
			Stage.Tap(WindowManager.Instance, "OnTapYes");
			Net.Until(() => EngineHost.SceneName == ScenesName.MainMenu, 600);
			// PlayingStage at 0 shows the server ended the play, not just the client leaving the
			// scene.
			Assert.Equal(0, me.PlayingStage);
			Assert.True(DungeonKPI.isGiveup);
			Assert.Empty(Around2.Exceptions());
		}
		finally
		{
			Around2.Done();
		}
	}

	[Fact]
	public void ABattleKilledMidFightComesBackAtTheNextStartAsItsLastSavePointLeftIt()
	{
		try
		{
			// a fresh app (the resume's statics as a new process has them: its writer not started), then stage 2-10 fought to
			// its second turn's cards: the turn's save point written (the writer runs every 0.1 s)
			Action freshStatics = () =>
			{
				foreach (var (name, value) in new (string, object)[] { ("isCalledUpdate", false), ("needsWriteData", false), ("isStopSave", false),
					("previousSavePoint", ResumeDataManager.SavePoint.NONE), ("localData", new ResumeDataManager.ResumeData()) })
					typeof(ResumeDataManager).GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, value);
				ResumeDataManager.globalData = new ResumeDataManager.ResumeData();
				ResumeDataManager.ResetBool();
			};
			// Run before the first battle too, so both runs start from the same statics and only
			// the saved data differs.
			freshStatics();
			Around2.Enter(2, 10, 22);
			Stage.Until(InGameManager.E_PHASE.ATTACK, 30 * 300);
			Stage.Until(InGameManager.E_PHASE.PLAY, 30 * 300);
			Scene.Frames(10);
			int wave = StageManager.Instance.CurWaveId;
			int[] enemyHp = StageManager.Instance.CurEnemyDatas.Select(e => e.curHp).ToArray();
			int hp = DeckData.Instance.curHp;
			// At least one enemy hurt but alive, so a fresh start of the wave could not pass the
			// checks after the resume.
			Assert.Contains(enemyHp, h => h > 0 && h < StageManager.Instance.CurEnemyDatas[0].maxHp);

			// the app killed (its objects and statics gone, its saved data kept) and started again: the title goes back into the battle
			EngineHost.Reset();
			freshStatics();
			PlayerScenes.Register(ScenesName.Boot);
			EngineHost.LoadScene(ScenesName.Boot);
			Net.Until(() => Application.loadedLevelName == ScenesName.Title && TitleMain.Instance != null && NetworkManager.Instance.IsReady);
			// Frames for the title to settle before its start button is pushed.
			Scene.Frames(90);
			TitleMain.Instance.pushStartBtn();
			Net.Until(() => Application.loadedLevelName == ScenesName.Game && InGameManager.Instance != null, 1500);
			Assert.True(ResumeDataManager.isResume);
			Stage.Until(InGameManager.E_PHASE.PLAY, 30 * 120);
			Assert.Equal(wave, StageManager.Instance.CurWaveId);
			Assert.Equal(enemyHp, StageManager.Instance.CurEnemyDatas.Select(e => e.curHp));
			// afterHp restored equal to curHp, so no pending damage is replayed on the resumed
			// turn.
			Assert.Equal(enemyHp, StageManager.Instance.CurEnemyDatas.Select(e => e.afterHp));
			Assert.Equal(hp, DeckData.Instance.curHp);
			Assert.Empty(Around2.Exceptions());
		}
		finally
		{
			Around2.Done();
		}
	}
}
