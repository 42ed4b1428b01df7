using UnityEngine;

/// <summary>
/// Rocks a quarter turn on x and back forever, starting after 0.4 seconds.
/// </summary>
public class RotateSample : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		//Simple Example
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay",.4));
	}
}
