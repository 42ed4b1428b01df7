using UnityEngine;

/// <summary>
/// Slides two units along x and back forever, starting after a tenth of a second.
/// </summary>
public class MoveSample : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		//Simple Example
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay",.1));
	}
}
