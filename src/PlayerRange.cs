/*
 * Serves as a unit's weapon range: trigger callbacks from colliders tagged EnemyUnits make the
 * PlayerUnit on the parent object fire. With no target it shoots any enemy inside; with a target
 * it shoots others only until the target itself is seen.
 */
using UnityEngine;

public class PlayerRange : MonoBehaviour {

	private PlayerUnit playerUnitScript;
	private bool targetWithinRange;

	// Use this for initialization
	void Start () {
		playerUnitScript = gameObject.transform.parent.GetComponent<PlayerUnit>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider collider){
		if (collider.tag == "EnemyUnits") {
			if(playerUnitScript.isTargeting()){
				if(collider.gameObject.Equals(playerUnitScript.getTarget())){
					targetWithinRange = true;
				}
				// Once set, the flag stays true until the target exits or an untargeted stay
				// clears it, so other enemies inside go unshot meanwhile.
				if(targetWithinRange){
					if (collider.gameObject.Equals(playerUnitScript.getTarget())){
						playerUnitScript.attack(collider);
						playerUnitScript.setChasing(false);
					} 
				}else{
					playerUnitScript.attack(collider);
				}
			}else{
				playerUnitScript.attack(collider);
				targetWithinRange = false;
			}
		}
	}
	void OnTriggerExit(Collider collider){
		if(playerUnitScript.isTargeting()){
			if(collider.gameObject.Equals(playerUnitScript.getTarget())){
				playerUnitScript.setChasing(true);
				targetWithinRange = false;
			}
		}
	}
}
