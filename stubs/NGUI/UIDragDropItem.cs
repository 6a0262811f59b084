// Stand-in for NGUI's UIDragDropItem (NGUI is not available here).
// NGUI's own flow, called by the player: StartDragging(), then OnDrag(delta) for each move,
// then StopDragging(surface) to drop it (surface may be null).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour {
	bool mDragging;

	protected Transform mTrans => transform;

	public void StartDragging() {
		if(mDragging) return;
		mDragging = true;
		OnDragDropStart();
	}

	public void OnDrag(Vector2 delta) {
		if(!mDragging) StartDragging();
		OnDragDropMove(delta);
	}

	public void StopDragging(GameObject go = null) {
		if(!mDragging) return;
		mDragging = false;
		OnDragDropRelease(go);
	}

	protected virtual void OnDragDropStart() { }
	protected virtual void OnDragDropMove(Vector2 delta) {
		mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
	}
	protected virtual void OnDragDropRelease(GameObject surface) { }
}
