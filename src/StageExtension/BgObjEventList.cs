/*
 * Serializable reorderable array of tappable scene objects for inspector use.
 */
namespace StageExtension{
	[System.Serializable]
	public class BgObjEventList : Malee.ReorderableArray<EscapeSystem.BgObjEvent> {}
}
