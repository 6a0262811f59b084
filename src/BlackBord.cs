/*
 * App-wide flags, cleared once when the app starts, before the first scene loads.
 */
using UnityEngine;

//アプリ全体のフラグ
public class BlackBord : Flags<BlackBord> {
	//アプリ起動時
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void Init() {
		AllDelete();
	}
}
