/*
 * Lets any component show or hide its own GameObject directly.
 */
using UnityEngine;

public static class ComponentExtention {
	//コンポーネントのオブジェクトを表示・非表示
	public static void SetActive(this Component self, bool isactive) {
		self.gameObject.SetActive(isactive);
	}
}
