// The start: what the Unity player does for the game. It registers each scene's root objects, builds
// the first scene, runs frames of game time, and plays the scripted input given on the command line.
//   dotnet run --project player -- [--scene Boot] [--seconds 10] [--wait 3] [--call Type[#n].Method]... [--click "text"]... [--set Type.member=value]... [--tap]...
// Unless the setting GAME_SERVER names a server, it starts the game server stand-in on a free port of 127.0.0.1,
// keeping its users in the game's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The scenes the player knows, as the Unity project's build settings list them.</summary>
public static partial class PlayerScenes
{
	/// <summary>The game's scenes (ScenesName) and the debug scenes with their root components; the engine's placeholders fill the rest.</summary>
	public static readonly Dictionary<string, SceneObject[]> Scenes = new Dictionary<string, SceneObject[]>
	{
		{ ScenesName.Boot, new[] { new SceneObject("Boot", typeof(Boot)), new SceneObject("UI Root", typeof(UIRoot)) } },
		{ ScenesName.Title, new[] {
			new SceneObject("UI Root", typeof(UIRoot)),
			new SceneObject("UI Root/TitleMain", typeof(TitleMain), typeof(SubMenu)).Link("m_SupportPrefs", "Support"),
			new SceneObject("Support", typeof(Title_SubMenu_Support), typeof(SubMenu)).Link("m_InfomationPrefs", "Infomation").Prefab(),
			new SceneObject("Infomation", typeof(Title_SubMenu_Infomation), typeof(SubMenu)).Prefab(),
			new SceneObject("TitleTransitionManager", typeof(TitleTransitionManager)).Link("m_ActiveObj", "UI Root/TitleMain") }.Concat(IconManager()).ToArray() },
		{ ScenesName.MainMenu, MainMenuScene() },
		{ ScenesName.Quest, QuestScene() },
		{ ScenesName.Game, GameScene() },
		{ ScenesName.MultiPlay_Menu, MultiPlayMenuScene() },
		{ "NwSampleMain", Roots(typeof(NwSampleMain), typeof(NetworkSetting), typeof(NetworkManager), typeof(AssetBundleManager),
			typeof(AssetBundleHelper), typeof(LocalSaveDataManager), typeof(NwErrorManager), typeof(UIRoot)) },
		{ "PurchaseSample", Roots(typeof(PurchaseSample), typeof(NetworkSetting), typeof(NetworkManager), typeof(AssetBundleManager),
			typeof(LocalSaveDataManager), typeof(NwErrorManager), typeof(PurchaseManager), typeof(UIRoot)) },
	};

	/// <summary>One root object for each component, named after it.</summary>
	static SceneObject[] Roots(params Type[] components)
	{
		return components.Select(t => new SceneObject(t.Name, t)).ToArray();
	}

	/// <summary>The game's scenes, and a debug or sample scene named after its one root, a MonoBehaviour of the game.</summary>
	public static void Register(string first)
	{
		foreach (var s in Scenes)
			EngineHost.RegisterScene(s.Key, s.Value);
		Type root = typeof(ScenesName).Assembly.GetType(first);
		if (!Scenes.ContainsKey(first) && root != null && typeof(MonoBehaviour).IsAssignableFrom(root))
			EngineHost.RegisterScene(first, root);
		foreach (var s in DebugScenes())
			EngineHost.RegisterScene(s.Key, s.Value);
	}
}

public static class Program
{

	static int Main(string[] args)
	{
		string scene = ScenesName.Boot;
		float seconds = 10f;
		float wait = 3f;
		var steps = new List<KeyValuePair<string, string>>();
		for (int i = 0; i + 1 < args.Length || (i < args.Length && args[i] == "--tap"); i += 2)
		{
			switch (args[i])
			{
				case "--tap": steps.Add(new KeyValuePair<string, string>(args[i--], "")); break;
				case "--scene": scene = args[i + 1]; break;
				case "--seconds": seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
				case "--wait": wait = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
				case "--call":
				case "--set":
				case "--click": steps.Add(new KeyValuePair<string, string>(args[i], args[i + 1])); break;
				default:
					Console.Error.WriteLine("unknown option " + args[i]);
					return 2;
			}
		}

		// The game server stand-in runs beside the game unless the setting GAME_SERVER names a server.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
		{
			// its users kept beside the game's saved data, so a second run finds the user of the first
			var server = new GameServer { DataFile = System.IO.Path.Combine(Application.persistentDataPath, "server.json") };
			server.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER", server.Host);
		}
		PlayerScenes.Register(scene);
		EngineHost.LoadScene(scene);
		float stepAt = Time.time + wait;
		float dueAt = -1f;
		int next = 0;
		while (Time.time < seconds && !EngineHost.QuitRequested)
		{
			if (next < steps.Count && Time.frameCount > 0 && (EngineHost.Idle || Time.time >= stepAt))
			{
				// a step whose target isn't live yet waits for it, up to --wait more
				if (dueAt < 0f)
					dueAt = Time.time;
				if (Live(steps[next]) || Time.time >= dueAt + wait)
				{
					Play(steps[next++]);
					stepAt = Time.time + wait;
					dueAt = -1f;
				}
			}
			EngineHost.Frame();
		}
		EngineHost.Quit();
		Console.WriteLine("Ended in scene: " + EngineHost.SceneName);
		return 0;
	}

	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>The game's (or NGUI's) type of that name.</summary>
	static Type TypeNamed(string name)
	{
		return typeof(ScenesName).Assembly.GetType(name) ?? typeof(UILabel).Assembly.GetType(name);
	}

	/// <summary>The live component "Type", or "Type#n": the n-th live one (from 0), as a tap on one item of a list.</summary>
	static Component Target(string name)
	{
		string[] typeAndIndex = name.Split('#');
		Type type = TypeNamed(typeAndIndex[0]);
		return type == null ? null : typeAndIndex.Length > 1
			? UnityEngine.Object.FindObjectsOfType(type).Skip(int.Parse(typeAndIndex[1])).FirstOrDefault() as Component : EngineHost.Find(type);
	}

	/// <summary>Whether the component that a --call or --set step names is live (other steps need none).</summary>
	static bool Live(KeyValuePair<string, string> step)
	{
		int end = step.Key == "--set" ? step.Value.IndexOf('.') : step.Key == "--call" ? step.Value.LastIndexOf('.') : -2;
		return end == -2 || (end > 0 && Target(step.Value.Substring(0, end)) != null);
	}

	/// <summary>
	/// Type.member.member=value: what the player types or picks into a field, set on the live component of that
	/// type by following its fields and properties (the value converted to the last member's type).
	/// </summary>
	static void Set(string assignment)
	{
		int eq = assignment.IndexOf('=');
		string[] path = assignment.Substring(0, eq).Split('.');
		object target = Target(path[0]);
		for (int i = 1; target != null && i < path.Length; i++)
		{
			Type t = target.GetType();
			MemberInfo member = null;
			for (Type b = t; b != null && member == null; b = b.BaseType)
				member = (MemberInfo)b.GetField(path[i], Members | BindingFlags.DeclaredOnly) ?? b.GetProperty(path[i], Members | BindingFlags.DeclaredOnly);
			if (member == null)
			{
				target = null;
				break;
			}
			if (i < path.Length - 1)
			{
				target = member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
				continue;
			}
			Type valueType = member is FieldInfo fi ? fi.FieldType : ((PropertyInfo)member).PropertyType;
			object value = valueType.IsEnum ? Enum.Parse(valueType, assignment.Substring(eq + 1))
				: Convert.ChangeType(assignment.Substring(eq + 1), valueType, CultureInfo.InvariantCulture);
			if (member is FieldInfo field)
				field.SetValue(target, value);
			else
				((PropertyInfo)member).SetValue(target, value);
			return;
		}
		Console.WriteLine("[player] no live " + assignment.Substring(0, eq));
	}

	/// <summary>One step of the scripted input (--call, --set, --click or --tap with its value), played now.</summary>
	public static void Play(KeyValuePair<string, string> step)
	{
		Console.WriteLine("[player] " + step.Key.TrimStart('-') + " " + step.Value);
		if (step.Key == "--click")
		{
			EngineHost.Click(step.Value);
			return;
		}
		if (step.Key == "--tap")
		{
			EngineHost.Tap();
			return;
		}
		if (step.Key == "--set")
		{
			Set(step.Value);
			return;
		}
		int dot = step.Value.LastIndexOf('.');
		Component target = dot < 0 ? null : Target(step.Value.Substring(0, dot));
		MethodInfo method = target == null ? null : TypeNamed(step.Value.Substring(0, dot).Split('#')[0]).GetMethods(Members)
			.Where(m => m.Name == step.Value.Substring(dot + 1)).OrderBy(m => m.GetParameters().Count(p => !p.IsOptional)).FirstOrDefault();
		if (target == null || method == null)
		{
			Console.WriteLine("[player] no live " + step.Value);
			return;
		}
		try
		{
			// an argument as the inspector sets it: the button's own object for a GameObject, else None
			object result = method.Invoke(target, method.GetParameters().Select(p => p.IsOptional ? p.DefaultValue
				: p.ParameterType == typeof(GameObject) ? target.gameObject : null).ToArray());
			if (result is System.Collections.IEnumerator routine)
				((MonoBehaviour)target).StartCoroutine(routine);
		}
		catch (TargetInvocationException e)
		{
			UnityEngine.Debug.LogException(e.InnerException);
		}
	}
}
