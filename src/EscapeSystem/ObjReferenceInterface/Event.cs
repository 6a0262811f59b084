/*
 * Delegate types for the show and close callbacks of referenced objects.
 */
namespace EscapeSystem.ObjReferenceInterface{
	/// <summary>
	/// 参照オブジェクトのイベント(ReferenceEventのOnShow/OnClose)
	/// </summary>
	public static class Event {
		public delegate void Show();//表示した時
		public delegate void Close();//閉じた時
	}
}
