/*
 * Bar button that fires OnEvent on tap, but only while active and when the optional IsTap gate
 * returns true.
 */
using System;
using UnityEngine;

namespace UI {
	//バーのボタン (タップでOnEvent)
	public class UIButtonObj : MonoBehaviour {
		public event Action OnEvent;
		//タップを通すか (持ち主のバーが決める。falseならOnEventまで行かない)
		public Func<bool> IsTap;

		public bool IsActive {
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		//タップ (隠れている時は無視)
		public void OnClick() {
			if (!IsActive || (IsTap != null && !IsTap())) {
				return;
			}
			if (OnEvent != null) {
				OnEvent();
			}
		}
	}
}
