using UnityEngine;

/// <summary>
/// Static fields carry the chosen stage across scene loads; the object itself also survives loads.
/// </summary>
public class StageNumber : MonoBehaviour {
	public static int stageNumber;
	public static bool gameStart;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void setStageNumber(int n){
		stageNumber = n;
	}
	public int getStageNumber(){
		return stageNumber;
	}
}
