// Stand-in for the Unity engine's runtime services: Time (a fixed simulated step per frame),
// Debug (to the console), Application (scenes through LoadLevel, persistentDataPath from a setting),
// PlayerPrefs (persisted to a file), Screen, SystemInfo and Input (no device: nothing pressed).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Seconds of game time per simulated frame.</summary>
		public const float Step = 1f / 30f;
		static float s_timeScale = 1f;

		/// <summary>
		/// Each frame moves time on by the fixed Step times timeScale, so deltaTime never follows
		/// real elapsed time as Unity's does; with timeScale 0.5 it is 1/60 s on every frame.
		/// </summary>
		public static float deltaTime { get; private set; } = Step;
		public static float unscaledDeltaTime { get { return Step; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; private set; }
		public static float fixedTime { get { return time; } }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Simulated as the sum of unscaled steps, not the wall clock that Unity reads.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - s_levelStart; } }
		public static int frameCount { get; private set; }
		internal static float s_levelStart;

		public static float timeScale
		{
			get { return s_timeScale; }
			set
			{
				s_timeScale = value;
				deltaTime = Step * value;
			}
		}

		internal static void Advance()
		{
			frameCount++;
			unscaledTime += Step;
			time += deltaTime;
		}
	}

	public static class Debug
	{
		static readonly object s_lock = new object();

		public static bool isDebugBuild
		{
			get { return true; }
		}

		static void Write(string prefix, object message)
		{
			lock (s_lock)
				Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is dropped and only the text is written, unlike Unity, whose editor
		/// uses the context to highlight the object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }

		/// <summary>
		/// DrawLine and Break do nothing here, while in Unity's editor they draw a line and pause
		/// play.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
		{
		}

		public static void Break()
		{
		}
	}

	/// <summary>Android's Java bridge: no Java VM is here, so a static call answers the type's default.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return default(T);
		}
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace()
		{
			return Environment.StackTrace;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }

		/// <summary>The folder of the game's saved data: the setting PERSISTENT_DATA_PATH, default .data under the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.CurrentDirectory, ".data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string loadedLevelName { get { return Engine.s_sceneName; } }
		public static int loadedLevel { get { return Engine.s_sceneNames.IndexOf(Engine.s_sceneName); } }
		public static int levelCount { get { return Engine.s_sceneNames.Count; } }
		internal static bool s_quit;

		public static void LoadLevel(string name)
		{
			Engine.RequestScene(name);
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestScene(index >= 0 && index < Engine.s_sceneNames.Count ? Engine.s_sceneNames[index] : index.ToString());
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.RequestScene(name);
			return new AsyncOperation();
		}

		public static void Quit()
		{
			// Only sets a flag, while Unity's Quit ends the player.
			s_quit = true;
		}

		public static void OpenURL(string url)
		{
			// Only logs the address, while Unity opens it in the browser.
			Debug.Log("OpenURL: " + url);
		}
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation,
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static float dpi { get { return 326f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }

		/// <summary>
		/// The fullscreen argument is ignored, while Unity switches the fullscreen mode with it.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }

		/// <summary>A lasting id for this device, kept beside the saved data.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device_id");
				if (!File.Exists(file))
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
	}

	/// <summary>No device is here: nothing is touched or pressed; the host's scripted tap (--tap) is a tap of the mouse's first button (down and held on its frame, up on the next).</summary>
	public static class Input
	{
		internal static int s_tapFrame = -10;

		static bool Tapped(int button, int frame)
		{
			return button == 0 && Time.frameCount == s_tapFrame + frame;
		}

		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool multiTouchEnabled { get; set; }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButton(int button) { return Tapped(button, 0); }
		public static bool GetMouseButtonDown(int button) { return Tapped(button, 0); }
		public static bool GetMouseButtonUp(int button) { return Tapped(button, 1); }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	/// <summary>Saved to PlayerPrefs.json under Application.persistentDataPath on every change.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static Store s_store;
		static string s_path;

		static Store Prefs
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (s_store == null || s_path != path)
				{
					s_path = path;
					s_store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
				}
				return s_store;
			}
		}

		static void Remove(string key)
		{
			Prefs.ints.Remove(key);
			Prefs.floats.Remove(key);
			Prefs.strings.Remove(key);
		}

		/// <summary>
		/// Each Set writes the file at once, while Unity writes to disk only on Save or on quit.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Prefs.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Prefs.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Prefs.strings[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { s_store = new Store(); Save(); }

		public static void Save()
		{
			File.WriteAllText(s_path ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonConvert.SerializeObject(Prefs));
		}
	}
}
