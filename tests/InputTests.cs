using EscapeSystem;
using UnityEngine;
using UnityEngine.Events;

// InputEventTrigger as the stage manager drives it (found through ObjReferenceGroup.GetInstance), and Swipe.
public class InputTests : GameTest {
	// a tap target noting what the trigger sends it
	class Rec : MonoBehaviour, IObjEvent {
		public List<string> Log = new List<string>();
		public int type => 0;
		public bool IsButtonDown => true;
		public bool IsButtonUp => true;
		public void ButtonDown() { Log.Add("down"); }
		public void ButtonUp() { Log.Add("up"); }
		public void ButtonMove() { Log.Add("move"); }
		public void ButtonMoved() { Log.Add("moved"); }
		public void ButtonStay() { Log.Add("stay"); }
	}

	static GameObject Box(string name, float x, float y, float z = 0f) {
		var go = new GameObject(name);
		go.transform.SetParent(Player.Root.transform, false);
		go.transform.position = new Vector3(x, y, z);
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	Rec Stage() {
		Load("Stage01");
		Do("GetTextWindow.OnClose");
		return Box("rec", 20, 20).AddComponent<Rec>();
	}

	[Fact]
	public void TouchReachesTheObjectUnderIt() {
		Rec r = Stage();
		// a touch held on the object (down, then stay)
		void Hold() {
			Input.SetTouch(new Vector2(20, 20), TouchPhase.Began);
			Engine.Frame();
			Input.SetTouch(new Vector2(20, 20), TouchPhase.Stationary);
			Engine.Frame();
			Input.ClearTouch();
		}
		Hold();
		Do("touch 20 20 20.3 20", "touch 30 30");
		Assert.Equal(new Vector3(30, 30, 0), InputEventTrigger.BgTapPoint);
		Hold();	// after a drag it reaches the object again
		Assert.Equal(new[] { "down", "stay", "down", "move", "moved", "up", "down", "stay" }, r.Log);
	}

	[Fact]
	public void EventLayersWhileIsEventAndUIBlocks() {
		Rec r = Stage();
		Do("InputEventTrigger.bgobjlayers = 0", "touch 20 20");
		Assert.Empty(r.Log);
		Do("InputEventTrigger.IsEvent = true", "touch 20 20");
		Assert.Equal(new[] { "down", "up" }, r.Log);
		Box("ui", 20, 20, -1).layer = 5;
		Do("touch 20 20");
		Assert.Equal(2, r.Log.Count);
	}

	[Fact]
	public void TapEffectComesFromThePool() {
		Stage();
		// the effect stands at the touch's world point, not its screen point
		Do("GetCameraCon.GetBgCamera.transform.position = 10,0", "InputEventTrigger.tapeffectactive = ON", "InputEventTrigger.tapeffecttiming = Down", "touch 10 20");
		Transform pool = ObjectPool.Instance.transform;
		Assert.Equal(1, pool.childCount);
		Assert.Equal(new Vector3(20, 20, 0), pool.GetChild(0).position);
		pool.GetChild(0).gameObject.SetActive(false);
		Do("touch 10.4 20");
		Assert.Equal(1, pool.childCount);
		Assert.True(pool.GetChild(0).gameObject.activeSelf);
		Assert.Equal(20.4f, pool.GetChild(0).position.x, 3);
	}

	[Fact]
	public void SwipeFiresItsDirection() {
		Stage();
		Do("add Swipe", "Swipe.transform.position = 10,10");
		Swipe sw = Root<MonoBehaviour>().GetComponentInChildren<Swipe>();
		var log = new List<string>();
		foreach(string d in new[] { "up", "down", "left", "right" }) {
			var e = F<UnityEvent>(sw, "swipe_" + d);
			e.AddListener(() => log.Add(d));
		}
		// out of the collider (exit), within it (release), too short
		Do("touch 10 10 10 12", "touch 10 10 9.6 10", "touch 10 10 10.05 10");
		Assert.Equal(new[] { "up", "left" }, log);
	}
}
