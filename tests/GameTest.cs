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

	protected static T Script<T> (string objectName) where T : class {
		return GameObject.Find (objectName).GetComponent<T> ();
	}
}
