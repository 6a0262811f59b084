/*
 * Holds the tool bar and UI camera, and passes the manager to every IUIObject below it, including
 * inactive ones.
 */
using UnityEngine;
using UI;

//UIの管理 (ツールバーとUIカメラ)
public class UIManager : MonoBehaviour {
	[SerializeField]
	private UIToolBar toolbar;
	[SerializeField]
	private UICamera uicamera;

	public UIToolBar ToolBar { get { return toolbar; } }
	public UICamera GetUICamera { get { return uicamera; } }

	//配下のUI(非アクティブも)にマネージャーを渡す
	public void Init(BaseGameManager manager) {
		IUIObject[] objs = GetComponentsInChildren<IUIObject>(true);
		for (int i = 0; i < objs.Length; i++) {
			objs[i].Init(manager);
		}
	}
}
