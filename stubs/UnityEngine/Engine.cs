// Plain stand-in of the Unity engine's object model and player loop (the engine can't run here and
// is not rebuilt): GameObjects, components, behaviours and their coroutines, one frame a call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Clones the hierarchy with its components; a field that points into the original points
		/// into the clone.
		/// </summary>
		public static GameObject Instantiate (GameObject original) {
			var map = new Dictionary<Object, Object> ();
			GameObject copy = clone (original, map);
			foreach (Object o in map.Values.ToArray ()) {
				for (Type t = o.GetType (); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue (o) is Object v && map.TryGetValue (v, out Object n)) {
							f.SetValue (o, n);
						}
					}
				}
			}
			return copy;
		}

		/// <summary>
		/// The copy keeps the original's name, unlike Unity, whose Instantiate adds "(Clone)" to
		/// it.
		/// </summary>
		static GameObject clone (GameObject g, Dictionary<Object, Object> map) {
			var copy = new GameObject (g.name);
			copy.active = g.active;
			map [g] = copy;
			map [g.transform] = copy.transform;
			foreach (Component c in g.components.Skip (1)) {
				var n = (Component)c.MemberwiseClone ();
				map [c] = n;
				copy.components.Add (n);
			}
			foreach (Transform child in g.transform.children) {
				clone (child.gameObject, map).transform.SetParent (copy.transform);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		internal bool active = true;
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) { active = value; }

		public T AddComponent<T> () where T : Component, new() {
			var c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		/// <summary>
		/// Includes inactive children, unlike Unity, whose GetComponentsInChildren with no argument
		/// skips inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T> () {
			return components.OfType<T> ().Concat (transform.children.SelectMany (t => t.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component {
		public Transform parent;
		internal readonly List<Transform> children = new List<Transform> ();

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public void SetParent (Transform p) {
			if (parent != null) parent.children.Remove (this);
			parent = p;
			if (p != null) p.children.Add (this);
		}

		public void SetAsFirstSibling () { parent.children.Remove (this); parent.children.Insert (0, this); }
		public void SetAsLastSibling () { parent.children.Remove (this); parent.children.Add (this); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) { Engine.start (this, routine, null); }

		public void StartCoroutine (string methodName) {
			Engine.start (this, (IEnumerator)method (methodName).Invoke (this, null), methodName);
		}

		public void StopCoroutine (string methodName) {
			foreach (Engine.Routine r in Engine.routines.Where (r => r.owner == this && r.name == methodName)) r.done = true;
		}

		MethodInfo method (string name) {
			return GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		internal void call (string name) {
			try {
				method (name)?.Invoke (this, null);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
		}
	}

	public class WaitForEndOfFrame { }

	/// <summary>
	/// The player loop and the scene list that the host drives: one frame() a frame.
	/// </summary>
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public bool done;
		}

		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		static readonly Dictionary<string, Action> loaders = new Dictionary<string, Action> ();
		public static string scene;
		internal static string nextScene;
		public static bool running = true;
		public const float step = 0.05f;

		public static void register (string name, Action build) { loaders [name] = build; }

		internal static void start (MonoBehaviour owner, IEnumerator body, string name) {
			var r = new Routine { owner = owner, body = body, name = name };
			advance (r);
			if (!r.done) routines.Add (r);
		}

		static void advance (Routine r) {
			try {
				r.done = r.done || !r.body.MoveNext ();
			} catch (Exception e) {
				Debug.Log (e);
				r.done = true;
			}
		}

		static IEnumerable<MonoBehaviour> behaviours () {
			return objects.ToArray ().Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<MonoBehaviour> ());
		}

		public static void frame () {
			// Awake runs on the first frame that finds the object active, unlike Unity, which
			// calls it when an active object is created or an object is first activated.
			foreach (MonoBehaviour b in behaviours ().Where (b => !b.awoken)) {
				b.awoken = true;
				b.call ("Awake");
			}
			foreach (MonoBehaviour b in behaviours ().Where (b => b.enabled && !b.started)) {
				b.started = true;
				b.call ("Start");
			}
			foreach (MonoBehaviour b in behaviours ().Where (b => b.enabled)) b.call ("Update");
			Routine[] now = routines.ToArray ();
			foreach (Routine r in now) {
				object wait = r.body.Current;
				if (!(wait is WaitForEndOfFrame) && !(wait is WWW w && !w.isDone)) advance (r);
			}
			foreach (Routine r in routines.ToArray ().Where (r => r.body.Current is WaitForEndOfFrame)) advance (r);
			routines.RemoveAll (r => r.done);
			Input.clear ();
			Time.time += step;
			// Each frame sleeps 50 ms and moves Time.time by a fixed step, unlike Unity, where
			// Time.time follows the real time between frames.
			Thread.Sleep ((int)(step * 1000));
			if (nextScene != null) {
				objects.Clear ();
				routines.Clear ();
				scene = nextScene;
				nextScene = null;
				loaders [scene] ();
			}
		}
	}
}
