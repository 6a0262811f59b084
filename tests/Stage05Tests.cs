/*
 * Plays stage 5 to its end through the remote's four-button code and checks a wrong code, a
 * cleared entry and a dropped part entry. Each test loads the scene, feeds commands with Do and
 * Keys, and reads printed lines. Keys builds one tap command per button number.
 */
using UnityEngine;

public class Stage05Tests : GameTest {
	[Fact]
	public void PlaysThroughToStage06() {
		Load("Stage05");
		Do("GetTextWindow.OnClose", "StageBehavior.OnBgUpShow エンジンの箱", "Bg05.OnBoxCoverSwitch true", "OnGetChip", "GetTextWindow.OnClose",
			"GetUpScreen.Close", "GetToolBar.Bottombar.back.OnClick", "OnGetCable", "GetTextWindow.OnClose", "GetUpScreen.Close",
			"OnGetSmartglass", "GetTextWindow.OnClose", "GetItem.OnSlot 0", "OnSmartGlass", "OnSmartGlass", "GetTextWindow.OnClose", "GetUpScreen.Close",
			"GetToolBar.Bottombar.back.OnClick", "OnUseCable", "GetItem.OnSlot 0", "OnUseCable", "GetTextWindow.OnClose",
			"StageBehavior.OnBgUpShow 廊下のパネル", "GetItem.OnSlot 0", "OnUseSmartGlass", "GetTextWindow.OnClose", "GetToolBar.Bottombar.back.OnClick",
			"OnYumekichiFoot", "OnGetSmartRemocon", "GetTextWindow.OnClose", "GetItem.OnSlot 1", "GetItem.OnSlot 1", "StageBehavior.OnItemUpShow リモコン画面");
		// The remote's code is 4, 3, 5, 1.
		Do(Keys("remoconlock.OnButtonTap", 4, 3, 5, 1));
		Do("GetUpScreen.Close", "GetToolBar.Bottombar.back.OnClick", "GetToolBar.Bottombar.back.OnClick", "GetToolBar.Bottombar.LeftArrow.OnClick",
			"GetItem.OnSlot 1", "OnUseRemocon");
		// The text is passed as the message, so a failure names the line that was never printed.
		Assert.All(new[] { "翻訳チップをスマートグラスにはめた！", "通信機械の画面がついた！", "文字が読めるようになった！", "label: ゆめきちの足",
			"sound: panel_succes", "animation: door_anima st5_open" }, t => Assert.True(Printed(t), t));
		Do("DoorOpenAnimaFinish", "GetTextWindow.OnClose");
		Assert.Equal("Stage06", Scene);
	}

	[Fact]
	public void WrongRemoteCodeShowsErrorAndClearsEntry() {
		Load("Stage05");
		Do("GetTextWindow.OnClose", "OnGetSmartRemocon", "GetTextWindow.OnClose", "StageBehavior.OnItemUpShow リモコン画面");
		Do(Keys("remoconlock.OnButtonTap", 1, 2, 3));
		// The fourth wrong tap runs alone, so the error mark can be queried before the engine goes
		// idle.
		Player.Execute("remoconlock.OnButtonTap 4");
		Player.Execute("remocon_ng.IsActive");
		Assert.Equal("remocon_ng.IsActive = true", Engine.Lines[^1]);
		Assert.True(Printed("違うみたいだ。"));
		Engine.RunUntilIdle();
		Do("remocon_ng.IsActive", "GetTextWindow.OnClose");
		// The window close follows the query in the same Do, so the query's answer is the line
		// before last.
		Assert.Equal("remocon_ng.IsActive = false", Engine.Lines[^2]);
		// a part entry is dropped when the remote's screen closes
		Do(Keys("remoconlock.OnButtonTap", 4, 3));
		Do("GetUpScreen.Close", "StageBehavior.OnItemUpShow リモコン画面");
		// If 4 and 3 had been kept, this entry would read 4, 3, 4, 3, 5, 1 and fail.
		Do(Keys("remoconlock.OnButtonTap", 4, 3, 5, 1));
		Assert.True(Printed("sound: panel_succes"));
	}
}
