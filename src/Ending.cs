/*
 * Runs the ending scene. Start plays the ending music and handles the fade-in, then IEDStart plays
 * its script step by step: tagged text from the "ed" set, background swaps under fades, and a wait
 * on the rocket animator. Last, the labels appear one by one, a widget fades out and the HUD is
 * shown. The button handlers start scene changes. They are guarded by istap and
 * CameraFade.IsActive, and they set CameraFade.IsFadeLock before leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Malee;
using UI;

public class Ending : MonoBehaviour {

	//ツールバー
	[SerializeField]
	UIToolBar toolbar;

	//ウィンドウ
	[SerializeField]
	UITextWindow textwindow;

	//ゲーム上のHUDはここにアタッチ
	[SerializeField]
	Animator gui;

	//ロケットのアニメーター
	[SerializeField]
	Animator ship;

	[SerializeField]
	UIWidget label;

	[SerializeField]
	List<UILabel> labels;

	[SerializeField]
	TweenPosition earth_camera;

	//背景
	[SerializeField]
	[Reorderable]
	StageExtension.GameObjectList bgs;

	/// <summary>
	/// Set once a Home or Select transition starts and never cleared in this class, so later taps
	/// in this scene are ignored.
	/// </summary>
	bool istap;

	void Awake(){
		//背景の初期化
		for(int i = 0 ; i < bgs.Count ; i++){
			// Only the first background starts active. IEDStart later indexes bgs up to 3, so the
			// list needs at least four entries.
			bgs[i].SetActive((i==0));
		}

		//ツールバーの初期化
		toolbar.Init();

		//テキスト表示の初期化
		textwindow.Init(null);
	}

	IEnumerator Start () {
		//BGM再生
		AudioController.PlayMusic("ending");

		//カメラフェード操作権があったらフェードインする
		if(CameraFade.IsFadeLock){
			// If the previous scene left IsFadeLock set, the lock is cleared and the ending waits
			// until CameraFade.IsActive turns false. Otherwise the camera is enabled and a
			// 2-second fade is started here.
			CameraFade.IsFadeLock = false;
			//フェード終了するまで待つ
			yield return new WaitWhile(()=>CameraFade.IsActive == true);
		}else{
			CameraFade.SetCameraActive(true);
			yield return CameraFade.Start(CameraFade.Mode.Out , 2);
		}

		//エンディング開始
		yield return IEDStart();
	}

	/// <summary>
	/// Shows the HUD half a second after the call, apart from the HUD activation at the end of
	/// IEDStart.
	/// </summary>
	public void FadeinFinish(){
		StartCoroutine(IFadeinFinish());
	}

	IEnumerator IFadeinFinish(){
		//0.5秒待つ
		yield return CoroutineCommon.Wait(0.5f);
		//ゲームのGUIを表示する
		gui.gameObject.SetActive(true);
	}

	//テキスト表示コルーチン1
	IEnumerator ITextShow(float startwaittime , string calltag){
		yield return CoroutineCommon.Wait(startwaittime);
		yield return textwindow.OnGameOutShow("ed",calltag);
	}

	//テキスト表示コルーチン2
	IEnumerator ITextShow(float startwaittime , string calltag , float endwaittime){
		yield return CoroutineCommon.Wait(startwaittime);
		yield return textwindow.OnGameOutShow("ed",calltag);
		yield return CoroutineCommon.Wait(endwaittime);
	}

	/// <summary>
	/// Every step is yielded, so the steps run strictly in order: ed1, fade to bgs[1] with the
	/// earth camera tween, a 1.5 s pause, fade to bgs[2], ed2, then the rocket sound and animation
	/// with ed3.
	/// </summary>
	IEnumerator IEDStart(){
		yield return ITextShow(1 , "ed1");

		// The callback swaps backgrounds while the screen is covered.
		yield return CameraFade.Trans(2 , 1 , ()=>{
			bgs[0].SetActive(false);bgs[1].SetActive(true);
			earth_camera.Play();
		});

		yield return CoroutineCommon.Wait(1.5f);

		yield return CameraFade.Trans(2 , 1 , ()=>{
			bgs[1].SetActive(false);bgs[2].SetActive(true);
		});

		yield return ITextShow(1 , "ed2");

		AudioController.Play("rocket");

		//ロケットアニメ開始
		ship.enabled = true;

		yield return ITextShow(1 , "ed3");

		// The script only continues once ship.enabled is set back to false elsewhere; until then
		// nothing after this line runs.
		yield return new WaitWhile(()=>ship.enabled == true);

		//フェード
		yield return CameraFade.Trans(1 , 1 , ()=>{
			bgs[2].SetActive(false);bgs[3].SetActive(true);
		});


		// Labels are enabled 0.2 s apart. With five labels, the last one appears 1 s after this
		// loop starts.
		for(int i = 0 ; i < labels.Count ; i++){
			yield return CoroutineCommon.Wait(0.2f);
			labels[i].enabled = true;
		}

		yield return CoroutineCommon.Wait(3);

		//Animatorで動かすと値が0に戻るため、直書きします
		float starttime = Time.timeSinceLevelLoad;
		// Linear fade over 1 second from now; at 0.5 seconds alpha is 0.5, and the
		// loop ends once more than 1 second has passed.
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1;
		while (diff <= interval)
		{
			//1秒かけてフェードアウト
			label.alpha = Mathf.Lerp(1 , 0 , diff/interval);
			yield return null;
			diff = Time.timeSinceLevelLoad - starttime;
		}
		// An extra frame after the loop; alpha may not reach exactly 0 here.
		yield return null;
		//ゲームのGUIを表示する
		gui.gameObject.SetActive(true);
	}


	//レビューボタン
	public void OnReview(){
		// The sound plays only when an AudioController instance exists; the other handlers here
		// call Play without this check.
		if(AudioController.Instance != null){
			AudioController.Play("item_up");
		}
		//レビュー済みを保存
		PlayerPrefs.SetInt("レビュー" , 1);

		//頻度数リランダム化
		AdInterstitial.IsExclusion = true;

		// The review address is read from Act.ActData under the key "reviewurl".
		Application.OpenURL(Act.ActData.GetString("reviewurl"));
	}

	//レビューしないボタン
	public void OnNotReview(){
		// Goes through OnHome, so the same fade and istap guard applies.
		OnHome();
	}

	public void OnHome(){
		// Ignored while a fade runs or once a transition has begun, so the scene load is never
		// started twice.
		if(CameraFade.IsActive || istap){
			return;
		}
		istap = true;
		StartCoroutine(IOnButton("Home"));
	}

	public void OnSelect(){
		if(CameraFade.IsActive || istap){
			return;
		}
		istap = true;
		StartCoroutine(IOnButton("Select"));
	}

	/// <summary>
	/// Unlike the handlers above, this has no istap or fade guard. The subject is escaped with
	/// PublicMethod.MyEscapeURL before it is joined into the mailto URI.
	/// </summary>
	public void OnMail(){
		//ボタン音
		AudioController.Play("btn");
		string mailaddress = "support@games.example";
		string subject = PublicMethod.StringBuild("android" , " " , "1.0.1" , " " , "宇宙船ドリーム" , "：不具合報告");
		subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));
		string uri =  PublicMethod.StringBuild("mailto:" , mailaddress , "?subject=" , subject);
		Application.OpenURL(uri);
	}

	/// <summary>
	/// Fades the music out over 0.5 s and waits for the click clip's length, or no time if Play
	/// returned null. It then sets IsFadeLock so the next scene's Start releases the fade instead
	/// of starting its own, and transitions.
	/// </summary>
	IEnumerator IOnButton(string scenename , System.Collections.IEnumerator ienumerator = null){
		//オーディオストップ
		AudioController.StopMusic(0.5f);
		//ボタン音
		AudioObject audio = AudioController.Play("btn");
		//ボタン音が終わるまで待つ
		yield return new WaitForSeconds((audio != null ? audio.clipLength : 0));
		//カメラ操作権
		CameraFade.IsFadeLock = true;
		//シーン呼び出し
		yield return CameraFade.Trans(0.5f , scenename);
	}	
}
