/*
 * Runs the opening scene. The fade-in is handled as in the ending: a lock left by the previous
 * scene is released and waited on, or a 2-second fade runs. The "opening" music then starts, and
 * IOPStart plays text op1 to op16 from the "op" set. Between lines, backgrounds are swapped inside
 * 1-second black fades and the music changes partway. At the end the music stops, IsFadeLock is
 * set and Stage01 is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Malee;
using UI;

public class Opening : MonoBehaviour {

	//ツールバー
	[SerializeField]
	UIToolBar toolbar;

	//ウィンドウ
	[SerializeField]
	UITextWindow textwindow;

	//背景
	[SerializeField]
	[Reorderable]
	StageExtension.GameObjectList bgs;

	void Awake(){
		//ツールバーの初期化
		toolbar.Init();

		//テキスト表示の初期化
		textwindow.Init(null);
	}

	IEnumerator Start () {
		if(CameraFade.IsFadeLock){
			CameraFade.IsFadeLock = false;
			//フェード終了するまで待つ
			yield return new WaitWhile(()=>CameraFade.IsActive == true);
		}else{
			CameraFade.SetCameraActive(true);
			yield return CameraFade.Start(CameraFade.Mode.Out , 2);
		}
		AudioController.PlayMusic("opening");

		yield return IOPStart();
	}

	/// <summary>
	/// Stops the music over 1 second and sets IsFadeLock before the Stage01 transition, so that
	/// scene's start can take over the fade.
	/// </summary>
	IEnumerator IOPFinish(){
		CameraFade.IsFadeLock = true;
		AudioController.StopMusic(1);
		yield return CameraFade.Trans(1 , "Stage01" , 1 ,Color.black, null);
	}

	//テキスト表示コルーチン1
	IEnumerator ITextShow(float startwaittime , string calltag){
		yield return CoroutineCommon.Wait(startwaittime);
		yield return textwindow.OnGameOutShow("op",calltag);
	}

	//テキスト表示コルーチン2
	IEnumerator ITextShow(float startwaittime , string calltag , float endwaittime){
		yield return CoroutineCommon.Wait(startwaittime);
		yield return textwindow.OnGameOutShow("op",calltag);
		yield return CoroutineCommon.Wait(endwaittime);
	}

	IEnumerator IOPStart(){
		yield return ITextShow(1 , "op1");
		yield return ITextShow(1,"op2");
		yield return ITextShow(1,"op3");

		// bgs[5] is switched off here although this class never turns it on, so it must start
		// active in the scene. bgs needs at least six entries.
		yield return CameraFade.Trans(1 , 0.5f , Color.black ,()=>{
			bgs[5].SetActive(false);bgs[0].SetActive(true);
		});

		yield return ITextShow(2 , "op4");
		yield return ITextShow(1,"op5");
		yield return ITextShow(1,"op6");
		yield return ITextShow(1,"op7");

		yield return CameraFade.Trans(1 , 0.5f , Color.black ,()=>{
			bgs[0].SetActive(false);bgs[1].SetActive(true);
		});

		yield return ITextShow(1,"op8");
		yield return ITextShow(2,"op9");

		//フェード
		yield return CameraFade.Trans(1 , 0.5f , Color.black ,()=>{
			// No background is active after this fade, so op10 is shown over an empty background.
			AudioController.StopMusic(0.2f);bgs[1].SetActive(false);
		});

		yield return ITextShow(1,"op10");

		yield return CameraFade.Trans(1 , 0.5f , Color.black ,()=>{
			bgs[2].SetActive(true);
		});

		AudioController.PlayMusic("st1_6");

		yield return ITextShow(3,"op11");

		yield return CameraFade.Trans(1 , 0.5f , Color.black , ()=>{
			bgs[2].SetActive(false);bgs[3].SetActive(true);
		});

		yield return ITextShow(3,"op12");
		yield return ITextShow(2,"op13");
		yield return ITextShow(1,"op14");

		yield return CameraFade.Trans(1 , 0.5f , Color.black , ()=>{
			bgs[3].SetActive(false);bgs[4].SetActive(true);
		});

		yield return ITextShow(1,"op15");

		// Switches from bgs[4] back to bgs[3] for the last text.
		yield return CameraFade.Trans(1 , 0.5f , Color.black , ()=>{
			bgs[4].SetActive(false);bgs[3].SetActive(true);
		});

		// The 2-second wait after op16 holds the last text before the music stops.
		yield return ITextShow(1,"op16",2);

		AudioController.StopMusic(0.2f);

		// Set before the transition so the next scene releases the fade instead of starting its
		// own.
		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans(1 , "Stage01");
	}
}
