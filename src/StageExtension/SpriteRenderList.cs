/*
 * Serializable reorderable array of sprite renderers for inspector use.
 */
namespace StageExtension{
	[System.Serializable]
	public class SpriteRenderList : Malee.ReorderableArray<UnityEngine.SpriteRenderer> {}
}
