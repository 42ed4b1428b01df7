/*
 * Heals one random ally near its parent about every supplyInterval seconds. The trigger callbacks
 * on this child collider keep a list of units in range that are on the same side, judged by the
 * parent's tag. Update sends "recover" with recoveryAmount to one random entry and spawns
 * supplyParticle at its position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SupplyUnit : MonoBehaviour {
	public float recoveryAmount = 5f;
	public GameObject supplyParticle; // 回復したときのパーティクル;
	public int supplyInterval = 1; //補給間隔 何秒毎に味方ユニットを回復するか
	private float supplyTimer; // カウンタ
	CapsuleCollider colliderComponent;
	List<GameObject> inRangeObjects = new List<GameObject>();
	void Awake () {
	}
	void Start () {
	}
	void Update ()  {
		supplyTimer += Time.deltaTime;
		// The timer keeps growing while the list is empty, so a unit that enters after a long gap
		// is healed on the next frame.
		if(supplyTimer > supplyInterval && inRangeObjects.Count > 0) {
			supplyTimer = 0;
			//破壊されたオブジェクトを削除
			inRangeObjects.RemoveAll(itsObject => itsObject == null);
			if(inRangeObjects.Count > 0) {
				//ランダムに味方ユニットを回復
				int randomIndex = Random.Range(0, inRangeObjects.Count);
				inRangeObjects[randomIndex].SendMessage("recover", recoveryAmount);
				Instantiate(supplyParticle, inRangeObjects[randomIndex].transform.position, supplyParticle.transform.rotation);
			}
		}
	}
	/*
	 * 対象物への判定（入ったら）
	 */
	void OnTriggerEnter(Collider collider) {
		//自身の持つコライダを除外
		if (collider.gameObject != gameObject.transform.parent.gameObject) {
			// 親がプレイヤーユニットなら
			if(gameObject.transform.parent.tag == "PlayerUnits") {
				if(collider.tag == "PlayerUnits") {
					Debug.Log("adding :" + collider.gameObject);
					// List.Add accepts duplicates, so a unit with several colliders is listed once
					// per collider and is more likely to be picked.
					inRangeObjects.Add(collider.gameObject);
				}
			} else { // 敵ユニットなら
				if(collider.tag == "EnemyUnits") {
					Debug.Log("adding :" + collider.gameObject);
					inRangeObjects.Add(collider.gameObject);
				}
			}
		}
	}
	
	/*
	 * 対象物からの判定（出たら）
	 */
	void OnTriggerExit(Collider collider) {
		// 親がプレイヤーユニットなら
		if(gameObject.transform.parent.tag == "PlayerUnits") {
			if(collider.tag == "PlayerUnits") {
				Debug.Log("removing :" + collider.gameObject);
				inRangeObjects.Remove(collider.gameObject);
			}
		} else { // 敵ユニットなら
			if(collider.tag == "EnemyUnits") {
				Debug.Log("removing :" + collider.gameObject);
				inRangeObjects.Remove(collider.gameObject);
			}
		}
	}
	
	private void orderRecoveryDelayed() {
		
	}
}
