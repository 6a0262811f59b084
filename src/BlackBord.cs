using UnityEngine;

//アプリ全体のフラグ
public class BlackBord : Flags<BlackBord> {
	//アプリ起動時 (Engine.Resetの後も)
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void Init() {
		AllDelete();
	}
}
