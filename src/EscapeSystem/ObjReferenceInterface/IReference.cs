namespace EscapeSystem.ObjReferenceInterface{
	/// <summary>
	/// ObjReferenceGroupに登録する参照オブジェクト
	/// </summary>
	public interface IReference {
	}
}
