// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine, not available here).
namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name { get => gameObject?.name; set => gameObject.name = value; }

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		internal bool enabledField = true;

		// on a MonoBehaviour active in the hierarchy, turning it on or off calls OnEnable / OnDisable
		public bool enabled {
			get => enabledField;
			set {
				if(enabledField == value) return;
				enabledField = value;
				if(this is MonoBehaviour mb && gameObject != null) Life.Sync(mb);
			}
		}
	}
}
