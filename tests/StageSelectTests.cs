/// <summary>
/// Checks the stage-select screen: invalid stage numbers are ignored, a valid one loads its scene,
/// and Home returns to the home scene.
/// </summary>
public class StageSelectTests : GameTest {
	// only 1-8 are stages
	[Fact]
	public void PicksAStage() {
		Load("Home");
		// Stages 9 and 0 must not change the scene, so only 3 loads its stage.
		Do("OnStageSelect", "OnStage 9", "OnStage 0", "OnStage 3");
		Assert.Equal("Stage03", Scene);
	}

	[Fact]
	public void GoesHome() {
		Load("Select");
		// Starting from the Select scene, OnHome must go back to Home.
		Do("OnHome");
		Assert.Equal("Home", Scene);
	}
}
