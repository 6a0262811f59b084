/*
 * Holds a persisted on/off character flag, loaded from PlayerPrefs before the first scene (default
 * on) and saved on each toggle.
 */
using UnityEngine;

namespace UI {
	public class CharaSwitch {
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
		static void Init() {
			IsChara = PlayerPrefs.GetInt("ischara", 1) == 1;
		}

		public static bool IsChara { get; private set; }

		public static void Change() {
			IsChara = !IsChara;
			PlayerPrefs.SetInt("ischara", IsChara ? 1 : 0);
		}
	}
}
