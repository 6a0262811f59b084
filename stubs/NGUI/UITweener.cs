// Stand-in for NGUI's UITweener, TweenPosition and TweenScale (NGUI is not available here).
// Nothing moves over time and no finish event fires: the person at the player calls the finish method.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;

	public void Play(bool forward = true) {
		enabled = true;
		Engine.Print("tween: " + gameObject.name);
	}
	public void PlayForward() { Play(true); }
	public void ResetToBeginning() { }
}

public class TweenPosition : UITweener {
	public Vector3 from, to;

	public Transform cachedTransform => transform;
}

public class TweenScale : UITweener {
}
