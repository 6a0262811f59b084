/// <summary>
/// Plays stage 3 to its end and checks that the food machine's levers react correctly to a wrong
/// entry and to a diagonal swipe. Each test loads the scene and feeds named commands through Do.
/// ToLevers brings play to the lever close-up, and Levers enters the answer. The tests then check
/// printed lines and the current scene. Key builds the door panel's presses.
/// </summary>
public class Stage03Tests : GameTest {
	/// <summary>
	/// Repeats one panel button's press times times, so one call moves that button by that many
	/// steps.
	/// </summary>
	static string[] Key(int button, int times) => Enumerable.Repeat("panellock.OnButtonKey " + button, times).ToArray();

	// from the start to the food machine's levers, the cloth wiped and the star button set
	static readonly string[] ToLevers = {
		"GetTextWindow.OnClose", "OnGetCloth", "GetTextWindow.OnClose", "GetUpScreen.Close", "GetItem.OnSlot 0", "OnUseCloth", "DirtAnimaFinish",
		"GetTextWindow.OnClose", "OnGetRemocon", "GetTextWindow.OnClose", "GetUpScreen.Close",
		"GetToolBar.Bottombar.back.OnClick", "GetToolBar.Bottombar.LeftArrow.OnClick", "GetToolBar.Bottombar.back.OnClick",
		"GetItem.OnSlot 0", "StageBehavior.EventExecute ゆめきち", "OnGetStar", "GetTextWindow.OnClose", "GetUpScreen.Close",
		"GetToolBar.Bottombar.back.OnClick", "StageBehavior.OnBg02Move", "GetToolBar.Bottombar.RightArrow.OnClick",
		"GetItem.OnSlot 0", "OnUseStar", "GetTextWindow.OnClose", "StageBehavior.OnBgUpShow 食堂のフードマシンのレバー",
	};
	/// <summary>
	/// The answer is levers 3, 1, 1, 3 in that order, and only OnOK submits it.
	/// </summary>
	static readonly string[] Levers = { "foodmachine.OnLever 3", "foodmachine.OnLever 1", "foodmachine.OnLever 1", "foodmachine.OnLever 3", "foodmachine.OnOK" };

	[Fact]
	public void PlaysThroughToStage04() {
		Load("Stage03");
		Do(ToLevers);
		Do(Levers);
		// The arm's animation only starts once the levers are accepted.
		Assert.True(Printed("arm_animas_0 start"));	// the wiped arm
		// The last command is a query, and its printed answer is checked next.
		Do("ArmAnimaFinish", "OnGetFood", "GetTextWindow.OnClose", "OnFoodCoverOpen",
			"OnOnigiri 0", "OnOnigiri 1", "OnOnigiri 2", "OnTakuan", "OnTakuan", "food_back.IsActive");
		Assert.True(Printed("food_back.IsActive = true"));
		Do("OnFoodSwitch", "OnGetCard", "GetTextWindow.OnClose", "GetUpScreen.Close", "StageBehavior.OnBgUpShow 食堂のドアロック",
			"St3_PanelCover.OnOpen", "GetItem.OnSlot 0", "OnUseCardKey panels[0]");
		// Button 0 is never pressed, and buttons 1, 2 and 3 get 4, 7 and 5 presses.
		Do(Key(1, 4).Concat(Key(2, 7)).Concat(Key(3, 5)).ToArray());	// 0-4-7-5
		Do("DoorOpenAnimaFinish", "GetTextWindow.OnClose");
		// The door's close-up and its closing text window come last, and only after both does the
		// scene change.
		Assert.Equal("Stage04", Scene);
	}

	[Fact]
	public void WrongLeversShowErrorAndStartOver() {
		Load("Stage03");
		Do(ToLevers);
		// Two wrong levers and OK are enough to count as a failed entry.
		Do("foodmachine.OnLever 0", "foodmachine.OnLever 2", "foodmachine.OnOK");
		Assert.True(Printed("違うみたいだ。"));
		Assert.False(Printed("autoarm"));
		// the entry was cleared: the answer alone now opens
		Do("GetTextWindow.OnClose");
		Do(Levers);
		Assert.True(Printed("sound: autoarm"));
	}

	[Fact]
	public void LeverPanelSurvivesDiagonalSwipe() {
		Load("Stage03");
		// The first swipe goes from (100,100) to (300,300), so it is diagonal and moves nothing.
		// The next two are flat, leftward for lever 3 and rightward for lever 1. The explicit 1
		// and 3 then complete 3, 1, 1, 3. The test passes only if the diagonal swipe added no
		// lever to the entry.
		Do("GetTextWindow.OnClose", "StageBehavior.OnBgUpShow 食堂のフードマシンのレバー",
			"touch 100 100", "foodmachine.OnLever", "touch 300 300", "foodmachine.OnLeverRelease",	// dropped
			"touch 500 100", "foodmachine.OnLever", "touch 300 100", "foodmachine.OnLeverRelease",	// ← 3, from its own start
			"touch 100 100", "foodmachine.OnLever", "touch 300 100", "foodmachine.OnLeverRelease",	// → 1
			"foodmachine.OnLever 1", "foodmachine.OnLever 3", "foodmachine.OnOK");
		Assert.True(Printed("sound: autoarm"));
	}
}
