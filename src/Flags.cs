/*
 * Named bool flags kept in a static dictionary. Each type argument gets its own dictionary, so
 * Session and BlackBord never share entries.
 */
using System.Collections.Generic;

//名前ごとのフラグ (アプリが動いている間メモリに持つ)。SessionとBlackBordがそれぞれ持つ
public class Flags<T> {
	static Dictionary<string, bool> flags = new Dictionary<string, bool>();

	public static bool GetBool(string key) {
		bool value;
		// A missing key reads as false.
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
