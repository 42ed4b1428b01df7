/*
 * Pans the camera along world Z and X with W, S, D and A, and zooms it along its own forward axis
 * with the scroll wheel. Zoom runs only while the height is inside a band. Pan speed is corrected
 * every frame so it is not slowed by time scaling.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	private const float CAMERA_SPEED = 30f;
	private const float CAMERA_OUT_LIMIT = 45f;
	private const float CAMERA_IN_LIMIT = 10f;
	private Vector3 destination;
	private float cameraSpeedCorrection;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		calculateCameraSpeedCorrection ();
		// Up
		if (Input.GetKey("w")){
      float w = transform.position.z+CAMERA_SPEED * Time.deltaTime * cameraSpeedCorrection;
			transform.position = new Vector3 (transform.position.x, transform.position.y, w);
    }
		// Back
    if (Input.GetKey("s")){
			float s = transform.position.z-CAMERA_SPEED * Time.deltaTime * cameraSpeedCorrection;
			transform.position = new Vector3 (transform.position.x, transform.position.y, s);
		}
		// Right
		if (Input.GetKey("d")){
			float d = transform.position.x+CAMERA_SPEED * Time.deltaTime * cameraSpeedCorrection;
			transform.position = new Vector3 (d, transform.position.y, transform.position.z);
		}
		// Left
    if (Input.GetKey("a")){
      float a = transform.position.x-CAMERA_SPEED * Time.deltaTime * cameraSpeedCorrection;
      transform.position = new Vector3 (a, transform.position.y, transform.position.z);
    }
		// Zoom & Zoom(out/in)
		float distance = Input.GetAxis("Mouse ScrollWheel") *CAMERA_IN_LIMIT;
		// Scrolling back is allowed only below height 45, and scrolling in only above height 10.
		// The move is the axis value times 10 and is not clamped, so one step can end past either
		// limit.
		if (distance < 0f && transform.position.y < CAMERA_OUT_LIMIT || distance > 0f && transform.position.y > CAMERA_IN_LIMIT){
			transform.Translate(new Vector3(0, 0, distance));
		}
	}

	private void calculateCameraSpeedCorrection(){
		// Dividing by timeScale keeps pan speed constant in real time: at timeScale 0.5 the
		// correction is 2. Below 0.1, including paused, it stays 1 and avoids dividing by zero.
		if (Time.timeScale == 0f || Time.timeScale < 0.1) {
			cameraSpeedCorrection = 1f;
		} else {
			cameraSpeedCorrection = 1 / Time.timeScale;
		}
	}
}
