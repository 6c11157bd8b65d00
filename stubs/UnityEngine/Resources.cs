// Stand-in for the Unity engine's Resources and assets. Resources.Load reads the data files that
// ship under src/Resources/ (copied beside the build): a ScriptableObject from "<path>.asset" (JSON of
// its fields; "m_Script" names the class, a field that refers to another asset holds its Resources
// path), a TextAsset from "<path>.txt|.json|.bytes|.csv". Art and sound are blank placeholders named
// after their path; a prefab is a placeholder GameObject, unless the loaded scene holds it (its prefab "Resources/<path>").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			if (File.Exists(file + ".asset") && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
				return LoadAsset(file + ".asset", path, type);
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string text = s_textExtensions.Select(e => file + e).FirstOrDefault(File.Exists);
				return text == null ? null : new TextAsset(File.ReadAllBytes(text)) { name = Path.GetFileName(path) };
			}
			if (type == typeof(GameObject) && Engine.s_resourcePrefabs.TryGetValue(path, out GameObject prefab) && !prefab.m_destroyed)
				return prefab;
			// Where the scene holds no such prefab, a blank placeholder is still given, while
			// Unity's Resources.Load gives null for a path with no asset.
			if (type == typeof(GameObject))
				return new GameObject(Path.GetFileName(path)) { m_placeholder = true, m_asset = true };
			if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
				return null;
			// Other concrete types come back blank and named after the path even when no file
			// exists, while Unity gives null for a missing asset.
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = Path.GetFileName(path);
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Holds at most the one asset at this exact path, while Unity's LoadAll loads every
			// asset in the folder.
			T one = Load<T>(path);
			return one == null ? new T[0] : new[] { one };
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			// Loads at once, so asset is set before the request is returned, while Unity loads in
			// the background.
			return new ResourceRequest { asset = Load<T>(path) };
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return new ResourceRequest { asset = Load(path) };
		}

		static Object LoadAsset(string file, string path, Type type)
		{
			JObject json = JObject.Parse(File.ReadAllText(file));
			string script = (string)json["m_Script"];
			if (script != null)
			{
				Type named = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).FirstOrDefault(t => t != null);
				if (named != null && type.IsAssignableFrom(named))
					type = named;
			}
			if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
				return null;
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = Path.GetFileName(path);
			JsonSerializer.Create(s_settings).Populate(json.CreateReader(), so);
			Engine.Normalize(so);
			ScriptableObject.Wake(so);
			return so;
		}

		static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldResolver(),
			Converters = { new AssetConverter() },
			MissingMemberHandling = MissingMemberHandling.Ignore,
		};

		/// <summary>Fields as the engine serializes them: public or [SerializeField].</summary>
		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var list = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
				return list;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = true;
				p.Writable = true;
				return p;
			}
		}

		/// <summary>A reference to another asset: its Resources path, or the asset's fields inline.</summary>
		class AssetConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return typeof(Object).IsAssignableFrom(objectType);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.Null)
					return null;
				if (reader.TokenType == JsonToken.String)
					return Load((string)reader.Value, objectType);
				var so = (ScriptableObject)Activator.CreateInstance(objectType, true);
				serializer.Populate(reader, so);
				Engine.Normalize(so);
				ScriptableObject.Wake(so);
				return so;
			}

			public override bool CanWrite
			{
				get { return false; }
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Wake(so);
			return so;
		}

		internal static void Wake(ScriptableObject so)
		{
			Engine.Call(so, "Awake");
			Engine.Call(so, "OnEnable");
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset() : this(new byte[0])
		{
		}

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_bytes); }
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}
	}

	// Art and sound: blank placeholders that keep what is set.

	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; } = new Texture2D();
		public Rect rect { get; internal set; } = new Rect(0f, 0f, 1f, 1f);
		public float pixelsPerUnit { get { return 100f; } }

		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot is ignored, while Unity's Sprite.Create uses it to place the sprite's
			// origin.
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0, while Unity gives the clip's length in seconds.
		/// </summary>
		public float length { get { return 0f; } }
	}

	/// <summary>Blank art: no curves; scene data may give it a length and events (see SceneObject.Clip).</summary>
	public class AnimationClip : Object
	{
		internal float m_length;

		public float length { get { return m_length; } }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	/// <summary>A clip's event: the function sent to the animated object's components when the clip reaches the time.</summary>
	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public class Font : Object
	{
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a new shader, while Unity gives null for one it cannot find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

		public Material()
		{
		}

		public Material(Material source)
		{
			// The shader is not copied, unlike Unity's copy constructor, which takes the source's
			// shader along with its properties.
			if (source != null)
			{
				name = source.name;
				m_values = new Dictionary<string, object>(source.m_values);
			}
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetFloat(string name, float value) { m_values[name] = value; }
		public float GetFloat(string name) { return m_values.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetColor(string name, Color value) { m_values[name] = value; }
		public Color GetColor(string name) { return m_values.TryGetValue(name, out object v) ? (Color)v : Color.white; }
		public void SetTexture(string name, Texture value) { m_values[name] = value; }
		public Texture GetTexture(string name) { return m_values.TryGetValue(name, out object v) ? (Texture)v : null; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];
		public int vertexCount { get { return vertices.Length; } }
	}
}
