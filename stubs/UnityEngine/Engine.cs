// Stand-in for the Unity engine, not Unity itself: the host's side (scenes, the frame loop, copies
// and removals of objects, messages by name) with Time, Application, Screen, Input, Debug and
// PlayerPrefs. The example program and the tests drive it through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Invocation { public MonoBehaviour script; public string method; public double due; }

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		static List<KeyValuePair<GameObject, double>> destroys = new List<KeyValuePair<GameObject, double>> ();
		static List<GameObject> built;
		internal static bool loading;
		internal static string pendingLevel;
		/// <summary>Scaled seconds since the start.</summary>
		internal static double clock;
		internal static HashSet<string> keys = new HashSet<string> ();
		internal static int mouseDown = -1;
		internal static float mouseX, mouseY, scroll;
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		internal static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)> ();

		public static string SceneName { get; private set; }
		/// <summary>What the last frame's OnGUI drew.</summary>
		public static List<GUI.Drawn> Drawn = new List<GUI.Drawn> ();
		public static IEnumerable<GameObject> Objects { get { return live (); } }

		public static void RegisterScene (string name, Action build) { scenes [name] = build; }

		/// <summary>Empties the scene, the clock, the input and the saved PlayerPrefs.</summary>
		public static void Reset () {
			foreach (GameObject g in live ()) g.destroyed = true;
			objects.Clear ();
			invokes.Clear ();
			destroys.Clear ();
			touching.Clear ();
			ignoredLayers.Clear ();
			Drawn.Clear ();
			keys.Clear ();
			pendingLevel = null;
			clock = 0;
			Time.timeScale = 1;
			Random.source = new System.Random (0);
			PlayerPrefs.DeleteAll ();
		}

		/// <summary>Takes a built object and its children out of the scene: a prefab that only copies bring in.</summary>
		public static GameObject Prefab (GameObject go) {
			go.inScene = false;
			objects.Remove (go);
			foreach (Transform child in go.transform.children) Prefab (child.gameObject);
			return go;
		}

		/// <summary>Holds the keys for the next frames; an empty set lets them go.</summary>
		public static void Hold (params string[] held) { keys = new HashSet<string> (held); }
		/// <summary>Runs one frame with a click (0 left, 1 right) at a screen point counted from the top left.</summary>
		public static void Click (float x, float y, int button) {
			mouseDown = button;
			mouseX = x;
			mouseY = y;
			Frame ();
		}
		public static void Scroll (float delta) {
			scroll = delta;
			Frame ();
		}
		/// <summary>Runs frames for that many real seconds, 60 a second.</summary>
		public static void Wait (float seconds) {
			for (int i = 0; i < Math.Max (1, (int)Math.Round (seconds * 60)); i++) Frame ();
		}

		public static void Frame () {
			List<MonoBehaviour> scripts = liveScripts ();
			foreach (MonoBehaviour s in scripts) {
				if (!s.started && !s.dead) {
					s.started = true;
					send (s, "Start");
				}
			}
			Physics.step ();
			foreach (MonoBehaviour s in scripts) {
				if (!s.dead) send (s, "Update");
			}
			clock += Time.deltaTime;
			foreach (Invocation i in invokes.Where (i => i.due <= clock).OrderBy (i => i.due).ToList ()) {
				invokes.Remove (i);
				if (!i.script.dead) send (i.script, i.method);
			}
			GUI.begin ();
			foreach (MonoBehaviour s in liveScripts ()) {
				if (s.started) send (s, "OnGUI");
			}
			Drawn = GUI.drawn;
			foreach (var d in destroys.Where (d => d.Value <= clock).ToList ()) {
				destroys.Remove (d);
				remove (d.Key);
			}
			mouseDown = -1;
			scroll = 0;
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load (level);
			}
		}

		/// <summary>Removes every root object not kept, then builds and awakens the scene.</summary>
		public static void Load (string name) {
			if (!scenes.ContainsKey (name)) {
				Debug.LogError ("Level '" + name + "' couldn't be loaded: it is not registered");
				return;
			}
			foreach (GameObject g in live ().Where (g => g.transform.parent == null && !g.kept).ToList ()) remove (g);
			SceneName = name;
			built = new List<GameObject> ();
			loading = true;
			try {
				scenes [name] ();
			} finally {
				loading = false;
			}
			List<GameObject> roots = built.Where (g => g.inScene && (g.transform.parent == null || !built.Contains (g.transform.parent.gameObject))).ToList ();
			built = null;
			awake (roots);
		}

		internal static List<GameObject> live () { return objects.Where (g => !g.destroyed).ToList (); }
		static List<MonoBehaviour> liveScripts () {
			return live ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (s => !s.dead).ToList ();
		}

		internal static void enter (GameObject go) {
			go.inScene = true;
			objects.Add (go);
			if (built != null) built.Add (go);
		}

		static void awake (List<GameObject> roots) {
			List<MonoBehaviour> order = new List<MonoBehaviour> ();
			Action<GameObject> collect = null;
			collect = g => {
				order.AddRange (g.components.OfType<MonoBehaviour> ());
				foreach (Transform child in g.transform.children) collect (child.gameObject);
			};
			roots.ForEach (collect);
			foreach (MonoBehaviour s in order) {
				if (!s.dead) send (s, "Awake");
			}
		}

		internal static void destroyAt (GameObject go, double due) {
			destroys.Add (new KeyValuePair<GameObject, double> (go, due));
		}

		/// <summary>Removes at once an object with its children.</summary>
		static void remove (GameObject go) {
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToList ()) remove (child.gameObject);
			go.destroyed = true;
			objects.Remove (go);
			if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
			invokes.RemoveAll (i => i.script.gameObject == go);
		}

		/// <summary>Copies the hierarchy: each component a new instance with its public fields, references into the copy remapped.</summary>
		internal static GameObject clone (GameObject original, Vector3? position, Quaternion? rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = copyObjects (original, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map.ToList ()) {
				if (pair.Key is GameObject) continue;
				foreach (FieldInfo f in copiedFields (pair.Key.GetType ())) {
					f.SetValue (pair.Value, remap (f.GetValue (pair.Key), map));
				}
			}
			copy.transform.localPosition = position ?? original.transform.position;
			copy.transform.localRotation = rotation ?? original.transform.rotation;
			if (copy.inScene && !loading) awake (new List<GameObject> { copy });
			return copy;
		}

		static GameObject copyObjects (GameObject original, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject (original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance (c.GetType ());
				n.gameObject = copy;
				copy.components.Add (n);
				map [c] = n;
			}
			foreach (Transform child in original.transform.children) {
				GameObject childCopy = copyObjects (child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		static IEnumerable<FieldInfo> copiedFields (Type t) {
			bool script = typeof (MonoBehaviour).IsAssignableFrom (t);
			for (; t != typeof (Component) && t != typeof (MonoBehaviour) && t != typeof (Transform); t = t.BaseType) {
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
				if (!script) flags |= BindingFlags.NonPublic;
				foreach (FieldInfo f in t.GetFields (flags)) yield return f;
			}
		}

		static object remap (object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (!ReferenceEquals (o, null) && map.ContainsKey (o)) return map [o];
			Array array = value as Array;
			if (array != null && typeof (Object).IsAssignableFrom (array.GetType ().GetElementType ())) {
				Array copy = (Array)array.Clone ();
				for (int i = 0; i < copy.Length; i++) copy.SetValue (remap (copy.GetValue (i), map), i);
				return copy;
			}
			return value;
		}

		/// <summary>Calls a script's method by name, private ones too; false when it has none. An exception is printed and the frame goes on.</summary>
		internal static bool send (MonoBehaviour script, string name, object arg = null) {
			Type t = script.GetType ();
			MethodInfo m;
			if (!methods.TryGetValue ((t, name), out m)) {
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where (x => x.Name == name && x.GetParameters ().Length <= 1)
					.OrderByDescending (x => x.GetParameters ().Length).FirstOrDefault ();
				methods [(t, name)] = m;
			}
			if (m == null) return false;
			try {
				m.Invoke (script, m.GetParameters ().Length == 1 ? new object[] { arg } : null);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException;
				Debug.Log (inner.GetType ().Name + ": " + inner.Message + " in " + t.Name + "." + name);
			}
			return true;
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		/// <summary>A frame is a sixtieth of a second, times the time scale.</summary>
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Screen {
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Application {
		public static void LoadLevel (string name) { Engine.pendingLevel = name; }
		/// <summary>There is no browser here: the address is printed.</summary>
		public static void OpenURL (string url) { Debug.Log ("open URL: " + url); }
	}

	public static class Input {
		public static bool GetKey (string name) { return Engine.keys.Contains (name); }
		public static bool GetMouseButtonDown (int button) { return Engine.mouseDown == button; }
		/// <summary>y counts from the bottom of the screen.</summary>
		public static Vector3 mousePosition { get { return new Vector3 (Engine.mouseX, Screen.height - Engine.mouseY, 0); } }
		public static float GetAxis (string axisName) { return axisName == "Mouse ScrollWheel" ? Engine.scroll : 0f; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (ReferenceEquals (message, null) ? "Null" : message.ToString ()); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	/// <summary>Kept in PlayerPrefs.txt in the working directory, a key and value a line.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> all () {
			if (values == null) {
				values = new Dictionary<string, int> ();
				if (File.Exists (file)) {
					foreach (string line in File.ReadAllLines (file)) {
						string[] kv = line.Split ('=');
						values [kv [0]] = int.Parse (kv [1]);
					}
				}
			}
			return values;
		}
		public static int GetInt (string key) {
			int v;
			return all ().TryGetValue (key, out v) ? v : 0;
		}
		public static void SetInt (string key, int value) {
			all () [key] = value;
			File.WriteAllLines (file, values.Select (kv => kv.Key + "=" + kv.Value));
		}
		public static void DeleteAll () {
			values = new Dictionary<string, int> ();
			File.Delete (file);
		}
	}
}
