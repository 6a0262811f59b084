/*
 * Serializable reorderable array of 2D colliders for inspector use.
 */
namespace StageExtension{
	[System.Serializable]
	public class Collider2DList : Malee.ReorderableArray<UnityEngine.Collider2D> {}
}
