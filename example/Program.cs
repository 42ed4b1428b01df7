// The host's part that Unity plays for the game: it registers the scenes that Scenes.cs builds,
// starts TitleScene and runs the frames from typed commands, one a line (see the README).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static void Main () {
		Start ();
		string line;
		while ((line = Console.ReadLine ()) != null) Run (line);
	}

	/// <summary>Registers the scenes, loads TitleScene and runs its first frame.</summary>
	public static void Start () {
		Scenes.Register ();
		Engine.Load ("TitleScene");
		Engine.Frame ();
	}

	public static void Run (string line) {
		string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		float n = 0;
		if (w.Length > 1) float.TryParse (w [1], out n);
		switch (w [0]) {
		case "gui":
			Engine.Drawn.ForEach (d => Console.WriteLine (d));
			break;
		case "click":
		case "rclick":
			// The frame of the click, then the frame of the release.
			Engine.Click (n, float.Parse (w [2]), w [0] == "click" ? 0 : 1);
			Engine.Frame ();
			break;
		case "key":
			Engine.Hold (w [1]);
			Engine.Wait (w.Length > 2 ? float.Parse (w [2]) : 0);
			Engine.Hold ();
			break;
		case "scroll":
			Engine.Scroll (n);
			break;
		case "wait":
			Engine.Wait (n);
			break;
		case "objects":
			foreach (GameObject g in Engine.Objects.Where (g => g.transform.parent == null)) print (g.transform, "");
			break;
		case "inspect":
			GameObject found = GameObject.Find (line.Substring (8));
			if (found == null) Console.WriteLine ("no object " + line.Substring (8));
			else inspect (found);
			break;
		case "load":
			// The scene loads at the end of a frame and draws in the next.
			Application.LoadLevel (w [1]);
			Engine.Frame ();
			Engine.Frame ();
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
	}

	/// <summary>Name, tag, world position and, once a camera exists, the screen point counted from the top left.</summary>
	static void print (Transform t, string indent) {
		string line = indent + t.name + " [" + t.tag + "] " + t.position;
		Vector3 s = Camera.main == null ? Vector3.zero : Camera.main.WorldToScreenPoint (t.position);
		if (s.z > 0) {
			line += string.Format (" screen {0:0} {1:0}", s.x, Screen.height - s.y);
		}
		Console.WriteLine (line);
		for (int i = 0; i < t.childCount; i++) print (t.GetChild (i), indent + "  ");
	}

	static void inspect (GameObject go) {
		foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour> ()) {
			foreach (FieldInfo f in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
				object v = f.GetValue (script);
				Array array = v as Array;
				string shown = array == null ? v + "" : "[" + string.Join (", ", array.Cast<object> ().Select (e => e + "")) + "]";
				Console.WriteLine (script.GetType ().Name + "." + f.Name + " = " + shown);
			}
		}
	}
}
