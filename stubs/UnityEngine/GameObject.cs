// Stand-in for UnityEngine.GameObject (Unity engine, not available here).
namespace UnityEngine {
	public class GameObject : Object {
		// every live object, in the order made (the "scene")
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;	// DontDestroyOnLoad

		/// <summary>
		/// Any int is kept here, unlike Unity, which logs an error and refuses a layer outside 0 to
		/// 31.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public void SetActive(bool value) {
			if(activeSelf == value) return;
			activeSelf = value;
			Life.Sync(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// the components named by [RequireComponent] are added first when missing
		public Component AddComponent(Type type) {
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach(Type t in new[] { r.m_Type0, r.m_Type1 }) {
					if(t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
				}
			}
			if(type == typeof(Transform)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if(c is MonoBehaviour mb) Life.Sync(mb);
			return c;
		}

		public Component GetComponent(Type type) => components.Find(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default;
		}

		// this object and its children, depth first; inactive ones only when asked
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool inactive, List<T> list) {
			if(!inactive && !go.activeInHierarchy) return;
			foreach(Component c in go.components) {
				if(!c.destroyed && c is T t) list.Add(t);
			}
			foreach(Transform child in go.transform.children) Collect(child.gameObject, inactive, list);
		}
	}
}
