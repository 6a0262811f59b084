/*
 * Serializable reorderable array of sprites for inspector use.
 */
namespace StageExtension{
	[System.Serializable]
	public class SpriteList : Malee.ReorderableArray<UnityEngine.Sprite> {}
}
