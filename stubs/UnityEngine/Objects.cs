// Stand-in for the Unity engine (UnityEngine): objects, components and transforms, holding only the members the game's
// scripts use plus the few a host needs (AddComponent). Not the engine's code; written from how the scripts use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (!Alive(a) || !Alive(b)) return Alive(a) == Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !Alive(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Casts the original to GameObject, so passing a component throws here, whereas Unity
		/// clones that component's whole GameObject and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = ((GameObject)original).Clone(null, new Dictionary<object, object>());
			go.name = original.name + "(Clone)";
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		// Deferred to the end of the frame; a destroyed object then compares equal to null. Destroy(null) does nothing.
		public static void Destroy(Object obj) {
			// Only GameObjects are queued; a component passed here stays in place, whereas Unity
			// removes that component from its GameObject.
			if (obj is GameObject go && go != null) Engine.pendingDestroy.Add(go);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool inScene;
		string _tag = "Untagged";
		public Transform transform { get; private set; }
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, whereas Unity throws when the tag is not defined in its tag
		/// list.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool addToScene) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (addToScene) Engine.AddToScene(this);
		}

		void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public void SetActive(bool value) {
			activeSelf = value;
			if (!value) Engine.StopCoroutines(this);
		}

		/// <summary>
		/// Compares the whole name only; Unity also reads a name containing '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects)
				if (go.name == name && !go.destroyed && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
				if (go.tag == tag && !go.destroyed && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}

		internal IEnumerable<GameObject> SelfAndDescendants() {
			yield return this;
			foreach (Transform child in transform.children)
				foreach (GameObject g in child.gameObject.SelfAndDescendants()) yield return g;
		}

		// A copy with its components (their public field values, or all fields of engine components) and its children.
		internal GameObject Clone(Transform parent, Dictionary<object, object> map) {
			GameObject copy = new GameObject(name, true);
			map[this] = copy; map[transform] = copy.transform;
			copy.tag = tag; copy.layer = layer; copy.activeSelf = activeSelf;
			copy.transform.CopyLocal(transform);
			if (parent != null) copy.transform.SetParentLocal(parent);
			foreach (Component c in components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform, map);
			if (parent == null) foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
				bool engine = t.Assembly == typeof(Component).Assembly;
				var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (engine ? BindingFlags.NonPublic : 0);
				foreach (FieldInfo f in t.GetFields(flags)) {
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is IList list && v.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in list) copy.Add(Remap(o, map));
				return copy;
			}
			if (v is Array a) {
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			return v;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
			return new Coroutine();
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable {
		Vector3 _localPosition;
		Vector3 _localScale = new Vector3(1, 1, 1);
		float _angle; // rotation about z, degrees
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		float WorldAngle { get { return _angle + (_parent == null ? 0 : _parent.WorldAngle); } }
		internal Vector3 lossyScale {
			get {
				if (_parent == null) return _localScale;
				Vector3 p = _parent.lossyScale;
				return new Vector3(p.x * _localScale.x, p.y * _localScale.y, p.z * _localScale.z);
			}
		}

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		/// <summary>
		/// Only the rotation about z is kept, so setting a rotation drops any turn about x or y,
		/// which Unity keeps.
		/// </summary>
		public Quaternion rotation {
			get { return Quaternion.AboutZ(WorldAngle); }
			set { _angle = value.ZAngle() - (_parent == null ? 0 : _parent.WorldAngle); }
		}

		/// <summary>
		/// Ignores x and y; Unity rotates about all three axes.
		/// </summary>
		public void Rotate(float x, float y, float z) { _angle += z; }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 pos = position, scale = lossyScale;
				float angle = WorldAngle;
				SetParentLocal(value);
				Vector3 ps = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				_localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
				_angle = angle - (value == null ? 0 : value.WorldAngle);
				position = pos;
			}
		}

		internal void SetParentLocal(Transform value) {
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (value != null) value.children.Add(this);
		}

		internal void CopyLocal(Transform t) { _localPosition = t._localPosition; _localScale = t._localScale; _angle = t._angle; }

		Vector3 TransformPoint(Vector3 p) {
			Vector3 s = lossyScale;
			float a = WorldAngle * Mathf.Deg2Rad, x = p.x * s.x, y = p.y * s.y;
			Vector3 o = position;
			return new Vector3(o.x + x * (float)Math.Cos(a) - y * (float)Math.Sin(a), o.y + x * (float)Math.Sin(a) + y * (float)Math.Cos(a), o.z + p.z * s.z);
		}

		Vector3 InverseTransformPoint(Vector3 w) {
			Vector3 s = lossyScale, o = position;
			float a = -WorldAngle * Mathf.Deg2Rad, x = w.x - o.x, y = w.y - o.y;
			return new Vector3((x * (float)Math.Cos(a) - y * (float)Math.Sin(a)) / s.x, (x * (float)Math.Sin(a) + y * (float)Math.Cos(a)) / s.y, (w.z - o.z) / s.z);
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}
}
