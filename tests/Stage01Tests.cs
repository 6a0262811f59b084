/*
 * Plays Stage01 to its end, and checks that a wrong door code shows an error and then lets the
 * right code in.
 */
using EscapeSystem;
using UnityEngine;

public class Stage01Tests : GameTest {
	/// <summary>
	/// For example, Dial(0, 5) gives five presses on radiolock key 0.
	/// </summary>
	static string[] Dial(int button, int times) => Enumerable.Repeat("radiolock.OnButtonKey " + button, times).ToArray();

	[Fact]
	public void PlaysThroughToStage02() {
		Load("Stage01");
		Do("GetTextWindow.OnClose", "OnGetDevice", "GetUpScreen.Close", "GetItem.OnSlot 0", "OnDigitalClock", "GlassTweenFinish", "GetTextWindow.OnClose",
			"OnGetRadio", "GetUpScreen.Close", "GetItem.OnSlot 0", "OnYumekichiBody", "OnYumekichiBody");
		// Keys 0, 1 and 2 are pressed 5, 9 and 6 times; the received-code line follows, and the
		// door code is then entered as 7, 2, 3.
		Do(Dial(0, 5).Concat(Dial(1, 9)).Concat(Dial(2, 6)).ToArray());
		Assert.True(Printed("扉の暗証番号を受信しました"));
		Do("GetTextWindow.OnClose", "StageBehavior.OnBgUpShow 自室のドアロック", "doorlock.OnButton 7", "doorlock.OnButton 2", "doorlock.OnButton 3",
			"GetTextWindow.OnClose", "OnDoor", "DoorAnimaFinish", "GetTextWindow.OnClose");
		Assert.Equal("Stage02", Scene);
	}

	[Fact]
	public void WrongDoorCodeShowsErrorThenClearsIt() {
		Load("Stage01");
		Do("GetTextWindow.OnClose", "StageBehavior.OnBgUpShow 自室のドアロック", "doorlock.OnButton 1", "doorlock.OnButton 1");
		// The third wrong digit is advanced by one frame only, so the error object can be seen
		// before it clears.
		Player.Execute("doorlock.OnButton 1");
		Engine.Frame();
		var err = F<BgObjEvent>(Root<Stage01>(), "doorlock_err");
		Assert.True(err.IsActive);
		Assert.True(Printed("違うみたいだ。"));
		Engine.RunUntilIdle();
		Assert.False(err.IsActive);
		// the entry was cleared: the right code now opens
		Do("doorlock.OnButton 7", "doorlock.OnButton 2", "doorlock.OnButton 3");
		Assert.True(Printed("開いた！"));
	}
}
