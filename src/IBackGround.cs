/// <summary>
/// 背景ごとの制御(StageBehaviorのbgs)。UPの表示・終了を受ける
/// </summary>
public interface IBackGround {
	void Init();
	/// <summary>
	/// Receives the tag of the UP being shown; BgUpClose receives the tag of the one closing.
	/// </summary>
	void BgUpShow(string bgtag);
	void BgUpClose(string bgtag);
}
