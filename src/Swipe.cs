/*
 * Turns a press, drag and release on this object's collider into one of four directional
 * UnityEvents. OnMouseDown records the world start point through the assigned camera. Release, or
 * leaving the collider, ends the gesture once, guarded by limiter, and Check compares the
 * horizontal and vertical extents.
 */
using UnityEngine;
using UnityEngine.Events;

public class Swipe : MonoBehaviour {
	[SerializeField]
	private float threshold = 0.1f;
	private Vector3 start_pos;
	private Vector3 end_pos;
	private Vector3 direction;
	private bool limiter;
	[SerializeField]
	private UnityEvent swipe_start;
	[SerializeField]
	private UnityEvent swipe_up;
	[SerializeField]
	private UnityEvent swipe_down;
	[SerializeField]
	private UnityEvent swipe_left;
	[SerializeField]
	private UnityEvent swipe_right;
	[SerializeField]
	private Camera camera;

	private void OnMouseDown() {
		start_pos = camera.ScreenToWorldPoint(Input.mousePosition);
		limiter = true;
	}

	private void OnMouseUp() {
		if (limiter) {
			end_pos = camera.ScreenToWorldPoint(Input.mousePosition);
			direction = end_pos - start_pos;
			Check();
		}
	}

	private void OnMouseExit() {
		if (limiter) {
			end_pos = camera.ScreenToWorldPoint(Input.mousePosition);
			direction = end_pos - start_pos;
			Check();
		}
	}

	private void Check() {
		// Clearing limiter first means the exit and the release that follow one press cannot both
		// fire.
		limiter = false;

		float x = Mathf.Abs(direction.x);
		float y = Mathf.Abs(direction.y);
		// The larger axis wins and must exceed threshold; a drag of (0.3, 0.1) fires right. Equal
		// extents, or a move under threshold, fire nothing.
		if (y < x && threshold < x) {
			if (0f < direction.x) {
				if (swipe_right != null) {
					swipe_right.Invoke();
				}
			} else {
				if (swipe_left != null) {
					swipe_left.Invoke();
				}
			}
		} else if (x < y && threshold < y) {
			if (0f < direction.y) {
				if (swipe_up != null) {
					swipe_up.Invoke();
				}
			} else {
				if (swipe_down != null) {
					swipe_down.Invoke();
				}
			}
		}

		Reset();
	}

	private void Reset() {
		start_pos = Vector3.zero;
		end_pos = Vector3.zero;
		direction = Vector3.zero;
	}
}
