/*
 * Plays the opening and ending scenes by closing text windows, and checks the objects shown, the
 * review flag, the URLs and the scene reached.
 */
using UnityEngine;

public class OpeningEndingTests : GameTest {
	[Fact]
	public void OpeningPlaysToStage01() {
		Load("OP");
		// After three lines bgs[5] is hidden and bgs[0] shown; thirteen more closes end the story
		// in Stage01.
		Do("textwindow.OnClose", "textwindow.OnClose", "textwindow.OnClose", "bgs[5].activeSelf", "bgs[0].activeSelf");
		Assert.True(Printed("bgs[5].activeSelf = false") && Printed("bgs[0].activeSelf = true"));
		Do(Enumerable.Repeat("textwindow.OnClose", 13).ToArray());
		Assert.True(Printed("いっしょにこの船から脱出しましょう！"));
		Assert.Equal("Stage01", Scene);
	}

	// ed1-ed3, then the story waits until the rocket animation ends
	void PlayToGui() {
		Load("ED");
		Do("textwindow.OnClose", "wait 3", "textwindow.OnClose", "textwindow.OnClose", "gui.gameObject.activeSelf");
		Assert.True(Printed("gui.gameObject.activeSelf = false"));
		// Turning ship off ends the wait, after which labels[2] and gui appear.
		Do("ship.enabled = false", "labels[2].enabled", "gui.gameObject.activeSelf");
		Assert.True(Printed("labels[2].enabled = true") && Printed("gui.gameObject.activeSelf = true"));
	}

	[Fact]
	public void EndingReviewThenHome() {
		PlayToGui();
		Do("OnReview", "OnMail");
		// Review saves レビュー as 1 and sets the ad exclusion, and OnNotReview then goes Home.
		Assert.Equal(1, PlayerPrefs.GetInt("レビュー"));
		Assert.True(AdInterstitial.IsExclusion);
		Assert.True(Printed("url: https://apps.example/review") && Printed("url: mailto:support@games.example?subject=android%201.0.1%20"));
		Do("OnNotReview");
		Assert.Equal("Home", Scene);
	}

	[Fact]
	public void EndingToSelect() {
		PlayToGui();
		Do("OnSelect");
		Assert.Equal("Select", Scene);
	}
}
