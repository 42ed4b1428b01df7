using UnityEngine;

public class PlayerGenerator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Survives scene loads, so the placed units carry over into the battle.
		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void generateUnit(GameObject generatedObject, Vector3 point){
		GameObject instantiatedObject = (GameObject)Instantiate (generatedObject, point, generatedObject.transform.rotation);
		instantiatedObject.transform.parent = transform;

	}

	public void deleteAllUnit(){
		// Count is taken first; Destroy is deferred, so children stay indexable while looping.
		int childCount = transform.childCount;
		for (int i = 0; i < childCount; i++) {
			Destroy(transform.GetChild(i).gameObject);
		}
	}
}
