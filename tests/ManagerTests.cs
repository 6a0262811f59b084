/*
 * Begin loads Stage01 and dismisses its opening line so input is free. The tests then run commands
 * and read state through S, the Stage01 root, and Bar, its bottom bar.
 */
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// the stage manager and its parts, through Stage01
public class ManagerTests : GameTest {
	Stage01 S => Root<Stage01>();
	UIBottombar Bar => S.GetToolBar.Bottombar;

	void Begin() {
		Load("Stage01");
		Do("GetTextWindow.OnClose");
	}

	[Fact]
	public void StartFadesInShowsTheLineAndGivesInputBack() {
		Load("Stage01");
		Assert.True(Printed("CameraFade Out"));
		Assert.True(Printed("「まずはこの部屋から出ましょう！」"));
		// Until the opening line is closed, the text window, the event lock and the full toolbar
		// lock all hold; closing it releases every one.
		Assert.True(S.GetTextWindow.IsActive && S.IsEventLock && S.GetToolBar.IsLock(ToolBarType.All));
		Do("GetTextWindow.OnClose");
		Assert.False(S.GetTextWindow.IsActive || S.IsEventLock || S.GetToolBar.IsLock(ToolBarType.All) || S.GetToolBar.IsLock(ToolBarType.Bottom));
	}

	[Fact]
	public void StartShowsTheStageNumber() {
		Load("Stage01");
		var prison = F<PrisonEffect>(S, "prison");
		var ids = F<List<Image>>(prison, "stageid");
		var numbers = F<List<Sprite>>(prison, "numbers");
		Assert.Same(numbers[1], ids[0].sprite);
		Assert.Same(numbers[0], ids[1].sprite);
	}

	[Fact]
	public void BottomBarMovesBetweenRoomsAndShowsAsTheRoomsSay() {
		Begin();
		// From 通路 the bar offers back and right. Back returns to 自室 with no buttons, right goes to
		// 食堂 with only left, and left comes back with a fade-in.
		Do("StageBehavior.OnBg02Move");
		Assert.Equal("通路", S.GetBgObj.GetBgTag);
		Assert.True(Bar.back.IsActive && !Bar.LeftArrow.IsActive && Bar.RightArrow.IsActive);
		Do("GetToolBar.Bottombar.back.OnClick");
		Assert.Equal("自室", S.GetBgObj.GetBgTag);
		Assert.False(Bar.back.IsActive || Bar.LeftArrow.IsActive || Bar.RightArrow.IsActive);
		Do("StageBehavior.OnBg02Move", "GetToolBar.Bottombar.RightArrow.OnClick");
		Assert.Equal("食堂", S.GetBgObj.GetBgTag);
		Assert.True(!Bar.back.IsActive && Bar.LeftArrow.IsActive && !Bar.RightArrow.IsActive);
		Do("GetToolBar.Bottombar.LeftArrow.OnClick");
		Assert.Equal("通路", S.GetBgObj.GetBgTag);
		Assert.True(Printed("CameraFade In"));
	}

	[Fact]
	public void CloseUpOpensRaisesItsEventAndBackClosesIt() {
		Begin();
		Do("StageBehavior.OnBg02Move");
		string shown = null;
		S.OnBgShowEvent += tag => shown = tag;
		Do("StageBehavior.OnBgUpShow 通路の地下ドア");
		Assert.Equal("通路の地下ドア", shown);
		// While the close-up is up, back is shown and the right arrow hidden; back closes it and
		// restores the arrow for 通路.
		Assert.True(S.IsBgUp && Bar.back.IsActive && !Bar.RightArrow.IsActive);
		Do("GetToolBar.Bottombar.back.OnClick");
		Assert.False(S.IsBgUp);
		Assert.Equal("通路", S.GetBgObj.GetBgTag);
		Assert.True(Bar.RightArrow.IsActive);
	}

	[Fact]
	public void ClosingACloseUpResetsYumekichi() {
		Begin();
		// Talking to ゆめきち leaves the face animator in once_talk, and closing the close-up resets
		// it to wait.
		Do("StageBehavior.EventExecute ゆめきち", "StageBehavior.OnBgUpShow 自室のドアロック");
		var face = F<Animator>(S.GetComponent<StageBehavior>().yumekichi, "face");
		Assert.Equal("once_talk", face.State);
		Do("GetToolBar.Bottombar.back.OnClick");
		Assert.Equal("wait", face.State);
	}

	[Fact]
	public void ItemIsGotSelectedShownAndUsed() {
		Begin();
		// The device goes to slot 0. The first tap on the slot only selects it, a second tap shows
		// its close-up, and once the item is used the slot selects nothing.
		Do("OnGetDevice", "GetUpScreen.Close");
		Assert.True(Printed("0:ウェアラブルデバイス"));
		Do("GetItem.OnSlot 0");
		Assert.Equal("ウェアラブルデバイス", S.GetItem.SelectedItem);
		Assert.False(S.GetUpScreen.IsActive);
		Do("GetItem.OnSlot 0");
		Assert.Equal("ウェアラブルデバイス", S.GetUpScreen.GetUpObjTag);
		Do("GetUpScreen.Close", "GetItem.ItemUsed ウェアラブルデバイス", "GetItem.OnSlot 0");
		Assert.Equal("", S.GetItem.SelectedItem);
	}

	[Fact]
	public void TweenPlayEndsInItsFinishEvent() {
		Begin();
		var glass = F<SpriteGroupTweenAlpha>(S, "glass_fm");
		// The finish listener is added by hand so that the tween run by OnDigitalClock ends in
		// GlassTweenFinish and prints the clock line.
		F<UnityEvent>(glass, "onfinish").AddListener(S.GlassTweenFinish);
		Do("OnGetDevice", "GetUpScreen.Close", "GetItem.OnSlot 0", "OnDigitalClock");
		Assert.True(Printed("デバイスで時計に隠れた数字が見えた！"));
	}

	[Fact]
	public void ClearRecordsItAndMovesToTheNextStage() {
		Begin();
		// Finishing the door animation and its line clears stage 1, saves Stage01_clear as 1 and
		// loads Stage02.
		Do("DoorAnimaFinish", "GetTextWindow.OnClose");
		Assert.True(Printed("STAGE 1 CLEAR"));
		Assert.Equal(1, PlayerPrefs.GetInt("Stage01_clear"));
		Assert.Equal("Stage02", Scene);
	}
}
