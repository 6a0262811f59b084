/*
 * Plays stage 6 to its end through the suitcase dials and the laser lock. It also checks that a
 * wrong seven-tap laser code shows an error mark and text, and that afterwards the right code
 * still works. Progress is checked through printed text, sounds, labels and animations, and at the
 * end through the scene name.
 */
using UnityEngine;

public class Stage06Tests : GameTest {
	[Fact]
	public void PlaysThroughToStage07() {
		Load("Stage06");
		Do("GetTextWindow.OnClose", "GetToolBar.Bottombar.back.OnClick", "OnGetSpeaker", "GetTextWindow.OnClose", "GetUpScreen.Close",
			"StageBehavior.OnBgUpShow 食堂のスピーカー", "GetItem.OnSlot 0", "OnUseSpeaker", "GetToolBar.Bottombar.back.OnClick",
			"OnGetMemo", "GetTextWindow.OnClose", "OnMemo", "GetUpScreen.Close", "StageBehavior.OnBg07Move", "OnSuitCase");
		Assert.True(Printed("label: 船外準備室のスーツケース"));	// the lock's close-up
		// the suitcase's dials to 3021
		Do("suitlock.OnButtonKey 0", "suitlock.OnButtonKey 0", "suitlock.OnButtonKey 0", "suitlock.OnButtonKey 2", "suitlock.OnButtonKey 2");
		// While the last dial is still off, the lock must not open.
		Assert.False(Printed("autodoor-open1"));
		// One press on button 3 sets the last dial to 1 and completes 3021, and the query confirms
		// the answer.
		Do("suitlock.OnButtonKey 3", "suitlock.IsAnswer");
		Assert.True(Printed("sound: autodoor-open1"));
		Assert.True(Printed("suitlock.IsAnswer = true"));
		Do("OnGetSuit", "GetTextWindow.OnClose", "HatchAnimaFinish", "GetTextWindow.OnClose", "GetTextWindow.OnClose", "GetTextWindow.OnClose",
			"Bg06TweenFinish", "ShaftTweenFinish", "GetTextWindow.OnClose", "GetToolBar.Bottombar.back.OnClick", "GetTextWindow.OnClose",
			"GetItem.OnSlot 1", "OnAnalyzer", "GetTextWindow.OnClose", "StageBehavior.OnBg07Move", "OnLaserLock");
		// The laser code has seven taps, ending on button 11.
		Do(Keys("laserlock.OnButtonTap", 4, 8, 9, 5, 6, 7, 11));
		Do("GetTextWindow.OnClose", "OnDoor");
		Assert.All(new[] { "メインシャフトが降りていく！", "通路のメインシャフトが降りています", "地球の映像が映った", "レーザーが消えた！", "animation: door st6_open" },
			t => Assert.True(Printed(t), t));
		Do("DoorOpenAnimaFinish", "GetTextWindow.OnClose");
		Assert.Equal("Stage07", Scene);
	}

	[Fact]
	public void WrongLaserCodeShowsErrorAndClearsEntry() {
		Load("Stage06");
		Do("GetTextWindow.OnClose", "OnLaserLock");
		// The wrong code also has seven taps, so the seventh one is what gets checked.
		Do(Keys("laserlock.OnButtonTap", 1, 2, 3, 4, 5, 6));
		Player.Execute("laserlock.OnButtonTap 7");
		Player.Execute("laserlock_states[1].activeSelf");
		Assert.Equal("laserlock_states[1].activeSelf = true", Engine.Lines[^1]);
		Assert.True(Printed("違うみたいだ。"));
		Engine.RunUntilIdle();
		Do("laserlock_states[1].activeSelf", "GetTextWindow.OnClose");
		// Because of the window close after the query, the answer is the line before last.
		Assert.Equal("laserlock_states[1].activeSelf = false", Engine.Lines[^2]);
		Do(Keys("laserlock.OnButtonTap", 4, 8, 9, 5, 6, 7, 11));
		Assert.True(Printed("レーザーが消えた！"));
	}
}
