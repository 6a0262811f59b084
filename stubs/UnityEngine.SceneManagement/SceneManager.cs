// Stand-in for UnityEngine.SceneManagement (Unity engine, not available here). A scene is built by the
// code the player registers for its name; LoadScene loads it at the start of the next frame.
using System.Reflection;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pending;
		static Scene active;
		static bool initDone;	// [RuntimeInitializeOnLoadMethod] methods have run

		public static void Register(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name) {
			if(scenes.ContainsKey(name)) pending = name;
			else Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been registered");
		}

		public static Scene GetActiveScene() => active;

		internal static bool Pending => pending != null;

		internal static void Reset() {
			pending = null;
			active = default;
			initDone = false;
		}

		// destroys the old scene's objects (not those kept by DontDestroyOnLoad), builds the new one,
		// then wakes it (Awake / OnEnable) as a whole
		internal static void LoadPending() {
			if(pending == null) return;
			string name = pending;
			pending = null;
			foreach(GameObject go in GameObject.all.ToArray()) {
				if(!go.destroyed && go.transform.parent == null && !go.keep) Object.Destroy(go);
			}
			Time.levelFrame = Time.frames;
			if(!initDone) {
				initDone = true;
				RunInitMethods();
			}
			active = new Scene { name = name };
			Life.hold++;
			try {
				scenes[name]();
			} finally {
				Life.hold--;
			}
			Engine.Print("scene: " + name);
			foreach(GameObject go in GameObject.all.ToArray()) {
				if(go.transform.parent == null) Life.Sync(go);
			}
		}

		// static methods marked [RuntimeInitializeOnLoadMethod] in the assemblies that use the engine
		static void RunInitMethods() {
			string me = typeof(SceneManager).Assembly.GetName().Name;
			bool Uses(Assembly a) => Array.Exists(a.GetReferencedAssemblies(), r => r.Name == me);
			var found = AppDomain.CurrentDomain.GetAssemblies().Where(Uses).ToList();
			foreach(Assembly a in found.ToArray()) {
				foreach(AssemblyName r in a.GetReferencedAssemblies()) {
					Assembly b;
					try { b = Assembly.Load(r); } catch { continue; }
					if(Uses(b) && !found.Contains(b)) found.Add(b);
				}
			}
			foreach(Assembly a in found) {
				Type[] types;
				try { types = a.GetTypes(); } catch(ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach(Type t in types) {
					foreach(MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if(m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && m.GetParameters().Length == 0) m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
					}
				}
			}
		}
	}
}
