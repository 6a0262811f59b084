
/// <summary>
/// アイテム一つ分(画像名とUPのタグ)
/// </summary>
public class ItemInfo {
	public string SpriteName { get; set; }
	/// <summary>
	/// UpObjTag identifies the item and is fixed; only the sprite name can change.
	/// </summary>
	public string UpObjTag { get; private set; }

	public ItemInfo(string sprite, string uptag) {
		SpriteName = sprite;
		UpObjTag = uptag;
	}
}
