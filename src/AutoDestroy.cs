/*
 * Destroys a particle object after its duration plus particle lifetime, so the last particles can
 * fade.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if (gameObject.particleSystem) {
						Destroy (gameObject, gameObject.particleSystem.duration + gameObject.particleSystem.startLifetime);
						Debug.Log ("automatically destroy!!");
				}
	}
}
