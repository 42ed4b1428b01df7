using UnityEngine;

/// <summary>
/// Turns the player's clicks in the battle into orders. A left click on a player unit selects it
/// and hangs the scene's selection halo under it; a right click orders the selected unit to attack
/// the enemy under the cursor, or else to move to the clicked point of the field.
/// </summary>
public class OrderManager : MonoBehaviour {
	private const float RAY_DISTANCE = 1000f;
	private GameObject selectedUnit;
	private GameObject selectedUnitHalo;
	private SoundManager soundManager;

	// Use this for initialization
	void Start () {
		selectedUnitHalo = GameObject.Find ("SelectedUnitHalo");
		soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			Collider unit = findHit ("PlayerUnits");
			if (unit != null) {
				selectedUnit = unit.gameObject;
				selectedUnitHalo.transform.position = selectedUnit.transform.position;
				selectedUnitHalo.transform.parent = selectedUnit.transform;
			}
		} else if (Input.GetMouseButtonDown (1) && selectedUnit != null) {
			// A destroyed unit compares equal to null, so a lost selection orders nothing.
			PlayerUnit playerUnit = selectedUnit.GetComponent<PlayerUnit> ();
			Collider enemy = findHit ("EnemyUnits");
			if (enemy != null) {
				playerUnit.setTargetObject (enemy.gameObject);
				soundManager.playAttackOrder ();
			} else {
				// The point where the ray meets the field, y = 0.
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				Vector3 point = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y);
				playerUnit.deleteTargetObject ();
				playerUnit.acceptMoving (point);
				soundManager.playMovingOrder ();
			}
		}
	}

	/// <summary>
	/// The nearest collider with the tag that the ray through the mouse crosses, or null.
	/// </summary>
	private Collider findHit (string tag) {
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		Collider found = null;
		float nearest = RAY_DISTANCE;
		foreach (RaycastHit hit in Physics.RaycastAll (ray, RAY_DISTANCE)) {
			if (hit.collider.tag == tag && hit.distance < nearest) {
				found = hit.collider;
				nearest = hit.distance;
			}
		}
		return found;
	}
}
