using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;

public class Home : MonoBehaviour {
	//アクトパッケージ
	[SerializeField]
	private ActPackage actpackage;
	//エスケープバナー
	[SerializeField]
	private AdEscapeBanner escape;

	[SerializeField]
	private GameObject dialog;

	[SerializeField]
	Animator title;

	//ブルームアニメーター
	[SerializeField]
	Animator bloom_anima;
	[SerializeField]
	UnityStandardAssets.ImageEffects.BloomOptimized bloom;
	[SerializeField]
	UIHome uihome;


	bool istap;

	//他のエスケープ
	bool isotherescape;

	void Awake(){
		//ブラックボード
		BlackBord.SetBool("transit_home" , true);
		//ホームUIのボタン
		uihome.OnStartEvent += OnGameStart;
		uihome.OnMailEvent += OnMail;
		uihome.OnPolicyEvent += OpenPolicy;
	}

	IEnumerator Start(){
		//カメラフェードドインが呼ばれていなかったらカメラを表示
		if(!BlackBord.GetBool("transit_severcheck")){
			CameraFade.SetCameraActive(true);
		}

		//ゲームの初期化
		GameInit();

		//エスケープバナー初期化
		escape.Init();

		//アドインタスティシャルインスタンスがあったら初期化
		if(AdInterstitial.Instance != null){
			AdInterstitial.Instance.Init();
		}

		//サーバーチェック制御
		if(BlackBord.GetBool("transit_severcheck")){
			//広告非表示かで分岐
			if(AdUtility.IsAd){
				//広告表示
				bool ispackage =false;
				//アクトパッケージ閉じるイベント
				actpackage.OnHide += OnActPackageClose;

				//アクトパッケージがロードされた時にtrueにする
				actpackage.OnLoaded += (success , message)=>{
					ispackage = true;
				};

				//表示する条件は整っているか
				if(actpackage.EnableDisplay()){
					//パッケージロードを始める
					actpackage.Load();
					//アクトパッケージがロード完了するまで待つ
					yield return new WaitWhile(()=>ispackage==false);
				}

				//カメラフェードの操作権取得、Activeを取得したら表示OK
				CameraFade.IsFadeLock= false;
				yield return new WaitWhile(()=>CameraFade.IsActive);



				//アクトパッケージ表示
				actpackage.Show();
			}else{
				//カメラフェードの操作権取得、Activeを取得したら表示OK
				CameraFade.IsFadeLock= false;
				yield return new WaitWhile(()=>CameraFade.IsActive);
				//広告非表示ならば、広告とタイトル表示
				AdShow();
			}
		}else{
			//サーバーチェック呼ばれていなかったら、表示して広告とタイトル表示
			yield return CameraFade.Start(CameraFade.Mode.Out, 0.5f);
			BlackBord.SetBool("transit_severcheck" , true);
			AdShow();
		}
		//タイトルBGMを流す。
		AudioController.PlayMusic("title");
	}

	private void AdShow(){
		//広告のインスタンスがあるかつ、表示させていいかだったら
		if(AdUtility.IsAd && BlackBord.GetBool("transit_severcheck")){
			escape.Show();
		}
		//タイトルアニメを再生
		title.Play("show");
	}

	//アクトパッケージ閉じるイベント
	private void OnActPackageClose(){
		//閉じる音
		AudioController.Play("btn_close");
		//エスケープバナー表示
		escape.Show();
		//タイトルアニメ再生
		title.Play("show");
	}

	public void OnGameStart(){
		if(CameraFade.IsActive || istap){
			return;
		}
		istap = true;
		StartCoroutine(IOnButton("OP" , true));
	}

	public void OnDialogYes(){
		if(dialog != null){
			dialog.SetActive(false);
		}
		istap = true;
		StartCoroutine(IOnButton("Stage01" , true));
	}

	public void OnDialogNo(){
		if(dialog != null){
			dialog.SetActive(false);
		}
		istap = true;
		CharaSwitch.Change();
		StartCoroutine(IOnButton("Stage01" , true));
	}

	public void OnStageSelect(){
		if(CameraFade.IsActive || istap){
			return;
		}
		istap = true;
		StartCoroutine(IOnButton("Select"));
	}


	public void OnOtherEscape(){
		isotherescape = true;
		string url = string.Empty;
		#if UNITY_IOS
		url = "https://apps.example/other";
		#else
		url = "https://apps.example/other";
		#endif
		Application.OpenURL(url);
	}

	//ボタンを押された時の処理
	IEnumerator IOnButton (string scenename , bool isstart = false){
		//広告があれば
		if(AdManager.Instance != null && AdUtility.IsAd){
			//広告非表示
			escape.Hide();
		}
		//ボタン音
		AudioController.Play("btn");
		//カメラ操作権
		CameraFade.IsFadeLock = true;
		//フェードアウト開始
		yield return CameraFade.Trans(0.5f , scenename);
	}

	//お問い合わせ
	public void OnMail(){
		if(CameraFade.IsActive || istap){
			return;
		}
		//ボタン音
		AudioController.Play("btn");
		string mailaddress = "support@games.example";
		string subject = PublicMethod.StringBuild("android" , " " , "1.0.1" , " " , "宇宙船ドリーム" , "：不具合報告");
		subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));
		string uri =  PublicMethod.StringBuild("mailto:" , mailaddress , "?subject=" , subject);
		Application.OpenURL(uri);
	}

	public void OnContinue(){
		StartCoroutine(IOnButton("Stage01" , false));
	}


	//利用規約を開く
	public void OpenPolicy(){
		if(CameraFade.IsActive || istap){
			return;
		}
		//ボタン音
		AudioController.Play("btn");
		//利用規約を開く
		Application.OpenURL("https://games.example/api/template/escape/privacypolicy.html");
	}

	private void GameInit(){
	}


	//ブルームアニメ終了イベント
	public void BloomAnimaFinish(){
		//ブルームコンポーネントアニメの無効化
		bloom_anima.enabled = false;
		//通常のブルーム値に設定
		bloom.threshold = 0.1f;
		bloom.intensity = 0.6f;
		//タイトル表示
		title.Play("show");
	}
}
