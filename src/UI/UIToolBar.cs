/*
 * Tool bar holding the location label, the bottom bar and two lock flags. Locking All sets both
 * the item lock and the bottom lock; locking Bottom sets only the bottom lock. IsToolBarActive
 * works out which bottom buttons show from the manager's room table.
 */
using UnityEngine;

namespace UI {
	//ツールバー (部屋の名前・下部バー・バーのロック)
	public class UIToolBar : MonoBehaviour, IUIObject {
		[SerializeField]
		private UIBottombar bottombar;
		//部屋の名前
		[SerializeField]
		private UILabel location;

		private BaseGameManager manager;
		private bool itemlock;
		private bool bottomlock;

		public UIBottombar Bottombar { get { return bottombar; } }

		//初期化。OP・EDはマネージャーが無いので(部屋が無い)バーはロックしたまま
		public void Init() {
			// Without a manager both locks are set; with one, both are cleared.
			Lock(ToolBarType.All, manager == null);
		}

		public void Init(BaseGameManager _manager) {
			manager = _manager;
			Init();
		}

		//今の部屋
		public void SetLocation() {
			SetLocation(manager.GetBgObj.GetBgTag);
		}

		//同じ名前なら変えない
		public void SetLocation(string locationname) {
			if (location.text != locationname) {
				location.text = locationname;
			}
		}

		/// <summary>
		/// 下部バーのボタン。true = 背景UP中(戻るだけ)、false = 背景UPを閉じた後、今の部屋のボタンに戻す
		/// </summary>
		public void IsToolBarActive(ToolBarType type, bool isactive) {
			if (manager == null) {
				return;
			}
			string bgtag = manager.GetBgObj.GetBgTag;
			// With isactive true only back shows. With false, back and the arrows follow the
			// current room's table entry.
			bottombar.back.IsActive = isactive || !manager.IsBackHide(bgtag);
			bottombar.LeftArrow.IsActive = !isactive && !manager.IsLeftArrowHide(bgtag);
			bottombar.RightArrow.IsActive = !isactive && !manager.IsRightArrowHide(bgtag);
		}

		//All = アイテムバーと下部バー、Bottom = 下部バーだけ
		public void Lock(ToolBarType type, bool islock) {
			if (type == ToolBarType.All) {
				itemlock = islock;
			}
			// Set for both types, so unlocking All also unlocks the bottom bar.
			bottomlock = islock;
		}

		//All = アイテムバーのロック、Bottom = 下部バーのロック
		public bool IsLock(ToolBarType type) {
			return type == ToolBarType.All ? itemlock : bottomlock;
		}
	}
}
