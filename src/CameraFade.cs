/*
 * Drives a full-screen cover colour whose alpha is faded on the cross-scene coroutine runner, so
 * fades keep running through scene loads. Every fade goes through IRun, which keeps the counter
 * that IsActive reads. Trans fades in to a colour, runs an action, optionally loads a scene and
 * waits until that scene's Start clears IsFadeLock, then waits and fades back out. A caller sets
 * IsFadeLock before a scene change when the next scene should take over the fade.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 画面全体のフェード。シーンをまたぐのでCoroutineCommonで動かす
/// </summary>
public static class CameraFade {
	//In = 色へフェード、Out = カバーが消えて画面が見える
	public enum Mode {
		In,
		Out,
	}

	//次のシーンがフェード明けを受け持つ (そのStartで解除する)
	public static bool IsFadeLock { get; set; }
	//フェード中
	public static bool IsActive { get { return count > 0; } }
	//カバーの色 (a = 1 で画面が隠れている。起動時は黒)
	public static Color Cover { get; private set; } = Color.black;

	/// <summary>
	/// Number of running fades; each concurrent fade adds one, so IsActive stays true until all of
	/// them have finished.
	/// </summary>
	static int count;

	//アプリ起動時: 黒で隠れている
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void Init() {
		IsFadeLock = false;
		count = 0;
		Cover = Color.black;
	}

	//フェードカメラ(カバー)の表示
	public static void SetCameraActive(bool isactive) {
		// Keeps the current colour and sets only the alpha, to fully on or fully off.
		Cover = new Color(Cover.r, Cover.g, Cover.b, isactive ? 1f : 0f);
	}

	public static Coroutine Start(Mode mode, float time) {
		return CoroutineCommon.Start(IRun(IFade(mode, time, Cover)));
	}

	//シーン遷移
	public static Coroutine Trans(float time, string scenename) {
		return Trans(time, scenename, 0f);
	}
	public static Coroutine Trans(float time, string scenename, float waittime) {
		return Trans(time, scenename, waittime, Color.black, null);
	}
	public static Coroutine Trans(float time, string scenename, float waittime, Color color, Action action) {
		return CoroutineCommon.Start(IRun(ITrans(time, scenename, waittime, color, action)));
	}

	//シーン内: 色へフェード、action、待って戻す
	public static Coroutine Trans(float time, float waittime, Action action) {
		return Trans(time, waittime, Color.black, action);
	}
	public static Coroutine Trans(float time, float waittime, Color color, Action action) {
		return CoroutineCommon.Start(IRun(ITrans(time, null, waittime, color, action)));
	}

	//ローディングテキストのフェードアウト
	public static IEnumerator ILoadingTextFadeOut(float time) {
		Debug.LogFormat("CameraFade LoadingText Out {0}", time);
		yield return CoroutineCommon.Wait(time);
	}

	//終わるまでIsActive
	static IEnumerator IRun(IEnumerator routine) {
		count++;
		yield return routine;
		count--;
	}

	static IEnumerator ITrans(float time, string scenename, float waittime, Color color, Action action) {
		yield return IFade(Mode.In, time, color);
		if (action != null) {
			action();
		}
		if (scenename != null) {
			SceneManager.LoadScene(scenename);
			// LoadScene takes effect on the next frame, so this yield makes the lock check happen
			// after the new scene has loaded.
			yield return null;
			//次のシーンのStartが解除するまで待つ
			while (IsFadeLock) {
				yield return null;
			}
		}
		yield return CoroutineCommon.Wait(waittime);
		yield return IFade(Mode.Out, time, color);
	}

	static IEnumerator IFade(Mode mode, float time, Color color) {
		Debug.LogFormat("CameraFade {0} {1}", mode, time);
		// Example: Mode.Out sets from to 1, so alpha moves from 1 to 0 over time and is set
		// exactly to 0 after the loop. With time 0 the loop is skipped and the end alpha is set at
		// once.
		float from = mode == Mode.In ? 0f : 1f;
		for (float t = 0f; t < time; t += Time.deltaTime) {
			color.a = Mathf.Lerp(from, 1f - from, t / time);
			Cover = color;
			yield return null;
		}
		color.a = 1f - from;
		Cover = color;
	}
}
