/*
 * Dial lock: each tap advances one dial and passes all dial values, joined in order, to OnCheck.
 * Taps are ignored once IsAnswer is set.
 */
using System;
using UnityEngine;

/// <summary>
/// ダイヤル錠(スーツケース)。回すたびにダイヤルの値を文字列("3021")でOnCheckに渡す
/// </summary>
public class PointLock : MonoBehaviour {
	//数字の絵
	[SerializeField, Malee.Reorderable]
	StageExtension.SpriteList sprites;
	//ダイヤル
	[SerializeField, Malee.Reorderable]
	StageExtension.ButtonSpriteList buttons;

	int[] points;

	public event Action<string> OnCheck;

	public bool IsAnswer{get; set;}

	//ダイヤルを回す
	public void OnButtonKey(int index){
		if(IsAnswer){return;}
		if(points == null){
			points = new int[buttons.Count];
		}

		AudioController.Play("panel_button");
		// The value wraps to 0 past the last sprite, so with 10 sprites 9 becomes 0. Values
		// [3,0,2,1] are passed as "3021".
		points[index] = (points[index] + 1) % sprites.Count;
		buttons[index].GetSprite = sprites[points[index]];
		if(OnCheck != null){
			OnCheck(string.Concat(points));
		}
	}
}
