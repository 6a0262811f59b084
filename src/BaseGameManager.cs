/*
 * Runs one stage's startup and then acts as the hub its parts call back into. Start clears the
 * per-play Session flags and lets IInit hand this manager to each part and wire up the input
 * trigger. It then either waits out a fade the previous scene still owns or fades in itself, plays
 * the prison effect, and finally calls IFadeEnd for subclass work. After that, Update drives the
 * trigger every frame. The public methods route the opening and closing of background UPs, arrow
 * visibility from the rooms table, input locking and the text window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;
using UI;

/// <summary>
/// ステージの基底マネージャー。部品の初期化、フェードイン、部屋とUP、入力ロック、テキスト表示。
/// </summary>
public class BaseGameManager : MonoBehaviour {
	//クリア演出のフェード時間
	[SerializeField]
	protected float fadetime;
	//クリア演出をするか
	[SerializeField]
	protected bool clearanima;

	[SerializeField]
	BgObjManager bgobj;
	[SerializeField]
	UpScreenManager upscreen;
	[SerializeField]
	ItemManager item;
	[SerializeField]
	UIManager uimanager;
	[SerializeField]
	UITextWindow textwindow;
	[SerializeField]
	CameraCon cameracon;
	[SerializeField]
	ClearScreen clear;
	//InputEventTriggerが同じオブジェクトにつく
	[SerializeField]
	ObjReferenceGroup refgroup;
	//ステージ番号と鎖
	[SerializeField]
	PrisonEffect prison;

	/// <summary>
	/// Obtained in IInit and null until then, which is why Update checks it before use.
	/// </summary>
	InputEventTrigger trigger;
	bool iseventlock;

	public BgObjManager GetBgObj { get { return bgobj; } }
	public UpScreenManager GetUpScreen { get { return upscreen; } }
	public ItemManager GetItem { get { return item; } }
	public UIManager GetUIManager { get { return uimanager; } }
	public UIToolBar GetToolBar { get { return GetUIManager.ToolBar; } }
	public UITextWindow GetTextWindow { get { return textwindow; } }
	public CameraCon GetCameraCon { get { return cameracon; } }
	public ClearScreen GetClear { get { return clear; } }

	//UPが開いた時、閉じた時(引数はUPのタグ)
	public event Action<string> OnBgShowEvent;
	public event Action<string> OnBgCloseEvent;

	//シーンのタップ禁止中(テキスト表示中も)
	public bool IsEventLock { get { return iseventlock || (textwindow != null && textwindow.IsActive); } }
	public bool IsBgUp { get { return bgobj.IsUp; } }

	IEnumerator Start() {
		//フラグはステージ1回のプレイのもの
		Session.AllDelete();
		yield return IInit();

		//フェードの操作権があったら返してフェード終了を待つ
		if (CameraFade.IsFadeLock) {
			CameraFade.IsFadeLock = false;
			yield return new WaitWhile(() => CameraFade.IsActive);
		} else {
			CameraFade.SetCameraActive(true);
			yield return CameraFade.Start(CameraFade.Mode.Out, 1f);
		}

		//ステージ番号と鎖の演出
		prison.Init();
		yield return prison.AnimaEffect();

		yield return IFadeEnd();
	}

	void Update() {
		if (trigger != null) {
			trigger.InputUpdate();
		}
	}

	//部品の初期化
	protected virtual IEnumerator IInit() {
		bgobj.Init(this);
		upscreen.Init(this);
		item.Init(this);
		uimanager.Init(this);
		textwindow.Init(this);
		// Subscribed here so that UpCloseEvent overrides receive the UP screen's close tag; an
		// IInit override that skips the base call loses this.
		upscreen.OnClose += UpCloseEvent;
		refgroup.Init(this);
		// The trigger comes from the reference group, so refgroup.Init must run before this line.
		trigger = refgroup.GetInstance<InputEventTrigger>();
		trigger.Init(this);
		yield break;
	}

	//フェードイン終了後
	protected virtual IEnumerator IFadeEnd() {
		yield break;
	}

	//移動ボタンの表示切り替え
	protected virtual void MoveButtonSwitch() {
	}

	//道具UPが閉じられた
	protected virtual void UpCloseEvent(string upobjtag) {
	}

	#region 背景
	public void BgMove(string leveltag, string stagetag) {
		bgobj.Move(leveltag, stagetag);
	}

	public void BgUp(string bgtag) {
		bgobj.Up(bgtag);
		if (OnBgShowEvent != null) {
			OnBgShowEvent(bgtag);
		}
		// Runs after the tag is pushed, so IsBgUp is already true when the buttons are recomputed.
		MoveButtonSwitch();
	}

	//一番上のUPを閉じる
	public void OnBgUpClose() {
		// This guard is needed because BgObjManager.Close reads the last stack entry and cannot
		// work on an empty stack.
		if (!IsBgUp) {
			return;
		}
		string bgtag = bgobj.Close();
		if (OnBgCloseEvent != null) {
			OnBgCloseEvent(bgtag);
		}
		MoveButtonSwitch();
	}

	public void AllBgUpClose() {
		// Each call pops one tag, so the loop ends when the stack is empty, firing OnBgCloseEvent
		// once per UP from the top down.
		while (IsBgUp) {
			OnBgUpClose();
		}
	}

	public void BgMovedEvent(string bgtag) {
		MoveButtonSwitch();
	}

	//UP中は戻るを出し、矢印を隠す
	public bool IsBackHide(string bgtag) {
		return !IsBgUp && !IsRoom(bgtag, 1);
	}
	/// <summary>
	/// Arrows are hidden whenever an UP is open; otherwise they are hidden only when the room's
	/// column is not "1".
	/// </summary>
	public bool IsLeftArrowHide(string bgtag) {
		return IsBgUp || !IsRoom(bgtag, 2);
	}
	public bool IsRightArrowHide(string bgtag) {
		return IsBgUp || !IsRoom(bgtag, 3);
	}

	//部屋データ(roomtag back left right)
	static Dictionary<string, string[]> rooms;
	/// <summary>
	/// Loads the rooms table once into a static cache shared for the app's lifetime. Rows with
	/// fewer than four columns are dropped, and a later row with the same tag replaces an earlier
	/// one. index 1, 2 and 3 pick the back, left and right columns, and only the exact text "1"
	/// counts; a null or unknown tag gives false.
	/// </summary>
	bool IsRoom(string bgtag, int index) {
		if (rooms == null) {
			rooms = new Dictionary<string, string[]>();
			foreach (string[] cols in PublicMethod.LoadTable("rooms")) {
				if (cols.Length >= 4) {
					rooms[cols[0]] = cols;
				}
			}
		}
		string[] room;
		return bgtag != null && rooms.TryGetValue(bgtag, out room) && room[index] == "1";
	}
	#endregion

	#region 入力
	//シーンのタップ(isbottomで下のバーも)
	public void EventLock(bool islock, bool isbottom = true) {
		// With isbottom, the bottom bar lock follows the same value, so unlocking here also
		// unlocks that bar.
		iseventlock = islock;
		if (isbottom) {
			GetToolBar.Lock(ToolBarType.Bottom, islock);
		}
	}

	public void EventLock(ToolBarType type, bool islock = true) {
		GetToolBar.Lock(type, islock);
	}

	//1フレーム後に解除
	public void EventLockRelease() {
		// Unlocks on the next frame via CoroutineCommon, so input stays locked for the rest of the
		// current frame.
		CoroutineCommon.Wait(() => EventLock(false));
	}
	#endregion

	#region テキスト
	public void TextWindowShow(string level, string calltag) {
		textwindow.Show(level, calltag);
	}
	public void TextWindowShow_Stage(string calltag) {
		// The level key is "stage_" plus the scene number, for example "stage_1" in Stage01.
		TextWindowShow(SceneMerge.GetActiveSceneID("stage_"), calltag);
	}
	public void TextWindowShow_Common(string calltag) {
		TextWindowShow("共通", calltag);
	}

	//閉じられるまで待つ
	public IEnumerator TextWindowEventShow(string level, string calltag) {
		TextWindowShow(level, calltag);
		// Waits until the window is hidden, which happens through the window's OnClose or
		// OnClose_NoSound.
		yield return new WaitWhile(() => textwindow.IsActive);
	}
	public IEnumerator TextWindowEventShow_Stage(string calltag) {
		yield return TextWindowEventShow(SceneMerge.GetActiveSceneID("stage_"), calltag);
	}
	public IEnumerator TextWindowEventShow_Common(string calltag) {
		yield return TextWindowEventShow("共通", calltag);
	}
	#endregion

	//ステージの残り物(アイテム)を消す
	public IEnumerator IDustClean() {
		// Yields one frame after clearing, so a caller that waits on this resumes a frame later.
		item.AllDelete();
		yield return null;
	}
}
