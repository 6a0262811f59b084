/// <summary>
/// マネージャーを使うステージのオブジェクト(StageBehavior.Initで初期化)
/// </summary>
public interface IStageObject {
	void Init(BaseGameManager manager);
}
