// The scenes that the Unity editor would hold, built in code: each scene's objects and prefabs with
// the inspector values that the scripts read. Textures and sounds are blank placeholders named after
// the fields that hold them.
using System.Reflection;
using UnityEngine;

public static class Scenes {
	// The collision matrix: a side's bullets pass through that side's own units.
	public const int PLAYER = 8, PLAYER_BULLET = 9, ENEMY = 10, ENEMY_BULLET = 11;

	public static void Register () {
		Engine.RegisterScene ("TitleScene", title);
		Engine.RegisterScene ("StageScene", stage);
		Physics.IgnoreLayerCollision (PLAYER, PLAYER_BULLET);
		Physics.IgnoreLayerCollision (ENEMY, ENEMY_BULLET);
	}

	/// <summary>Adds the script and gives each of its empty texture and sound fields a placeholder named after the field.</summary>
	static T add<T> (GameObject go) where T : Component, new () {
		T script = go.AddComponent<T> ();
		foreach (FieldInfo f in typeof (T).GetFields ()) {
			if (f.GetValue (script) != null) continue;
			if (f.FieldType == typeof (Texture)) f.SetValue (script, new Texture (f.Name));
			if (f.FieldType == typeof (AudioClip)) f.SetValue (script, new AudioClip (f.Name));
		}
		return script;
	}

	static GameObject make (string name, Vector3 position, string tag = "Untagged", int layer = 0) {
		GameObject go = new GameObject (name);
		go.tag = tag;
		go.layer = layer;
		go.transform.position = position;
		return go;
	}

	static void title () {
		GameObject stageNumber = Engine.Prefab (new GameObject ("StageNumber"));
		stageNumber.AddComponent<StageNumber> ();
		add<TitleManager> (new GameObject ("TitleManager")).stageNumber = stageNumber;
		add<SoundPlayer> (new GameObject ("TitleMusic"));
	}

	static void stage () {
		add<StageManager> (new GameObject ("StageManager"));
	}
}
