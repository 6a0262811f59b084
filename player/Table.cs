// What the scene designer set that the classes alone don't say: list sizes, extra components and
// objects, and the scenes' start states. No game behaviour here.
// Paths are "RootClass.field.field" (one scene) or "DeclaringClass.field" (wherever the class is).
using UnityEngine;

static class Table {
	const int DefaultCount = 3;

	// list sizes where the code indexes past the default or the number matters
	static readonly Dictionary<string, int> counts = new Dictionary<string, int> {
		["Opening.bgs"] = 6,	// bgs[5]
		["Ending.bgs"] = 4,	// bgs[3]
		["PrisonEffect.numbers"] = 10,	// a digit each
		["PrisonEffect.stageid"] = 2,	// ones, tens
		["SpriteLock.sprites"] = 10,	// a dial's digits 0-9
		["PointLock.sprites"] = 10,
		["PointLock.buttons"] = 4,	// "3021"
		["St3_FoodMachine.levers"] = 4,	// ↑ → ↓ ←
		["Stage01.radiolock.buttons"] = 3,	// 5 9 6
		["Stage03.panellock.buttons"] = 4,	// 0 4 7 5
		["Stage04.panellock.buttons"] = 5,	// CountLock panel: buttons 0-4
		["Stage04.panellock.normals"] = 5,
		["Stage05.remoconlock.buttons"] = 6,	// remote: buttons 0-5
		["Stage05.remoconlock.normals"] = 6,
		["Stage06.laserlock.buttons"] = 12,	// laser lock: buttons 0-11
		["Stage06.laserlock.normals"] = 12,
		["Stage07.strage_screws"] = 4,	// four corners: 0-1 one way, 2-3 the other
		["Stage07.bg_screws"] = 4,
		["Stage07.drivers"] = 2,	// the driver's two modes
		["Stage07.keybords"] = 2,	// the keyboard's two sides
		["Stage08.up_rightpcs"] = 5,	// up_rightpcs[4]
	};

	// components that code fetches with GetComponent, by path, "Class.field" or the component's class
	static readonly Dictionary<string, Type[]> extras = new Dictionary<string, Type[]> {
		["ObjReferenceGroup"] = new[] { typeof(InputEventTrigger) },	// GetInstance<InputEventTrigger>
		["UIManager"] = new[] { typeof(UI.UICharaSwitchButton) },	// the stage UI's chara switch (an IUIObject)
		["Swipe"] = new[] { typeof(BoxCollider2D) },	// OnMouseDown/Up come through its collider
		["Stage07.strage_contents"] = new[] { typeof(Animator) },
		["Stage08.yumekichi_beams[0]"] = new[] { typeof(BoxCollider2D) },	// GetComponent<Collider2D>
		// the StageBehavior that Stage03-08 find with GetComponentInChildren (01, 02 require it)
		["Stage03"] = new[] { typeof(StageBehavior) }, ["Stage04"] = new[] { typeof(StageBehavior) },
		["Stage05"] = new[] { typeof(StageBehavior) }, ["Stage06"] = new[] { typeof(StageBehavior) },
		["Stage07"] = new[] { typeof(StageBehavior) }, ["Stage08"] = new[] { typeof(StageBehavior) },
	};

	// objects a scene holds that no field names (IBackGround parts of the stage's rooms)
	static readonly Dictionary<string, Type[]> objects = new Dictionary<string, Type[]> {
		["Stage03"] = new[] { typeof(St3_PanelCover) },	// 食堂のドアロック
		["Stage04"] = new[] { typeof(Bg04) },	// 廊下の箱
		["Stage05"] = new[] { typeof(Bg05) },	// エンジンの箱
		["Stage06"] = new[] { typeof(st6_Suit), typeof(st6_cylinder) },	// 右側の宇宙服, エンジンのシリンダー
	};

	// start states, as commands; "Stage" applies to every StageNN
	static readonly Dictionary<string, string[]> starts = new Dictionary<string, string[]> {
		["Home"] = new[] { "dialog.SetActive false" },	// a dialog shows when asked
		["Stage"] = new[] {
			// taps hit objects on the Default layer
			"InputEventTrigger.bgobjlayers = 1",
			"InputEventTrigger.eventlayers = 1",
			"InputEventTrigger.upobjlayers = 1",
		},
		["OP"] = new[] {
			// index 5 shows first; the others are off
			"bgs[0].SetActive false", "bgs[1].SetActive false", "bgs[2].SetActive false",
			"bgs[3].SetActive false", "bgs[4].SetActive false",
		},
		["ED"] = new[] {
			"gui.gameObject.SetActive false",	// shown at the end
			"ship.enabled = false",	// the rocket animation starts later
			"labels[0].enabled = false", "labels[1].enabled = false", "labels[2].enabled = false",	// shown one by one
		},
		["Stage01"] = new[] {
			"digitalclocks[1].IsActive = false",	// 0 plain clock, 1 the revealed one
			"yume_radios[0].IsRender = false", "yume_radios[1].IsRender = false", "yume_radios[2].IsRender = false",
			"doorlock_err.IsActive = false", "doorlock_ok.IsActive = false",
		},
		["Stage02"] = new[] {
			"memorys[0].IsRender = false", "memorys[1].IsRender = false", "memorys[2].IsRender = false",	// the PC slot's cards show when one goes in
			"memory_down.IsRender = false",	// the data card, shown once the password is solved
			"pclock.IsActive = false",	// the password entry opens with a card in the slot
			"ladderlocks[0].IsActive = false", "ladderlocks[1].IsActive = false", "ladderlocks[2].IsActive = false",	// a card in the ladder's slot
			"ladder.IsRender = false", "bg_ladder.enabled = false",	// the ladder comes down at the end
		},
		["Stage03"] = new[] {
			"foodmachine.levers[0].IsRender = false", "foodmachine.levers[1].IsRender = false",	// a lever's arrow shows a moment after each input
			"foodmachine.levers[2].IsRender = false", "foodmachine.levers[3].IsRender = false",
			"foodmachine.push_ok.IsActive = false",	// the pressed OK, a moment after OK
			"foodmachine.ok.IsActive = false",	// usable once the star button is set
			"dirt.IsRender = false",	// the wiped arm
			"yumekichi_heads[1].IsActive = false",	// 0 closed head, 1 open
			"bg_food.enabled = false", "item.foods[0].IsActive = false", "item.foods[1].IsActive = false", "item.foods[2].IsActive = false",	// the arm brings the food
			"upfoods[1].IsRender = false", "upfoods[2].IsActive = false",	// 0 closed box, 1 opening lid, 2 open
			"onigiris[0].IsRender = false", "onigiris[1].IsRender = false", "onigiris[2].IsRender = false",	// rendered once eaten
			"takuans[0].IsRender = false", "takuans[1].IsRender = false", "takuans[2].IsRender = false",
			"food_back.IsActive = false",	// shows when all is eaten
			"panels[1].IsActive = false", "panels[2].IsActive = false",	// 0 card slot, 1 starting, 2 keypad
			"St3_PanelCover.key.SetActive false",	// the cover is closed
		},
		["Stage04"] = new[] {
			"Bg04.boxs[1].IsActive = false",	// 0 closed box, 1 open
			"card.IsRender = false",	// the memory card in the printer
			"item.propeller.IsColl = false",	// taken once printed
			"light.IsRender = false", "lights[0].enabled = false", "lights[1].enabled = false", "lights[2].enabled = false",	// the LED light on the glass
			"panel_states[0].SetActive false", "panel_states[1].SetActive false",	// 0 solved, 1 error
		},
		["Stage05"] = new[] {
			"Bg05.boxs[1].IsActive = false",
			"item.smartglass[1].IsActive = false", "item.smartremocons[1].IsActive = false",	// 0 before, 1 after taking
			"cable_cover.IsRender = false", "smartglass_cover.IsRender = false",	// covers closed: a tap opens them
			"cable.IsRender = false", "smartglass_chips[0].IsRender = false", "smartglass_chips[1].IsRender = false",	// shown as they go in
			"panel_screens[0].IsActive = false", "panel_screens[1].IsActive = false",	// the panel is off until the cable is in
			"yumekichi_foots[1].IsActive = false",	// 0 closed foot, 1 open
			"remocon_ng.IsActive = false", "remocon_btn.IsActive = false", "door.IsActive = false",
		},
		["Stage06"] = new[] {
			"st6_Suit.helmets[1].IsActive = false", "st6_cylinder.selfs[1].IsActive = false",
			"speakers[0].IsRender = false", "speakers[1].IsRender = false", "speakers[2].IsRender = false", "bg_speaker.enabled = false",	// shown once set
			"bgsuits[0].IsActive = false", "bgsuits[1].IsActive = false", "upsuits[0].IsActive = false", "upsuits[1].IsActive = false",	// the case opened
			"item.suit.IsActive = false", "item.suit.IsRender = false",	// in the opened case; rendered once worn
			"up_analyze_stone.enabled = false", "analyze_stone.IsRender = false",	// the stone set on the analyzer
			"laserlock_states[0].SetActive false", "laserlock_states[1].SetActive false",	// 0 ok, 1 error
			"bg7_laserlock.IsRender = false", "up_lasers[0].IsRender = false", "up_lasers[1].IsRender = false", "up_lasers[2].IsRender = false",
			"bg_laser.IsRender = false", "door_coll.IsColl = false",	// the door takes taps once the lasers are off
		},
		["Stage07"] = new[] {
			"drivers[0].IsRender = false", "drivers[1].IsRender = false",	// the driver's mode shows once chosen
			"strage_screws[0].IsRender = false", "strage_screws[1].IsRender = false",	// screws show as they go in
			"strage_screws[2].IsRender = false", "strage_screws[3].IsRender = false",
			"strages[1].IsActive = false",	// 0 closed storage, 1 open
			"bg_strages[0].enabled = false", "bg_strages[1].enabled = false", "bg_strages[2].enabled = false",
			"strage_contents.SetActive false", "up_strage.IsRender = false", "up_strage.IsColl = false",	// after the gravity is off
			"item.keybord.IsRender = false",	// shown once the keyboard is taken
			"keybords[1].IsActive = false",	// 0 the keyboard's front, 1 its back
			"bg_keybord.enabled = false", "leftpc_screen.gameObject.SetActive false",	// the PC lights with the keyboard
			"up_keybords[0].IsRender = false", "up_keybords[1].IsRender = false", "up_keybords[2].IsRender = false",
			"leftpc_succes.gameObject.SetActive false", "leftpc_error.SetActive false",
			"leftpc_btns[0].IsRender = false", "leftpc_btns[1].IsRender = false",	// a button lights when pressed
			"laserguns[0].SetActive false", "laserguns[1].SetActive false", "laserguns[2].SetActive false",	// the gun and its beam
			"shaftchain.IsRender = false",	// the cut chain
		},
		["Stage08"] = new[] {
			"item.usb_data.IsColl = false",	// the data, once copied
			"bg_rightpc.enabled = false", "rightpcs[0].IsRender = false", "rightpcs[1].IsRender = false", "rightpcs[2].IsRender = false",
			"up_rightpcs[0].IsRender = false", "up_rightpcs[1].IsRender = false", "up_rightpcs[2].IsRender = false", "up_rightpcs[3].IsRender = false",
			"yumekichi_eyes[0].enabled = false", "yumekichi_eyes[1].enabled = false", "yumekichi_eyes[2].enabled = false",	// light one by one
			"yumekichi_beams[0].enabled = false", "yumekichi_beams[1].enabled = false", "yumekichi_beams[2].enabled = false",
			"yumekichi_beams[0].BoxCollider2D.enabled = false",
			"panellock.IsActive = false",	// the entry opens on the panel's tap
			"panels[0].enabled = false", "panels[1].enabled = false", "panels[2].enabled = false",	// the circuits light one by one
			"solarpanels[0].enabled = false", "solarpanels[1].enabled = false", "solarpanels[2].enabled = false",
		},
	};

	public static int Count(string path, string key) =>
		counts.TryGetValue(path, out int n) || counts.TryGetValue(key, out n) ? n : DefaultCount;

	public static IEnumerable<Type> Extras(params string[] keys) =>
		keys.Where(k => k != null && extras.ContainsKey(k)).SelectMany(k => extras[k]);

	public static Type[] Objects(string scene) => objects.GetValueOrDefault(scene, Type.EmptyTypes);

	public static IEnumerable<string> Starts(string scene) =>
		(scene.StartsWith("Stage") ? starts["Stage"] : Enumerable.Empty<string>()).Concat(starts.GetValueOrDefault(scene, new string[0]));

	// a class to put on an object for a field of an abstract class
	public static Type Concrete(Type t) {
		if(!t.IsAbstract) return t;
		return t.Assembly.GetTypes().Where(x => t.IsAssignableFrom(x) && !x.IsAbstract).OrderBy(x => x.Name).FirstOrDefault();
	}
}
