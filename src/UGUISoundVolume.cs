/*
 * Volume settings panel. On Awake it reads the global, BGM and SE levels from PlayerPrefs (default
 * 1), applies them to AudioController and sets the sliders to match. Slider callbacks change
 * volumes live, and Hide saves the three values, plays a click, disables the canvas and raises
 * OnHide. The SE slider drives both the SE and StageSE categories.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUISoundVolume : Singleton<UGUISoundVolume> {
	[SerializeField]
	private Canvas self;
	[SerializeField]
	private Slider global;
	[SerializeField]
	private Slider bgm;
	[SerializeField]
	private Slider se;

	public event System.Action OnHide;

	private void Awake() {
		Init();
	}

	public void Init() {
		float globalvol = PlayerPrefs.GetFloat("global_volume", 1f);
		float bgmvol = PlayerPrefs.GetFloat("bgm_volume", 1f);
		float sevol = PlayerPrefs.GetFloat("se_volume", 1f);
		AudioController.SetGlobalVolume(globalvol);
		AudioController.SetCategoryVolume("BGM", bgmvol);
		AudioController.SetCategoryVolume("SE", sevol);
		AudioController.SetCategoryVolume("StageSE", sevol);
		global.value = globalvol;
		bgm.value = bgmvol;
		se.value = sevol;
	}

	public void Show() {
		self.enabled = true;
	}

	public void Hide() {
		DataSave();
		AudioController.Play("btn");
		self.enabled = false;
		if (OnHide != null) {
			OnHide();
		}
	}

	private void DataSave() {
		// This class writes PlayerPrefs only from Hide; live slider changes are not stored by it.
		PlayerPrefs.SetFloat("global_volume", global.value);
		PlayerPrefs.SetFloat("bgm_volume", bgm.value);
		PlayerPrefs.SetFloat("se_volume", se.value);
	}

	public void OnGlobalVolChanged() {
		AudioController.SetGlobalVolume(global.value);
	}
	public void OnBGMVolChanged() {
		AudioController.SetCategoryVolume("BGM", bgm.value);
	}
	public void OnSEVolChanged() {
		AudioController.SetCategoryVolume("SE", se.value);
		AudioController.SetCategoryVolume("StageSE", se.value);
	}

	public void OnSEPlay() {
		AudioController.Play("btn");
	}
}
