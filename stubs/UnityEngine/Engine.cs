// Stand-in for the Unity engine's player loop (not Unity API): the player and the tests drive the frames,
// and every stand-in prints what a person would see or hear through it.
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 0.05f;
		public static TextWriter Out = Console.Out;
		public static List<string> Lines { get; } = new List<string>();

		public static void Print(string line) {
			Lines.Add(line);
			Out?.WriteLine(line);
		}

		// as a new start of the app: no objects, coroutines, time, input or pending load; scenes stay registered
		public static void Reset() {
			foreach(GameObject go in GameObject.all) {
				go.destroyed = true;
				foreach(Component c in go.components) c.destroyed = true;
			}
			GameObject.all.Clear();
			Life.hold = 0;
			Coroutine.Clear();
			Time.frames = Time.levelFrame = 0;
			Input.Reset();
			SceneManager.Reset();
			Random.Reset();
			PlayerPrefs.Reload();
			Lines.Clear();
		}

		public static void Frame() {
			SceneManager.LoadPending();
			Life.Starts();
			Input.SendMouse();
			Life.Updates();
			Coroutine.Tick();
			Time.frames++;
		}

		public static bool IsBusy => SceneManager.Pending || Coroutine.AnyBusy || Life.StartPending;

		// frames while something runs, until a quiet second and a half (a clip or a timed state ends within it)
		public static void RunUntilIdle(float maxSeconds = 10f) {
			int quiet = 0;
			for(int i = Frames(maxSeconds); i > 0 && quiet < Frames(1.5f); i--) {
				quiet = IsBusy ? 0 : quiet + 1;
				Frame();
			}
		}

		public static void Run(float seconds) {
			for(int i = Frames(seconds); i > 0; i--) Frame();
		}

		static int Frames(float seconds) => (int)Math.Round(seconds / FrameTime);
	}
}
