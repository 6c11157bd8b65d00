// The network layer's jobs against the game server stand-in: login, the API families the screens use,
// and the rules they rest on (request signature, encryption, error results, retry).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test except the encryption one starts with Net.Ready, which gives a fresh save folder and
/// a booted debug scene against the shared in-process server, so server-side user records can be
/// edited before the calls under test.
/// </summary>
public class NetworkTests
{
	[Fact]
	public void BootEntryAndLoginLeaveASessionAndTheServersTutorialProgressInAuth()
	{
		NetworkManager network = Net.Ready();
		GameServer.User user = Net.Server.Users.Single(u => u.Id == network.Auth.UserId);
		// The progress is set on the server's record after boot entry, so the value reaching Auth
		// at the end can only have come from the login reply.
		user.TutorialProgress = 3;

		Assert.Equal(NetworkError.NoError, Net.Login().Error);

		Assert.False(NwCmdUtil.IsNewUser);
		Assert.Equal(user.SessionId, network.Auth.SessionId);
		Assert.Equal(3, network.Auth.TutorialProgress);
		Assert.Equal(user.Password, network.Auth.UserPassword);
	}

	[Fact]
	public void PlayerDataSetThroughTheApiComesBackWithApplstart()
	{
		Net.Ready();
		Net.Login();
		var select = new NwCmdTutorialSelect(1);
		Assert.Equal(NetworkError.NoError, Net.Send(new NwCmdName("Momo"), select).Error);

		var start = new NwCmdApplstart();
		Assert.Equal(NetworkError.NoError, Net.Send(start).Error);
		Assert.Equal("Momo", start.outParam._00._00);
		Assert.Equal(84, start.outParam._15.Single()._01);
		Assert.Equal(start.outParam._15[0]._00, start.outParam._14[0]._01);
	}

	[Fact]
	public void DeckSetThroughTheApiComesBackWithTheDeckList()
	{
		Net.Ready();
		Net.Login();
		Net.Send(new NwCmdTutorialSelect(1));
		// equip 2 picks deck 2, and deck2ids fills its five slots as "1", "1" and three empties;
		// the deck list must then report 2 as the selected deck and "1", "1", "" in deck index 2's
		// first three slots.
		var param = new NwCmdUnitSetdeck.InParam { equip = 2, deck2 = 1, deck2ids = new[] { "1", "1", "", "", "" } };
		Assert.Equal(NetworkError.NoError, Net.Send(new NwCmdUnitSetdeck(param)).Error);

		var list = new NwCmdUnitDecklist();
		Net.Send(list);
		Assert.Equal(2, list.outParam._00);
		Assert.Equal(new[] { "1", "1", "" }, new[] { list.outParam._01[2]._01, list.outParam._01[2]._02, list.outParam._01[2]._03 });
	}

	[Fact]
	public void QuestGachaFriendPresentAndShopCallsAreAnsweredAndParsed()
	{
		Net.Ready();
		Net.Login();
		var top = new NwCmdDungeonTop(0, 0, 0, 0, 0, 0, 0, 0);
		var gacha = new NwCmdGachaList(0);
		var follow = new NwCmdFriendFollowList(0, 0);
		var presents = new NwCmdPresentList();
		var shop = new NwCmdShopList(4);
		Assert.Equal(NetworkError.NoError, Net.Send(top, gacha, follow, presents, shop).Error);
		Assert.NotNull(top.outParam._07);
		Assert.NotNull(gacha.outParam._00);
		Assert.NotNull(follow.outParam._00);
		Assert.NotNull(presents.outParam._00);
		Assert.NotNull(shop.outParam._00);
	}

	[Fact]
	public void RequestIsSignedOverTheHkeysThenTheFieldsThenTheArraysAndTheApiName()
	{
		Net.Ready();
		NwAuthBase auth = NetworkManager.Instance.Auth;
		// Fixed auth values make the signed text predictable; the space in "s 1" shows that values
		// are percent-encoded before signing ("s%201").
		auth.UserId = "1000009";
		auth.Token = "tok";
		auth.SessionId = "s 1";
		auth.DataVersion = 5;
		var cmd = new NwCmdPresentReceive(new[] { "a", "b" }, null);
		var request = new NwRequestBase(NetworkManager.Instance);
		cmd.ExecCmd();
		cmd.CreateHTTPRequest(request);
		// The built headers are private, so they are read by reflection from NwRequestBase's
		// m_Headers.
		var headers = (Dictionary<string, string>)typeof(NwRequestBase).GetField("m_Headers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(request);

		// hkeys gives the signing order: the fixed header keys first, then the command's array
		// field.
		Assert.Equal("uid,cver,atime,device,User-Agent,sid,apstage,version,present_ids", headers["hkeys"]);
		// atime is stamped when the request is built, so the test takes it from the headers and
		// percent-encodes its spaces and colons as the signed text has them.
		string atime = headers["atime"].Replace(" ", "%20").Replace(":", "%3A");
		// Pairs are joined with &, array items are keyed as present_ids[0] and present_ids[1] with
		// the brackets encoded, and the API path is appended with no separator.
		string source = "uid=1000009&cver=10000&atime=" + atime + "&device=PC&User-Agent=Android&sid=s%201&apstage=app&version=5"
			+ "&present_ids%5B0%5D=a&present_ids%5B1%5D=b/present/receive/";
		// The expected hash is HMAC-SHA256 keyed with the auth token over that text, as lowercase
		// hex.
		using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes("tok")))
			Assert.Equal(Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(source))).ToLowerInvariant(), headers["hash"]);
	}

	[Fact]
	public void TextEncryptedWithATokenDecryptsWithItAndNotWithAnother()
	{
		var encrypt = new NwEncryptBase();
		string sealedId = encrypt.EncryptByToken("1000001", "token-a");
		Assert.Equal("1000001", encrypt.DecryptByFixedIV(sealedId, "token-a"));
		Assert.Equal("0123456789abcdef", encrypt.DecryptByFixedIV(encrypt.EncryptByToken("0123456789abcdef", "token-a"), "token-a"));
		// Decrypting with another token is only required to give a different text; the test
		// expects a return value, not an exception.
		Assert.NotEqual("1000001", encrypt.DecryptByFixedIV(sealedId, "token-b"));
	}

	[Fact]
	public void ServerErrorReachesTheCallerWithItsCodeAndMessage()
	{
		Net.Ready();
		NetworkManager.Result result = null;
		// An unknown transfer id makes the server fail; its code must arrive mapped to
		// InvalidTransferId, with the message passed through unchanged.
		NwCmdUtil.StartTransfer("NO-SUCH-ID", r => result = r);
		Net.Until(() => result != null);

		Assert.Equal(NetworkError.InvalidTransferId, result.Error);
		Assert.Equal("transfer id not found", result.ErrorMessage);
	}

	[Fact]
	public void UnreachableServerIsNotConnectedAndBecomesRetryWhenRetryIsOn()
	{
		NetworkManager network = Net.Ready();
		// Nothing listens on port 1. The address is changed after Ready, so the test relies on
		// each request reading GAME_SERVER when it is sent.
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:1");
		try
		{
			Assert.Equal(NetworkError.NotConnected, Net.Send(new NwCmdDataver()).Error);
			// The same unreachable server yields NotConnected with retry off, and Retry with
			// IsRetry set once EnableRetry is on.
			network.EnableRetry = true;
			Assert.Equal(NetworkError.Retry, Net.Send(new NwCmdDataver()).Error);
			Assert.True(network.IsRetry);
		}
		finally
		{
			// Both settings are restored even on failure, because later tests share the static
			// server and the process environment.
			network.EnableRetry = false;
			Environment.SetEnvironmentVariable("GAME_SERVER", Net.Server.Host);
		}
	}
}
