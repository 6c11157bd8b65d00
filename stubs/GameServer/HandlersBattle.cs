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
	}

	/// <summary>What a wave's enemy carries (the client's drop types: 2 a unit of its kind, 3 a momonga item), and the experience each enemy gives.</summary>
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
			return reply;
		});
		On("/dungeon/fail", r =>
		{
			Require(r).PlayingStage = 0;
			var reply = Blank<NwCmdDungeonFail.OutParam>();
			reply._00 = r.User.DataVersion;
			reply._01 = reply._02 = 100;
			reply._03 = Now;
			return reply;
		});
	}

	/// <summary>A stage's waves (by its master id): one to three enemies a wave, stronger as the stages go on; the tutorial's battle weak, as its script is played through.</summary>
	static NwDataWave[] StageWaves(int stage, bool tutorial = false)
	{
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
		var reply = Blank<NwCmdDungeonStart.OutParam>();
		reply._00 = user.DataVersion;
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
		reply._01 = reply._02 = 100;
		reply._03 = Now;
		reply._04 = ExpPerEnemy * waves.Length;
		user.Exp += reply._04;
		reply._05 = user.Exp;
		reply._06 = waves.Sum(w => w._07);
		user.Money += reply._06;
		reply._07 = user.Money;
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
		user.PlayingStage = 0;
		return reply;
	}

	/// <summary>The player level this much experience reaches (PlayerExpMaster's totals).</summary>
	static int LevelOf(int exp)
	{
		return DataLoader.GetMasterData<PlayerExpMaster>().sheets[0].list.Where(l => l.totalEXP <= exp).Select(l => l.playerLV).DefaultIfEmpty(1).Max();
	}
}
