// Stand-in for the Unity engine (not Unity's code): renderers, colliders, camera, animation, sound and assets.
// Nothing is drawn or played here; the components keep the values the scripts set.
using System.Collections.Generic;

namespace UnityEngine {

	public class Sprite : Object { }

	public class Texture : Object { }

	public class Material : Object {
		public Texture mainTexture { get; set; }
	}

	public class TextAsset : Object {
		readonly string content;

		public TextAsset(string text) { content = text; }

		public string text { get { return content; } }
	}

	public class Renderer : Component {
		Material mat;

		public bool enabled { get; set; } = true;

		public Material material {
			get {
				if (mat == null) mat = new Material();
				return mat;
			}
			set { mat = value; }
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			Renderer s = (Renderer)source;
			enabled = s.enabled;
			if (s.mat != null) mat = new Material { name = s.mat.name, mainTexture = s.mat.mainTexture };
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			base.CopyFrom(source, map);
			sprite = ((SpriteRenderer)source).sprite;
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component {
		public string text { get; set; }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			text = ((TextMesh)source).text;
		}
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			enabled = ((Collider)source).enabled;
		}
	}

	/// <summary>
	/// An axis-aligned box: size times the object's lossyScale, centred on its position + center.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; } = Vector3.zero;

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			base.CopyFrom(source, map);
			size = ((BoxCollider)source).size;
			center = ((BoxCollider)source).center;
		}
	}

	/// <summary>
	/// Screen point = (x, y, distance from the camera along z).
	/// </summary>
	public class Camera : Behaviour {
		/// <summary>
		/// The first active object tagged "MainCamera" that has an enabled Camera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			return new Vector3(position.x, position.y, position.z - transform.position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return new Vector3(position.x, position.y, transform.position.z + position.z);
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object {
		/// <summary>
		/// Seconds. Settable here (stand-in API) so a host can give clips a length.
		/// </summary>
		public float length { get; set; }
	}

	public class AnimationState {
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip.length; } }
	}

	/// <summary>
	/// Plays nothing; remembers the clip last played (LastPlayed, stand-in API).
	/// </summary>
	public class Animation : Behaviour {
		readonly List<AnimationState> states = new List<AnimationState>();

		public WrapMode wrapMode { get; set; }

		/// <summary>
		/// Stand-in API: the name of the clip last started by Play, CrossFade or PlayQueued, or null.
		/// </summary>
		public string LastPlayed { get; private set; }

		public void AddClip(AnimationClip clip, string newName) {
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public AnimationClip GetClip(string name) {
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		/// <summary>
		/// Null for a clip this animation lacks.
		/// </summary>
		public AnimationState this[string name] {
			get { return states.Find(s => s.name == name); }
		}

		public bool Play(string animation) { return Begin(animation) != null; }

		public void CrossFade(string animation) { Begin(animation); }

		public AnimationState PlayQueued(string animation) { return Begin(animation); }

		AnimationState Begin(string animation) {
			AnimationState s = this[animation];
			if (s != null) LastPlayed = animation;
			return s;
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			base.CopyFrom(source, map);
			Animation a = (Animation)source;
			wrapMode = a.wrapMode;
			foreach (AnimationState s in a.states) AddClip(s.clip, s.name);
		}
	}

	public class AudioClip : Object {
		/// <summary>
		/// Seconds. Settable here (stand-in API); placeholder clips are 1 s long.
		/// </summary>
		public float length { get; set; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;

		public void Play() { }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			base.CopyFrom(source, map);
			AudioSource s = (AudioSource)source;
			clip = s.clip;
			pitch = s.pitch;
			volume = s.volume;
			playOnAwake = s.playOnAwake;
		}
	}

	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
	}

	public class ParticleSystem : Component {
		public bool enableEmission { get; set; } = true;

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			enableEmission = ((ParticleSystem)source).enableEmission;
		}
	}
}
