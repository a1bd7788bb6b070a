// Stand-in for the Unity engine (not Unity's code): time, input, physics, resources, PlayerPrefs, application,
// logging and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {

	public static class Time {
		/// <summary>
		/// Length of the current frame (Engine.Step's argument).
		/// </summary>
		public static float deltaTime { get { return Engine.deltaTime; } }

		public static float time { get { return (float)Engine.time; } }
	}

	public static class Input {
		/// <summary>
		/// Set by the host (Engine.Press, Engine.MoveMouse).
		/// </summary>
		public static Vector3 mousePosition { get { return Engine.mouse; } }
	}

	public struct RaycastHit {
		internal Collider hitCollider;
		internal Vector3 hitPoint;
		internal float hitDistance;

		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
		public Vector3 point { get { return hitPoint; } }
		public float distance { get { return hitDistance; } }
	}

	public static class Physics {
		/// <summary>
		/// The nearest enabled BoxCollider of an active object on a layer in layerMask. As in Unity, a collider the
		/// ray starts inside is not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			float len = direction.magnitude;
			if (len == 0f) return false;
			Vector3 d = direction / len;
			bool any = false;
			foreach (GameObject go in Engine.objects) {
				if (go.destroyed || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Component c in go.components) {
					BoxCollider box = c as BoxCollider;
					if (box == null || box.destroyed || !box.enabled) continue;
					Vector3 size = Vector3.Scale(box.size, go.transform.lossyScale);
					Vector3 centre = go.transform.position + box.center;
					float t;
					if (!Enter(origin, d, centre, size, out t) || t > maxDistance) continue;
					if (any && t >= hitInfo.hitDistance) continue;
					any = true;
					hitInfo.hitCollider = box;
					hitInfo.hitDistance = t;
					hitInfo.hitPoint = origin + d * t;
				}
			}
			return any;
		}

		static bool Enter(Vector3 o, Vector3 d, Vector3 centre, Vector3 size, out float t) {
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, cs = { centre.x, centre.y, centre.z };
			float[] hs = { Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f, Math.Abs(size.z) / 2f };
			double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				double min = cs[i] - hs[i], max = cs[i] + hs[i];
				if (Math.Abs(ds[i]) < 1e-12) {
					if (os[i] < min || os[i] > max) { t = 0; return false; }
					continue;
				}
				double t1 = (min - os[i]) / ds[i], t2 = (max - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			t = (float)tmin;
			return tmin <= tmax && tmin >= 0;
		}
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		static int next = 8;

		/// <summary>
		/// Unity's built-in layers keep their numbers; every other name gets its own, from 8 on.
		/// </summary>
		public static int NameToLayer(string layerName) {
			int layer;
			if (!layers.TryGetValue(layerName, out layer)) {
				layer = next++;
				layers[layerName] = layer;
			}
			return layer;
		}
	}

	public static class Resources {
		/// <summary>
		/// A registered prefab (Engine.RegisterPrefab); else a TextAsset from Engine.ResourcesFolder/path.json (or
		/// .txt); else a blank GameObject asset named after the path (missing art).
		/// </summary>
		public static Object Load(string path) { return Engine.LoadAsset(path, null); }

		/// <summary>
		/// As Load, with a blank placeholder of type T when nothing is found (a TextAsset that is not there is null).
		/// </summary>
		public static T Load<T>(string path) where T : Object { return Engine.LoadAsset(path, typeof(T)) as T; }
	}

	/// <summary>
	/// Kept in the text file FilePath (one "i|s TAB key TAB value" line a key), written on every Set.
	/// </summary>
	public static class PlayerPrefs {
		static string filePath = "playerprefs.prefs";
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool loaded;

		/// <summary>
		/// Stand-in API: the file (default "playerprefs.prefs" in the current folder); setting it loads that file.
		/// </summary>
		public static string FilePath {
			get { return filePath; }
			set {
				filePath = value;
				Load();
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) {
			object v = Get(key);
			return v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) {
			object v = Get(key);
			return v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, value); }

		static object Get(string key) {
			if (!loaded) Load();
			object v;
			return values.TryGetValue(key, out v) ? v : null;
		}

		static void Set(string key, object value) {
			if (!loaded) Load();
			values[key] = value;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values) {
				sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t')
					.Append(Escape(kv.Value is int ? ((int)kv.Value).ToString() : (string)kv.Value)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(filePath, sb.ToString());
		}

		static void Load() {
			values.Clear();
			loaded = true;
			if (!File.Exists(filePath)) return;
			foreach (string line in File.ReadAllLines(filePath)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				int i;
				if (parts[0] == "i" && int.TryParse(value, out i)) values[key] = i;
				else if (parts[0] == "s") values[key] = value ?? "";
			}
		}

		static string Escape(string s) {
			return (s ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public static class Application {
		public static bool isWebPlayer { get { return false; } }

		/// <summary>
		/// No browser here: prints "OpenURL: address".
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("OpenURL: " + url); }

		public static void ExternalEval(string script) { Engine.Print("ExternalEval: " + script); }

		/// <summary>
		/// Sets Engine.QuitRequested; the host ends its loop.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }

		/// <summary>
		/// Loads the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }

		public static void LogError(object message) { Engine.Print("Error: " + (message == null ? "Null" : message.ToString())); }
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		internal Scene(string name, int buildIndex) {
			this.name = name;
			this.buildIndex = buildIndex;
		}

		public string name { get; }

		/// <summary>
		/// Order the host registered the scene in (Engine.RegisterScene), 0 first; -1 before any load.
		/// </summary>
		public int buildIndex { get; }
	}

	public static class SceneManager {
		/// <summary>
		/// Loads the scene at the end of the frame.
		/// </summary>
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

		public static Scene GetActiveScene() { return new Scene(Engine.sceneName, Engine.sceneIndex); }
	}
}
