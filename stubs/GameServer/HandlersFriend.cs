// The game server stand-in's answers for the friend and option tabs: follows kept between the server's
// users (counts, the follow and follower lists paged and sorted, follow and unfollow with the follow and
// follower limits, search by user id), the follower count that applstart and dungeon/top carry, invite
// codes (a user's id) and serial codes entered through /reward/input, and the name change refusing
// NG words. Each user keeps whom it follows, its last login, the codes it used and the invites it made.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public partial class User
	{
		/// <summary>The ids of the users this one follows, in the order followed.</summary>
		public List<string> Follows = new List<string>();
		public string LastLogin = Now;
		/// <summary>Whether this user has entered someone's invite code, and how many have entered its own.</summary>
		public bool InviteUsed;
		public int InvitesAccepted;
		/// <summary>The serial codes this user has entered.</summary>
		public List<string> RewardCodes = new List<string>();
	}

	/// <summary>How many users one may follow, and by how many one may be followed (the client shows 1000).</summary>
	public const int FollowMax = 30;
	public const int FollowerMax = 1000;
	/// <summary>Rows of a follow or follower list per request (the client asks for the next ones by offset).</summary>
	public const int FriendPageSize = 50;
	/// <summary>reward/input serial_type: a serial code, or an invite code (the inviting user's id).</summary>
	const int SerialTypeInvite = 1;
	/// <summary>The serial codes the server knows: code, its kind, the text key of its reward, and the reward sent as a present (goods type: 2 free stones, 3 friend points; count).</summary>
	public static readonly Dictionary<string, (int Kind, string Text, int Goods, int Count)> SerialCodes = new Dictionary<string, (int, string, int, int)>
	{
		{ "WELCOME2015", (1, "Option_CodeInput_Reward_Stone", 2, 10) },
		{ "FRIENDPOINT", (2, "Option_CodeInput_Reward_FriendPoint", 3, 200) },
	};
	/// <summary>Words a name may not hold.</summary>
	public static readonly string[] NgWords = { "NGWORD", "ばか" };

	partial void AddFriendHandlers()
	{
		// the follower count in the replies that carry it, and the last login the lists show
		Func<Request, object> applstart = m_handlers["/applstart"];
		On("/applstart", r =>
		{
			var reply = (NwCmdApplstart.OutParam)applstart(r);
			reply._01 = Followers(r.User).Count();
			return reply;
		});
		Func<Request, object> dungeonTop = m_handlers["/dungeon/top"];
		On("/dungeon/top", r =>
		{
			var reply = (NwCmdDungeonTop.OutParam)dungeonTop(r);
			reply._02 = Followers(Require(r)).Count();
			// the counts the KPI events carry: follows, followers, invites accepted
			reply._36 = new NwDataAdSDK { _00 = r.User.Follows.Count, _01 = reply._02, _02 = r.User.InvitesAccepted };
			return reply;
		});
		Func<Request, object> login = m_handlers["/login"];
		On("/login", r =>
		{
			object reply = login(r);
			r.User.LastLogin = Now;
			return reply;
		});
		Func<Request, object> name = m_handlers["/name"];
		On("/name", r =>
		{
			string ng = NgWords.FirstOrDefault(w => r.Str("name").IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
			if (ng == null)
				return name(r);
			Require(r);
			return new NwParseBase.Data<string, string> { _00 = "banned", _01 = ng };
		});

		// friends
		On("/friend/getFollowNum", r =>
		{
			User user = Require(r);
			return new NwCmdFriendFollowNum.OutParam
			{
				_00 = user.Follows.Count,
				_01 = FollowMax,
				_02 = Followers(user).Count(),
				_03 = user.InvitesAccepted,
				_04 = user.InviteUsed ? 0 : 1,
			};
		});
		On("/friend/getFollowList", r =>
		{
			User user = Require(r);
			List<User> follows = user.Follows.Select(Find).Where(u => u != null).Reverse().ToList();
			return new NwCmdFriendFollowList.OutParam { _00 = Page(user, follows, r), _01 = follows.Count };
		});
		On("/friend/getAreFollowerList", r =>
		{
			User user = Require(r);
			List<User> followers = Followers(user).ToList();
			return new NwCmdFriendFollowerList.OutParam { _00 = Page(user, followers, r), _01 = followers.Count };
		});
		On("/friend/apply", r =>
		{
			User user = Require(r);
			User target = Find(r.Str("approval_user_id"));
			if (target == user)
				throw new Failure((int)NetworkError.OneSelfRequestApply, "one cannot follow oneself");
			if (target == null)
				throw new Failure((int)NetworkError.NotExistUserSearch, "no such user");
			if (user.Follows.Contains(target.Id))
				return "";
			if (user.Follows.Count >= FollowMax)
				throw new Failure((int)NetworkError.FollowCountMax, "follow limit reached");
			if (Followers(target).Count() >= FollowerMax)
				throw new Failure((int)NetworkError.FollowerCountMax, "the user's followers are full");
			user.Follows.Add(target.Id);
			return "";
		});
		On("/friend/cancel", r =>
		{
			Require(r).Follows.Remove(r.Str("approval_user_id"));
			return "";
		});
		On("/friend/search", FriendSearch);

		// codes
		On("/reward/input", RewardInput);
	}

	/// <summary>The users who follow this one, the latest login first.</summary>
	IEnumerable<User> Followers(User user)
	{
		return m_users.Values.Where(u => u.Follows.Contains(user.Id)).OrderByDescending(u => u.LastLogin, StringComparer.Ordinal);
	}

	/// <summary>
	/// One page of a list from offset, sorted by sort_id (the client's FriendNetwork: 1 rarity, 2 level, 3 last login; 0 and the
	/// rarity, which the server does not know, keep the list's order).
	/// </summary>
	NwDataFriendFollow[] Page(User viewer, List<User> users, Request r)
	{
		IEnumerable<User> sorted = users;
		switch (r.Int("sort_id"))
		{
			case 2: sorted = users.OrderByDescending(u => Leader(u)._02); break;
			case 3: sorted = users.OrderByDescending(u => u.LastLogin, StringComparer.Ordinal); break;
		}
		return sorted.Skip(Math.Max(0, r.Int("offset"))).Take(FriendPageSize).Select(u => FriendRow(viewer, u)).ToArray();
	}

	/// <summary>The user's leader (the first unit of the deck in use), or a plain unit when it has none.</summary>
	static NwDataPlayerUnit Leader(User user)
	{
		NwDataPlayerDeck deck = user.Decks.FirstOrDefault(d => d._00 == user.SelectedDeck);
		NwDataPlayerUnit unit = deck == null ? null : user.Units.FirstOrDefault(u => u._00 == deck._01);
		return unit ?? user.Units.FirstOrDefault() ?? new NwDataPlayerUnit { _00 = "0", _01 = Partners[0], _02 = 1 };
	}

	/// <summary>A user as the viewer sees it: id, name, level, follow state (1 followed, 2 a follower, 3 both), leader, last login.</summary>
	NwDataFriendFollow FriendRow(User viewer, User user)
	{
		NwDataPlayerUnit leader = Leader(user);
		bool follows = viewer.Follows.Contains(user.Id);
		bool followed = user.Follows.Contains(viewer.Id);
		return new NwDataFriendFollow
		{
			_00 = user.Id,
			_01 = user.Name,
			_02 = LevelOf(user.Exp),
			_03 = (follows ? 1 : 0) + (followed ? 2 : 0),
			_04 = leader._00,
			_05 = leader._01,
			_06 = Math.Max(1, leader._02),
			_07 = user.LastLogin,
		};
	}

	/// <summary>A user by its id (digits only); not oneself.</summary>
	object FriendSearch(Request r)
	{
		User user = Require(r);
		string id = r.Str("search_user_id");
		if (id.Length == 0 || !id.All(char.IsDigit))
			throw new Failure((int)NetworkError.InvalidInputCharacter, "a user id is digits");
		if (id == user.Id)
			throw new Failure((int)NetworkError.OneSelfSearch, "that is one's own id");
		User found = Find(id);
		if (found == null)
			throw new Failure((int)NetworkError.NotExistUserSearch, "no such user");
		NwDataFriendFollow row = FriendRow(user, found);
		return new NwCmdFriendSearch.OutParam { _00 = row._00, _01 = row._01, _02 = row._02, _03 = row._03, _04 = row._04, _05 = row._05, _06 = row._06, _07 = row._07 };
	}

	/// <summary>A serial code (once per user, its reward to the presents), or an invite code: another user's id, one per user, counted for the inviter.</summary>
	object RewardInput(Request r)
	{
		User user = Require(r);
		string code = r.Str("serial_code").Trim();
		if (r.Int("serial_type") == SerialTypeInvite)
		{
			if (user.InviteUsed)
				throw new Failure((int)NetworkError.UsedInviteCode, "an invite code was entered already");
			if (code == user.Id)
				throw new Failure((int)NetworkError.InviteSelfInputCode, "that is one's own invite code");
			User inviter = Find(code);
			if (inviter == null)
				throw new Failure((int)NetworkError.NoExistInviteCode, "no such invite code");
			user.InviteUsed = true;
			inviter.InvitesAccepted++;
			return new NwCmdRewardInput.OutParam { _00 = SerialTypeInvite, _01 = "" };
		}
		(int Kind, string Text, int Goods, int Count) reward;
		if (!SerialCodes.TryGetValue(code.ToUpperInvariant(), out reward))
			throw new Failure((int)NetworkError.NoExistRewardCode, "no such serial code");
		if (user.RewardCodes.Contains(code.ToUpperInvariant()))
			throw new Failure((int)NetworkError.UsedRewardCode, "the code was used already");
		user.RewardCodes.Add(code.ToUpperInvariant());
		Presents(user);
		AddPresent(user, reward.Goods, 0, reward.Count, "Serial code " + code.ToUpperInvariant(), 30);
		return new NwCmdRewardInput.OutParam { _00 = reward.Kind, _01 = reward.Text };
	}
}
