// Stand-in for NGUI's UICamera (NGUI is not available here): sits on a Camera object.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour {
	public Camera cachedCamera => GetComponent<Camera>();
}
