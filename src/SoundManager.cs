/*
 * Plays one-shot sound effects, among them the move and attack order clips, through the
 * AudioSource cached from its own object in Start.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private AudioSource audioSource;
	public AudioClip movingOrderClip;
	public AudioClip attackOrderClip;

	// Use this for initialization
	void Start () {
		audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// PlayOneShot lets clips overlap rather than cut each other off.
	/// </summary>
	public void playSE(AudioClip audioClip){
		audioSource.clip = audioClip;
		audioSource.PlayOneShot(audioClip);
	}

	public void playMovingOrder (){
		audioSource.PlayOneShot(movingOrderClip);
	}
	public void playAttackOrder (){
		audioSource.PlayOneShot(attackOrderClip);
	}
}
