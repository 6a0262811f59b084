/*
 * Drives one stage's room navigation and its helper calls. Init takes references from the manager
 * and wires the toolbar back and arrow buttons to moves between named rooms. BgMove blocks
 * overlapping moves through ismove and starts the IMoveBg coroutine. That coroutine locks input,
 * plays the move sound, fades the camera and calls BgShow inside the fade callback. BgShow
 * refreshes the location label and arrow visibility before the manager's moved event. The
 * remaining members show dialogue lines once per saved flag, play sounds, set Session flags or
 * PlayerPrefs values, and run named actions from Events; most of them depend on Init having run
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StageExtension;
using EscapeSystem;
using UI;

public class StageBehavior : MonoBehaviour {
	[SerializeField, MyRange(0f, 1f)]
	private float movetime;
	/// <summary>
	/// Fade color handed to CameraFade.Trans during a room move.
	/// </summary>
	[SerializeField]
	private Color movecolor;
	private BaseGameManager manager;
	private BgObjManager GetBg;
	private UpScreenManager GetUpScreen;
	private ItemManager GetItem;
	private UIManager GetUI;
	private UIToolBar GetToolbar;
	/// <summary>
	/// Scene ID taken with the "stage_" prefix in Init; GetItemSeif uses it as the level tag when
	/// it gets a non-empty calltag.
	/// </summary>
	private string st_leveltag;
	//バーの矢印分。
	public UIButtonObj back { get; private set; }
	public UIBottombar.ArrowObj leftarrow { get; private set; }
	public UIBottombar.ArrowObj rightarrow { get; private set; }
	/// <summary>
	/// Set by BgMove and cleared near the end of IMoveBg, so move requests made during a fade are
	/// dropped.
	/// </summary>
	private bool ismove;
	private AudioObject bgm;
	/// <summary>
	/// Raised with the destination stage tag after the fade, once input is unlocked.
	/// </summary>
	public event System.Action<string> OnBgMoveFinish;
	[SerializeField]
	private List<MonoBehaviour> bgs;
	public Yumekichi yumekichi;
	/// <summary>
	/// Named callbacks run by EventExecute; an unknown key is logged, not thrown.
	/// </summary>
	public Dictionary<string, System.Action> Events = new Dictionary<string, System.Action>();

	/// <summary>
	/// The buttons must be fetched before ArrowButtonCheck reads them. Stage objects under this
	/// transform get the manager too, including inactive ones, since GetComponentsInChildren is
	/// called with true.
	/// </summary>
	public void Init(BaseGameManager _manager) {
		manager = _manager;
		GetBg = manager.GetBgObj;
		GetUpScreen = manager.GetUpScreen;
		GetItem = manager.GetItem;
		GetUI = manager.GetUIManager;

		GetToolbar = GetUI.ToolBar;
		back = GetUI.ToolBar.Bottombar.back;
		back.OnEvent += MoveBgBack;
		back.IsActive = false;
		leftarrow = GetUI.ToolBar.Bottombar.LeftArrow;
		leftarrow.SetEvent(OnLeft);
		rightarrow = GetUI.ToolBar.Bottombar.RightArrow;
		rightarrow.SetEvent(OnRight);
		//条件反映
		ArrowButtonCheck();

		st_leveltag = SceneMerge.GetActiveSceneID("stage_");
		// The manager's zoom show and close events are passed on to every background and to
		// yumekichi.
		manager.OnBgShowEvent += (string bgtag) => OnBgShow(bgtag);
		manager.OnBgCloseEvent += (string bgtag) => OnBgClose(bgtag);

		IStageObject[] stageobjs = this.transform.GetComponentsInChildren<IStageObject>(true);
		for (int i = 0; i < stageobjs.Length; i++) {
			stageobjs[i].Init(manager);
		}
		// The label shows the background tag unchanged, because GetLocationName returns its
		// argument.
		GetUI.ToolBar.SetLocation(GetLocationName(GetBg.GetBgTag));

		OnBgMoveFinish += HandleOnBgMoveFinish;
		for (int i = 0; i < bgs.Count; i++) {
			bgs[i].GetComponent<IBackGround>().Init();
		}
		yumekichi.Init();
	}
	//矢印とかの出し方を決めるミニマムな設定。
	public void ArrowButtonCheck() {
		// Each button is visible unless the manager says to hide it for the current background
		// tag.
		back.IsActive = !manager.IsBackHide(GetBg.GetBgTag);
		leftarrow.IsActive = !manager.IsLeftArrowHide(GetBg.GetBgTag);
		rightarrow.IsActive = !manager.IsRightArrowHide(GetBg.GetBgTag);
	}
	//各ステージのスクリプトで呼び出されてるので、コルーチンでは呼び出さないようにすること。
	public void BgMovedEvent(string bgtag) {
		// Uses the same rules as ArrowButtonCheck but skips buttons Init has not assigned yet. The
		// bgtag argument is ignored in favour of the manager's current tag.
		if (back != null) {
			back.IsActive = !manager.IsBackHide(GetBg.GetBgTag);
		}
		if (leftarrow != null) {
			leftarrow.IsActive = !manager.IsLeftArrowHide(GetBg.GetBgTag);
		}
		if (rightarrow != null) {
			rightarrow.IsActive = !manager.IsRightArrowHide(GetBg.GetBgTag);
		}
	}

	/// <summary>
	/// The left arrow acts only in 食堂, going to 通路, and OnRight acts only in 通路, going to 食堂; in
	/// other rooms the arrows do nothing.
	/// </summary>
	private void OnLeft(string bgtag) {
		if (bgtag == "食堂") {
			OnBg02Move();
		}
	}
	private void OnRight(string bgtag) {
		if (bgtag == "通路") {
			OnBg03Move();
		}
	}

	/// <summary>
	/// Back-button map: 通路 goes to 自室; 廊下 and 整備室 go to 食堂; エンジン goes to 廊下; 船外準備室, 重力制御室 and 操縦室
	/// go to 通路. Any other tag does nothing.
	/// </summary>
	private void MoveBgBack() {
		if (GetBg.GetBgTag == "通路") {
			OnBg01Move();
		} else if (GetBg.GetBgTag == "廊下" ||
				   GetBg.GetBgTag == "整備室") {
			OnBg03Move();
		} else if (GetBg.GetBgTag == "エンジン") {
			OnBg04Move();
		} else if (GetBg.GetBgTag == "船外準備室" ||
				   GetBg.GetBgTag == "重力制御室" ||
				   GetBg.GetBgTag == "操縦室") {
			OnBg02Move();
		}
	}

	public void OnBgUpShow(string bgtag) {
		OnBgUpShow(bgtag, true);
	}

	/// <summary>
	/// Opens a zoomed view of bgtag through the manager, with the "up" sound unless issound is
	/// false.
	/// </summary>
	public void OnBgUpShow(string bgtag, bool issound) {
		if (issound) {
			AudioController.Play("up");
		}
		manager.BgUp(bgtag);
	}

	private void OnBgShow(string bgtag) {
		for (int i = 0; i < bgs.Count; i++) {
			bgs[i].GetComponent<IBackGround>().BgUpShow(bgtag);
		}
		yumekichi.BgUpShow();
	}
	private void OnBgClose(string bgtag) {
		for (int i = 0; i < bgs.Count; i++) {
			bgs[i].GetComponent<IBackGround>().BgUpClose(bgtag);
		}
		yumekichi.BgUpClose();
	}

	private void HandleOnBgMoveFinish(string value) {
	}

	//各ステージのスクリプトで呼び出されてるので、コルーチンでは呼び出さないようにすること。
	public void OnItemUpShow(string uptag) {
		GetUpScreen.Show(uptag);
	}

	public void OnNoneGetItem() {
		// Random.Range with int bounds excludes the upper one, so the tag is 入手不可_1 or 入手不可_2.
		string calltag = PublicMethod.StringBuild("入手不可_", Random.Range(1, 3));
		manager.TextWindowShow("共通", calltag);
	}

	//背景を出す。
	public IEnumerator IMoveBg(string leveltag, string stagetag) {
		yield return IMoveBg(leveltag, stagetag, null, null);
	}
	public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent) {
		yield return IMoveBg(leveltag, stagetag, fadeevent, null);
	}
	public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent, System.Action fadefinishevent) {
		// Any open text window is closed without sound and input is locked before the fade starts.
		// A btn_move sound that is still playing is stopped so that a fresh one starts.
		if (manager.GetTextWindow.IsActive) {
			manager.GetTextWindow.OnClose_NoSound();
		}
		manager.EventLock(true, true);
		if (AudioController.IsPlaying("btn_move")) {
			AudioController.Stop("btn_move");
		}
		AudioObject audio = AudioController.Play("btn_move");
		// With no audio object, cliplength falls back to 0.25, and CameraFade.Trans gets half of
		// it, 0.125.
		float cliplength = audio != null ? audio.clipLength : 0.25f;
		yield return CameraFade.Trans(cliplength/2f, 0f, movecolor, () => {
			BgShow(leveltag, stagetag);
			if (fadeevent != null) {
				fadeevent();
			}
		});
		// Waits one frame after the fade before unlocking input and clearing ismove.
		yield return null;
		manager.EventLock(false, true);
		ismove = false;
		if (fadefinishevent != null) {
			fadefinishevent();
		}
		if (OnBgMoveFinish != null) {
			OnBgMoveFinish(stagetag);
		}
		//ステージクリアしてるなら、部屋を動けなくしておく。
		if (Session.GetBool("st8_clear")) {
			GetBg.IsCollLock = true;
		}
	}
	private string GetLocationName(string stagetag) {
		//戻れる部屋。
		return stagetag;
	}
	/// <summary>
	/// The location label and arrows are refreshed before the manager's moved event, so listeners
	/// see the new room's state. Open zoom views are closed and the bottom bar gets the room's
	/// buttons back.
	/// </summary>
	public void BgShow(string leveltag, string stagetag) {
		manager.BgMove(leveltag, stagetag);

		GetUI.ToolBar.SetLocation(GetLocationName(stagetag));
		BgMovedEvent(stagetag);

		// Only while a zoom view is open are all views closed and the bottom toolbar turned off.
		if (manager.IsBgUp) {
			manager.AllBgUpClose();
			GetUI.ToolBar.IsToolBarActive(ToolBarType.Bottom, false);
		}

		manager.BgMovedEvent(stagetag);
		BGMVolume();
	}
	private void BgMove(string leveltag, string bgtag) {
		// A second request while a move is running is dropped, not queued.
		if (ismove) {
			return;
		}
		ismove = true;
		CoroutineCommon.Start(IMoveBg(leveltag, bgtag));
	}

	public void GetItemSeif(string savetag, string calltag) {
		//入手済かどうか
		if (!Session.GetBool(savetag)) {
			Session.SetBool(savetag, true);
			GetUpScreen.AllClose(false);
			manager.AllBgUpClose();
			string leveltag = string.Empty;
			if (string.IsNullOrEmpty(calltag)) {
				leveltag = "共通";
				calltag = PublicMethod.StringBuild("アイテム入手時_", Random.Range(1, 3));
			} else {
				leveltag = st_leveltag;
			}
			manager.TextWindowShow(leveltag, calltag);
		}
	}

	public void OnceStageSerif(string savetag, string calltag) {
		// Same once-only gate as GetItemSeif, but without closing any views.
		if (!Session.GetBool(savetag)) {
			Session.SetBool(savetag, true);
			manager.TextWindowShow_Stage(calltag);
		}
	}
	public IEnumerator OnceStageSerif_Event(string savetag, string calltag) {
		// Yields the manager's event text window routine; if the flag is already set, it ends at
		// once.
		if(!Session.GetBool(savetag)) {
			Session.SetBool(savetag, true);
			yield return manager.TextWindowEventShow_Stage(calltag);
		}
	}

	public IEnumerator IInputSerif(bool issuccess) {
		// issuccess picks 入力_正解_ or 入力_間違う_, and a suffix of 1 or 2 is appended.
		string calltag = issuccess ? "入力_正解_" : "入力_間違う_";
		calltag = PublicMethod.StringBuild(calltag, Random.Range(1, 3));
		yield return manager.TextWindowEventShow("共通", calltag);
	}
	public IEnumerator IInputSerif() {
		yield return manager.TextWindowEventShow_Common("開いた");
	}

	public void InputFailed() {
		manager.TextWindowShow("共通", "入力_失敗");
	}

	public void OnSerif_Stage(string calltag) {
		manager.TextWindowShow_Stage(calltag);
	}
	public void OnOnceSerif_Stage(string calltag) {
		// The key is scene name, "_", calltag and "_st"; for scene A and tag X that gives A_X_st,
		// so the line plays once per scene. OnOnceSerif_Common uses "_com", so the same tag keeps
		// separate flags in the two lists.
		string savetag = PublicMethod.StringBuild(SceneMerge.GetActiveSceneName(), "_", calltag, "_st");
		if (!Session.GetBool(savetag)) {
			Session.SetBool(savetag, true);
			manager.TextWindowShow_Stage(calltag);
		}
	}

	public void OnSerif_Common(string calltag) {
		manager.TextWindowShow_Common(calltag);
	}
	public void OnOnceSerif_Common(string calltag) {
		string savetag = PublicMethod.StringBuild(SceneMerge.GetActiveSceneName(), "_", calltag, "_com");
		if (!Session.GetBool(savetag)) {
			Session.SetBool(savetag, true);
			manager.TextWindowShow_Common(calltag);
		}
	}

	public void SoundPlay(string audioid) {
		AudioController.Play(audioid);
	}

	/// <summary>
	/// Quieter music in 居間 (0.6) and トンネル (0.4), full volume elsewhere. Nothing assigns the bgm
	/// field, so this has no effect.
	/// </summary>
	private void BGMVolume() {
		string bgtag = GetBg.GetBgTag;
		float volume = 1f;
		if (bgtag == "居間") {
			volume = 0.6f;
		} else if (bgtag == "トンネル") {
			volume = 0.4f;
		}
		if (bgm != null) {
			bgm.volume = volume;
		}
	}

	public void BGMStop() {
		AudioController.StopMusic(0.5f);
	}

	public IEnumerator IAudioLengthWait(string audiotag) {
		yield return IAudioLengthWait(audiotag, 0.5f);
	}
	public IEnumerator IAudioLengthWait(string audiotag, float waittime) {
		// The wait is clip length plus waittime; a 2 s clip with the default 0.5 gives 2.5 s. If
		// no audio object comes back, only waittime is waited.
		float cliplength = waittime;
		AudioObject audio = AudioController.Play(audiotag);
		if (audio != null) {
			cliplength = audio.clipLength + waittime;
		}
		yield return CoroutineCommon.Wait(cliplength);
	}

	public void EventExecute(string key) {
		if (Events != null) {
			if (Events.ContainsKey(key)) {
				Events[key]();
			} else {
				Debug.LogFormat("None Event: {0}", key);
			}
		}
	}

	public void Clear() {
		// Deletes all Session data, which includes the once-only dialogue flags set above.
		Session.AllDelete();
	}

	public void SetOnFlag(string flagtag) {
		Session.SetBool(flagtag, true);
	}
	public void SetOffFlag(string flagtag) {
		Session.SetBool(flagtag, false);
	}

	public void SetOnData(string flagtag) {
		// Stores a PlayerPrefs int of 1 here and 0 in SetOffData, unlike SetOnFlag and SetOffFlag,
		// which use Session.
		PlayerPrefs.SetInt(flagtag, 1);
	}
	public void SetOffData(string flagtag) {
		PlayerPrefs.SetInt(flagtag, 0);
	}

	public bool IsItemtoUp(string selectitem, string upobj) {
		// True only when both the selected item and the open zoom view match exactly.
		return GetItem.SelectedItem == selectitem && GetUpScreen.GetUpObjTag == upobj;
	}

	public void ShelfToDrawerSound(bool isshelf) {
		string soundtag = string.Empty;
		if (isshelf) {
			soundtag = "shelf_box_open";
		} else {
			soundtag = "drawer";
		}
		AudioController.Play(soundtag);
	}

	public void OnBg01Move() {
		// Each OnBgNNMove passes the same room name as level tag and stage tag.
		BgMove("自室", "自室");
	}
	public void OnBg02Move() {
		BgMove("通路", "通路");
	}
	public void OnBg03Move() {
		BgMove("食堂", "食堂");
	}
	public void OnBg04Move() {
		BgMove("廊下", "廊下");
	}
	public void OnBg05Move() {
		BgMove("整備室", "整備室");
	}
	public void OnBg06Move() {
		BgMove("エンジン", "エンジン");
	}
	public void OnBg07Move() {
		BgMove("船外準備室", "船外準備室");
	}
	public void OnBg08Move() {
		BgMove("重力制御室", "重力制御室");
	}
	public void OnBg09Move() {
		BgMove("操縦室", "操縦室");
	}

	public void Bg01_DoorLock() {

	}
}
