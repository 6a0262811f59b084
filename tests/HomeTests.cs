/*
 * Drives the Home scene's buttons and checks the scene reached, the printed effects, the URLs
 * opened and the saved flags.
 */
using UI;
using UnityEngine;

public class HomeTests : GameTest {
	// first launch fades in by itself; back from Select the package closes to the title and the fade is released
	[Fact]
	public void StartsBothWays() {
		Load("Home");
		Assert.True(Printed("ad: escape banner") && Printed("animation: title show") && Printed("music: title"));
		// Going to Select and back leaves the game in Home with the close sound, and
		// uihome.OnStart afterwards still reaches OP.
		Do("OnStageSelect", "OnHome");
		Assert.Equal("Home", Scene);
		Assert.True(Printed("sound: btn_close"));
		Do("uihome.OnStart");
		Assert.Equal("OP", Scene);
	}

	[Fact]
	public void ContinueAndDialogGoToStage01() {
		// Each of the three buttons leads to Stage01. IsChara is true before every load and false
		// once the loop ends.
		foreach(string button in new[] { "OnContinue", "OnDialogYes", "OnDialogNo" }) {
			Assert.True(CharaSwitch.IsChara);
			Load("Home");
			Do(button);
			Assert.Equal("Stage01", Scene);
		}
		Assert.False(CharaSwitch.IsChara);
	}

	[Fact]
	public void UrlsAndBloom() {
		Load("Home");
		Do("uihome.OnMail", "uihome.OnPolicy", "OnOtherEscape", "BloomAnimaFinish", "bloom.threshold", "bloom.intensity");
		Assert.Contains("url: mailto:support@games.example?subject=android%201.0.1%20%E5%AE%87%E5%AE%99%E8%88%B9%E3%83%89%E3%83%AA%E3%83%BC%E3%83%A0%EF%BC%9A%E4%B8%8D%E5%85%B7%E5%90%88%E5%A0%B1%E5%91%8A", Engine.Lines);
		Assert.True(Printed("url: https://games.example/api/template/escape/privacypolicy.html") && Printed("url: https://apps.example/other"));
		Assert.True(Printed("bloom.threshold = 0.1") && Printed("bloom.intensity = 0.6"));
		// The title animation is printed twice: once on load and once more from the commands
		// above.
		Assert.Equal(2, Engine.Lines.Count(l => l == "animation: title show"));
	}

	// a second tap while the first one goes is refused
	[Fact]
	public void OneButtonAtATime() {
		Load("Home");
		// All three taps are issued before RunUntilIdle lets any finish, and only OnGameStart
		// takes effect.
		Player.Execute("OnGameStart");
		Player.Execute("OnStageSelect");
		Player.Execute("uihome.OnPolicy");
		Engine.RunUntilIdle();
		Assert.Equal("OP", Scene);
		Assert.False(Printed("url:"));
	}
}
