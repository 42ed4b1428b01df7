/*
 * Checks the behaviour of single units inside a running battle: ship turning and movement,
 * targeting, damage effects, recovery, deaths, bullets, missiles and fortresses. Each test enters
 * a battle, sets fields such as hp, defensePower or targets directly, and advances time with waits
 * or single frames. It then asserts on positions, angles, hit points, spawned effect objects,
 * printed sound lines and TacticsManager.destroyScore.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UnitTests : GameTest {
	/// <summary>
	/// Looks up the ship placed during strategy by its clone name standardShip(Clone), which is the
	/// name these tests depend on.
	/// </summary>
	static PlayerUnit Placed () {
		return Script<PlayerUnit> ("standardShip(Clone)");
	}

	[Fact]
	public void PlayerUnitTurnsInPlaceThenMovesToPoint () {
		ToBattle ();
		Object.Destroy (GameObject.Find ("EnemyUnitManager1(Clone)"));
		PlayerUnit ship = Placed ();
		Vector3 start = ship.transform.position;
		// The ship must turn before it moves. After 0.5 seconds its position is unchanged and it
		// faces 25 to 35 degrees, roughly 60 degrees a second. After 5 more seconds it faces +x
		// (90 degrees) and sits within 0.1 of the point.
		ship.acceptMoving (start + new Vector3 (10, 0, 0));
		Run ("wait 0.5");
		Assert.Equal (start, ship.transform.position);
		Assert.InRange (ship.transform.localEulerAngles.y, 25f, 35f);
		Run ("wait 5");
		Assert.InRange (ship.transform.localEulerAngles.y, 89f, 92f);
		Assert.True ((ship.transform.position - (start + new Vector3 (10, 0, 0))).magnitude < 0.1f);
	}

	[Fact]
	public void PlayerUnitChasesTargetAndHitsForAtLeastOne () {
		ToBattle ();
		EnemyUnit target = Enemies ().First (e => !e.forOffensive);
		// A defence of 1000 far outweighs the attack, yet the hit must still remove exactly 1 hp,
		// so damage never drops below one.
		target.defensePower = 1000;
		float hp = target.hp;
		Placed ().setTargetObject (target.gameObject);
		Assert.True (WaitFor (() => target.hp < hp, 20));
		Assert.Equal (hp - 1, target.hp);
		Assert.True ((Placed ().transform.position - target.transform.position).magnitude < 9);
	}

	[Fact]
	public void PlayerUnitDamageEffectsAndRecovery () {
		ToBattle ();
		PlayerUnit key = Script<PlayerUnit> ("keyShip");
		key.defensePower = 1000;
		// A hit from 98 must add the slightly effect, and a hit from 50 the seriously effect.
		// recover(200) after that hit must land on 150, not on the hit value plus 200. One frame
		// later, the effect must go back to slightly.
		key.hp = 98;
		Assert.True (WaitFor (() => key.hp < 98, 30));
		Assert.Equal (97f, key.hp);
		Assert.NotNull (key.transform.FindChild ("slightly(Clone)"));
		key.hp = 50;
		Assert.True (WaitFor (() => key.hp < 50, 30));
		Assert.NotNull (key.transform.FindChild ("seriously(Clone)"));
		key.recover (200);
		Assert.Equal (150f, key.hp);
		Run ("wait 0");
		Assert.Null (key.transform.FindChild ("seriously(Clone)"));
		Assert.NotNull (key.transform.FindChild ("slightly(Clone)"));
	}

	[Fact]
	public void PlayerUnitDeathExplodesAndCostsHundred () {
		ToBattle ();
		PlayerUnit ship = Script<PlayerUnit> ("ship");
		// Every enemy is made nearly indestructible and aimed at ship so that ship dies. Its death
		// must cost 100 points, spawn an explosion, leave the battle running and clear it as any
		// enemy's target.
		foreach (EnemyUnit e in Enemies ()) {
			e.hp = 100000;
			e.setTargetObject (ship.gameObject);
		}
		ship.hp = 1;
		Assert.True (WaitFor (() => GameObject.Find ("ship") == null, 30));
		Assert.Equal (-100, TacticsManager.destroyScore);
		Assert.NotNull (GameObject.Find ("explosion(Clone)"));
		Assert.False (Ended ());
		Assert.All (Enemies (), e => Assert.NotEqual (ship.gameObject, e.getTarget ()));
	}

	[Fact]
	public void EnemiesSeeChaseAndRecheckTargets () {
		ToBattle ();
		// The offensive enemy starts out targeting the key ship. The defensive one sits under a
		// DetectionRange inside its manager; that zone stays put while the unit itself moves away
		// from (12, 0, 10).
		EnemyUnit offensive = Enemies ().First (e => e.forOffensive), defensive = Enemies ().First (e => !e.forOffensive);
		Assert.Equal (GameObject.Find ("keyShip"), offensive.getTarget ());
		Assert.Equal ("DetectionRange", defensive.transform.parent.name);
		Assert.Equal ("EnemyUnitManager1(Clone)", defensive.transform.parent.parent.name);
		Vector3 zone = defensive.transform.parent.position;
		Assert.Equal (GameObject.Find ("keyShip"), defensive.getTarget ());
		Run ("wait 5");
		Assert.Equal (zone, defensive.transform.parent.position);
		Assert.NotEqual (new Vector3 (12, 0, 10), defensive.transform.position);
		offensive.hp = 100000;
		// After its target is cleared, the offensive enemy must pick a new one within 16 seconds.
		offensive.deleteTargetObject ();
		Run ("wait 10");
		Assert.True (WaitFor (() => offensive.getTarget () != null, 6));
	}

	[Fact]
	public void EnemyDamageEffectsRecoveryAndDeath () {
		ToBattle ();
		EnemyUnit defensive = Enemies ().First (e => !e.forOffensive);
		float full = defensive.hp;
		// A hit at a third of full hp must show the seriously effect. recover(full) must cap at
		// full, and a kill must add 100 points and remove the DetectionRange.
		defensive.hp = full / 3;
		Placed ().setTargetObject (defensive.gameObject);
		Assert.True (WaitFor (() => defensive.hp < full / 3, 20));
		Assert.NotNull (defensive.transform.FindChild ("seriously(Clone)"));
		defensive.recover (full);
		Assert.Equal (full, defensive.hp);
		defensive.hp = 1;
		Assert.True (WaitFor (() => defensive == null, 20));
		Assert.Equal (100, TacticsManager.destroyScore);
		Assert.Null (GameObject.Find ("EnemyUnitManager1(Clone)").transform.FindChild ("DetectionRange"));
	}

	[Fact]
	public void EnemyDebugKeys () {
		ToBattle ();
		EnemyUnit defensive = Enemies ().First (e => !e.forOffensive);
		defensive.deleteTargetObject ();
		Vector3 start = defensive.transform.position;
		// Debug key i moves the enemy +10 along z and key l moves it −10 along x, each over 1.5
		// seconds and checked to one decimal place. Key e prints the target object.
		Run ("key i", "wait 1.5");
		Assert.Equal (start.z + 10, defensive.transform.position.z, 1);
		Run ("key l", "wait 1.5");
		Assert.Equal (start.x - 10, defensive.transform.position.x, 1);
		Assert.Contains ("keyShip (UnityEngine.GameObject)", Output ("key e"));
	}

	[Fact]
	public void BulletFliesStraightSoundsAndExpires () {
		ToBattle ();
		// The bullet starts at (-4, 0, 50) and plays shotClip on its first frame. After 0.5
		// seconds it keeps x at −4 and has moved about 5 units toward −z. It must be gone once 1.5
		// seconds have passed in total.
		GameObject bullet = Object.Instantiate (Placed ().armament, new Vector3 (-4, 0, 50), Quaternion.identity) as GameObject;
		bullet.GetComponent<Bullet> ().setTarget (GameObject.Find ("ship").GetComponent<Collider> ());
		Assert.Contains ("sound: shotClip", Output ("wait 0"));
		Run ("wait 0.5");
		Assert.Equal (-4f, bullet.transform.position.x, 3);
		Assert.InRange (bullet.transform.position.z, 44.6f, 45.2f);
		Run ("wait 1");
		Assert.True (bullet == null);
	}

	[Fact]
	public void BulletExplodesOnUnitAndExplosionGoes () {
		ToBattle ();
		EnemyUnit offensive = Enemies ().First (e => e.forOffensive);
		// Placed 3 units from the enemy, the bullet must be destroyed within 0.3 seconds, play
		// hitClip and leave a hitExplosion that lasts under 1.1 seconds.
		GameObject bullet = Object.Instantiate (Placed ().armament, offensive.transform.position + new Vector3 (0, 0, 3), Quaternion.identity) as GameObject;
		bullet.GetComponent<Bullet> ().setTarget (offensive.GetComponent<Collider> ());
		string printed = Output ("wait 0.3");
		Assert.True (bullet == null);
		Assert.Contains ("sound: hitClip", printed);
		GameObject explosion = GameObject.Find ("hitExplosion(Clone)");
		Assert.NotNull (explosion);
		Run ("wait 1.1");
		Assert.True (explosion == null);
	}

	[Fact]
	public void MissileHomesOnTargetAndDamagesIt () {
		ToStrategy (1, 10);
		// The long ship is placed instead of the standard one.
		Run ("click 300 700", "click 1280 800", "click 1700 1000", "wait 3.5");
		EnemyUnit[] enemies = Enemies ();
		foreach (EnemyUnit e in enemies) {
			e.hp = 100000;
			e.defensePower = 10;
		}
		bool missileHit = false;
		for (int frame = 0; frame < 60 * 30 && !missileHit; frame++) {
			float[] before = enemies.Select (e => e.hp).ToArray ();
			Engine.Frame ();
			// Enemies are compared by index with their hp from the previous frame. A loss of
			// exactly 4 against defence 10 counts as a missile hit, and the search gives up after
			// 1800 frames.
			missileHit = enemies.Where ((e, i) => before [i] - e.hp == 4).Any ();
		}
		Assert.True (missileHit);
		Assert.Equal ("PlayerMissile", Script<PlayerUnit> ("longShip(Clone)").armament.tag);
		// A target destroyed before the missile arrives takes the missile with it.
		EnemyUnit target = enemies.First (e => !e.forOffensive);
		GameObject missile = Object.Instantiate (Script<PlayerUnit> ("longShip(Clone)").armament, target.transform.position + new Vector3 (0, 0, -5), Quaternion.identity) as GameObject;
		missile.GetComponent<Missile> ().setTarget (target.GetComponent<Collider> ());
		Object.Destroy (target.gameObject);
		Run ("wait 1");
		Assert.True (missile == null);
	}

	[Fact]
	public void AssemblyFortressesAssembleForTheirSide () {
		ToStrategy (12, 12);
		// The extra click at 480,50 places a fortress. After 15.5 seconds, the assembled
		// standardShip must be a child of PlayerUnitManager 3 units from its first child, taking
		// the count from 2 to 4.
		Run ("click 480 50", "click 300 700", "click 1280 800", "click 1700 1000", "wait 3.5");
		Transform players = GameObject.Find ("PlayerUnitManager").transform;
		Assert.Equal (2, players.childCount);
		Script<PlayerUnit> ("keyShip").hp = 100000;
		Run ("wait 15.5");
		Transform assembled = GameObject.Find ("standardShip(Clone)").transform;
		Assert.Equal (players, assembled.parent);
		Assert.Equal (4, players.childCount);
		Assert.Equal (3f, (assembled.position - players.GetChild (0).position).magnitude, 2);
		Engine.Reset ();
		Program.Start ();
		ToBattle (5, 4);
		Script<PlayerUnit> ("keyShip").hp = 100000;
		Run ("wait 15.5");
		// On the enemy side, the newly assembled ship must be the manager's last child.
		Transform enemies = GameObject.Find ("EnemyUnitManager5(Clone)").transform;
		Assert.Equal ("enemyShip(Clone)", enemies.GetChild (enemies.childCount - 1).name);
	}

	[Fact]
	public void SupplyFortressHealsItsSideInRange () {
		ToStrategy (12, 12);
		// A defence of 1000 keeps incoming hits to 1 hp each. Starting from 100, the key ship must
		// reach 105 to 110 within 2.2 seconds while a supply effect exists.
		Run ("click 480 50", "click 100 700", "click 1280 800", "click 1700 1000", "wait 3.5");
		PlayerUnit key = Script<PlayerUnit> ("keyShip");
		key.defensePower = 1000;
		key.hp = 100;
		Run ("wait 2.2");
		Assert.InRange (key.hp, 105f, 110f);
		Assert.NotNull (GameObject.Find ("supply(Clone)"));
	}
}
