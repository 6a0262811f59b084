/*
 * Plays the assigned particle system, or the one on the same GameObject, each time the component
 * is enabled, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleBuffer : MonoBehaviour {
	//パーティクルエフェクト
	[SerializeField]
	ParticleSystem self;

	//バッファ時間
	[SerializeField]
	float time;


	void Awake () {
		// Falls back to the ParticleSystem on this GameObject when none is assigned.
		if(self==null){
			self = gameObject.GetComponent<ParticleSystem>();
		}
	}

	void OnEnable () {
		if(self!=null){
			self.Play();
		}
	}


	void OnDisable () { 
		if(self!=null){
		}
	}
}
