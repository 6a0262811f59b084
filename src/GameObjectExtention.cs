/*
 * Extension methods that set or read a GameObject's own active flag (activeSelf, not the hierarchy
 * state).
 */
using UnityEngine;

public static class GameObjectExtention{
	/// <summary>
	/// アクティブ非アクティブ
	/// </summary>
	public static void IsActive(this GameObject self , bool isactive){
		self.SetActive(isactive);
	}


	public static bool IsActive(this GameObject self){
		return self.activeSelf;
	}
}
