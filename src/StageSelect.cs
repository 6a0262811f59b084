/*
 * Stage select screen that fades in on start, or waits for the fade the previous scene still owns.
 * It then loads the chosen stage or home with a fade. istap and the fade check allow only one
 * transition at a time.
 */
using System.Collections;
using UnityEngine;

public class StageSelect : MonoBehaviour {

	bool istap;

	IEnumerator Start(){
		//カメラフェード操作権があったらフェードインする
		if(CameraFade.IsFadeLock){
			CameraFade.IsFadeLock = false;
			//フェード終了するまで待つ
			yield return new WaitWhile(()=>CameraFade.IsActive == true);
		}else{
			CameraFade.SetCameraActive(true);
			yield return CameraFade.Start(CameraFade.Mode.Out , 0.5f);
		}
	}

	//ステージを選ぶ(1〜8)
	public void OnStage(int number){
		if(CameraFade.IsActive || istap || number < 1 || number > 8){
			return;
		}
		istap = true;
		// Example: 3 loads "Stage03".
		StartCoroutine(IOnButton("Stage" + number.ToString("d2")));
	}

	//ホームに戻る
	public void OnHome(){
		if(CameraFade.IsActive || istap){
			return;
		}
		istap = true;
		StartCoroutine(IOnButton("Home"));
	}

	//ボタンを押された時の処理
	IEnumerator IOnButton(string scenename){
		//ボタン音
		AudioController.Play("btn");
		//カメラ操作権
		CameraFade.IsFadeLock = true;
		//シーン呼び出し
		yield return CameraFade.Trans(0.5f , scenename);
	}
}
