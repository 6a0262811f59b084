/*
 * One volume slider whose type is chosen in the inspector. Each change applies the value to the
 * global volume or to the BGM or SE categories, then stores it at once under the same PlayerPrefs
 * keys that UGUISoundVolume reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIVolumeContents : MonoBehaviour {
	private enum SoundType {
		GLOBAL,//グローバル
		BGM,
		SE
	}
	[SerializeField]
	private SoundType soundtype;
	[SerializeField]
	private Slider volume;

	private string savetag;

	public float Volume {
		get { return volume.value; }
		set { volume.value = value; }
	}
	public void OnChanged() {
		if (soundtype == SoundType.GLOBAL) {
			savetag = "global_volume";
			AudioController.SetGlobalVolume(volume.value);
		} else if (soundtype == SoundType.BGM) {
			savetag = "bgm_volume";
			AudioController.SetCategoryVolume("BGM", volume.value);
		} else if (soundtype == SoundType.SE) {
			savetag = "se_volume";
			AudioController.SetCategoryVolume("SE", volume.value);
			AudioController.SetCategoryVolume("StageSE", volume.value);
		}
		PlayerPrefs.SetFloat(savetag, volume.value);
	}
}
