// Host side of the engine stand-in: what the Unity player itself does. The start (player/) registers
// each scene's root objects, loads the first scene and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An object of a scene: its path ("UI Root/TitleMain"), components, and fields set to other objects of the scene.</summary>
	public sealed class SceneObject
	{
		internal readonly string m_path;
		internal readonly Type[] m_components;
		internal readonly List<KeyValuePair<string, string[]>> m_links = new List<KeyValuePair<string, string[]>>();
		internal bool m_prefab;
		internal readonly List<KeyValuePair<string, int>> m_sizes = new List<KeyValuePair<string, int>>();
		internal readonly List<KeyValuePair<string, object>> m_values = new List<KeyValuePair<string, object>>();
		internal readonly List<KeyValuePair<string, string[]>> m_assets = new List<KeyValuePair<string, string[]>>();
		internal readonly List<AnimationClip> m_clips = new List<AnimationClip>();

		public SceneObject(string path, params Type[] components)
		{
			m_path = path;
			m_components = components;
		}

		/// <summary>
		/// The field (of a component here) refers to the object at targetPath, or to its component of the field's type; an array or
		/// list field to each of the targets, in order. A null target: the field is None. "data.field" links a field of what a field
		/// here holds: an asset given by Set, or a serialized class.
		/// </summary>
		public SceneObject Link(string field, params string[] targetPaths)
		{
			m_links.Add(new KeyValuePair<string, string[]>(field, targetPaths ?? new string[] { null }));
			return this;
		}

		/// <summary>An array field (of a component here; "data.field" as for Link) holds this many elements in the scene data, each a blank placeholder.</summary>
		public SceneObject Size(string field, int count)
		{
			m_sizes.Add(new KeyValuePair<string, int>(field, count));
			return this;
		}

		/// <summary>A value of the scene data (a number, a curve…): the field or property of a component here, or of the object itself (tag, layer), set to it.</summary>
		public SceneObject Set(string member, object value)
		{
			m_values.Add(new KeyValuePair<string, object>(member, value));
			return this;
		}

		/// <summary>The object is a prefab the scene's components refer to (an asset: never active itself, the code instantiates it).</summary>
		public SceneObject Prefab()
		{
			m_prefab = true;
			return this;
		}

		/// <summary>
		/// The animator here plays a clip of this length (seconds) in the state of this name (null: its default state, played when it is
		/// enabled or its object activated), sending each event (time, function) to the object's components as the clip reaches it.
		/// </summary>
		public SceneObject Clip(string state, float length, params (float time, string function)[] events)
		{
			m_clips.Add(new AnimationClip { name = state, m_length = length, events = events.Select(e => new AnimationEvent { time = e.time, functionName = e.function }).ToArray() });
			return this;
		}

		/// <summary>The array field (of a component here) holds these assets (art: blank ones of its element type, with these names); an asset field, the one named.</summary>
		public SceneObject Assets(string field, params string[] names)
		{
			m_assets.Add(new KeyValuePair<string, string[]>(field, names));
			return this;
		}
	}

	public static class EngineHost
	{
		/// <summary>A scene: one root object for each component type, named after it; placeholders fill the rest.</summary>
		public static void RegisterScene(string name, params Type[] roots)
		{
			RegisterScene(name, roots.Select(t => new SceneObject(t.Name, t)).ToArray());
		}

		/// <summary>A scene: its objects (by path, parents made as needed) with their components and the references between them that the code needs.</summary>
		public static void RegisterScene(string name, params SceneObject[] objects)
		{
			if (!Engine.s_sceneNames.Contains(name))
				Engine.s_sceneNames.Add(name);
			Engine.s_scenes[name] = objects;
		}

		/// <summary>The project's script execution order for a MonoBehaviour type (lower runs its Start and Update first; 0 is the default).</summary>
		public static void SetExecutionOrder(Type type, int order)
		{
			Engine.s_executionOrder[type] = order;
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

		/// <summary>No scene change waits, every behaviour has started, and no coroutine or clip with events is running.</summary>
		public static bool Idle
		{
			get
			{
				return Engine.s_nextScene == null && Engine.s_coroutines.All(c => c.m_done) && !Animator.Playing
					&& Engine.Behaviours().All(mb => mb.m_started || !mb.m_onEnabled);
			}
		}

		/// <summary>A tap on the screen: the left mouse button is down during the next frame.</summary>
		public static void Tap()
		{
			Input.s_tapFrame = Time.frameCount;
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
			Restarted?.Invoke();
		}

		/// <summary>A fresh start of the player: what other stand-ins keep for the process's life (Photon's in-process rooms) goes.</summary>
		public static event Action Restarted;

		/// <summary>The player quits: OnApplicationQuit on every live MonoBehaviour.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Engine.Behaviours())
				Engine.Call(mb, "OnApplicationQuit");
		}
	}
}
