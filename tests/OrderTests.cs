/*
 * Drives battle orders through screen clicks. A left click on a ship selects it and makes the
 * SelectedUnitHalo its child. A right click on open space or on an enemy then gives a move or
 * attack order, each announced by a sound. At turns a world position into the top-left pixel
 * coordinates that the click commands use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OrderTests : GameTest {
	/// <summary>The screen point, from the top left, where the main camera shows the object.</summary>
	static string At (GameObject go) {
		Vector3 s = Camera.main.WorldToScreenPoint (go.transform.position);
		// WorldToScreenPoint counts y from the bottom, so y is flipped with Screen.height to match
		// the click commands.
		return (int)s.x + " " + (int)(Screen.height - s.y);
	}

	[Fact]
	public void SelectedUnitMovesToClickedPoint () {
		ToBattle ();
		Object.Destroy (GameObject.Find ("EnemyUnitManager1(Clone)"));
		GameObject ship = GameObject.Find ("standardShip(Clone)");
		Run ("click " + At (ship));
		Assert.Equal (ship.transform, GameObject.Find ("SelectedUnitHalo").transform.parent);
		// A right click at 960 540 is expected to aim at the world origin, which the ship must
		// then reach within 0.2 units in 12 seconds.
		Assert.Contains ("sound: movingOrderClip", Output ("rclick 960 540"));
		Run ("wait 12");
		Assert.True (ship.transform.position.magnitude < 0.2f);
	}

	[Fact]
	public void SelectedUnitOrderedToAttackChasesAndFires () {
		ToBattle ();
		// Picks the first enemy whose forOffensive is false and records its hp, so that any drop
		// shows the ship's fire has hit.
		EnemyUnit enemy = Enemies ().First (e => !e.forOffensive);
		float hp = enemy.hp;
		PlayerUnit ship = Script<PlayerUnit> ("ship");
		Run ("click " + At (ship.gameObject));
		Assert.Contains ("sound: attackOrderClip", Output ("rclick " + At (enemy.gameObject)));
		Assert.Equal (enemy.gameObject, ship.getTarget ());
		// WaitFor runs at most 20 × 60 = 1200 frames before giving up.
		Assert.True (WaitFor (() => enemy.hp < hp, 20));
	}

	[Fact]
	public void RightClickWithoutSelectionOrdersNothing () {
		ToBattle ();
		GameObject ship = GameObject.Find ("standardShip(Clone)");
		Vector3 start = ship.transform.position;
		// This click leaves nothing selected, so the right clicks that follow must print no order
		// sound and leave the ship where it was.
		Run ("click 1800 540");
		Assert.DoesNotContain ("Order", Output ("rclick 960 540", "wait 3"));
		Assert.Equal (start, ship.transform.position);
		Run ("click " + At (ship), "rclick " + At (Enemies ().First (e => !e.forOffensive).gameObject));
		// Low hp lets the enemy finish the ship while it attacks, so the test can check orders
		// once the selected unit is gone.
		ship.GetComponent<PlayerUnit> ().hp = 0.5f;
		// The stub's Object equality makes a destroyed ship compare equal to null, which ends the
		// wait.
		Assert.True (WaitFor (() => ship == null, 30));
		Assert.DoesNotContain ("Order", Output ("rclick 960 540"));
		// With no unit left, the halo is expected to sit at y = -10.
		Assert.Equal (-10f, GameObject.Find ("SelectedUnitHalo").transform.position.y);
	}
}
