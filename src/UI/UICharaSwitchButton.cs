/*
 * Toggle button for the character flag. Init matches the slider tween and tint to the saved
 * CharaSwitch state. OnSwitch plays the tween, flips and saves the flag, greys the tinted sprites
 * when the flag is off, closes any open text window and raises buttonevent.
 */
using UnityEngine;

namespace UI {
	public class UICharaSwitchButton : MonoBehaviour,IUIObject {
		public event System.Action buttonevent;
		[SerializeField]
		private TweenPosition sliderbutton;
		[SerializeField]
		private NGUIChildColor charaswitch;

		private bool isswitch;

		private BaseGameManager manager;
		private Vector3 from_point, to_point;
		private float duration;
		public void Init(BaseGameManager _manager) {
			manager = _manager;
			if (sliderbutton != null) {
				//行き来できても面白そうなのでこっちを残しとく。
				from_point = sliderbutton.from;
				to_point = sliderbutton.to;
				duration = sliderbutton.duration;
				// When the flag starts off, the tween's from and to are swapped and the knob is
				// pinned at the original to point, so it starts in the off position.
				if (!CharaSwitch.IsChara) {
					sliderbutton.ResetToBeginning();
					sliderbutton.from = to_point;
					sliderbutton.to = from_point;
					sliderbutton.duration = duration;
					//ResetToBeginning後は再生しないようにする
					sliderbutton.enabled = false;
					//to座標で固定。
					sliderbutton.cachedTransform.localPosition = to_point;
				}
			}
			if (charaswitch != null) {
				charaswitch.SetColor(!CharaSwitch.IsChara ? Color.gray : Color.white);
			}
		}

		public void OnSwitch() {
			AudioController.Play("btn");
			// isswitch only tracks the tween's play direction and always starts false, whatever
			// the saved flag is.
			isswitch = !isswitch;
			if(sliderbutton != null) {
				sliderbutton.Play(isswitch);
			}
			CharaSwitch.Change();
			if (charaswitch != null) {
				charaswitch.SetColor(!CharaSwitch.IsChara ? Color.gray : Color.white);
			}

			if (manager.GetTextWindow != null) {
				if (manager.GetTextWindow.IsActive) {
					manager.GetTextWindow.OnClose_NoSound();
				}
			}
			if(buttonevent != null) {
				buttonevent();
			}
		}

		public void SliderTweenFinish() {
		}
	}
}
