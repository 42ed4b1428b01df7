/*
 * Checks the title and stage screens by clicking them. The start click on the title sets the stage
 * number back to 1, keeps a StageNumber clone and moves to StageScene. The stage arrows then step
 * between 1 and the ClearedStage value plus one, and never past 15.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	[Fact]
	public void TitleStartOpensStageScreenAtStageOne () {
		// Starting from 7 lets the later check for 1 show that the start click resets the number.
		StageNumber.stageNumber = 7;
		Engine.Load ("TitleScene");
		// The stub AudioSource prints every sound it plays as "sound: " and the clip name, so the
		// captured output shows the title playing its clip once the scene is reloaded.
		Assert.Contains ("sound: audioClip", Output ("wait 0"));
		Run ("click 960 950");
		Assert.Equal ("StageScene", Engine.SceneName);
		Assert.Equal (1, StageNumber.stageNumber);
		Assert.NotNull (Drawn ("STAGE1"));
		Assert.NotNull (Drawn ("HighScore : 0"));
		Assert.NotNull (GameObject.Find ("StageNumber(Clone)"));
	}

	[Fact]
	public void StageStepsStayWithinClearedStagePlusOne () {
		PlayerPrefs.SetInt ("ClearedStage", 2);
		// Stage 2 shows this saved score, and stage 1, with no score1 key, shows 0.
		PlayerPrefs.SetInt ("score2", 450);
		Run ("click 960 950", "click 1700 600");
		Assert.NotNull (Drawn ("STAGE2"));
		Assert.NotNull (Drawn ("HighScore : 450"));
		Assert.NotNull (Drawn ("captureTexture"));
		// With ClearedStage 2 the highest open stage is 3, so the second of these clicks leaves
		// STAGE3 showing.
		Run ("click 1700 600", "click 1700 600");
		Assert.NotNull (Drawn ("STAGE3"));
		Assert.NotNull (Drawn ("protectionTexture"));
		for (int i = 0; i < 4; i++) Run ("click 100 600");
		Assert.NotNull (Drawn ("STAGE1"));
		Assert.NotNull (Drawn ("HighScore : 0"));
	}

	[Fact]
	public void StageStepsStopAtFifteen () {
		PlayerPrefs.SetInt ("ClearedStage", 15);
		Run ("click 960 950");
		// Sixteen right clicks from stage 1 would reach 17, and ClearedStage plus one allows 16,
		// yet the screen stops at STAGE15.
		for (int i = 0; i < 16; i++) Run ("click 1700 600");
		Assert.NotNull (Drawn ("STAGE15"));
	}
}
