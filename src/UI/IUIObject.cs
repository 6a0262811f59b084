/*
 * UI parts that UIManager hands the stage manager to when the stage starts.
 */
namespace UI {
	//UIManagerがステージ開始時にマネージャーを渡すUI
	public interface IUIObject {
		void Init(BaseGameManager _manager);
	}
}
