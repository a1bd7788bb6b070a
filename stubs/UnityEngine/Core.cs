// Stand-in for the Unity engine (not Unity's code): Object, GameObject, Component, Transform, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null and converts to false.
	/// </summary>
	public class Object {
		string objectName = "";
		internal bool destroyed;
		internal long seq;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) {
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// At the end of the frame; a GameObject takes its children with it.
		/// </summary>
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

		/// <summary>
		/// In this stub the flag is set on any object, root or child, including a component's
		/// object. Unity keeps only root objects across loads and warns for the others.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
			if (!ReferenceEquals(go, null)) go.dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Engine.Clone(original, position, rotation);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isAsset;
		internal bool dontDestroy;
		internal bool destroying;
		readonly Transform t;

		public GameObject() : this("New Game Object") { }

		/// <summary>
		/// Joins the active scene, or the asset being built in Engine.RegisterPrefab.
		/// </summary>
		public GameObject(string name) {
			this.name = name;
			Engine.CreateObject(this);
			t = new Transform();
			Engine.Attach(this, t);
		}

		public string tag = "Untagged";
		public int layer;

		public Transform transform { get { return t; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (t.parentT == null || t.parentT.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// The first activation of an object built inactive wakes its components (Awake).
		/// </summary>
		public void SetActive(bool value) {
			active = value;
			if (value) Engine.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) {
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type need in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 }) {
					if (need != null && GetComponent(need) == null) AddComponent(need);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Engine.Attach(this, c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				Engine.FreshInit(mb);
				Engine.AwakeOne(mb);
			}
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (!c.destroyed && c is T) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// <summary>
		/// This object's and its descendants' components, depth first; inactive objects skipped as in Unity.
		/// </summary>
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) {
				if (!c.destroyed && c is T) found.Add((T)(object)c);
			}
			foreach (Transform child in go.t.children) Collect(child.gameObject, includeInactive, found);
		}

		/// <summary>
		/// An active scene object by name, or by a path such as "Canvas/DescBG/Text" (matched at the path's end).
		/// </summary>
		public static GameObject Find(string name) { return Engine.FindObject(name); }
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return ReferenceEquals(go, null) ? null : go.transform; } }

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }

		/// <summary>
		/// Copies the state of the component it is a clone of (Instantiate); map points originals at clones.
		/// </summary>
		internal virtual void CopyFrom(Component source, Dictionary<Object, Object> map) { }
	}

	public class Behaviour : Component {
		/// <summary>
		/// In this stub enabled is a plain flag. In Unity, changing it on an active object also
		/// calls the script's OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get; set; } = true;

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			enabled = ((Behaviour)source).enabled;
		}
	}

	/// <summary>
	/// Scripts. The engine calls their Awake, Start, Update, OnDestroy and OnMouseDown/Drag/Up by name.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Calls the method of that name (any visibility, no parameters) after time seconds.
		/// </summary>
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			base.CopyFrom(source, map);
			Engine.CopySerialized(source, this, map);
		}
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 localEulerAngles {
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// This stub multiplies the local scales up the parent chain and ignores rotation. Unity's
		/// lossyScale also accounts for parent rotation, so the two can differ under a rotated,
		/// unevenly scaled parent.
		/// </summary>
		public Vector3 lossyScale {
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		/// <summary>
		/// Setting it keeps the world position, rotation and scale.
		/// </summary>
		public Transform parent {
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		/// <summary>
		/// Here a new parent that is this transform or lies below it makes the call return
		/// silently, leaving the hierarchy unchanged. Unity also refuses such a parent, but logs an
		/// error.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays) {
			for (Transform a = p; a != null; a = a.parentT) {
				if (ReferenceEquals(a, this)) return;
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScl = p == null ? scale : Divide(scale, p.lossyScale);
			}
			Engine.AwakeTree(gameObject);
		}

		internal Vector3 TransformPoint(Vector3 p) {
			Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
			return parentT == null ? q : parentT.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 q = parentT == null ? p : parentT.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(localRot) * (q - localPos), localScl);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		/// <summary>
		/// A child by name or "A/B" path, inactive ones included; null if there is none.
		/// </summary>
		public Transform Find(string n) {
			Transform cur = this;
			foreach (string part in n.Split('/')) {
				Transform next = null;
				foreach (Transform c in cur.children) {
					if (c.name == part) { next = c; break; }
				}
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}

		public Transform FindChild(string n) { return Find(n); }

		/// <summary>
		/// Enumerates the children (a snapshot, so the loop may reparent or destroy them).
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			Transform s = (Transform)source;
			localPos = s.localPos;
			localRot = s.localRot;
			localScl = s.localScl;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;

		/// <summary>
		/// This stub has only the one-type constructor, so m_Type1 and m_Type2 always stay null.
		/// Unity also offers constructors that take two or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : Attribute {
		/// <summary>
		/// This stub drops both counts. Unity's TextAreaAttribute keeps them in its minLines and
		/// maxLines fields.
		/// </summary>
		public TextAreaAttribute(int minLines, int maxLines) { }
	}
}
