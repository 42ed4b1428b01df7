// Stand-in for the Unity engine, not Unity itself: objects, components, scripts and transforms,
// with Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool dead { get { return destroyed; } }

		static bool isNull (Object o) { return ReferenceEquals (o, null) || o.dead; }
		public static bool operator == (Object a, Object b) {
			if (isNull (a) || isNull (b)) return isNull (a) && isNull (b);
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !isNull (o); }
		public override string ToString () { return dead ? "null" : name + " (" + GetType ().FullName + ")"; }

		public static Object Instantiate (Object original) {
			// Only a GameObject can be cloned here, since any other Object fails the cast. Unity
			// can also clone from a component, copying its object and returning the copy's
			// component.
			return Engine.clone ((GameObject)original, null, null);
		}
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			return Engine.clone ((GameObject)original, position, rotation);
		}
		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		/// <summary>Removes the object at the end of the frame that comes that many scaled seconds on.</summary>
		public static void Destroy (Object obj, float t) {
			if (isNull (obj)) return;
			// A component fails this cast, so only whole objects can be destroyed here. Unity's
			// Destroy can also remove a single component from its object.
			Engine.destroyAt ((GameObject)obj, Engine.clock + t);
		}
		/// <summary>Takes a component off its object at once.</summary>
		public static void DestroyImmediate (Object obj) {
			// Only a component is accepted here, while Unity's DestroyImmediate also destroys a
			// whole GameObject.
			Component c = (Component)obj;
			c.removed = true;
			c.gameObject.components.Remove (c);
		}
		public static void DontDestroyOnLoad (Object target) { ((GameObject)target).kept = true; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool inScene;
		internal bool kept;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.enter (this);
		}

		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public T GetComponent<T> () where T : class {
			foreach (Component c in components) {
				if (c is T) return c as T;
			}
			return null;
		}
		public T[] GetComponents<T> () where T : class {
			return components.FindAll (c => c is T).ConvertAll (c => c as T).ToArray ();
		}
		public T AddComponent<T> () where T : Component, new () {
			return (T)attach (new T ());
		}
		/// <summary>Unity 4's form, with the component's type name.</summary>
		public Component AddComponent (string className) {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type t = a.GetType ("UnityEngine." + className) ?? a.GetType (className);
				if (t != null) return attach ((Component)Activator.CreateInstance (t));
			}
			throw new ArgumentException ("no component type " + className);
		}
		internal Component attach (Component c) {
			c.gameObject = this;
			components.Add (c);
			if (inScene && !Engine.loading && c is MonoBehaviour) Engine.send ((MonoBehaviour)c, "Awake");
			return c;
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null); }
		public void SendMessage (string methodName, object value) {
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour && Engine.send ((MonoBehaviour)c, methodName, value)) received = true;
			}
			if (!received) Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name) {
			// The name is compared whole, so a path with slashes finds only an object named
			// exactly that way. Unity reads slashes as a path through parents.
			return Engine.live ().Find (g => g.name == name);
		}
		public static GameObject FindWithTag (string tag) {
			// Any tag with no match gives null here, while Unity throws for a tag that is not
			// defined.
			return Engine.live ().Find (g => g.tag == tag);
		}
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.live ().FindAll (g => g.tag == tag).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool removed;
		internal override bool dead { get { return removed || gameObject.destroyed; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		/// <summary>Calls the named method after that many scaled seconds.</summary>
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add (new Engine.Invocation { script = this, method = methodName, due = Engine.clock + time });
		}
		public static void print (object message) { Debug.Log (message); }
	}

	/// <summary>Position and rotation are kept relative to the parent, so children move and turn with it.</summary>
	public class Transform : Component {
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
				position = p;
				rotation = r;
			}
		}
		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate (float xAngle, float yAngle, float zAngle) {
			Quaternion q = localRotation * Quaternion.Euler (xAngle, yAngle, zAngle);
			float n = (float)Math.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			localRotation = new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}
		/// <summary>Moves along the object's own axes.</summary>
		public void Translate (Vector3 translation) { position = position + rotation * translation; }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public Transform FindChild (string name) { return children.Find (c => c.name == name); }
	}
}
