/*
 * Once the stage has started, spawns a copy of assembledObject every assembleIntervalTime seconds
 * and hands it this object's position. The new unit is set up by the player or enemy unit script,
 * chosen by this object's tag.
 */
using UnityEngine;

public class AssemblyFortress : MonoBehaviour {
	public GameObject assembledObject;
	private float assembleTimer;
	public int assembleIntervalTime = 15;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (StageNumber.gameStart) {
			assembleTimer += Time.deltaTime;				
		}

		if (assembleTimer > assembleIntervalTime) {
			Debug.Log("assembled!");
			assembleTimer = 0f;
			GameObject newObject = Instantiate(assembledObject) as GameObject;


			Debug.Log("newObject" + newObject);
			// Anything not tagged PlayerUnits is treated as an enemy fortress, so its product must
			// carry EnemyUnit.
			if (gameObject.tag == "PlayerUnits") {
				Debug.Log ("player assembled");
				newObject.GetComponent<PlayerUnit> ().setAssembledOption (transform.position);
			} else {
				Debug.Log ("enemy assembled");
				newObject.GetComponent<EnemyUnit> ().setAssembledOption (transform.position);
			}
		}
	}
}
