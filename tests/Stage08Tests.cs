using UI;
using UnityEngine;

public class Stage08Tests : GameTest {
	[Fact]
	public void PlaysThroughToEnding() {
		Load("Stage08");
		Do("GetTextWindow.OnClose", "OnGetRemocon", "GetTextWindow.OnClose", "GetUpScreen.Close",
			"GetToolBar.Bottombar.back.OnClick", "GetToolBar.Bottombar.back.OnClick", "GetItem.OnSlot 0", "GetItem.OnSlot 0", "OnRemoCon", "GetTextWindow.OnClose",
			"StageBehavior.OnBg02Move", "StageBehavior.OnBg09Move", "OnGetUSB", "GetTextWindow.OnClose", "GetUpScreen.Close",
			"GetItem.OnSlot 0", "OnRightPC_UseUSB", "DataCopyBarTweenFinish", "OnGetUSBData", "GetUpScreen.Close",
			"OnPanel", "panellock.OnInput セイコウ", "GetTextWindow.OnClose", "EarthTweenFinish", "GetTextWindow.OnClose",
			"OnJapan lines.sprites[0]", "GetTextWindow.OnClose");
		// the remote fired the beam in 自室, the USB copied
		Assert.True(Printed("sound: alien_beam") && Printed("sound: decision8"));
		Assert.Equal("ED", Scene);
	}

	[Fact]
	public void WrongPanelWordShowsErrorAndFreesTheBars() {
		Load("Stage08");
		Do("GetTextWindow.OnClose", "OnPanel", "panellock.OnInput シッパイ");
		var stage = Root<Stage08>();
		Assert.True(Printed("sound: panel_error") && Printed("違うみたいだ。"));
		Assert.False(stage.GetComponentInChildren<UIInputUGUI>(true).IsActive);
		Assert.False(stage.GetToolBar.IsLock(ToolBarType.All));
		Assert.False(Session.GetBool("st8_panel_ok"));
		Do("GetTextWindow.OnClose", "OnPanel");
		Assert.True(stage.GetComponentInChildren<UIInputUGUI>(true).IsActive);
	}

	// the entry ends with the typed word (each spelling the stage takes) or, closed, with an empty one
	[Fact]
	public void PanelEntryEndsWithTypedWordOrEmptyOnClose() {
		foreach(string word in new[] { "せいこう", "成功" }) {
			Engine.Lines.Clear();
			Load("Stage08");
			Do("GetTextWindow.OnClose", "OnPanel", "panellock.OnClose");
			Assert.True(Printed("違うみたいだ。"));
			Assert.False(Session.GetBool("st8_panel_ok"));
			Do("GetTextWindow.OnClose", "OnPanel", "panellock.OnInput " + word);
			Assert.True(Session.GetBool("st8_panel_ok"));
		}
	}

	// a flag left by an earlier play does not carry into a new start: the entry opens again
	[Fact]
	public void SecondPlayOpensThePanelEntryAgain() {
		Load("Stage08");
		Do("GetTextWindow.OnClose", "OnPanel", "panellock.OnInput セイコウ");
		Assert.True(Session.GetBool("st8_panel_ok"));
		Load("Stage08");
		Do("GetTextWindow.OnClose", "OnPanel");
		Assert.True(Root<Stage08>().GetComponentInChildren<UIInputUGUI>(true).IsActive);
	}
}
