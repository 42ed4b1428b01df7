/*
 * Checks the strategy screen reached from the title. It covers each stage's budget, background and
 * default placement, and the unit menu that grows with cleared stages. It also covers placing
 * units by clicking the field while the money lasts, the clear, back and start buttons, and camera
 * panning and zoom. The first test checks which objects carry over into TacticsScene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StrategyTests : GameTest {
	[Fact]
	public void SetUpKeepsBackgroundPlacementAndCameraForTheBattle () {
		// Set beforehand so the next assertion shows that entering the strategy screen clears it.
		EnemyUnit.endGame = true;
		ToStrategy ();
		Assert.False (EnemyUnit.endGame);
		Assert.Equal ("StrategyScene", Engine.SceneName);
		Assert.Equal ("universeTexture1", GameObject.Find ("BackgroundPrefab").renderer.material.mainTexture.name);
		Assert.NotNull (GameObject.Find ("PlacementArea(Clone)"));
		Assert.Equal (150, Money ());
		Run ("click 100 200", "click 1280 800", "click 1700 1000");
		Assert.Equal ("TacticsScene", Engine.SceneName);
		// These objects must survive the load of TacticsScene, while the placement area must not.
		foreach (string kept in new[] { "BackgroundPrefab", "MainCameraPrefab", "PlayerUnitManager", "PlayerDefaultPlacement(Clone)" }) {
			Assert.NotNull (GameObject.Find (kept));
		}
		Assert.Null (GameObject.Find ("PlacementArea(Clone)"));
	}

	[Fact]
	public void StageBudgetAndOwnPlacement () {
		// Stage 4's budget is 200, it has its own placement object and no background texture,
		// while stage 15 gives 1500 and the default placement.
		ToStrategy (4, 3);
		Assert.Equal (200, Money ());
		Assert.NotNull (GameObject.Find ("PlayerDefaultPlacement4(Clone)"));
		Assert.Null (GameObject.Find ("BackgroundPrefab").renderer.material.mainTexture);
		// Resetting and starting again gives the second case the same fresh title screen that the
		// constructor gives each test.
		Engine.Reset ();
		Program.Start ();
		ToStrategy (15, 14);
		Assert.Equal (1500, Money ());
		Assert.NotNull (GameObject.Find ("PlayerDefaultPlacement(Clone)"));
	}

	[Fact]
	public void MenuShowsUnitsOnceTheirStageIsCleared () {
		ToStrategy ();
		Assert.NotNull (Drawn ("￥30"));
		Assert.Null (Drawn ("cheapTexture"));
		Run ("click 100 200");
		// Choosing the first unit puts the selection marker at y = 108.
		Assert.Equal (108, Drawn ("selectedTexture").rect.y);
		Run ("click 480 50");
		Assert.NotNull (Drawn ("warshipSelectedTexture"));
		Assert.Null (Drawn ("standardTexture"));
		// After the tab click at 480 50, the marker sits 243 pixels higher, at -135.
		Assert.Equal (-243 + 108, Drawn ("selectedTexture").rect.y);
		Engine.Reset ();
		Program.Start ();
		ToStrategy (1, 12);
		// With 12 stages cleared, all seven prices of the first tab must show, and then seven more
		// on the second tab.
		string[] ships = { "￥30", "￥50", "￥40", "￥10", "￥70", "￥60", "￥100" };
		Assert.All (ships, cost => Assert.NotNull (Drawn (cost)));
		Run ("click 480 50");
		string[] fortresses = { "￥120", "￥170", "￥200", "￥80", "￥300", "￥180", "￥350" };
		Assert.All (fortresses, cost => Assert.NotNull (Drawn (cost)));
		Assert.Equal (8, Engine.Drawn.Count (d => d.kind == "Button" && d.rect.y >= 108 && d.rect.x < 640));
	}

	[Fact]
	public void ClickInFieldPlacesSelectedUnitWhileMoneyLasts () {
		ToStrategy ();
		// Clicking the field before any unit is chosen places nothing.
		Run ("click 1280 800");
		Assert.Equal (0, ChildCount ("PlayerUnitManager"));
		Run ("click 100 200", "click 1280 800");
		Transform placed = GameObject.Find ("PlayerUnitManager").transform.GetChild (0);
		Assert.Equal ("standardShip(Clone)", placed.name);
		Assert.Equal (0f, placed.position.y);
		Assert.InRange (placed.position.x, 9f, 11f);
		// The standard ship costs 30, so the budget falls from 150 to 120.
		Assert.Equal (120, Money ());
		// A click at x = 600 adds no unit.
		Run ("click 600 800");
		Assert.Equal (1, ChildCount ("PlayerUnitManager"));
		// Only four more ships are affordable: 120 / 30 = 4. The fifth click is refused, leaving 5
		// ships and 0 money.
		for (int i = 0; i < 5; i++) Run ("click 1280 700");
		Assert.Equal (0, Money ());
		Assert.Equal (5, ChildCount ("PlayerUnitManager"));
	}

	[Fact]
	public void ClearBackAndStartButtons () {
		ToStrategy ();
		// Start with no units placed keeps the game on StrategyScene.
		Run ("click 1700 1000");
		Assert.Equal ("StrategyScene", Engine.SceneName);
		// The clear button removes the placed ship and gives its 30 back.
		Run ("click 100 200", "click 1280 800", "click 800 1000");
		Assert.Equal (150, Money ());
		Assert.Equal (0, ChildCount ("PlayerUnitManager"));
		Run ("click 1280 800", "click 1200 1000");
		Assert.Equal ("StageScene", Engine.SceneName);
		// Going back to StageScene removes the objects that would have carried into the battle,
		// including the placed ship.
		foreach (string removed in new[] { "BackgroundPrefab", "MainCameraPrefab", "PlayerUnitManager", "PlayerDefaultPlacement(Clone)", "standardShip(Clone)" }) {
			Assert.Null (GameObject.Find (removed));
		}
	}

	[Fact]
	public void CameraPansInRealTimeAndZoomsWithinLimits () {
		ToStrategy ();
		Transform camera = GameObject.Find ("MainCameraPrefab").transform;
		Run ("key w 1");
		Assert.InRange (camera.position.z, 29.4f, 30.6f);
		// At half time scale the d key still pans about 30 units in one second, so panning follows
		// real time.
		Time.timeScale = 0.5f;
		Run ("key d 1");
		Assert.InRange (camera.position.x, 29.4f, 30.6f);
		Time.timeScale = 1f;
		Run ("scroll 1");
		Assert.Equal (20f, camera.position.y, 3);
		// One scroll brings y to 20, further scrolls stop at 10, and eight scrolls the other way
		// stop at 50.
		for (int i = 0; i < 5; i++) Run ("scroll 1");
		Assert.Equal (10f, camera.position.y, 3);
		for (int i = 0; i < 8; i++) Run ("scroll -1");
		Assert.Equal (50f, camera.position.y, 3);
	}
}
