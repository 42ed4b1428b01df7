using UnityEngine;

public class Missile : MonoBehaviour {
	public float speed;
	public float offensivePower;
	private GameObject target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		move ();
	}
	
	private void move(){
		
		// Restarts the tween toward the target every frame; target must be set before the first
		// Update. A target destroyed before the missile arrives takes the missile with it.
		if (target == null) {
			Destroy (gameObject);
			return;
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", target.transform, "speed", speed, "easetype", iTween.EaseType.easeInSine));
	}
	
	public void setTarget(Collider enemy){
		target = enemy.gameObject;
	}
	
	void OnTriggerEnter(Collider collider){
		// Removed on contact with enemies only, with no damage applied here.
		if (collider.tag == "EnemyUnits") {
			Destroy (gameObject);
		}
	}
}
