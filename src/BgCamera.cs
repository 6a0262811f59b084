/*
 * Converts screen positions to world positions through the Camera on the same object.
 */
using UnityEngine;

/// <summary>
/// 背景を映す2Dカメラ
/// </summary>
[RequireComponent(typeof(Camera))]
public class BgCamera : MonoBehaviour {
	public Vector3 ScreenToWorldPoint(Vector3 point) {
		return GetComponent<Camera>().ScreenToWorldPoint(point);
	}
}
