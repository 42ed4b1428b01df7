// Stand-in for the Unity engine, not Unity itself: the immediate-mode GUI records what each frame
// draws (kind, rect on the screen, text or texture, a label's style), and a button answers true in
// the frame of a left click inside its rect.
using System.Collections.Generic;

namespace UnityEngine {
	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState ();
	}

	public static class GUI {
		public class Drawn {
			public string kind;
			public Rect rect;
			public string text;
			public GUIStyle style;
			public override string ToString () {
				string line = string.Format ("{0} {1:0} {2:0} {3:0} {4:0} {5}", kind, rect.x, rect.y, rect.width, rect.height, (text ?? string.Empty).Replace ("\n", "\\n"));
				return style == null ? line : line + " " + style.normal.textColor;
			}
		}

		internal static List<Drawn> drawn = new List<Drawn> ();
		static Stack<Rect> groups = new Stack<Rect> ();

		internal static void begin () {
			drawn = new List<Drawn> ();
			groups.Clear ();
			GUILayout.begin ();
		}

		internal static bool add (string kind, Rect r, string text, GUIStyle style = null) {
			if (groups.Count > 0) {
				r.x += groups.Peek ().x;
				r.y += groups.Peek ().y;
			}
			drawn.Add (new Drawn { kind = kind, rect = r, text = text, style = style });
			return Engine.mouseDown == 0 && r.Contains (Engine.mouseX, Engine.mouseY);
		}
		static string nameOf (Texture t) { return t == null ? "(none)" : t.name; }

		public static void Label (Rect position, string text) { add ("Label", position, text, new GUIStyle ()); }
		public static void Label (Rect position, string text, GUIStyle style) { add ("Label", position, text, style); }
		/// <summary>
		/// Unity's button answers true on the mouse release over it; this stub answers in the frame
		/// the left button goes down inside the rect.
		/// </summary>
		public static bool Button (Rect position, string text) { return add ("Button", position, text); }
		public static bool Button (Rect position, Texture image) { return add ("Button", position, nameOf (image)); }
		public static void DrawTexture (Rect position, Texture image) { add ("DrawTexture", position, nameOf (image)); }
		public static void Box (Rect position, string text) { add ("Box", position, text); }
		/// <summary>
		/// Unlike Unity, a group here only offsets its contents and clips nothing.
		/// </summary>
		public static void BeginGroup (Rect position) {
			if (groups.Count > 0) {
				position.x += groups.Peek ().x;
				position.y += groups.Peek ().y;
			}
			groups.Push (position);
		}
		public static void EndGroup () { groups.Pop (); }
	}

	/// <summary>Places elements one under another from the top left, side by side inside a horizontal group.</summary>
	public static class GUILayout {
		/// <summary>
		/// Unlike Unity, which measures elements with the skin, sizes here are fixed: 20 pixels a
		/// line and 8 a character.
		/// </summary>
		const float lineHeight = 20f, charWidth = 8f;
		static float x, y, rowHeight;
		static bool horizontal;

		internal static void begin () {
			x = y = rowHeight = 0;
			horizontal = false;
		}
		static bool place (string kind, string text) {
			string[] lines = text.Split ('\n');
			float width = 8, height = lines.Length * lineHeight;
			foreach (string line in lines) width = System.Math.Max (width, line.Length * charWidth + 8);
			bool clicked = GUI.add (kind, new Rect (x, y, width, height), text, kind == "Label" ? new GUIStyle { normal = { textColor = Color.white } } : null);
			if (horizontal) {
				x += width;
				rowHeight = System.Math.Max (rowHeight, height);
			} else {
				y += height;
			}
			return clicked;
		}
		public static void Label (string text) { place ("Label", text); }
		public static bool Button (string text) { return place ("Button", text); }
		public static void BeginHorizontal () {
			horizontal = true;
			rowHeight = 0;
		}
		public static void EndHorizontal () {
			horizontal = false;
			x = 0;
			y += rowHeight;
		}
	}
}
