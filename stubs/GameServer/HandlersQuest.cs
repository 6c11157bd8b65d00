// The game server stand-in's quest answers: the world map's places of the normal areas and the event
// areas with their stages (in /applstart), /dungeon/top and /loginbonus with the day's login bonus (into the presents) and the counts the
// quest home shows (presents), the helpers of /rental/list, and the presents the user
// holds (/present/list, /present/receive adding their stones, friend points and units). Each user keeps
// the plain state these hand back: presents, the day of the last login bonus.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public partial class GameServer
{
	public partial class User
	{
		/// <summary>Presents waiting (null until the user's first look: then the welcome ones).</summary>
		public List<Present> Presents;
		/// <summary>The day (yyyy-MM-dd) the last login bonus was given, and the days of login so far.</summary>
		public string LoginBonusDay = "";
		public int LoginDays;
		/// <summary>The guerrilla group (1..3) the user's guerrilla events open for.</summary>
		public int GuerrillaGroup = 1;
	}

	/// <summary>A present: kind (0 present, 1 hoten), id, name, goods type (0 unit, 1 paid stones, 2 free stones, 3 friend points), master id (a unit's), count, date.</summary>
	public class Present
	{
		public int Kind;
		public string Id;
		public string Name;
		public int Type;
		public int Master;
		public int Count;
		public string Date;
	}

	/// <summary>
	/// The normal areas on the world map: world, place in the world (area 0, the tutorial's, and 1 in world 1; area 2 in
	/// world 2), and the event on the area this week (EventTypeMaster: 1 stamina half, 2 experience x2).
	/// </summary>
	static readonly (int World, int Place, int Event)[] AreaPlaces = { (1, 1, 0), (1, 2, 1), (2, 1, 2) };

	/// <summary>The event areas: id, name, days from now it opened and closes, weekday-only (open today), guerrilla group, stamina of its stages.</summary>
	static readonly (int Id, string Name, int From, int To, bool Weekday, int Guerrilla, int Stamina)[] EventAreas =
	{
		(101, "Slime festival", -1, 7, false, 0, 3),
		(102, "Weekday dungeon", -1, 7, true, 0, 4),
		(103, "Guerrilla golems", -1, 7, false, 1, 5),
		(104, "Last week's event", -8, -1, false, 0, 3),
	};

	/// <summary>Event stage masters: two a stage area, numbered after the normal ones (23, 24 for area 101…).</summary>
	const int EventStagesPerArea = 2;
	const int FirstEventStage = 23;

	/// <summary>The login bonus table: 9 days, stones on each (free stones, type 2), friend points on the 5th (type 3).</summary>
	const int LoginBonusDays = 9;

	/// <summary>The helpers /rental/list offers, users of the server: user id, name, experience (its level), leader unit (CharaMaster id), unit's experience.</summary>
	static readonly (string Id, string Name, int Exp, int Unit, int UnitExp)[] Helpers =
	{
		("2000001", "Aoi", 900, 17, 300),
		("2000002", "Ren", 500, 58, 1200),
		("2000003", "Kai", 300, 90, 80),
	};

	/// <summary>The asset bundles the quest screens draw from (empty here: art is not here): the worlds' maps, the event banners, the area icons.</summary>
	static readonly string[] QuestBundles = { "MainMenuMap/MainMenuMap_001", "MainMenuMap/MainMenuMap_002", "MainMenuEventBanner", "MainMenuAreaIcon" };

	partial void AddQuestHandlers()
	{
		foreach (var h in Helpers)
		{
			var helper = new User { Id = h.Id, Name = h.Name, Exp = h.Exp };
			AddUnit(helper, h.Unit)._03 = h.UnitExp;
			m_users[h.Id] = helper;
		}
		Func<Request, object> applstart = m_handlers["/applstart"];
		On("/applstart", r =>
		{
			var reply = (NwCmdApplstart.OutParam)applstart(r);
			PlaceAreas(reply._05);
			reply._08 = reply._10 = 1;
			reply._09 = EventAreaData();
			reply._11 = EventStageData();
			// installed at the title, with the menus' art
			var bundles = new List<NwDataAssetBundle>(reply._16 != null && reply._16._00 != null ? reply._16._00 : new NwDataAssetBundle[0]);
			bundles.AddRange(QuestBundles.Where(name => !bundles.Any(b => b._00 == name)).Select(name => new NwDataAssetBundle(name, 1, "")));
			reply._16 = new NwDataAssetBundleInfo { _00 = bundles.ToArray(), _01 = reply._16 != null ? reply._16._01 : "" };
			return reply;
		});
		Func<Request, object> dungeonTop = m_handlers["/dungeon/top"];
		On("/dungeon/top", r =>
		{
			var reply = (NwCmdDungeonTop.OutParam)dungeonTop(r);
			User user = Require(r);
			reply._00 = user.DataVersion;
			reply._01 = LoginBonus(user);
			reply._04 = Presents(user).Count;
			reply._35 = 1;
			reply._37 = user.GuerrillaGroup;
			return reply;
		});
		On("/loginbonus", r => new NwCmdLoginbonus.OutParam { _00 = LoginBonus(Require(r)), _01 = r.User.DataVersion });
		On("/rental/list", r => new NwCmdRentalList.OutParam { _00 = Helpers.Select(h => Helper(Require(r), Find(h.Id))).ToArray() });
		On("/present/list", r => new NwCmdPresentList.OutParam
		{
			_00 = Presents(Require(r)).Select(p => new NwCmdPresentList.Data00(p.Kind, p.Id, p.Name, p.Type, p.Master, p.Count, p.Date)).ToArray(),
		});
		On("/present/receive", PresentReceive);
	}

	/// <summary>Each normal area's world (_03), place in the world (_04), difficulty (_05, 1), and its event (_09) with the event's window (_10, _11).</summary>
	static void PlaceAreas(NwDataDungeonNormalArea[] areas)
	{
		foreach (NwDataDungeonNormalArea area in areas)
		{
			(int world, int place, int type) = area._00 < AreaPlaces.Length ? AreaPlaces[area._00] : (AreaPlaces.Last().World, area._00, 0);
			area._03 = world;
			area._04 = place;
			area._05 = 1;
			area._09 = type;
			area._10 = Day(-1);
			area._11 = Day(7);
		}
	}

	static string Day(int days)
	{
		return DateTime.Now.AddDays(days).ToString(TimeFormat, CultureInfo.InvariantCulture);
	}

	static NwDataDungeonEventArea[] EventAreaData()
	{
		int today = (int)DateTime.Now.DayOfWeek;
		return EventAreas.Select((e, i) =>
		{
			var area = Blank<NwDataDungeonEventArea>();
			area._00 = e.Id;
			area._04 = i + 1;
			area._08 = e.Weekday ? 1 : 0;
			area._12 = Day(e.From);
			area._13 = Day(e.To);
			area._14 = e.Guerrilla;
			area._15 = Enumerable.Range(0, 7).Select(d => !e.Weekday || d == today ? 1 : 0).ToArray();
			area._16 = e.Name;
			return area;
		}).ToArray();
	}

	static NwDataDungeonEventStage[] EventStageData()
	{
		var stages = new List<NwDataDungeonEventStage>();
		foreach (var e in EventAreas)
			for (int n = 1; n <= EventStagesPerArea; n++)
			{
				var stage = Blank<NwDataDungeonEventStage>();
				stage._00 = FirstEventStage + stages.Count;
				stage._01 = e.Id;
				stage._02 = n;
				stage._03 = e.Name + " " + n;
				stage._04 = e.Stamina;
				stage._06 = 1;
				stage._07 = Waves;
				stage._13 = 1;
				stage._15 = 20;
				stages.Add(stage);
			}
		return stages.ToArray();
	}

	/// <summary>
	/// The day's login bonus, once a day: the table of 9 days with the day reached; its item goes to the presents
	/// (received there). None (_00 0) once given.
	/// </summary>
	static NwDataLoginbonus LoginBonus(User user)
	{
		var bonus = Blank<NwDataLoginbonus>();
		string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		bonus._03 = null;
		bonus._04 = null;
		if (user.LoginBonusDay == today)
			return bonus;
		user.LoginBonusDay = today;
		user.LoginDays = user.LoginDays % LoginBonusDays + 1;
		NwDataLoginbonus.ItemData item = LoginBonusItem(user.LoginDays);
		Presents(user);
		AddPresent(user, item._00, item._01, item._02, "Login bonus day " + user.LoginDays, 7);
		bonus._00 = 1;
		bonus._02 = new NwDataLoginbonus.Data02
		{
			_00 = 1,
			_01 = user.LoginDays,
			_02 = Enumerable.Range(1, LoginBonusDays).Select(LoginBonusItem).ToArray(),
		};
		return bonus;
	}

	static NwDataLoginbonus.ItemData LoginBonusItem(int day)
	{
		return day == 5 ? new NwDataLoginbonus.ItemData { _00 = 3, _02 = 200, _03 = -1 } : new NwDataLoginbonus.ItemData { _00 = 2, _02 = 1, _03 = -1 };
	}

	/// <summary>A helper as the viewer sees it: id, name, level, follow state, its leader (master, id, experience).</summary>
	NwCmdRentalList.Data00 Helper(User viewer, User helper)
	{
		NwDataPlayerUnit leader = Leader(helper);
		var data = Blank<NwCmdRentalList.Data00>();
		data._00 = helper.Id;
		data._01 = helper.Name;
		data._03 = LevelOf(helper.Exp);
		data._04 = FriendRow(viewer, helper)._03;
		data._05 = leader._01;
		data._06 = leader._00;
		data._07 = leader._03;
		return data;
	}

	/// <summary>The user's presents; a new user starts with a few (two units, stones, friend points), to be received within 27 to 30 days.</summary>
	static List<Present> Presents(User user)
	{
		if (user.Presents == null)
		{
			user.Presents = new List<Present>();
			AddPresent(user, 2, 0, 5, "Welcome stones", 27);
			AddPresent(user, 0, 45, 1, "Welcome unit", 28);
			AddPresent(user, 3, 0, 200, "Friend points", 29);
			AddPresent(user, 0, 66, 1, "Login unit", 30);
		}
		return user.Presents;
	}

	/// <summary>A present for the user: goods type, master id (a unit's CharaMaster id), count, name, its receive limit days from now.</summary>
	public static void AddPresent(User user, int type, int master, int count, string name, int days)
	{
		if (user.Presents == null)
			user.Presents = new List<Present>();
		long id = user.Presents.Select(p => long.Parse(p.Id)).DefaultIfEmpty(0).Max() + 1;
		user.Presents.Add(new Present { Id = id.ToString(), Name = name, Type = type, Master = master, Count = count, Date = Day(days) });
	}

	/// <summary>
	/// The presents asked (present_ids, hoten_ids) received: stones and friend points added, units added while the
	/// unit box has room (else that present stays, received 0); the new totals of what changed.
	/// </summary>
	object PresentReceive(Request r)
	{
		User user = Require(r);
		var results = new List<NwCmdPresentReceive.Data01>();
		var units = new List<NwDataPlayerUnit>();
		var totals = new Dictionary<int, int>();
		foreach (string id in r.Array("present_ids").Concat(r.Array("hoten_ids")))
		{
			Present present = Presents(user).FirstOrDefault(p => p.Id == id);
			bool ok = present != null && (present.Type != 0 || user.Units.Count < user.UnitMax);
			results.Add(new NwCmdPresentReceive.Data01 { _00 = present != null ? present.Kind : 0, _01 = id, _02 = ok ? 1 : 0 });
			if (!ok)
				continue;
			user.Presents.Remove(present);
			switch (present.Type)
			{
				case 0:
					for (int n = 0; n < present.Count; n++)
						units.Add(AddUnit(user, present.Master));
					break;
				case 1:
					totals[1] = user.PaidStones += present.Count;
					break;
				case 2:
					totals[2] = user.FreeStones += present.Count;
					break;
				case 3:
					totals[3] = user.FriendPoints += present.Count;
					break;
			}
		}
		var reply = Blank<NwCmdPresentReceive.OutParam>();
		reply._00 = user.DataVersion;
		reply._01 = results.ToArray();
		reply._02 = units.ToArray();
		reply._03 = totals.Select(t => new NwCmdPresentReceive.Data03 { _00 = t.Key, _02 = t.Value }).ToArray();
		(reply._04, reply._05, reply._06) = Stamina(user);
		return reply;
	}
}
