/*
 * Runs coroutines on one hidden runner object kept across scene loads and created on first use. It
 * also offers helpers that call an action after a delay or on the next frame.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// シーンをまたいで動くコルーチン (DontDestroyOnLoadの隠しオブジェクトで回す)
/// </summary>
public static class CoroutineCommon {
	class Runner : MonoBehaviour {
	}

	static Runner runner;

	public static Coroutine Start(IEnumerator routine) {
		//無い・破棄されていたら作り直す
		if (runner == null) {
			GameObject obj = new GameObject("CoroutineCommon");
			Object.DontDestroyOnLoad(obj);
			runner = obj.AddComponent<Runner>();
		}
		return runner.StartCoroutine(routine);
	}

	//yield return で待つ
	public static WaitForSeconds Wait(float time) {
		return new WaitForSeconds(time);
	}

	//time秒後にaction
	public static Coroutine Wait(float time, Action action) {
		return Start(IWait(Wait(time), action));
	}

	//次のフレームでaction
	public static Coroutine Wait(Action action) {
		return Start(IWait(null, action));
	}

	static IEnumerator IWait(object wait, Action action) {
		// A null wait pauses for one frame; a WaitForSeconds pauses for that long.
		yield return wait;
		action();
	}
}
