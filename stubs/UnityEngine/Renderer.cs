// Stand-in for Unity's Renderer, SpriteRenderer, MeshRenderer and Material (drawing is not done here).
namespace UnityEngine {
	public class Renderer : Component {
		Material mat;
		public bool enabled { get; set; } = true;
		public Material material { get => mat ??= new Material(); set => mat = value; }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer {
	}

	public class Material : Object {
		public Color color { get; set; } = Color.white;
	}
}
