// Stand-in for the Unity engine, not Unity itself: axis-aligned trigger colliders, ray casts and a
// perspective camera, enough for the game's placement clicks and its trigger-driven battles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		internal Vector3 center { get { return transform.position; } }
	}
	/// <summary>A sphere centred on its object.</summary>
	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}
	/// <summary>An axis-aligned box centred on its object.</summary>
	public class BoxCollider : Collider {
		public Vector3 size = new Vector3 (1, 1, 1);
	}
	/// <summary>
	/// A capsule has no shape in this stub. Ray casts never hit it, and overlap tests treat it as a
	/// point at its object's position, while Unity gives capsules a radius and height.
	/// </summary>
	public class CapsuleCollider : Collider {
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction * (1 / direction.magnitude); }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics {
		public static void IgnoreLayerCollision (int layer1, int layer2) {
			Engine.ignoredLayers.Add ((layer1, layer2));
			Engine.ignoredLayers.Add ((layer2, layer1));
		}

		/// <summary>Every collider that the ray enters within that distance.</summary>
		public static RaycastHit[] RaycastAll (Ray ray, float distance) {
			List<RaycastHit> hits = new List<RaycastHit> ();
			foreach (Collider c in colliders ()) {
				float t = enter (c, ray);
				if (t >= 0 && t <= distance) hits.Add (new RaycastHit { collider = c, point = ray.origin + ray.direction * t, distance = t });
			}
			return hits.ToArray ();
		}

		static List<Collider> colliders () {
			return Engine.live ().SelectMany (g => g.components.OfType<Collider> ()).ToList ();
		}

		static float enter (Collider c, Ray ray) {
			Vector3 o = ray.origin - c.center, d = ray.direction;
			SphereCollider s = c as SphereCollider;
			if (s != null) {
				float b = Vector3.Dot (o, d), q = Vector3.Dot (o, o) - s.radius * s.radius, disc = b * b - q;
				return disc < 0 ? -1 : -b - (float)Math.Sqrt (disc);
			}
			BoxCollider box = c as BoxCollider;
			if (box == null) return -1;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
			for (int i = 0; i < 3; i++) {
				if (dir [i] == 0) {
					if (Math.Abs (origin [i]) > half [i]) return -1;
					continue;
				}
				float t1 = (-half [i] - origin [i]) / dir [i], t2 = (half [i] - origin [i]) / dir [i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			return near <= far ? near : -1;
		}

		static bool overlap (Collider a, Collider b) {
			if (a is BoxCollider && b is SphereCollider) return overlap (b, a);
			SphereCollider s = a as SphereCollider;
			Vector3 d = b.center - a.center;
			if (s != null && b is SphereCollider) return d.magnitude < s.radius + ((SphereCollider)b).radius;
			Vector3 ha = halfSize (a), hb = halfSize (b);
			if (s != null) {
				Vector3 outside = new Vector3 (Math.Max (0, Math.Abs (d.x) - hb.x), Math.Max (0, Math.Abs (d.y) - hb.y), Math.Max (0, Math.Abs (d.z) - hb.z));
				return outside.magnitude < s.radius;
			}
			return Math.Abs (d.x) < ha.x + hb.x && Math.Abs (d.y) < ha.y + hb.y && Math.Abs (d.z) < ha.z + hb.z;
		}
		static Vector3 halfSize (Collider c) {
			BoxCollider box = c as BoxCollider;
			return box == null ? Vector3.zero : box.size * 0.5f;
		}

		/// <summary>The frame's physics step: OnTriggerEnter, OnTriggerStay and OnTriggerExit to both objects of each pair.</summary>
		internal static void step () {
			List<Collider> all = colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			List<(Collider, Collider, string)> messages = new List<(Collider, Collider, string)> ();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all [i], b = all [j];
					// Any overlapping pair of colliders on different objects counts here, with no
					// trigger flag or Rigidbody needed. Unity sends trigger messages only when one
					// collider is a trigger and one of the objects has a Rigidbody.
					if (a.gameObject == b.gameObject || Engine.ignoredLayers.Contains ((a.gameObject.layer, b.gameObject.layer)) || !overlap (a, b)) continue;
					now.Add ((a, b));
					messages.Add ((a, b, Engine.touching.Contains ((a, b)) ? "OnTriggerStay" : "OnTriggerEnter"));
				}
			}
			foreach (var pair in Engine.touching) {
				if (!now.Contains (pair) && !pair.Item1.dead && !pair.Item2.dead) messages.Add ((pair.Item1, pair.Item2, "OnTriggerExit"));
			}
			Engine.touching = now;
			foreach (var m in messages) {
				tell (m.Item1, m.Item2, m.Item3);
				tell (m.Item2, m.Item1, m.Item3);
			}
		}
		static void tell (Collider to, Collider other, string message) {
			foreach (MonoBehaviour s in to.gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
				if (!s.dead) Engine.send (s, message, other);
			}
		}
	}

	/// <summary>A perspective camera; fieldOfView is the vertical angle in degrees.</summary>
	public class Camera : Component {
		public float fieldOfView = 60f;

		/// <summary>The camera on the object tagged MainCamera.</summary>
		public static Camera main {
			get {
				GameObject go = GameObject.FindWithTag ("MainCamera");
				return go == null ? null : go.GetComponent<Camera> ();
			}
		}
		float tan { get { return (float)Math.Tan (fieldOfView * Math.PI / 360); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>position is in pixels, y from the bottom.</summary>
		public Ray ScreenPointToRay (Vector3 position) {
			Vector3 local = new Vector3 ((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray (transform.position, transform.rotation * local);
		}
		/// <summary>Pixels with y from the bottom; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 local = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			return new Vector3 ((local.x / (local.z * tan * aspect) + 1) / 2 * Screen.width, (local.y / (local.z * tan) + 1) / 2 * Screen.height, local.z);
		}
	}
}
