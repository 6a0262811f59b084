/*
 * Runs the first stage's puzzle flow on top of BaseGameManager. IInit picks the starting room and
 * wires the clear screen, the background open and close handlers, and the radio dial and door lock
 * callbacks; IFadeEnd then plays the opening event. The wearable device, used on the digital
 * clock, swaps the clock objects and plays a glass fade. The radio can be put into Yumekichi's
 * body before or after dialling 5-9-6, and either order starts the radio-answer sequence. The door
 * lock accepts 7-2-3, after which the door animation can play and DoorAnimaFinish runs IClear to
 * close views, hide the banner, stop music and start the clear screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using Malee;
using EscapeSystem;
using AdExtension;
using UI;
using DG.Tweening;

[RequireComponent(typeof(StageBehavior))]
public class Stage01 : BaseGameManager
{
	[SerializeField] Item item;
	StageBehavior stagebehavior;

	[SerializeField, Reorderable] StageExtension.BgObjEventList digitalclocks;
	[SerializeField] SpriteGroupTweenAlpha glass_fm;

	[SerializeField] SpriteLock radiolock;
	/// <summary>
	/// Dial answer, compared with the entered values through ListEqual in RadioLockCheck.
	/// </summary>
	List<int> radiolock_answer = new List<int>(){ 5, 9, 6 };
	[SerializeField, Reorderable] StageExtension.BgObjEventList yume_radios;

	[SerializeField] St1_DoorLock doorlock;
	[SerializeField] EscapeSystem.BgObjEvent doorlock_err;
	[SerializeField] EscapeSystem.BgObjEvent doorlock_ok;
	/// <summary>
	/// Door lock answer; DoorLockCheck compares against it only once at least three values are
	/// entered.
	/// </summary>
	List<int> doorlock_answer = new List<int>(){ 7, 2, 3 };
	[SerializeField] Animator door_anima;




	protected override IEnumerator IInit()
	{
		yield return base.IInit();

		BgMove("自室", "自室");
		GetToolBar.SetLocation();

		stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
		stagebehavior.Init(this);

		// The clear fade is set up only when fadetime is positive and clearanima is on, with
		// EventStart as its end callback; IClear checks the same condition and otherwise calls
		// EventStart directly.
		if(fadetime > 0 && clearanima)
		{
			GetClear.FadeInit(fadetime, GetClear.EventStart);
		} //f

		GetClear.OnShow += IClean;
		OnBgShowEvent += OnBgShow;
		OnBgCloseEvent += OnBgClose;

		stagebehavior.Events.Add("ゆめきち", OnYumekichi);
		radiolock.OnCheck += RadioLockCheck;
		// Plays the static only if it is not already playing, so repeated dial sounds do not
		// restart it.
		radiolock.OnSound += () =>
		{
			if(!AudioController.IsPlaying("jammer1"))
			{
				AudioController.Play("jammer1");
			}
		};

		doorlock.OnCheck += DoorLockCheck;
		doorlock.OnError += () =>
		{
			doorlock_err.IsActive = false;
		};
	} //func

	protected override IEnumerator IFadeEnd()
	{
		// The toolbar stays locked through the fade and the opening event, is locked again after
		// the text window, and is released one frame later.
		EventLock(ToolBarType.All, true);
		yield return base.IFadeEnd();

		AudioController.PlayMusic("st1_6");
		yield return CoroutineCommon.Wait(0.5f);
		yield return TextWindowEventShow_Stage("開始イベント");

		EventLock(ToolBarType.All, true);

		yield return null;
		EventLock(ToolBarType.All, false);
	} //func


	/// <summary>
	/// Given to GetClear.OnShow; runs IDustClean, waits a frame, then invokes the callback it
	/// received, if any.
	/// </summary>
	IEnumerator IClean(Action action)
	{
		yield return IDustClean();

		yield return null;
		if(action != null) action();
	} //func

	IEnumerator IClear()
	{
		yield return CoroutineCommon.Wait(0.5f);

		//背景UPのクローズ（全て）
		AllBgUpClose();

		//道具UP内のUPを閉じる."false"はobjcountの初期化を図らない
		GetUpScreen.AllClose(false);

		//ツールバー全体ロック
		EventLock(ToolBarType.All, true);

		yield return TextWindowEventShow_Stage("クリア");

		//ツールバー全体ロック
		EventLock(ToolBarType.All, true);

		if(AdManager.Instance != null)
		{
			AdManager.Instance.BannerHide();
		} //if

		stagebehavior.BGMStop();
		yield return null;

		if(fadetime > 0 && clearanima)
		{
			GetClear.FadeStart();
		} //if
		else
		{
			GetClear.EventStart();
		} //el
	} //func

	void OnBgShow(string bgtag)
	{

	} //func

	void OnBgClose(string bgtag)
	{
		//ドアの南京錠を閉じた
		if(bgtag == "自室のドアロック" && !doorlock.IsAnswer)
		{
			// Closing the door lock view before it is solved hides the error image and calls
			// doorlock.Init.
			doorlock_err.IsActive = false;
			doorlock.Init();
		} //if
	} //func

	protected override void UpCloseEvent(string upobjtag)
	{
		base.UpCloseEvent(upobjtag);

		//ラジオを閉じた時に音を止める
		if(upobjtag.Contains("ラジオ") && AudioController.IsPlaying("jammer1"))
		{
			// Contains matches both the ラジオ and ラジオ入力 up view tags.
			AudioController.Stop("jammer1");
		} //if
	} //func


	void SetItemUpSerif()
	{
	} //func

	protected override void MoveButtonSwitch()
	{
		stagebehavior.ArrowButtonCheck();
	} //func



	//デバイス
	public void OnGetDevice()
	{
		item.device.IsActive = false;
		GetItem.ItemGet("st01_item_Cyberglasses", "ウェアラブルデバイス", true);
		GetUpScreen.Show("ウェアラブルデバイス");
	} //func

	public void OnDigitalClock()
	{
		// Reacts only with the wearable device selected: any open text window closes silently, the
		// device is consumed and the clocks switch to their device view.
		if(GetItem.SelectedItem == "ウェアラブルデバイス")
		{
			if(GetTextWindow.IsActive) GetTextWindow.OnClose_NoSound();
			GetItem.ItemUsed("ウェアラブルデバイス");
			DigitalClockSwitch(true);
			EventLock(true, true);
			glass_fm.Play();
		} //if
	} //func

	void DigitalClockSwitch(bool ison)
	{
		// Index 0 stays visible but loses its collider, and index 1 is shown; the list needs at
		// least two entries.
		digitalclocks[0].IsColl = !ison;
		digitalclocks[1].IsActive = ison;
	} //func

	public void GlassTweenFinish()
	{
		StartCoroutine(IGlassTweenFinish());
	} //func

	IEnumerator IGlassTweenFinish()
	{
		yield return CoroutineCommon.Wait(0.5f);
		yield return TextWindowEventShow_Stage("グラス使用");
		EventLock(true, true);

		yield return null;
		EventLock(false, true);
	} //func

	public void OnGetRadio()
	{
		item.radio.IsActive = false;
		GetItem.ItemGet("st01_item_Radio", "ラジオ", true);
		GetUpScreen.Show("ラジオ");
	} //func

	/// <summary>
	/// Each call overwrites st1_doorlock, so a later wrong dial setting clears it again. With
	/// values 5, 9, 6 it becomes true, and if the radio is already inside Yumekichi (yume_radios[0]
	/// rendered) the success sequence starts.
	/// </summary>
	void RadioLockCheck(List<int> values)
	{
		//ラジオロックをタップした
		if(!Session.GetBool("st1_radio_tap"))
		{
			Session.SetBool("st1_radio_tap", true);
		} //if

		//正解しているか。
		Session.SetBool("st1_doorlock", values.ListEqual(radiolock_answer));

		//正解していたら音を鳴らし直す
		if(Session.GetBool("st1_doorlock"))
		{
			// A correct dial restarts the static even when it is already playing.
			if(AudioController.IsPlaying("jammer1")) AudioController.Stop("jammer1", 0.2f);
			AudioController.Play("jammer1");
		} //if

		//ゆめきちにラジオが入っていて正解していたら
		if(yume_radios[0].IsRender && Session.GetBool("st1_doorlock"))
		{
			EventLock(true, true);
			StartCoroutine(IYumekichiRadioSucces());
		} //if
	} //func

	void OnYumekichi()
	{
		//音声だけ流す
		AudioController.Play("yumekichi_talk");
		stagebehavior.yumekichi.OnceTalkStart();

		// The follow-up line is shown only after the radio answer has been dialled.
		if(Session.GetBool("st1_doorlock"))
		{
			TextWindowShow_Stage("ラジオ答え後");
		} //if
	} //func

	//ゆめきちのボディ
	public void OnYumekichiBody()
	{
		//ラジオでゆめきちを開く
		if(GetItem.SelectedItem == "ラジオ")
		{
			// Inserting the radio renders every radio object and consumes the item; if the dial
			// was solved earlier, the success sequence starts at once.
			AudioController.Play("CD_DVD_OPEN");
			for(int i = 0; i < yume_radios.Count; i++)
			{
				yume_radios[i].IsRender = true;
			} //for
			GetItem.ItemUsed("ラジオ");
			GetUpScreen.RemoveUpObj("ラジオ");

			if(Session.GetBool("st1_doorlock"))
			{
				EventLock(true, true);
				StartCoroutine(IYumekichiRadioSucces());
			} //if
		} //if

		//ゆめきちを開いて入力欄をドアロックしていないとき
		else if(yume_radios[0].IsRender && !Session.GetBool("st1_doorlock"))
		{
			// With the radio inside but the dial unsolved, tapping the body opens the dial input
			// view.
			GetUpScreen.Show("ラジオ入力");
		} //elif
	} //func

	IEnumerator IYumekichiRadioSucces()
	{
		// Set before the wait so the dial ignores further presses during the sequence.
		radiolock.IsAnswer = true;
		yield return CoroutineCommon.Wait(0.5f);
		// All item up views and the background up view are closed before the answer event plays.
		GetUpScreen.AllClose(false);
		OnBgUpClose();
		EventLock(true, true);
		yield return CoroutineCommon.Wait(0.5f);
		AudioController.Play("arm-action3");
		yield return TextWindowEventShow_Stage("ラジオ答え");
		EventLock(true, true);
		yield return null;
		EventLock(false, true);
	} //func

	void DoorLockCheck(List<int> values)
	{
		if(GetTextWindow.IsActive)
			GetTextWindow.OnClose_NoSound();

		// Any text window is closed first, and fewer than three values just waits for more.
		// Example: 7,2 returns here, 7,2,3 is correct, and 7,2,4 is an error.
		if(values.Count < doorlock_answer.Count)
			return;

		//正解
		if(values.ListEqual(doorlock_answer))
		{
			if(AudioController.IsPlaying("panel_button"))
				AudioController.Stop("panel_button");

			// IsAnswer is set before the coroutine starts, so OnBgClose and OnDoor already treat
			// the lock as solved.
			doorlock.IsAnswer = true;
			EventLock(true, true);
			StartCoroutine(IDoorLockSucces());
		} //if

		//エラー
		else
		{
			if(AudioController.IsPlaying("panel_button"))
				AudioController.Stop("panel_button");
			AudioController.Play("panel_error");

			// Shows the error image; the OnError handler wired in IInit hides it again.
			doorlock_err.IsActive = true;
			doorlock.Error();
			TextWindowShow_Common("不正解");
		} //el
	} //func

	IEnumerator IDoorLockSucces()
	{
		yield return CoroutineCommon.Wait(0.5f);
		AudioController.Play("panel_succes");
		doorlock_ok.IsActive = true;
		yield return CoroutineCommon.Wait(0.5f);
		OnBgUpClose();

		EventLock(true, true);

		yield return TextWindowEventShow_Common("開いた");

		EventLock(true, true);
		yield return null;
		EventLock(false, true);
	} //func

	public void OnDoor()
	{
		// The door opens only once the lock is solved; otherwise a common "won't open" text is
		// shown.
		if(doorlock.IsAnswer)
		{
			EventLock(true, true);
			AudioController.Play("door");
			door_anima.Play("st1_open");
		} //if
		else
		{
			TextWindowShow_Common("開かない");
		} //el
	} //func

	public void DoorAnimaFinish()
	{
		// IClear runs through CoroutineCommon.Start rather than this component's StartCoroutine.
		CoroutineCommon.Start(IClear());
	} //func

	[System.Serializable]
	public class Item
	{
		public BgObjEvent device;
		public BgObjEvent radio;
	} //class
} //class
