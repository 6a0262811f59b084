/*
 * Relays three UI button callbacks to C# events. Home subscribes in Awake, and a callback with no
 * subscriber does nothing.
 */
using UnityEngine;
using UI;

public class UIHome : MonoBehaviour {
	public event System.Action OnStartEvent;
	public event System.Action OnMailEvent;
	public event System.Action OnPolicyEvent;

	public void OnStart () {
		if(OnStartEvent != null){
			OnStartEvent();
		}
	}

	public void OnMail(){
		if(OnMailEvent != null){
			OnMailEvent();
		}
	}

	public void OnPolicy(){
		if(OnPolicyEvent != null){
			OnPolicyEvent();
		}
	} 
}
