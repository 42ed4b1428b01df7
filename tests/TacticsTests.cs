/*
 * Drives whole battles through scripted clicks, key presses and single frames, then checks the
 * time scale, the start countdown, the clock, the win and loss screens and the saved PlayerPrefs
 * values. Each test reaches a battle through the GameTest helpers. It then forces an outcome by
 * removing enemies, changing hit points or moving units, and waits a bounded number of seconds for
 * Ended before asserting on what is drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TacticsTests : GameTest {
	[Fact]
	public void BattleStartsWithStagePlacementAndCountdown () {
		ToStrategy ();
		Run ("click 100 200", "click 1280 800", "click 1700 1000");
		Assert.NotNull (GameObject.Find ("EnemyUnitManager1(Clone)"));
		// While the countdown runs, the scale is expected to be a tiny nonzero value rather than
		// zero; once the countdown has finished, it must be back to 1.
		Assert.Equal (0.00001f, Time.timeScale);
		Assert.Equal ("KeyUnitHalo(Clone)", GameObject.Find ("keyShip").transform.GetChild (1).name);
		List<int> shown = new List<int> ();
		List<int> frames = new List<int> ();
		// Scans 240 frames and records each count object once, at the first frame it exists. The
		// scan runs from 3 down to 0, so two counts found in the same frame are still stored in
		// descending order.
		for (int frame = 0; frame < 240; frame++) {
			Engine.Frame ();
			for (int n = 3; n >= 0; n--) {
				if (GameObject.Find ("count" + n + "(Clone)") != null && !shown.Contains (n)) {
					shown.Add (n);
					frames.Add (frame);
				}
			}
		}
		Assert.Equal (new[] { 3, 2, 1, 0 }, shown);
		// Consecutive count objects must appear between 55 and 65 frames apart.
		for (int i = 1; i < 4; i++) Assert.InRange (frames [i] - frames [i - 1], 55, 65);
		Assert.Equal (1f, Time.timeScale);
		// The clock is read after the countdown, so this stage's timer must already show between
		// 198 and 200.
		Assert.InRange (float.Parse (Timer ().text), 198f, 200f);
	}

	[Fact]
	public void SpeedButtonsAndKeys () {
		ToBattle ();
		Assert.Null (Drawn ("pauseTexture"));
		Run ("click 50 50");
		Assert.Equal (0.5f, Time.timeScale);
		Run ("click 250 50");
		Assert.Equal (2f, Time.timeScale);
		Run ("key r");
		Assert.Equal (1f, Time.timeScale);
		Run ("key e");
		Assert.Equal (0.5f, Time.timeScale);
		Run ("key f");
		Assert.Equal (2f, Time.timeScale);
		Run ("key c");
		Assert.Equal (20f, Time.timeScale);
		Run ("key x");
		Assert.Equal (1f, Time.timeScale);
		// A fresh engine and program are started before entering a battle with other ToBattle
		// arguments. With those arguments, the same button at 50,50 gives a scale of 0, and the
		// one at 480,50 gives 4.
		Engine.Reset ();
		Program.Start ();
		ToBattle (1, 15);
		Run ("click 50 50");
		Assert.Equal (0f, Time.timeScale);
		Run ("click 480 50");
		Assert.Equal (4f, Time.timeScale);
	}

	[Fact]
	public void ClockChangesColourAndLosesAtZero () {
		ToBattle ();
		// Removing the enemy group means extermination cannot end the battle, so only the clock
		// running out can.
		Object.Destroy (GameObject.Find ("EnemyUnitManager1(Clone)"));
		Run ("key c 4");
		// Colours are compared through ToString, so the float formatting decides equality. The
		// clock goes from yellow, to orange (1, 0.4, 0), to red as time runs down.
		Assert.Equal (Color.yellow.ToString (), Timer ().style.normal.textColor.ToString ());
		Run ("key c 3");
		Assert.Equal (new Color (1f, 0.4f, 0f, 1f).ToString (), Timer ().style.normal.textColor.ToString ());
		Run ("key c 2");
		Assert.Equal (Color.red.ToString (), Timer ().style.normal.textColor.ToString ());
		Assert.True (WaitFor (Ended, 5));
		Assert.NotNull (Drawn ("敗　北"));
		Assert.Equal ("0.00", Timer ().text);
		// A loss must leave ClearedStage at 0.
		Assert.Equal (0, PlayerPrefs.GetInt ("ClearedStage"));
	}

	[Fact]
	public void ProtectionStageWonAtZeroScoresStageAndNoticesLastClear () {
		// destroyScore is static and preset to 500. The expected total of 1500 therefore means
		// this win adds 1000 on top of it.
		TacticsManager.destroyScore = 500;
		ToBattle (15, 14);
		Object.Destroy (GameObject.Find ("EnemyUnitManager15(Clone)"));
		Run ("key c 16");
		Assert.NotNull (Drawn ("勝　利"));
		Assert.NotNull (Drawn ("Score : 1500"));
		Assert.Equal (1500, PlayerPrefs.GetInt ("score15"));
		Assert.Equal (15, PlayerPrefs.GetInt ("ClearedStage"));
		// The full-screen label is picked out by its 1080 height and its Label kind.
		Assert.StartsWith ("You have cleared all games!!", Engine.Drawn.Find (d => d.rect.height == 1080 && d.kind == "Label").text);
	}

	[Fact]
	public void ExterminationWonScoresAndBackReturnsToStages () {
		PlayerPrefs.SetInt ("score1", 5000);
		ToBattle ();
		// Nothing is changed here, so the player's side must win by extermination within 120
		// seconds.
		Assert.True (WaitFor (Ended, 120));
		Assert.NotNull (Drawn ("勝　利"));
		float timeLeft = float.Parse (Timer ().text);
		int score = int.Parse (Engine.Drawn.Find (d => d.text.StartsWith ("Score : ")).text.Substring (8));
		// Expected score is 100 + 3 × seconds left + 200, within ±1. For example, 50 seconds left
		// gives 450, so 449 to 451 passes.
		Assert.InRange (score, 100 + timeLeft * 3 + 200 - 1, 100 + timeLeft * 3 + 200 + 1);
		Assert.Equal (1, PlayerPrefs.GetInt ("ClearedStage"));
		Assert.Equal ("●新規使用可能\n　・安価艦", Engine.Drawn.Find (d => d.rect.height == 1080 && d.kind == "Label").text);
		// A lower new score must not overwrite the stored high score of 5000, which is shown on
		// the stage screen after going back.
		Assert.Equal (5000, PlayerPrefs.GetInt ("score1"));
		Run ("click 960 900");
		Assert.Equal ("StageScene", Engine.SceneName);
		Assert.Equal (1f, Time.timeScale);
		// Each of these battle objects must be gone once the stage scene is back.
		foreach (string removed in new[] { "BackgroundPrefab", "MainCameraPrefab", "PlayerUnitManager", "PlayerDefaultPlacement(Clone)", "TacticsManager" }) {
			Assert.Null (GameObject.Find (removed));
		}
		Assert.NotNull (Drawn ("HighScore : 5000"));
	}

	[Fact]
	public void LosingTheKeyUnitLoses () {
		ToBattle ();
		// With hp at 1, the first hit destroys the key unit.
		Script<PlayerUnit> ("keyShip").hp = 1;
		Assert.True (WaitFor (Ended, 60));
		Assert.NotNull (Drawn ("敗　北"));
		Assert.Null (GameObject.Find ("keyShip"));
		Assert.Null (Engine.Drawn.Find (d => d.text.StartsWith ("Score")));
	}

	[Fact]
	public void CaptureStageWonByDestroyingEnemyKeyUnit () {
		ToBattle (2, 1);
		// The enemy key unit is the one whose key flag is set.
		GameObject enemyKey = System.Array.Find (GameObject.FindGameObjectsWithTag ("EnemyUnits"), e => e.GetComponent<EnemyUnit> ().key);
		enemyKey.GetComponent<EnemyUnit> ().hp = 1;
		Script<PlayerUnit> ("keyShip").hp = 100000;
		Script<PlayerUnit> ("keyShip").setTargetObject (enemyKey);
		Assert.True (WaitFor (Ended, 60));
		Assert.NotNull (Drawn ("勝　利"));
		// The capture win must come while other enemy units still exist.
		Assert.True (GameObject.FindGameObjectsWithTag ("EnemyUnits").Length > 0);
	}

	[Fact]
	public void EscortStageWonWhenKeyUnitReachesGoal () {
		ToBattle (4, 3);
		Script<PlayerUnit> ("keyShip").hp = 100000;
		// The object named ship is moved onto the goal. The test still expects the battle to be
		// unfinished 0.1 seconds later, and the win to arrive only when the key ship is within 3.5
		// units of the goal.
		GameObject.Find ("ship").transform.position = GameObject.Find ("Goal").transform.position;
		Run ("wait 0.1");
		Assert.False (Ended ());
		Assert.True (WaitFor (Ended, 60));
		Assert.NotNull (Drawn ("勝　利"));
		Vector3 goal = GameObject.Find ("Goal").transform.position, key = GameObject.Find ("keyShip").transform.position;
		Assert.True ((goal - key).magnitude < 3.5f);
	}
}
