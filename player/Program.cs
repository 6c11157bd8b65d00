// The start: what the Unity player does for the game. It registers each scene's root objects, builds
// the first scene, runs frames of game time, and plays the scripted input given on the command line.
//   dotnet run --project player -- [--scene Boot] [--seconds 10] [--wait 3] [--call Type.Method]... [--click "text"]...
// Unless the setting GAME_SERVER names a server, it starts the game server stand-in on a free port of 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The scenes the player knows, as the Unity project's build settings list them.</summary>
public static class PlayerScenes
{
	/// <summary>The game's scenes (ScenesName) and the debug scenes with their root components; the engine's placeholders fill the rest.</summary>
	public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
	{
		{ "NwSampleMain", new[] { typeof(NwSampleMain), typeof(NetworkSetting), typeof(NetworkManager), typeof(AssetBundleManager),
			typeof(AssetBundleHelper), typeof(LocalSaveDataManager), typeof(NwErrorManager), typeof(UIRoot) } },
		{ "PurchaseSample", new[] { typeof(PurchaseSample), typeof(NetworkSetting), typeof(NetworkManager), typeof(AssetBundleManager),
			typeof(LocalSaveDataManager), typeof(NwErrorManager), typeof(PurchaseManager), typeof(UIRoot) } },
	};

	/// <summary>The game's scenes, and a debug or sample scene named after its one root, a MonoBehaviour of the game.</summary>
	public static void Register(string first)
	{
		foreach (var s in Scenes)
			EngineHost.RegisterScene(s.Key, s.Value);
		Type root = typeof(ScenesName).Assembly.GetType(first);
		if (!Scenes.ContainsKey(first) && root != null && typeof(MonoBehaviour).IsAssignableFrom(root))
			EngineHost.RegisterScene(first, root);
	}
}

static class Program
{

	static int Main(string[] args)
	{
		string scene = ScenesName.Boot;
		float seconds = 10f;
		float wait = 3f;
		var steps = new List<KeyValuePair<string, string>>();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--scene": scene = args[i + 1]; break;
				case "--seconds": seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
				case "--wait": wait = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
				case "--call":
				case "--click": steps.Add(new KeyValuePair<string, string>(args[i], args[i + 1])); break;
				default:
					Console.Error.WriteLine("unknown option " + args[i]);
					return 2;
			}
		}

		// The game server stand-in runs beside the game unless the setting GAME_SERVER names a server.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
		{
			var server = new GameServer();
			server.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER", server.Host);
		}
		PlayerScenes.Register(scene);
		EngineHost.LoadScene(scene);
		float stepAt = Time.time + wait;
		int next = 0;
		while (Time.time < seconds && !EngineHost.QuitRequested)
		{
			if (next < steps.Count && Time.frameCount > 0 && (EngineHost.Idle || Time.time >= stepAt))
			{
				Play(steps[next++]);
				stepAt = Time.time + wait;
			}
			EngineHost.Frame();
		}
		EngineHost.Quit();
		Console.WriteLine("Ended in scene: " + EngineHost.SceneName);
		return 0;
	}

	static void Play(KeyValuePair<string, string> step)
	{
		Console.WriteLine("[player] " + step.Key.TrimStart('-') + " " + step.Value);
		if (step.Key == "--click")
		{
			EngineHost.Click(step.Value);
			return;
		}
		int dot = step.Value.LastIndexOf('.');
		Type type = dot < 0 ? null : typeof(ScenesName).Assembly.GetType(step.Value.Substring(0, dot));
		Component target = type == null ? null : EngineHost.Find(type);
		MethodInfo method = type?.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == step.Value.Substring(dot + 1) && m.GetParameters().All(p => p.IsOptional));
		if (target == null || method == null)
		{
			Console.WriteLine("[player] no live " + step.Value);
			return;
		}
		try
		{
			object result = method.Invoke(target, method.GetParameters().Select(p => p.DefaultValue).ToArray());
			if (result is System.Collections.IEnumerator routine)
				((MonoBehaviour)target).StartCoroutine(routine);
		}
		catch (TargetInvocationException e)
		{
			UnityEngine.Debug.LogException(e.InnerException);
		}
	}
}
