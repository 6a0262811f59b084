// Stand-in for Unity's Canvas (UI root; only its enabled state is kept).
namespace UnityEngine {
	public class Canvas : Behaviour {
	}
}
