/*
 * Exposes the attached Camera so the close-up screen can switch it on and off through IsActive and
 * turn screen points into world points and rays.
 */
using UnityEngine;

/// <summary>
/// 上部スクリーン(道具UP)を映すカメラ。UP表示中だけ有効。
/// </summary>
[RequireComponent(typeof(Camera))]
public class UpCamera : MonoBehaviour {
	public enum CameraType {
		Camera2D,
		Camera3D,
	}
	public CameraType cameratype;

	Camera cam { get { return GetComponent<Camera>(); } }

	public bool IsActive {
		get { return cam.enabled; }
		set { cam.enabled = value; }
	}

	public Vector3 ScreenToWorldPoint(Vector3 point) {
		return cam.ScreenToWorldPoint(point);
	}

	public Ray ScreenPointToRay(Vector3 point) {
		return cam.ScreenPointToRay(point);
	}
}
