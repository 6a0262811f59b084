/*
 * Reuses instances of a prefab. Each prefab keys its own list of copies held under the pool
 * object, and an inactive copy is reactivated before any new one is made.
 */
using System.Collections.Generic;
using UnityEngine;

//プレハブの使い回し (タップエフェクト)
public class ObjectPool : Singleton<ObjectPool> {
	Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();

	//プールが無ければ作る
	public static void PoolCheck() {
		if (Instance == null) {
			new GameObject("ObjectPool").AddComponent<ObjectPool>();
		}
	}

	//非アクティブのコピーを使い回す。無ければ作る
	public static GameObject GetGameObject(GameObject prefab) {
		PoolCheck();
		List<GameObject> objs;
		if (!Instance.pool.TryGetValue(prefab, out objs)) {
			objs = new List<GameObject>();
			Instance.pool.Add(prefab, objs);
		}
		// Destroyed copies are skipped. Returned objects are active and become reusable once they
		// are deactivated.
		GameObject obj = objs.Find(o => o != null && !o.activeSelf);
		if (obj == null) {
			obj = Object.Instantiate(prefab, Instance.transform);
			objs.Add(obj);
		}
		obj.SetActive(true);
		return obj;
	}
}
