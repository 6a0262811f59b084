/*
 * Bottom bar with a back button and two arrows. Back first closes the top background UP and stops
 * there; only with no UP open does the tap pass on to the button's OnEvent. The arrows pass the
 * current room tag to the handler set with SetEvent. Nothing responds without a manager or while
 * the bottom bar is locked.
 */
using System;
using UnityEngine;

namespace UI {
	//下部バー (戻る・左右の矢印)
	public class UIBottombar : MonoBehaviour, IUIObject {
		[SerializeField]
		private UIButtonObj backbutton;
		[SerializeField]
		private ArrowObj leftarrow;
		[SerializeField]
		private ArrowObj rightarrow;

		private BaseGameManager manager;

		public UIButtonObj back { get { return backbutton; } }
		public ArrowObj LeftArrow { get { return leftarrow; } }
		public ArrowObj RightArrow { get { return rightarrow; } }

		public void Init(BaseGameManager _manager) {
			manager = _manager;
			// Back's IsTap gate is this bar's OnBack, so its return value decides whether OnEvent
			// fires.
			backbutton.IsTap = OnBack;
		}

		//マネージャー無し(OP・ED)か、下部バーのロック中は押せない
		private static bool IsLock(BaseGameManager manager) {
			return manager == null || manager.GetToolBar.IsLock(ToolBarType.Bottom);
		}

		//戻る: 背景UPが開いていれば閉じる。無ければOnEvent(部屋の移動)へ
		private bool OnBack() {
			if (IsLock(manager)) {
				return false;
			}
			if (manager.IsBgUp) {
				manager.OnBgUpClose();
				return false;
			}
			return true;
		}

		//矢印 (タップで今の部屋のタグを渡す)
		public class ArrowObj : MonoBehaviour, IUIObject {
			private BaseGameManager manager;
			private Action<string> onevent;

			public bool IsActive {
				get { return gameObject.activeSelf; }
				set { gameObject.SetActive(value); }
			}

			public void Init(BaseGameManager _manager) {
				manager = _manager;
			}

			public void SetEvent(Action<string> _event) {
				onevent = _event;
			}

			//タップ
			public void OnClick() {
				if (!IsActive || IsLock(manager) || onevent == null) {
					return;
				}
				onevent(manager.GetBgObj.GetBgTag);
			}
		}
	}
}
