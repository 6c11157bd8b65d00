// Host side of the engine stand-in: what the Unity player itself does. The start (player/) registers
// each scene's root objects, loads the first scene and runs the frames.
using System;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>A scene: one root object for each component type, named after it; placeholders fill the rest.</summary>
		public static void RegisterScene(string name, params Type[] roots)
		{
			if (!Engine.s_sceneNames.Contains(name))
				Engine.s_sceneNames.Add(name);
			Engine.s_scenes[name] = roots;
		}

		/// <summary>Builds the scene now, as the player does with its first scene.</summary>
		public static void LoadScene(string name)
		{
			Engine.RequestScene(name);
			Engine.LoadNow();
		}

		public static void Frame()
		{
			Engine.Frame();
		}

		public static string SceneName
		{
			get { return Engine.s_sceneName; }
		}

		public static bool QuitRequested
		{
			get { return Application.s_quit; }
		}

		/// <summary>No scene change waits and no coroutine is running.</summary>
		public static bool Idle
		{
			get { return Engine.s_nextScene == null && Engine.s_coroutines.All(c => c.m_done); }
		}

		/// <summary>Presses the GUI button with this text on the next OnGUI.</summary>
		public static void Click(string text)
		{
			GUI.Click(text);
		}

		/// <summary>The live, active component of this type, as an inspector-wired event would reach it.</summary>
		public static Component Find(Type type)
		{
			return (Component)Object.FindObjectOfType(type);
		}

		/// <summary>A fresh start of the player: every object goes (kept ones too), with what waited on them.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.s_objects.ToList())
				if (!go.m_destroyed && go.transform.m_parent == null)
					Engine.DestroyNow(go);
			Engine.s_coroutines.Clear();
			Engine.s_invokes.Clear();
			Engine.s_nextScene = null;
			Application.s_quit = false;
		}

		/// <summary>The player quits: OnApplicationQuit on every live MonoBehaviour.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Engine.Behaviours())
				Engine.Call(mb, "OnApplicationQuit");
		}
	}
}
