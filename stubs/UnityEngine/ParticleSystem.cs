// Stand-in for Unity's ParticleSystem: keeps whether it plays (nothing is drawn, nothing printed).
namespace UnityEngine {
	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}
}
