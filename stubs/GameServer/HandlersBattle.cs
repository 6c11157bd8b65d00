// The game server stand-in's battle answers: /dungeon/start hands the client the plain data it plays a
// stage with (its waves, the enemies' stats, skills and routines), /dungeon/clear and /dungeon/fail end
// the play, /dungeon/fail the stamina; /shop/continuebattle spends a continue's stones; /dungeon/clear adds what the stage dropped and its experience to the
// user's (applstart hands back the level). The battle itself is played by the client.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public partial class User
	{
		/// <summary>The stage being played (its master id), 0 when none.</summary>
		public int PlayingStage;
		/// <summary>The stage being played is the tutorial's battle (its weak waves, no drops).</summary>
		public bool PlayingTutorial;
		/// <summary>The player's experience so far (its level is PlayerExpMaster's row it reaches).</summary>
		public int Exp;
		/// <summary>The normal and event stages cleared (master ids).</summary>
		public List<int> ClearedStages = new List<int>();
	}

	/// <summary>What a wave's enemy carries (the client's drop types: 1 a coin box of its coins, 2 a unit of its kind, 3 a momonga item), and the experience each enemy gives.</summary>
	const int DropCoinBox = 1;
	const int DropUnit = 2;
	const int DropMomongaItem = 3;
	const int DroppedItem = 1;
	const int ExpPerEnemy = 10;

	/// <summary>The stones a continue costs (the client checks that there are enough).</summary>
	const int ContinuePrice = 5;

	/// <summary>Enemy masters the stages use: id (a CharaMaster row for its art), name, element (fire, water, wood).</summary>
	static readonly (int Id, string Name, int Element)[] Enemies = { (1, "Slime", 1), (2, "Goblin", 2), (3, "Golem", 3) };

	/// <summary>Enemy skills: 1 a plain attack on the player; 2 a poison attack (two turns).</summary>
	const int SkillAttack = 1;
	const int SkillPoison = 2;

	/// <summary>Routine 1: attack, attack, poison, again.</summary>
	const int RoutineId = 1;

	/// <summary>Waves of a stage, numbered from 1 (the stage's wave count, _07 of NormalStages).</summary>
	const int Waves = 3;

	partial void AddBattleHandlers()
	{
		On("/dungeon/start", DungeonStart);
		On("/dungeon/clear", DungeonClear);
		// a continue after a defeat, for stones: the client reads the stones left (paid, then free)
		On("/shop/continuebattle", r =>
		{
			User user = Require(r);
			Pay(user, ContinuePrice);
			return new NwCmdShopContinuebattle.OutParam { _00 = user.PaidStones, _01 = user.FreeStones };
		});
		// the player's level and experience at start-up
		Func<Request, object> applstart = m_handlers["/applstart"];
		On("/applstart", r =>
		{
			var reply = (NwCmdApplstart.OutParam)applstart(r);
			reply._00._01 = LevelOf(r.User.Exp);
			reply._00._02 = r.User.Exp;
			MarkCleared(r.User, reply._07, reply._11);
			return reply;
		});
		// the stages with those cleared, at each quest top
		Func<Request, object> dungeonTop = m_handlers["/dungeon/top"];
		On("/dungeon/top", r =>
		{
			var reply = (NwCmdDungeonTop.OutParam)dungeonTop(r);
			reply._08 = reply._09 = reply._14 = reply._15 = 1;
			reply._10 = NormalStages();
			reply._16 = EventStageData();
			MarkCleared(Require(r), reply._10, reply._16);
			return reply;
		});
		On("/dungeon/fail", r =>
		{
			Require(r).PlayingStage = 0;
			var reply = Blank<NwCmdDungeonFail.OutParam>();
			reply._00 = r.User.DataVersion;
			(reply._01, reply._02, reply._03) = Stamina(r.User);
			reply._04 = r.User.GuerrillaGroup;
			return reply;
		});
	}

	/// <summary>A stage's waves (by its master id): one to three enemies a wave, stronger as the stages go on (the event stages from the first again, four times as fast); the tutorial's battle weak, as its script is played through.</summary>
	static NwDataWave[] StageWaves(int stage, bool tutorial = false)
	{
		if (stage >= FirstEventStage)
			stage = 1 + 4 * (stage - FirstEventStage);
		var waves = new List<NwDataWave>();
		for (int w = 0; w < Waves; w++)
			for (int n = 0; n <= w % 3; n++)
			{
				var wave = Blank<NwDataWave>();
				wave._00 = Enemies[(w + n) % Enemies.Length].Id;
				wave._01 = stage;
				wave._02 = tutorial ? 30 : 100 + 50 * stage + 100 * w;
				wave._03 = 5 + 10 * stage;
				wave._04 = 10;
				wave._05 = 5 * stage;
				wave._07 = 10 * (w + 1);
				wave._08 = w + 1;
				wave._09 = 5;
				wave._10 = 2;
				wave._11 = RoutineId;
				// the second wave's enemy carries a momonga item, the last wave's first one a unit
				if (!tutorial && n == 0)
					wave._06 = w == 1 ? DropMomongaItem : w == Waves - 1 ? DropUnit : 0;
				waves.Add(wave);
			}
		return waves.ToArray();
	}

	/// <summary>The stage asked (stage_id, its master id): its waves, the enemies' masters, skills and routine.</summary>
	object DungeonStart(Request r)
	{
		User user = Require(r);
		int stage = r.Int("stage_id");
		user.PlayingStage = stage;
		user.PlayingTutorial = r.Int("tutorial_flg") != 0;
		Stamina(user);
		user.Stamina = Math.Max(0, user.Stamina - StageStamina(r.Int("dungeon_type"), stage));
		var reply = Blank<NwCmdDungeonStart.OutParam>();
		reply._00 = user.DataVersion;
		reply._03 = user.FriendPoints;
		reply._04 = StageWaves(stage, user.PlayingTutorial);
		reply._05 = Enemies.Select(e =>
		{
			var enemy = Blank<NwDataEnemyMaster>();
			enemy._00 = e.Id;
			enemy._01 = e.Name;
			enemy._02 = 1;
			enemy._03 = e.Element;
			enemy._05 = SkillAttack;
			enemy._06 = SkillPoison;
			enemy._08 = 2;
			enemy._09 = string.Format("chara_{0:000}", e.Id);
			return enemy;
		}).ToArray();
		reply._06 = new[] { EnemySkill(SkillAttack, "Strike", PlayerStatusAilement.STATUS.NONE, 1f), EnemySkill(SkillPoison, "Poison Fang", PlayerStatusAilement.STATUS.POISON_FIELD, 0.5f) };
		reply._07 = new NwDataStageInfo { _00 = 1, _01 = 1 };
		var routine = Blank<NwDataEnemyRoutineMaster>();
		routine._00 = RoutineId;
		routine._01 = routine._02 = SkillAttack;
		routine._03 = SkillPoison;
		routine._04 = -1;
		reply._09 = new[] { routine };
		return reply;
	}

	/// <summary>An enemy skill (a row of the client's EnemySkillMaster): one hit on the player for the enemy's attack times the rate;
	/// with a status, that ailment on the player for two turns, its value a tenth of the enemy's attack.</summary>
	static NwDataEnemySkillMaster EnemySkill(int id, string name, PlayerStatusAilement.STATUS status, float rate)
	{
		var skill = Blank<NwDataEnemySkillMaster>();
		skill._00 = id;
		skill._01 = name;
		skill._02 = (int)EnemySkillMaster.Type.Attack;
		skill._05 = (int)EnemySkillMaster.AttackCalcType.Normal;
		skill._06 = (int)EnemySkillMaster.AttackSource.Atk_Self;
		skill._19 = rate;
		skill._14 = skill._44 = skill._45 = 1;
		skill._54 = 1f;
		if (status != PlayerStatusAilement.STATUS.NONE)
		{
			skill._12 = 2;
			skill._15 = (int)status;
			skill._16 = (int)EnemySkillMaster.UseParameter.Attack;
			skill._17 = 0.1f;
		}
		return skill;
	}

	/// <summary>
	/// The stage cleared: the play ends; what its enemies carried is the drop (their coins, the units of their kind, the
	/// momonga items), added to the user's, with the experience of each enemy (openings are left plain).
	/// </summary>
	object DungeonClear(Request r)
	{
		User user = Require(r);
		NwDataWave[] waves = StageWaves(user.PlayingStage, user.PlayingTutorial);
		var reply = Blank<NwCmdDungeonClear.OutParam>();
		reply._00 = user.DataVersion;
		(reply._01, reply._02, reply._03) = Stamina(user);
		(reply._04, reply._05, reply._06, reply._07) = Reward(user, waves);
		reply._19 = user.GuerrillaGroup;
		var units = new List<NwDataPlayerUnit>();
		foreach (NwDataWave wave in waves.Where(w => w._06 == DropUnit))
			units.Add(AddUnit(user, wave._00));
		reply._11 = units.ToArray();
		int items = waves.Count(w => w._06 == DropMomongaItem);
		if (items > 0)
		{
			AddMomongaItem(user, DroppedItem, items);
			reply._16 = new[] { new NwCmdDungeonClear.OutParam.Data16 { _00 = DroppedItem, _01 = items } };
		}
		if (!user.ClearedStages.Contains(user.PlayingStage))
			user.ClearedStages.Add(user.PlayingStage);
		user.PlayingStage = 0;
		return reply;
	}

	/// <summary>The normal and event stages marked cleared (_05) as the user has cleared them.</summary>
	static void MarkCleared(User user, NwDataDungeonNormalStage[] normal, NwDataDungeonEventStage[] events)
	{
		foreach (NwDataDungeonNormalStage stage in normal)
			stage._05 = user.ClearedStages.Contains(stage._00) ? 1 : 0;
		foreach (NwDataDungeonEventStage stage in events)
			stage._05 = user.ClearedStages.Contains(stage._00) ? 1 : 0;
	}

	/// <summary>
	/// The experience (ExpPerEnemy each) and the coins the battle collected added to the user's: (experience gained, experience, coins
	/// gained, coins). The client collects each enemy's coins for its defeat (_09) and a coin box's coins (_07).
	/// </summary>
	static (int, int, int, int) Reward(User user, NwDataWave[] waves)
	{
		int coins = waves.Sum(w => w._09 + (w._06 == DropCoinBox ? w._07 : 0));
		user.Exp += ExpPerEnemy * waves.Length;
		user.Money += coins;
		return (ExpPerEnemy * waves.Length, user.Exp, coins, user.Money);
	}

	/// <summary>The stamina a stage costs by dungeon_type (0 normal, its area's stamina-half event applied as the client shows it; 1 event; 2 multi).</summary>
	static int StageStamina(int type, int stage)
	{
		if (type == (int)CommonDataManager.AreaType.Event)
			return EventStageData().Where(s => s._00 == stage).Select(s => s._04).FirstOrDefault();
		if (type == (int)CommonDataManager.AreaType.MultiEvent)
			return MultiStages.Where(s => s.Id == stage).Select(s => s.Stamina).FirstOrDefault();
		NwDataDungeonNormalStage normal = NormalStages().FirstOrDefault(s => s._00 == stage);
		if (normal == null)
			return 0;
		EventTypeMaster.EventType half = DataLoader.GetMasterData<EventTypeMaster>().list.FirstOrDefault(e => e.id == AreaPlaces[normal._01].Event && e.eventType == 4);
		return half == null ? normal._04 : (int)Math.Ceiling(normal._04 * half.value);
	}

	/// <summary>The player level this much experience reaches (PlayerExpMaster's totals).</summary>
	static int LevelOf(int exp)
	{
		return DataLoader.GetMasterData<PlayerExpMaster>().sheets[0].list.Where(l => l.totalEXP <= exp).Select(l => l.playerLV).DefaultIfEmpty(1).Max();
	}
}
