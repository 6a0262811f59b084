/*
 * Plays Stage02 through, and checks that a failed password gives the memory card back.
 */
using StageExtension;
using UI;
using UnityEngine;

public class Stage02Tests : GameTest {
	/// <summary>
	/// The item name of the card with no data, which returns to the slot after a failed entry.
	/// </summary>
	const string Blank = "メモリーカード(データ無し)";

	[Fact]
	public void PlaysThroughToStage03() {
		Load("Stage02");
		// The password is typed as dOwN, so mixed case is accepted.
		Do("GetTextWindow.OnClose", "GetToolBar.Bottombar.back.OnClick", "StageBehavior.OnBgUpShow 自室のPC", "OnGetMemoryCard", "GetTextWindow.OnClose",
			"GetUpScreen.Close", "GetItem.OnSlot 0", "OnPC_MemoryCard", "GetTextWindow.OnClose", "pclock.OnInput dOwN", "PCCoverOpenFinish",
			"GetTextWindow.OnClose", "OnPC_MemoryCard", "GetUpScreen.Close", "GetToolBar.Bottombar.back.OnClick", "StageBehavior.OnBg02Move",
			"GetToolBar.Bottombar.RightArrow.OnClick", "GetItem.OnSlot 0", "OnLadderLock", "GetTextWindow.OnClose");
		Assert.True(Printed("はしごで上に行けますね"));
		Do("GetTextWindow.OnClose");
		Assert.Equal("Stage03", Scene);
	}

	// a typed wrong word and a closed entry (empty value) both give the error line and return the card
	[Fact]
	public void WrongOrClosedPasswordReturnsTheCard() {
		Load("Stage02");
		var s = Root<Stage02>();
		var pclock = s.GetComponentInChildren<UIInputUGUI>(true);
		var memorys = F<BgObjEventList>(s, "memorys");
		Do("GetTextWindow.OnClose", "OnGetMemoryCard", "GetTextWindow.OnClose", "GetUpScreen.Close", "GetItem.OnSlot 0", "OnPC_MemoryCard", "GetTextWindow.OnClose");
		// A wrong word and a closed entry end the same way: the input and the card render hide,
		// the toolbar is free, and the slot again holds Blank for the next try.
		foreach(string end in new[] { "pclock.OnInput up", "pclock.OnClose" }) {
			Assert.True(pclock.IsActive && memorys[1].IsRender);
			Do(end, "GetTextWindow.OnClose");
			Assert.False(pclock.IsActive || memorys[1].IsRender || s.GetToolBar.IsLock(ToolBarType.All));
			Do("GetItem.OnSlot 0");
			Assert.Equal(Blank, s.GetItem.SelectedItem);
			Do("OnPC_MemoryCard");
		}
		// Two failures give two error lines, and the cover never opens.
		Assert.Equal(2, Engine.Lines.Count(l => l.Contains("違うみたいだ。")));
		Assert.False(Printed("cover-open"));
	}
}
