/*
 * Text entry panel that reports the entered value, or an empty value on close, through OnEndEdit,
 * passing the same value as both arguments. Input is ignored while the panel is hidden.
 */
using System;
using UnityEngine;

/// <summary>
/// 文字入力パネル(UGUIのInputField)。入力を終えるとOnEndEdit(変わった値, 終了時の値)
/// </summary>
public class UIInputUGUI : MonoBehaviour {
	public event Action<string, string> OnEndEdit;

	//入力パネルの表示
	public bool IsActive{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	//入力して終了(InputFieldのOnEndEdit)
	public void OnInput(string value){
		if(!IsActive){return;}
		EndEdit(value);
	}

	//閉じるボタン(空の値で終了)
	public void OnClose(){
		if(!IsActive){return;}
		EndEdit(string.Empty);
	}

	void EndEdit(string value){
		if(OnEndEdit != null){
			OnEndEdit(value, value);
		}
	}
}
