using UnityEngine;

//プレイ中のフラグ
public class Session : Flags<Session> {
	//アプリ起動時 (Engine.Resetの後も)
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void Init() {
		AllDelete();
	}
}
