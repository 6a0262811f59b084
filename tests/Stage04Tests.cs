using UnityEngine;

public class Stage04Tests : GameTest {
	static readonly string[] ToDoorLock = { "StageBehavior.OnBg04Move", "StageBehavior.OnBgUpShow 廊下のドアロック" };
	/// <summary>
	/// Turns the button numbers into tap commands, keeping their order.
	/// </summary>
	static string[] Taps(params int[] buttons) => buttons.Select(b => "panellock.OnButtonTap " + b).ToArray();

	[Fact]
	public void PlaysThroughToStage05() {
		Load("Stage04");
		Do("GetTextWindow.OnClose", "OnGetDrone", "GetTextWindow.OnClose", "GetUpScreen.Close", "OnGetDroneDesine", "GetTextWindow.OnClose",
			"GetUpScreen.Close", "GetItem.OnSlot 1", "OnUseCard", "On3DPrinterAnimaFinish", "GetTextWindow.OnClose",
			"OnGetPropeller", "GetTextWindow.OnClose", "GetUpScreen.Close", "GetItem.OnSlot 1", "OnDrone", "GetUpScreen.Close",
			"GetItem.OnSlot 0", "OnGetLight", "DroneAnimaFinish", "GetTextWindow.OnClose", "GetUpScreen.Close",
			"GetItem.OnSlot 0", "StageBehavior.OnBgUpShow 整備室のガラス窓", "OnGlass", "GetTextWindow.OnClose", "GetToolBar.Bottombar.back.OnClick");
		Assert.True(Printed("光を当てたら数字が浮かび上がった！"));
		Do(ToDoorLock);
		// The code is 1, 3, 2, 3, 1, with five taps in all.
		Do(Taps(1, 3, 2, 3, 1));
		Do("DoorOpenAnimaFinish", "GetTextWindow.OnClose");
		Assert.Equal("Stage05", Scene);
	}

	[Fact]
	public void WrongPanelCodeShowsErrorThenClearsIt() {
		Load("Stage04");
		Do("GetTextWindow.OnClose");
		Do(ToDoorLock);
		Do(Taps(1, 3, 2, 3));
		// The wrong fifth tap runs through Player.Execute with a single Frame rather than Do. This
		// lets the error mark be caught while it is still shown.
		Player.Execute("panellock.OnButtonTap 2");
		Engine.Frame();
		Player.Execute("panel_states[1].activeSelf");
		// Engine.Lines[^1] is the last printed line, which here is the answer to the query just
		// before it.
		Assert.Equal("panel_states[1].activeSelf = true", Engine.Lines[^1]);	// the error mark
		Assert.True(Printed("違うみたいだ。"));
		// Once the engine runs to idle, the error display has finished and the mark must be off
		// again.
		Engine.RunUntilIdle();
		Player.Execute("panel_states[1].activeSelf");
		Assert.Equal("panel_states[1].activeSelf = false", Engine.Lines[^1]);
		// the entry was cleared: the code alone now opens
		Do("GetTextWindow.OnClose");
		// If the wrong entry had been kept, these taps would follow it and fail to open the lock.
		Do(Taps(1, 3, 2, 3, 1));
		Assert.True(Printed("panel_succes"));
	}
}
