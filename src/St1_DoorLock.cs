/*
 * Keypad lock: each digit is appended and the whole list is passed to OnCheck, whose handler
 * decides when to call Error. Error blocks input for errortime, raises OnError, then clears the
 * entered digits. IsAnswer stops all input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自室のドアロック(テンキー)。押すたびに入力した数字をOnCheckで渡す
/// </summary>
public class St1_DoorLock : MonoBehaviour {
	//エラーを見せる時間
	[SerializeField]
	float errortime = 0.5f;

	List<int> values = new List<int>();
	bool iserror;

	public event StageExtension.PushedKeyCheck OnCheck;
	public event Action OnError;

	public bool IsAnswer{get; set;}

	//入力をクリア
	public void Init(){
		values.Clear();
		iserror = false;
	}

	//数字ボタン
	public void OnButton(int num){
		if(IsAnswer || iserror){return;}

		AudioController.Play("panel_button");
		values.Add(num);
		if(OnCheck != null){
			// The same list instance is passed each time and is cleared later.
			OnCheck(values);
		}
	}

	//エラー表示の後、入力をクリア(その間は入力を受けない)
	public void Error(){
		StartCoroutine(IError());
	}

	IEnumerator IError(){
		iserror = true;
		yield return new WaitForSeconds(errortime);
		iserror = false;
		if(OnError != null){
			OnError();
		}
		values.Clear();
	}
}
