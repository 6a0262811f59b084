/*
 * Plays stage 7 to its end through the left PC's five-button code and checks that a wrong code
 * shows an error and is cleared. Code pairs every screen press with the end of its mask animation.
 * The error test reads the PC component's IsAnswer directly once the right code is entered.
 */
using UnityEngine;

public class Stage07Tests : GameTest {
	// the left PC's buttons pressed, each press ending its mask animation
	static string[] Code(params int[] keys) => keys.SelectMany(k => new[] { "leftpc.OnScreen " + k, "leftpc.MaskAnimaFinish" }).ToArray();

	[Fact]
	public void PlaysThroughToStage08() {
		Load("Stage07");
		Do("GetTextWindow.OnClose", "StageBehavior.OnBgUpShow 重力制御室の左のPCアップ", "OnGetDriver", "GetTextWindow.OnClose", "GetToolBar.Bottombar.back.OnClick",
			"OnDriverSwitch 1", "GetUpScreen.Close", "GetItem.OnSlot 0", "OnStrageScrew 0", "OnStrageScrew 1",
			"GetItem.OnSlot 0", "OnDriverSwitch 0", "GetUpScreen.Close", "OnStrageScrew 2", "OnStrageScrew 3", "GetTextWindow.OnClose",
			"OnGetKeybord", "OnKeybord 0", "GetTextWindow.OnClose", "GetUpScreen.Close", "GetItem.OnSlot 0", "OnLeftPC_UseKeybord", "GetTextWindow.OnClose",
			"StageBehavior.OnBgUpShow 重力制御室の左のPCアップ");
		// The code is 0, 2, 0, 3, 1.
		Do(Code(0, 2, 0, 3, 1));
		Do("OnLeftPC_Button 1", "GravityEffectTweenFinish", "GetTextWindow.OnClose", "OnStrageContents", "EventLockRelease",
			"OnGetLaserGun", "GetTextWindow.OnClose", "GetUpScreen.Close", "GetToolBar.Bottombar.back.OnClick", "OnMainShaft",
			"GetItem.OnSlot 0", "OnShaftDoor", "OnShaftDoor", "ShaftDoorOpenAnimaFinish", "GetTextWindow.OnClose");
		// the storage opened, the keyboard lit the PC, the code took, the laser cut the chain
		Assert.True(Printed("sound: autoarm") && Printed("キーボードを置いたらPCがついた") && Printed("sound: panel_succes") && Printed("sound: beam"));
		Assert.Equal("Stage08", Scene);
	}

	[Fact]
	public void WrongLeftPCCodeShowsErrorThenStartsOver() {
		Load("Stage07");
		Do("GetTextWindow.OnClose", "StageBehavior.OnBgUpShow 重力制御室の左のPCアップ");
		Do(Code(0, 2, 0, 3));
		// The fifth press is wrong, and its mask animation ends through Player.Execute so the
		// error can be queried at once.
		Do("leftpc.OnScreen 0");
		Player.Execute("leftpc.MaskAnimaFinish");
		Player.Execute("leftpc_error.activeSelf");
		Assert.True(Printed("leftpc_error.activeSelf = true") && Printed("違うみたいだ。"));
		Engine.RunUntilIdle();
		Do("GetTextWindow.OnClose", "leftpc_error.activeSelf");
		Assert.True(Printed("leftpc_error.activeSelf = false"));
		// the entry was cleared: the right code now takes
		Do(Code(0, 2, 0, 3, 1));
		// IsAnswer is read straight from the PC component under the stage's root object.
		Assert.True(Root<Stage07>().GetComponentInChildren<St7_LeftPC>().IsAnswer);
	}
}
