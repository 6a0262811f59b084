/*
 * Runs one stage as a chain of handlers and coroutines. Tap handlers either open a close-up or
 * lock input and start a coroutine, and the public *Finish methods resume the chain after an
 * animation or tween. Input is locked through each chain and unlocked only where the chain ends.
 * The main path goes: suit pickup, engine repair, hatch, space, engine, corridor shaft, then back
 * to the prep room. item.suit.IsRender doubles as the "engine started" state read by the laser,
 * cylinder and door-laser handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Malee.List;
using DG.Tweening;
using EasyMobile;
using AdExtension;

/// <summary>
/// Drives this stage's scripted flow; progress flags kept in Session ("st7_engine_repair",
/// "st7_shaft_ok") carry state between rooms during one play of the stage.
/// </summary>
public class Stage06 : BaseGameManager {

	[SerializeField]
	Item item;

	StageBehavior stagebehavior;

	// 食堂

	[SerializeField]
	[Reorderable]
	StageExtension.BgObjEventList speakers;

	[SerializeField]
	SpriteRenderer bg_speaker;

	[SerializeField]
	[Reorderable]
	StageExtension.BgObjEventList bgsuits = null;

	[SerializeField]
	[Reorderable]
	StageExtension.BgObjEventList upsuits = null;

	[SerializeField]
	EscapeSystem.BgObjEvent upsuitlock = null;

	[SerializeField]
	PointLock suitlock = null;
	/// <summary>
	/// SuitLockCheck solves the suitcase only when the reported string equals this exactly; any
	/// other string is ignored without feedback.
	/// </summary>
	string suitlock_answer = "3021";

	[SerializeField]
	Animator hatch = null;

	[SerializeField]
	SpriteRenderer hatch_fade = null;

	bool ishatch_fade = false;


	[SerializeField]
	SpriteRenderer up_analyze_stone = null;

	[SerializeField]
	EscapeSystem.BgObjEvent analyze_stone = null;

	[SerializeField]
	MeshRenderer earth = null;

	[SerializeField]
	SpriteGroupTweenAlpha bg06 = null;

	[SerializeField]
	SpriteGroupTweenAlpha shaft = null;

	[SerializeField]
	EscapeSystem.BgObjEvent bghatch = null;


	[SerializeField]
	[Reorderable]
	StageExtension.GameObjectList laserlock_states = null;

	[SerializeField]
	CountLock laserlock = null;
	[SerializeField]
	EscapeSystem.BgObjEvent bg7_laserlock = null;
	[SerializeField]
	Animator door = null;
	[SerializeField]
	EscapeSystem.BgObjEvent door_coll = null;
	[SerializeField]
	EscapeSystem.BgObjEvent bg_laser = null;
	[SerializeField]
	[Reorderable]
	StageExtension.BgObjEventList up_lasers = null;
	/// <summary>
	/// LaserLockCheck treats any report with fewer than these seven entries as still in progress
	/// and compares only reports at least this long.
	/// </summary>
	List<int> laserlock_answer = new List<int> { 4, 8, 9, 5, 6, 7, 11};
	[SerializeField]
	Collider2D cover_coll = null;


	/// <summary>
	/// Base initialisation runs first, and the stage behaviour gets Init(this) before the event
	/// handlers below are attached to it.
	/// </summary>
	protected override IEnumerator IInit() {

		yield return base.IInit();

		BgMove("船外準備室", "船外準備室");
		GetToolBar.SetLocation();


		// 各ステージ初期化
		stagebehavior = this.gameObject.GetComponentInChildren<StageBehavior>();
		stagebehavior.Init(this);

		if( fadetime > 0 && clearanima ) {
			GetClear.FadeInit( fadetime, GetClear.EventStart );
		}

		GetClear.OnShow += IClean;

		OnBgShowEvent += (bgtag) => OnBgShow(bgtag);
		OnBgCloseEvent += (bgtag) => OnBgClose(bgtag);

		stagebehavior.Events.Add("ゆめきち", OnYumekichi);
		suitlock.OnCheck += SuitLockCheck;

		laserlock.OnCheck += LaserLockCheck;

		// Shows the shaft text once per session: on arriving at 通路 after IEngineRepair has set
		// st7_engine_repair, it sets st7_shaft_ok so later arrivals skip it.
		stagebehavior.OnBgMoveFinish += (bgtag) => {
			if( bgtag == "通路" && Session.GetBool( "st7_engine_repair" ) && !Session.GetBool( "st7_shaft_ok" ) ) {
				Session.SetBool( "st7_shaft_ok", true );
				TextWindowShow_Stage("メインシャフト降下後");
			}
		};

	}


	protected override IEnumerator IFadeEnd() {

		// The toolbar is locked before the base fade ends and stays locked through the opening
		// event; it is released one frame later.
		EventLock( UI.ToolBarType.All, true );

		yield return base.IFadeEnd();

		AudioController.PlayMusic("st1_6");

		yield return CoroutineCommon.Wait(0.5f);
		yield return TextWindowEventShow_Stage("開始イベント");

		EventLock( UI.ToolBarType.All, true );

		yield return null;

		EventLock( UI.ToolBarType.All, false );
	}

	/// <summary>
	/// Registered on GetClear.OnShow: plays the dust-cleaning scene, waits a frame, then invokes
	/// the supplied next-stage action if one was given.
	/// </summary>
	IEnumerator IClean( Action action ) {

		// 掃除シーン
		yield return IDustClean();

		yield return null;

		// 次のステージ準備
		if( action != null ) {
			action();
		}
	}

	/// <summary>
	/// Ends the stage: closes every close-up, shows the clear text, hides the banner when an ad
	/// manager exists, and stops BGM. It then uses the fade path only when IInit prepared it
	/// (fadetime &gt; 0 and clearanima).
	/// </summary>
	IEnumerator IClear() {

		// アップを閉じる
		yield return CoroutineCommon.Wait(0.5f);
		AllBgUpClose();

		GetUpScreen.AllClose(false);

		EventLock( UI.ToolBarType.All, true );

		// クリアテキスト
		yield return TextWindowEventShow_Stage("クリア");

		EventLock( UI.ToolBarType.All, true );

		if( AdManager.Instance != null ) {
			AdManager.Instance.BannerHide();
		}

		stagebehavior.BGMStop();


		yield return null;

		// クリア
		if( fadetime > 0 && clearanima ) {
			GetClear.FadeStart();
		} else {
			GetClear.EventStart();
		}
		
	}


	void OnBgShow( string bgtag ) {
		// The speaker loop only plays once speakers[2] is rendered, which IUseSpeaker sets last;
		// OnBgClose stops it under the same condition.
		if( bgtag == "食堂のスピーカー" && speakers[2].IsRender ) {
			// スピーカー
			AudioController.Play("speaker");
		}
	}

	void OnBgClose( string bgtag ) {

		// Hides the error display if the lock is left unsolved while its one-second hide is still
		// pending.
		if( bgtag == "レーザーロック" && !laserlock.IsAnswer ) {
			laserlock_states[1].SetActive(false);
		} else if( bgtag == "食堂のスピーカー" && speakers[2].IsRender ) {
			AudioController.Stop("speaker");
		}
	}


	void SetItemUpSerif() {

	}

	protected override void MoveButtonSwitch() {
		// 画面遷移制御
		stagebehavior.ArrowButtonCheck();
	}


	void OnYumekichi() {

	}

	/// <summary>
	/// スピーカーゲット
	/// </summary>
	public void OnGetSpeaker() {

		item.speaker.IsActive = false;

		GetItem.ItemGet("st06_item_Spherespeaker", "スピーカー", true );
		GetUpScreen.Show("スピーカー");

		TextWindowShow_Stage("球体スピーカーをゲット");

	}

	/// <summary>
	/// スピーカー設置
	/// </summary>
	public void OnUseSpeaker() {

		// Does nothing unless the speaker is the selected item.
		if( GetItem.SelectedItem == "スピーカー" ) {

			AudioController.Play("mobile-phone-pickup1");
			bg_speaker.enabled = true;
			GetItem.ItemUsed("スピーカー");
			GetUpScreen.RemoveUpObj("スピーカー");

			EventLock(true, true);

			StartCoroutine( IUseSpeaker() );


		}
	}

	IEnumerator IUseSpeaker() {

		// Disabling the first speaker's collider at once keeps it from being tapped again during
		// the half-second steps.
		speakers[0].IsRender = true;
		speakers[0].IsColl = false;

		yield return CoroutineCommon.Wait(0.5f);
		speakers[0].IsActive = false;

		speakers[1].IsRender = true;

		yield return CoroutineCommon.Wait(0.5f);

		// 音楽
		AudioController.Play("speaker");

		speakers[2].IsRender = true;

		yield return null;

		EventLock(false, true);

	}

	/// <summary>
	/// スーツケース
	/// </summary>
	public void OnSuitCase() {

		// The suitcase asks for the code only until it is solved; after that, a tap opens it
		// directly.
		if( !suitlock.IsAnswer ) {
			stagebehavior.OnBgUpShow("船外準備室のスーツケース");
		} else {
			EventLock(true, true);
			StartCoroutine( ISuitCaseOpen() );
		}
	}

	void SuitLockCheck( string values ) {

		if( values == suitlock_answer ) {

			// Setting IsAnswer here is what makes OnSuitCase skip the close-up on later taps.
			upsuitlock.IsActive = false;
			suitlock.IsAnswer = true;

			EventLock(true, true);
			StartCoroutine( ISuitLockSucces() );

		}
	}


	IEnumerator ISuitLockSucces() {

		// The half-second pause lets the correct entry show before the close-up closes and the
		// case opens.
		yield return CoroutineCommon.Wait(0.5f);

		OnBgUpClose();

		EventLock(true, true);

		yield return CoroutineCommon.Wait(0.5f);

		yield return ISuitCaseOpen();

	}


	/// <summary>
	/// Reveals the open case in two half-second stages. The suit item becomes tappable in the
	/// second, and input is unlocked at the end.
	/// </summary>
	IEnumerator ISuitCaseOpen() {

		// ドアの開く音
		AudioController.Play("autodoor-open1");

		bgsuits[0].IsActive = true;
		upsuits[0].IsActive = true;

		yield return CoroutineCommon.Wait(0.5f);

		upsuits[1].IsActive = true;
		item.suit.IsActive = true;

		yield return null;

		EventLock(false, true);

	}

	/// <summary>
	/// 宇宙服ゲット
	/// </summary>
	public void OnGetSuit() {

		// Leaves only bgsuits[1] active; with three entries, indices 0 and 2 are deactivated.
		for(int i = 0; i < bgsuits.Count; i++ ) {
			bgsuits[i].IsActive = i == 1;
		}

		// Rendering the suit with its collider off marks the engine as started for OnLaserLock,
		// OnCylinder and OnDoorLaser.
		item.suit.IsRender = true;
		item.suit.IsColl = false;

		cover_coll.enabled = false;

		EventLock(true, true);
		StartCoroutine( IEngineRepair() );
	}

	/// <summary>
	/// Sets st7_engine_repair before anything else, then plays the repair scene. It ends by
	/// starting the hatch animation without unlocking input, so the chain continues only through
	/// HatchAnimaFinish.
	/// </summary>
	IEnumerator IEngineRepair() {

		Session.SetBool( "st7_engine_repair", true );

		yield return CoroutineCommon.Wait(0.5f);
		AllBgUpClose();
		EventLock(true, true);

		// ライターCAM
		yield return CameraFade.Trans(1.5f, 1, Color.black, () => {
			AudioController.Play("matchstick-put-fire1");
		} );

		yield return CoroutineCommon.Wait(1f);

		yield return TextWindowEventShow_Stage("エンジン修理開始");

		EventLock(true, true);

		yield return CoroutineCommon.Wait(0.5f);

		stagebehavior.OnBgUpShow("船外準備室のハッチ");

		EventLock(true, true);

		yield return CoroutineCommon.Wait(1f);
		AudioController.Play("sf_autodoor");

		hatch.Play("open");
	}

	public void HatchAnimaFinish() {
		// オブジェクトを押さない
		bghatch.IsColl = false;
		StartCoroutine( IHatchAnimaFinish() );

	}

	/// <summary>
	/// Moves to space, gives the stone, and plays the repair sound sequence. It then moves to the
	/// engine background and starts the fade-out that leads to Bg06TweenFinish.
	/// </summary>
	IEnumerator IHatchAnimaFinish() {

		AudioController.StopMusic(0.2f);

		yield return CoroutineCommon.Wait(0.5f);

		yield return CameraFade.Trans(1, 1, () => {
			BgMove("宇宙", "宇宙");
			AllBgUpClose();
			EventLock(true, true);
			EventLock(UI.ToolBarType.All, true);
		} );

		EventLock(UI.ToolBarType.All, true );

		yield return CoroutineCommon.Wait(1f);

		yield return TextWindowEventShow_Stage("石のかけらゲット");

		EventLock(true, true);

		yield return CoroutineCommon.Wait(0.5f);

		GetItem.ItemGet("st06_item_Rock", "石", true );
		GetUpScreen.Show("石");

		EventLock(true, true);

		// 石ゲット後
		yield return TextWindowEventShow_Stage("石ゲット後");
		GetUpScreen.Close();

		EventLock(true, true);

		// Each sound waits its own clip length plus half a second, so a 2-second clip holds the
		// sequence for 2.5 seconds.
		AudioObject audio = AudioController.Play("electric_shock1");
		yield return CoroutineCommon.Wait(audio.clipLength + 0.5f);
		audio = AudioController.Play("machinegun");
		yield return CoroutineCommon.Wait(audio.clipLength + 0.5f);
		audio = AudioController.Play("electric_shock2");
		yield return CoroutineCommon.Wait(audio.clipLength + 0.5f);
		audio = AudioController.Play("handy_lasergun");
		yield return CoroutineCommon.Wait(audio.clipLength + 0.5f);

		yield return TextWindowEventShow_Stage("船外活動でエンジン修理");

		EventLock( UI.ToolBarType.All, true );
		EventLock(true, true);
		hatch_fade.enabled = false;

		// エンジン背景に移動
		yield return CameraFade.Trans(1, 1, () => {
			BgMove("エンジン", "エンジン");
			GetUIManager.ToolBar.SetLocation("エンジン");
			EventLock( UI.ToolBarType.All, false);
			EventLock(true, true);
		} );

		AudioController.Play("in_a_ufo2");

		yield return CoroutineCommon.Wait(0.5f);

		// Waits one second and starts the bg06 tween; the chain resumes in Bg06TweenFinish.
		yield return IHatchFadeOutTweenFinish();
	}

	IEnumerator IHatchFadeOutTweenFinish() {

		yield return CoroutineCommon.Wait(1f);
		bg06.Play();
	}

	public void Bg06TweenFinish() {
		StartCoroutine( IBg06TweenFinish() );
	}

	/// <summary>
	/// Moves to the corridor and starts the shaft tween; the chain resumes in ShaftTweenFinish.
	/// </summary>
	IEnumerator IBg06TweenFinish() {
		yield return CoroutineCommon.Wait(0.5f);

		yield return CameraFade.Trans(1,0.5f, Color.black, () => {
			BgMove("通路", "通路");
			GetUIManager.ToolBar.SetLocation("通路");
			EventLock(true, true);
		} );

		EventLock(true, true);

		yield return CoroutineCommon.Wait(1f);

		AudioController.Play("shaft_down");

		// メインシャフト下降
		shaft.Play();
	}

	public void ShaftTweenFinish() {

		StartCoroutine( IShaftTweenFinish() );
	}

	/// <summary>
	/// Returns to the prep room and restarts the music stopped in IHatchAnimaFinish. BgMovedEvent
	/// is raised only after the text, and input is unlocked for the first time since the suit was
	/// taken.
	/// </summary>
	IEnumerator IShaftTweenFinish() {

		yield return CoroutineCommon.Wait(1f);

		yield return CameraFade.Trans(1,0.5f, Color.black, () => {
			BgMove("船外準備室", "船外準備室");
			GetUIManager.ToolBar.SetLocation("船外準備室");
			EventLock(true, true);
		} );

		EventLock(true, true);

		AudioController.PlayMusic("st1_6");

		yield return TextWindowEventShow_Stage("メインシャフト下降");

		EventLock(true, true);

		yield return null;

		stagebehavior.BgMovedEvent("船外準備室");

		EventLock(false, true);

	}


	// 石をタップ
	public void OnAnalyzer() {

		// Without the stone selected, tapping the pedestal only shows a common hint.
		if( GetItem.SelectedItem == "石" ) {

			AudioController.Play("stone-rolls1");

			GetItem.ItemUsed("石");
			GetUpScreen.RemoveUpObj("石");

			up_analyze_stone.enabled = true;

			analyze_stone.IsRender = true;
			analyze_stone.IsColl = false;

			EventLock(true, true);
			StartCoroutine( IUseStone() );

		} else {
			TextWindowShow_Common("分析装置台座のマークタップ");
		}
	}


	IEnumerator IUseStone() {

		yield return CoroutineCommon.Wait(0.5f);

		AudioController.Play("alien_beam");
		// Fades the earth in over one second with alpha = elapsed / interval; 0.25 s in gives
		// alpha 0.25.
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1f;
		while( diff <= interval ) {
			yield return null;
			diff = Time.timeSinceLevelLoad - starttime;
			earth.material.color = new Color( 1,1,1, diff / interval);
		}

		// st06_世界現実を見る場面
		yield return TextWindowEventShow_Stage("石セット");

		EventLock(true, true);

		yield return null;

		EventLock(false, true);

	}

	public void OnLaserLock() {

		// 始動後
		if( item.suit.IsRender ) {
			// Before the engine starts the close-up always opens; afterwards it opens only until
			// the lock is solved, then a text is shown instead.
			if( !laserlock.IsAnswer ) {
				stagebehavior.OnBgUpShow("レーザーロック");
			} else {
				// レーザー通過後
				TextWindowShow_Stage("レーザー解除後");
			}

		} else {
			// 始動前
			stagebehavior.OnBgUpShow("レーザーロック");
		}

	}

	public void OnLaserlockCover() {
		TextWindowShow("stage_5", "白いパイプをタップ");
	}

	void LaserLockCheck( List<int> values ) {

		// Any open text window is closed silently first, so a previous hint does not sit over the
		// lock while it is being checked.
		if( GetTextWindow.IsActive ) {
			GetTextWindow.OnClose_NoSound();
		}

		if( values.Count < laserlock_answer.Count ) {
			return;
		}

		if( MyExtention.ListEqual(values, laserlock_answer) ) {
			// 正解

			laserlock.IsAnswer = true;

			// laserlock_states[0] is the success display and laserlock_states[1] the error
			// display.
			laserlock_states[0].SetActive(true);

			EventLock(true, true);

			AudioController.Play("panel_succes");
			StartCoroutine( ILaserLockSucces() );

		} else {
			// 不正解

			laserlock_states[1].SetActive(true);
			// The error display hides itself after one second; OnBgClose also hides it if the
			// close-up is left before then.
			CoroutineCommon.Wait( 1f, () => laserlock_states[1].SetActive(false));
			
			AudioController.Play("panel_error");
			// Resetting the lock clears its entries so the next attempt starts from zero.
			laserlock.Init();
			TextWindowShow_Common("不正解");
		}
	}

	IEnumerator ILaserLockSucces() {

		yield return CoroutineCommon.Wait(0.5f);

		bg7_laserlock.IsRender = true;
		// Every up_lasers entry except the last is rendered here; with four entries, indices 0 to
		// 2.
		for( int i = 0; i < up_lasers.Count - 1; i++ ) {
			up_lasers[i].IsRender = true;
		}

		yield return CoroutineCommon.Wait(0.5f);

		AllBgUpClose();
		EventLock(true, true);


		// The last laser entry is rendered only after the close-ups close, with its collider off.
		// Enabling door_coll makes the door tappable.
		up_lasers[up_lasers.Count - 1].IsRender = true;
		up_lasers[up_lasers.Count - 1].IsColl = false;

		door_coll.IsColl = true;

		// Shows the disabled laser in the corridor, then fades back to the prep room before the
		// closing text.
		yield return CameraFade.Trans(1,0.5f, () => {
			BgMove("通路", "通路");
			EventLock(true, true);
		});

		EventLock(true, true);

		bg_laser.IsRender = true;
		yield return CoroutineCommon.Wait(1f);

		yield return CameraFade.Trans(1,0.5f, () => {
			BgMove("船外準備室", "船外準備室");
			EventLock(true, true);
		});

		EventLock(true, true);

		yield return CoroutineCommon.Wait(0.5f);

		yield return TextWindowEventShow_Stage("レーザー解除");

		EventLock(true, true);

		yield return null;

		EventLock(false, true);

	}



	public void OnCylinder() {

		// The close-up variant is chosen by whether the engine has started.
		if( item.suit.IsRender ) {
			stagebehavior.OnBgUpShow("エンジンのシリンダー(始動後)");
		} else {
			stagebehavior.OnBgUpShow("エンジンのシリンダー");
		}

	}

	public void OnGetMemo() {

		item.memo.IsActive = false;

		GetItem.ItemGet("st06_item_Memo_01", "メモ1", true );
		GetUpScreen.Show("メモ1");

		TextWindowShow_Stage("メモをゲット");


	}

	/// <summary>
	/// Swaps memo 1 for memo 2: memo 2 is added and shown before memo 1 leaves the close-up.
	/// </summary>
	public void OnMemo() {

		AudioController.Play("page10");

		GetItem.ItemUsed("メモ1");
		GetItem.ItemGet("st06_item_Memo_02", "メモ2", true );
		GetUpScreen.Show("メモ2");
		GetUpScreen.RemoveUpObj("メモ1");


	}


	public void OnDoorLaser() {

		if( item.suit.IsRender ) {
			stagebehavior.OnBgUpShow("通路のドアレーザー(始動後)");
		} else {
			stagebehavior.OnBgUpShow("通路のドアレーザー");
		}		

	}

	public void OnDoor() {

		// Input stays locked from here through the clear; the chain continues in
		// DoorOpenAnimaFinish.
		EventLock(true, true);

		AudioController.Play("door");
		door.Play( "st6_open" );
	}

	public void DoorOpenAnimaFinish() {

		StartCoroutine( IDoorOpenAnimaFinish() );

	}

	IEnumerator IDoorOpenAnimaFinish() {

		yield return CoroutineCommon.Wait(0.5f);

		StartCoroutine( IClear() );

	}

	/// <summary>
	/// Holds the three scene objects that are picked up; suit.IsRender also stands for the engine
	/// having started.
	/// </summary>
	[Serializable]
	public class Item {

		public EscapeSystem.BgObjEvent speaker;

		public EscapeSystem.BgObjEvent suit;

		public EscapeSystem.BgObjEvent memo;
	}


}
