/*
 * A projectile that flies straight across the XZ plane toward where its target stood at spawn and
 * plays its firing sound. It disappears on hitting any player or enemy unit, or when timeToLive
 * runs out. setTarget must be called before Start, because Start reads the target's position.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public GameObject explosionParticle;
	public float speed;
	public float offensivePower;
	public float timeToLive;
	private GameObject target;	
	private float dx;
	private float dz;
	
	private AudioSource audioSource;
	public AudioClip shotClip;

	
	// Use this for initialization
	void Start () {
		dx = target.transform.position.x - transform.position.x;
		dz = target.transform.position.z - transform.position.z;
		// Scales the direction so the larger axis has size 1: a target 4 right and 2 forward
		// becomes dx=4/4=1, dz=2/4=0.5.
		if (Mathf.Abs (dx) > Mathf.Abs (dz)) {
			dz = dz / Mathf.Abs (dx);
			dx = dx / Mathf.Abs (dx);
		} else {
			dx = dx / Mathf.Abs (dz);
			dz = dz / Mathf.Abs (dz);
		}
		audioSource = gameObject.GetComponent<AudioSource>();
		
		audioSource.PlayOneShot(shotClip);
	}
	
	// Update is called once per frame
	void Update () {
		move ();
		timeToLive -= Time.deltaTime;
		if (timeToLive <= 0) {
			Destroy (gameObject);
		}
	}

	private void move(){
		Vector3 vec = transform.position;
		vec.x += speed * Time.deltaTime *dx*5;
		vec.z += speed * Time.deltaTime *dz*5;
		transform.position = vec;
	}

	public void setTarget(Collider enemy){
		target = enemy.gameObject;
	}

	void OnTriggerEnter(Collider collider){
		if (collider.tag == "EnemyUnits") {
			Instantiate(explosionParticle, transform.position, transform.rotation);
			Destroy (gameObject);
		} else if(collider.tag == "PlayerUnits"){
			Instantiate(explosionParticle, transform.position, transform.rotation);
			Destroy (gameObject);
		}
	}
}
