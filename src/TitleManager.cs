using UnityEngine;

public class TitleManager : MonoBehaviour {

	public Texture startTexture;
	public Texture titleTexture;
	private float buttonX, buttonY, buttonWidth, buttonHeight;

	public GameObject stageNumber;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () {
		// The spawned copy is named "StageNumber(Clone)", the name the Find below keeps across
		// scenes.
		Instantiate (stageNumber);
		// Every visit to the title screen resets the selected stage to 1.
		StageNumber.stageNumber = 1;

		buttonWidth = Screen.width / 5f;
		buttonHeight = Screen.height / 8f;
		buttonX = Screen.width / 2f - buttonWidth / 2f;
		buttonY = Screen.height / 1.2f;

		DontDestroyOnLoad (GameObject.Find ("StageNumber(Clone)"));
	}

	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	private void OnGUI () {
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), titleTexture);

		if (GUI.Button (new Rect (buttonX, buttonY, buttonWidth, buttonHeight), string.Empty)) {
			Application.LoadLevel ("StageScene");
		}
		// The texture is drawn after the empty button, so it covers the button and looks like the
		// start button.
		GUI.DrawTexture(new Rect (buttonX, buttonY, buttonWidth, buttonHeight), startTexture);
	}
}
