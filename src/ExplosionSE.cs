using UnityEngine;

public class ExplosionSE : MonoBehaviour {
	private AudioSource audioSource;
	public AudioClip shotClip;
	// Use this for initialization
	void Start () {
		audioSource = gameObject.GetComponent<AudioSource>();
		
		// Plays once on spawn; needs an AudioSource on the same object.
		audioSource.PlayOneShot(shotClip);

		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
