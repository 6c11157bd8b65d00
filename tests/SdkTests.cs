// Jobs that run on the vendor SDKs' stand-ins: Photon room payloads and saves packed by NetworkPacker
// (MsgPack, LitJson), and a purchase through Google IAB billing, which answers unpaid.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SdkTests
{
	[Fact]
	public void RoomPayloadPacksAndUnpacksWithTheRoomTokenAndNotWithAnother()
	{
		Net.Ready();
		var enemies = new List<NetWorkEnemyData> { new NetWorkEnemyData { m_Hp = 120, m_SkillId = 3, m_IsAlive = true }, new NetWorkEnemyData() };
		// Setting one status-ailment slot checks that array elements survive the round trip, not
		// just the scalar fields.
		enemies[0].m_StatusAilement[2] = 4;

		// The same token string is passed to Pack and to the first Unpack; only that pairing is
		// expected to give the data back.
		string packed = NetworkPacker.Pack(enemies, "room-token", NetworkPacker.Type.MsgPack);
		List<NetWorkEnemyData> back = NetworkPacker.Unpack<List<NetWorkEnemyData>>(packed, "room-token", NetworkPacker.Type.MsgPack);

		Assert.Equal(2, back.Count);
		// Boxing the four fields into one object array checks them all in a single assertion, in
		// this order: hp 120, skill 3, alive, ailment slot 2 holding 4.
		Assert.Equal(new object[] { 120, 3, true, 4 }, new object[] { back[0].m_Hp, back[0].m_SkillId, back[0].m_IsAlive, back[0].m_StatusAilement[2] });
		// A payload unpacked with a token other than the one it was packed with must come back
		// null.
		Assert.Null(NetworkPacker.Unpack<List<NetWorkEnemyData>>(packed, "other-token", NetworkPacker.Type.MsgPack));
	}

	[Fact]
	public void UserInfoSavedByTheSaveManagerLoadsBackAfterARestart()
	{
		NetworkManager network = Net.Ready();
		string userId = network.Auth.UserId;
		network.Auth.DataVersion = 12;
		LocalSaveDataManager.Instance.SaveUserInfo();
		// The password is read only after SaveUserInfo, so the reloaded value is compared with
		// what the auth held when the save was made.
		string password = network.Auth.UserPassword;

		// EngineHost.Reset followed by loading NwSampleMain stands for a restart; the waits that
		// follow act on the NetworkManager instance that exists once the wait ends.
		EngineHost.Reset();
		EngineHost.LoadScene("NwSampleMain");
		Net.Until(() => NetworkManager.Instance != null && NetworkManager.Instance.IsReady);

		Assert.Equal(userId, NetworkManager.Instance.Auth.UserId);
		Assert.Equal(password, NetworkManager.Instance.Auth.UserPassword);
		// DataVersion was set to 12 on the auth before saving, and here it is read back from the
		// reloaded save manager's user info.
		Assert.Equal(12, LocalSaveDataManager.Instance.userInfo.dataVersion);
	}

	[Fact]
	public void PurchaseOfAStoreProductEndsUnpaidAndLeavesNoReceipt()
	{
		Net.Scene("PurchaseSample");
		Net.Until(() => NetworkManager.Instance.IsReady && !string.IsNullOrEmpty(NetworkManager.Instance.Auth.SessionId));
		List<PurchaseManager.ProductInfo> products = null;
		// The request callback ignores its error and keeps only the list, so the wait below ends
		// only once a list arrives.
		PurchaseManager.Instance.Request(new[] { new PurchaseManager.RequestInfo(4, "jp.co.belvotia.solitaire.crystal01") }, (error, list) => products = list);
		Net.Until(() => products != null);

		// Nullable so that null means no answer yet; any error value, including PurchaseFailed,
		// ends the wait.
		PurchaseManager.Error? result = null;
		PurchaseManager.Instance.Purchase(products.Single().productId, (error, r, info) => result = error);
		Net.Until(() => result != null);

		Assert.Equal(PurchaseManager.Error.PurchaseFailed, result);
		Assert.Empty(LocalSaveDataManager.Instance.LoadShopBuyInfo().datas);
	}
}
