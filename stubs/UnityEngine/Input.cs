// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity engine, not available here), and the
// engine's OnMouseDown / OnMouseUp / OnMouseExit messages. The player sets the one touch; the mouse
// follows it: Began = button down, Moved / Stationary = held, Ended = button up.
namespace UnityEngine {
	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static Touch[] current = new Touch[0];
		static GameObject pressed, over;	// got OnMouseDown / under the mouse while pressed

		public static Touch[] touches => (Touch[])current.Clone();
		public static int touchCount => current.Length;
		public static Touch GetTouch(int index) => current[index];
		public static Vector3 mousePosition { get; private set; }

		static bool Phase(int button, Func<TouchPhase, bool> test) => button == 0 && current.Length > 0 && test(current[0].phase);
		public static bool GetMouseButtonDown(int button) => Phase(button, p => p == TouchPhase.Began);
		public static bool GetMouseButton(int button) => Phase(button, p => p != TouchPhase.Ended && p != TouchPhase.Canceled);
		public static bool GetMouseButtonUp(int button) => Phase(button, p => p == TouchPhase.Ended || p == TouchPhase.Canceled);

		// not in Unity: the player's touch (and mouse)
		public static void SetTouch(Vector2 position, TouchPhase phase) {
			current = new[] { new Touch { position = position, phase = phase } };
			mousePosition = position;
		}

		public static void ClearTouch() { current = new Touch[0]; }

		internal static void Reset() {
			ClearTouch();
			mousePosition = Vector3.zero;
			pressed = over = null;
		}

		// the mouse's messages to the object whose 2D collider is under it (screen point = world point)
		internal static void SendMouse() {
			if(current.Length == 0) return;
			Collider2D hit = Physics2D.OverlapPoint(mousePosition);
			GameObject now = hit ? hit.gameObject : null;
			if(over && over != now) Send(over, "OnMouseExit");
			over = now;
			if(GetMouseButtonDown(0)) {
				pressed = now;
				if(now) Send(now, "OnMouseDown");
			}
			if(GetMouseButtonUp(0)) {
				if(pressed) Send(pressed, "OnMouseUp");
				pressed = over = null;
			}
		}

		static void Send(GameObject go, string msg) {
			foreach(Component c in go.components.ToArray()) {
				if(c is MonoBehaviour mb && mb.live) Life.Send(mb, msg);
			}
		}
	}
}
