// Stand-in for the Unity engine's rendering, animation, sound and physics components: nothing is
// drawn, heard or simulated; each keeps what the game sets and reports it back. Clips are blank, so
// an animation or sound that is played has ended by the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_material;
		MaterialPropertyBlock m_block = new MaterialPropertyBlock();

		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		/// <summary>World bounds: a sprite's size scaled by the object, around its position; otherwise a point.</summary>
		public Bounds bounds
		{
			get
			{
				Sprite sprite = (this as SpriteRenderer)?.sprite;
				Vector3 size = sprite != null ? Vector3.Scale(sprite.bounds.size, transform.lossyScale) : Vector3.zero;
				return new Bounds(transform.position, size);
			}
		}
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public Material sharedMaterial { get; set; }

		public Material material
		{
			get { return m_material ?? (m_material = new Material(sharedMaterial)); }
			set { m_material = value; }
		}

		public Material[] materials
		{
			get { return new[] { material }; }
			set { material = value.FirstOrDefault(); }
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			m_block = properties.Copy();
		}

		public void GetPropertyBlock(MaterialPropertyBlock dest)
		{
			dest.CopyFrom(m_block);
		}
	}

	public class MaterialPropertyBlock
	{
		Dictionary<string, object> m_values = new Dictionary<string, object>();

		public void SetFloat(string name, float value) { m_values[name] = value; }
		public float GetFloat(string name) { return m_values.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetColor(string name, Color value) { m_values[name] = value; }
		public Color GetColor(string name) { return m_values.TryGetValue(name, out object v) ? (Color)v : Color.clear; }
		public void SetTexture(string name, Texture value) { m_values[name] = value; }
		public void SetVector(string name, Vector4 value) { m_values[name] = value; }
		public void AddFloat(string name, float value) { SetFloat(name, value); }
		public void AddColor(string name, Color value) { SetColor(name, value); }
		public void AddTexture(string name, Texture value) { SetTexture(name, value); }
		public void AddVector(string name, Vector4 value) { SetVector(name, value); }
		public void Clear() { m_values.Clear(); }

		internal MaterialPropertyBlock Copy()
		{
			return new MaterialPropertyBlock { m_values = new Dictionary<string, object>(m_values) };
		}

		internal void CopyFrom(MaterialPropertyBlock other)
		{
			m_values = new Dictionary<string, object>(other.m_values);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight,
	}

	public enum TextAlignment
	{
		Left,
		Center,
		Right,
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = Color.black;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;

		/// <summary>Orthographic projection onto the screen, the camera looking down +z.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			float unit = Screen.height / (2f * orthographicSize);
			return new Vector3(Screen.width / 2f + local.x * unit, Screen.height / 2f + local.y * unit, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = Screen.height / (2f * orthographicSize);
			return transform.TransformPoint(new Vector3((position.x - Screen.width / 2f) / unit, (position.y - Screen.height / 2f) / unit, position.z));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, transform.forward);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static int NameToLayer(string layerName)
		{
			return layerName == "UI" ? 5 : layerName == "Default" ? 0 : -1;
		}
	}

	/// <summary>No physics is simulated: a ray hits nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal int m_hash;
		internal float m_normalizedTime;

		public int nameHash { get { return m_hash; } }
		public int fullPathHash { get { return m_hash; } }
		public int shortNameHash { get { return m_hash; } }
		public float normalizedTime { get { return m_normalizedTime; } }
		public float length { get { return 0f; } }

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == m_hash;
		}
	}

	/// <summary>
	/// Keeps its parameters and the state last played; states have blank clips: one played runs a second of game time (the length of a state
	/// without a motion), one entered by itself or by a transition has played through. The scene data may give a state a clip of its own
	/// (SceneObject.Clip): the state runs the clip's length and sends its events as it plays (a bool's transition leaves it playing); a clip of
	/// the default state plays when the animator is enabled or its object activated.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
		readonly Dictionary<int, int> m_states = new Dictionary<int, int>();
		readonly Dictionary<int, float> m_started = new Dictionary<int, float>();
		internal readonly List<AnimationClip> m_clips = new List<AnimationClip>();	// scene data: the states' clips, by state name (null: the default state)
		AnimationClip m_clip;	// the clip playing on the base layer
		float m_clipStart, m_clipSent;	// when it began; its events sent up to this time of it
		static readonly List<Animator> s_playing = new List<Animator>();

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in name)
					hash = (hash ^ c) * 16777619;
				return hash;
			}
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			AnimationClip clip = m_clips.FirstOrDefault(c => c.name != null && StringToHash(c.name) == stateNameHash);
			float length = clip != null ? clip.length : 1f;
			m_states[Math.Max(layer, 0)] = stateNameHash;
			m_started[Math.Max(layer, 0)] = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * length);
			if (layer <= 0)
				PlayClip(clip, Time.time - m_started[0]);
		}

		/// <summary>The state last played on the layer, its time running on from 0 (1 at the end of its clip), or its default state (hash 0) that it enters by itself, played through.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			m_states.TryGetValue(layerIndex, out int hash);
			float length = layerIndex == 0 && m_clip != null ? m_clip.length : 1f;
			return new AnimatorStateInfo { m_hash = hash, m_normalizedTime = m_started.TryGetValue(layerIndex, out float started) ? (Time.time - started) / length : 1f };
		}

		/// <summary>The default state entered (enabled, or its object activated): its clip, if the scene data gives it one, plays from its start.</summary>
		internal void EnterDefault()
		{
			AnimationClip clip = m_clips.FirstOrDefault(c => c.name == null);
			if (clip == null)
				return;
			m_states[0] = 0;
			m_started[0] = Time.time;
			PlayClip(clip, 0f);
		}

		void PlayClip(AnimationClip clip, float from)
		{
			m_clip = clip;
			m_clipStart = Time.time - from;
			m_clipSent = from;
			if (clip != null && !s_playing.Contains(this))
				s_playing.Add(this);
		}

		/// <summary>A clip with events is playing on a live animator.</summary>
		internal static bool Playing
		{
			get { return s_playing.Any(a => !a.m_destroyed && a.isActiveAndEnabled); }
		}

		/// <summary>Each frame, after the Updates: the events of the clips playing that their time has reached, sent to the animated object's components.</summary>
		internal static void SendEvents()
		{
			foreach (Animator animator in s_playing.ToList())
			{
				AnimationClip clip = animator.m_clip;
				if (animator.m_destroyed || clip == null)
				{
					s_playing.Remove(animator);
					continue;
				}
				if (!animator.isActiveAndEnabled)
					continue;
				float time = Time.time - animator.m_clipStart;
				float upTo = time >= clip.length ? float.MaxValue : time;
				foreach (AnimationEvent e in clip.events.Where(e => e.time >= animator.m_clipSent && e.time < upTo).OrderBy(e => e.time).ToList())
					if (animator.m_clip == clip)
						animator.gameObject.SendMessage(e.functionName);
				if (animator.m_clip != clip)
					continue;
				animator.m_clipSent = upTo;
				if (time >= clip.length)
					s_playing.Remove(animator);
			}
		}

		public string GetLayerName(int layerIndex)
		{
			return layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex;
		}

		public void SetTrigger(string name) { m_params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_params[id] = true; }
		public void ResetTrigger(string name) { m_params.Remove(StringToHash(name)); }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

		/// <summary>A bool that changes drives the controller's transition (its states are not here): the base layer enters the state it leads to, blank.</summary>
		public void SetBool(int id, bool value)
		{
			if (GetBool(id) != value)
			{
				m_states[0] = unchecked(id * 31 + (value ? 1 : 0));
				m_started.Remove(0);
			}
			m_params[id] = value;
		}
		public bool GetBool(string name) { return m_params.TryGetValue(StringToHash(name), out object v) && (bool)v; }
		public bool GetBool(int id) { return m_params.TryGetValue(id, out object v) && (bool)v; }
		public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_params[id] = value; }
		public int GetInteger(string name) { return m_params.TryGetValue(StringToHash(name), out object v) ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_params[id] = value; }
		public float GetFloat(string name) { return m_params.TryGetValue(StringToHash(name), out object v) ? (float)v : 0f; }
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float normalizedTime { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>Keeps its clips and what was played; a clip plays for its length in game time (blank clips: none).</summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		[SerializeField] AnimationClip m_clip;	// the default clip: scene data
		AnimationState m_playing;
		float m_startTime;

		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public AnimationClip clip
		{
			get { return m_clip; }
			set
			{
				m_clip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				if (m_clip != null && m_clip.name == name && !m_states.Any(s => s.name == name))
					AddClip(m_clip, name);
				return m_states.FirstOrDefault(s => s.name == name);
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(s => s.name == newName);
			m_states.Add(new AnimationState { name = newName, clip = clip });
		}

		public int GetClipCount()
		{
			return m_states.Count;
		}

		public bool Play()
		{
			return m_clip != null && Play(m_clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			m_playing = state;
			m_startTime = Time.time;
			return true;
		}

		public bool Play(PlayMode mode)
		{
			return Play();
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void Stop()
		{
			m_playing = null;
		}

		public void Stop(string name)
		{
			if (m_playing != null && m_playing.name == name)
				m_playing = null;
		}

		public void Rewind()
		{
			m_startTime = Time.time;
		}

		public bool isPlaying
		{
			get { return m_playing != null && m_playing.wrapMode == WrapMode.Loop || m_playing != null && Time.time - m_startTime < m_playing.length / Math.Max(Math.Abs(m_playing.speed), 1E-6f); }
		}

		public bool IsPlaying(string name)
		{
			return isPlaying && m_playing.name == name;
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_states.ToList().GetEnumerator();
		}
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public class ParticleSystem : Component
	{
		bool m_playing;

		public float duration { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get { return m_playing && loop; } }
		public bool isStopped { get { return !isPlaying; } }
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;

		public void Play(bool withChildren = true) { m_playing = true; }
		public void Stop(bool withChildren = true) { m_playing = false; }
		public void Pause(bool withChildren = true) { m_playing = false; }
		public void Clear(bool withChildren = true) { }
		public bool IsAlive(bool withChildren = true) { return isPlaying; }
	}

	/// <summary>Nothing is heard: keeps its settings; a clip played has ended by the next frame (blank clips).</summary>
	public class AudioSource : Behaviour
	{
		bool m_playing;
		float m_startTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public float pan { get; set; }

		public bool isPlaying
		{
			get { return m_playing && (loop || Time.time - m_startTime < (clip != null ? clip.length : 0f)); }
		}

		public void Play()
		{
			m_playing = clip != null;
			m_startTime = Time.time;
		}

		public void Play(ulong delay)
		{
			Play();
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
		}

		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }
	}
}
