/*
 * Stores the manager passed to Init; GetInstance looks up a component of type T on its own
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
namespace EscapeSystem{
public class ObjReferenceGroup : MonoBehaviour {
	BaseGameManager manager;
	//オブジェクトリスト
	List<ObjReferenceInterface.IReference>objs = new List<ObjReferenceInterface.IReference>();

	//インスタンスメソッドの呼び出し
	public T GetInstance<T>(){
		return gameObject.GetComponent<T>();
	}


	public void Init(BaseGameManager _manager){
		manager = _manager;
	}


}
}
