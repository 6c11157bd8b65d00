// The card battle played to its end: a user past the tutorial enters a normal stage as the quest confirm does
// (stage and helper picked, dungeon start, asset bundles, MainMenu.PlayStage), the game's own auto-play (the
// debug window's toggle, turned on by the test) fights it to a clear or a defeat; then the rules it rests on.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

static class Stage
{
	public static GameServer.User Me
	{
		// The server's record for the user the client is logged in as. Single throws if there is
		// none.
		get { return Net.Server.Users.Single(u => u.Id == NetworkManager.Instance.Auth.UserId); }
	}

	/// <summary>
	/// A returning user (tutorial done, the three partners in deck 0; what else <paramref name="setup"/> sets on the server before
	/// login) logs in and starts a normal stage (area, number, master id) as the quest confirm does, with a followed helper
	/// (2000001) or the first helper the server offers, not yet followed; the game's auto-play fights when asked.
	/// </summary>
	public static GameServer.User Enter(int area, int number, int masterId, bool autoPlay = true, Action<GameServer.User> setup = null, bool followedHelper = true)
	{
		Net.Scene(ScenesName.Boot);
		Net.Until(() => Application.loadedLevelName == ScenesName.Title && TitleMain.Instance != null && NetworkManager.Instance.IsReady);
		Scene.Frames(90);
		GameServer.User me = Me;
		// Everything set on the server user must come before pushStartBtn, since the login made
		// there reads it.
		me.TutorialProgress = 99;
		me.PolicyAccepted = true;
		me.Units.Clear();
		foreach (int unit in new[] { 41, 84, 127 })
			me.Units.Add(new NwDataPlayerUnit { _00 = (me.Units.Count + 1).ToString(), _01 = unit, _02 = 1, _06 = "2000-01-01 00:00:00" });
		me.Decks.Clear();
		me.Decks.Add(new NwDataPlayerDeck { _00 = 0, _01 = "1", _02 = "2", _03 = "3", _04 = "0", _05 = "0" });
		if (setup != null)
			setup(me);
		TitleMain.Instance.pushStartBtn();
		Net.Until(() => Application.loadedLevelName == ScenesName.MainMenu, 1500);
		Scene.Frames(30);

		// what the quest menus fetch and set (SubMenu_ADV2_StageSelect: the helpers' list, which a suspended play keeps; SubMenu_ADV3_Friend), then SubMenu_ADV4_Confirm.CnnectWait
		bool listed = false;
		// The rental list is fetched first. Without a followed helper, M_FriendDataS[0] is taken
		// from this list.
		new RentalNetWork().StartNwCmd_RentalList(r => listed = true);
		Net.Until(() => listed);
		var stage = CommonDataManager.Instance.m_StageData;
		stage.m_AreaType = CommonDataManager.AreaType.Normal;
		stage.m_SelectArea = area;
		stage.m_SelectStage = number;
		stage.m_SelectStageMasterId = masterId;
		CommonDataManager.Instance.SetRental_NetWorkUpdate();
		var friends = CommonDataManager.Instance.m_FriendData;
		var helper = followedHelper ? new CommonDataManager.cls_oneFriendData("2000001", "Helper", 10, "1", 84, 5, "2000-01-01 00:00:00", 1) : friends.M_FriendDataS[0];
		// The friend list is cut to the one helper, and it is selected at index 0.
		friends.M_FriendDataS.Clear();
		friends.M_FriendDataS.Add(helper);
		friends.M_selectFriendNo = 0;
		friends.M_selectFriendData = helper;
		bool loaded = false;
		// loaded turns true only after the dungeon start reply and then the asset bundle load, so
		// the wait below covers both.
		new DungeonNetWork().StartNwCmdDungeonStart((int)stage.m_AreaType, area, masterId, helper.m_UserId, CommonDataManager.Instance.M_SelectDeck, 0, r =>
		{
			Assert.Equal(NetworkError.NoError, r.Error);
			stage.m_DATA = DungeonNetWork.GetDungeonStart_DATA;
			AssetBundleManager.Instance.LoadAssetBundle(e => loaded = true);
		});
		Net.Until(() => loaded);
		// The flag is static, so it is reset here in case an earlier battle in the same process
		// left it set.
		CommonTutorialManager.isGameTutorial = false;
		UnityEngine.Object.FindObjectOfType<MainMenu>().PlayStage();
		Net.Until(() => Application.loadedLevelName == ScenesName.Game && InGameManager.Instance != null, 300);
		Net.Until(() => InGameManager.Instance.NowPhase == InGameManager.E_PHASE.PLAY, 900);
		// Auto-play is set only once the phase is PLAY. With false, the battle waits at its first
		// turn.
		EnemySkillCheck_Window.Instance.toggle_AutoPlay.value = autoPlay;
		return me;
	}

	/// <summary>Frames until the battle reaches this phase (or leaves the scene).</summary>
	public static void Until(InGameManager.E_PHASE phase, int maxFrames)
	{
		// The scene check comes first, so InGameManager.Instance is not read after the Game scene
		// is gone.
		Net.Until(() => Application.loadedLevelName != ScenesName.Game || InGameManager.Instance.NowPhase == phase, maxFrames);
	}

	/// <summary>A handler wired to a button of the scene, called on its live component.</summary>
	public static void Tap(Component target, string handler)
	{
		// The handler must take no parameters, since it is invoked with none.
		target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
	}

	public static T Field<T>(object owner, string name)
	{
		// Looks up the field on the runtime type only, which unlike Around.Field misses private
		// fields of base classes. A wrong T throws on the cast.
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
	}
}

public class BattlePlayTests
{
	[Fact]
	public void StageOneOneIsClearedWaveByWaveAndTheClearIsSentAndReadBack()
	{
		Stage.Enter(1, 1, 3);
		// While a play is open, the server holds the stage's master id; it goes back to 0 once the
		// play ends.
		Assert.Equal(3, Stage.Me.PlayingStage);
		Assert.Equal(3, StageManager.Instance.GetWaveMax());
		// the dealt field cards lie face up and active (only their back hidden), after the deal and after a draw
		Action fieldCardsShown = () => Assert.All(InGameCardManager.Instance.FieldCardInfos.Where(l => l.card_now != null),
			l => Assert.True(l.card_now.CardObj.gameObject.activeSelf && !l.card_now.CardObj.backCard.gameObject.activeSelf));
		fieldCardsShown();
		int stock = InGameCardManager.Instance.GetStockCardsArray().Length;
		// Waits for the stock to shrink, that is, for one draw, for up to 30 * 60 frames.
		Net.Until(() => InGameCardManager.Instance.GetStockCardsArray().Length < stock, 30 * 60);
		Scene.Frames(30);
		fieldCardsShown();

		Stage.Until(InGameManager.E_PHASE.GAME_END, 30 * 900);
		Assert.False(StageManager.Instance.IsNextWave());
		Assert.All(StageManager.Instance.CurEnemyDatas, e => Assert.False(e.isAlive));
		Assert.True(DeckData.Instance.curHp > 0);
		// /dungeon/clear answered: the play ended on the server, the reply read back, the stage marked cleared
		Net.Until(() => Stage.Me.PlayingStage == 0, 300);
		// A version above 0 means the clear reply has been read back into the result frame.
		Net.Until(() => InGameManager.Instance.gameResultFrame.ClearData.m_Version > 0, 300);
		Assert.Equal(GameResultFrame.Money_get, InGameManager.Instance.gameResultFrame.ClearData.m_DropMoney);
		Assert.Equal(1, CommonDataManager.Instance.m_StageData.m_NormalStage_DATA.Single(s => s._00 == 3)._05);

		// the clear's tips window (then the result, GameResultFrame)
		Net.Until(() => EffectController.Instance.m_TipsWindow.gameObject.activeInHierarchy, 600);
		Assert.NotEqual("", EffectController.Instance.m_TipsWindow.m_Tips.text);
	}

	[Fact]
	public void AHardStageDefeatsTheTeamAndTheFailIsSent()
	{
		Stage.Enter(2, 10, 22);
		Stage.Until(InGameManager.E_PHASE.CONTINUE, 30 * 600);
		Assert.Equal(0, DeckData.Instance.curHp);
		Assert.Equal(22, Stage.Me.PlayingStage);

		// the continue window's "no": /dungeon/fail ends the play
		var menu = Stage.Field<ContinueMenu>(InGameManager.Instance, "m_Continue");
		// ContinueNO is called only once the menu's state has reached 2.
		Net.Until(() => Stage.Field<int>(menu, "m_State") == 2, 300);
		Stage.Tap(menu, "ContinueNO");
		Stage.Until(InGameManager.E_PHASE.GAME_END, 300);
		Net.Until(() => Stage.Me.PlayingStage == 0, 300);

		// the game over's tips window, closed: back to the quest menu
		Net.Until(() => EffectController.Instance.m_TipsWindow.gameObject.activeInHierarchy, 600);
		Stage.Tap(EffectController.Instance.m_TipsWindow, "onTapBack");
		Net.Until(() => Application.loadedLevelName == ScenesName.Quest, 600);
	}
}

/// <summary>A battle of stage 1-1 at its first turn (no auto-play), its units and enemy at hand for the rules' tests.</summary>
public class BattleTable
{
	/// <summary>
	/// As a class fixture, this one battle is shared by every test in BattleRulesTests. Each test
	/// must therefore set the enemy it needs and undo any change it makes.
	/// </summary>
	public BattleTable()
	{
		Stage.Enter(1, 1, 3, false);
	}

	public CardData Red { get { return SkillManager.Instance.GetCardData(0); } }

	/// <summary>The wave's enemy, of this element and defence, with HP to spare.</summary>
	public EnemyData Enemy(EnemyMaster.Element element, int defense)
	{
		EnemyData enemy = StageManager.Instance.CurEnemyDatas[0];
		enemy.m_EnemyMasterDATA.m_Element = (int)element;
		enemy.defense = defense;
		// 100000 HP keeps the enemy alive through every test's hits.
		enemy.maxHp = enemy.curHp = 100000;
		return enemy;
	}
}

/// <summary>The rules a turn rests on, through the game's own classes in a live battle.</summary>
public class BattleRulesTests : IClassFixture<BattleTable>
{
	readonly BattleTable m_table;

	public BattleRulesTests(BattleTable table)
	{
		m_table = table;
	}

	int NormalAttack(EnemyMaster.Element element, int defense, bool critical)
	{
		CardData red = m_table.Red;
		EnemyData enemy = m_table.Enemy(element, defense);
		red.SetCritical(critical);
		// Damage is read from the first and only target's damage_last.
		return BattleLogic.Instance.Attack(0, new[] { enemy }, false, red.CharaParam, ActiveSkillState.NormalAttackType.ONE)[0].damageC.damage_last;
	}

	[Fact]
	public void ANormalAttackIsDoubledOnTheWeakElementHalvedOnTheStrongRaisedByACriticalAndLessenedByDefence()
	{
		CardData red = m_table.Red;
		Assert.Equal(CharaMaster.Element.Fire, red.CharaParam.element);
		int atk = red.GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER);

		// Worked numbers with atk 30: Fire 30, Wind 60, Water 15, defence 10 gives 20, and defence
		// of atk + 50 gives 1. The last shows damage does not drop below 1.
		Assert.Equal(atk, NormalAttack(EnemyMaster.Element.Fire, 0, false));
		Assert.Equal(atk * 2, NormalAttack(EnemyMaster.Element.Wind, 0, false));
		Assert.Equal(atk / 2, NormalAttack(EnemyMaster.Element.Water, 0, false));
		Assert.Equal(Mathf.FloorToInt(atk * BattleLogic.criticalDamageRate), NormalAttack(EnemyMaster.Element.Fire, 0, true));
		Assert.Equal(atk - 10, NormalAttack(EnemyMaster.Element.Fire, 10, false));
		Assert.Equal(1, NormalAttack(EnemyMaster.Element.Fire, atk + 50, false));
		// The critical flag is cleared again because the card is shared with the other tests.
		red.SetCritical(false);
	}

	[Fact]
	public void AnActiveSkillHitsForSkillPowerTimesItsValueWithItsOwnElement()
	{
		CardData red = m_table.Red;
		SkillMaster.Param skill = red.SkillParam;
		Assert.Equal(SkillMaster.Element.Fire, skill.element);
		int sp = red.GetCorrectDamageSource(CardData.DamageSrcType.SKILLPOWER);

		m_table.Enemy(EnemyMaster.Element.Wind, 0);
		Assert.Equal(Mathf.FloorToInt(sp * 2f * skill.value), BattleLogic.Instance.SkillAttack(red).Single().damageC.damage_last);
		m_table.Enemy(EnemyMaster.Element.Water, 5);
		BattleLogic.AttackInfo hit = BattleLogic.Instance.SkillAttack(red).Single();
		// Defence is taken off after the element rate, the skill value and the floor. For example,
		// sp 40 with value 1.5 on Water gives floor(30) - 5 = 25.
		Assert.Equal(Mathf.FloorToInt(sp * 0.5f * skill.value) - 5, hit.damageC.damage_last);
	}

	[Fact]
	public void AnEnemySkillHitsForItsRateOfTheEnemysAttackAndPoisonsThePlayerForItsTurns()
	{
		EnemyData enemy = m_table.Enemy(EnemyMaster.Element.Fire, 0);
		int atk = enemy.GetATK(enemy.e_data.GetTiming());

		// Skill types 1 and 2 are the enemy's first and second skills, cast from their numbers.
		EnemySkillManager.SkillExecutionData attack = EnemySkillManager.Instance.SkillEnemy_First(enemy, (EnemySkillManager.SkillType)1);
		Assert.Equal(atk, attack.damage_player);
		Assert.False(PlayerStatusAilement.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_FIELD));

		EnemySkillManager.SkillExecutionData fang = EnemySkillManager.Instance.SkillEnemy_First(enemy, (EnemySkillManager.SkillType)2);
		Assert.Equal(atk / 2, fang.damage_player);
		Assert.True(PlayerStatusAilement.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_FIELD));
		Assert.Equal(2, PlayerStatusAilement.Instance.GetTurnLeft(PlayerStatusAilement.STATUS.POISON_FIELD));
		// The poison's value is a tenth of the enemy's attack, checked to 3 decimals.
		Assert.Equal(atk * 0.1f, PlayerStatusAilement.Instance.GetAilementValue(PlayerStatusAilement.STATUS.POISON_FIELD), 3);
	}

	[Fact]
	public void PoisonCostsHpAtEachFieldDrawUntilItsTurnsEndAndAStunnedEnemyCountsAsAiling()
	{
		PlayerStatusAilement ailement = PlayerStatusAilement.Instance;
		ailement.Set(PlayerStatusAilement.STATUS.POISON_FIELD, CommonDataManager.Instance.m_UserID, 2, false, 12f);
		int hp = DeckData.Instance.curHp;
		int damage = ailement.damage_poison_field;
		Assert.True(damage > 0);
		ailement.ExecAction_Draw_Field();
		// The 60 frames let the HP change from the draw land before it is read.
		Scene.Frames(60);
		Assert.Equal(hp - damage, DeckData.Instance.curHp);

		// two turns left, then its last turn (0 left), then it ends
		for (int turn = 0; turn < 2; turn++)
		{
			ailement.ReduceTurn(PlayerStatusAilementMaster.CountDownTiming.START_PLAYER_TURN);
			Assert.True(ailement.IsAilement(PlayerStatusAilement.STATUS.POISON_FIELD));
		}
		// Two turns left means it survives two countdowns and ends on the third.
		ailement.ReduceTurn(PlayerStatusAilementMaster.CountDownTiming.START_PLAYER_TURN);
		Assert.False(ailement.IsAilement(PlayerStatusAilement.STATUS.POISON_FIELD));

		// the enemy side: a stun is an ailment (IsAnyAilement) until it counts down
		EnemyData enemy = m_table.Enemy(EnemyMaster.Element.Fire, 0);
		Assert.False(enemy.statusAilement.IsAnyAilement);
		enemy.statusAilement.SetAilement(EnemyStatusAilement.STATUS.STUN, default(SkillManager.SkillType), m_table.Red, 1);
		Assert.True(enemy.statusAilement.IsAnyAilement);
		enemy.statusAilement.CountDown();
		Assert.False(enemy.statusAilement.IsAnyAilement);
	}

	[Fact]
	public void TheLeadersSkillCutsTheDamageThePlayerTakes()
	{
		Assert.Equal(1, m_table.Red.CharaParam.id_leaderSkill);
		LeaderSkillManager.Instance.EntryPoint_LeaderSkill_Refresh(LeaderSkillManager.CorrectionPhase.FIRST);
		EnemyData enemy = m_table.Enemy(EnemyMaster.Element.Fire, 0);
		// With leader skill 1 refreshed, a hit of 100 comes to 70.
		Assert.Equal(70, LeaderSkillManager.DamageToPlayer(EnemySkillManager.Instance.GetMasterData(1), 100, enemy));
	}

	[Fact]
	public void TheStockIsShuffledTheSameWayFromTheSameSeed()
	{
		InGameCardManager cards = InGameCardManager.Instance;
		Func<int, int[]> deal = seed =>
		{
			// The seed is static and set before each reset, so the same seed deals the same order.
			// A different seed reorders the same indexes.
			UserRandom.seed = seed;
			cards.ResetStockIndex();
			return Stage.Field<System.Collections.Generic.List<int>>(cards, "index_stock").ToArray();
		};
		int[] first = deal(7);
		Assert.True(first.Length > 10);
		Assert.Equal(first, deal(7));
		Assert.NotEqual(first, deal(8));
		Assert.Equal(first.OrderBy(i => i), deal(8).OrderBy(i => i));
	}
}
