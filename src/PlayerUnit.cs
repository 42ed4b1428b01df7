/*
 * Drives one player unit: acceptMoving turns an order point into a turn angle, and Update then
 * rotates the unit frame by frame and afterwards tweens it to the point with iTween. While chasing
 * a target, Update re-issues that order toward the target's current position, and attack fires the
 * armament prefab at most once per cooldown. Enemy hits lower hp and add damage particles at two
 * thresholds. At zero or below, the unit unregisters from the enemies tracking it, reports to the
 * TacticsManager and is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerUnit : MonoBehaviour {
 
	public GameObject armament;
	public GameObject explosionParticle;
	public GameObject slightlyDamagedParticle;
	public GameObject seriouslyDamagedParticle;
	public GameObject targetObject;
	private bool shouldMoving;
	private bool shouldTurn;
	private bool shouldChase;
	private float chaseTimer;
	/// <summary>
	/// Scales turnSpeed per frame in turn: a turnSpeed of 1 at 60 fps rotates about one third of a
	/// degree per frame.
	/// </summary>
	private const int CORRECTION_ROTATE_DELTA_TIME = 20;
	private const int CHASING_INTERVAL             = 2;
	private Vector3 vec;
	private float angle ;
	private float deltaAngle;
	/// <summary>
	/// True turns with a positive z rotation, false with a negative one; acceptMoving always leaves
	/// angle as the shorter way round, at most 180 degrees.
	/// </summary>
	private bool angleDirection;
	private float prevX;
	private float prevY;
	private bool attacking;
	public float hp;
	private float defaultHp;
	public float moveSpeed;
	public float turnSpeed;
	public float defensePower;
	public float attackInterval;
	private float initialAttackInterval ;
	private bool slightlyDamaged;
	private bool seriouslyDamaged;
	/// <summary>
	/// Lists enemies registered as targeting this unit and enemies registered as having it in
	/// range; on death each of them is told to forget this unit.
	/// </summary>
	private List<GameObject> targetedObjects = new List<GameObject>();
	private List<GameObject> inRangeObjects = new List<GameObject>();
	public bool key ;

	// Use this for initialization
	void Start () {
		initialAttackInterval = attackInterval ;
		defaultHp = hp;
		if(key){
			GameObject haloObj = GameObject.Find("KeyUnitHalo");
			haloObj.transform.parent = gameObject.transform;
			haloObj.transform.position = gameObject.transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKey("x")) Time.timeScale = 1f;
		if(Input.GetKey("c")) Time.timeScale = 20f;

		if(shouldTurn){
			turn();
		}else if(shouldMoving ){ 
			move();
		}
		// CHASING_INTERVAL 2 plus Random.Range(0,1) spaces re-orders 2 to 3 seconds apart, and
		// each one restarts the turn toward the target's latest position.
		if(shouldChase){
			chaseTimer -= Time.deltaTime;
			if(chaseTimer <= 0){
				acceptMoving(targetObject.transform.position);
				chaseTimer = CHASING_INTERVAL + Random.Range(0.0f, 1.0f);
			}
		}
		// The cooldown runs five times faster than game time: an attackInterval of 2 frees the
		// weapon after 0.4 seconds.
		if(attacking){
			attackInterval -= Time.deltaTime * 5;
			if(attackInterval <= 0){
				attacking = false;
				attackInterval = initialAttackInterval ;
			}
		}


		
	}

	public void acceptMoving(Vector3 vec){
		iTween.Stop(this.gameObject);
		this.vec = vec;
		this.vec.y = 0;
		shouldTurn = true;
		shouldMoving = false;
		deltaAngle = 0f;
		// The heading is measured with z negated. Example: a unit at the origin ordered to
		// (10,0,0) gets x -10 and y 0, so atan2 gives pi and degree becomes 180 - 90 = 90.
		float x = (gameObject.transform.position.x - vec.x);
		float y = -1 * (gameObject.transform.position.z - vec.z);
		float radian = Mathf.Atan2(y, x);
		if(radian < 0){
			radian += Mathf.PI * 2;
		}
		float degree =  radian * 360 / (Mathf.PI * 2) - 90 ;
		if(degree < 0) {
			degree += 360;
		}
		float currentAngle = gameObject.transform.localEulerAngles.y;
		if(degree > currentAngle){
			angle = degree - currentAngle; 
		}else{
			angle = currentAngle - degree; 
		}
		if(degree - currentAngle > 0){
			angleDirection = true;
		}else{
			angleDirection = false;
		}
		// Takes the shorter way round: with degree 90 and a current yaw of 300, angle 210 with
		// direction false becomes 150 with direction true.
		if(angle > 180){
			if(angleDirection){
				angleDirection = false;
			}else{
				angleDirection = true;
			}
			angle = 360 - angle;
		}
	}
	void move(){
		iTween.MoveTo(gameObject, iTween.Hash("position", vec, "speed", moveSpeed, "easetype", iTween.EaseType.easeOutSine));
	}
	/// <summary>
	/// Rotates by a fixed per-frame step until deltaAngle reaches angle, so the last step can
	/// overshoot by up to one step; then it hands over to move.
	/// </summary>
	void turn(){
		if(angleDirection){
			if(deltaAngle < angle){
				gameObject.transform.Rotate(0,0, this.turnSpeed * Time.deltaTime * CORRECTION_ROTATE_DELTA_TIME);
				deltaAngle += this.turnSpeed * Time.deltaTime * CORRECTION_ROTATE_DELTA_TIME;
			}else{
				shouldTurn = false;
				deltaAngle = 0f;
				shouldMoving = true;
			}
		}else if(deltaAngle < angle){
			gameObject.transform.Rotate(0,0,this.turnSpeed * Time.deltaTime * CORRECTION_ROTATE_DELTA_TIME * -1);
			deltaAngle += this.turnSpeed * Time.deltaTime * CORRECTION_ROTATE_DELTA_TIME;
		}else{
			shouldTurn = false;
			deltaAngle = 0f;
			shouldMoving = true;
		}
	}

	/// <summary>
	/// One shot per cooldown; PlayerBullet and PlayerMissile instances are told their target.
	/// </summary>
	public void attack(Collider enemy){
		// attacking stays true until Update's cooldown expires, so calls from the range trigger in
		// between fire nothing.
		if(!attacking){
			attacking = true;
			GameObject bulletInstance = Instantiate(armament, this.transform.position, this.transform.rotation) as GameObject;
			switch(bulletInstance.tag){
			case "PlayerBullet":
				bulletInstance.GetComponent<Bullet>().setTarget(enemy);
				break;
			case "PlayerMissile":
				bulletInstance.GetComponent<Missile>().setTarget(enemy);
				break;
		
			}
		}
	}

	void OnTriggerEnter(Collider collider){
		// Destroy waits for the frame's end, so a unit that died this frame takes no more hits.
		if(hp <= 0) return;
		switch(collider.tag){
		case "EnemyBullet":
			// Damage is offensive power minus defense, with a floor of 1: offensivePower 5 against
			// defensePower 8 still costs 1 hp.
			float realDamage = collider.GetComponent<Bullet>().offensivePower - defensePower;
			if(realDamage <= 0 ){
				realDamage = 1;
			}
			hp -= realDamage;
			break;
		}
		// Runs after every trigger entry, not only bullets. With defaultHp 100, falling to 30
		// shows the serious particle; because of the else-if, a first hit straight below 33
		// percent skips the slight one.
		if(!seriouslyDamaged && hp/defaultHp < 0.33){
			Debug.Log("serious!!");
			seriouslyDamaged = true;
			GameObject particle = Instantiate(seriouslyDamagedParticle, this.transform.position, Quaternion.identity) as GameObject;
			particle.transform.parent = gameObject.transform;
		}else if(!slightlyDamaged && hp/defaultHp < 0.66) {
			Debug.Log("slightly!!");
			slightlyDamaged = true;
			GameObject particle = Instantiate(slightlyDamagedParticle, this.transform.position, Quaternion.identity) as GameObject;
			particle.transform.parent = gameObject.transform;
		}
		if(hp <= 0){
			Transform haloObj=gameObject.transform.FindChild("SelectedUnitHalo");
			if(haloObj!=null){
				haloObj.parent = null;
				haloObj.position = new Vector3(0, -10, 0);
			}
			Instantiate(explosionParticle,this.transform.position,this.transform.rotation);
			Destroy(gameObject);
			// Losing the key unit reports to the TacticsManager and sets EnemyUnit.endGame; other
			// units update the unit count, unregister from enemies and cost 100 destroy score.
			if(key){
				GameObject.Find("TacticsManager").GetComponent<TacticsManager>().destroyedKeyUnit("PlayerUnitManager");
				EnemyUnit.setKeyUnitToNull();
				EnemyUnit.endGame = true;
			}else{
				GameObject.Find("TacticsManager").GetComponent<TacticsManager>().confirmTotalUnitNum("PlayerUnitManager");

				if(isTargeting()){
					targetObject.GetComponent<EnemyUnit>().deleteTargetedObject(this.gameObject);
				}

				foreach(GameObject obj in targetedObjects){
					if(obj != null){
						obj.GetComponent<EnemyUnit>().deleteTargetObject(this.gameObject);
					}
				}
				foreach(GameObject obj in inRangeObjects){
					if(obj != null){
						obj.GetComponent<EnemyUnit>().deleteInRangeObject(this.gameObject);
					}
				}
				TacticsManager.destroyScore -= 100;
			}
		}
	}

	public void setTargetedObject(GameObject targeted){
		if(!targetedObjects.Contains(targeted)){
			targetedObjects.Add(targeted);
		}
	}
	public void setInRangeObject(GameObject entered){
		if(!inRangeObjects.Contains(entered)){
			inRangeObjects.Add(entered);
		}
	}
	/// <summary>
	/// Unregisters from the old target first, then starts chasing, which clears chaseTimer so the
	/// next Update re-orders toward the new target, and then registers with it.
	/// </summary>
	public void setTargetObject(GameObject targetObject){
		if(this.targetObject != null){
			this.targetObject.GetComponent<EnemyUnit>().deleteTargetedObject(gameObject);
		}
		this.targetObject = targetObject;
		setChasing(true);
		targetObject.GetComponent<EnemyUnit>().setTargetedObject(this.gameObject);
	}
	public void deleteTargetObject(){
		targetedObjects.RemoveAll(itsObject => itsObject == targetObject);
		targetObject = null;
		shouldMoving = false;
		shouldTurn = false;
		setChasing(false);
	}
	public void deleteTargetObject(GameObject callingObject){
		targetedObjects.RemoveAll(itsObject => itsObject == callingObject);
		if(callingObject.Equals(targetObject)){
			targetObject = null;
			shouldMoving = false;
			shouldTurn = false;
			setChasing(false);
		}
	}
	public void deleteTargetedObject(GameObject callingObject){
		targetedObjects.RemoveAll(itsObject => itsObject == callingObject);
	}
	public void deleteInRangeObject(GameObject callingObject){
		inRangeObjects.RemoveAll(itsObject => itsObject == callingObject);
	}




	public GameObject getTarget(){
		return targetObject;
	}
	public bool isTargeting(){
		if(targetObject == null){
			return false;
		}
		return true;
	}
	public void setChasing(bool b){
		shouldChase = b ;
		if(shouldChase){
			chaseTimer = 0;
		}else{
			iTween.Stop(gameObject);
			chaseTimer = 0;
		}
	}
	public void setAssembledOption(Vector3 vec){
		int randNum = Random.Range(0, 4);
		Debug.Log("randNum" + randNum);
		switch(randNum){
		case 0:
			vec.x += 3.0f;
			break;
		case 1:
			vec.x -= 3.0f;
			break;
		case 2:
			vec.z += 3.0f;
			break;
		case 3:
			vec.z -= 3.0f;
			break;
		}
		transform.position = vec;
		transform.parent = GameObject.Find("PlayerUnitManager").transform;
	}
	/// <summary>
	/// Heals up to defaultHp; rising back above a threshold clears one damage flag per call,
	/// serious first, and destroys that particle child by its clone name.
	/// </summary>
	public void recover(float amount){
		Debug.Log("GameObject!! " + this.gameObject);
		Debug.Log("before recovery !" + hp);
		hp += amount;
		if(hp > defaultHp){
			hp = defaultHp;
		}
		Debug.Log("after recovery! " + hp);
		if(seriouslyDamaged && hp/defaultHp > 0.33){
			seriouslyDamaged = false;
			Destroy(transform.FindChild("seriously(Clone)").gameObject);
		}else if(slightlyDamaged && hp/defaultHp > 0.66){
			slightlyDamaged = false;
			Destroy(transform.FindChild("slightly(Clone)").gameObject);
		}
	}
}
