// Test helper: the game server stand-in in-process on a free port, a fresh save folder, and the
// player's scenes; requests sent through the game's NetworkManager, frames run until they answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

static class Net
{
	static GameServer s_server;

	public static GameServer Server
	{
		get
		{
			// Started lazily, once per process, and shared by every test that passes no server of
			// its own.
			if (s_server == null)
			{
				s_server = new GameServer();
				s_server.Start();
			}
			return s_server;
		}
	}

	/// <summary>A fresh player (new save folder) on a scene the player registers, talking to the stand-in (or to this server).</summary>
	public static void Scene(string name, GameServer server = null)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", (server ?? Server).Host);
		// A new GUID folder on every call, so no save from an earlier test carries over.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N")));
		EngineHost.Reset();
		PlayerScenes.Register(name);
		EngineHost.LoadScene(name);
	}

	public static void Until(Func<bool> done, int maxFrames = 600)
	{
		// The condition is checked before each frame, so one already true runs no frame. It is
		// checked once more after the loop so that a timeout fails with the frame count.
		for (int i = 0; i < maxFrames && !done(); i++)
			EngineHost.Frame();
		Assert.True(done(), "not done after " + maxFrames + " frames");
	}

	/// <summary>The network debug scene, ready (boot and new-user entry done).</summary>
	public static NetworkManager Ready(GameServer server = null)
	{
		Scene("NwSampleMain", server);
		Until(() => NetworkManager.Instance != null && NetworkManager.Instance.IsReady);
		return NetworkManager.Instance;
	}

	public static NetworkManager.Result Send(params NwCmdBase[] cmds)
	{
		NetworkManager.Result result = null;
		NetworkManager.Instance.Request(cmds.ToList(), r => result = r);
		Until(() => result != null);
		return result;
	}

	public static NetworkManager.Result Login()
	{
		NetworkManager.Result result = null;
		NwCmdUtil.StartLogin(r => result = r);
		Until(() => result != null);
		return result;
	}
}
