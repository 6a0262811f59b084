namespace EscapeSystem{
	/// <summary>
	/// UP画面のタップできるオブジェクト(動きはBgObjEventと同じ)
	/// </summary>
	public class UpObjEvent : BgObjEvent {
	}
}
