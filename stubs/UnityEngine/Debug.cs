// Stand-in for UnityEngine.Debug and UnityEngine.Application (Unity engine, not available here): they print.
namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Engine.Print("log: " + message); }
		public static void LogFormat(string format, params object[] args) { Engine.Print("log: " + string.Format(format, args)); }
	}

	public static class Application {
		public static void OpenURL(string url) { Engine.Print("url: " + url); }
	}
}
