/*
 * Shows the clear label, records the clear in PlayerPrefs, then runs every OnShow handler in turn,
 * each given Next to call when it wants to move on. With no handler, it moves on at once.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// クリア画面。クリアを記録し、OnShowの後に次のステージへ。
/// </summary>
public class ClearScreen : MonoBehaviour {
	[SerializeField]
	UILabel label;

	float fadetime;
	Action fadeevent;

	//表示時の演出(引数は次のステージへ進む処理)
	public event Func<Action, IEnumerator> OnShow;

	//フェード演出の時間と終わった時の処理
	public void FadeInit(float time, Action action) {
		fadetime = time;
		fadeevent = action;
	}

	public void FadeStart() {
		CoroutineCommon.Wait(fadetime, fadeevent);
	}

	public void EventStart() {
		CoroutineCommon.Start(IEventStart());
	}

	IEnumerator IEventStart() {
		label.text = PublicMethod.StringBuild("STAGE ", SceneMerge.GetActiveSceneID(), " CLEAR");
		SetData();
		if (OnShow != null) {
			// Handlers are awaited one after another in subscription order.
			foreach (Func<Action, IEnumerator> show in OnShow.GetInvocationList()) {
				yield return show(Next);
			}
		} else {
			Next();
		}
	}

	//クリアの記録
	public void SetData() {
		PlayerPrefs.SetInt(PublicMethod.StringBuild(SceneMerge.GetActiveSceneName(), "_clear"), 1);
	}

	//次のステージへ
	void Next() {
		// Example: in Stage01 the id is 1, so this loads "Stage02". IsFadeLock is set first so
		// that scene's Start finishes the fade.
		string scene = PublicMethod.StringBuild("Stage", (SceneMerge.GetActiveSceneID() + 1).ToString("d2"));
		CameraFade.IsFadeLock = true;
		CameraFade.Trans(1f, scene);
	}
}
