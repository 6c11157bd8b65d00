// The game server stand-in's answers for the main menu and its shop: the gacha (its top, list, a draw
// for stones and a draw for friend points), the shop's product list, stamina recovery and unit slots.
// Each user keeps the plain state these replies hand back (stones, friend points, stamina, unit slots);
// applstart and dungeon/top carry it to the client as they always do.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public partial class User
	{
		public int PaidStones;
		public int FreeStones = 30;
		public int FriendPoints = 400;
		public int Stamina = 10;
		public int StaminaMax = 20;
		/// <summary>The time the stamina was counted at (it is regained from there).</summary>
		public string StaminaTime = Now;
		public int UnitMax = 50;
		/// <summary>How many more times the unit slots may be bought (-1: no limit).</summary>
		public int UnitExpansionsLeft = 5;
		/// <summary>Units drawn so far, which picks the next ones.</summary>
		public int Draws;
	}

	/// <summary>The one gacha for stones: one draw for 5, ten for 50.</summary>
	const int GachaId = 1;
	const int GachaOnePrice = 5;
	const int GachaManyPrice = 50;
	const int GachaManyCount = 10;
	/// <summary>Friend points for one draw of the friend gacha (the client's price).</summary>
	const int FriendGachaPrice = 200;
	/// <summary>Stones for a stamina recovery and for unit slots, and the slots bought (the client's prices).</summary>
	const int StaminaRecoveryPrice = 5;
	const int UnitSlotsPrice = 5;
	const int UnitSlotsAdded = 50;
	/// <summary>The units a gacha hands out, in turn (CharaMaster ids).</summary>
	static readonly int[] GachaUnits = { 3, 17, 29, 45, 58, 66, 72, 90, 101, 115 };
	/// <summary>The shop's stone products: goods id, store product id, stones, price (yen).</summary>
	public static readonly (int Id, string Product, int Stones, int Price)[] StoneProducts =
	{
		(1, "stone.5", 5, 120),
		(2, "stone.30", 30, 600),
		(3, "stone.65", 65, 1200),
	};

	/// <summary>The asset bundles the menus and the battle (its skills' sounds and effects) draw from (all empty here: art is not here).</summary>
	static readonly string[] MenuBundles = new[] { "CommonMultiItemIcon", "GameUnitIcon", "GameMomongaIcon", "GameSkillSE", "GameSkillEffect", "MainMenuUnitIcon", "MainMenuDeckChara" }
		.Concat(Enumerable.Range(0, 13).Select(n => string.Format("CommonUnitIllust/CommonUnitIllust_{0:000}", n * 10))).ToArray();

	partial void AddMenuHandlers()
	{
		// the user's menu state in the replies that carry it
		Func<Request, object> applstart = m_handlers["/applstart"];
		On("/applstart", r =>
		{
			var reply = (NwCmdApplstart.OutParam)applstart(r);
			User user = r.User;
			(reply._00._03, reply._00._04, reply._00._05) = Stamina(user);
			reply._00._06 = user.UnitMax;
			reply._00._07 = user.PaidStones;
			reply._00._08 = user.FreeStones;
			reply._00._09 = user.FriendPoints;
			// the menus' art, installed at the title: icons and the units' illustrations (one bundle per ten units)
			var bundles = new List<NwDataAssetBundle>(reply._16 != null && reply._16._00 != null ? reply._16._00 : new NwDataAssetBundle[0]);
			foreach (string name in MenuBundles)
				if (!bundles.Any(b => b._00 == name))
					bundles.Add(new NwDataAssetBundle(name, 1, ""));
			reply._16 = new NwDataAssetBundleInfo { _00 = bundles.ToArray(), _01 = reply._16 != null ? reply._16._01 : "" };
			return reply;
		});
		Func<Request, object> dungeonTop = m_handlers["/dungeon/top"];
		On("/dungeon/top", r =>
		{
			var reply = (NwCmdDungeonTop.OutParam)dungeonTop(r);
			reply._32 = Require(r).UnitExpansionsLeft;
			return reply;
		});

		// gacha
		On("/gacha/top", r =>
		{
			var reply = Blank<NwCmdGachaTop.OutParam>();
			reply._00 = "gacha_top";
			reply._01 = 1;
			reply._02 = new NwDataAssetBundleInfo { _00 = new[] { new NwDataAssetBundle("MainMenuShopBanner", 1, "") }, _01 = "" };
			reply._03 = "Draw a unit for " + FriendGachaPrice + " friend points.";
			return reply;
		});
		On("/gacha/list", r => new NwCmdGachaList.OutParam { _00 = new[] { RareGacha() } });
		On("/gacha/gachaExec", GachaExec);
		On("/gacha/gachaFreePoint", GachaFree);

		// shop
		On("/shop/list", r => new NwCmdShopList.OutParam { _00 = StoneProducts.Select(ShopItem).ToArray() });
		On("/shop/recoverstamina", RecoverStamina);
		On("/shop/buyunitstorage", BuyUnitStorage);
	}

	static NwCmdGachaList.Data00 RareGacha()
	{
		var gacha = Blank<NwCmdGachaList.Data00>();
		gacha._00 = GachaId;
		gacha._01 = gacha._02 = 1;
		gacha._03 = "1";
		gacha._04 = "Rare gacha";
		gacha._06 = 2;
		gacha._07 = 1;
		gacha._08 = GachaOnePrice;
		gacha._09 = 1;
		gacha._11 = 2;
		gacha._12 = GachaManyPrice;
		gacha._13 = GachaManyCount;
		gacha._16 = DateTime.Now.AddDays(-1).ToString(TimeFormat);
		gacha._17 = DateTime.Now.AddDays(30).ToString(TimeFormat);
		gacha._19 = "One unit for " + GachaOnePrice + " stones.";
		gacha._20 = "Draw 1";
		gacha._22 = GachaManyCount + " units for " + GachaManyPrice + " stones.";
		gacha._23 = "Draw " + GachaManyCount;
		gacha._21 = gacha._24 = "1";
		return gacha;
	}

	/// <summary>A draw of the rare gacha: box 1 one unit, box 2 ten; its price in stones, free ones first.</summary>
	object GachaExec(Request r)
	{
		User user = Require(r);
		if (r.Int("gacha_master_id") != GachaId)
			throw new Failure((int)NetworkError.NotExistGacha, "no such gacha");
		bool many = r.Int("gacha_box_id") == 2;
		Pay(user, many ? GachaManyPrice : GachaOnePrice, NetworkError.NotExistGacha);
		var reply = Blank<NwCmdGachaExec.OutParam>();
		reply._01 = Draw(user, many ? GachaManyCount : 1);
		reply._00 = user.DataVersion;
		reply._02 = user.PaidStones;
		reply._03 = user.FreeStones;
		return reply;
	}

	/// <summary>A draw of the friend gacha: gacha_times units for their friend points; refused when the points are short.</summary>
	object GachaFree(Request r)
	{
		User user = Require(r);
		int times = Math.Max(1, r.Int("gacha_times"));
		if (user.FriendPoints < times * FriendGachaPrice)
			throw new Failure((int)NetworkError.NotExistFreeGacha, "too few friend points");
		user.FriendPoints -= times * FriendGachaPrice;
		var reply = Blank<NwCmdGachaFree.OutParam>();
		reply._01 = Draw(user, times);
		reply._00 = user.DataVersion;
		reply._02 = user.FriendPoints;
		return reply;
	}

	/// <summary>New units for the user, as the gacha hands them out.</summary>
	static NwDataGacha[] Draw(User user, int count)
	{
		var drawn = new List<NwDataGacha>();
		for (int i = 0; i < count; i++)
		{
			NwDataPlayerUnit unit = AddUnit(user, GachaUnits[user.Draws++ % GachaUnits.Length]);
			drawn.Add(new NwDataGacha { _00 = unit._01, _01 = unit._00, _07 = 1 });
		}
		return drawn.ToArray();
	}

	/// <summary>Stones paid, free ones first; refused with this code (the client's purchase refusal unless named) when they are short.</summary>
	static void Pay(User user, int stones, NetworkError shortError = NetworkError.PurchaseUnavailable)
	{
		if (user.FreeStones + user.PaidStones < stones)
			throw new Failure((int)shortError, "too few stones");
		int free = Math.Min(user.FreeStones, stones);
		user.FreeStones -= free;
		user.PaidStones -= stones - free;
	}

	static NwCmdShopList.Data00 ShopItem((int Id, string Product, int Stones, int Price) product)
	{
		var item = Blank<NwCmdShopList.Data00>();
		item._00 = product.Id;
		item._01 = product.Id;
		item._02 = product.Product;
		item._03 = product.Stones + " stones";
		item._04 = 1;
		item._06 = item._07 = product.Stones;
		item._09 = product.Id;
		item._10 = product.Price;
		item._12 = -1;
		return item;
	}

	/// <summary>Stamina filled up by one bar for stones; refused while it is full.</summary>
	object RecoverStamina(Request r)
	{
		User user = Require(r);
		Stamina(user);
		if (user.Stamina >= user.StaminaMax)
			throw new Failure((int)NetworkError.StaminaRecoveryMax, "stamina is full");
		Pay(user, StaminaRecoveryPrice);
		user.Stamina += user.StaminaMax;
		// the client reads the stones left: paid, then free
		return new NwCmdShopRecoverstamina.OutParam { _00 = user.DataVersion, _01 = user.PaidStones, _02 = user.FreeStones };
	}

	/// <summary>More unit slots for stones, while expansions are left (else refused as a purchase).</summary>
	object BuyUnitStorage(Request r)
	{
		User user = Require(r);
		if (user.UnitExpansionsLeft == 0)
			throw new Failure((int)NetworkError.PurchaseUnavailable, "no unit slot expansions left");
		Pay(user, UnitSlotsPrice);
		user.UnitMax += UnitSlotsAdded;
		if (user.UnitExpansionsLeft > 0)
			user.UnitExpansionsLeft--;
		return new NwCmdShopBuyunitstorage.OutParam { _00 = user.DataVersion, _01 = user.PaidStones, _02 = user.FreeStones, _03 = user.UnitMax };
	}
}
