// The scenes that the Unity editor would hold, built in code: each scene's objects and prefabs with
// the inspector values that the scripts read. Textures and sounds are blank placeholders named after
// the fields that hold them.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each builder below runs when Engine.Load is given its scene name. Objects passed to
/// Engine.Prefab leave the scene with their children and act only as templates that scripts copy.
/// Objects not passed to it stay in the scene and are awakened after the build.
/// </summary>
public static class Scenes {
	// The collision matrix: a side's bullets pass through that side's own units.
	public const int PLAYER = 8, PLAYER_BULLET = 9, ENEMY = 10, ENEMY_BULLET = 11;

	/// <summary>
	/// Registering only maps names to builders; no scene is built until Engine.Load asks for it by
	/// name.
	/// </summary>
	public static void Register () {
		Engine.RegisterScene ("TitleScene", title);
		Engine.RegisterScene ("StageScene", stage);
		Engine.RegisterScene ("StrategyScene", strategy);
		Engine.RegisterScene ("TacticsScene", tactics);
		Engine.RegisterScene ("SampleScene", sample);
		Physics.IgnoreLayerCollision (PLAYER, PLAYER_BULLET);
		Physics.IgnoreLayerCollision (ENEMY, ENEMY_BULLET);
	}

	/// <summary>Adds the script and gives each of its empty texture and sound fields a placeholder named after the field.</summary>
	static T add<T> (GameObject go) where T : Component, new () {
		// The script gets its placeholders only here, so scripts added with plain AddComponent
		// keep null textures and sounds.
		T script = go.AddComponent<T> ();
		foreach (FieldInfo f in typeof (T).GetFields ()) {
			// A field that the script's class already fills keeps that value.
			if (f.GetValue (script) != null) continue;
			// The type must match exactly, so a Texture[] field such as universeTexture is never
			// filled here; strategy fills that array by hand.
			if (f.FieldType == typeof (Texture)) f.SetValue (script, new Texture (f.Name));
			if (f.FieldType == typeof (AudioClip)) f.SetValue (script, new AudioClip (f.Name));
		}
		return script;
	}

	/// <summary>
	/// Objects without a tag are "Untagged" and on layer 0 unless a caller passes other values.
	/// </summary>
	static GameObject make (string name, Vector3 position, string tag = "Untagged", int layer = 0) {
		GameObject go = new GameObject (name);
		go.tag = tag;
		go.layer = layer;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// The StageNumber template leaves the scene before its script is added. Engine.Frame runs only
	/// scripts of objects in the scene, so this script gets no Start or Update until a copy is
	/// made.
	/// </summary>
	static void title () {
		GameObject stageNumber = Engine.Prefab (new GameObject ("StageNumber"));
		stageNumber.AddComponent<StageNumber> ();
		add<TitleManager> (new GameObject ("TitleManager")).stageNumber = stageNumber;
		add<SoundPlayer> (new GameObject ("TitleMusic"));
	}

	static void stage () {
		add<StageManager> (new GameObject ("StageManager"));
	}

	static void sample () {
		// Plain AddComponent is used here, so these scripts get no placeholder fields.
		new GameObject ("MoveSample").AddComponent<MoveSample> ();
		new GameObject ("RotateSample").AddComponent<RotateSample> ();
		new GameObject ("SampleInfo").AddComponent<SampleInfo> ();
	}

	/// <summary>
	/// The arguments of ship are hp, move speed, turn speed, defense, attack interval, bullet power
	/// and range. For example, meleeShip has 140 hp, moves at 4, fires every 2 with power 14, and
	/// reaches 4.
	/// </summary>
	static void strategy () {
		StrategyManager m = add<StrategyManager> (new GameObject ("StrategyManager"));
		m.playerUnitManager = new GameObject ("PlayerUnitManager");
		m.playerUnitManager.AddComponent<PlayerGenerator> ();
		m.standardShip = ship ("standardShip", 100, 3, 3, 2, 5, 10, 8);
		m.offensiveShip = ship ("offensiveShip", 100, 3, 3, 1, 4, 16, 8);
		m.defensiveShip = ship ("defensiveShip", 160, 2.5f, 3, 5, 5, 8, 8);
		m.speedyShip = ship ("speedyShip", 80, 6, 5, 1, 5, 8, 8);
		m.cheapShip = ship ("cheapShip", 50, 3, 3, 0, 6, 6, 7);
		m.meleeShip = ship ("meleeShip", 140, 4, 4, 3, 2, 14, 4);
		m.wideShip = ship ("wideShip", 100, 3, 3, 2, 5, 10, 12);
		m.longShip = ship ("longShip", 90, 3, 3, 1, 6, 14, 16);
		// This replaces the bullet armament that ship gave longShip with a missile of power 14.
		m.longShip.GetComponent<PlayerUnit> ().armament = missile (14);
		m.shortShip = ship ("shortShip", 120, 3, 3, 2, 3, 12, 5);
		m.standardFortress = ship ("standardFortress", 300, 0, 0, 5, 4, 12, 10);
		m.offensiveFortress = ship ("offensiveFortress", 300, 0, 0, 4, 3, 20, 10);
		m.defensiveFortress = ship ("defensiveFortress", 500, 0, 0, 10, 4, 10, 10);
		m.cheapFortress = ship ("cheapFortress", 200, 0, 0, 3, 5, 8, 9);
		m.longFortress = ship ("longFortress", 300, 0, 0, 5, 5, 15, 18);
		m.shortFortress = ship ("shortFortress", 400, 0, 0, 6, 3, 15, 6);
		m.supplyFortress = ship ("supplyFortress", 300, 0, 0, 5, 5, 8, 8);
		// The supply area is created after ship has already taken the fortress out of the scene,
		// so supply must take the area out itself.
		supply (m.supplyFortress);
		m.assemblyFortress = ship ("assemblyFortress", 400, 0, 0, 5, 5, 10, 10);
		// The assembly fortress produces copies of the standardShip template.
		m.assemblyFortress.AddComponent<AssemblyFortress> ().assembledObject = m.standardShip;
		// Of the 16 slots, only 0, 4, 10 and 13 are filled; the rest stay null. Each escort Goal
		// lies at x = -20 + escort and z = 30. For escort 10, that gives (-10, 0, 30).
		m.playerDefaultPlacement = new GameObject[16];
		m.playerDefaultPlacement [0] = placement ("PlayerDefaultPlacement", null);
		foreach (int escort in new[] { 4, 10, 13 }) {
			m.playerDefaultPlacement [escort] = placement ("PlayerDefaultPlacement" + escort, new Vector3 (-20 + escort, 0, 30));
		}
		// Only slot 0 is filled. Its 36 by 14 box is centred on (10, 0, -8), so it spans x from -8
		// to 28 and z from -15 to -1.
		m.placementArea = new GameObject[16];
		m.placementArea [0] = Engine.Prefab (make ("PlacementArea", new Vector3 (10, 0, -8), "PlayerArea"));
		m.placementArea [0].AddComponent<BoxCollider> ().size = new Vector3 (36, 1, 14);
		m.universeTexture = new Texture[16];
		// Only odd slots get a texture, eight in all (1, 3, …, 15). Slot 0 and the other even
		// slots stay null.
		for (int i = 1; i < 16; i += 2) m.universeTexture [i] = new Texture ("universeTexture" + i);

		// Despite their names, these three objects are never passed to Engine.Prefab, so they stay
		// in the scene.
		new GameObject ("BackgroundPrefab").AddComponent<Renderer> ();
		GameObject camera = make ("MainCameraPrefab", new Vector3 (0, 30, 0), "MainCamera");
		// Pitched 90 degrees about x, the camera looks straight down on the field from 30 units
		// up.
		camera.transform.rotation = Quaternion.Euler (90, 0, 0);
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraController> ();
		new GameObject ("KeyUnitHalo");
	}

	/// <summary>
	/// Each call makes a new template, so every unit gets its own particle prefabs. Duration and
	/// start lifetime are both set to the given seconds.
	/// </summary>
	static GameObject particle (string name, float seconds, AudioClip sound = null) {
		GameObject p = Engine.Prefab (new GameObject (name));
		ParticleSystem system = p.AddComponent<ParticleSystem> ();
		system.duration = system.startLifetime = seconds;
		// Only a particle with a sound gets AutoDestroy, an AudioSource and ExplosionSE. The
		// silent "slightly" and "seriously" particles get none of these.
		if (sound != null) {
			p.AddComponent<AutoDestroy> ();
			p.AddComponent<AudioSource> ();
			p.AddComponent<ExplosionSE> ().shotClip = sound;
		}
		return p;
	}

	static GameObject bullet (string tag, int layer, float power, float range) {
		// The tag also serves as the bullet's name.
		GameObject b = Engine.Prefab (make (tag, Vector3.zero, tag, layer));
		b.AddComponent<SphereCollider> ().radius = 0.3f;
		b.AddComponent<AudioSource> ();
		Bullet script = add<Bullet> (b);
		script.speed = 2;
		script.offensivePower = power;
		// The lifetime grows with range. Range 8 gives 8 / 10 + 0.5 = 1.3, and range 16 gives 2.1.
		script.timeToLive = range / 10 + 0.5f;
		script.explosionParticle = particle ("hitExplosion", 0.5f, new AudioClip ("hitClip"));
		return b;
	}

	static GameObject missile (float power) {
		GameObject m = Engine.Prefab (make ("PlayerMissile", Vector3.zero, "PlayerMissile", PLAYER_BULLET));
		m.AddComponent<SphereCollider> ().radius = 0.3f;
		// The missile is added without add, so its empty texture and sound fields get no
		// placeholders. It gets no AudioSource or explosion particle either.
		Missile script = m.AddComponent<Missile> ();
		script.speed = 60;
		script.offensivePower = power;
		return m;
	}

	/// <summary>A unit lying on its side (x 270), so that turning about its own z axis turns it on the field.</summary>
	static GameObject unit (string name, string tag, int layer, float radius) {
		GameObject u = make (name, Vector3.zero, tag, layer);
		u.transform.rotation = Quaternion.Euler (270, 0, 0);
		u.AddComponent<SphereCollider> ().radius = radius;
		return u;
	}

	static GameObject child (GameObject parent, string name, float radius, int layer) {
		// The child starts at the parent's position. Its sphere radius is the reach of the range
		// or detection area it stands for.
		GameObject c = make (name, parent.transform.position, "Untagged", layer);
		c.transform.parent = parent.transform;
		c.AddComponent<SphereCollider> ().radius = radius;
		return c;
	}

	/// <summary>A player ship or fortress (fortresses don't move) with its bullet armament and its range.</summary>
	static GameObject ship (string name, float hp, float moveSpeed, float turnSpeed, float defense, float interval, float power, float range) {
		GameObject s = unit (name, "PlayerUnits", PLAYER, 1);
		PlayerUnit p = s.AddComponent<PlayerUnit> ();
		p.hp = hp;
		p.moveSpeed = moveSpeed;
		p.turnSpeed = turnSpeed;
		p.defensePower = defense;
		p.attackInterval = interval;
		p.armament = bullet ("PlayerBullet", PLAYER_BULLET, power, range);
		p.explosionParticle = particle ("explosion", 1, new AudioClip ("explosionClip"));
		p.slightlyDamagedParticle = particle ("slightly", 1);
		p.seriouslyDamagedParticle = particle ("seriously", 1);
		// The range child is attached before Engine.Prefab runs, so the recursion in Prefab also
		// takes the child out of the scene.
		child (s, "PlayerRange", range, PLAYER).AddComponent<PlayerRange> ();
		return Engine.Prefab (s);
	}

	static void supply (GameObject fortress) {
		GameObject area = child (fortress, "SupplyArea", 10, PLAYER);
		area.AddComponent<SupplyUnit> ().supplyParticle = particle ("supply", 1, new AudioClip ("supplyClip"));
		Engine.Prefab (area);
	}

	/// <summary>The player's key unit and one more ship; on an escort stage the key unit heads for a Goal of the placement.</summary>
	static GameObject placement (string name, Vector3? goal) {
		GameObject p = new GameObject (name);
		// The key ship is given 150 hp and defense 3, more than the ordinary ship beside it.
		GameObject key = ship ("keyShip", 150, 3, 3, 3, 5, 10, 8);
		key.GetComponent<PlayerUnit> ().key = true;
		key.transform.position = new Vector3 (0, 0, -6);
		// Both ships are already templates from ship. Parenting them under p keeps them together
		// when Engine.Prefab(p) recurses through the children.
		key.transform.parent = p.transform;
		GameObject other = ship ("ship", 100, 3, 3, 2, 5, 10, 8);
		other.transform.position = new Vector3 (-4, 0, -6);
		other.transform.parent = p.transform;
		if (goal.HasValue) {
			GameObject g = make ("Goal", goal.Value);
			g.transform.parent = p.transform;
			g.AddComponent<SphereCollider> ().radius = 2;
			g.AddComponent<Goal> ();
			// This reference points at the Goal inside the template. Engine.clone remaps
			// references into the copy, so a copied key unit heads for its own copied Goal.
			key.GetComponent<PlayerUnit> ().targetObject = g;
		}
		return Engine.Prefab (p);
	}

	static void tactics () {
		// Slot stage - 1 holds the placement for stages 1 to 15.
		TacticsManager m = add<TacticsManager> (new GameObject ("TacticsManager"));
		m.enemyPlacement = new GameObject[15];
		for (int stage = 1; stage <= 15; stage++) m.enemyPlacement [stage - 1] = enemyPlacement (stage);
		// OrderManager looks up "SelectedUnitHalo" and "SoundManager" by name in its Start, so
		// these names must stay as they are.
		new GameObject ("OrderManager").AddComponent<OrderManager> ();
		GameObject sound = new GameObject ("SoundManager");
		sound.AddComponent<AudioSource> ();
		add<SoundManager> (sound);
		new GameObject ("SelectedUnitHalo");
		m.countPlane = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// These are four count templates, each with a renderer showing its own placeholder
			// texture.
			m.countPlane [i] = Engine.Prefab (new GameObject ("count" + i));
			m.countPlane [i].AddComponent<Renderer> ().material.mainTexture = new Texture ("countTexture" + i);
		}
	}

	/// <summary>Offensive and defensive enemies; the capture stages add a key enemy, stage 5 an assembly fortress.</summary>
	static GameObject enemyPlacement (int stage) {
		GameObject manager = make ("EnemyUnitManager" + stage, Vector3.zero, "EnemyUnitManager");
		// stage / 3 is integer division, so defense rises only every third stage: 1, 1, 2 for
		// stages 1 to 3. At stage 7, hp is 130, power 15 and defense 3.
		float hp = 60 + 10 * stage, power = 8 + stage, defense = 1 + stage / 3;
		// There are stage / 4 + 1 offensive enemies. At stage 7 that is two, at (0, 0, 25) and
		// (-8, 0, 28).
		for (int i = 0; i <= stage / 4; i++) enemy (manager, new Vector3 (-8 * i, 0, 25 + 3 * i), hp, power, defense, true);
		// There are stage / 5 + 1 defensive enemies. At stage 7 that is two, at (12, 0, 10) and
		// (2, 0, 15).
		for (int i = 0; i <= stage / 5; i++) enemy (manager, new Vector3 (12 - 10 * i, 0, 10 + 5 * i), hp, power, defense, false);
		if (stage == 2 || stage == 7 || stage == 9 || stage == 11 || stage == 14) {
			// On these five stages a key enemy with double hp waits at (0, 0, 38). At stage 7 it
			// has 260 hp.
			enemy (manager, new Vector3 (0, 0, 38), hp * 2, power, defense, false).GetComponent<EnemyUnit> ().key = true;
		}
		if (stage == 5) {
			GameObject fortresses = make ("Fortresses", Vector3.zero, "Fortresses", ENEMY);
			fortresses.transform.parent = manager.transform;
			// The fortress cannot move and gets no detection range, unlike the ships.
			GameObject fortress = enemyUnit (fortresses, "enemyAssemblyFortress", new Vector3 (20, 0, 35), 300, 0, power, defense, false);
			// With a null parent the assembled ship stays a root. It then becomes its own
			// template, equipped like the ships made by enemy.
			GameObject assembled = enemyUnit (null, "enemyShip", Vector3.zero, hp, 3, power, defense, true);
			child (assembled, "DetectionRange", 20, ENEMY).AddComponent<DetectionRange> ();
			fortress.AddComponent<AssemblyFortress> ().assembledObject = Engine.Prefab (assembled);
		}
		// Engine.Prefab recurses, so every enemy under the manager leaves the scene with it.
		return Engine.Prefab (manager);
	}

	static GameObject enemy (GameObject manager, Vector3 position, float hp, float power, float defense, bool offensive) {
		// Enemy ships all move at 3 and detect the player's units within 20.
		GameObject e = enemyUnit (manager, "enemyShip", position, hp, 3, power, defense, offensive);
		child (e, "DetectionRange", 20, ENEMY).AddComponent<DetectionRange> ();
		return e;
	}

	static GameObject enemyUnit (GameObject parent, string name, Vector3 position, float hp, float moveSpeed, float power, float defense, bool offensive) {
		GameObject e = unit (name, "EnemyUnits", ENEMY, 1);
		e.transform.position = position;
		// With a null parent the unit stays a root where make placed it.
		if (parent != null) e.transform.parent = parent.transform;
		EnemyUnit script = e.AddComponent<EnemyUnit> ();
		script.hp = hp;
		script.moveSpeed = moveSpeed;
		script.turnSpeed = 3;
		script.defensePower = defense;
		// Every enemy shares these values. Its bullets get range 8, a lifetime of 1.3, and
		// EnemyRange below matches that radius of 8.
		script.attackInterval = 5;
		script.forOffensive = offensive;
		script.armament = bullet ("EnemyBullet", ENEMY_BULLET, power, 8);
		script.explosionParticle = particle ("explosion", 1, new AudioClip ("explosionClip"));
		script.slightlyDamagedParticle = particle ("slightly", 1);
		script.seriouslyDamagedParticle = particle ("seriously", 1);
		child (e, "EnemyRange", 8, ENEMY).AddComponent<EnemyRange> ();
		return e;
	}
}
