/*
 * Checks the iTween example scene. The MoveSample object slides two units along x and back in a
 * loop of one-second legs after a short delay. The RotateSample object rocks a quarter turn about
 * x and back. The page shows an info label and an address button on the same row.
 */
using UnityEngine;
using Xunit;

public class SampleTests : GameTest {
	public SampleTests () {
		Run ("load SampleScene");
	}

	[Fact]
	public void MoveSampleSlidesTwoAlongXAndBack () {
		Transform moving = GameObject.Find ("MoveSample").transform;
		// After 0.05 seconds x is still exactly 0, so the slide has not begun yet.
		Run ("wait 0.05");
		Assert.Equal (0f, moving.position.x);
		Run ("wait 1.05");
		// Compared to two decimals, since frame steps rarely land exactly on the end.
		Assert.Equal (2f, moving.position.x, 2);
		Run ("wait 1");
		Assert.Equal (0f, moving.position.x, 2);
		Run ("wait 1");
		Assert.Equal (2f, moving.position.x, 2);
	}

	[Fact]
	public void RotateSampleRocksQuarterTurnAboutXAndBack () {
		Transform rocking = GameObject.Find ("RotateSample").transform;
		Run ("wait 0.35");
		Assert.Equal (0f, rocking.localEulerAngles.x);
		// After 1.4 seconds in all, the quarter turn is done, and the x angle reads 90 when
		// rounded to a whole degree.
		Run ("wait 1.05");
		Assert.Equal (90f, rocking.localEulerAngles.x, 0);
		Run ("wait 1");
		float back = rocking.localEulerAngles.x;
		// A return that overshoots slightly below zero reads just under 360, because wrap maps
		// -0.3° to 359.7°. Only values from 359.9995 upward become 0, hence the two ranges.
		Assert.True (back < 0.5f || back > 359.5f);
	}

	[Fact]
	public void SampleInfoButtonOpensItsAddress () {
		Assert.StartsWith ("iTween can spin", Engine.Drawn [0].text);
		Assert.Equal ("Label", Engine.Drawn [1].kind);
		GUI.Drawn button = Drawn ("http://itween.pixelplacement.com");
		Assert.Equal ("Button", button.kind);
		// The button is expected on the same row as the second label.
		Assert.Equal (Engine.Drawn [1].rect.y, button.rect.y);
		// The click lands 5 pixels inside the button's top-left corner.
		Assert.Contains ("open URL: http://itween.pixelplacement.com", Output ("click " + (button.rect.x + 5) + " " + (button.rect.y + 5)));
	}
}
