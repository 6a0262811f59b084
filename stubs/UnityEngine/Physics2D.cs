// Stand-in for UnityEngine.Physics2D, RaycastHit2D, Collider2D, BoxCollider2D and LayerMask (Unity engine,
// not available here). Only box colliders: the box is the object's position (+ offset) and size, scaled.
namespace UnityEngine {
	/// <summary>
	/// A collider other than a box has no shape here: Box gives false, so queries never hit it,
	/// whereas Unity tests every collider type.
	/// </summary>
	public class Collider2D : Behaviour {
		internal virtual bool Box(out Vector2 min, out Vector2 max) {
			min = max = Vector2.zero;
			return false;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		public Vector2 offset { get; set; }

		internal override bool Box(out Vector2 min, out Vector2 max) {
			Vector3 s = transform.lossyScale, p = transform.position;
			var c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
			var h = new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
			min = c - h;
			max = c + h;
			return true;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider { get; internal set; }
		public Transform transform => collider ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public int value { get; set; }
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
	}

	public static class Physics2D {
		// enabled colliders of active objects, the nearest (smallest z) first
		static IEnumerable<Collider2D> Colliders() {
			var list = new List<Collider2D>();
			foreach(GameObject go in GameObject.all) {
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.components) {
					if(c is Collider2D col && col.enabled && !col.destroyed) list.Add(col);
				}
			}
			return list.OrderBy(c => c.transform.position.z);
		}

		public static Collider2D OverlapPoint(Vector2 point) {
			foreach(Collider2D c in Colliders()) {
				if(c.Box(out Vector2 min, out Vector2 max) && point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y) return c;
			}
			return null;
		}

		// the box the ray enters first (distance 0 when the origin is inside it)
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity) {
			Vector2 d = direction.normalized;
			Collider2D best = null;
			float bestDist = float.PositiveInfinity;
			foreach(Collider2D c in Colliders()) {
				if(!c.Box(out Vector2 min, out Vector2 max)) continue;
				float near = 0f, far = distance;
				if(Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far) && near < bestDist) {
					best = c;
					bestDist = near;
				}
			}
			return new RaycastHit2D { collider = best };
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far) {
			if(Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}
	}
}
