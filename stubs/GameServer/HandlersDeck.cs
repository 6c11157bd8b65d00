// The game server stand-in's answers for the deck tab: power-up (mix), evolution, sale, a unit's detail
// and the momonga decks and items. Each user keeps the plain state these replies hand back (coins, the
// units, the catalogue's seen units, the momongas and their items); applstart carries it to the client.
// A mix or an evolution gives what the client's own preview shows from the masters (the materials' exp,
// the price, the evolved unit): the server decides nothing else.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public partial class User
	{
		/// <summary>Coins (the game's money, spent on power-up and evolution, earned by sales).</summary>
		public int Money = 10000;
		/// <summary>The units seen so far (CharaMaster ids), for the catalogue.</summary>
		public List<int> Seen = new List<int>();
		/// <summary>The momongas (multi units): id, opened, and the levels of HP, ATK, SP and skill; every user has the first one.</summary>
		public List<Momonga> Momongas = new List<Momonga> { new Momonga { Id = FirstMomonga, Open = true } };
		/// <summary>The momonga each deck takes into a multiplay room (0: none).</summary>
		public int[] DeckMomongas = { FirstMomonga, FirstMomonga, FirstMomonga, FirstMomonga, FirstMomonga };
		/// <summary>The power-up and evolution tutorials (1: under way), as login hands them.</summary>
		public int[] MixTutorials = new int[2];
	}

	public class Momonga
	{
		public int Id;
		public bool Open;
		public int[] Levels = { 1, 1, 1, 1 };
		/// <summary>The items of HP, ATK, SP and skill received so far (a level is reached at its total in MomongaExpMaster; they are not used up).</summary>
		public int[] Items = new int[4];
	}

	/// <summary>The momonga (a MomongaMaster row) every user has.</summary>
	public const int FirstMomonga = 1;

	/// <summary>The goods type of a present of momonga items (its master id a MomongaItemMaster id).</summary>
	public const int MomongaItemPresent = 9;

	/// <summary>The result code for a unit that is not the user's (or does not evolve).</summary>
	const int UnknownUnit = 10098;

	partial void AddDeckHandlers()
	{
		// where the power-up and evolution tutorials stand, at login
		Func<Request, object> login = m_handlers["/login"];
		On("/login", r =>
		{
			var reply = (NwCmdLogin.OutParam)login(r);
			reply._07 = r.User.MixTutorials;
			return reply;
		});
		// the deck tab's state in the start-up reply: coins, the catalogue, the momongas
		Func<Request, object> applstart = m_handlers["/applstart"];
		On("/applstart", r =>
		{
			var reply = (NwCmdApplstart.OutParam)applstart(r);
			User user = r.User;
			reply._00._10 = user.Money;
			reply._00._11 = user.Seen.Union(user.Units.Select(u => u._01)).Distinct().Select(id => new NwCmdApplstart.Data00.Data11 { _00 = id }).ToArray();
			reply._25 = new NwCmdApplstart.Data25
			{
				_00 = user.Momongas.Select(MomongaInfo).ToArray(),
				_01 = new NwCmdApplstart.Data25.Data01 { _00 = user.DeckMomongas[0], _01 = user.DeckMomongas[1], _02 = user.DeckMomongas[2], _03 = user.DeckMomongas[3], _04 = user.DeckMomongas[4] },
			};
			return reply;
		});
		On("/unit/mix", Mix);
		On("/unit/evo", Evolve);
		On("/unit/sale", r =>
		{
			User user = Require(r);
			string[] sold = r.Array("unit_ids");
			user.Money += user.Units.Where(u => sold.Contains(u._00)).Sum(u => Chara(u._01).saleValue);
			user.Units.RemoveAll(u => sold.Contains(u._00));
			return new NwCmdUnitSale.OutParam { _00 = user.DataVersion, _01 = user.Money };
		});
		On("/unit/detail", r =>
		{
			// a unit of this user or of another (user_id)
			User owner = m_users.Values.FirstOrDefault(u => u.Id == r.Str("user_id")) ?? Require(r);
			NwDataPlayerUnit unit = owner.Units.FirstOrDefault(u => u._00 == r.Str("unit_id"));
			if (unit == null)
				throw new Failure(UnknownUnit, "no such unit");
			return new NwCmdUnitDetail.OutParam { _00 = unit._01, _01 = unit._00, _02 = unit._03, _03 = unit._08, _04 = unit._09, _05 = unit._10, _06 = unit._11 };
		});

		// momongas: their items from presents, each deck's choice, opening one, and raising one of its levels with an item
		Func<Request, object> receive = m_handlers["/present/receive"];
		On("/present/receive", r => PresentReceiveItems(receive, r));
		On("/multiplayunit/deckset", r =>
		{
			User user = Require(r);
			for (int i = 0; i < 5; i++)
				user.DeckMomongas[i] = r.Int("deck" + (i + 1));
			return new NwCmdMultiplayunitDeckset.OutParam { _00 = user.DataVersion };
		});
		On("/multiplayunit/unitopen", r =>
		{
			// opened at level 1 in each, as the client sets it
			Momonga momonga = MomongaOf(Require(r), r.Int("unit_id"));
			momonga.Open = true;
			momonga.Levels = new[] { 1, 1, 1, 1 };
			return "";
		});
		On("/multiplayunit/levelup", r =>
		{
			User user = Require(r);
			int power = r.Int("strength_type");
			if (power >= 1 && power <= 4)
				MomongaOf(user, r.Int("unit_id")).Levels[power - 1]++;
			return new NwCmdMultiplayunitLevelup.OutParam { _00 = user.DataVersion };
		});
	}

	static CharaMaster.Param Chara(int id)
	{
		return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.First(c => c.id == id);
	}

	/// <summary>The level that this much exp reaches on the unit's exp table, up to its highest.</summary>
	static int LevelOf(int id, int exp)
	{
		CharaMaster.Param chara = Chara(id);
		ExpMaster.Param[] table = DataLoader.GetMasterData<ExpTableData>().GetTableDatas(chara.expType) ?? new ExpMaster.Param[0];
		int lv = table.Where(row => row.TotalExp <= exp).Select(row => row.lv).DefaultIfEmpty(1).Max();
		return Math.Min(lv, chara.maxLv);
	}

	/// <summary>Power-up: the materials are used up and their exp goes to the base (half again for its element); the price is the base's per material.</summary>
	object Mix(Request r)
	{
		User user = Require(r);
		NwDataPlayerUnit unit = user.Units.FirstOrDefault(u => u._00 == r.Str("base"));
		if (unit == null)
			throw new Failure(UnknownUnit, "no such unit");
		List<NwDataPlayerUnit> materials = user.Units.Where(u => r.Array("materials").Contains(u._00)).ToList();
		if (materials.Count == 0)
			throw new Failure(UnknownUnit, "no materials");
		CharaMaster.Param chara = Chara(unit._01);
		int exp = materials.Sum(m => (int)Math.Ceiling(Chara(m._01).materialBase * m._02 * (Chara(m._01).element == chara.element ? 1.5 : 1.0)));
		user.Money = Math.Max(0, user.Money - chara.powerUpValue * unit._02 * materials.Count);
		user.Units.RemoveAll(materials.Contains);
		unit._03 += exp;
		unit._02 = LevelOf(unit._01, unit._03);
		return new NwCmdUnitMix.OutParam { _00 = user.DataVersion, _01 = user.Money, _02 = 0, _03 = unit._02, _04 = exp, _05 = unit._03, _06 = unit._07, _07 = unit._08, _08 = unit._09, _09 = unit._10, _10 = unit._11 };
	}

	/// <summary>Evolution: the base and its materials become the evolved unit (EvolutionMaster), at level 1, for the cost per level of the base.</summary>
	object Evolve(Request r)
	{
		User user = Require(r);
		NwDataPlayerUnit unit = user.Units.FirstOrDefault(u => u._00 == r.Str("base"));
		EvolutionMaster.Param evolution = unit == null ? null : DataLoader.GetMasterData<EvolutionMaster>().param.FirstOrDefault(e => e.baseId == unit._01);
		if (evolution == null)
			throw new Failure(UnknownUnit, "the unit does not evolve");
		string[] materials = r.Array("materials");
		user.Money = Math.Max(0, user.Money - evolution.cost * Chara(unit._01).maxLv);
		user.Units.RemoveAll(u => materials.Contains(u._00));
		unit._01 = evolution.afterId;
		unit._02 = 1;
		unit._03 = 0;
		unit._05 = 1;
		unit._06 = Now;
		user.Seen.Add(evolution.afterId);
		return new NwCmdUnitEvo.OutParam { _00 = user.DataVersion, _01 = user.Money, _02 = unit };
	}

	/// <summary>The user's momonga of this id; one not met before is not opened, at level 0.</summary>
	static Momonga MomongaOf(User user, int id)
	{
		Momonga momonga = user.Momongas.FirstOrDefault(m => m.Id == id);
		if (momonga == null)
			user.Momongas.Add(momonga = new Momonga { Id = id, Levels = new int[4] });
		return momonga;
	}

	/// <summary>
	/// Momonga items (a MomongaItemMaster id) given to the user: counted for their momonga and power, up to 99 past the
	/// total of its level (MomongaExpMaster), as the client counts them (CommonDataManager.AddMomongaItem).
	/// </summary>
	public static void AddMomongaItem(User user, int itemId, int count)
	{
		MomongaItemMaster.Param item = DataLoader.GetMasterData<MomongaItemMaster>().sheets[0].list.FirstOrDefault(i => i.Id == itemId);
		int power = item == null ? 0 : (int)item.ItemPower;
		if (power < 1 || power > 4)
			return;
		Momonga momonga = MomongaOf(user, item.MomongaID);
		MomongaMaster.Param master = DataLoader.GetMasterData<MomongaMaster>().sheets[0].list.First(m => m.MomongaId == item.MomongaID);
		MomongaExpMaster.Param exp = DataLoader.GetMasterData<MomongaExpMaster>().sheets.First(t => t.name == master.Exp_Type).list.First(l => l.Lv == momonga.Levels[power - 1]);
		int max = new[] { exp.HP_EXP, exp.ATK_EXP, exp.SP_EXP, exp.A_SKILL_EXP }[power - 1] + 99;
		momonga.Items[power - 1] = Math.Min(momonga.Items[power - 1] + count, max);
	}

	/// <summary>Presents received: their momonga items (goods type 9) counted, and handed back as (9, item id, count).</summary>
	object PresentReceiveItems(Func<Request, object> receive, Request r)
	{
		User user = Require(r);
		Dictionary<string, Present> items = (user.Presents ?? new List<Present>()).Where(p => p.Type == MomongaItemPresent).ToDictionary(p => p.Id);
		var reply = (NwCmdPresentReceive.OutParam)receive(r);
		var got = new List<NwCmdPresentReceive.Data03>();
		foreach (NwCmdPresentReceive.Data01 result in reply._01.Where(d => d._02 == 1 && items.ContainsKey(d._01)))
		{
			Present present = items[result._01];
			AddMomongaItem(user, present.Master, present.Count);
			got.Add(new NwCmdPresentReceive.Data03 { _00 = MomongaItemPresent, _01 = present.Master, _02 = present.Count });
		}
		reply._03 = reply._03.Concat(got).ToArray();
		return reply;
	}

	/// <summary>A momonga as applstart hands it: id, its item counts and levels (HP, ATK, SP, skill), opened.</summary>
	static NwDataMultiUnitInfo MomongaInfo(Momonga m)
	{
		return new NwDataMultiUnitInfo { _00 = m.Id, _01 = m.Items[0], _02 = m.Levels[0], _03 = m.Items[1], _04 = m.Levels[1], _05 = m.Items[2], _06 = m.Levels[2], _07 = m.Items[3], _08 = m.Levels[3], _09 = m.Open ? 1 : 0 };
	}
}
