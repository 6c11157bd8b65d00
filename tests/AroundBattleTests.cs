// Around the battle (Game scene): the tutorial battle, the result screen, continue, give up, resume after a
// kill, the story scenes and the HUD, driven as the player drives them (calls on the handlers, taps).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

static class Around
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>The phases that wait for a tap: the result's pages, the story scenes' balloons.</summary>
	static readonly InGameManager.E_PHASE[] Tapped = { InGameManager.E_PHASE.GAME_END, InGameManager.E_PHASE.ENDING_SCENARIO };

	public static object Field(object target, string name)
	{
		// GetField with DeclaredOnly sees only the fields declared on that one type, so the walk
		// up the base types is what finds a private field declared on a parent class.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
			if (f != null)
				return f.GetValue(target);
		}
		// A name found on no type in the chain throws rather than giving null, so a renamed field
		// fails the test at this point.
		throw new ArgumentException(name);
	}

	/// <summary>The game's debug window plays (auto-play) and takes any card (infinite cards), as the player's --set does.</summary>
	public static void AutoPlay()
	{
		// Waits up to 900 frames for the debug window to exist before both toggles are set on it.
		Net.Until(() => EnemySkillCheck_Window.Instance != null, 900);
		EnemySkillCheck_Window.Instance.toggle_AutoPlay.value = true;
		EnemySkillCheck_Window.Instance.toggle_InfiniteCard.value = true;
	}

	/// <summary>
	/// Frames until done, the player answering what the screens wait for: the tips window's back button, a tap
	/// elsewhere (the result's pages, the story's balloons); what was shown in the tutorial's text window is kept.
	/// </summary>
	public static void PlayUntil(Func<bool> done, int maxFrames, List<string> texts = null)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			if (texts != null && InGameTutorialManager.Instance != null)
			{
				var label = (UILabel)Field(InGameTutorialManager.Instance, "label_Tutorial");
				// Each text is kept once and only while its label is shown, so the list holds
				// texts in the order they first appeared. The tutorial test's order check rests on
				// this.
				if (label != null && label.gameObject.activeInHierarchy && !texts.Contains(label.text))
					texts.Add(label.text);
			}
			if (texts != null)
				foreach (ScenarioBalloonObject balloon in UnityEngine.Object.FindObjectsOfType<ScenarioBalloonObject>())
					if (balloon.m_Text.text.Length > 0 && !texts.Contains(balloon.m_Text.text))
						texts.Add(balloon.m_Text.text);
			// Acts only on every 20th frame (i = 19, 39, ...) and only in the Game scene. This
			// leaves the screens frames to settle between taps.
			if (i % 20 == 19 && EngineHost.SceneName == ScenesName.Game && EffectController.Instance != null)
			{
				// The tips window is answered through its back handler and takes priority. A plain
				// tap is sent only when no tips window waits and the phase is one of those in
				// Tapped.
				if (EffectController.Instance.m_TipsWindow.gameObject.activeInHierarchy
					&& EffectController.Instance.m_TipsWindow.retButtonState() == TipsWindow.BUTTONSTATE.BUTTON_NONE)
					Battle.Call(typeof(TipsWindow), "onTapBack");
				else if (InGameManager.Instance != null && Tapped.Contains(InGameManager.Instance.NowPhase))
					EngineHost.Tap();
			}
			EngineHost.Frame();
		}
		// The loop also ends when maxFrames runs out, so done is checked again here.
		Assert.True(done(), "not done after " + maxFrames + " frames");
	}
}

public class AroundBattleTests
{
	[Fact]
	public void TutorialBattleRunsItsScriptToTheEndThenTheResultTheEndingAndTheQuest()
	{
		Battle.Enter();
		// the opening story (the scenario data's first rows): skipped by its button
		Net.Until(() => InGameManager.Instance.NowPhase == InGameManager.E_PHASE.OPENING_SCENARIO, 900);
		Battle.Call(typeof(ScenarioManager), "TouchSkip");
		Around.AutoPlay();
		var texts = new List<string>();
		Around.PlayUntil(() => EngineHost.SceneName == ScenesName.Quest, 30000, texts);

		// the script's texts, in order: the first wave's, the second's (one line after another, the stock, its last card)
		string[] script = { "まずは最前列の場札", "今度は6から順番に", "山札をタップして", "場札に繋がる札が出てくれば" };
		// FindIndex gives the first kept text holding each fragment, or -1 if it was never shown.
		int[] at = script.Select(s => texts.FindIndex(t => t.Contains(s))).ToArray();
		Assert.DoesNotContain(-1, at);
		// The indexes equal their own sorted order only if the fragments appeared in script order.
		Assert.Equal(at.OrderBy(i => i), at);
		// the battle is gone with its scene
		Assert.Null(UnityEngine.Object.FindObjectOfType<InGameManager>());
		// the ending story (its rows for the tutorial's first battle), advanced by taps to its last
		Assert.Contains(texts, t => t.Contains("さあ、冒険に出発しよう！"));
		// the tutorial moved on: the battle's end and the ending scene's, then the stage select
		GameServer.User user = Net.Server.Users.Single(u => u.Name == "Momo" && u.TutorialProgress == 6);
		Assert.Equal(6, user.TutorialProgress);
	}

	[Fact]
	public void PlayerHpDigitsDrawTheCurrentHpOnItsOwnSprites()
	{
		Scene.Fresh();
		var hp = new GameObject("PlayerHpNum").AddComponent<PlayerHpNum>();
		Func<int, SpriteRenderer[]> sprites = n => Enumerable.Range(0, n).Select(i => new GameObject("digit" + i).AddComponent<SpriteRenderer>()).ToArray();
		hp.curHpSprites = sprites(3);
		hp.maxHpSprites = sprites(4);
		hp.numSprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
		hp.slushTrans = new GameObject("slush").transform;
		// The digit counts are private and set by hand: three for the current HP, four for the
		// maximum.
		typeof(PlayerHpNum).GetField("spriteNum_CurHP", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hp, 3);
		typeof(PlayerHpNum).GetField("spriteNum_MaxHP", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hp, 4);

		// Worked example: 1200 fills all four max digits as 1, 2, 0, 0. 57 has two digits for
		// three sprites, so the first sprite is disabled and the number is right-aligned as 5, 7.
		hp.SetNumSprite(57, 1200);
		Assert.Equal(new[] { "1", "2", "0", "0" }, hp.maxHpSprites.Select(s => s.sprite.name));
		Assert.Equal(new[] { false, true, true }, hp.curHpSprites.Select(s => s.enabled));
		Assert.Equal(new[] { "5", "7" }, hp.curHpSprites.Skip(1).Select(s => s.sprite.name));
	}
}
