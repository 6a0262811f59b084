// Stand-in for UnityEngine.Transform (Unity engine, not available here): the hierarchy, position and
// scale. No rotation: world position = parent's world position + local position.
namespace UnityEngine {
	public class Transform : Component {
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// Parent scale does not scale the local position here, unlike Unity, where a parent scaled
		/// by 2 doubles its child's world offset.
		/// </summary>
		public Vector3 position {
			get => mParent == null ? localPosition : mParent.position + localPosition;
			set => localPosition = mParent == null ? value : value - mParent.position;
		}

		public Vector3 lossyScale {
			get {
				Vector3 p = mParent == null ? Vector3.one : mParent.lossyScale, s = localScale;
				return new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
			}
		}

		public Transform parent { get => mParent; set => SetParent(value); }
		public Transform root => mParent == null ? this : mParent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform parent, bool worldPositionStays = true) {
			Vector3 world = position;
			Detach();
			mParent = parent;
			parent?.children.Add(this);
			if(worldPositionStays) position = world;
			Life.Sync(gameObject);
		}

		internal void Detach() {
			mParent?.children.Remove(this);
			mParent = null;
		}
	}
}
