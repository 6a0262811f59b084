// Stand-in for UnityEngine.Resources and TextAsset (Unity engine, not available here):
// Resources.Load<TextAsset>("name") reads Resources/name.txt beside the program.
namespace UnityEngine {
	public class TextAsset : Object {
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources {
		public static T Load<T>(string path) where T : Object {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if(typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
			return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
	}
}
