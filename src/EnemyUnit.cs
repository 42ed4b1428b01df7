/*
 * Controls one enemy unit: it turns in place toward a destination, then tweens there, and while
 * chasing it re-aims at its target every two to three seconds. Range triggers feed it player
 * units, which decide its target, and it mirrors these links into the PlayerUnit scripts so either
 * side can unlink the other. Player bullets and missiles lower hp and add damage effects at two
 * thresholds. At zero hp the unit unlinks itself, scores, explodes and reports to the
 * TacticsManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyUnit : MonoBehaviour {
	private const int CORRECTION_ROTATE_DELTA_TIME = 20;
	private const int CHASING_INTERVAL = 2;
	/// <summary>
	/// Shared by all enemy units; once set, no unit re-aims a chase.
	/// </summary>
	public static bool endGame;
	public GameObject armament;
	public GameObject explosionParticle;
	public GameObject slightlyDamagedParticle;
	public GameObject seriouslyDamagedParticle;
	public GameObject targetObject;
	private bool shouldMoving;
	private bool shouldTurn;
	private bool shouldChase;
	private float chaseTimer;
	private Vector3 vec;
	private float angle;
	private float deltaAngle;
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
	private float initialAttackInterval;
	private bool slightlyDamaged;
	private bool seriouslyDamaged;
	/// <summary>
	/// Shared by all enemy units: the first to wake takes the parent of the object named
	/// KeyUnitHalo, and setKeyUnitToNull makes the next one look it up again.
	/// </summary>
	public static GameObject keyUnit = null;
	public bool key;
	public bool forOffensive;
	/// <summary>
	/// Player units that reported targeting this unit; on its death each is told to drop it.
	/// </summary>
	private List<GameObject> targetedObjects = new List<GameObject>();
	/// <summary>
	/// Player units inside this unit's detection range, without duplicates.
	/// </summary>
	private List<GameObject> inRangeObjects = new List<GameObject>();

	// Use this for initialization

	void Awake () {
		if (keyUnit == null) {
			keyUnit = GameObject.Find ("KeyUnitHalo").transform.parent.gameObject;
		}


		
	}


	void Start () {
		// Keeps the inspector values, so the attack cooldown can reset and hp ratios can be
		// computed.
		initialAttackInterval = attackInterval;
		defaultHp = hp;		

		if(key){
			GameObject keyUnitHalo = GameObject.Find("KeyUnitHalo");
			keyUnitHalo.transform.parent = gameObject.transform;
			keyUnitHalo.transform.position = gameObject.transform.position;
		}

		// Starts a self-repeating check, every 11 to 15 seconds, that falls back to the key unit
		// when there is no target.
		if (forOffensive) {
			Invoke ("confirmTargetObject", 10f + Random.Range (1f, 5f));
		}
	}

	void Update () {
		// While one of these keys is held, a new ten-unit tween starts every frame.
		if(Input.GetKey("i")){
			iTween.MoveBy(gameObject,iTween.Hash("z", 10, "easeType", "easeInOutExpo"));
		}

		if (Input.GetKey ("k")) {
			iTween.MoveBy(gameObject,iTween.Hash("z", -10, "easeType", "easeInOutExpo"));
		}

		if (Input.GetKey ("l")) {
			iTween.MoveBy(gameObject,iTween.Hash("x", -10, "easeType", "easeInOutExpo"));
		}

		if (Input.GetKey ("j")) {
			iTween.MoveBy(gameObject,iTween.Hash("x", 10, "easeType", "easeInOutExpo"));
		}

		if (Input.GetKey ("e")) {
			Debug.Log(keyUnit);


		}

		if (shouldTurn) {
				turn ();
		}else if(shouldMoving){
				move ();
		}

		if (!endGame && shouldChase) {
			chaseTimer -= Time.deltaTime;
			// Re-aims at the target's current position, then waits 2 to 3 seconds; setChasing
			// zeroes the timer, so the first re-aim comes on the next frame.
			if (chaseTimer <= 0){
				acceptMoving(targetObject.transform.position);
				chaseTimer = CHASING_INTERVAL + Random.Range(0f,1f);
			}
		}

		if (attacking) {
			// The cooldown drains five times faster than real time: with attackInterval 2 the unit
			// can fire again after 0.4 seconds.
			attackInterval -= Time.deltaTime*5;
			if (attackInterval <= 0) {
				attacking = false;
				attackInterval = initialAttackInterval;
			}
		}
	}

	public void acceptMoving(Vector3 vec){
		iTween.Stop(gameObject);
		this.vec = vec;
		this.vec.y = 0f;
		shouldTurn = true;
		shouldMoving = false;
		deltaAngle = 0;
		//向かう座標と自分の座標の差
		float x = (gameObject.transform.position.x-vec.x);
		// Maps the offset to a yaw from 0 to 360: a target in +Z gives atan2(1,0)=90 degrees,
		// minus 90 makes 0; one in +X gives 180 minus 90, so 90.
		float y = -1*(gameObject.transform.position.z-vec.z);
		float radian = Mathf.Atan2 (y, x);	
		if (radian < 0) {
			radian+=2*Mathf.PI;
		}
		float degree = radian * 360 / (2 * Mathf.PI) - 90;
		if (degree < 0) {
			degree += 360;
		}
		float currentAngle = gameObject.transform.localEulerAngles.y;
		if (degree > currentAngle) {
			angle = degree - currentAngle;
		} else {
			angle = currentAngle - degree;
		}
		
		if (degree - currentAngle > 0) {
			angleDirection = true;
		} else {
			angleDirection = false;
		}
		// Turns over half a circle go the other way: from yaw 10 to 350 the difference is 340, so
		// the unit turns 20 degrees in the opposite direction.
		if (angle > 180) {
			if(angleDirection){
				angleDirection = false;
			}else{
				angleDirection = true;
			}
			angle = 360 - angle;
		}
	}

	private void move() {
		iTween.MoveTo(gameObject, iTween.Hash("position", vec, "speed", moveSpeed, "easetype", iTween.EaseType.easeOutSine));
	}

	private void turn(){

		if (angleDirection) {
			if (deltaAngle < angle) {
				// Rotates about local Z by turnSpeed times 20 degrees per second; deltaAngle can
				// pass angle by up to one frame's step.
				gameObject.transform.Rotate (0, 0, turnSpeed * Time.deltaTime * CORRECTION_ROTATE_DELTA_TIME);
				deltaAngle += turnSpeed * Time.deltaTime * CORRECTION_ROTATE_DELTA_TIME;
			} else {
				shouldTurn = false;
				deltaAngle = 0;
				shouldMoving = true;
			}
				
		} else {
			if(deltaAngle < angle){
				gameObject.transform.Rotate (0, 0, turnSpeed * Time.deltaTime * CORRECTION_ROTATE_DELTA_TIME * -1);
				deltaAngle += turnSpeed * Time.deltaTime * CORRECTION_ROTATE_DELTA_TIME;
			}else{
				shouldTurn = false;
				deltaAngle = 0;
				shouldMoving = true;
			}
		}

	}

	/// <summary>
	/// Fires one armament and then ignores calls until Update has drained the cooldown. Only
	/// armaments tagged EnemyBullet are given the collider as target.
	/// </summary>
	public void attack(Collider enemy){
		if (!attacking) {
			attacking = true;
			GameObject newArmament = Instantiate (armament, transform.position, transform.rotation)as GameObject;
			switch(newArmament.tag){
				case "EnemyBullet":
					newArmament.GetComponent<Bullet>().setTarget(enemy);
					break;

			}
		}
	}

	void OnTriggerEnter(Collider collider){
		// Destroy waits for the frame's end, so a unit that died this frame takes no more hits.
		if (hp <= 0) return;
		switch(collider.tag){
			case "PlayerBullet":
			case "PlayerMissile":
				// Damage is the projectile's power minus defensePower, never below 1: power 30
				// against defense 35 still costs 1 hp.
				float damage= (collider.tag == "PlayerBullet" ? collider.GetComponent<Bullet>().offensivePower : collider.GetComponent<Missile>().offensivePower) - defensePower;
				if(damage <= 0){
					damage = 1;
				}
				hp -= damage;
				break;
		}
		// Each effect spawns once, and the serious one takes precedence: a hit from full hp to 20%
		// spawns only the serious effect.
		if (!seriouslyDamaged && hp/defaultHp < 0.33) {
			Debug.Log ("serious!!");
			seriouslyDamaged = true;
			GameObject seriouslyDamagedObject = Instantiate(seriouslyDamagedParticle, transform.position, Quaternion.identity)as GameObject;
			seriouslyDamagedObject.transform.parent = gameObject.transform;
		} else if (!slightlyDamaged && hp/defaultHp < 0.66) {
			Debug.Log("slightly!!");
			slightlyDamaged = true;
			GameObject slightlyDamagedObject = Instantiate(slightlyDamagedParticle, transform.position, Quaternion.identity)as GameObject;
			slightlyDamagedObject.transform.parent = gameObject.transform;
		}
		if (hp <= 0) {		
			if(isTargeting()){
				targetObject.GetComponent<PlayerUnit>().deleteTargetedObject(gameObject);				
			}
			foreach (GameObject obj in targetedObjects) {
				if(obj != null){
					obj.GetComponent<PlayerUnit>().deleteTargetObject(gameObject);
				}
			}

			foreach (GameObject obj in inRangeObjects) {
				if(obj != null){
					obj.GetComponent<PlayerUnit>().deleteInRangeObject(gameObject);
				}
			}
			TacticsManager.destroyScore += 100;
			Destroy (gameObject);	
			
			// Defensive units are children of their detection range, so that parent is destroyed
			// as well.
			if(transform.parent.tag != "Fortresses"  && !forOffensive){
						Destroy (gameObject.transform.parent.gameObject);
			}

			Instantiate(explosionParticle, transform.position, transform.rotation);
			if(key){
				GameObject.Find("TacticsManager").GetComponent<TacticsManager>().destroyedKeyUnit("EnemyUnitManager");
			}else{
				GameObject.Find("TacticsManager").GetComponent<TacticsManager>().confirmTotalUnitNum("EnemyUnitManager");
			}

		}
	}

	public void setTargetedObject(GameObject targeted){
		if(!targetedObjects.Contains(targeted)){
			targetedObjects.Add(targeted);
		}
	}

	/// <summary>
	/// Also turns chasing on, even for a null target, and registers this unit with the target as
	/// targeting it.
	/// </summary>
	public void setTargetObject(GameObject targetObject){
		this.targetObject = targetObject;
		setChasing (true);
		if (targetObject != null) {
				targetObject.GetComponent<PlayerUnit> ().setTargetedObject (gameObject);				
		}
	}

	public void setKeyUnitToTargetObject(){
		targetObject = keyUnit;
		setChasing (true);
		if (targetObject != null) {
			targetObject.GetComponent<PlayerUnit> ().setTargetedObject (gameObject);				
		}
	}

	public void deleteTargetObject(){
		targetObject = null;
		shouldMoving = false;
		shouldTurn = false;
		setChasing (false);
	}

	/// <summary>
	/// Removes callingObject from targetedObjects; if it is the current target, the unit also
	/// clears it and halts.
	/// </summary>
	public void deleteTargetObject(GameObject callingObject){
		targetedObjects.RemoveAll(
			delegate(GameObject itsObject){
				return itsObject == callingObject;
			}
		);
		if(callingObject.Equals(targetObject)){
			targetObject = null;
			shouldMoving = false;
			shouldTurn = false;
			setChasing (false);
		}
	}

	public void deleteTargetedObject(GameObject callingObject){
		targetedObjects.RemoveAll(
			delegate(GameObject itsObject){
				return itsObject == callingObject;
			}
		);
	}

	/// <summary>
	/// Also prunes destroyed entries. Every remaining unit other than callingObject is set as
	/// target in turn, so the last one in the list wins. With none left, an offensive unit falls
	/// back to keyUnit.
	/// </summary>
	public void deleteInRangeObject(GameObject callingObject){
		inRangeObjects.RemoveAll (
			delegate(GameObject itsObject){
				return (itsObject == callingObject || itsObject == null);
		}
		);

		if (inRangeObjects.Count >=1) {
			foreach(GameObject obj in inRangeObjects){
				if(obj != callingObject){
					setTargetObject(obj);
				}
			}
		} else if(forOffensive){
			setTargetObject(keyUnit);
		}
	}

	public GameObject getTarget(){
		return targetObject;
	}

	public bool isTargeting(){
		if (targetObject == null) {
				return false;
		}
		return true;
	}

	public void setChasing(bool b){
		shouldChase = b;
		if (shouldChase) {
			chaseTimer = 0;
		} else {
			iTween.Stop(gameObject);
			chaseTimer = 0;
		}
	}

	/// <summary>
	/// An offensive unit switches only to the first unit that enters its range; a defensive one
	/// takes any entering unit while it has no target.
	/// </summary>
	public void notifyEnemyInRange(Collider collider){
		if (!inRangeObjects.Contains(collider.gameObject)) {
			inRangeObjects.Add (collider.gameObject);
		}

		collider.GetComponent<PlayerUnit>().setInRangeObject(gameObject);

		if (forOffensive) {
			if(inRangeObjects.Count == 1){
				setTargetObject(collider.gameObject);
			}
		}else if(!isTargeting()){
			setTargetObject(collider.gameObject);
		}
	}

	public void notifyEnemyOutRange(Collider collider){
		// Unlinks both sides before choosing again.
		collider.GetComponent<PlayerUnit>().deleteTargetedObject(gameObject);
		collider.GetComponent<PlayerUnit>().deleteInRangeObject(gameObject);
		deleteInRangeObject(collider.gameObject);
		if (forOffensive) {
			Debug.Log("攻撃ユニットの範囲外通知");
			Debug.Log("inRangeObjects" + inRangeObjects);
			Debug.Log ("inRangeObjects.Count " +inRangeObjects.Count);
			if(inRangeObjects.Count == 0){
				setTargetObject(keyUnit);
			}

		} else if(collider.gameObject == getTarget()){
			if (inRangeObjects.Count >=1) {
					foreach(GameObject obj in inRangeObjects){
							if(obj != collider.gameObject){
								setTargetObject(obj);
							}
					}
			} else {
				deleteTargetObject();
			}
		}
	}

	public static void setKeyUnitToNull(){
		keyUnit = null;
	}

	public void setAssembledOption(Vector3 vec){
		transform.position = vec;
		// Because Start has not yet run on a freshly built unit, setting forOffensive here also
		// starts its periodic target check; chasing itself is not turned on.
		string parentName = "EnemyUnitManager" + StageNumber.stageNumber + "(Clone)";
		Debug.Log (parentName);
		Debug.Log (gameObject.transform.parent);
		transform.parent = GameObject.Find(parentName).transform;
		forOffensive = true;
		targetObject = keyUnit;


	}

	public void recover(float amount){
		Debug.Log("GameObject!! " + gameObject);
		Debug.Log("before recovery !" + hp);
		hp += amount;
		if (hp > defaultHp) {
			hp = defaultHp;		
		}

		Debug.Log("after recovery! " + hp);
		// hp is capped at the starting value. At most one damage effect is removed per call,
		// serious first, found by its child's name.
		if (seriouslyDamaged && hp / defaultHp > 0.33) {
			seriouslyDamaged = false;
			Destroy(transform.FindChild("seriously(Clone)").gameObject);	
		} else if (slightlyDamaged && hp / defaultHp > 0.66) {
			slightlyDamaged = false;
			Destroy(transform.FindChild("slightly(Clone)").gameObject);
		}
	}


	private void confirmTargetObject(){
		if (!isTargeting ()) {
			setTargetObject(keyUnit);
		}
		// Re-schedules itself, so the check keeps repeating while the unit exists.
		Invoke ("confirmTargetObject", 10f + Random.Range (1f, 5f));
	}
}
