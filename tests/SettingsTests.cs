/*
 * Adds volume and chara-switch components and checks how slider values reach the AudioController
 * categories and the PlayerPrefs keys.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

// The sound volume panel and its per-slider variant, the chara switch and its button in the stage UI.
public class SettingsTests : GameTest {
	[Fact]
	public void VolumesSavedByContentsLoadedByPanelSavedOnHide() {
		Load("Home");
		Do("add UGUIVolumeContents", "UGUIVolumeContents.soundtype = BGM", "UGUIVolumeContents.Volume = 0.3", "UGUIVolumeContents.OnChanged");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("bgm_volume"));
		Assert.Equal(0.3f, AudioController.GetCategoryVolume("BGM"));
		Do("add UGUISoundVolume", "UGUISoundVolume.Show", "UGUISoundVolume.se.value = 0.2", "UGUISoundVolume.OnSEVolChanged");
		var panel = Root<MonoBehaviour>().GetComponentInChildren<UGUISoundVolume>();
		// The panel's BGM slider shows the 0.3 saved by the contents, so Show loads from
		// PlayerPrefs.
		Assert.Equal(0.3f, F<Slider>(panel, "bgm").value);
		// The SE slider changes StageSE at once, but se_volume stays unsaved (the default 1) until
		// Hide saves it and turns the canvas off.
		Assert.Equal(0.2f, AudioController.GetCategoryVolume("StageSE"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("se_volume", 1f));
		Do("UGUISoundVolume.Hide");
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("se_volume"));
		Assert.False(F<Canvas>(panel, "self").enabled);
	}

	[Fact]
	public void CharaSwitchReadBeforeTheSceneAndToggledByItsButton() {
		// ischara is set to 0 before loading, so IsChara reads false, the sprite is gray and the
		// slider tween is idle.
		PlayerPrefs.SetInt("ischara", 0);
		Load("Stage01");
		Assert.False(CharaSwitch.IsChara);
		var button = Root<Stage01>().GetUIManager.GetComponent<UICharaSwitchButton>();
		var sprite = F<List<UI2DSprite>>(F<NGUIChildColor>(button, "charaswitch"), "childs")[0];
		Assert.Equal(Color.gray, sprite.color);
		Assert.False(F<TweenPosition>(button, "sliderbutton").enabled);
		Assert.True(Root<Stage01>().GetTextWindow.IsActive);
		// OnSwitch flips IsChara, saves 1, colors the sprite white, plays the slider tween and
		// closes the text window.
		Do("UICharaSwitchButton.OnSwitch");
		Assert.True(CharaSwitch.IsChara);
		Assert.Equal(1, PlayerPrefs.GetInt("ischara"));
		Assert.Equal(Color.white, sprite.color);
		Assert.True(Printed("tween: sliderbutton"));
		Assert.False(Root<Stage01>().GetTextWindow.IsActive);
	}
}
