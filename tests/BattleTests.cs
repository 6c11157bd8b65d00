// The card battle (Game scene): entered from the title's first run as the player enters it (dungeon start,
// then the scene), played by the game's own auto-play, and the rules it rests on.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

static class Battle
{
	/// <summary>A handler called on the live component, as a wired button (or the player's --call) does.</summary>
	public static void Call(Type type, string method)
	{
		Component target = EngineHost.Find(type);
		Assert.NotNull(target);
		// Invoked with no arguments, so the method must take none.
		type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
	}

	/// <summary>A new user through the title's first run into the Game scene (the tutorial's first stage, from /dungeon/start).</summary>
	public static void Enter()
	{
		Net.Scene(ScenesName.Boot);
		Net.Until(() => EngineHost.Find(typeof(TitleMain)) != null && EngineHost.Idle, 900);
		Call(typeof(TitleMain), "pushStartBtn");
		Net.Until(() => EngineHost.Find(typeof(PolicyWindow)) != null, 900);
		// Each window is given 60 frames after it appears before its OK handler is called.
		Scene.Frames(60);
		Call(typeof(PolicyWindow), "OnPushBtn_OK");
		Net.Until(() => EngineHost.Find(typeof(TitleTutorialNameInput)) != null, 900);
		Scene.Frames(60);
		// The name is written straight into the private input label, the way typing would fill it.
		var label = (UILabel)typeof(TitleTutorialNameInput).GetField("m_InputNameLabel", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(EngineHost.Find(typeof(TitleTutorialNameInput)));
		label.text = "Momo";
		Call(typeof(TitleTutorialNameInput), "OnPushBtn_OK");
		Net.Until(() => EngineHost.Find(typeof(TitleTutorialPartnerSelect)) != null, 900);
		Scene.Frames(60);
		Call(typeof(TitleTutorialPartnerSelect), "OnClickPartner_G");
		Net.Until(() => EngineHost.Find(typeof(TitleTutorialPartnerConfirm)) != null, 900);
		Scene.Frames(60);
		Call(typeof(TitleTutorialPartnerConfirm), "OnPushBtn_OK");
		Net.Until(() => EngineHost.SceneName == ScenesName.Game && InGameManager.Instance != null, 900);
		// the tutorial's opening story: skipped
		Net.Until(() => InGameManager.Instance.NowPhase == InGameManager.E_PHASE.OPENING_SCENARIO, 900);
		Call(typeof(ScenarioManager), "TouchSkip");
	}
}

public class BattleTests
{
	[Fact]
	public void BattleFromDungeonStartClearsTheFirstWaveAndAdvances()
	{
		Battle.Enter();
		// the waves and enemies come from the dungeon start reply
		Assert.Equal(3, DungeonNetWork.GetDungeonStart_DATA.m_WaveList.Select(w => w.m_WaveNum).Distinct().Count());
		Net.Until(() => InGameManager.Instance.NowPhase == InGameManager.E_PHASE.PLAY, 1800);
		EnemyData first = StageManager.Instance.CurEnemyDatas.Single();
		Assert.Equal(1, StageManager.Instance.CurWaveId);

		// the game's own auto-play takes field cards; the units they call attack until the wave falls
		EnemySkillCheck_Window.Instance.toggle_AutoPlay.value = true;
		Net.Until(() => StageManager.Instance.CurWaveId == 2, 6000);
		Assert.False(first.isAlive);
		// the second wave: the reply's two enemies
		Net.Until(() => StageManager.Instance.CurEnemyDatas.Count == 2, 600);
		Assert.True(DeckData.Instance.HpRate > 0f);
	}

	[Theory]
	[InlineData(5, 6, true)]
	[InlineData(5, 4, true)]
	[InlineData(1, 13, true)]
	[InlineData(13, 1, true)]
	[InlineData(1, 2, true)]
	[InlineData(5, 7, false)]
	[InlineData(5, 5, false)]
	[InlineData(2, 13, false)]
	public void FieldCardTakenOnlyOneUpOrDownWithKingAndAceJoined(int top, int field, bool taken)
	{
		Assert.Equal(taken, InGameCardManager.IsNext(top, field));
	}
}
