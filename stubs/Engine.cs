// A plain stand-in of the Unity engine (the host, not rebuilt), not Unity: objects, components,
// transforms, scene loads and a frame loop for the host to call. Only what src/ and example/ use;
// positions add up along the parents, rotation and scale do not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }
		internal Object Copy () => (Object)MemberwiseClone ();

		// Unity's null rule: a destroyed object compares equal to null and is false.
		static bool Alive (Object o) => !ReferenceEquals (o, null) && !o.destroyed;
		public static implicit operator bool (Object o) => Alive (o);
		public static bool operator == (Object a, Object b) => Alive (a) ? ReferenceEquals (a, b) : !Alive (b);
		public static bool operator != (Object a, Object b) => !(a == b);

		/// <summary>
		/// Clones the original's whole GameObject tree as a new root; references inside the tree point
		/// into the clone, as in Unity.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object {
			var map = new Dictionary<Object, Object> ();
			var root = (original as GameObject ?? (original as Component).gameObject).Clone (map);
			foreach (var o in map.Values)
				foreach (var f in o.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue (o) is Object v && map.TryGetValue (v, out var n))
						f.SetValue (o, n);
			root.transform.p = null;
			return (T)map [original];
		}

		public static void Destroy (Object obj) {
			if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.comps.Remove (c);
			} else if (obj is GameObject g) {
				g.transform.p?.children.Remove (g.transform);
				g.Tree (true).ToList ().ForEach (x => x.Die ());
			}
		}

		public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T> ().FirstOrDefault ();
		public static T[] FindObjectsOfType<T> () where T : Object =>
			GameObject.live.Where (g => g.activeInHierarchy).SelectMany (g => g.comps).OfType<T> ().ToArray ();

		public static Object[] FindObjectsOfTypeAll (Type type) {
			var found = GameObject.live.Where (type.IsInstanceOfType).ToArray ();
			var all = Array.CreateInstance (type, found.Length);
			Array.Copy (found, all, found.Length);
			return (Object[])all;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> live = new List<GameObject> ();
		internal List<Component> comps = new List<Component> ();
		public Transform transform;
		public int layer;
		bool active = true;

		public GameObject (string name, params Type[] components) {
			this.name = name;
			transform = (Transform)AddComponent (components.Contains (typeof (RectTransform)) ? typeof (RectTransform) : typeof (Transform));
			live.Add (this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.p == null || transform.p.gameObject.activeInHierarchy);
		public void SetActive (bool value) => active = value;
		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
		public T GetComponent<T> () => comps.OfType<T> ().FirstOrDefault ();
		public static GameObject Find (string name) => live.FirstOrDefault (g => g.activeInHierarchy && g.name == name);

		Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			comps.Add (c);
			return c;
		}

		// This object and its children, the inactive ones too when all is set.
		internal IEnumerable<GameObject> Tree (bool all) =>
			transform.children.Where (c => all || c.gameObject.activeSelf).SelectMany (c => c.gameObject.Tree (all)).Prepend (this);

		internal void Die () {
			destroyed = true;
			comps.ForEach (c => c.destroyed = true);
			live.Remove (this);
		}

		internal GameObject Clone (Dictionary<Object, Object> map) {
			var g = (GameObject)Copy ();
			map [this] = g;
			live.Add (g);
			g.comps = comps.Select (c => {
				var k = (Component)c.Copy ();
				if (k is UI.Button b)
					b.onClick = new Events.UnityEvent ();
				return (Component)(map [c] = k);
			}).ToList ();
			((Transform)map [transform]).children = transform.children.Select (c => {
				c.gameObject.Clone (map);
				return (Transform)map [c];
			}).ToList ();
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () => gameObject.Tree (true).SelectMany (g => g.comps).OfType<T> ().FirstOrDefault ();
		public T[] GetComponentsInChildren<T> () => gameObject.Tree (false).SelectMany (g => g.comps).OfType<T> ().ToArray ();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) => Engine.routines.Add ((this, routine));
		public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName, Time.time + time));
		public static void print (object message) => Debug.Log (message);

		internal void Call (string method) =>
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
	}

	public class Transform : Component {
		internal Transform p;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get => p; set => SetParent (value); }
		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];

		public Vector3 position {
			get => p == null ? localPosition : p.position + localPosition;
			set => localPosition = p == null ? value : value - p.position;
		}

		/// <summary>
		/// Keeps the world position, as Unity does.
		/// </summary>
		public void SetParent (Transform parent) {
			var world = position;
			p?.children.Remove (this);
			p = parent;
			p?.children.Add (this);
			position = world;
		}

		public void Translate (float x, float y, float z, Transform relativeTo) {
			position += relativeTo.rotation * new Vector3 (x, y, z);
		}
	}

	public class RectTransform : Transform { }

	public class AsyncOperation {
		public bool isDone = true;
		public float progress = 1;
		public bool allowSceneActivation;
	}

	/// <summary>
	/// Not Unity's: the frame loop that the host calls once a frame.
	/// </summary>
	public static class Engine {
		public const float Step = 0.1f;
		internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)> ();
		internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)> ();

		/// <summary>
		/// Awake for new active behaviours, Start before the first Update, Update, one step of each
		/// coroutine, then the Invokes that are due on scaled time.
		/// </summary>
		public static void Frame () {
			Time.time += Step * Time.timeScale;
			Each (b => !b.awoken, b => { b.awoken = true; b.Call ("Awake"); });
			Each (b => b.awoken && !b.started, b => { b.started = true; b.Call ("Start"); });
			Each (b => b.started, b => b.Call ("Update"));
			foreach (var r in routines.ToList ())
				if (!r.owner || !r.routine.MoveNext ())
					routines.Remove (r);
			foreach (var i in invokes.Where (i => i.time <= Time.time).ToList ()) {
				invokes.Remove (i);
				if (i.owner)
					i.owner.Call (i.method);
			}
		}

		static void Each (Func<MonoBehaviour, bool> due, Action<MonoBehaviour> call) {
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour> ())
				if (b && b.gameObject.activeInHierarchy && due (b))
					call (b);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>
		/// Not Unity's: the host registers a builder under each scene name, in place of scene files.
		/// </summary>
		public static Dictionary<string, Action> builders = new Dictionary<string, Action> ();

		public static AsyncOperation LoadSceneAsync (string sceneName) {
			GameObject.live.ToList ().ForEach (g => g.Die ());
			builders [sceneName] ();
			return new AsyncOperation ();
		}
	}
}
