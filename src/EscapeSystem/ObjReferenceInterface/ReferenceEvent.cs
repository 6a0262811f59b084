/*
 * Base component with Show and Close event fields, a manager reference and a text flag for
 * subclasses.
 */
using UnityEngine;

namespace EscapeSystem.ObjReferenceInterface{
	public class ReferenceEvent : MonoBehaviour {
		//マネージャーインスタンス参照
		protected BaseGameManager manager;


		//イベント
		public Event.Show OnShow;
		public Event.Close OnClose;


		protected bool istextshow = false;

	}
}
