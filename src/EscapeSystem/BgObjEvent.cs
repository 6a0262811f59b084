/*
 * A tappable scene object that calls its inspector-set events on press and on release. Both are
 * skipped while the manager reports IsEventLock, which includes any time a text window is open.
 * Before Init the manager is null and the events always fire. The properties toggle the object,
 * its sprite and its collider separately.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EscapeSystem{
	/// <summary>
	/// 部屋のタップできるオブジェクト。押した時・離した時にイベントを呼ぶ(マネージャーのEventLock中は受けない)
	/// </summary>
	[RequireComponent(typeof(SpriteRenderer), typeof(BoxCollider2D))]
	public class BgObjEvent : MonoBehaviour, IObjEvent, IStageObject {
		//0:同じフレームの2度押しを受けない
		[SerializeField]
		int eventtype;
		//押した時のイベント
		[SerializeField]
		UnityEvent downevent = new UnityEvent();
		//離した時のイベント(タップ)
		[SerializeField]
		UnityEvent upevent = new UnityEvent();

		BaseGameManager manager;

		public int type{ get { return eventtype; } }
		public bool IsButtonDown{ get { return !IsLock; } }
		public bool IsButtonUp{ get { return !IsLock; } }
		/// <summary>
		/// A null manager counts as unlocked.
		/// </summary>
		bool IsLock{ get { return manager != null && manager.IsEventLock; } }

		//オブジェクトの表示
		public bool IsActive{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}
		//スプライトの表示
		public bool IsRender{
			get { return GetComponent<SpriteRenderer>().enabled; }
			set { GetComponent<SpriteRenderer>().enabled = value; }
		}
		//当たり判定
		public bool IsColl{
			get { return GetComponent<Collider2D>().enabled; }
			set { GetComponent<Collider2D>().enabled = value; }
		}

		public void Init(BaseGameManager _manager){
			manager = _manager;
		}

		public void ButtonDown(){
			if(IsLock){return;}
			downevent.Invoke();
		}

		public void ButtonUp(){
			if(IsLock){return;}
			upevent.Invoke();
		}

		public void ButtonMove(){}
		public void ButtonMoved(){}
		public void ButtonStay(){}
	}
}
