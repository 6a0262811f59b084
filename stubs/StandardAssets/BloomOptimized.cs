// Stand-in for Standard Assets' BloomOptimized image effect (nothing is drawn; it keeps its values).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class BloomOptimized : MonoBehaviour {
		public float threshold = 0.25f;
		public float intensity = 0.75f;
	}
}
