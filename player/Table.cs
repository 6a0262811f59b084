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
		["Stage08.up_rightpcs"] = 5,	// up_rightpcs[4]
	};

	// components that code fetches with GetComponent, by path, "Class.field" or the component's class
	static readonly Dictionary<string, Type[]> extras = new Dictionary<string, Type[]> {
		["ObjReferenceGroup"] = new[] { typeof(InputEventTrigger) },	// GetInstance<InputEventTrigger>
		["Stage07.strage_contents"] = new[] { typeof(Animator) },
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
		["Stage03"] = new[] {	// a lever's arrow shows a moment after each input
			"foodmachine.levers[0].IsRender = false", "foodmachine.levers[1].IsRender = false",
			"foodmachine.levers[2].IsRender = false", "foodmachine.levers[3].IsRender = false",
		},
		["Stage04"] = new[] { "Bg04.boxs[1].IsActive = false" },	// 0 closed box, 1 open
		["Stage05"] = new[] { "Bg05.boxs[1].IsActive = false" },
		["Stage06"] = new[] { "st6_Suit.helmets[1].IsActive = false", "st6_cylinder.selfs[1].IsActive = false" },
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
