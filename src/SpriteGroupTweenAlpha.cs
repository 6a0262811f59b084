/*
 * Fades the alpha of a list of sprites from one value to another over a duration, then invokes the
 * finish event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// スプライトをまとめてフェードし、終わったらイベントを呼ぶ
/// </summary>
public class SpriteGroupTweenAlpha : MonoBehaviour {
	[SerializeField]
	List<SpriteRenderer> sprites = new List<SpriteRenderer>();
	[SerializeField]
	float from = 0f;
	[SerializeField]
	float to = 1f;
	[SerializeField]
	float duration = 1f;
	//終了時のイベント
	[SerializeField]
	UnityEvent onfinish = new UnityEvent();

	public void Play(){
		Debug.LogFormat("tween {0}", name);
		StartCoroutine(IPlay());
	}

	IEnumerator IPlay(){
		// Uses time since the level loaded, so the fade follows scene time. The final SetAlpha
		// sets the exact end value even though the loop stops short of it.
		float start = Time.timeSinceLevelLoad;
		while(Time.timeSinceLevelLoad - start < duration){
			SetAlpha(Mathf.Lerp(from, to, (Time.timeSinceLevelLoad - start) / duration));
			yield return null;
		}
		SetAlpha(to);
		onfinish.Invoke();
	}

	void SetAlpha(float alpha){
		for(int i = 0; i < sprites.Count; i++){
			Color col = sprites[i].color;
			col.a = alpha;
			sprites[i].color = col;
		}
	}
}
