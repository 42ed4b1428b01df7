using UnityEngine;

public class SoundPlayer : MonoBehaviour {
	
	public AudioClip audioClip;
	private AudioSource audioSource;
	
	// Use this for initialization
	void Start () {
		// Adds its own AudioSource and plays the clip once as soon as the object starts.
		audioSource = (AudioSource) gameObject.AddComponent ("AudioSource");
		audioSource.clip = audioClip;
		audioSource.Play();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
