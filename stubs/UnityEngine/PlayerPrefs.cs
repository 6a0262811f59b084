// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): kept in a text file in the
// working folder (one "i|f<TAB>key<TAB>value" line each), saved on each Set.
using System.Globalization;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;

		// not in Unity: where the values are kept
		public static string FilePath { get; set; } = "playerprefs.txt";

		static Dictionary<string, object> Prefs {
			get {
				if(prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if(!File.Exists(FilePath)) return prefs;
				foreach(string line in File.ReadAllLines(FilePath)) {
					string[] f = line.Split('\t');
					if(f.Length != 3) continue;
					if(f[0] == "i" && int.TryParse(f[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[f[1]] = i;
					if(f[0] == "f" && float.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) prefs[f[1]] = v;
				}
				return prefs;
			}
		}

		internal static void Reload() { prefs = null; }

		static void Set(string key, object value) {
			Prefs[key] = value;
			File.WriteAllLines(FilePath, prefs.Select(p => (p.Value is int ? "i\t" : "f\t") + p.Key + "\t"
				+ ((IFormattable)p.Value).ToString(null, CultureInfo.InvariantCulture)));
		}

		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) { Set(key, value); }
		public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) { Set(key, value); }
	}
}
