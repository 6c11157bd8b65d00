// The game server stand-in's multiplay answers: the quest top lists one multi event with its stages,
// /multiplay/register gives the host a room (its id and token), /multiplaylobby/lobby the matching
// lobby, /multiplay/selectdeck keeps the deck, /multiplay/start (and gueststart) begins the room's play
// with the waves /dungeon/start answers for its stage, clear and fail end it, and /multiplay/error tells
// where a lost connection left the user (1 in a room). The rooms themselves are Photon's, not the server's.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

public partial class GameServer
{
	public partial class User
	{
		/// <summary>The room registered as host ("" when none), its token, area and stage (master id).</summary>
		public string MultiRoom = "";
		public string MultiRoomToken = "";
		public int MultiArea;
		public int MultiStage;
		/// <summary>The deck chosen for the room.</summary>
		public int MultiDeck;
		/// <summary>The users the host started the room's play with ("0" an empty slot); empty when not playing.</summary>
		public string[] MultiPlayers = new string[0];
		/// <summary>Rooms registered so far (their ids count up).</summary>
		public int MultiRooms;
		/// <summary>The multi stages cleared (master ids).</summary>
		public List<int> ClearedMultiStages = new List<int>();
	}

	/// <summary>The multi event (an area) and its stages: master id, stage number, name, stamina; each with its waves and a 20 s battle timer, as the normal stages.</summary>
	public const int MultiEventArea = 1;
	public static readonly (int Id, int No, string Name, int Stamina)[] MultiStages = { (1, 1, "Multi stage 1", 5), (2, 2, "Multi stage 2", 8), (3, 3, "Multi stage 3", 10) };

	/// <summary>The lobby a level is matched in (ten levels a lobby).</summary>
	public static int MultiLobby(int level)
	{
		return 1 + level / 10;
	}

	partial void AddMultiplayHandlers()
	{
		Func<Request, object> dungeonTop = m_handlers["/dungeon/top"];
		On("/dungeon/top", r =>
		{
			var reply = (NwCmdDungeonTop.OutParam)dungeonTop(r);
			if (reply._28 == null || reply._28.Length == 0)
			{
				reply._26 = 1;
				reply._27 = 1;
				reply._28 = new[] { MultiEventAreaInfo() };
				reply._29 = 1;
				reply._30 = 1;
				reply._31 = MultiStages.Select(MultiStageInfo).ToArray();
				foreach (NwDataMultiStageInfo stage in reply._31)
					stage._05 = Require(r).ClearedMultiStages.Contains(stage._00) ? 1 : 0;
			}
			return reply;
		});
		On("/multiplay/register", r =>
		{
			User user = Require(r);
			user.MultiRoom = "room" + user.Id + "-" + (++user.MultiRooms);
			user.MultiRoomToken = Random16();
			user.MultiArea = r.Int("area_id");
			user.MultiStage = r.Int("stage_id");
			return new NwCmdMultiplayRegister.OutParam { _00 = user.DataVersion, _01 = user.MultiRoom, _02 = user.MultiRoomToken };
		});
		On("/multiplaylobby/lobby", r => new NwCmdMultiplaylobbyLobby.OutParam { _00 = MultiLobby(r.Int("level")), _01 = "" });
		On("/multiplay/selectdeck", r =>
		{
			Require(r).MultiDeck = r.Int("deck_no");
			return new NwCmdMultiplaySelectdeck.OutParam { _00 = r.User.DataVersion };
		});
		On("/multiplay/start", MultiplayStart);
		On("/multiplay/gueststart", r =>
		{
			var reply = Blank<NwCmdMultiplayGueststart.OutParam>();
			reply._00 = Require(r).DataVersion;
			return reply;
		});
		On("/multiplay/clear", r =>
		{
			EndMultiplay(Require(r));
			var reply = Blank<NwCmdMultiplayClear.OutParam>();
			reply._00 = r.User.DataVersion;
			(reply._01, reply._02, reply._03) = Stamina(r.User);
			(reply._04, reply._05, reply._06, reply._07) = Reward(r.User, StageWaves(r.User.MultiStage));
			if (!r.User.ClearedMultiStages.Contains(r.User.MultiStage))
				r.User.ClearedMultiStages.Add(r.User.MultiStage);
			return reply;
		});
		On("/multiplay/guestclear", r =>
		{
			EndMultiplay(Require(r));
			var reply = Blank<NwCmdMultiplayGuestclear.OutParam>();
			reply._00 = r.User.DataVersion;
			(reply._01, reply._02, reply._03) = Stamina(r.User);
			return reply;
		});
		foreach (string fail in new[] { "/multiplay/fail", "/multiplay/guestfail" })
			On(fail, r =>
			{
				EndMultiplay(Require(r));
				var reply = Blank<NwCmdMultiplayFail.OutParam>();
				reply._00 = r.User.DataVersion;
				(reply._01, reply._02, reply._03) = Stamina(r.User);
				return reply;
			});
		On("/multiplay/error", r => new NwCmdMultiplayError.OutParam { _00 = Require(r).MultiRoom != "" ? 1 : 0 });
	}

	/// <summary>The room's play begins: the waves of its stage, as /dungeon/start answers them.</summary>
	object MultiplayStart(Request r)
	{
		User user = Require(r);
		user.MultiPlayers = r.Array("user_ids");
		var start = (NwCmdDungeonStart.OutParam)m_handlers["/dungeon/start"](new Request
		{
			User = user,
			Headers = r.Headers,
			Form = new NameValueCollection { { "stage_id", user.MultiStage.ToString() }, { "area_id", user.MultiArea.ToString() }, { "dungeon_type", ((int)CommonDataManager.AreaType.MultiEvent).ToString() } },
		});
		var reply = Blank<NwCmdMultiplayStart.OutParam>();
		reply._00 = user.DataVersion;
		reply._03 = start._04;
		reply._04 = start._05;
		reply._05 = start._06;
		reply._07 = start._07;
		reply._09 = start._09;
		return reply;
	}

	static void EndMultiplay(User user)
	{
		user.MultiRoom = "";
		user.MultiPlayers = new string[0];
		user.PlayingStage = 0;
	}

	static NwDataMultiAreaInfo MultiEventAreaInfo()
	{
		var area = Blank<NwDataMultiAreaInfo>();
		area._00 = MultiEventArea;
		area._01 = 1;
		area._04 = 1;
		area._06 = "Multi event";
		area._12 = DateTime.Now.AddDays(-1).ToString(TimeFormat);
		area._13 = DateTime.Now.AddDays(30).ToString(TimeFormat);
		area._15 = new int[7];
		return area;
	}

	static NwDataMultiStageInfo MultiStageInfo((int Id, int No, string Name, int Stamina) stage)
	{
		var info = Blank<NwDataMultiStageInfo>();
		info._00 = stage.Id;
		info._01 = MultiEventArea;
		info._02 = stage.No;
		info._03 = stage.Name;
		info._04 = stage.Stamina;
		info._07 = Waves;
		info._15 = 20;
		return info;
	}
}
