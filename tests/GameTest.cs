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

	/// <summary>The money label beside the money picture on the strategy screen.</summary>
	protected static int Money () {
		int i = Engine.Drawn.FindIndex (d => d.text == "moneyTexture");
		return int.Parse (Engine.Drawn [i + 1].text);
	}

	protected static int ChildCount (string objectName) {
		return GameObject.Find (objectName).transform.childCount;
	}

	protected static T Script<T> (string objectName) where T : class {
		return GameObject.Find (objectName).GetComponent<T> ();
	}
}
