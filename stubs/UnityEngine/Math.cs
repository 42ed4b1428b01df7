// Stand-in for the Unity engine, not Unity itself: the vector, rotation and number types that the
// game's scripts, the example and the iTween replacement use.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	/// <summary>Rotations as in Unity: Euler angles in degrees, applied z, then x, then y.</summary>
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		static Quaternion axis (float degrees, float ax, float ay, float az) {
			double h = degrees * Math.PI / 360;
			float s = (float)Math.Sin (h);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (h));
		}
		public static Quaternion Euler (float x, float y, float z) {
			return axis (y, 0, 1, 0) * axis (x, 1, 0, 0) * axis (z, 0, 0, 1);
		}
		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}

		/// <summary>Angles in 0 to 360; at x = 90 or 270, where y and z mean the same turn, z is 0.</summary>
		public Vector3 eulerAngles {
			get {
				Vector3 right = this * new Vector3 (1, 0, 0), up = this * new Vector3 (0, 1, 0), forward = this * new Vector3 (0, 0, 1);
				double sx = Math.Max (-1, Math.Min (1, -forward.y));
				double ex = Math.Asin (sx), ey, ez;
				if (Math.Abs (sx) < 0.9999) {
					ey = Math.Atan2 (forward.x, forward.z);
					ez = Math.Atan2 (right.y, up.y);
				} else {
					ey = Math.Atan2 (-right.z, right.x);
					ez = 0;
				}
				return new Vector3 (wrap (ex), wrap (ey), wrap (ez));
			}
		}
		static float wrap (double radians) {
			double d = radians * 180 / Math.PI % 360;
			if (d < 0) d += 360;
			return d >= 359.9995 ? 0 : (float)d;
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
	}

	public static class Random {
		/// <summary>
		/// Seeded with 0, so every run draws the same sequence, while Unity's Random starts from a
		/// seed that changes between runs.
		/// </summary>
		internal static System.Random source = new System.Random (0);
		/// <summary>The maximum is included.</summary>
		public static float Range (float min, float max) { return min + (float)source.NextDouble () * (max - min); }
		/// <summary>The maximum is excluded.</summary>
		public static int Range (int min, int max) { return max <= min ? min : source.Next (min, max); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color black { get { return new Color (0, 0, 0, 1); } }
		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color blue { get { return new Color (0, 0, 1, 1); } }
		public static Color yellow { get { return new Color (1, 0.92156863f, 0.015686275f, 1); } }
		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		/// <summary>
		/// Takes the point as two floats, while Unity's Rect.Contains takes a Vector2 or Vector3.
		/// </summary>
		public bool Contains (float px, float py) { return px >= x && px < x + width && py >= y && py < y + height; }
	}
}
