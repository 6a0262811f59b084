/*
 * Routes touch input to IObjEvent components. InputUpdate skips the frame when the first touch
 * lands on a "UI" layer collider. Otherwise it tests each touch against the background camera,
 * using bgobjlayers or eventlayers while IsEvent is set, and, when that camera is active, against
 * the upper camera in 2D or 3D. A hit on an allowed layer maps the touch phase to ButtonDown,
 * ButtonMove, ButtonUp or ButtonStay; any other result ends a drag through ButtonMoved. Init must
 * run first, because it caches the cameras from the manager and prepares the effect pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

/// <summary>
/// 入力イベントトリガー(ManagerのリファレンスグループにくっつけてGameManagerLoadで初期化)
/// </summary>
public class InputEventTrigger : MonoBehaviour {
	//背景を操作するLayer
	[SerializeField]
	LayerMask bgobjlayers;

	//イベント中に操作するLayer
	[SerializeField]
	LayerMask eventlayers;

	//UpCameraで操作するLayer
	[SerializeField]
	LayerMask upobjlayers;

	public enum TapEffectActive{
		OFF,
		ON,
	}

	//タップされた時のエフェクトを表示するタイミング
	public enum TapEffectTiming{
		Down,//押した時
		Release,//離した時
	}

	//タップエフェクトの表示
	[SerializeField]
	TapEffectActive tapeffectactive;
	//タップタイミング
	[SerializeField]
	TapEffectTiming tapeffecttiming;

	//タップエフェクトのプレハブ
	[SerializeField]
	GameObject tapprefab;

	//マネージャー
	BaseGameManager manager;

	//ドラッグされた時のインスタンス
	IObjEvent pre_dragevent;

	/// <summary>
	/// Filled by Init; until then these are null and the update methods cannot be used.
	/// </summary>
	BgCamera bgcamera;//2DCamera
	UpCamera upcamera;//3DCamera
	Camera ui_camera;//UICamera

	//タップ状態を取得するプロパティ
	public static Vector3 BgTapPoint{get;private set;}
	/// <summary>
	/// Each one is overwritten once per touch processed, so after a frame it holds the last touch
	/// converted.
	/// </summary>
	public static Vector3 UpTapPoint{get;private set;}
	public static Vector3 UITapPoint{get;private set;}

	/// <summary>
	/// These block further ButtonDown or ButtonUp calls for one frame after an object with type 0
	/// handles one; IDownDetection and IUpDetection clear them.
	/// </summary>
	bool istapdown;
	bool istapup;
	//ドラッグ中 (ButtonMovedまで)
	bool isdrag;


	//イベント中かどうか
	public static bool IsEvent{get ; set;}
	//タップダウンされたインスタンス
	IObjEvent pre_downevent;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(BaseGameManager _manager)
	{
		manager = _manager;
		istapdown = false;
		istapup = false;
		bgcamera = manager.GetCameraCon.GetBgCamera;
		upcamera = manager.GetCameraCon.GetUpCamera;
		ui_camera = manager.GetUIManager.GetUICamera.cachedCamera;
		// The ObjectPool component is added only when tap effects are on, before the static
		// PoolCheck is called.
		if(tapeffectactive == TapEffectActive.ON){
			//エフェクト項目がついているか
			if(gameObject.GetComponent<ObjectPool>() == null){
				//アタッチする
				gameObject.AddComponent<ObjectPool>();
			}
			ObjectPool.PoolCheck();
		}
		// IsEvent is static, so each Init resets it for every InputEventTrigger.
		IsEvent = false;
	}

	public void InputUpdate()
	{
		//タップ毎のオブジェクト確認・オペレーション
		UpdateButton();
	}

	// タップエフェクトが有効かと、タイミング指定が正しかったらエフェクトを生成する。
	public void TapEffect(TapEffectTiming timing,Vector3 tappoint){
		// All three conditions must hold. For example, a Down call while tapeffecttiming is
		// Release creates nothing.
		if(tapeffectactive == TapEffectActive.ON 
			&& tapeffecttiming == timing
			&& tapprefab != null)
		{
			//プールから有効なゲームオブジェクト
			Transform effect = ObjectPool.GetGameObject(tapprefab).transform;
			// Keeps the effect's own z, so only x and y follow the tap.
			tappoint.z = effect.position.z;
			effect.position = tappoint;
		}
	}

	/// <summary>
	/// タップした箇所がUIにあたるか
	/// </summary>
	public bool IsUIObject(){
		//Inputの登録数
		int inputcount = UnityEngine.Input.touches.Length;

		//入力がなかったらリターン
		if(inputcount == 0){return false;}

		//UIの判定を取る
		for(int i = 0 ; i < inputcount ; i++){
			Touch input = UnityEngine.Input.GetTouch(i);
			//ワールド座標に変換
			UITapPoint = ui_camera.ScreenToWorldPoint(input.position);
			// The loop stops after the first touch, so only that touch is tested against the UI.
			break;
		}

		Collider2D hitcheck = Physics2D.OverlapPoint(UITapPoint);
		//UIにあたっているか
		if(hitcheck!=null){
			// True only when the collider found at the point is on the layer named "UI"; a
			// collider on any other layer gives false.
			return LayerMask.LayerToName(hitcheck.gameObject.layer) == "UI";
		}
		return false;
	}

	/// <summary>
	/// ボタンのアップデート
	/// </summary>
	void UpdateButton(){
		//UIにあたっていたら処理をとめる
		if(IsUIObject()){return;}

		//タップされている間
		DeviceTapBg();
		//タップされている間
		DeviceTapUp();
	}

	/// <summary>
	/// 背景に対するInputEvent処理
	/// </summary>
	void DeviceTapBg(){
		// While IsEvent is set, eventlayers replaces bgobjlayers and the background cover check is
		// skipped.
		if(IsEvent){
			//Inputの登録数
			int inputcount = UnityEngine.Input.touches.Length;

			//入力がなかったらリターン
			if(inputcount == 0){return ;}

			//Inputの登録順序でボタン確認
			for(int i = 0 ; i < inputcount ; i++){
				Touch input = UnityEngine.Input.GetTouch(i);
				//ワールド座標に変換
				BgTapPoint = bgcamera.ScreenToWorldPoint(input.position);
				DeviceTap2D(BgTapPoint , input , eventlayers);
			}
		}else{
			//背景に被さるものがある場合
			if(manager.GetBgObj.IsColl){return;}

			//Inputの登録数
			int inputcount = UnityEngine.Input.touches.Length;

			//入力がなかったらリターン
			if(inputcount == 0){return ;}

			//Inputの登録順序でボタン確認
			for(int i = 0 ; i < inputcount ; i++){
				Touch input = UnityEngine.Input.GetTouch(i);
				//ワールド座標に変換
				BgTapPoint = bgcamera.ScreenToWorldPoint(input.position);
				DeviceTap2D(BgTapPoint , input , bgobjlayers);
			}
		}

	}

	/// <summary>
	/// 上部スクリーンに対するInputEvent処理
	/// </summary>
	void DeviceTapUp(){
		//上部スクリーンがアクティブでなかったらリターン
		//上部スクリーンに被さるものがある場合
		if(!upcamera.IsActive || manager.GetUpScreen.IsColl){return;}

		//Inputの登録数
		int inputcount = UnityEngine.Input.touches.Length;


		//入力がなかったらリターン
		if(inputcount == 0){return ;}



		//Inputの登録順序でボタン確認
		for(int i = 0 ; i < inputcount ; i++){
			Touch input = UnityEngine.Input.GetTouch(i);
			//ワールド座標に変換
			UpTapPoint = upcamera.ScreenToWorldPoint(input.position);


			// A 3D upper camera uses a physics ray from the screen position; otherwise the world
			// point is tested with 2D overlap.
			if(upcamera.cameratype == UpCamera.CameraType.Camera3D){
				DeviceTap3D(input);
			}else{
				//2Dと3Dに分ける、入力された場合
				DeviceTap2D(UpTapPoint , input , upobjlayers);
			}
		}
	}

	/// <summary>
	/// デバックタップの２D判定
	/// </summary>
	void MouseTap2D(Vector2 point , LayerMask targetlayers){
		//OverlapPointはオブジェクトにタップしているかを始点でチェックしている 
		Collider2D col = Physics2D.OverlapPoint(point);
		//始点がCollider2Dに引っかかっている
		if (col != null) {
			//RayCast2Dのサイズは無限大 LayerMask
			RaycastHit2D ray = Physics2D.Raycast(point , -Vector2.up , Mathf.Infinity);
			// The object acted on is the first hit of a downward ray from the point, which need
			// not be col.
			GameObject other = ray.collider.gameObject;

			//指定したＬａｙｅｒマスクに属しているならば、
			int flag = (1 << other.layer);
			// flag is the layer's bit: layer 8 gives 1 << 8 = 256. The test passes when that bit
			// is set in targetlayers, or in eventlayers during an event.
			if(targetlayers.value.HasFlag(flag) || (IsEvent && eventlayers.value.HasFlag(flag))){
				//Rayを飛ばして衝突したオブジェクトのtransformが引数touchedTransformになる
				if(UnityEngine.Input.GetMouseButtonDown(0)){
					//ボタンを押した時
					ButtonDown(ray.transform , point);
				}else if(UnityEngine.Input.GetMouseButton(0)){
					//ボタンを押している時(ジェスチャーの間)
					ButtonStay();
					// With the mouse, ButtonStay and ButtonMove both run on every held frame; the
					// touch path runs only one of them per phase.
					ButtonMove(ray.transform);
				}else if(UnityEngine.Input.GetMouseButtonUp(0)){
					//ボタンを離したとき
					ButtonUp(ray.transform , point);
				}
			}else{
				// A hit outside the allowed layers counts as leaving the object and ends any drag.
				ButtonMoved();
			}
		}else{
			ButtonMoved();
		}
	}

	/// <summary>
	/// デバックタップの3Ｄ判定
	/// </summary>
	void MouseTap3D(Vector3 point){
		//Physics.Raycastでタップに反応したオブジェクト
		RaycastHit hit;
		// Here point is a screen position, unlike the world point MouseTap2D receives.
		Ray ray = upcamera.ScreenPointToRay(point);
		//Rayが衝突しているかどうか
		if(Physics.Raycast(ray,out hit, Mathf.Infinity)){
			//指定したＬａｙｅｒマスクに属しているならば、
			GameObject other = hit.transform.gameObject;
			int flag = (1 << other.layer);
			// 3D hits are checked only against upobjlayers; IsEvent does not widen the mask here.
			if(upobjlayers.value.HasFlag(flag)){
				if(UnityEngine.Input.GetMouseButtonDown(0)){
					//ボタンを押した時
					ButtonDown(hit.transform , point);
				}else if(UnityEngine.Input.GetMouseButton(0)){
					//ボタンを押している時
					ButtonStay();
					ButtonMove(hit.transform);
				}else if(UnityEngine.Input.GetMouseButtonUp(0)){
					//ボタンを離したとき
					ButtonUp(hit.transform , point);
				}
			}else{
				ButtonMoved();
			}
		}else{
			ButtonMoved();
		}
	}

	/// <summary>
	/// 入力時の２D判定
	/// </summary>
	void DeviceTap2D(Vector3 point,Touch touch , LayerMask targetlayers){
		//オブジェクトのColliderをタップしているかを原点でチェックしている
		Collider2D col = Physics2D.OverlapPoint(point);
		//原点がCollider2Dに引っかかっている
		if (col != null) {
			//RayCast2Dのサイズは無限大
			RaycastHit2D ray = Physics2D.Raycast(point , -Vector2.up , Mathf.Infinity);
			GameObject other = ray.collider.gameObject;

			//指定したＬａｙｅｒマスクに属しているならば、
			int flag = (1 << other.layer);
			if(targetlayers.value.HasFlag(flag) || (IsEvent && eventlayers.value.HasFlag(flag))){
				//Rayを飛ばして衝突したオブジェクトのtransformが引数touchedTransformになる
				if (touch.phase == TouchPhase.Began) {
					//ボタンを押した時
					ButtonDown(ray.transform , point);
				}else if (touch.phase == TouchPhase.Moved) {
					//ドラッグを始めた時
					ButtonMove(ray.transform);
				}else if (touch.phase == TouchPhase.Ended) {
					//ボタンを離したとき
					ButtonUp(ray.transform , point);
				}else if (touch.phase == TouchPhase.Stationary) {
					//ボタンを押し続けている時
					ButtonStay();
				}
			}else{
				ButtonMoved();
			}
		}else{
			ButtonMoved();
		}
	}

	/// <summary>
	/// 入力時の３Ｄ判定
	/// </summary>
	void DeviceTap3D(Touch touch){
		RaycastHit hit;
		// ButtonDown and ButtonUp receive the screen position on this path, while the 2D path
		// passes a world point.
		Ray ray = upcamera.ScreenPointToRay(touch.position);
		//Rayが衝突しているかどうか
		if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
			//指定したＬａｙｅｒマスクに属しているなら
			GameObject other = hit.transform.gameObject;
			int flag = (1 << other.layer);
			if(upobjlayers.value.HasFlag(flag)){
				if (touch.phase == TouchPhase.Began) {
					//タップを始めた時
					ButtonDown(hit.transform , touch.position);
				}else if (touch.phase == TouchPhase.Moved) {
					//ドラッグを始めた時
					ButtonMove(hit.transform);
				}else if (touch.phase == TouchPhase.Ended) {
					//タップが終了したとき
					ButtonUp(hit.transform ,touch.position);
				}else if (touch.phase == TouchPhase.Stationary) {
					//タップをしている時
					ButtonStay();
				}
			}else{
				ButtonMoved();
			}
		}else{
			ButtonMoved();
		}
	}

	//ボタンを押した時のイベント(引数otherを押した時のイベント)
	void ButtonDown (Transform other , Vector3 touchpos){
		//イベントフラグがtrueなら取る
		if(istapdown){return;}

		//タップエフェクトの生成
		TapEffect(TapEffectTiming.Down , touchpos);

		//イベントクラスがあったら
		IObjEvent objevent = other.gameObject.GetComponent<IObjEvent>();
		// pre_downevent is set even when IsButtonDown is false, so ButtonStay can still reach this
		// object.
		if(objevent != null){
			//始めに触ったものにする
			pre_downevent = objevent;
			//このオブジェクトのButtonDownを実行するか
			if(objevent.IsButtonDown){
				//フレームを跨いだ2度押し判定しない場合はフラグを立てる
				if(objevent.type == 0){
					// A type 0 object blocks every other ButtonDown, including those from other
					// touches, until the next frame.
					istapdown = true;
				}

				objevent.ButtonDown();
			}
		}

		//タップフラグがtrueだったら
		if(istapdown){
			//2度押し判定しないオブジェクトならフラグを下げる処理を加える
			StartCoroutine(IDownDetection());
		}
	}

	//ダブEvent防止のため、１フレーム処理させる
	IEnumerator IDownDetection(){
		yield return null;
		istapdown = false;
	}

	//ボタンを開放したときのイベント(引数はHitした物体)
	void ButtonUp (Transform other , Vector3 touchpos){
		//イベントフラグがtrueなら取る
		if(istapup){return;}

		//タップエフェクトの生成
		TapEffect(TapEffectTiming.Release,touchpos);

		//Dragされたインスタンスを終了
		ButtonMoved();
		// Cleared even when no drag was active, since ButtonMoved clears them only during a drag.
		pre_dragevent = null;

		//タップされたインスタンスを終了
		pre_downevent = null;

		//イベントクラスがあったら
		IObjEvent objevent = other.gameObject.GetComponent<IObjEvent>();
		// ButtonUp goes to the object under the finger at release, which need not be the one
		// pressed.
		if(objevent != null && objevent.IsButtonUp){
			//フレームを跨いだ2度押し判定しない場合はフラグを立てる
			if(objevent.type == 0){
				istapup = true;
			}

			//このオブジェクトのButtonUpを実行する
			objevent.ButtonUp();
		}

		//フラグが立っていたら
		if(istapup){
			//次のフレームでフラグを下げる
			StartCoroutine(IUpDetection());
		}
	}

	//ダブEvent防止のため、１フレーム処理させる
	IEnumerator IUpDetection(){
		yield return null;
		istapup = false;
	}


	//ボタンをスワイプ中のイベント(引数はHitした物体)
	void ButtonMove (Transform other){
		IObjEvent objevent = other.gameObject.GetComponent<IObjEvent>();

		if(objevent != null){
			//Dragされたインスタンスを保持する
			if(pre_dragevent == null){
				// When the drag moves onto a different object, the old one gets ButtonMoved before
				// the new one gets ButtonMove.
				pre_dragevent = objevent;
			}else if(pre_dragevent != objevent){
				//新しいDragInstanceをセットする
				pre_dragevent.ButtonMoved();
				pre_dragevent = objevent;
			}
			isdrag = true;
			objevent.ButtonMove();
		}
	}

	//ドラックを終了させた時の動作
	void ButtonMoved(){
		//ドラックが行われていたらTapに切り替わる時にフラグを下げる
		if(isdrag&&pre_dragevent!=null){
			// Clears both remembered objects, so ButtonStay reaches nothing until the next
			// ButtonDown or ButtonMove.
			isdrag = false;
			pre_dragevent.ButtonMoved();
			pre_dragevent = null;
			pre_downevent = null;
		}
	}

	//ボタンを押し続けている時のイベント
	void ButtonStay (){
		//スワイプフラグがfalseならタップインベント発火
		if(!isdrag && pre_downevent != null){
			// While dragging, Stay goes to the dragged object; otherwise it goes to the object
			// first pressed.
			pre_downevent.ButtonStay();
		}else if(isdrag && pre_dragevent != null){
			pre_dragevent.ButtonStay();
		}
	}
}
