/*
 * Serializable reorderable array of sprite buttons for inspector use.
 */
namespace StageExtension{
	[System.Serializable]
	public class ButtonSpriteList : Malee.ReorderableArray<ButtonSprite> {}
}
