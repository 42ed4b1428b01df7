using UnityEngine;

public class Goal : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider collider){
		// Only the player's key unit ends the stage at the goal.
		if(collider.tag == "PlayerUnits" && collider.GetComponent<PlayerUnit>().key){
			GameObject.Find("TacticsManager").SendMessage("getToGoal");
		}

	}
}
