// Stand-in for Unity UI's Image and Slider (uGUI is not drawn here; they keep their values).
namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public Sprite sprite { get; set; }
	}

	public class Slider : MonoBehaviour {
		public float value { get; set; }
	}
}
