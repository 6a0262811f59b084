// Stand-in for UnityEngine.Camera, Ray, RaycastHit and Physics (Unity engine, not available here).
// A screen point is the world point offset by the camera's position; there are no 3D colliders here.
namespace UnityEngine {
	public class Camera : Behaviour {
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3(position.x + p.x, position.y + p.y, position.z);
		}

		// a ray from the camera's plane straight into the scene
		public Ray ScreenPointToRay(Vector3 pos) {
			Vector3 p = transform.position;
			return new Ray(new Vector3(pos.x + p.x, pos.y + p.y, p.z), new Vector3(0f, 0f, 1f));
		}
	}

	public struct Ray {
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = Vector3.Normalize(direction);
		}
	}

	public struct RaycastHit {
		public Transform transform { get; internal set; }
	}

	public static class Physics {
		// nothing to hit: the stand-in has no 3D colliders
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) {
			hitInfo = default;
			return false;
		}
	}
}
