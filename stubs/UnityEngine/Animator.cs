// Stand-in for Unity's Animator and Animation: they keep the state they play and print it.
// No clip runs, so no animation event fires: the person at the player calls the finish method.
namespace UnityEngine {
	public class Animator : Behaviour {
		// the state last played (null before any Play)
		public string State { get; private set; }

		public void Play(string stateName) {
			State = stateName;
			Engine.Print("animation: " + gameObject.name + " " + stateName);
		}
	}

	public class Animation : Behaviour {
		public const float ClipLength = 1f;
		float start = -1f;

		// true for the clip's length after Play
		public bool isPlaying => start >= 0f && Time.time >= start && Time.time < start + ClipLength;

		public void Play() {
			start = Time.time;
			Engine.Print("animation: " + gameObject.name);
		}
	}
}
