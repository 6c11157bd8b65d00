// The rest of the debug screens' jobs: the battle's KPI as the ad SDK stand-in records it through one clear of
// stage 1-1 (auto-play, the result tapped through), the battle debug window's toggles and skill sliders, and the map tool.
using System;
using System.Collections.Generic;
using System.Linq;
using Mobage.Ad;
using UnityEngine;
using Xunit;

public class Debug2Tests
{
	/// <summary>The analytics events recorded since the given count, as (event id, payload) pairs.</summary>
	static List<KeyValuePair<string, Dictionary<string, string>>> Analytics(int from)
	{
		var list = new List<KeyValuePair<string, Dictionary<string, string>>>();
		// Skipping the first count leaves only the events sent during this test.
		foreach (AdEvent e in AdEventReporter.SentEvents.Skip(from).OfType<AnalyticsEvent>())
		{
			string text = e.ToString();
			// The text reads "AnalyticsEvent ID userId=... payload={k:v, k:v}", so the second word
			// is the id. The +9 skips the 9 characters of "payload={".
			string id = text.Split(' ')[1];
			string payload = text.Substring(text.IndexOf("payload={") + 9).TrimEnd('}');
			// Each pair is split at its first colon, so a value may hold colons. A repeated key
			// makes ToDictionary throw.
			list.Add(new KeyValuePair<string, Dictionary<string, string>>(id, payload.Split(", ").ToDictionary(p => p.Substring(0, p.IndexOf(':')), p => p.Substring(p.IndexOf(':') + 1))));
		}
		return list;
	}

	[Fact]
	public void OneClearSendsTheStageStartEachTurnAndWaveEndAndTheStageEndWithTheBattlesFields()
	{
		int sent = AdEventReporter.SentEvents.Count;
		Stage.Enter(1, 1, 3);
		Stage.Until(InGameManager.E_PHASE.GAME_END, 30 * 900);
		// the clear's tips window, the result's pages, the new unit's status view (opened by the drop clip's event, closed), the follow window (no): taps until the result sends the stage's end
		GameResultFrame result = InGameManager.Instance.gameResultFrame;
		TipsWindow tips = EffectController.Instance.m_TipsWindow;
		// Up to 3000 frames, acting on every 20th. Checks run in order: the tips window, the
		// status view, the follow window's no, then a plain tap.
		for (int i = 0; i < 3000 && !Analytics(sent).Any(e => e.Key == "STAGE_END"); i++)
		{
			if (i % 20 == 19)
			{
				if (tips.gameObject.activeInHierarchy && tips.retButtonState() == TipsWindow.BUTTONSTATE.BUTTON_NONE)
					Stage.Tap(tips, "onTapBack");
				else if (StetasView.Instance.IsOpen)
					StetasView.Instance.ExplanationNegative_Result();
				else if (result.m_FriendWindow.gameObject.activeInHierarchy && result.m_FriendWindow.retButtonState() == FriendWindow.BUTTONSTATE.BUTTON_NONE)
					Stage.Tap(result.m_FriendWindow, "OnTapNo");
				else
					EngineHost.Tap();
			}
			EngineHost.Frame();
		}

		// Events before STAGE_START are dropped, so the list starts at the battle.
		var battle = Analytics(sent).SkipWhile(e => e.Key != "STAGE_START").ToList();
		// Distinct keeps the order of first appearance, so this also checks which kind came first.
		Assert.Equal(new[] { "STAGE_START", "TURN_END", "WAVE_END", "STAGE_END" }, battle.Select(e => e.Key).Distinct());
		Dictionary<string, string> start = battle[0].Value;
		Assert.Equal(NetworkManager.Instance.Auth.UserId, start["invite_code"]);
		Assert.StartsWith(NetworkManager.Instance.Auth.UserId + "_", start["battle_id"]);
		Assert.Equal(new[] { "1", "3", "3", "2000001", "41", "84", "127", "0", "84" },
			new[] { "area_id", "stage_id", "total_waves", "help_uid", "card_id1", "card_id2", "card_id3", "card_id4", "card_id6" }.Select(k => start[k]));
		Assert.All(battle, e => Assert.Equal(start["battle_id"], e.Value["battle_id"]));

		// each wave: cleared (WaveClearStatus), its turns each sent as they ended, the damage given
		var waves = battle.Where(e => e.Key == "WAVE_END").Select(e => e.Value).ToList();
		Assert.Equal(new[] { "1", "2", "3" }, waves.Select(w => w["wave_num"]));
		Assert.All(waves, w => Assert.Equal(((int)Kpi.WaveClearStatus.cleared).ToString(), w["end_type"]));
		Assert.All(waves, w => Assert.True(int.Parse(w["total_damage_give"]) > 0));
		var turns = battle.Where(e => e.Key == "TURN_END").Select(e => e.Value).ToList();
		// One TURN_END per attack turn across all waves.
		Assert.Equal(waves.Sum(w => int.Parse(w["attack_turns"])), turns.Count);
		// The last TURN_END of each wave carries that wave's attack_turns as its attack_turn.
		Assert.Equal(waves.Select(w => w["attack_turns"]), waves.Select(w => turns.Last(t => t["wave_num"] == w["wave_num"])["attack_turn"]));

		// the stage's end, sent by the result: a clear at the last wave, the coins of the clear, the hp left,
		// the followed helper (FriendRequestStatus), and the stage now the highest cleared in the common fields
		Dictionary<string, string> end = battle.Last().Value;
		Assert.Equal("STAGE_END", battle.Last().Key);
		Assert.Equal(new[] { "1", "3", result.ClearData.m_DropMoney.ToString(), DeckData.Instance.curHp.ToString(), ((int)Kpi.FriendRequestStatus.freeRequest).ToString(), "3" },
			new[] { "end_type", "last_wave_num", "coin_gained", "total_hp_left", "friend_request", "max_stage_id" }.Select(k => end[k]));
	}

	[Fact]
	public void BattleDebugWindowsTogglesTappedPickTheEnemiesNextSkillsTheUnitsActiveSkillTheSpeedAndTheFrozenTurn()
	{
		Stage.Enter(1, 1, 3, false);
		EnemySkillCheck_Window window = EnemySkillCheck_Window.Instance;
		var enemySlider = Stage.Field<EnemySkillCheck_SliderObject>(window, "slider_enemySkillID");
		var activeSlider = Stage.Field<ActiveSkillCheck_SliderObject>(window, "slider_activeSkillID");
		// each slider spans the master's skills from 1, and starts at the first
		Assert.Equal(new[] { 1, 2, 1 }, new[] { enemySlider.minSkillID, enemySlider.maxSkillID, enemySlider.GetSkillID() });
		Assert.Equal(new[] { 1, 2, 1 }, new[] { activeSlider.minSkillID, activeSlider.maxSkillID, activeSlider.GetSkillID() });
		// a toggle of the window tapped as README's command does: the scene's wiring calls its handler with the toggle
		Action<int> tap = n => Program.Play(new KeyValuePair<string, string>("--call", "UIToggle#" + n + ".OnClick"));

		// the enemy skill check: each enemy skill is the slider's, which then moves to the next (the strike, then the poison, then round)
		tap(0);
		EnemyData enemy = StageManager.Instance.CurEnemyDatas[0];
		int atk = enemy.GetATK(enemy.e_data.GetTiming());
		Assert.Equal(atk, EnemySkillManager.Instance.SkillEnemy_First(enemy, null).damage_player);
		Assert.False(PlayerStatusAilement.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_FIELD));
		Assert.Equal(atk / 2, EnemySkillManager.Instance.SkillEnemy_First(enemy, null).damage_player);
		Assert.True(PlayerStatusAilement.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_FIELD));
		// Two skills used moves the slider from 1 to 2 and round to 1.
		Assert.Equal(1, enemySlider.GetSkillID());

		// the active skill check: every unit on the table takes the slider's skill, its right button the next one; off, their own again
		tap(1);
		// The right button moves the active slider from skill 1 to skill 2, which the assert below
		// expects to be named as shown.
		activeSlider.OnPressRight(null);
		Scene.Frames(2);
		Assert.All(SkillManager.Instance.GetCurCardDatas(false), c => Assert.Equal("Tidal Wave", c.SkillParam.name));
		// the skills' countdown limits follow (the ready icons lit with each skill's own, as a turn's start does)
		InGameCardManager.Instance.Highlight_ReadySkillIcons();
		tap(1);
		Assert.All(SkillManager.Instance.GetCurCardDatas(false), c => Assert.Equal(c.CharaParam.id_activeSkill, c.SkillParam.id));
		InGameCardManager.Instance.Highlight_ReadySkillIcons();

		// high speed: game time at 3.5 times, and back
		tap(2);
		// Toggling speed sets timeScale to 3.5 and the second toggle brings it back to 1.
		Assert.Equal(3.5f, Time.timeScale);
		tap(2);
		Assert.Equal(1f, Time.timeScale);
		// the enemy turn frozen: a turn counter no longer goes down
		tap(3);
		int turn = enemy.GetTurn();
		enemy.DecTurn();
		Scene.Frames(30);
		// With the freeze on, DecTurn and 30 frames leave the counter as it was.
		Assert.Equal(turn, enemy.GetTurn());

		// the window opens over the option window, and closes
		window.OpenAndClose();
		Assert.NotEqual(Vector3.zero, window.transform.localScale);
		Assert.False(window.inOptionWindow.activeSelf);
		window.OpenAndClose();
		// Closed is a zero scale, not an inactive object.
		Assert.Equal(Vector3.zero, window.transform.localScale);
	}

	[Fact]
	public void MapToolsFirstLoadPlacesTheFirstWorldsAreasWithTheirRoutes()
	{
		// the areas made by the load's first step get their Start (their route list) before the load goes on to their routes
		Net.Scene("MapCreate");
		// The two frames give the areas' Start a run before they are read.
		Scene.Frames(2);
		MapAreaObj[] areas = UnityEngine.Object.FindObjectsOfType<MapAreaObj>().OrderBy(a => a.name).ToArray();
		Assert.Equal(new[] { "Area1", "Area2", "Area3" }, areas.Select(a => a.name));
		// Sorted by name, Area1 to Area3 have 2, 1 and 0 routes.
		Assert.Equal(new[] { 2, 1, 0 }, areas.Select(a => a.RootObjs.Count));
		Assert.Equal(new Vector3(-60, -200, 0), areas[0].RootObjs[1].transform.localPosition);
	}
}
