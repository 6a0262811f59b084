/*
 * Reads the active scene's name and the number formed by the digits in that name.
 */
using System.Linq;
using UnityEngine.SceneManagement;

//今のシーンの名前とID
public static class SceneMerge {
	public static string GetActiveSceneName() {
		return SceneManager.GetActiveScene().name;
	}

	//シーン名の数字 ("Stage01" → 1、数字が無ければ 0)
	public static int GetActiveSceneID() {
		// All digits are joined, so "Stage01" gives 1. A name with no digits gives 0 because
		// TryParse fails.
		string digits = new string(GetActiveSceneName().Where(c => c >= '0' && c <= '9').ToArray());
		int id;
		int.TryParse(digits, out id);
		return id;
	}

	//"stage_" → "stage_1"
	public static string GetActiveSceneID(string prefix) {
		return PublicMethod.StringBuild(prefix, GetActiveSceneID());
	}
}
