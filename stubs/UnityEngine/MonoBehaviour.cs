// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not available here), and the engine's
// lifecycle: the message methods (Awake, OnEnable, Start, Update, OnDisable, OnMouse...)
// are found by reflection, may be private, and the most derived class's one is called.
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;	// live: OnEnable called, OnDisable not since

		public Coroutine StartCoroutine(IEnumerator routine) {
			if(!gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}
	}

	internal static class Life {
		internal static int hold;	// >0 while a scene is built or an object copied: Awake waits
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Find(Type type, string msg) {
			if(cache.TryGetValue((type, msg), out MethodInfo m)) return m;
			for(Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				m = t.GetMethod(msg, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			}
			return cache[(type, msg)] = m;
		}

		internal static bool Has(MonoBehaviour mb, string msg) => Find(mb.GetType(), msg) != null;

		internal static object Send(MonoBehaviour mb, string msg) =>
			Find(mb.GetType(), msg)?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);

		// brings the object's behaviours (and its children's) in line with its state: Awake the first time
		// it is active in the hierarchy, OnEnable / OnDisable as it turns on / off
		internal static void Sync(GameObject go) {
			if(hold > 0 || go.destroyed) return;
			foreach(Component c in go.components.ToArray()) {
				if(c is MonoBehaviour mb) Sync(mb);
			}
			foreach(Transform t in go.transform.children.ToArray()) Sync(t.gameObject);
		}

		internal static void Sync(MonoBehaviour mb) {
			if(hold > 0 || mb.destroyed) return;
			if(!mb.awoken && mb.gameObject.activeInHierarchy) {
				mb.awoken = true;
				Send(mb, "Awake");
			}
			bool act = mb.gameObject.activeInHierarchy;
			bool on = act && mb.enabled && !mb.destroyed;
			if(on != mb.live) {
				mb.live = on;
				Send(mb, on ? "OnEnable" : "OnDisable");
			}
			if(!act) Coroutine.StopAll(mb);
		}

		internal static void Kill(GameObject go) {
			foreach(Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
			foreach(Component c in go.components.ToArray()) Kill(c);
			go.destroyed = true;
			GameObject.all.Remove(go);
		}

		internal static void Kill(Component c) {
			if(c is MonoBehaviour mb) {
				if(mb.live) {
					mb.live = false;
					Send(mb, "OnDisable");
				}
				Coroutine.StopAll(mb);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		// every live behaviour, in the order the objects were made
		internal static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach(GameObject go in GameObject.all) {
				foreach(Component c in go.components) {
					if(c is MonoBehaviour mb && mb.live) list.Add(mb);
				}
			}
			return list;
		}

		// Start (an IEnumerator Start runs as a coroutine) before the first Update
		internal static void Starts() {
			foreach(MonoBehaviour mb in Behaviours()) {
				if(mb.started || !mb.live) continue;
				mb.started = true;
				if(Send(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
			}
		}

		internal static void Updates() {
			foreach(MonoBehaviour mb in Behaviours()) {
				if(mb.started && mb.live && !mb.destroyed) Send(mb, "Update");
			}
		}

		internal static bool StartPending => Behaviours().Exists(mb => !mb.started);
	}
}
