// The game server stand-in's answers, one per API path (see GameServer.cs): the login and the plain
// state the client reads back are kept; every other path answers a success whose fields are all
// present and plain, with the user's data version where the reply carries it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public partial class GameServer
{
	const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
	const int InvalidTransferId = 10005;

	static string Now
	{
		get { return DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture); }
	}

	public void On(string path, Func<Request, object> handler)
	{
		m_handlers[path] = handler;
	}

	/// <summary>A path whose answer is the blank reply, with the data version in _00 when the reply has one.</summary>
	void Plain<T>(string path)
	{
		On(path, r =>
		{
			T reply = Blank<T>();
			var dv = typeof(T).GetField("_00");
			if (r.User != null && dv != null && dv.FieldType == typeof(int))
				dv.SetValue(reply, r.User.DataVersion);
			return reply;
		});
	}

	void AddHandlers()
	{
		// start-up and login
		On("/boot", r => new NwParseBase.Data<string, string, string> { _00 = Host, _01 = new NwConfig().Stage, _02 = "http://" + Host + "/webview/" });
		On("/entry", Entry);
		On("/token", r =>
		{
			User user = Require(r);
			user.Token = Random16();
			return new NwParseBase.Data<string> { _00 = m_encrypt.EncryptByToken(user.Token, FixedHashKey) };
		});
		On("/login", Login);
		On("/transfer", r =>
		{
			User user = m_users.Values.FirstOrDefault(u => u.TransferId != "" && u.TransferId == r.Str("transfer_id"));
			if (user == null)
				throw new Failure(InvalidTransferId, "transfer id not found");
			user.TransferId = "";
			return new NwParseBase.Data<string, string, int> { _00 = user.Id, _01 = m_encrypt.EncryptByToken(user.Password, FixedHashKey), _02 = user.DataVersion };
		});
		On("/maketransfer", r =>
		{
			User user = Require(r);
			user.TransferId = Random16().ToUpperInvariant();
			return new NwParseBase.Data<string> { _00 = user.TransferId };
		});
		On("/dataver", r => new NwParseBase.Data<int> { _00 = Require(r).DataVersion });
		On("/template", r => new NwParseBase.Data<int> { _00 = Require(r).DataVersion });
		On("/policy/update", r =>
		{
			Require(r).PolicyAccepted = true;
			return "";
		});

		// player
		On("/name", r =>
		{
			Require(r).Name = r.Str("name");
			return new NwParseBase.Data<string, string> { _00 = "ok", _01 = null };
		});
		On("/tutorial/update", r =>
		{
			Require(r).TutorialProgress = r.Int("progress");
			return "";
		});
		On("/tutorial/select", TutorialSelect);
		On("/applstart", Applstart);
		On("/resume", StaminaData);
		On("/stamina", StaminaData);

		// units and decks
		On("/unit/decklist", r =>
		{
			var reply = Blank<NwCmdUnitDecklist.OutParam>();
			reply._00 = Require(r).SelectedDeck;
			reply._01 = r.User.Decks.ToArray();
			return reply;
		});
		On("/unit/setdeck", SetDeck);
		On("/unit/favorite", r =>
		{
			NwDataPlayerUnit unit = Require(r).Units.FirstOrDefault(u => u._00 == r.Str("unit_id"));
			if (unit != null)
				unit._04 = r.Int("favorite");
			var reply = Blank<NwCmdUnitFavorite.OutParam>();
			reply._00 = r.User.DataVersion;
			return reply;
		});
		On("/unit/sale", r =>
		{
			string[] sold = r.Array("unit_ids");
			Require(r).Units.RemoveAll(u => sold.Contains(u._00));
			var reply = Blank<NwCmdUnitSale.OutParam>();
			reply._00 = r.User.DataVersion;
			return reply;
		});
		Plain<NwCmdUnitDetail.OutParam>("/unit/detail");
		Plain<NwCmdUnitEvo.OutParam>("/unit/evo");
		Plain<NwCmdUnitMix.OutParam>("/unit/mix");
		On("/unit/getmode", r => new NwParseBase.Data<int> { _00 = 0 });
		Plain<NwCmdTutorialEndmix.OutParam>("/tutorial/endmix");
		Plain<NwCmdTutorialEndevo.OutParam>("/tutorial/endevo");

		// quests
		Plain<NwCmdDungeonTop.OutParam>("/dungeon/top");
		Plain<NwCmdDungeonStart.OutParam>("/dungeon/start");
		On("/dungeon/clear", r =>
		{
			var reply = Blank<NwCmdDungeonClear.OutParam>();
			reply._00 = Require(r).DataVersion;
			reply._03 = Now;
			return reply;
		});
		On("/dungeon/fail", r =>
		{
			var reply = Blank<NwCmdDungeonFail.OutParam>();
			reply._00 = Require(r).DataVersion;
			reply._03 = Now;
			return reply;
		});
		Plain<NwCmdLoginbonus.OutParam>("/loginbonus");
		Plain<NwCmdAssetinfo.OutParam>("/assetinfo");
		Plain<NwCmdRentalList.OutParam>("/rental/list");

		// friends
		Plain<NwCmdFriendFollowNum.OutParam>("/friend/getFollowNum");
		Plain<NwCmdFriendFollowList.OutParam>("/friend/getFollowList");
		Plain<NwCmdFriendFollowerList.OutParam>("/friend/getAreFollowerList");
		Plain<NwCmdFriendSearch.OutParam>("/friend/search");
		On("/friend/apply", r => "");
		On("/friend/cancel", r => "");

		// gacha, presents, shop, codes
		Plain<NwCmdGachaTop.OutParam>("/gacha/top");
		Plain<NwCmdGachaList.OutParam>("/gacha/list");
		Plain<NwCmdGachaExec.OutParam>("/gacha/gachaExec");
		Plain<NwCmdGachaFree.OutParam>("/gacha/gachaFreePoint");
		Plain<NwCmdPresentList.OutParam>("/present/list");
		Plain<NwCmdPresentReceive.OutParam>("/present/receive");
		Plain<NwCmdShopList.OutParam>("/shop/list");
		Plain<NwCmdShopBuy.OutParam>("/shop/buy");
		Plain<NwCmdShopRecoverstamina.OutParam>("/shop/recoverstamina");
		Plain<NwCmdShopContinuebattle.OutParam>("/shop/continuebattle");
		Plain<NwCmdShopBuyunitstorage.OutParam>("/shop/buyunitstorage");
		Plain<NwCmdRewardInput.OutParam>("/reward/input");

		// multiplay
		Plain<NwCmdMultiFirstMeetBonus.OutParam>("/multi/first_meet_bonus");
		Plain<NwCmdMultiplayRegister.OutParam>("/multiplay/register");
		Plain<NwCmdMultiplaySelectdeck.OutParam>("/multiplay/selectdeck");
		Plain<NwCmdMultiplayStart.OutParam>("/multiplay/start");
		Plain<NwCmdMultiplayGueststart.OutParam>("/multiplay/gueststart");
		Plain<NwCmdMultiplayChangehost.OutParam>("/multiplay/changehost");
		Plain<NwCmdMultiplayClear.OutParam>("/multiplay/clear");
		Plain<NwCmdMultiplayGuestclear.OutParam>("/multiplay/guestclear");
		Plain<NwCmdMultiplayFail.OutParam>("/multiplay/fail");
		Plain<NwCmdMultiplayFail.OutParam>("/multiplay/guestfail");
		Plain<NwCmdMultiplayError.OutParam>("/multiplay/error");
		Plain<NwCmdMultiplaylobbyLobby.OutParam>("/multiplaylobby/lobby");
		Plain<NwCmdMultiplayunitLevelup.OutParam>("/multiplayunit/levelup");
		Plain<NwCmdMultiplayunitDeckset.OutParam>("/multiplayunit/deckset");
		On("/multiplayunit/unitopen", r => "");

		// the answers that keep each part of the game's state, in their own files; they replace the plain ones above
		AddMenuHandlers();
		AddQuestHandlers();
		AddBattleHandlers();
		AddDeckHandlers();
		AddFriendHandlers();
		AddMultiplayHandlers();
	}

	partial void AddMenuHandlers();
	partial void AddQuestHandlers();
	partial void AddBattleHandlers();
	partial void AddDeckHandlers();
	partial void AddFriendHandlers();
	partial void AddMultiplayHandlers();

	/// <summary>A new user: id, password and token, encrypted as NwCmdEntry decrypts them.</summary>
	object Entry(Request r)
	{
		var user = new User { Id = (m_nextUserId++).ToString(), Password = Random16(), Token = Random16() };
		m_users[user.Id] = user;
		return new NwParseBase.Data<string, string, string>
		{
			_00 = m_encrypt.EncryptByToken(user.Id, user.Token),
			_01 = m_encrypt.EncryptByToken(user.Password, user.Token),
			_02 = m_encrypt.EncryptByToken(user.Token, FixedHashKey),
		};
	}

	/// <summary>The password (encrypted with the token) checked, a new session, the tutorial progress kept.</summary>
	object Login(Request r)
	{
		User user = Require(r);
		if (m_encrypt.DecryptByFixedIV(r.Str("pwd"), user.Token) != user.Password)
			throw new Failure(10099, "wrong password");
		user.SessionId = Random16();
		var reply = Blank<NwCmdLogin.OutParam>();
		reply._00 = m_encrypt.EncryptByToken(user.SessionId, FixedHashKey);
		reply._01 = user.TutorialProgress;
		reply._02 = Now;
		reply._04 = user.PolicyAccepted ? 0 : 1;
		reply._05 = "http://" + Host + "/webview/policy";
		return reply;
	}

	/// <summary>The tutorial's partners by the index the client sends (red, blue, green): the units they are; the others (yellow, pink) are red's, as the client's confirm window shows them.</summary>
	static readonly int[] Partners = { 41, 84, 127 };

	/// <summary>A deck slot with no unit.</summary>
	const string EmptySlot = "0";

	/// <summary>A new unit of this master for the user (level 1, its id the next free one).</summary>
	static NwDataPlayerUnit AddUnit(User user, int master)
	{
		var unit = Blank<NwDataPlayerUnit>();
		unit._00 = (user.Units.Select(u => int.TryParse(u._00, out int id) ? id : 0).DefaultIfEmpty(0).Max() + 1).ToString();
		unit._01 = master;
		unit._02 = 1;
		unit._06 = Now;
		user.Units.Add(unit);
		return unit;
	}

	/// <summary>The partner picked in the tutorial becomes the user's first unit and the leader of every deck.</summary>
	object TutorialSelect(Request r)
	{
		User user = Require(r);
		NwDataPlayerUnit unit = AddUnit(user, Partners[r.Int("unit") < Partners.Length ? r.Int("unit") : 0]);
		user.Decks.Clear();
		for (int i = 0; i < 5; i++)
		{
			var deck = new NwDataPlayerDeck { _00 = i, _01 = unit._00, _02 = EmptySlot, _03 = EmptySlot, _04 = EmptySlot, _05 = EmptySlot };
			user.Decks.Add(deck);
		}
		var reply = Blank<NwCmdTutorialSelect.OutParam>();
		reply._00 = user.DataVersion;
		reply._04 = user.Decks.ToArray();
		reply._05 = user.Units.ToArray();
		return reply;
	}

	object Applstart(Request r)
	{
		User user = Require(r);
		var reply = Blank<NwCmdApplstart.OutParam>();
		reply._00._00 = user.Name;
		reply._00._01 = 1;
		reply._00._05 = Now;
		reply._04 = reply._06 = 1;
		reply._05 = NormalAreas();
		reply._07 = NormalStages();
		reply._13 = user.SelectedDeck;
		reply._14 = user.Decks.ToArray();
		reply._15 = user.Units.ToArray();
		return reply;
	}

	/// <summary>The normal quest world: area 0 holds the two tutorial stages, areas 1 and 2 ten stages each (stage 2-1 is master 13); each stage's battle timer 20 seconds.</summary>
	static readonly int[] AreaStages = { 2, 10, 10 };

	static NwDataDungeonNormalArea[] NormalAreas()
	{
		return Enumerable.Range(0, AreaStages.Length).Select(a =>
		{
			var area = Blank<NwDataDungeonNormalArea>();
			area._00 = a;
			area._01 = area._03 = a;
			area._06 = "Area " + a;
			return area;
		}).ToArray();
	}

	static NwDataDungeonNormalStage[] NormalStages()
	{
		var stages = new List<NwDataDungeonNormalStage>();
		for (int a = 0; a < AreaStages.Length; a++)
			for (int n = 1; n <= AreaStages[a]; n++)
			{
				var stage = Blank<NwDataDungeonNormalStage>();
				stage._00 = stages.Count + 1;
				stage._01 = a;
				stage._02 = n;
				stage._03 = a + "-" + n;
				stage._04 = 5;
				stage._07 = 3;
				stage._13 = 1;
				stage._14 = 20;
				stages.Add(stage);
			}
		return stages.ToArray();
	}

	/// <summary>deckN (set when deck N changed) with deckNids[], and equip, the deck in use.</summary>
	object SetDeck(Request r)
	{
		User user = Require(r);
		user.SelectedDeck = r.Int("equip");
		for (int n = 0; n < 5; n++)
		{
			if (r.Int("deck" + n) == 0)
				continue;
			string[] ids = r.Array("deck" + n + "ids");
			NwDataPlayerDeck deck = user.Decks.FirstOrDefault(d => d._00 == n);
			if (deck == null)
			{
				deck = Blank<NwDataPlayerDeck>();
				deck._00 = n;
				user.Decks.Add(deck);
			}
			deck._01 = ids.Length > 0 ? ids[0] : EmptySlot;
			deck._02 = ids.Length > 1 ? ids[1] : EmptySlot;
			deck._03 = ids.Length > 2 ? ids[2] : EmptySlot;
			deck._04 = ids.Length > 3 ? ids[3] : EmptySlot;
			deck._05 = ids.Length > 4 ? ids[4] : EmptySlot;
		}
		return new NwParseBase.Data<int> { _00 = user.DataVersion };
	}

	/// <summary>A point of stamina regained each this many seconds below the max (the client's STAMINA_RECOVER_ONE_TIME).</summary>
	const int StaminaRecoverSeconds = 300;

	/// <summary>The user's stamina regained up to now from the time it was counted: its max, its value and the time it is full.</summary>
	static (int, int, string) Stamina(User user)
	{
		DateTime now = DateTime.Now;
		DateTime counted = DateTime.ParseExact(user.StaminaTime, TimeFormat, CultureInfo.InvariantCulture);
		int regained = Math.Max(0, Math.Min(user.StaminaMax - user.Stamina, (int)((now - counted).TotalSeconds / StaminaRecoverSeconds)));
		user.Stamina += regained;
		counted = user.Stamina >= user.StaminaMax ? now : counted.AddSeconds(regained * StaminaRecoverSeconds);
		user.StaminaTime = counted.ToString(TimeFormat, CultureInfo.InvariantCulture);
		DateTime full = counted.AddSeconds(Math.Max(0, user.StaminaMax - user.Stamina) * StaminaRecoverSeconds);
		return (user.StaminaMax, user.Stamina, full.ToString(TimeFormat, CultureInfo.InvariantCulture));
	}

	/// <summary>/stamina and /resume: the server's time and the user's stamina.</summary>
	object StaminaData(Request r)
	{
		var reply = new NwDataStamina { _00 = Now };
		(reply._01, reply._02, reply._03) = Stamina(Require(r));
		return reply;
	}
}
