/*
 * Draws the stage-select screen with IMGUI: a background, a start button that loads StrategyScene,
 * prev and next buttons that step the shared StageNumber.stageNumber, a picture for the stage and
 * its high score. Start fixes the layout from the screen size once and reads saved progress from
 * PlayerPrefs, which bounds how far next can go. The high score is read again whenever the stage
 * changes.
 */
using UnityEngine;

public class StageManager : MonoBehaviour {

	public Texture startTexture;
	public Texture nextTexture;
	public Texture prevTexture;
	public Texture exterminationTexture;
	public Texture captureTexture;
	public Texture protectionTexture;
	public Texture escortTexture;
	public Texture backgroundTexture;

	private float buttonX;
	private float buttonY;
	private float buttonWidth;
	private float buttonHeight;
	private int maxStageNo;
	private int highScore;
	private const int MIN_STAGE_NO = 1;
	private const int MAX_STAGE_NO = 15;
	private GUIStyle stageLabelStyle;
	private GUIStyle scoreLabelStyle;


	// Use this for initialization
	void Start () {
		// On a 1000 by 800 screen the buttons are 200 by 100, and the start button sits at x 400
		// and y about 677.
		buttonWidth = Screen.width/5f;
		buttonHeight = Screen.height/8f;
		buttonX = Screen.width/2f - buttonWidth/2f;
 		buttonY = Screen.height/1.1f - buttonHeight/2f;
		stageLabelStyle = new GUIStyle();
		stageLabelStyle.fontSize = Screen.height/4;
		stageLabelStyle.normal.textColor = Color.white;
		scoreLabelStyle = new GUIStyle();
		scoreLabelStyle.fontSize = Screen.height/12;
		scoreLabelStyle.normal.textColor = Color.white;
		// GetInt yields 0 for a missing key, so a fresh save allows only stage 1; with
		// ClearedStage 3, stages up to 4 can be picked, and the cap below holds it at 15.
		maxStageNo = PlayerPrefs.GetInt("ClearedStage") + 1;

		if(maxStageNo > MAX_STAGE_NO){
			maxStageNo = MAX_STAGE_NO;
		}
		print("max stage" + maxStageNo);
		highScore = getHighScore(StageNumber.stageNumber);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnGUI() {

		GUI.DrawTexture(new Rect (0,0,Screen.width,Screen.height), backgroundTexture);

		// Each button has an empty label, and the texture is then drawn over the same rect, so the
		// picture is what is seen while the button takes the click.
		if(GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty)){
			Application.LoadLevel("StrategyScene");
			EnemyUnit.endGame = false;
		}
		GUI.DrawTexture (new Rect(buttonX, buttonY, buttonWidth, buttonHeight), startTexture);
		
		// Prev stops at MIN_STAGE_NO and next at maxStageNo; each step reads the high score for
		// the new stage.
		if(GUI.Button(new Rect(0 , Screen.height/2, buttonWidth, buttonHeight), string.Empty)){
			if(StageNumber.stageNumber > MIN_STAGE_NO){
				StageNumber.stageNumber = StageNumber.stageNumber - 1;
				highScore = getHighScore(StageNumber.stageNumber);
			}
		}
		GUI.DrawTexture(new Rect(0 , Screen.height/2, buttonWidth, buttonHeight), prevTexture);

		if(GUI.Button(new Rect(Screen.width - buttonWidth, Screen.height/2,buttonWidth, buttonHeight), string.Empty)){
			if(StageNumber.stageNumber < maxStageNo ){
				StageNumber.stageNumber = StageNumber.stageNumber + 1;
				highScore = getHighScore(StageNumber.stageNumber);
			}
		}
		GUI.DrawTexture(new Rect(Screen.width - buttonWidth, Screen.height/2,buttonWidth, buttonHeight), nextTexture);
		
		GUI.Label(new Rect(Screen.width/4.5f, Screen.height/15f,0,0),"STAGE"+StageNumber.stageNumber ,stageLabelStyle );
		// Stages share four pictures; a stageNumber outside 1 to 15 draws none, though the label
		// and score still show.
		switch(StageNumber.stageNumber){
		case 1:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), exterminationTexture);
			break;
		case 2:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), captureTexture);
			break;
		case 3:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), protectionTexture);
			break;
		case 4:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), escortTexture);
			break;
		case 5:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), exterminationTexture);
			break;
		case 6:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), protectionTexture);
			break;
		case 7:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), captureTexture);
			break;
		case 8:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), protectionTexture);
			break;
		case 9:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), captureTexture);
			break;
		case 10:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), escortTexture);
			break;
		case 11:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), captureTexture);
			break;
		case 12:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), protectionTexture);
			break;
		case 13:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), escortTexture);
			break;
		case 14:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), captureTexture);
			break;
		case 15:
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/3.5f,Screen.width/2,Screen.height/2), protectionTexture);
			break;
		}
		GUI.Label(new Rect(Screen.width/3f,Screen.height/1.4f,0,0),"HighScore : "+highScore ,scoreLabelStyle );

	}
	/// <summary>
	/// Scores are saved per stage under keys such as score3; a stage with no saved score reads as
	/// 0.
	/// </summary>
	private int getHighScore(int stageNo){
		string key = "score" + stageNo;
		return PlayerPrefs.GetInt(key);
	}


}
