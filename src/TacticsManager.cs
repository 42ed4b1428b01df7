/*
 * Runs one tactics stage from countdown to result. Awake spawns the stage's enemy layout and sets
 * a time limit and victory condition from StageNumber.stageNumber. Start builds the GUI styles,
 * moves the key-unit halo, and runs a countdown while time is nearly frozen. Update runs the timer
 * and settles a timeout. Units report losses and arrivals through the public methods, which end
 * the stage through victoryStage or defeatStage. Both set a result flag and freeze Time.timeScale,
 * and a victory also saves progress and high score in PlayerPrefs.
 */
using UnityEngine;

public class TacticsManager : MonoBehaviour {

	/// <summary>
	/// Extermination and protection are also won when the enemy count drops in confirmTotalUnitNum.
	/// When the timer runs out, protection wins and the other three lose.
	/// </summary>
	const int VICTORY_CONDITION_EXTERMINATION = 0;
	const int VICTORY_CONDITION_CAPTURE = 1;
	const int VICTORY_CONDITION_PROTECTION = 2;
	const int VICTORY_CONDITION_ESCORT = 3;

	/// <summary>
	/// Time limits in seconds, one per stage. Update subtracts Time.deltaTime, so speed changes
	/// also change how fast the limit runs out.
	/// </summary>
	const int STAGE_TIME1 = 200;
	const int STAGE_TIME2 = 300;
	const int STAGE_TIME3 = 300;
	const int STAGE_TIME4 = 150;
	const int STAGE_TIME5 = 300;
	const int STAGE_TIME6 = 150;
	const int STAGE_TIME7 = 250;
	const int STAGE_TIME8 = 300;
	const int STAGE_TIME9 = 300;
	const int STAGE_TIME10 = 300;
	const int STAGE_TIME11 = 250;
	const int STAGE_TIME12 = 150;
	const int STAGE_TIME13 = 150;
	const int STAGE_TIME14 = 300;
	const int STAGE_TIME15 = 300;

	public GameObject playerUnitManager;
	public GameObject enemyUnitManager;
	public GameObject[] enemyPlacement;
	private float timer;
	private int victoryCondition;
	private bool victory = false;
	private bool defeat = false;
	private float buttonSize;
	public Texture pauseTexture;
	public Texture halfTexture;
	public Texture normalTexture;
	public Texture doubleTexture;
	public Texture quadrupleTexture;
	public Texture backTexture;
	public GameObject[] countPlane;
	private GUIStyle timerLabelStyle;
	private GUIStyle resultLabelStyle;
	private GUIStyle scoreLabelStyle;
	private GUIStyle noticeLabelStyle;
	private string noticeMessage = string.Empty;
	private int score;
	/// <summary>
	/// Index into countPlane for the countdown. It steps from 3 down to 0, one step per countdown
	/// call.
	/// </summary>
	private static int count;
	private int clearedStage;

	/// <summary>
	/// Awakes this instance.
	/// </summary>
	private void Awake ()
	{
		// count and destroyScore are static, so they must be reset each time a stage loads, before
		// Start schedules the countdown.
		count = 3;
		destroyScore = 0;
		Debug.Log(StageNumber.stageNumber);
		// Stage 1 uses element 0, so enemyPlacement must hold an entry for every stage number
		// used. The default case leaves timer at 0 and the condition at extermination.
		enemyUnitManager = Instantiate (enemyPlacement [StageNumber.stageNumber - 1]) as GameObject;

		switch (StageNumber.stageNumber) {
		case 1:
			timer = STAGE_TIME1;
			victoryCondition = VICTORY_CONDITION_EXTERMINATION;
			break;
		case 2:
			timer = STAGE_TIME2;
			victoryCondition = VICTORY_CONDITION_CAPTURE;
			break;
		case 3:
			timer = STAGE_TIME3;
			victoryCondition = VICTORY_CONDITION_PROTECTION;
			break;
		case 4:
			timer = STAGE_TIME4;
			victoryCondition = VICTORY_CONDITION_ESCORT;
			break;
		case 5:
			timer = STAGE_TIME5;
			victoryCondition = VICTORY_CONDITION_EXTERMINATION;
			break;
		case 6:
			timer = STAGE_TIME6;
			victoryCondition = VICTORY_CONDITION_PROTECTION;
			break;
		case 7:
			timer = STAGE_TIME7;
			victoryCondition = VICTORY_CONDITION_CAPTURE;
			break;
		case 8:
			timer = STAGE_TIME8;
			victoryCondition = VICTORY_CONDITION_PROTECTION;
			break;
		case 9:
			timer = STAGE_TIME9;
			victoryCondition = VICTORY_CONDITION_CAPTURE;
			break;
		case 10:
			timer = STAGE_TIME10;
			victoryCondition = VICTORY_CONDITION_ESCORT;
			break;
		case 11:
			timer = STAGE_TIME11;
			victoryCondition = VICTORY_CONDITION_CAPTURE;
			break;
		case 12:
			timer = STAGE_TIME12;
			victoryCondition = VICTORY_CONDITION_PROTECTION;
			break;
		case 13:
			timer = STAGE_TIME13;
			victoryCondition = VICTORY_CONDITION_ESCORT;
			break;
		case 14:
			timer = STAGE_TIME14;
			victoryCondition = VICTORY_CONDITION_CAPTURE;
			break;
		case 15:
			timer = STAGE_TIME15;
			victoryCondition = VICTORY_CONDITION_PROTECTION;
			break;
		default:
			break;
		}

		// The back button in OnGUI sets this flag back to false.
		StageNumber.gameStart = true;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		// Read only here. Once 15 or more stages are cleared, OnGUI adds the pause and 4x speed
		// buttons.
		clearedStage = PlayerPrefs.GetInt ("ClearedStage");
		playerUnitManager = GameObject.Find ("PlayerUnitManager");
		buttonSize = Screen.width / 18.0f;
		timerLabelStyle = new GUIStyle ();
		timerLabelStyle.normal.textColor = Color.white;
		timerLabelStyle.fontSize = Screen.height / 10;
		resultLabelStyle = new GUIStyle ();
		resultLabelStyle.fontSize = Screen.height / 2;
		scoreLabelStyle = new GUIStyle ();
		scoreLabelStyle.fontSize = Screen.height / 6;
		scoreLabelStyle.normal.textColor = Color.white;
		noticeLabelStyle = new GUIStyle ();
		noticeLabelStyle.fontSize = Screen.height / 20;
		noticeLabelStyle.normal.textColor = Color.white;

		GameObject keyUnitHalo = GameObject.Find ("KeyUnitHalo");
		// The halo is swapped for a fresh copy under the same parent only when that parent is a
		// player unit. In escort stages, that unit is also switched to chasing.
		if (keyUnitHalo.transform.parent.tag == "PlayerUnits") {
			GameObject halo = Instantiate (keyUnitHalo) as GameObject;
			halo.transform.position = keyUnitHalo.transform.position;
			halo.transform.parent = keyUnitHalo.transform.parent;
			Destroy (keyUnitHalo);

			if (victoryCondition == VICTORY_CONDITION_ESCORT) {
				halo.transform.parent.GetComponent<PlayerUnit> ().setChasing (true);
			}
		}

		// Invoke delays run on scaled time. At scale 0.00001, the four delays fire at about 0.1,
		// 1.1, 2.1 and 3.1 real seconds, showing planes 3, 2, 1 and 0. The last call restores
		// normal speed.
		Time.timeScale = 0.00001f;
		Invoke ("countdown", 0.000001f);
		Invoke ("countdown", 0.000011f);
		Invoke ("countdown", 0.000021f);
		Invoke ("countdown", 0.000031f);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update ()
	{
		// Keyboard shortcuts for half, normal and double speed, active only before a result is
		// set.
		if (!victory && !defeat) {
			if (Input.GetKey ("e")) {
				Time.timeScale = 0.5f;
			}
			if (Input.GetKey ("r")) {
				Time.timeScale = 1.0f;
			}
			if (Input.GetKey ("f")) {
				Time.timeScale = 2.0f;
			}
		}

		if (!victory && !defeat) {
			timer -= Time.deltaTime;
		}
		// After the result is set the timer stops, and an expired timer is held at 0, so its outcome
		// is applied once.
		if (timer < 0) {
			timer = 0;
			// Timeout outcome. Protection counts as surviving the limit, and every other condition
			// counts as failing it.
			if (victoryCondition == VICTORY_CONDITION_EXTERMINATION || victoryCondition == VICTORY_CONDITION_CAPTURE || victoryCondition == VICTORY_CONDITION_ESCORT) {
				defeatStage ();
			} else if (victoryCondition == VICTORY_CONDITION_PROTECTION) {
				victoryStage ();
			}
		}

		// The colour only moves toward red as time falls. For example, 45 seconds left gives
		// orange and 20 gives red.
		if (timer < 30) {
			timerLabelStyle.normal.textColor = Color.red;
		} else if (timer < 60) {
			timerLabelStyle.normal.textColor = new Color (1.0f, 0.4f, 0.0f, 1.0f);
		} else if (timer < 120) {
			timerLabelStyle.normal.textColor = Color.yellow;
		}
	}

	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	private void OnGUI()
	{
		// Two decimals, anchored one seventh of the screen width in from the right edge.
		GUI.Label (new Rect (Screen.width - Screen.width / 7, 0, 0, 0), timer.ToString ("F2"), timerLabelStyle);

		if (!(victory || defeat)) {
			// Button i sits at x = buttonSize * i, with buttonSize one eighteenth of the screen
			// width. Before all stages are cleared, only half, normal and double speed are
			// offered.
			if (clearedStage >= 15) {
				if (GUI.Button (new Rect (0, 0, buttonSize, buttonSize), pauseTexture)) {
					Time.timeScale = 0.0f;
				}
				if (GUI.Button (new Rect (buttonSize, 0, buttonSize, buttonSize), halfTexture)) {
					Time.timeScale = 0.5f;
				}
				if (GUI.Button (new Rect (buttonSize * 2, 0, buttonSize, buttonSize), normalTexture)) {
					Time.timeScale = 1.0f;
				}
				if (GUI.Button (new Rect (buttonSize * 3, 0, buttonSize, buttonSize), doubleTexture)) {
					Time.timeScale = 2.0f;
				}
				if (GUI.Button (new Rect (buttonSize * 4, 0, buttonSize, buttonSize), quadrupleTexture)) {
					Time.timeScale = 4.0f;
				}
			} else {
				if (GUI.Button (new Rect (0, 0, buttonSize, buttonSize), halfTexture)) {
					Time.timeScale = 0.5f;
				}
				if (GUI.Button (new Rect (buttonSize, 0, buttonSize, buttonSize), normalTexture)) {
					Time.timeScale = 1.0f;
				}
				if (GUI.Button (new Rect (buttonSize * 2, 0, buttonSize, buttonSize), doubleTexture)) {
					Time.timeScale = 2.0f;
				}
			}
		}
					
		if (victory || defeat) {
			// The result froze time at 0, so it is restored to 1 before leaving. The placement
			// name is built from the stage number; stage 3 gives "PlayerDefaultPlacement3(Clone)".
			if (GUI.Button (new Rect (Screen.width / 2.0f - Screen.width / 10f, Screen.height / 1.3f, Screen.width / 4f, Screen.height / 6f), backTexture)) {
				Time.timeScale = 1;
				StageNumber.gameStart = false;
				Application.LoadLevel ("StageScene");
				Destroy (GameObject.Find ("BackgroundPrefab"));
				Destroy (playerUnitManager);
				Destroy (GameObject.Find ("MainCameraPrefab"));
				Destroy(GameObject.Find("PlayerDefaultPlacement(Clone)"));
				Destroy(GameObject.Find("PlayerDefaultPlacement" + StageNumber.stageNumber + "(Clone)"));
			}

			if (victory) {
				// The score is drawn only on a victory, where calculateScore has already run.
				GUI.Label (new Rect (Screen.width / 12f, Screen.height / 5f, 0, 0), "勝　利", resultLabelStyle);
				GUI.Label (new Rect (Screen.width / 6f, 0, 0, 0), "Score : " + score, scoreLabelStyle);
			} else if (defeat) {
				GUI.Label (new Rect (Screen.width / 12f, Screen.height / 5f, 0, 0), "敗　北", resultLabelStyle);
			}

			// Only viewReleaseContent fills the notice, so it appears only after a first clear of
			// a stage that unlocks something.
			if (noticeMessage != string.Empty) {
				GUI.Label (new Rect (0, Screen.height / 1.4f, Screen.width / 3f, Screen.height), noticeMessage, noticeLabelStyle);
			}
		}
	}

	/// <summary>
	/// Confirms the total unit number.
	/// </summary>
	/// <param name="unitManager">Unit manager.</param>
	public void confirmTotalUnitNum (string unitManager)
	{
		// Defeat comes when exactly one object tagged PlayerUnits remains.
		if (unitManager == "PlayerUnitManager") {
			GameObject[] playerUnits = GameObject.FindGameObjectsWithTag ("PlayerUnits");
			if (playerUnits.Length == 1) {
				defeatStage ();
			}
		} else if (unitManager == "EnemyUnitManager") {
			GameObject[] enemyUnits = GameObject.FindGameObjectsWithTag ("EnemyUnits");
			// Capture and escort stages ignore the enemy count. They end only through
			// destroyedKeyUnit, getToGoal or a timeout.
			if (victoryCondition == VICTORY_CONDITION_EXTERMINATION || victoryCondition == VICTORY_CONDITION_PROTECTION) {
				if (enemyUnits.Length == 1) {
					victoryStage ();
				}
			}
		}
	}

	/// <summary>
	/// A key unit was destroyed: the player's loses the stage, the enemy's wins it.
	/// </summary>
	/// <param name="unitManager">Unit manager.</param>
	public void destroyedKeyUnit (string unitManager)
	{
		// Any other manager name is ignored.
		if (unitManager == "PlayerUnitManager") {
			defeatStage ();
		} else if (unitManager == "EnemyUnitManager") {
			victoryStage ();
		}
	}

	/// <summary>
	/// Gets to the goal.
	/// </summary>
	public void getToGoal ()
	{
		// Wins whatever the victory condition is.
		victoryStage ();
	}

	/// <summary>
	/// Wins the stage.
	/// </summary>
	private void victoryStage ()
	{
		victory = true;
		resultLabelStyle.normal.textColor = Color.red;
		Time.timeScale = 0.0f;

		// Counts only as a first clear when the stage is past the saved progress. With 4 saved,
		// winning stage 5 shows its notice and saves 5, while replaying stage 3 changes nothing.
		// The notice is set before progress is saved.
		if (StageNumber.stageNumber > PlayerPrefs.GetInt ("ClearedStage")) {
			viewReleaseContent ();
			PlayerPrefs.SetInt ("ClearedStage", StageNumber.stageNumber);
		}
		// Runs after the result freezes the timer, so the score uses the time left at the moment
		// of victory.
		score = calculateScore ();
	}

	/// <summary>
	/// Loses the stage.
	/// </summary>
	private void defeatStage ()
	{
		defeat = true;
		resultLabelStyle.normal.textColor = Color.blue;
		Time.timeScale = 0.0f;
	}
	/// <summary>
	/// Static so that the units can add to it; Awake resets it when a stage loads.
	/// </summary>
	public static int destroyScore = 0;

	/// <summary>
	/// Calculates the score.
	/// </summary>
	private int calculateScore()
	{
		Debug.Log ("destroyScore * " + destroyScore);
		int stageNo = StageNumber.stageNumber;
		// The cast truncates before destroyScore is added. For stage 2 with 120.5 seconds left and
		// destroyScore 50, that is (int)(200 + 361.5) = 561, plus 50, giving 611.
		int newScore = (int)(stageNo * 100 + timer * 3) + destroyScore;

		// GetInt returns 0 for a key that was never saved, so the first positive score is always
		// stored.
		if (getHighScore(stageNo) < newScore) {
			string key = "score" + stageNo;
			PlayerPrefs.SetInt (key, newScore);
		}

		return newScore;
	}

	/// <summary>
	/// Gets the stage's saved high score.
	/// </summary>
	/// <returns>The high score.</returns>
	/// <param name="stageNo">Stage no.</param>
	private int getHighScore(int stageNo) {
		// One key per stage, for example "score7" for stage 7.
		string key = "score" + stageNo;
		return PlayerPrefs.GetInt (key);
	}

	/// <summary>
	/// Sets the notice of what the stage's first clear unlocks.
	/// </summary>
	private void viewReleaseContent ()
	{
		// Stages 2, 3, 13, 14 and any other number leave the notice empty, so nothing is drawn.
		switch (StageNumber.stageNumber) {
		case 1:
			noticeMessage = "●新規使用可能\n　・安価艦";
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			noticeMessage = "●新規使用可能\n ・攻撃艦\n ・防御艦";
			break;
		case 5:
			noticeMessage = "●新規使用可能\n ・標準要塞";
			break;
		case 6:
			noticeMessage = "●新規使用可能\n ・速度艦\n ・近接艦";
			break;
		case 7:
			noticeMessage = "●新規使用可能\n ・攻撃要塞\n ・防御要塞";
			break;
		case 8:
			noticeMessage = "●新規使用可能\n ・安価要塞";
			break;
		case 9:
			noticeMessage = "●新規使用可能\n ・広範囲艦";
			break;
		case 10:
			noticeMessage = "●新規使用可能\n ・短射程艦\n ・長射程艦";
			break;
		case 11:
			noticeMessage = "●新規使用可能\n ・短射程要塞\n ・長射程要塞";
			break;
		case 12:
			noticeMessage = "●新規使用可能\n ・補給要塞\n ・組立要塞";
			break;
		case 13:
			break;
		case 14:
			break;
		case 15:
			noticeMessage = "You have cleared all games!!\nNow you may use the optional tactics time!\n\nThank you for playing!";
			break;
		default:
			break;
		}
	}

	private void countdown ()
	{
		// Places each count plane at the camera's x and z, at height 1.
		Vector3 point = Camera.main.transform.position;
		point.y = 1.0f;

		// Plane 0 is the last step: it stays one second at restored normal speed. Earlier planes
		// get a destroy delay of 0.00001 scaled seconds, about one real second at the frozen scale
		// of 0.00001.
		if (count == 0) {
			GameObject obj = Instantiate (countPlane [count], point, countPlane [count].transform.rotation) as GameObject;
			Destroy (obj, 1.0f);
			Time.timeScale = 1.0f;
		} else {
			GameObject obj = Instantiate (countPlane [count], point, countPlane [count].transform.rotation) as GameObject;
			Destroy (obj, 0.00001f);
		}
		// After the fourth call this reaches -1. Awake resets it to 3 on the next stage load.
		count--;
	}
}
