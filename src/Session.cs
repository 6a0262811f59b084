using System.Collections.Generic;
using UnityEngine;

//プレイ中のフラグ (アプリが動いている間メモリに持つ)
public static class Session {
	static Dictionary<string, bool> flags = new Dictionary<string, bool>();

	//アプリ起動時 (Engine.Resetの後も)
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void Init() {
		flags.Clear();
	}

	public static bool GetBool(string key) {
		bool value;
		return flags.TryGetValue(key, out value) && value;
	}

	public static void SetBool(string key, bool value) {
		flags[key] = value;
	}

	//全部消す
	public static void AllDelete() {
		flags.Clear();
	}
}
