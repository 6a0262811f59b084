/*
 * Finds the scene's one component of type T on first access and caches it; returns null if there
 * is none.
 */
using UnityEngine;

//シーンに一つのコンポーネント (Awakeは使わない: 継承先が自分のAwakeを持つため)
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
