/*
 * Serializable reorderable array of game objects for inspector use.
 */
namespace StageExtension{
	[System.Serializable]
	public class GameObjectList : Malee.ReorderableArray<UnityEngine.GameObject> {}
}
