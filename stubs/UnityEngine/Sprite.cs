// Stand-in for Unity's Sprite: a blank placeholder that has only its name (no image here).
namespace UnityEngine {
	public class Sprite : Object {
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}
}
