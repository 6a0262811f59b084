using UnityEngine;

public class PlayerTests : GameTest {
	// Home with its fade and title music; an unknown path prints one line and the next command still runs
	[Fact]
	public void StartsHomeAndTakesCommands() {
		Load("Home");
		Assert.True(Printed("log: CameraFade Out") && Printed("music: title"));
		Player.Execute("nosuch.path 1");
		Engine.RunUntilIdle();
		Assert.Single(Engine.Lines, l => l.StartsWith("unknown:"));
		Player.Execute("OnStageSelect");
		Engine.RunUntilIdle();
		Assert.Equal("Select", Scene);
	}
}
