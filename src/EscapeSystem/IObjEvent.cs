/*
 * Contract for objects that the input trigger sends press, release, drag and hold calls to, with
 * flags that accept or refuse press and release.
 */
namespace EscapeSystem{
	/// <summary>
	/// InputEventTriggerから呼ばれるタップ対象
	/// </summary>
	public interface IObjEvent {
		//0:同じフレームの2度押し・2度離しを受けない
		int type{get;}
		//ButtonDown/ButtonUpを受けるか
		bool IsButtonDown{get;}
		bool IsButtonUp{get;}

		void ButtonDown();//押した時
		void ButtonUp();//離した時
		void ButtonMove();//ドラッグ中
		void ButtonMoved();//ドラッグが外れた時
		void ButtonStay();//押し続けている時
	}
}
