// Stand-in for UnityEngine.Time (Unity engine, not available here): simulated time, each frame Engine.FrameTime.
namespace UnityEngine {
	public static class Time {
		internal static int frames, levelFrame;	// frames run since Reset / at the last scene load

		public static float deltaTime => Engine.FrameTime;
		public static float time => (float)(frames * (double)Engine.FrameTime);
		public static float timeSinceLevelLoad => (float)((frames - levelFrame) * (double)Engine.FrameTime);
	}
}
