// A small working replacement for the iTween plug-in, written from the game's calls: MoveTo, MoveBy,
// RotateBy and Stop, with the eases and the ping-pong loop that the scripts name. A tween is a
// script on the object it moves; each frame it applies the change since the last frame, so tweens on
// one object add up.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInSine, easeOutSine, easeInOutExpo, easeInOutBack }

	bool rotating, isMoveTo;
	Vector3 amount;
	float duration, delay, elapsed, eased;
	EaseType ease;
	bool pingPong;

	/// <summary>Keys are matched whatever their case.</summary>
	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable (StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table [args [i]] = args [i + 1];
		return table;
	}

	/// <summary>position is a Vector3 or a Transform, speed in units per second; a running MoveTo on the object is replaced.</summary>
	public static void MoveTo (GameObject target, Hashtable args) {
		object p = args ["position"];
		Vector3 to = p is Transform ? ((Transform)p).position : (Vector3)p;
		Vector3 by = to - target.transform.position;
		iTween tween = Array.Find (target.GetComponents<iTween> (), c => c.isMoveTo) ?? target.AddComponent<iTween> ();
		tween.isMoveTo = true;
		tween.setUp (false, by, args);
		if (args.ContainsKey ("speed")) tween.duration = by.magnitude / number (args, "speed", 1);
	}

	/// <summary>Moves by the x, y and z amounts, over time seconds (1 unless given).</summary>
	public static void MoveBy (GameObject target, Hashtable args) {
		target.AddComponent<iTween> ().setUp (false, amounts (args, 1), args);
	}
	/// <summary>Turns by the x, y and z amounts in whole turns about the object's own axes.</summary>
	public static void RotateBy (GameObject target, Hashtable args) {
		target.AddComponent<iTween> ().setUp (true, amounts (args, 360), args);
	}
	/// <summary>Ends every tween on the object.</summary>
	public static void Stop (GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween> ()) DestroyImmediate (tween);
	}

	static float number (Hashtable args, string key, float otherwise) {
		return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : otherwise;
	}
	static Vector3 amounts (Hashtable args, float unit) {
		return new Vector3 (number (args, "x", 0), number (args, "y", 0), number (args, "z", 0)) * unit;
	}

	void setUp (bool rotating, Vector3 amount, Hashtable args) {
		this.rotating = rotating;
		this.amount = amount;
		duration = number (args, "time", 1);
		delay = number (args, "delay", 0);
		elapsed = eased = 0;
		object e = args ["easetype"];
		ease = e == null ? EaseType.linear : e is EaseType ? (EaseType)e : (EaseType)Enum.Parse (typeof (EaseType), e.ToString ());
		pingPong = "pingPong".Equals (args ["looptype"] as string, StringComparison.OrdinalIgnoreCase);
	}

	void Update () {
		if (delay > 0) {
			delay -= Time.deltaTime;
			return;
		}
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : Math.Min (1, elapsed / duration);
		float now = curve (t);
		Vector3 step = amount * (now - eased);
		eased = now;
		if (rotating) {
			transform.Rotate (step.x, step.y, step.z);
		} else {
			transform.position = transform.position + step;
		}
		if (t >= 1) {
			if (pingPong) {
				amount = -amount;
				elapsed = eased = 0;
			} else {
				DestroyImmediate (this);
			}
		}
	}

	float curve (float t) {
		switch (ease) {
		case EaseType.easeInSine:
			return 1 - (float)Math.Cos (t * Math.PI / 2);
		case EaseType.easeOutSine:
			return (float)Math.Sin (t * Math.PI / 2);
		case EaseType.easeInOutExpo:
			if (t <= 0 || t >= 1) return t;
			return t < 0.5f ? (float)Math.Pow (2, 20 * t - 10) / 2 : (2 - (float)Math.Pow (2, 10 - 20 * t)) / 2;
		case EaseType.easeInOutBack:
			const float s = 1.70158f * 1.525f;
			float u = 2 * t;
			return u < 1 ? u * u * ((s + 1) * u - s) / 2 : ((u - 2) * (u - 2) * ((s + 1) * (u - 2) + s) + 2) / 2;
		default:
			return t;
		}
	}
}
