/*
 * Trigger volume under an enemy unit that reports player units entering and leaving to that unit.
 * At Awake an offensive unit starts chasing the key unit. For other units the parenting is
 * swapped, so this range sits under the enemy manager and the unit becomes its child.
 */
using UnityEngine;

public class DetectionRange : MonoBehaviour {
	private EnemyUnit enemyUnitScript;
	// Use this for initialization
	void Awake () {
		enemyUnitScript = transform.parent.GetComponent<EnemyUnit> ();
		if (enemyUnitScript.forOffensive) {
			enemyUnitScript.setKeyUnitToTargetObject ();
		} else {
			transform.parent = GameObject.FindWithTag ("EnemyUnitManager").transform;
			enemyUnitScript.transform.parent = gameObject.transform;
		}
	}
	
	void Start () {
		
	}

	void OnTriggerEnter(Collider collider){
		if(collider.tag == "PlayerUnits"){
			enemyUnitScript.notifyEnemyInRange(collider);
		}
	}

	void OnTriggerExit(Collider collider){
		if (collider.tag == "PlayerUnits") {
			enemyUnitScript.notifyEnemyOutRange(collider);
		}
	}
}
