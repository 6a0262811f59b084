/*
 * Each test loads a scene, drives components with Do command strings, reads private fields through
 * F, and checks state, events and printed lines. Placed gives the first component of a type found
 * under Root<MonoBehaviour>(), such as one made by an add command.
 */
using StageExtension;
using UnityEngine;

// Locks, the rooms' parts that reset as their close-up closes, the ningu drag, and the small UI parts.
public class ComponentTests : GameTest {
	static T Placed<T>() where T : Component => Root<MonoBehaviour>().GetComponentInChildren<T>();

	/// <summary>
	/// Sets interval 5 so that wait 5 ends the lock's pause. Each checked list is copied, so later
	/// changes to the passed list cannot alter what got holds.
	/// </summary>
	CountLock Lock(string buttontype, string inputtype, List<List<int>> got) {
		Load("Home");
		Do("add CountLock", "CountLock.interval = 5", "CountLock.buttontype = " + buttontype, "CountLock.inputtype = " + inputtype);
		CountLock l = Placed<CountLock>();
		l.OnCheck += v => got.Add(new List<int>(v));
		return l;
	}

	[Fact]
	public void CountLockPlainButtonsHighlightAndCheckEachPress() {
		var got = new List<List<int>>();
		CountLock l = Lock("NONE", "NONE", got);
		// With NONE types, one tap checks at once with [1], lights normals[1] and disables every
		// button until wait 5 turns the sprite off and re-enables them.
		Do("CountLock.OnButtonTap 1");
		Assert.All(F<Collider2DList>(l, "buttons"), b => Assert.False(b.enabled));
		Assert.True(F<SpriteRenderList>(l, "normals")[1].enabled);
		Assert.Equal(new[] { 1 }, got.Single());
		Do("wait 5");
		Assert.All(F<Collider2DList>(l, "buttons"), b => Assert.True(b.enabled));
		Assert.False(F<SpriteRenderList>(l, "normals")[1].enabled);
	}

	[Fact]
	public void CountLockAnimaButtonsCheckOnOkAndResetAfterClear() {
		var got = new List<List<int>>();
		CountLock l = Lock("ANIMA", "OK", got);
		Collider2DList b = F<Collider2DList>(l, "buttons");
		// ANIMA buttons switch off only the tapped one, and OK input holds the check back until
		// OnOK.
		Do("CountLock.OnButtonTap 0", "CountLock.OnButtonTap 2");
		Assert.Equal(new[] { false, true, false }, b.Select(x => x.enabled));
		Assert.Empty(got);
		// The first check gives [0, 2]. After Clear the tap on 1 is not kept, so the second check
		// is empty, and the cleared lock keeps all buttons off until wait 5.
		Do("CountLock.OnOK", "CountLock.Clear", "CountLock.OnButtonTap 1", "CountLock.OnOK");
		Assert.Equal(new[] { 0, 2 }, got[0]);
		Assert.Empty(got[1]);
		Assert.True(l.IsClear && b.All(x => !x.enabled));
		Do("wait 5");
		Assert.True(!l.IsClear && b.All(x => x.enabled));
	}

	[Fact]
	public void SpriteLockDialsWrap() {
		Load("Home");
		Do("add SpriteLock");
		SpriteLock l = Placed<SpriteLock>();
		List<int> seen = null;
		l.OnCheck += v => seen = new List<int>(v);
		// Ten presses on dial 1 bring it back to 0 and to sprites[0]; one more press gives 1.
		for(int i = 0; i < 10; i++) Do("SpriteLock.OnButtonKey 1");
		Assert.Equal(new[] { 0, 0, 0 }, seen);
		Assert.Same(l.sprites[0], F<ButtonSpriteList>(l, "buttons")[1].GetSprite);
		Do("SpriteLock.OnButtonKey 1");
		Assert.Equal(new[] { 0, 1, 0 }, seen);
	}

	// each part opened in its close-up is back as it was once the stage's close-up closes
	[Theory]
	[InlineData("Stage02", "自室のPC", "pccover.OnOpen", "pccover.anima.State = wait")]
	[InlineData("Stage03", "食堂のドアロック", "St3_PanelCover.OnOpen|St3_PanelCover.cover.SetActive false|St3_PanelCover.key.SetActive true",
		"St3_PanelCover.anima.State = wait|St3_PanelCover.cover.activeSelf = true|St3_PanelCover.key.activeSelf = false")]
	[InlineData("Stage04", "廊下の箱", "Bg04.OnBoxCoverSwitch true", "Bg04.boxs[0].IsActive = true|Bg04.boxs[1].IsActive = false")]
	[InlineData("Stage05", "エンジンの箱", "Bg05.OnBoxCoverSwitch true", "Bg05.boxs[0].IsActive = true|Bg05.boxs[1].IsActive = false")]
	[InlineData("Stage06", "右側の宇宙服", "st6_Suit.OnHelmetSwitch true|st6_cylinder.OnSwitch true",
		"st6_Suit.helmets[1].IsActive = false|st6_cylinder.selfs[0].IsActive = true|st6_cylinder.selfs[1].IsActive = false")]
	public void BackgroundsResetOnTheirClose(string scene, string up, string open, string closed) {
		// Dismisses the opening text, opens the close-up, applies the open commands and closes it
		// with back. It then runs each field path and expects its exact 'path = value' line to be
		// printed.
		Load(scene);
		Do("GetTextWindow.OnClose", "StageBehavior.OnBgUpShow " + up);
		Do(open.Split('|'));
		Do("GetToolBar.Bottombar.back.OnClick");
		foreach(string line in closed.Split('|')) {
			// For example, 'Bg04.boxs[0].IsActive = true' runs 'Bg04.boxs[0].IsActive'.
			Do(line.Substring(0, line.IndexOf(" =")));
			Assert.Contains(line, Engine.Lines);
		}
	}

	[Fact]
	public void LeftPCTakesOneScreenPerAnimationAndForgetsOnClose() {
		Load("Stage07");
		Do("GetTextWindow.OnClose", "StageBehavior.OnBgUpShow 重力制御室の左のPCアップ");
		var pc = F<St7_LeftPC>(Root<Stage07>(), "leftpc");
		List<int> got = null;
		pc.OnCheck += v => got = new List<int>(v);
		// A second screen tapped before MaskAnimaFinish is dropped, so the check holds only [2].
		Do("leftpc.OnScreen 2", "leftpc.OnScreen 1", "leftpc.MaskAnimaFinish");
		Assert.Equal(new[] { 2 }, got);
		// Later taps are kept, as values [2, 1] shows, until back empties values and resets the
		// animator to wait.
		Do("leftpc.OnScreen 1");
		Assert.Equal(new[] { 2, 1 }, F<List<int>>(pc, "values"));
		Do("GetToolBar.Bottombar.back.OnClick");
		Assert.Empty(F<List<int>>(pc, "values"));
		Assert.Equal("wait", F<Animator>(pc, "anima").State);
	}

	[Fact]
	public void NinguDragsIntoItsPanel() {
		Load("Home");
		// Selects the ningu and marks it unused, so UINingu.Selected points at it and the move
		// sprite is gray.
		Do("add DragDropNingu", "DragDropNingu.OnItemClick", "DragDropNingu.IsUse = false");
		DragDropNingu n = Placed<DragDropNingu>();
		UI2DSprite move = F<UI2DSprite>(n, "move_sprite"), self = F<UI2DSprite>(n, "self");
		Assert.Same(n, Placed<UINingu>().Selected);
		Assert.Equal(Color.gray, move.color);
		// Dragging shows the move sprite in place of self and doubles the scale. Stopping undoes
		// both, marks the ningu used and restores init_color.
		Do("DragDropNingu.StartDragging", "DragDropNingu.OnDrag 1,2");
		Assert.True(move.enabled && !self.enabled);
		Assert.Equal(Vector3.one * 2f, n.LocalScale);
		Do("DragDropNingu.StopDragging");
		Assert.True(!move.enabled && self.enabled && n.IsUse);
		Assert.Equal(Vector3.one, n.LocalScale);
		Assert.Equal(F<Color>(n, "init_color"), move.color);
		// A locked UINingu refuses the drag, so the move sprite stays off.
		Do("UINingu.IsLock = true", "DragDropNingu.StartDragging");
		Assert.False(move.enabled);
	}

	[Fact]
	public void LocationBarChildColorEnableInChildParticleBuffer() {
		Load("Stage01");
		Do("GetTextWindow.OnClose", "add LocationBar", "LocationBar.Init Stage01");
		Assert.Equal("自室", F<UILabel>(Placed<LocationBar>(), "label").text);
		// A null entry in childs is passed over, and SetColor still turns childs[2] red.
		Do("add NGUIChildColor", "NGUIChildColor.childs[1] = null", "NGUIChildColor.SetColor 1 0 0 1");
		List<UI2DSprite> childs = F<List<UI2DSprite>>(Placed<NGUIChildColor>(), "childs");
		Assert.Equal(new Color(1, 0, 0, 1), childs[2].color);
		Do("add EnableInChild", "EnableInChild.self.enabled = false");
		Assert.False(F<Behaviour>(Placed<EnableInChild>(), "child").enabled);
		Do("add ParticleBuffer");
		Assert.True(F<ParticleSystem>(Placed<ParticleBuffer>(), "self").isPlaying);
	}
}
