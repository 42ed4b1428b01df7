/*
 * Attack-range trigger for its parent enemy unit: every physics step a player unit stays inside,
 * the enemy tries to fire at it.
 */
using UnityEngine;

public class EnemyRange : MonoBehaviour {
	private EnemyUnit enemyUnitScript;
	private bool targetWithinRange;
	// Use this for initialization
	void Start () {
		enemyUnitScript = gameObject.transform.parent.GetComponent<EnemyUnit>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerStay (Collider collider){
		if (collider.tag == "PlayerUnits") {
			if (enemyUnitScript.isTargeting ()) {
				if (collider.gameObject.Equals (enemyUnitScript.getTarget ())) {
					targetWithinRange = true;
				}

				// Until the current target has itself been seen in range, any player unit inside
				// is attacked. Once it has, only the target is attacked and chasing stops; the
				// target leaving resumes the chase.
				if (targetWithinRange) {
					if (collider.gameObject.Equals (enemyUnitScript.getTarget ())) {
						enemyUnitScript.attack (collider);
						enemyUnitScript.setChasing (false);
					}
				} else {
					enemyUnitScript.attack (collider);
				}
			} else {
				enemyUnitScript.attack (collider);
				targetWithinRange = false;
			}
		}
	}

	void OnTriggerExit(Collider collider){
		if (enemyUnitScript.isTargeting () && collider.gameObject.Equals (enemyUnitScript.getTarget ())) {
			enemyUnitScript.setChasing (true);
			targetWithinRange = false;
		}
	}
}
