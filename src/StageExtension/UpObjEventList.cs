/*
 * Serializable reorderable array of UP objects for inspector use.
 */
namespace StageExtension{
	[System.Serializable]
	public class UpObjEventList : Malee.ReorderableArray<EscapeSystem.UpObjEvent> {}
}
