using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the example from an empty scene and unsaved PlayerPrefs, on the title screen.</summary>
public abstract class GameTest {
	protected GameTest () {
		Engine.Reset ();
		Program.Start ();
	}

	protected static void Run (params string[] lines) {
		foreach (string line in lines) Program.Run (line);
	}

	/// <summary>What the last frame drew with this text or texture name.</summary>
	protected static GUI.Drawn Drawn (string text) {
		return Engine.Drawn.FirstOrDefault (d => d.text == text);
	}

	/// <summary>From the title screen to the strategy screen of that stage.</summary>
	protected static void ToStrategy (int stage = 1, int clearedStage = 0) {
		PlayerPrefs.SetInt ("ClearedStage", clearedStage);
		Run ("click 960 950");
		for (int i = 1; i < stage; i++) Run ("click 1700 600");
		Run ("click 960 980");
	}

	/// <summary>Places a standard ship on the strategy screen and starts the battle, then waits out the count.</summary>
	protected static void ToBattle (int stage = 1, int clearedStage = 0) {
		ToStrategy (stage, clearedStage);
		Run ("click 100 200", "click 1280 800", "click 1700 1000", "wait 3.5");
	}

	/// <summary>Runs frames until the condition holds, for at most that many real seconds.</summary>
	protected static bool WaitFor (System.Func<bool> condition, float seconds) {
		for (int i = 0; i < seconds * 60 && !condition (); i++) Engine.Frame ();
		return condition ();
	}

	protected static GUI.Drawn Timer () {
		return Engine.Drawn.First (d => d.kind == "Label" && d.rect.x == 1646);
	}

	protected static bool Ended () {
		return Drawn ("backTexture") != null;
	}

	/// <summary>The money label beside the money picture on the strategy screen.</summary>
	protected static int Money () {
		int i = Engine.Drawn.FindIndex (d => d.text == "moneyTexture");
		return int.Parse (Engine.Drawn [i + 1].text);
	}

	protected static int ChildCount (string objectName) {
		return GameObject.Find (objectName).transform.childCount;
	}

	/// <summary>What the lines print.</summary>
	protected static string Output (params string[] lines) {
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter ();
		System.Console.SetOut (output);
		try {
			Run (lines);
		} finally {
			System.Console.SetOut (console);
		}
		return output.ToString ();
	}

	protected static EnemyUnit[] Enemies () {
		return GameObject.FindGameObjectsWithTag ("EnemyUnits").Select (e => e.GetComponent<EnemyUnit> ()).ToArray ();
	}

	protected static T Script<T> (string objectName) where T : class {
		return GameObject.Find (objectName).GetComponent<T> ();
	}
}
