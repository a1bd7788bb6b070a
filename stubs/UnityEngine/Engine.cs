// Stand-in for the Unity engine (not Unity's code). Engine is the stand-in API, not Unity's: a host registers
// scenes and prefabs, loads a scene, runs frames and presses the mouse on objects. Internally it keeps the live
// objects and runs the scripts' messages, Invoke, Destroy, Instantiate and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {

		class SceneEntry {
			public int index;
			public Action build;
		}

		class Invocation {
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
			public long seq;
		}

		const double Epsilon = 1e-5;

		static readonly Dictionary<string, SceneEntry> scenes = new Dictionary<string, SceneEntry>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Object> endOfFrame = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> timed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

		/// <summary>
		/// Live scene and DontDestroyOnLoad objects (children too), in creation order. Assets are not here.
		/// </summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		/// <summary>
		/// Scripts made while a scene is built; they get Awake once it is built. Null otherwise.
		/// </summary>
		static List<MonoBehaviour> building;
		static int assetDepth;
		static long seq;
		static long invokeSeq;
		static string pendingScene;
		static GameObject pressed;

		internal static double time;
		internal static float deltaTime;
		internal static Vector3 mouse;
		internal static string sceneName = "";
		internal static int sceneIndex = -1;

		/// <summary>
		/// Exceptions thrown by the scripts' messages (printed through Output and swallowed, as Unity does).
		/// </summary>
		public static int ExceptionCount { get; private set; }

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// Where Debug.Log/LogError lines, exceptions and Application.OpenURL/ExternalEval lines go.
		/// </summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>
		/// Folder of Resources.Load's text files.
		/// </summary>
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

		#region Host API

		/// <summary>
		/// Drops every object (scene, DontDestroyOnLoad, assets), registration, pending Invoke, Destroy and scene
		/// load, and the mouse; Time to 0, ExceptionCount 0, QuitRequested false, no active scene. Dropped scene
		/// objects compare equal to null (no OnDestroy); assets already loaded stay usable.
		/// </summary>
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			scenes.Clear();
			prefabs.Clear();
			placeholders.Clear();
			invocations.Clear();
			endOfFrame.Clear();
			timed.Clear();
			building = null;
			assetDepth = 0;
			pendingScene = null;
			pressed = null;
			mouse = Vector3.zero;
			time = 0;
			deltaTime = 0;
			sceneName = "";
			sceneIndex = -1;
			ExceptionCount = 0;
			QuitRequested = false;
		}

		/// <summary>
		/// buildIndex is the registration order, 0 first.
		/// </summary>
		public static void RegisterScene(string name, Action build) {
			scenes[name] = new SceneEntry { index = scenes.Count, build = build };
		}

		/// <summary>
		/// Runs build at once in asset mode: every GameObject made inside is an asset (outside the scene, no
		/// messages, not found by Find). Resources.Load(path) returns the returned root.
		/// </summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) {
			assetDepth++;
			try {
				prefabs[path] = build();
			}
			finally {
				assetDepth--;
			}
		}

		/// <summary>
		/// Loads the scene at once (what SceneManager.LoadScene does at the end of a frame).
		/// </summary>
		public static void LoadScene(string name) { DoLoadScene(name); }

		/// <summary>
		/// One frame: OnMouseDrag to the pressed object, Start, Update, due Invokes, due timed destroys, end-of-frame
		/// destroys, then a scene load asked for during the frame.
		/// </summary>
		public static void Step(float deltaTime) {
			Engine.deltaTime = deltaTime;
			time += deltaTime;

			if (pressed != null && pressed.activeInHierarchy) SendAll(pressed, "OnMouseDrag");

			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.destroyed || mb.started || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				Send(mb, "Start");
			}

			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.destroyed || !mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				Send(mb, "Update");
			}

			RunInvokes();

			List<KeyValuePair<Object, double>> due = timed.FindAll(kv => kv.Value <= time + Epsilon);
			timed.RemoveAll(kv => kv.Value <= time + Epsilon);
			foreach (KeyValuePair<Object, double> kv in due) DestroyNow(kv.Key);

			while (endOfFrame.Count > 0) {
				Object[] batch = endOfFrame.ToArray();
				endOfFrame.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}

			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				DoLoadScene(name);
			}
		}

		/// <summary>
		/// Frames of the given length until that much time has passed (the last one shorter if need be).
		/// </summary>
		public static void Run(float seconds, float frame = 0.02f) {
			double end = time + seconds;
			while (time < end - Epsilon) Step((float)Math.Min(frame, end - time));
		}

		/// <summary>
		/// Moves the mouse to go's screen point; when go is active and has an enabled Collider its scripts get
		/// OnMouseDown and go stays pressed (OnMouseDrag each frame) until Release.
		/// </summary>
		public static void Press(GameObject go) {
			if (go == null) return;
			Camera cam = Camera.main;
			Vector3 p = go.transform.position;
			mouse = cam != null ? cam.WorldToScreenPoint(p) : new Vector3(p.x, p.y, p.z + 10f);
			if (!go.activeInHierarchy) return;
			bool collider = false;
			foreach (Component c in go.components) {
				Collider col = c as Collider;
				if (col != null && col.enabled) collider = true;
			}
			if (!collider) return;
			pressed = go;
			SendAll(go, "OnMouseDown");
		}

		public static void MoveMouse(Vector3 screenPosition) { mouse = screenPosition; }

		/// <summary>
		/// OnMouseUp to the pressed object's scripts; nothing is pressed afterwards.
		/// </summary>
		public static void Release() {
			GameObject go = pressed;
			pressed = null;
			if (go != null && go.activeInHierarchy) SendAll(go, "OnMouseUp");
		}

		/// <summary>
		/// Root objects of the loaded scene and the DontDestroyOnLoad ones, inactive included, in creation order.
		/// </summary>
		public static List<GameObject> SceneRoots() {
			return objects.Where(go => !go.destroyed && go.transform.parentT == null).ToList();
		}

		#endregion

		#region Objects and life cycle

		internal static void Print(string line) {
			Action<string> o = Output;
			if (o != null) o(line);
		}

		internal static void CreateObject(GameObject go) {
			go.seq = ++seq;
			go.isAsset = assetDepth > 0;
			if (!go.isAsset) objects.Add(go);
		}

		internal static void Attach(GameObject go, Component c) {
			c.go = go;
			c.seq = ++seq;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.isAsset) {
				behaviours.Add(mb);
				if (building != null) building.Add(mb);
			}
		}

		/// <summary>
		/// Awake for a script just added, if its object is alive in the scene (not while a scene is being built).
		/// </summary>
		internal static void AwakeOne(MonoBehaviour mb) {
			if (building != null || mb.gameObject.isAsset || mb.awoken || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		/// <summary>
		/// Awake for the not yet awoken scripts of an active object and its active descendants.
		/// </summary>
		internal static void AwakeTree(GameObject go) {
			if (building != null || go.isAsset || go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.awoken) continue;
				if (!go.activeInHierarchy) return;
				mb.awoken = true;
				Send(mb, "Awake");
			}
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		internal static void QueueDestroy(Object obj, float t) {
			if (obj == null) return;
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (!ReferenceEquals(go, null) && go.isAsset) {
				Print("Error: Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (t <= 0f) endOfFrame.Add(obj);
			else timed.Add(new KeyValuePair<Object, double>(obj, time + t));
		}

		static void DestroyNow(Object obj) {
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null)) {
				DestroyObject(go);
				return;
			}
			Component c = obj as Component;
			if (ReferenceEquals(c, null)) {
				obj.destroyed = true;
				return;
			}
			if (c is Transform) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) Send(mb, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			if (mb != null) behaviours.Remove(mb);
		}

		static void DestroyObject(GameObject root) {
			if (root.destroying) return;
			List<GameObject> all = new List<GameObject>();
			Subtree(root, all);
			foreach (GameObject go in all) go.destroying = true;
			foreach (GameObject go in all) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
				}
			}
			Transform p = root.transform.parentT;
			if (p != null) p.children.Remove(root.transform);
			root.transform.parentT = null;
			foreach (GameObject go in all) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(mb => mb.destroyed);
		}

		static void Subtree(GameObject go, List<GameObject> all) {
			all.Add(go);
			foreach (Transform child in go.transform.children) Subtree(child.gameObject, all);
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		static void DoLoadScene(string name) {
			SceneEntry entry;
			if (!scenes.TryGetValue(name, out entry)) {
				Print("Error: Scene '" + name + "' couldn't be loaded: the host registered no such scene.");
				return;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parentT == null && !go.dontDestroy) DestroyObject(go);
			}
			sceneName = name;
			sceneIndex = entry.index;
			List<MonoBehaviour> made = new List<MonoBehaviour>();
			building = made;
			try {
				entry.build();
			}
			finally {
				building = null;
			}
			foreach (MonoBehaviour mb in made.OrderBy(m => m.gameObject.seq).ThenBy(m => m.seq).ToList()) {
				if (mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy) continue;
				mb.awoken = true;
				Send(mb, "Awake");
			}
		}

		internal static GameObject FindObject(string name) {
			string[] parts = name.Split('/');
			bool absolute = name.StartsWith("/");
			foreach (GameObject go in objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				Transform cur = go.transform;
				bool match = true;
				for (int i = parts.Length - 1; i >= (absolute ? 1 : 0); i--) {
					if (cur == null || cur.gameObject.name != parts[i]) { match = false; break; }
					cur = cur.parentT;
				}
				if (match && (!absolute || cur == null)) return go;
			}
			return null;
		}

		#endregion

		#region Messages and Invoke

		static MethodInfo FindMethod(Type type, string name) {
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo mi;
			if (methods.TryGetValue(key, out mi)) return mi;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type k = type; k != null && k != typeof(MonoBehaviour); k = k.BaseType) {
				mi = k.GetMethod(name, flags, null, Type.EmptyTypes, null);
				if (mi != null) break;
			}
			methods[key] = mi;
			return mi;
		}

		static void Call(MonoBehaviour mb, MethodInfo mi) {
			try {
				mi.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e) {
				ExceptionCount++;
				Print("Exception in " + mb.GetType().Name + "." + mi.Name + ": " + e);
			}
		}

		/// <summary>
		/// Calls the script's method of that name, if it has one.
		/// </summary>
		static void Send(MonoBehaviour mb, string message) {
			MethodInfo mi = FindMethod(mb.GetType(), message);
			if (mi != null) Call(mb, mi);
		}

		static void SendAll(GameObject go, string message) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Send(mb, message);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat) {
			invocations.Add(new Invocation { target = mb, method = method, due = time + delay, repeat = repeat, seq = ++invokeSeq });
		}

		static void RunInvokes() {
			invocations.RemoveAll(i => i.target.destroyed);
			List<Invocation> due = invocations.Where(i => i.due <= time + Epsilon).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
			foreach (Invocation inv in due) {
				if (inv.target.destroyed || !invocations.Contains(inv)) continue;
				if (inv.repeat > 0f) inv.due += inv.repeat;
				else invocations.Remove(inv);
				MethodInfo mi = FindMethod(inv.target.GetType(), inv.method);
				if (mi == null) {
					Print("Error: Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
					continue;
				}
				Call(inv.target, mi);
			}
		}

		#endregion

		#region Instantiate and serialized fields

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (ReferenceEquals(source, null) && original is Component) source = ((Component)original).gameObject;
			if (ReferenceEquals(source, null)) {
				Object copy = original.ShallowCopy();
				copy.seq = ++seq;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> kv in map.ToList()) {
				Component c = kv.Key as Component;
				if (!ReferenceEquals(c, null)) ((Component)kv.Value).CopyFrom(c, map);
			}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			AwakeTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) {
				go.transform.parentT = parent.transform;
				parent.transform.children.Add(go.transform);
			}
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go, map);
			return go;
		}

		/// <summary>
		/// Fields Unity serializes: public (not [NonSerialized], not readonly) or [SerializeField], of a type Unity
		/// serializes.
		/// </summary>
		static FieldInfo[] SerializedFields(Type type) {
			FieldInfo[] fields;
			if (serialized.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType) {
				foreach (FieldInfo f in k.GetFields(flags)) {
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (IsSerializable(f.FieldType, true)) list.Add(f);
				}
			}
			fields = list.ToArray();
			serialized[type] = fields;
			return fields;
		}

		static bool IsSerializable(Type t, bool collections) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (collections && t.IsArray && t.GetArrayRank() == 1) return IsSerializable(t.GetElementType(), false);
			if (collections && IsList(t)) return IsSerializable(t.GetGenericArguments()[0], false);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			return IsSerializableClass(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializableClass(Type t) {
			return !t.IsAbstract && !t.IsInterface && !t.IsArray && !t.IsGenericType
				&& t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
				&& !(t.Namespace ?? "").StartsWith("System") && !(t.Namespace ?? "").StartsWith("UnityEngine");
		}

		/// <summary>
		/// A new script's serialized fields as Unity leaves them: null arrays and lists empty, [Serializable] class
		/// fields constructed.
		/// </summary>
		internal static void FreshInit(MonoBehaviour mb) { FreshInitFields(mb, 0); }

		static void FreshInitFields(object obj, int depth) {
			foreach (FieldInfo f in SerializedFields(obj.GetType())) {
				object v = f.GetValue(obj);
				if (v == null) f.SetValue(obj, CloneValue(null, f.FieldType, null, depth));
				else if (IsSerializableClass(f.FieldType) && !f.FieldType.IsValueType && depth < 7) FreshInitFields(v, depth + 1);
			}
		}

		/// <summary>
		/// Copies the serialized fields of a script onto its clone, references into the cloned hierarchy remapped.
		/// </summary>
		internal static void CopySerialized(object source, object target, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in SerializedFields(source.GetType())) {
				f.SetValue(target, CloneValue(f.GetValue(source), f.FieldType, map, 0));
			}
		}

		static object CloneValue(object v, Type t, Dictionary<Object, Object> map, int depth) {
			if (v == null) {
				if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
				if (IsList(t)) return Activator.CreateInstance(t);
				if (IsSerializableClass(t) && !t.IsValueType && depth < 7) return NewSerializable(t, null, map, depth + 1);
				return null;
			}
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) {
				Object mapped;
				return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return v;
			if (t.IsArray) {
				Array src = (Array)v;
				Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) arr.SetValue(CloneValue(src.GetValue(i), t.GetElementType(), map, depth), i);
				return arr;
			}
			if (IsList(t)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(CloneValue(item, t.GetGenericArguments()[0], map, depth));
				return list;
			}
			if (IsSerializableClass(t) && depth < 7) return NewSerializable(t, v, map, depth + 1);
			return v;
		}

		static object NewSerializable(Type t, object source, Dictionary<Object, Object> map, int depth) {
			object n;
			try {
				n = Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException) {
				return null;
			}
			foreach (FieldInfo f in SerializedFields(t)) {
				f.SetValue(n, CloneValue(source == null ? f.GetValue(n) : f.GetValue(source), f.FieldType, map, depth));
			}
			return n;
		}

		#endregion

		#region Resources

		internal static Object LoadAsset(string path, Type type) {
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab) && prefab != null) {
				if (type == null || type.IsInstanceOfType(prefab)) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
				return null;
			}
			if (type == null || type.IsAssignableFrom(typeof(TextAsset))) {
				foreach (string ext in new string[] { ".json", ".txt" }) {
					string file = Path.Combine(ResourcesFolder, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = path };
				}
			}
			Type kind = type == null || type == typeof(Object) ? typeof(GameObject) : type;
			if (kind == typeof(TextAsset)) return null;
			string key = kind.FullName + ":" + path;
			Object asset;
			if (placeholders.TryGetValue(key, out asset)) return asset;
			if (kind == typeof(GameObject)) {
				assetDepth++;
				asset = new GameObject(path);
				assetDepth--;
			}
			else if (kind == typeof(AudioClip)) {
				asset = new AudioClip { name = path, length = 1f };
			}
			else {
				asset = Activator.CreateInstance(kind, true) as Object;
				if (asset == null) return null;
				asset.name = path;
			}
			placeholders[key] = asset;
			return asset;
		}

		#endregion
	}
}
